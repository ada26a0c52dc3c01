using System;
using System.ComponentModel;
using System.Drawing;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A picture, stretched to the item's box. Without a picture it shows an empty grey box.
	/// </summary>
	[Serializable]
	public class GraphicTemplateItem : TemplateItem
	{
		/// <summary>
		/// The picture shown.
		/// </summary>
		[Category("Appearance")]
		public Bitmap Image { get; set; }

		/// <summary>
		/// Draws the picture, or an empty box.
		/// </summary>
		internal override void Draw(System.Drawing.Graphics g, IDataRouter dataRouter)
		{
			if (Image != null)
			{
				g.DrawImage(Image, new Rectangle(Left, Top, Width, Height));
			}
			else
			{
				DrawEmptyBox(g, Left, Top, Width, Height);
			}
		}

		/// <summary>
		/// Draws the grey outline standing for a picture not yet known.
		/// </summary>
		internal static void DrawEmptyBox(System.Drawing.Graphics g, int left, int top, int width, int height)
		{
			if (width > 0 && height > 0)
			{
				g.DrawRectangle(Pens.Gray, left, top, width - 1, height - 1);
			}
		}
	}
}
