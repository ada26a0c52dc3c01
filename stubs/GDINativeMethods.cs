// Stand-in for the gdi32/user32 calls Form_Template uses to measure data text. Mono has neither
// library, and the handle Graphics.GetHdc() gives under Mono is not a Windows device context, so
// these methods do the work with System.Drawing instead: a font handle is a key into a table of
// font descriptions, a device context remembers the font selected into it, and DrawText with
// DT_CALCRECT measures the text (without wrapping) with a Graphics of its own. Drawing is not done.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// Font quality of <see cref="GDINativeMethods.CreateFont"/> (Win32 values).
	/// </summary>
	public enum FontQuality
	{
		Proof = 2
	}

	/// <summary>
	/// Graphics mode of <see cref="GDINativeMethods.SetGraphicsMode"/> (Win32 values).
	/// </summary>
	public enum GraphicsMode
	{
		Advanced = 2
	}

	/// <summary>
	/// A rectangle by its edges, as Win32 RECT.
	/// </summary>
	public struct RECT
	{
		/// <summary>Left edge.</summary>
		public int left;
		/// <summary>Top edge.</summary>
		public int top;
		/// <summary>Right edge (exclusive).</summary>
		public int right;
		/// <summary>Bottom edge (exclusive).</summary>
		public int bottom;

		/// <summary>
		/// Creates a rectangle from its edges.
		/// </summary>
		public RECT(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
	}

	/// <summary>
	/// Font creation and text measuring with the signatures of the gdi32/user32 functions of the
	/// same names, done with System.Drawing.
	/// </summary>
	public static class GDINativeMethods
	{
		/// <summary>
		/// DrawText format flag: measure the text into the rectangle instead of drawing it.
		/// </summary>
		private const uint DT_CALCRECT = 0x400;

		/// <summary>
		/// Font height used when CreateFont is given a height of 0.
		/// </summary>
		private const int DefaultFontHeight = 12;

		/// <summary>
		/// Font made by CreateFont: face, height in pixels and style.
		/// </summary>
		private sealed class FontSpec
		{
			public string FaceName;
			public int Height;
			public FontStyle Style;
		}

		private static readonly object tableLock = new object();
		private static readonly Dictionary<IntPtr, FontSpec> fonts = new Dictionary<IntPtr, FontSpec>();
		private static readonly Dictionary<IntPtr, IntPtr> selectedFonts = new Dictionary<IntPtr, IntPtr>();
		private static int lastFontHandle;

		/// <summary>
		/// Makes a font handle. Only the face, the height (pixels, ascent plus descent; 0 for a
		/// default of 12), the weight (700 or more is bold), italic and underline count.
		/// </summary>
		/// <returns>The font handle.</returns>
		public static IntPtr CreateFont(int height, int width, int escapement, int orientation, int weight, uint italic,
			uint underline, uint strikeOut, uint charSet, uint outPrecision, uint clipPrecision, FontQuality quality,
			uint pitchAndFamily, string faceName)
		{
			FontStyle style = FontStyle.Regular;
			if (weight >= 700)
			{
				style |= FontStyle.Bold;
			}
			if (italic != 0)
			{
				style |= FontStyle.Italic;
			}
			if (underline != 0)
			{
				style |= FontStyle.Underline;
			}

			lock (tableLock)
			{
				IntPtr handle = new IntPtr(++lastFontHandle);
				fonts[handle] = new FontSpec { FaceName = faceName, Height = height == 0 ? DefaultFontHeight : Math.Abs(height), Style = style };
				return handle;
			}
		}

		/// <summary>
		/// Selects a font into a device context.
		/// </summary>
		/// <returns>The font selected before, or IntPtr.Zero.</returns>
		public static IntPtr SelectObject(IntPtr hdc, IntPtr hObj)
		{
			lock (tableLock)
			{
				selectedFonts.TryGetValue(hdc, out IntPtr previous);
				selectedFonts[hdc] = hObj;
				return previous;
			}
		}

		/// <summary>
		/// Deletes a font handle made by <see cref="CreateFont"/>.
		/// </summary>
		/// <returns>True when the handle was a font.</returns>
		public static bool DeleteObject(IntPtr hObject)
		{
			lock (tableLock)
			{
				return fonts.Remove(hObject);
			}
		}

		/// <summary>
		/// Does nothing; System.Drawing has no graphics modes.
		/// </summary>
		/// <returns>1, the Win32 compatible mode, as the mode before.</returns>
		public static int SetGraphicsMode(IntPtr hdc, GraphicsMode mode)
		{
			return 1;
		}

		/// <summary>
		/// With DT_CALCRECT in the format, measures the text in the font selected into the device
		/// context and sets rect.right to left + width and rect.bottom to top + height. Text is
		/// not wrapped (new lines still start lines) and one line is as high as the font; a null
		/// text measures as empty. Without DT_CALCRECT nothing is drawn.
		/// </summary>
		/// <returns>The height of the text.</returns>
		public static int DrawText(IntPtr hdc, string text, int count, ref RECT rect, uint format)
		{
			FontSpec spec;
			lock (tableLock)
			{
				selectedFonts.TryGetValue(hdc, out IntPtr hFont);
				if (!fonts.TryGetValue(hFont, out spec))
				{
					spec = new FontSpec { FaceName = "Arial", Height = DefaultFontHeight, Style = FontStyle.Regular };
				}
			}

			string measured = text ?? string.Empty;
			if (count >= 0 && count < measured.Length)
			{
				measured = measured.Substring(0, count);
			}

			Size size;
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
			using (Font font = CreateDrawingFont(spec))
			using (StringFormat stringFormat = (StringFormat)StringFormat.GenericTypographic.Clone())
			{
				stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
				// The height is the font height for the first line plus the line spacing for
				// every further line.
				FontFamily family = font.FontFamily;
				float lineSpacing = family.GetLineSpacing(font.Style) * font.Size / family.GetEmHeight(font.Style);
				int lines = measured.Split('\n').Length;
				int height = (int)Math.Round(spec.Height + (lines - 1) * lineSpacing);
				size = new Size(measured.Length == 0 ? 0 : TextWidth(g, measured, font, stringFormat, height), height);
			}

			if ((format & DT_CALCRECT) != 0)
			{
				rect.right = rect.left + size.Width;
				rect.bottom = rect.top + size.Height;
			}
			return size.Height;
		}

		/// <summary>
		/// Width of text as templates draw it: across both its advance width and the columns its
		/// glyphs cover when drawn (under Mono the glyphs reach past the width MeasureString
		/// gives), the way the template items measure text sized to it.
		/// </summary>
		private static int TextWidth(System.Drawing.Graphics g, string text, Font font, StringFormat format, int height)
		{
			int left = 0;
			int right = (int)Math.Ceiling(g.MeasureString(text, font, PointF.Empty, format).Width);
			int margin = (int)Math.Ceiling(font.Size);
			using (Bitmap scratch = new Bitmap(right + 2 * margin, height + 2 * margin))
			{
				using (System.Drawing.Graphics scratchGraphics = System.Drawing.Graphics.FromImage(scratch))
				{
					scratchGraphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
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
					}
				}
			}
			return right - left;
		}

		/// <summary>
		/// Makes a System.Drawing font whose ascent plus descent is the spec's height in pixels.
		/// </summary>
		private static Font CreateDrawingFont(FontSpec spec)
		{
			using (Font probe = new Font(spec.FaceName ?? "Arial", spec.Height, spec.Style, GraphicsUnit.Pixel))
			{
				FontFamily family = probe.FontFamily;
				float cellHeight = family.GetCellAscent(spec.Style) + family.GetCellDescent(spec.Style);
				return new Font(family.Name, spec.Height * family.GetEmHeight(spec.Style) / cellHeight, spec.Style, GraphicsUnit.Pixel);
			}
		}
	}
}
