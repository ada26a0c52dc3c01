/*
 * Exercises the template form and the Template model in a live editor at zoom 2, covering
 * placement, hit-testing, dragging, text sizing, layout buttons, undo and redo, rendering, saving
 * and loading. WithTemplate opens a new template and sets its zoom. Its finally force-closes every
 * template document in the dock panel and then closes the editor. Place turns template coordinates
 * into picture-box points for AddItemsFromClickOrDrag; Mouse, Click and Drag raise the picture
 * box's mouse handlers with frame coordinates. Box, Is and LitPixels read results back from item
 * bounds and the rendered Frame. LitPixels leaves the template at zoom 1, so a test that clicks
 * afterwards sets the zoom again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Graphics.Templates;
using Welvanix.DisplayLink.UI.Editor;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateEditor.Tests
{
	public class TemplateTests
	{
		/// <summary>
		/// Frame pixels per template pixel: a template coordinate n sits at frame 2n, which the
		/// frame points in the tests below rely on.
		/// </summary>
		private const int Zoom = 2;

		// Starts the editor with a new template at zoom 2, runs the body and closes all unsaved.
		private static void WithTemplate(Action<Form_Editor, Form_Template> body)
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				try
				{
					editor.NewTemplate();
					Form_Template ft = Ui.Field<Form_Template>(editor, "currentDocument");
					ft.ZoomFactor = Zoom;
					body(editor, ft);
				}
				finally
				{
					// Every template document is closed, including ones the body opened, with
					// ForceClose so unsaved ones close too.
					foreach (Form_Template doc in Ui.Field<DockPanel>(editor, "dockPanel1").Documents.OfType<Form_Template>().ToList())
					{
						doc.ForceClose();
					}
					editor.Close();
				}
			});
		}

		private static Template Tpl(Form_Template ft) => Ui.Field<Template>(ft, "tpl");

		/// <summary>
		/// The form's live selection list, so asserts see exactly what a click or SelectAll left
		/// selected.
		/// </summary>
		private static List<TemplateItem> Selected(Form_Template ft) => Ui.Field<List<TemplateItem>>(ft, "focusedItems");

		// Places an item of the Items window with its top-left corner at a template pixel.
		private static TemplateItem Place(Form_Template ft, string code, int x, int y, string app = "Core Items")
		{
			// The point is (x - 1) * Zoom, which the form maps back to x: with x = 20 the point is
			// 38, and 38 / 2 + 1 = 20.
			ft.AddItemsFromClickOrDrag(new ToolboxType(DisplayLinkCore.GetDisplayLinkCore().AvailableItems[app][code], app, code), new Point((x - 1) * Zoom, (y - 1) * Zoom));
			return Tpl(ft).Items.Last();
		}

		private static void Mouse(Form_Template ft, string what, MouseButtons button, int x, int y) =>
			Ui.Call(ft, "pictureBox1_Mouse" + what, Ui.Field<PictureBox>(ft, "pictureBox1"), new MouseEventArgs(button, 1, x, y, 0));

		private static void Click(Form_Template ft, int x, int y)
		{
			Mouse(ft, "Down", MouseButtons.Left, x, y);
			Mouse(ft, "Up", MouseButtons.Left, x, y);
		}

		// Hovers over a frame point, then drags from it by (dx, dy) frame pixels.
		private static void Drag(Form_Template ft, int x, int y, int dx, int dy)
		{
			// The move without a button comes first, so the form has the pointer position before
			// the press, as in a real drag.
			Mouse(ft, "Move", MouseButtons.None, x, y);
			Mouse(ft, "Down", MouseButtons.Left, x, y);
			Mouse(ft, "Move", MouseButtons.Left, x + dx, y + dy);
			Mouse(ft, "Up", MouseButtons.Left, x + dx, y + dy);
		}

		// A template file as a newer version would write it, with an item type this build lacks.
		private static byte[] Newer(byte[] file)
		{
			// Latin-1 maps each byte to one char and back, so the binary file survives the string
			// round trip. The new name has the same length, so every byte count in the file stays
			// consistent.
			Encoding latin1 = Encoding.GetEncoding(28591);
			return latin1.GetBytes(latin1.GetString(file).Replace("TextTemplateItem", "TextTemplateItex"));
		}

		private static string Box(TemplateItem item) => $"{item.Left},{item.Top},{item.Width},{item.Height}";

		/// <summary>
		/// Compared by ToArgb, since GetPixel returns unnamed colours that never equal named ones.
		/// </summary>
		private static bool Is(Form_Template ft, int x, int y, Color color) => Tpl(ft).Frame.GetPixel(x, y).ToArgb() == color.ToArgb();

		// Counts the pixels other than the background of the template rendered at zoom 1 without marks.
		private static int LitPixels(Template tpl)
		{
			// Sets zoom 1 and leaves it there; callers that click afterwards must set
			// ft.ZoomFactor again.
			tpl.ZoomFactor = 1;
			tpl.Render(new List<TemplateItem>(), false, false);
			int lit = 0;
			for (int x = 0; x < tpl.Frame.Width; x++)
			{
				for (int y = 0; y < tpl.Frame.Height; y++)
				{
					// A pixel counts when it differs from the template background.
					lit += tpl.Frame.GetPixel(x, y).ToArgb() == tpl.Background.ToArgb() ? 0 : 1;
				}
			}
			return lit;
		}

		[Fact]
		public void ItemsOfEveryKindAppearAndCanBeHit()
		{
			WithTemplate((editor, ft) =>
			{
				var placed = new[] { Place(ft, "CORE_ST", 2, 2), Place(ft, "CORE_SH_E", 30, 2), Place(ft, "CORE_SH_L", 50, 2), Place(ft, "CORE_GR", 70, 2),
					Place(ft, "CORE_GTD", 2, 30), Place(ft, "MS_SERVE", 50, 30, "WELVANIX MultiSport"), Place(ft, "MS_POSS_H", 80, 30, "WELVANIX MultiSport"),
					Place(ft, "MS_UT", 2, 60, "WELVANIX MultiSport") };
				// Each item is removed and added back at the end of the list, so it is topmost
				// when the click selects it.
				foreach (TemplateItem item in placed)
				{
					// A line can be 0 high, so only the width must be positive.
					Assert.True(item.Width > 0 && item.Height >= 0, item.GetType().Name + " not sized");
					int before = LitPixels(Tpl(ft));
					Tpl(ft).Items.Remove(item);
					Assert.True(LitPixels(Tpl(ft)) < before, item.GetType().Name + " draws nothing");
					Tpl(ft).Items.Add(item);
					ft.ZoomFactor = Zoom;
					// Frame point (2 × Left + 1, 2 × Top) lies on the item's top edge, just inside
					// its left corner.
					Click(ft, item.Left * Zoom + 1, item.Top * Zoom);
					Assert.Same(item, Selected(ft).Single());
				}
			});
		}

		/// <summary>
		/// Rectangles 0 and 1 are 20 by 20 at template 30 and 40, so frame 60..100 and 80..120; the
		/// line starts at frame (200, 100). Thus 58 and 102 are 2 pixels outside rectangle 0 and
		/// select it, while 57 is 3 outside and selects nothing.
		/// </summary>
		[Theory]
		[InlineData(90, 90, 1)] // overlap: the later item is on top
		[InlineData(70, 70, 0)]
		[InlineData(58, 58, 0)] // 2 frame pixels outside still grabs the edge
		[InlineData(102, 70, 0)]
		[InlineData(57, 70, -1)]
		[InlineData(205, 102, 2)] // a line has no height but can be grabbed
		public void ClickSelectsTopmostItemWithinTwoPixels(int x, int y, int expected)
		{
			WithTemplate((editor, ft) =>
			{
				Place(ft, "CORE_SH_R", 30, 30).Width = 20;
				Place(ft, "CORE_SH_R", 40, 40).Width = 20;
				Place(ft, "CORE_SH_L", 100, 50);
				// Heights are set after placing: the line stays flat, the rectangles become 20 by
				// 20.
				Tpl(ft).Items.ForEach(item => item.Height = item is ShapeTemplateItem s && s.Shape == TemplateShape.Line ? 0 : 20);
				Click(ft, x, y);
				Assert.Equal(expected < 0 ? new TemplateItem[0] : new[] { Tpl(ft).Items[expected] }, Selected(ft));
			});
		}

		/// <summary>
		/// The 20 by 10 rectangle at template (20, 20) covers frame 40..80 across and 40..60 down.
		/// Frame deltas halve: 10 and 6 become 5 and 3, so a middle drag gives 25,23. A left-edge
		/// drag by 5 keeps the right edge at 40, so the width drops to 15.
		/// </summary>
		[Theory]
		[InlineData(60, 50, 10, 6, false, "25,23,20,10")] // middle moves
		[InlineData(80, 50, 10, 0, false, "20,20,25,10")] // right edge
		[InlineData(40, 50, 10, 0, false, "25,20,15,10")] // left edge keeps the right edge
		[InlineData(60, 60, 0, 6, false, "20,20,20,13")] // bottom edge
		[InlineData(40, 40, -4, -4, false, "18,18,22,12")] // top-left corner
		[InlineData(60, 50, 10, 6, true, "20,20,20,10")] // locked
		[InlineData(80, 50, 10, 0, true, "20,20,20,10")]
		public void DragMovesOrResizesByTheEdgeUnderTheMouse(int x, int y, int dx, int dy, bool locked, string expected)
		{
			WithTemplate((editor, ft) =>
			{
				TemplateItem item = Place(ft, "CORE_SH_R", 20, 20);
				item.Width = 20;
				item.Locked = locked;
				Drag(ft, x, y, dx, dy);
				Assert.Equal(expected, Box(item));
			});
		}

		[Theory]
		[InlineData("Text", false, false)]
		[InlineData("fjy WW", true, true)]
		public void TextSizedToItselfHoldsAllItDraws(string text, bool italic, bool outline)
		{
			WithTemplate((editor, ft) =>
			{
				var item = (TextTemplateItem)Place(ft, "CORE_ST", 20, 20);
				item.TextToDraw = text;
				item.FontItalic = italic;
				item.OutlineColor = outline ? Color.Blue : Color.Transparent;
				int clipped = LitPixels(Tpl(ft));
				// A plain text is 12 high; a visible outline adds 2.
				Assert.Equal(12 + (outline ? 2 : 0), item.Height);
				// If growing the box lights no more pixels, the self-sized box clipped nothing.
				item.Width += 20;
				item.Height += 20;
				Assert.Equal(LitPixels(Tpl(ft)), clipped);
			});
		}

		[Fact]
		public void DataTextShowsDefaultTextAndDuplicatesAreSpacedByIt()
		{
			WithTemplate((editor, ft) =>
			{
				var home = (TextTemplateItem)Place(ft, "MS_TN_H", 10, 10, "WELVANIX MultiSport");
				var text = (TextTemplateItem)Place(ft, "CORE_ST", 10, 40);
				text.TextToDraw = "Home";
				text.Alignment = home.Alignment;
				// The render measures the static text, whose box the data text at the same point
				// and alignment must match.
				Tpl(ft).Render(new List<TemplateItem>(), false, false);
				Assert.Equal($"10,10,{text.Width},{text.Height}", Box(home));

				Ui.Answer<FormMultipleModules>(f =>
				{
					f.numHowMany.Value = 3;
					f.numPixBetween.Value = 0;
					f.horizontalRadio.Checked = true;
					Ui.Click(f, "OK");
				});
				// The GDI helper's private static font table; its count before and after the three
				// copies must match.
				var fonts = (IDictionary)typeof(GDINativeMethods).GetField("fonts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				int fontsHeld = fonts.Count;
				Place(ft, "SW_NM", 10, 70, "WELVANIX Aquatic Sports");
				List<TemplateItem> names = Tpl(ft).Items.Skip(2).ToList();
				Assert.Equal(3, names.Count);
				// With a gap of 0 across, each copy's left is the previous copy's right edge.
				Assert.Equal(new[] { names[0].Left + names[0].Width, names[1].Left + names[1].Width }, new[] { names[1].Left, names[2].Left });
				// Each copy measured its text with a font handle of its own and gave it back.
				Assert.Equal(fontsHeld, fonts.Count);
			});
		}

		/// <summary>
		/// All four items count in spacing, the locked one included, but it never moves. By left
		/// the items start at 10, 50, 100 and 140, so Increase adds 0, 1, 2 and 3, giving 51 and
		/// 143. Equal shares the 70 free pixels between 10 and 148 as gaps of 23, putting the
		/// 20-wide item at 43. Remove butts each item against the one before it: 20 after 10..20,
		/// 130 after the locked 100..130. Align and size follow item 0, 50,20,20,10: right edges at
		/// 70, middles at 25.
		/// </summary>
		[Theory]
		[InlineData("alignLeftToolStripButton_Click", "50,20,20,10 50,40,10,20 50,60,8,8")]
		[InlineData("alignRightToolStripButton_Click", "50,20,20,10 60,40,10,20 62,60,8,8")]
		[InlineData("alignCenterToolStripButton_Click", "50,20,20,10 55,40,10,20 56,60,8,8")]
		[InlineData("alignTopToolStripButton_Click", "50,20,20,10 10,20,10,20 140,20,8,8")]
		[InlineData("alignBottomToolStripButton_Click", "50,20,20,10 10,10,10,20 140,22,8,8")]
		[InlineData("alignMiddleToolStripButton_Click", "50,20,20,10 10,15,10,20 140,21,8,8")]
		[InlineData("sameWidthToolStripButton_Click", "50,20,20,10 10,40,20,20 140,60,20,8")]
		[InlineData("sameHeightToolStripButton_Click", "50,20,20,10 10,40,10,10 140,60,8,10")]
		[InlineData("centerHorizToolStripButton_Click", "67,20,20,10 27,40,10,20 157,60,8,8")]
		[InlineData("centerVertToolStripButton_Click", "50,24,20,10 10,44,10,20 140,64,8,8")]
		[InlineData("horizSpaceEqualToolStripButton_Click", "43,20,20,10 10,40,10,20 140,60,8,8")]
		[InlineData("VertSpaceEqualToolStripButton_Click", "50,17,20,10 10,33,10,20 140,60,8,8")]
		[InlineData("HorizSpaceIncreaseToolStripButton_Click", "51,20,20,10 10,40,10,20 143,60,8,8")]
		[InlineData("VertSpaceIncreaseToolStripButton_Click", "50,21,20,10 10,42,10,20 140,63,8,8")]
		[InlineData("HorizSpaceDecreaseToolStripButton_Click", "49,20,20,10 10,40,10,20 137,60,8,8")]
		[InlineData("VertSpaceDecreaseToolStripButton_Click", "50,19,20,10 10,38,10,20 140,57,8,8")]
		[InlineData("horizSpaceRemoveToolStripButton_Click", "20,20,20,10 10,40,10,20 130,60,8,8")]
		[InlineData("vertSpaceRemoveToolStripButton_Click", "50,11,20,10 10,21,10,20 140,41,8,8")]
		public void LayoutButtonFollowsItsRuleWithLockedItem(string button, string expected)
		{
			WithTemplate((editor, ft) =>
			{
				// The first selected item is not the outermost, and the third is locked.
				int[][] boxes = { new[] { 50, 20, 20, 10 }, new[] { 10, 40, 10, 20 }, new[] { 100, 5, 30, 6 }, new[] { 140, 60, 8, 8 } };
				foreach (int[] b in boxes)
				{
					TemplateItem item = Place(ft, "CORE_SH_R", b[0], b[1]);
					item.Width = b[2];
					item.Height = b[3];
				}
				Tpl(ft).Items[2].Locked = true;
				// Clearing first makes the selection exactly these four items.
				ft.SelectNone();
				ft.SelectAll();
				Ui.Call(editor, button, null, EventArgs.Empty);
				// The locked item keeps its box whatever the button.
				Assert.Equal("100,5,30,6", Box(Tpl(ft).Items[2]));
				Assert.Equal(expected, string.Join(" ", Tpl(ft).Items.Where(i => !i.Locked).Select(Box)));
			});
		}

		[Fact]
		public void UndoAndRedoStepAndANewChangeDropsRedo()
		{
			WithTemplate((editor, ft) =>
			{
				Place(ft, "CORE_SH_R", 10, 10);
				Place(ft, "CORE_SH_E", 40, 10);
				ft.SelectAll();
				Ui.Call(editor, "alignTopToolStripButton_Click", null, EventArgs.Empty);
				// Set directly without an undo step, so undoing the align-left shows this top of
				// 30 kept.
				Tpl(ft).Items[1].Top = 30;
				Ui.Call(editor, "alignLeftToolStripButton_Click", null, EventArgs.Empty);
				Func<string> state = () => string.Join(" ", Tpl(ft).Items.Select(Box));
				Ui.Call(editor, "undoToolStripButton_Click", null, EventArgs.Empty);
				Assert.Equal("10,10,10,10 40,30,10,10", state());
				// These two undos take back the align-top and then the second placement.
				Ui.Call(editor, "undoToolStripButton_Click", null, EventArgs.Empty);
				Ui.Call(editor, "undoToolStripButton_Click", null, EventArgs.Empty);
				Assert.Equal("10,10,10,10", state());
				Ui.Call(editor, "redoToolStripButton_Click", null, EventArgs.Empty);
				Assert.Equal("10,10,10,10 40,10,10,10", state());
				// A new change after an undo clears redo, so the redo below changes nothing.
				Place(ft, "CORE_SH_L", 60, 60);
				Assert.False(Ui.Field<ToolStripButton>(editor, "redoToolStripButton").Enabled);
				Ui.Call(editor, "redoToolStripButton_Click", null, EventArgs.Empty);
				Assert.Equal("10,10,10,10 40,10,10,10 60,60,10,0", state());
				// Undo puts the values back into the same items, so the selection still moves them.
				ft.SelectAll();
				// The undo removes the line; Right then moves the two remaining rectangles one
				// pixel each.
				Ui.Call(editor, "undoToolStripButton_Click", null, EventArgs.Empty);
				Ui.Call(editor, "Form_Editor_KeyDown", editor, new KeyEventArgs(Keys.Right));
				Assert.Equal("11,10,10,10 41,10,10,10", state());
			});
		}

		[Fact]
		public void RenderDrawsBackgroundGraphicItemsInOrderBoxesMarksAndBand()
		{
			WithTemplate((editor, ft) =>
			{
				ft.BackgroundColor = Color.Navy;
				// A 10 by 10 lime image at the top-left, drawn over the navy background.
				ft.TemplateBackgroundImage = new Bitmap(10, 10);
				Graphics.FromImage(ft.TemplateBackgroundImage).Clear(Color.Lime);
				var under = (ShapeTemplateItem)Place(ft, "CORE_SH_R", 30, 30);
				var over = (ShapeTemplateItem)Place(ft, "CORE_SH_R", 35, 35);
				under.BackgroundColor = Color.Yellow;
				over.BackgroundColor = Color.Red;
				// A band from (300, 40) to (360, 80) in empty space; while the button is down, row
				// 40 across 300..360 shows its white edge.
				Mouse(ft, "Down", MouseButtons.Left, 300, 40);
				Mouse(ft, "Move", MouseButtons.Left, 360, 80);
				Func<Color, int> count = c => Enumerable.Range(300, 61).Count(x => Is(ft, x, 40, c));
				Assert.True(count(Color.White) > 10, "no rubber band");
				Mouse(ft, "Up", MouseButtons.Left, 360, 80);
				// After release all 61 pixels of that row are navy again, so the band is gone.
				Assert.Equal(61, count(Color.Navy));
				Click(ft, 76, 76);
				// Under covers frame 60..80 and over 70..90: 66,66 is only under, 76,76 is in both
				// and shows over, and 80,70 on over's top edge has the selection colour.
				Assert.True(Is(ft, 10, 10, Color.Lime) && Is(ft, 66, 66, Color.Yellow) && Is(ft, 76, 76, Color.Red) && Is(ft, 80, 70, Color.DeepSkyBlue));
				// The unselected item's left edge at x 60 shows grey marks and no selection blue.
				Assert.Contains(Enumerable.Range(62, 16), y => Is(ft, 60, y, Color.Gray));
				Assert.DoesNotContain(Enumerable.Range(62, 16), y => Is(ft, 60, y, Color.DeepSkyBlue));
				// The click selected over; sending it back shows under at 76,76, and bringing it
				// to the front brings red back.
				Ui.Call(editor, "sendToBackToolStripButton_Click", null, EventArgs.Empty);
				Assert.True(Is(ft, 76, 76, Color.Yellow));
				Ui.Call(editor, "bringToFrontToolStripButton_Click", null, EventArgs.Empty);
				Assert.True(Is(ft, 76, 76, Color.Red));
			});
		}

		[Fact]
		public void SavedTemplateReopensTheSame()
		{
			// A unique temp name, so parallel runs cannot collide; both files are deleted after
			// the editor closes.
			string file = Path.Combine(Path.GetTempPath(), "tpl-test-" + Guid.NewGuid() + ".tpl");
			WithTemplate((editor, ft) =>
			{
				ft.BackgroundColor = Color.Navy;
				((TextTemplateItem)Place(ft, "CORE_ST", 5, 5)).FontBold = true;
				((ShapeTemplateItem)Place(ft, "CORE_SH_RR", 60, 10)).BackgroundColor = Color.Yellow;
				Place(ft, "MS_CLK", 5, 40, "WELVANIX MultiSport").Locked = true;
				Place(ft, "CORE_SH_L", 80, 60);
				ft.SaveTemplate(file);
				editor.OpenTemplate(file);
				Form_Template opened = Ui.Field<Form_Template>(editor, "currentDocument");
				Assert.NotSame(ft, opened);
				// Type, box and lock of each item are compared in order; background and lit-pixel
				// count then cover the drawing.
				Assert.Equal(Tpl(ft).Items.Select(i => i.GetType().Name + Box(i) + i.Locked), Tpl(opened).Items.Select(i => i.GetType().Name + Box(i) + i.Locked));
				Assert.Equal(Color.Navy.ToArgb(), opened.BackgroundColor.ToArgb());
				Assert.Equal(LitPixels(Tpl(ft)), LitPixels(Tpl(opened)));

				bool linkShown = false;
				Ui.Answer<Form_LinkDialog>(d =>
				{
					linkShown = true;
					d.Close();
				});
				// The copy names an unknown item type: opening it shows the link dialog and leaves
				// the earlier document current.
				File.WriteAllBytes(file + "2", Newer(File.ReadAllBytes(file)));
				editor.OpenTemplate(file + "2");
				Assert.True(linkShown);
				Assert.Same(opened, Ui.Field<Form_Template>(editor, "currentDocument"));
			});
			File.Delete(file);
			File.Delete(file + "2");
		}

		[Theory]
		[InlineData(0, typeof(SerializationException))] // text
		[InlineData(1, typeof(SerializationException))] // empty
		[InlineData(2, typeof(SerializationException))] // another object
		[InlineData(3, typeof(SerializationException))] // cut short
		[InlineData(4, typeof(FileLoadException))] // from a newer version
		public void LoadingABadFileRaisesItsKind(int kind, Type expected)
		{
			// A real one-item template is saved first, so the cut and renamed kinds start from a
			// valid file.
			string file = Path.GetTempFileName();
			var template = new Template(16, 8);
			template.Items.Add(new TextTemplateItem());
			template.SaveToFile(file);
			byte[] bytes = File.ReadAllBytes(file);
			var other = new MemoryStream();
			new BinaryFormatter().Serialize(other, new List<int> { 1 });
			// Taking half the bytes stops the stream part-way through; the list is a valid
			// serialized object of the wrong type.
			byte[][] contents = { Encoding.ASCII.GetBytes("hello\n"), new byte[0], other.ToArray(), bytes.Take(bytes.Length / 2).ToArray(), Newer(bytes) };
			File.WriteAllBytes(file, contents[kind]);
			// Of these five files only the one naming an unknown item type gives
			// FileLoadException; the rest give SerializationException.
			Assert.IsType(expected, Record.Exception(() => Template.LoadFromFile(file, 16, 8)));
			File.Delete(file);
		}
	}
}
