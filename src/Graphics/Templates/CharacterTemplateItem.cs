using System;
using System.ComponentModel;
using System.Drawing;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A data item shown as a character of a symbol font, in a box of fixed size. It shows the
	/// data router's default text for the item, or its code when the router does not know it.
	/// </summary>
	[Serializable]
	public class CharacterTemplateItem : TemplateItem
	{
		/// <summary>
		/// Creates a character item in 16 pixel white Arial.
		/// </summary>
		public CharacterTemplateItem()
		{
			FontName = "Arial";
			FontSize = 16;
			FontColor = Color.White;
			BackgroundColor = Color.Transparent;
			OutlineColor = Color.Transparent;
			Alignment = ContentAlignment.MiddleCenter;
		}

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
		/// Name of the font the character is drawn in.
		/// </summary>
		[Category("Text")]
		public string FontName { get; set; }

		/// <summary>
		/// Height of the font in template pixels (ascent plus descent).
		/// </summary>
		[Category("Text")]
		public int FontSize { get; set; }

		/// <summary>
		/// Position of the character inside the item.
		/// </summary>
		[Category("Text")]
		public ContentAlignment Alignment { get; set; }

		/// <summary>
		/// Colour of the character.
		/// </summary>
		[Category("Colors")]
		public Color FontColor { get; set; }

		/// <summary>
		/// Colour filling the item behind the character.
		/// </summary>
		[Category("Colors")]
		public Color BackgroundColor { get; set; }

		/// <summary>
		/// Colour of a one pixel outline around the character; Transparent for none.
		/// </summary>
		[Category("Colors")]
		public Color OutlineColor { get; set; }

		/// <summary>
		/// Draws the character in the item's box.
		/// </summary>
		internal override void Draw(System.Drawing.Graphics g, IDataRouter dataRouter)
		{
			string text = GetDefaultText(dataRouter, SourceClass, Code, Source, Index, 0, null);
			using (Font font = TextTemplateItem.CreateFont(FontName, FontSize, FontStyle.Regular))
			{
				TextTemplateItem.DrawText(g, new Rectangle(Left, Top, Width, Height), text, font, Alignment, FontColor, BackgroundColor, OutlineColor);
			}
		}
	}
}
