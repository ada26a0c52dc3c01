using System;
using System.ComponentModel;
using System.Drawing;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A shape (usually an arrow) lit by a data item: filled with <see cref="FontColor"/> while
	/// its data is on, and with <see cref="ShapeTemplateItem.BackgroundColor"/> while it is off.
	/// The editor shows it lit.
	/// </summary>
	[Serializable]
	public class DataShapeTemplateItem : ShapeTemplateItem
	{
		/// <summary>
		/// Creates a data arrow 25 pixels wide.
		/// </summary>
		public DataShapeTemplateItem()
		{
			Width = 25;
			Shape = TemplateShape.Arrow;
			FontColor = Color.White;
		}

		/// <summary>
		/// Colour filling the shape while its data is on.
		/// </summary>
		[Category("Colors")]
		public Color FontColor { get; set; }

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
		/// Index of the data item.
		/// </summary>
		[Category("Data")]
		public int Index { get; set; }

		/// <summary>
		/// Offset of this copy among repeated copies of an item that has extra options.
		/// </summary>
		[Browsable(false)]
		public int RepeatOffset { get; set; }

		/// <summary>
		/// Draws the shape lit, filled with <see cref="FontColor"/>.
		/// </summary>
		internal override void Draw(System.Drawing.Graphics g, IDataRouter dataRouter)
		{
			DrawShape(g, FontColor);
		}
	}
}
