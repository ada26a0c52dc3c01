using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A drawn shape: rectangle, ellipse, rounded rectangle, line or arrow, filling the item's
	/// box. The outline lies inside the box; a line runs from the top-left to the bottom-right
	/// corner and an arrow points right.
	/// </summary>
	[Serializable]
	public class ShapeTemplateItem : TemplateItem
	{
		/// <summary>
		/// Creates a rectangle with a white one pixel outline and no fill.
		/// </summary>
		public ShapeTemplateItem()
		{
			OutlineColor = Color.White;
			BackgroundColor = Color.Transparent;
			Thickness = 1;
			Shape = TemplateShape.Rectangle;
		}

		/// <summary>
		/// Kind of shape.
		/// </summary>
		[Category("Shape")]
		public TemplateShape Shape { get; set; }

		/// <summary>
		/// Width of the outline (or of the line) in template pixels; 0 for none.
		/// </summary>
		[Category("Shape")]
		public int Thickness { get; set; }

		/// <summary>
		/// Colour of the outline, or of the line.
		/// </summary>
		[Category("Colors")]
		public Color OutlineColor { get; set; }

		/// <summary>
		/// Colour filling the shape; Transparent for none.
		/// </summary>
		[Category("Colors")]
		public Color BackgroundColor { get; set; }

		/// <summary>
		/// Draws the shape filled with <see cref="BackgroundColor"/>.
		/// </summary>
		internal override void Draw(System.Drawing.Graphics g, IDataRouter dataRouter)
		{
			DrawShape(g, BackgroundColor);
		}

		/// <summary>
		/// Draws the shape with the given fill and the item's outline.
		/// </summary>
		/// <param name="g">Graphics of the template-sized bitmap.</param>
		/// <param name="fillColor">Colour filling the shape.</param>
		protected void DrawShape(System.Drawing.Graphics g, Color fillColor)
		{
			if (Shape == TemplateShape.Line)
			{
				if (Thickness > 0)
				{
					using (Pen pen = new Pen(OutlineColor, Thickness))
					{
						g.DrawLine(pen, Left, Top, Left + Math.Max(Width - 1, 0), Top + Math.Max(Height - 1, 0));
					}
				}
				return;
			}
			if (Width <= 0 || Height <= 0)
			{
				return;
			}

			// A pen is centred on its path, and a one pixel pen on (x, y, w - 1, h - 1) covers
			// pixels x to x + w - 1. Moving the path in by half the extra thickness keeps a thick
			// outline inside the box. The fill takes the same path, so it does not show outside
			// the outline.
			RectangleF box = new RectangleF(Left, Top, Width, Height);
			if (Thickness > 0)
			{
				float inset = (Thickness - 1) / 2f;
				box = new RectangleF(Left + inset, Top + inset, Width - 1 - 2 * inset, Height - 1 - 2 * inset);
			}
			using (GraphicsPath path = CreatePath(box))
			{
				using (SolidBrush brush = new SolidBrush(fillColor))
				{
					g.FillPath(brush, path);
				}
				if (Thickness > 0)
				{
					using (Pen pen = new Pen(OutlineColor, Thickness))
					{
						g.DrawPath(pen, path);
					}
				}
			}
		}

		/// <summary>
		/// Path of the shape in the given box.
		/// </summary>
		private GraphicsPath CreatePath(RectangleF box)
		{
			GraphicsPath path = new GraphicsPath();
			switch (Shape)
			{
				case TemplateShape.Ellipse:
					path.AddEllipse(box);
					break;
				case TemplateShape.RoundedRectangle:
					{
						// The corner radius is a quarter of the shorter side.
						float diameter = Math.Max(Math.Min(box.Width, box.Height) / 2f, 1f);
						path.AddArc(box.Left, box.Top, diameter, diameter, 180, 90);
						path.AddArc(box.Right - diameter, box.Top, diameter, diameter, 270, 90);
						path.AddArc(box.Right - diameter, box.Bottom - diameter, diameter, diameter, 0, 90);
						path.AddArc(box.Left, box.Bottom - diameter, diameter, diameter, 90, 90);
						path.CloseFigure();
					}
					break;
				case TemplateShape.Arrow:
					{
						// A shaft half the box high, and a head as long as the box is high (at
						// most half the box) ending in a point at the right edge.
						float head = Math.Min(box.Height, box.Width / 2f);
						float neck = box.Right - head;
						float middle = box.Top + box.Height / 2f;
						float shaftTop = box.Top + box.Height / 4f;
						float shaftBottom = box.Bottom - box.Height / 4f;
						path.AddPolygon(new PointF[]
						{
							new PointF(box.Left, shaftTop),
							new PointF(neck, shaftTop),
							new PointF(neck, box.Top),
							new PointF(box.Right, middle),
							new PointF(neck, box.Bottom),
							new PointF(neck, shaftBottom),
							new PointF(box.Left, shaftBottom)
						});
					}
					break;
				default:
					path.AddRectangle(box);
					break;
			}
			return path;
		}
	}
}
