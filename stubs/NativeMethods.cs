// Stand-in for the shell32 call the editor makes to find the Downloads folder. Mono has no
// shell32, so SHGetKnownFolderPath is written here in managed code: for FOLDERID_Downloads it
// answers $XDG_DOWNLOAD_DIR, or ~/Downloads when that is not set, and it fails for any other folder.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Known-folder look-up used by the editor.
	/// </summary>
	public static class NativeMethods
	{
		/// <summary>
		/// FOLDERID_Downloads, the known folder id of the user's Downloads folder.
		/// </summary>
		public static Guid FolderDownloads = new Guid("374DE290-123F-4565-9164-39C4925E467B");

		/// <summary>
		/// HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND), answered for folders this stand-in does not know.
		/// </summary>
		private const int FileNotFound = unchecked((int)0x80070002);

		/// <summary>
		/// Gets the path of a known folder, as shell32's SHGetKnownFolderPath does.
		/// </summary>
		/// <param name="rfid">Known folder id; only <see cref="FolderDownloads"/> is known.</param>
		/// <param name="flags">Retrieval flags (not used).</param>
		/// <param name="hToken">User token (not used).</param>
		/// <param name="path">The path as a Unicode string in CoTaskMem memory, which the caller
		/// frees with Marshal.FreeCoTaskMem; IntPtr.Zero on failure.</param>
		/// <returns>0 on success, a failure HRESULT otherwise.</returns>
		public static int SHGetKnownFolderPath(ref Guid rfid, uint flags, IntPtr hToken, out IntPtr path)
		{
			if (rfid != FolderDownloads)
			{
				path = IntPtr.Zero;
				return FileNotFound;
			}
			string folder = Environment.GetEnvironmentVariable("XDG_DOWNLOAD_DIR");
			if (string.IsNullOrEmpty(folder))
			{
				folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
			}
			path = Marshal.StringToCoTaskMemUni(folder);
			return 0;
		}
	}
}
