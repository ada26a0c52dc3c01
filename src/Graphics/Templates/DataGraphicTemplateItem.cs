using System;
using System.ComponentModel;
using System.Drawing;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A picture chosen by a data item (e.g. a team logo or a flag). The editor shows an empty
	/// grey box with the item's code.
	/// </summary>
	[Serializable]
	public class DataGraphicTemplateItem : TemplateItem
	{
		/// <summary>
		/// Application (data class) the data item belongs to.
		/// </summary>
		[Category("Data")]
		[ReadOnly(true)]
		public string SourceClass { get; set; }

		/// <summary>
		/// Code of the data item.
		/// </summary>
		[Category("Data")]
		[ReadOnly(true)]
		public string Code { get; set; }

		/// <summary>
		/// Data source number.
		/// </summary>
		[Browsable(false)]
		public int Source { get; set; }

		/// <summary>
		/// Index of the data item, e.g. the lane whose flag is shown.
		/// </summary>
		[Category("Data")]
		public int Index { get; set; }

		/// <summary>
		/// Offset of this copy among repeated copies of an item that has extra options.
		/// </summary>
		[Browsable(false)]
		public int RepeatOffset { get; set; }

		/// <summary>
		/// Draws the empty box with the code in small grey letters.
		/// </summary>
		internal override void Draw(System.Drawing.Graphics g, IDataRouter dataRouter)
		{
			GraphicTemplateItem.DrawEmptyBox(g, Left, Top, Width, Height);
			using (Font font = TextTemplateItem.CreateFont("Arial", 9, FontStyle.Regular))
			{
				TextTemplateItem.DrawText(g, new Rectangle(Left + 1, Top + 1, Width - 2, Height - 2), Code, font, ContentAlignment.MiddleCenter, Color.Gray, Color.Transparent, Color.Transparent);
			}
		}
	}
}
