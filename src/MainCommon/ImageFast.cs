using System.Drawing;
using System.IO;

namespace Welvanix.DisplayLink.MainCommon
{
	/// <summary>
	/// Loads images without keeping their files locked.
	/// </summary>
	public static class ImageFast
	{
		/// <summary>
		/// Loads an image from a file. The file is read into memory and closed at once, and the
		/// image returned is a copy that no longer depends on the file or the memory it was read into.
		/// </summary>
		/// <param name="path">Path of the image file.</param>
		/// <returns>A new Bitmap holding the image.</returns>
		public static Image FromFile(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			using (MemoryStream stream = new MemoryStream(bytes))
			using (Image image = Image.FromStream(stream))
			{
				return new Bitmap(image);
			}
		}
	}
}
