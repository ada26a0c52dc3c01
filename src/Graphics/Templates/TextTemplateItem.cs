using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A static text. Setting the text or the font sets Width and Height back to -1, so the next
	/// render sizes the item to the new text.
	/// </summary>
	[Serializable]
	public class TextTemplateItem : TemplateItem
	{
		private string textToDraw;
		private string fontName;
		private int fontSize;
		private bool fontBold;
		private bool fontItalic;
		private bool fontUnderline;

		/// <summary>
		/// Creates an empty text, sized to its text, in 12 pixel white Arial.
		/// </summary>
		public TextTemplateItem()
		{
			Width = -1;
			Height = -1;
			textToDraw = string.Empty;
			fontName = "Arial";
			fontSize = 12;
			FontColor = Color.White;
			BackgroundColor = Color.Transparent;
			OutlineColor = Color.Transparent;
			Alignment = ContentAlignment.TopLeft;
		}

		/// <summary>
		/// Text the item shows.
		/// </summary>
		[Category("Text")]
		[DisplayName("Text")]
		public virtual string TextToDraw
		{
			get { return textToDraw; }
			set
			{
				textToDraw = value;
				ResetSize();
			}
		}

		/// <summary>
		/// Name of the font.
		/// </summary>
		[Category("Text")]
		public string FontName
		{
			get { return fontName; }
			set
			{
				fontName = value;
				ResetSize();
			}
		}

		/// <summary>
		/// Height of the font in template pixels (ascent plus descent).
		/// </summary>
		[Category("Text")]
		public int FontSize
		{
			get { return fontSize; }
			set
			{
				fontSize = value;
				ResetSize();
			}
		}

		/// <summary>
		/// Indicates the font is bold.
		/// </summary>
		[Category("Text")]
		public bool FontBold
		{
			get { return fontBold; }
			set
			{
				fontBold = value;
				ResetSize();
			}
		}

		/// <summary>
		/// Indicates the font is italic.
		/// </summary>
		[Category("Text")]
		public bool FontItalic
		{
			get { return fontItalic; }
			set
			{
				fontItalic = value;
				ResetSize();
			}
		}

		/// <summary>
		/// Indicates the font is underlined.
		/// </summary>
		[Category("Text")]
		public bool FontUnderline
		{
			get { return fontUnderline; }
			set
			{
				fontUnderline = value;
				ResetSize();
			}
		}

		/// <summary>
		/// Position of the text inside the item.
		/// </summary>
		[Category("Text")]
		public ContentAlignment Alignment { get; set; }

		/// <summary>
		/// Colour of the text.
		/// </summary>
		[Category("Colors")]
		public Color FontColor { get; set; }

		/// <summary>
		/// Colour filling the item behind the text.
		/// </summary>
		[Category("Colors")]
		public Color BackgroundColor { get; set; }

		/// <summary>
		/// Colour of a one pixel outline around the letters; Transparent for none.
		/// </summary>
		[Category("Colors")]
		public Color OutlineColor { get; set; }

		/// <summary>
		/// Text the item shows when rendered.
		/// </summary>
		/// <param name="dataRouter">Router giving data items their default text, or null.</param>
		protected virtual string GetDisplayText(IDataRouter dataRouter)
		{
			return textToDraw;
		}

		/// <summary>
		/// Sets the size back to -1 so the next render measures the text.
		/// </summary>
		private void ResetSize()
		{
			Width = -1;
			Height = -1;
		}

		/// <summary>
		/// Draws the text, first sizing the item to it when Width or Height is -1. An outline
		/// adds one pixel on every side.
		/// </summary>
		internal override void Draw(System.Drawing.Graphics g, IDataRouter dataRouter)
		{
			string text = GetDisplayText(dataRouter);
			FontStyle style = (fontBold ? FontStyle.Bold : FontStyle.Regular) |
				(fontItalic ? FontStyle.Italic : FontStyle.Regular) |
				(fontUnderline ? FontStyle.Underline : FontStyle.Regular);

			using (Font font = CreateFont(fontName, fontSize, style))
			{
				if (Width < 0 || Height < 0)
				{
					Size size = MeasureText(g, text, font, OutlineColor.A != 0);
					if (Width < 0)
					{
						Width = size.Width;
					}
					if (Height < 0)
					{
						Height = size.Height;
					}
				}
				DrawText(g, new Rectangle(Left, Top, Width, Height), text, font, Alignment, FontColor, BackgroundColor, OutlineColor);
			}
		}

		/// <summary>
		/// Makes a font whose ascent plus descent is the given height in pixels, the way a GDI
		/// font height works, so a 16 pixel font fills 16 rows of a display.
		/// </summary>
		/// <param name="fontName">Font name; an unknown name gives the system's fallback font.</param>
		/// <param name="fontSize">Height in pixels; values below 1 count as 1.</param>
		/// <param name="style">Font style.</param>
		internal static Font CreateFont(string fontName, int fontSize, FontStyle style)
		{
			float height = Math.Max(1, fontSize);
			using (Font probe = new Font(fontName ?? "Arial", height, style, GraphicsUnit.Pixel))
			{
				FontFamily family = probe.FontFamily;
				float cellHeight = family.GetCellAscent(style) + family.GetCellDescent(style);
				return new Font(family.Name, height * family.GetEmHeight(style) / cellHeight, style, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Measures text without wrapping (new lines still start lines) as <see cref="DrawText"/>
		/// draws it, so an item sized to its text holds it. The height is the font's ascent plus
		/// descent, plus the line spacing for every further line, so a one line text is as high
		/// as its font size. Empty text measures as a space, so the item stays visible.
		/// </summary>
		/// <param name="g">Graphics to measure with.</param>
		/// <param name="text">Text to measure.</param>
		/// <param name="font">Font of the text (in pixel units).</param>
		/// <param name="outline">Indicates an outline adds one pixel on every side.</param>
		internal static Size MeasureText(System.Drawing.Graphics g, string text, Font font, bool outline)
		{
			Rectangle bounds = TextBounds(g, string.IsNullOrEmpty(text) ? " " : text, font);
			int extra = outline ? 2 : 0;
			return new Size(bounds.Width + extra, bounds.Height + extra);
		}

		/// <summary>
		/// Box of text drawn at the origin: across both its advance width and the columns its
		/// glyphs cover (found by drawing it, since under Mono the glyphs reach past the width
		/// MeasureString gives), and as high as <see cref="MeasureText"/> says. Its top is the row
		/// that goes at the top of the box: a glyph reaching below the font's cell (hinting can
		/// round a descender down a row) lifts the text, as far as the rows above it leave room.
		/// </summary>
		private static Rectangle TextBounds(System.Drawing.Graphics g, string text, Font font)
		{
			FontFamily family = font.FontFamily;
			float pixelsPerUnit = font.Size / family.GetEmHeight(font.Style);
			float cellHeight = (family.GetCellAscent(font.Style) + family.GetCellDescent(font.Style)) * pixelsPerUnit;
			float lineSpacing = family.GetLineSpacing(font.Style) * pixelsPerUnit;
			int height = (int)Math.Round(cellHeight + (text.Split('\n').Length - 1) * lineSpacing);

			using (StringFormat format = CreateFormat())
			{
				int left = 0;
				int right = (int)Math.Ceiling(g.MeasureString(text, font, PointF.Empty, format).Width);
				int top = height;
				int bottom = 0;
				int margin = (int)Math.Ceiling(font.Size);
				using (Bitmap scratch = new Bitmap(right + 2 * margin, height + 2 * margin))
				{
					using (System.Drawing.Graphics scratchGraphics = System.Drawing.Graphics.FromImage(scratch))
					{
						scratchGraphics.TextRenderingHint = g.TextRenderingHint;
						scratchGraphics.DrawString(text, font, Brushes.Black, margin, margin, format);
					}
					BitmapData data = scratch.LockBits(new Rectangle(Point.Empty, scratch.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					int[] pixels = new int[scratch.Width * scratch.Height];
					Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
					scratch.UnlockBits(data);
					for (int i = 0; i < pixels.Length; i++)
					{
						if ((pixels[i] & unchecked((int)0xFF000000)) != 0)
						{
							left = Math.Min(left, i % scratch.Width - margin);
							right = Math.Max(right, i % scratch.Width - margin + 1);
							top = Math.Min(top, i / scratch.Width - margin);
							bottom = Math.Max(bottom, i / scratch.Width - margin + 1);
						}
					}
				}
				return new Rectangle(left, Math.Max(0, Math.Min(bottom - height, top)), right - left, height);
			}
		}

		/// <summary>
		/// Fills a box with the background colour and draws text in it, clipped to the box. The
		/// text is placed by the box <see cref="MeasureText"/> gives it (lines of a longer text
		/// start at the same left edge). A visible outline colour draws the text shifted by one
		/// pixel in every direction first, and the text then sits one pixel inside the box.
		/// </summary>
		internal static void DrawText(System.Drawing.Graphics g, Rectangle box, string text, Font font, ContentAlignment alignment, Color fontColor, Color backgroundColor, Color outlineColor)
		{
			using (SolidBrush background = new SolidBrush(backgroundColor))
			{
				g.FillRectangle(background, box);
			}
			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			Rectangle layout = box;
			bool outline = outlineColor.A != 0;
			if (outline)
			{
				layout.Inflate(-1, -1);
			}
			Rectangle bounds = TextBounds(g, text, font);
			int x = layout.Left - bounds.Left;
			int y = layout.Top - bounds.Top;
			const ContentAlignment center = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
			const ContentAlignment right = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
			const ContentAlignment middle = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;
			const ContentAlignment bottom = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
			x += (alignment & center) != 0 ? (layout.Width - bounds.Width) / 2 : (alignment & right) != 0 ? layout.Width - bounds.Width : 0;
			y += (alignment & middle) != 0 ? (layout.Height - bounds.Height) / 2 : (alignment & bottom) != 0 ? layout.Height - bounds.Height : 0;

			g.SetClip(box);
			using (StringFormat format = CreateFormat())
			{
				if (outline)
				{
					using (SolidBrush outlineBrush = new SolidBrush(outlineColor))
					{
						for (int dx = -1; dx <= 1; dx++)
						{
							for (int dy = -1; dy <= 1; dy++)
							{
								if (dx != 0 || dy != 0)
								{
									g.DrawString(text, font, outlineBrush, x + dx, y + dy, format);
								}
							}
						}
					}
				}
				using (SolidBrush textBrush = new SolidBrush(fontColor))
				{
					g.DrawString(text, font, textBrush, x, y, format);
				}
			}
			g.ResetClip();
		}

		/// <summary>
		/// String format for measuring and drawing: tight (typographic), on one line and from the
		/// top-left.
		/// </summary>
		private static StringFormat CreateFormat()
		{
			StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			return format;
		}
	}
}
