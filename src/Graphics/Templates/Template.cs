using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A template: the items laid out on a display, with a description, a background colour and
	/// a background graphic. It renders itself into <see cref="Frame"/>, a bitmap
	/// <see cref="ZoomFactor"/> times the template size. A .tpl file is the template written by a
	/// BinaryFormatter; the size, frame, data router, selection and undo history are not saved.
	/// </summary>
	[Serializable]
	public class Template
	{
		/// <summary>
		/// Namespace of this product's types; a file naming one this build lacks was written by a
		/// newer version.
		/// </summary>
		private const string ProductNamespace = "Welvanix.";

		private readonly List<TemplateItem> items = new List<TemplateItem>();
		private string description;
		private Color background;
		private Bitmap backgroundGraphic;

		[NonSerialized]
		private int width;
		[NonSerialized]
		private int height;
		[NonSerialized]
		private int zoomFactor;
		[NonSerialized]
		private bool editMode;
		[NonSerialized]
		private Bitmap canvas;
		[NonSerialized]
		private Bitmap frame;
		[NonSerialized]
		private IDataRouter dataRouter;
		[NonSerialized]
		private Rectangle selection;
		[NonSerialized]
		private bool drawSelectionRectangle;
		[NonSerialized]
		private UndoRedoEngine undoRedoEngine;

		/// <summary>
		/// Creates an empty template with a black background, rendered at zoom 1.
		/// </summary>
		/// <param name="width">Width of the template in pixels.</param>
		/// <param name="height">Height of the template in pixels.</param>
		public Template(int width, int height)
		{
			background = Color.Black;
			undoRedoEngine = new UndoRedoEngine();
			ResizeTargetBitmap(width, height, 1);
		}

		#region Properties

		/// <summary>
		/// Items of the template, drawn in list order (the last on top).
		/// </summary>
		public List<TemplateItem> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Description of how the template is used.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Background colour of the template.
		/// </summary>
		public Color Background
		{
			get { return background; }
			set { background = value; }
		}

		/// <summary>
		/// Picture drawn at the template's top-left corner, at its own pixel size, behind the
		/// items; null for none.
		/// </summary>
		public Bitmap BackgroundGraphic
		{
			get { return backgroundGraphic; }
			set { backgroundGraphic = value; }
		}

		/// <summary>
		/// Indicates the template is being edited. Setting it sets the edit mode of every item,
		/// so data items show their default text.
		/// </summary>
		public bool EditMode
		{
			get { return editMode; }
			set
			{
				editMode = value;
				foreach (TemplateItem item in items)
				{
					item.EditMode = value;
				}
			}
		}

		/// <summary>
		/// Router giving data items their default text while editing.
		/// </summary>
		public IDataRouter DataRouter
		{
			get { return dataRouter; }
			set { dataRouter = value; }
		}

		/// <summary>
		/// Zoom of the frame: each template pixel is ZoomFactor by ZoomFactor frame pixels.
		/// Setting it remakes the frame.
		/// </summary>
		public int ZoomFactor
		{
			get { return zoomFactor; }
			set { ResizeTargetBitmap(width, height, value); }
		}

		/// <summary>
		/// The rendered template, <see cref="ZoomFactor"/> times the template size.
		/// </summary>
		public Bitmap Frame
		{
			get { return frame; }
		}

		/// <summary>
		/// Rubber-band selection rectangle, in frame (zoomed) pixels.
		/// </summary>
		public Rectangle Selection
		{
			get { return selection; }
			set { selection = value; }
		}

		/// <summary>
		/// Indicates <see cref="Selection"/> is drawn.
		/// </summary>
		public bool DrawSelectionRectangle
		{
			get { return drawSelectionRectangle; }
			set { drawSelectionRectangle = value; }
		}

		#endregion

		#region Rendering

		/// <summary>
		/// Remakes the frame for a new template size and zoom.
		/// </summary>
		/// <param name="width">Width of the template in pixels.</param>
		/// <param name="height">Height of the template in pixels.</param>
		/// <param name="zoomFactor">Zoom of the frame.</param>
		public void ResizeTargetBitmap(int width, int height, int zoomFactor)
		{
			// The old bitmaps are left to the garbage collector, since a picture box may still
			// show the old frame until it is given the new one.
			this.width = width;
			this.height = height;
			this.zoomFactor = zoomFactor;
			canvas = new Bitmap(width, height);
			frame = new Bitmap(width * zoomFactor, height * zoomFactor);
		}

		/// <summary>
		/// Renders the template into <see cref="Frame"/>: the background colour, the background
		/// graphic and the items are drawn at template scale and enlarged pixel by pixel (the LED
		/// look); item boxes, selection marks and the rubber band are then drawn at frame scale.
		/// </summary>
		/// <param name="selectedItems">Selected items; those in the template get a mark.</param>
		/// <param name="drawWithBoundingBox">Indicates every item's box is outlined.</param>
		/// <param name="drawSelectionMarks">Indicates the selected items are marked.</param>
		public void Render(List<TemplateItem> selectedItems, bool drawWithBoundingBox, bool drawSelectionMarks)
		{
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(canvas))
			{
				g.Clear(background);
				g.SmoothingMode = SmoothingMode.None;
				g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
				if (backgroundGraphic != null)
				{
					g.DrawImage(backgroundGraphic, 0, 0, backgroundGraphic.Width, backgroundGraphic.Height);
				}
				foreach (TemplateItem item in items)
				{
					item.Draw(g, dataRouter);
				}
			}

			EnlargeCanvas();

			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(frame))
			{
				if (drawWithBoundingBox)
				{
					using (Pen boxPen = new Pen(Color.Gray))
					{
						boxPen.DashStyle = DashStyle.Dot;
						foreach (TemplateItem item in items)
						{
							g.DrawRectangle(boxPen, ZoomedBox(item));
						}
					}
				}

				if (drawSelectionMarks)
				{
					foreach (TemplateItem item in selectedItems.Where(selected => items.Contains(selected)))
					{
						DrawSelectionMark(g, item);
					}
				}

				if (drawSelectionRectangle)
				{
					using (Pen bandPen = new Pen(Color.White))
					{
						bandPen.DashStyle = DashStyle.Dash;
						g.DrawRectangle(bandPen, selection);
					}
				}
			}
		}

		/// <summary>
		/// Copies the template-scale canvas into the frame, each pixel becoming a ZoomFactor by
		/// ZoomFactor block (done by hand, since Mono's DrawImage always smooths when scaling).
		/// </summary>
		private void EnlargeCanvas()
		{
			int[] pixels = new int[width * height];
			BitmapData source = canvas.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				for (int y = 0; y < height; y++)
				{
					Marshal.Copy(IntPtr.Add(source.Scan0, y * source.Stride), pixels, y * width, width);
				}
			}
			finally
			{
				canvas.UnlockBits(source);
			}

			int zoomedWidth = width * zoomFactor;
			int[] row = new int[zoomedWidth];
			BitmapData target = frame.LockBits(new Rectangle(0, 0, frame.Width, frame.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try
			{
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < zoomedWidth; x++)
					{
						row[x] = pixels[y * width + x / zoomFactor];
					}
					for (int repeat = 0; repeat < zoomFactor; repeat++)
					{
						Marshal.Copy(row, 0, IntPtr.Add(target.Scan0, (y * zoomFactor + repeat) * target.Stride), zoomedWidth);
					}
				}
			}
			finally
			{
				frame.UnlockBits(target);
			}
		}

		/// <summary>
		/// Box of an item in frame pixels, as a rectangle to outline (one pixel less than the
		/// box, at least a pixel wide and high).
		/// </summary>
		private Rectangle ZoomedBox(TemplateItem item)
		{
			return new Rectangle(item.Left * zoomFactor, item.Top * zoomFactor,
				Math.Max(item.Width * zoomFactor - 1, 1), Math.Max(item.Height * zoomFactor - 1, 1));
		}

		/// <summary>
		/// Marks a selected item: a light blue outline with a square handle at each corner,
		/// white for an unlocked item and grey for a locked one.
		/// </summary>
		private void DrawSelectionMark(System.Drawing.Graphics g, TemplateItem item)
		{
			Rectangle box = ZoomedBox(item);
			g.DrawRectangle(Pens.DeepSkyBlue, box);

			const int handleSize = 5;
			Brush handleBrush = item.Locked ? Brushes.Gray : Brushes.White;
			foreach (Point corner in new[] { box.Location, new Point(box.Right, box.Top), new Point(box.Left, box.Bottom), new Point(box.Right, box.Bottom) })
			{
				Rectangle handle = new Rectangle(corner.X - handleSize / 2, corner.Y - handleSize / 2, handleSize, handleSize);
				g.FillRectangle(handleBrush, handle);
				g.DrawRectangle(Pens.DeepSkyBlue, handle);
			}
		}

		/// <summary>
		/// The topmost item at a point of the frame. An item counts as hit up to 2 frame pixels
		/// either side of its edges (the zones where the editor resizes it), so edges (and lines
		/// with no height) can be grabbed.
		/// </summary>
		/// <param name="p">Point in frame (zoomed) pixels.</param>
		/// <returns>The item, or null.</returns>
		public TemplateItem ItemAtPoint(Point p)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				TemplateItem item = items[i];
				if (item.Width < 0 || item.Height < 0)
				{
					continue;
				}
				Rectangle hitBox = new Rectangle(item.Left * zoomFactor - 2, item.Top * zoomFactor - 2, item.Width * zoomFactor + 5, item.Height * zoomFactor + 5);
				if (hitBox.Contains(p))
				{
					return item;
				}
			}
			return null;
		}

		#endregion

		#region Files

		/// <summary>
		/// Writes the template (items, description, background colour and graphic) to a .tpl file.
		/// </summary>
		/// <param name="filename">Path of the file.</param>
		public void SaveToFile(string filename)
		{
			using (FileStream stream = File.Create(filename))
			{
				new BinaryFormatter().Serialize(stream, this);
			}
		}

		/// <summary>
		/// Reads a template from a .tpl file and makes its frame for the given size at zoom 1.
		/// </summary>
		/// <param name="filename">Path of the file.</param>
		/// <param name="width">Width of the template in pixels.</param>
		/// <param name="height">Height of the template in pixels.</param>
		/// <returns>The template.</returns>
		/// <exception cref="SerializationException">The file is not a template.</exception>
		/// <exception cref="FileLoadException">The file holds template types this build does not
		/// have (it was written by a newer version).</exception>
		public static Template LoadFromFile(string filename, int width, int height)
		{
			object graph;
			using (FileStream stream = File.OpenRead(filename))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new TemplateBinder();
				try
				{
					graph = formatter.Deserialize(stream);
				}
				catch (Exception ex) when (!(ex is SerializationException || ex is FileLoadException))
				{
					// A file that is not a binary-formatted object can fail in many ways; they
					// all mean it is not a template.
					throw new SerializationException("The file is not a template.", ex);
				}
			}

			Template template = graph as Template;
			if (template == null)
			{
				throw new SerializationException("The file is not a template.");
			}
			template.undoRedoEngine = new UndoRedoEngine();
			template.ResizeTargetBitmap(width, height, 1);
			return template;
		}

		/// <summary>
		/// Resolves the types named in a template file. A type of this product that this build
		/// cannot resolve raises <see cref="FileLoadException"/>; other types bind as usual.
		/// </summary>
		private sealed class TemplateBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves a type by its name and assembly; null leaves other types to the formatter.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null && typeName.Contains(ProductNamespace))
				{
					throw new FileLoadException("The template uses a type this version cannot load: " + typeName, assemblyName);
				}
				return type;
			}
		}

		#endregion

		#region Undo and redo

		/// <summary>
		/// Records the items before a change, and clears the redo history.
		/// </summary>
		public void SaveState()
		{
			undoRedoEngine.SaveState(items);
		}

		/// <summary>
		/// Puts back the items as they were at the last <see cref="SaveState"/>; the items they
		/// replace are kept for <see cref="Redo"/>. The items keep their identity.
		/// </summary>
		public void Undo()
		{
			if (undoRedoEngine.CanUndo())
			{
				ReplaceItems(undoRedoEngine.Undo(items));
			}
		}

		/// <summary>
		/// Puts back the items an <see cref="Undo"/> replaced.
		/// </summary>
		public void Redo()
		{
			if (undoRedoEngine.CanRedo())
			{
				ReplaceItems(undoRedoEngine.Redo(items));
			}
		}

		/// <summary>
		/// Indicates there is a change to undo.
		/// </summary>
		public bool CanUndo()
		{
			return undoRedoEngine.CanUndo();
		}

		/// <summary>
		/// Indicates there is an undone change to redo.
		/// </summary>
		public bool CanRedo()
		{
			return undoRedoEngine.CanRedo();
		}

		/// <summary>
		/// Replaces the contents of <see cref="Items"/>, keeping the list object.
		/// </summary>
		private void ReplaceItems(List<TemplateItem> restored)
		{
			items.Clear();
			items.AddRange(restored);
		}

		#endregion

		#region Layout

		/// <summary>
		/// Moves the unlocked items so their left edges line up with the first item's.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void AlignObjectsLeft(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Left = first.Left);
		}

		/// <summary>
		/// Moves the unlocked items so their right edges line up with the first item's.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void AlignObjectsRight(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Left = first.Left + first.Width - item.Width);
		}

		/// <summary>
		/// Moves the unlocked items so their horizontal centres line up with the first item's.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void AlignObjectsCenter(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Left = first.Left + (first.Width - item.Width) / 2);
		}

		/// <summary>
		/// Moves the unlocked items so their top edges line up with the first item's.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void AlignObjectsTop(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Top = first.Top);
		}

		/// <summary>
		/// Moves the unlocked items so their bottom edges line up with the first item's.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void AlignObjectsBottom(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Top = first.Top + first.Height - item.Height);
		}

		/// <summary>
		/// Moves the unlocked items so their vertical centres line up with the first item's.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void AlignObjectsMiddle(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Top = first.Top + (first.Height - item.Height) / 2);
		}

		/// <summary>
		/// Gives the unlocked items the first item's width, keeping their left edges.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void MakeItemsSameWidth(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Width = first.Width);
		}

		/// <summary>
		/// Gives the unlocked items the first item's height, keeping their top edges.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		public static void MakeItemsSameHeight(List<TemplateItem> items)
		{
			FollowFirst(items, (first, item) => item.Height = first.Height);
		}

		/// <summary>
		/// Moves the selected items to the end of the template's list, so they are drawn on top,
		/// keeping their order among themselves. Locked items move too: locking fixes position
		/// and size, not drawing order.
		/// </summary>
		/// <param name="selectedItems">Selected items.</param>
		/// <param name="allItems">Items of the template.</param>
		public static void BringItemToFront(List<TemplateItem> selectedItems, List<TemplateItem> allItems)
		{
			List<TemplateItem> moving = allItems.Where(item => selectedItems.Contains(item)).ToList();
			allItems.RemoveAll(item => moving.Contains(item));
			allItems.AddRange(moving);
		}

		/// <summary>
		/// Moves the selected items to the start of the template's list, so they are drawn below
		/// the others, keeping their order among themselves. Locked items move too.
		/// </summary>
		/// <param name="selectedItems">Selected items.</param>
		/// <param name="allItems">Items of the template.</param>
		public static void SendItemToBack(List<TemplateItem> selectedItems, List<TemplateItem> allItems)
		{
			List<TemplateItem> moving = allItems.Where(item => selectedItems.Contains(item)).ToList();
			allItems.RemoveAll(item => moving.Contains(item));
			allItems.InsertRange(0, moving);
		}

		/// <summary>
		/// Centres the unlocked items across the template as a group: the box around them is
		/// centred and every one moves by the same amount.
		/// </summary>
		/// <param name="items">Selected items.</param>
		/// <param name="templateWidth">Width of the template in pixels.</param>
		public static void CenterHorizontal(List<TemplateItem> items, int templateWidth)
		{
			CenterGroup(items, templateWidth, true);
		}

		/// <summary>
		/// Centres the unlocked items down the template as a group: the box around them is
		/// centred and every one moves by the same amount.
		/// </summary>
		/// <param name="items">Selected items.</param>
		/// <param name="templateHeight">Height of the template in pixels.</param>
		public static void CenterVertical(List<TemplateItem> items, int templateHeight)
		{
			CenterGroup(items, templateHeight, false);
		}

		/// <summary>
		/// Spreads the items evenly from left to right: ordered by left edge, the leftmost and
		/// rightmost keep their places and the gaps between neighbours are made equal (any
		/// remainder pixel goes to the later gaps). Locked items keep their places.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void HorizontalSpacingEqual(List<TemplateItem> items)
		{
			SpaceEqually(items, true);
		}

		/// <summary>
		/// Spreads the items evenly from top to bottom: ordered by top edge, the topmost and
		/// bottommost keep their places and the gaps between neighbours are made equal (any
		/// remainder pixel goes to the later gaps). Locked items keep their places.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void VerticalSpacingEqual(List<TemplateItem> items)
		{
			SpaceEqually(items, false);
		}

		/// <summary>
		/// Widens every gap between horizontal neighbours by one pixel: ordered by left edge, the
		/// leftmost item stays and the n-th after it moves n pixels right. Locked items stay.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void HorizontalSpacingIncrease(List<TemplateItem> items)
		{
			ChangeSpacing(items, true, 1);
		}

		/// <summary>
		/// Widens every gap between vertical neighbours by one pixel: ordered by top edge, the
		/// topmost item stays and the n-th after it moves n pixels down. Locked items stay.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void VerticalSpacingIncrease(List<TemplateItem> items)
		{
			ChangeSpacing(items, false, 1);
		}

		/// <summary>
		/// Narrows every gap between horizontal neighbours by one pixel: ordered by left edge,
		/// the leftmost item stays and the n-th after it moves n pixels left (gaps may become
		/// overlaps). Locked items stay.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void HorizontalSpacingDecrease(List<TemplateItem> items)
		{
			ChangeSpacing(items, true, -1);
		}

		/// <summary>
		/// Narrows every gap between vertical neighbours by one pixel: ordered by top edge, the
		/// topmost item stays and the n-th after it moves n pixels up (gaps may become
		/// overlaps). Locked items stay.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void VerticalSpacingDecrease(List<TemplateItem> items)
		{
			ChangeSpacing(items, false, -1);
		}

		/// <summary>
		/// Makes the items touch from left to right: ordered by left edge, the leftmost stays and
		/// each next item moves to the right edge of the one before it. A locked item stays, and
		/// the items after it follow on from its right edge.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void HorizontalSpacingRemove(List<TemplateItem> items)
		{
			RemoveSpacing(items, true);
		}

		/// <summary>
		/// Makes the items touch from top to bottom: ordered by top edge, the topmost stays and
		/// each next item moves to the bottom edge of the one above it. A locked item stays, and
		/// the items after it follow on from its bottom edge.
		/// </summary>
		/// <param name="items">Selected items.</param>
		public static void VerticalSpacingRemove(List<TemplateItem> items)
		{
			RemoveSpacing(items, false);
		}

		/// <summary>
		/// Applies a change to each unlocked item with the first selected item as reference; an
		/// empty selection is left as it is.
		/// </summary>
		/// <param name="items">Selected items; the first is the reference.</param>
		/// <param name="change">Change made to an item, given the first item and the item.</param>
		private static void FollowFirst(List<TemplateItem> items, Action<TemplateItem, TemplateItem> change)
		{
			if (items.Count == 0)
			{
				return;
			}
			TemplateItem first = items[0];
			foreach (TemplateItem item in items.Where(item => !item.Locked))
			{
				change(first, item);
			}
		}

		/// <summary>
		/// Left (horizontal) or top edge of an item.
		/// </summary>
		private static int Position(TemplateItem item, bool horizontal)
		{
			return horizontal ? item.Left : item.Top;
		}

		/// <summary>
		/// Width (horizontal) or height of an item.
		/// </summary>
		private static int Extent(TemplateItem item, bool horizontal)
		{
			return horizontal ? item.Width : item.Height;
		}

		/// <summary>
		/// Sets the left (horizontal) or top edge of an unlocked item.
		/// </summary>
		private static void MoveTo(TemplateItem item, bool horizontal, int position)
		{
			if (item.Locked)
			{
				return;
			}
			if (horizontal)
			{
				item.Left = position;
			}
			else
			{
				item.Top = position;
			}
		}

		/// <summary>
		/// Centres the box around the unlocked items in the template along one direction.
		/// </summary>
		private static void CenterGroup(List<TemplateItem> items, int templateExtent, bool horizontal)
		{
			List<TemplateItem> movable = items.Where(item => !item.Locked).ToList();
			if (movable.Count == 0)
			{
				return;
			}
			int start = movable.Min(item => Position(item, horizontal));
			int end = movable.Max(item => Position(item, horizontal) + Extent(item, horizontal));
			int shift = (templateExtent - (end - start)) / 2 - start;
			foreach (TemplateItem item in movable)
			{
				MoveTo(item, horizontal, Position(item, horizontal) + shift);
			}
		}

		/// <summary>
		/// Equal spacing along one direction; see <see cref="HorizontalSpacingEqual"/>.
		/// </summary>
		private static void SpaceEqually(List<TemplateItem> items, bool horizontal)
		{
			// With fewer than three items there is nothing between the outer ones.
			if (items.Count < 3)
			{
				return;
			}
			List<TemplateItem> ordered = items.OrderBy(item => Position(item, horizontal)).ToList();
			TemplateItem first = ordered[0];
			TemplateItem last = ordered[ordered.Count - 1];
			int start = Position(first, horizontal);
			int free = Position(last, horizontal) + Extent(last, horizontal) - start - ordered.Sum(item => Extent(item, horizontal));
			int gaps = ordered.Count - 1;

			// Item i starts after the items before it and i of the equal gaps; the last item
			// comes out where it already is.
			int extentBefore = Extent(first, horizontal);
			for (int i = 1; i < gaps; i++)
			{
				MoveTo(ordered[i], horizontal, start + extentBefore + free * i / gaps);
				extentBefore += Extent(ordered[i], horizontal);
			}
		}

		/// <summary>
		/// Changes every gap along one direction by the given pixels, the first item staying.
		/// </summary>
		private static void ChangeSpacing(List<TemplateItem> items, bool horizontal, int change)
		{
			List<TemplateItem> ordered = items.OrderBy(item => Position(item, horizontal)).ToList();
			for (int i = 1; i < ordered.Count; i++)
			{
				MoveTo(ordered[i], horizontal, Position(ordered[i], horizontal) + i * change);
			}
		}

		/// <summary>
		/// Removes the gaps along one direction; see <see cref="HorizontalSpacingRemove"/>.
		/// </summary>
		private static void RemoveSpacing(List<TemplateItem> items, bool horizontal)
		{
			List<TemplateItem> ordered = items.OrderBy(item => Position(item, horizontal)).ToList();
			for (int i = 1; i < ordered.Count; i++)
			{
				TemplateItem previous = ordered[i - 1];
				MoveTo(ordered[i], horizontal, Position(previous, horizontal) + Extent(previous, horizontal));
			}
		}

		#endregion
	}
}
