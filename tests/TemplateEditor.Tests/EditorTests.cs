/*
 * Drives the main editor window, its template documents and its tool windows. Helpers reach
 * private fields, such as currentDocument, tpl and the tool strips, by reflection, and call
 * private handlers by name. Real clicks and keys go through screen coordinates passed to
 * Ui.Xdotool. Tests where keys must pass through the program's own key handling run their steps
 * inside Application.Run through RunInLoop. Each test closes its templates, through CloseAll or
 * ForceClose, before closing the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanviTia.TenDukeClients.Services;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Graphics.Templates;
using Welvanix.DisplayLink.UI.Editor;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateEditor.Tests
{
	public class EditorTests
	{
		private static Form_Template Current(Form_Editor editor)
		{
			return Ui.Field<Form_Template>(editor, "currentDocument");
		}

		/// <summary>
		/// The item is found in AvailableItems by class and code and placed at (20,20), as a click
		/// from the Items window would place it.
		/// </summary>
		private static void AddStaticText(Form_Template template)
		{
			var item = DisplayLinkCore.GetDisplayLinkCore().AvailableItems["Core Items"]["CORE_ST"];
			template.AddItemsFromClickOrDrag(new ToolboxType(item, "Core Items", "CORE_ST"), new System.Drawing.Point(20, 20));
		}

		private static TemplateItem AddShape(Form_Template template, int x, int y)
		{
			var item = DisplayLinkCore.GetDisplayLinkCore().AvailableItems["Core Items"]["CORE_SH_R"];
			template.AddItemsFromClickOrDrag(new ToolboxType(item, "Core Items", "CORE_SH_R"), new System.Drawing.Point(x, y));
			// The newest item is assumed to be the last one in the template's private item list.
			return Ui.Field<Template>(template, "tpl").Items.Last();
		}

		private static void Click(Control control, int x, int y, int button = 1)
		{
			// Coordinates relative to the control are turned into screen coordinates for the
			// command string. Button 1 is the left button and button 2 the middle one.
			System.Drawing.Point point = control.PointToScreen(new System.Drawing.Point(x, y));
			Ui.Xdotool("mousemove " + point.X + " " + point.Y + " click " + button);
			Ui.Pump(30);
		}

		/// <summary>
		/// Runs the steps a moment apart in the program's own message loop, which, unlike
		/// <see cref="Ui.Pump"/>, hands typed keys to the dialog-key processing; then closes all.
		/// </summary>
		private static void RunInLoop(Form_Editor editor, params Action[] steps)
		{
			Exception error = null;
			int next = 0;
			var timer = new Timer { Interval = 300 };
			// Each tick runs one step and returns. Once every step has run, or a step throws, the
			// timer is disposed and all windows close, which ends Application.Run.
			timer.Tick += (sender, e) =>
			{
				try
				{
					if (next < steps.Length)
					{
						// next is raised before the step runs, so it counts steps started. If
						// steps[0] throws, next is 1 and the message reads "step 1 failed".
						steps[next++]();
						return;
					}
				}
				catch (Exception exception)
				{
					error = exception;
				}
				// The timer is disposed before CloseAll so that no tick can run a step against
				// closed windows.
				timer.Dispose();
				CloseAll(editor);
			};
			timer.Start();
			Application.Run(editor);
			if (error != null)
			{
				throw new Exception("step " + next + " failed", error);
			}
		}

		private static void CloseAll(Form_Editor editor)
		{
			// ToArray takes a copy first, so the loop does not walk the Documents collection that
			// the closes change.
			foreach (Form_Template template in Ui.Field<DockPanel>(editor, "dockPanel1").Documents.ToArray())
			{
				template.ForceClose();
			}
			editor.Close();
		}

		[Fact]
		public void StartShowsItemsAndPropertiesWindows()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				DockPanel dockPanel = Ui.Field<DockPanel>(editor, "dockPanel1");
				Assert.Contains(dockPanel.Contents, c => c is Form_Toolbox && ((Form_Toolbox)c).Visible);
				Assert.Contains(dockPanel.Contents, c => c is Form_Properties && ((Form_Properties)c).Visible);
				editor.Close();
			});
		}

		[Fact]
		public void CreatingSwitchingAndClosingTemplatesMoveTheCurrentDocument()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template first = Current(editor);
				editor.NewTemplate();
				Form_Template second = Current(editor);
				Assert.NotNull(first);
				Assert.NotSame(first, second);

				// A click on the first tab makes it the pane's active content.
				first.DockHandler.Pane.ActiveContent = first;
				Ui.Pump();
				Assert.Same(first, Current(editor));

				// The zoom buttons act on the template that is shown.
				int secondZoom = second.ZoomFactor;
				first.ZoomFactor = 2;
				Ui.Call(editor, "zoomInToolStripButton_Click", null, EventArgs.Empty);
				// The zoom button acts on the shown template only: its zoom goes from 2 to 3, one
				// step.
				Assert.Equal(3, first.ZoomFactor);
				Assert.Equal(secondZoom, second.ZoomFactor);

				// Closing the shown template makes the remaining one current, and closing the last
				// one leaves none.
				first.ForceClose();
				Ui.Pump();
				Assert.Same(second, Current(editor));
				second.ForceClose();
				Ui.Pump();
				Assert.Null(Current(editor));
				editor.Close();
			});
		}

		[Fact]
		public void CutCopyAndPasteWorkWithinAndBetweenTemplates()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template source = Current(editor);
				AddStaticText(source);
				List<TemplateItem> sourceItems = Ui.Field<Template>(source, "tpl").Items;
				int left = sourceItems[0].Left;

				Ui.Call(editor, "copyToolStripButton_Click", null, EventArgs.Empty);
				Ui.Call(editor, "pasteToolStripButton_Click", null, EventArgs.Empty);
				Assert.Equal(2, sourceItems.Count);
				// A paste lands 5 to the right of the copied item and is a separate object.
				Assert.Equal(left + 5, sourceItems[1].Left);
				Assert.NotSame(sourceItems[0], sourceItems[1]);

				// Cut removes the selected (pasted) item; its first paste lands where it was.
				Ui.Call(editor, "cutToolStripButton_Click", null, EventArgs.Empty);
				Assert.Single(sourceItems);

				editor.NewTemplate();
				Form_Template target = Current(editor);
				Ui.Call(editor, "pasteToolStripButton_Click", null, EventArgs.Empty);
				List<TemplateItem> targetItems = Ui.Field<Template>(target, "tpl").Items;
				Assert.Single(targetItems);
				// The pasted item keeps its type, TextTemplateItem, in the other template.
				Assert.IsType<TextTemplateItem>(targetItems[0]);
				Assert.Equal(left + 5, targetItems[0].Left);
				CloseAll(editor);
			});
		}

		[Fact]
		public void KeysTypedInThePropertiesWindowLeaveTheItemsAloneUntilTheTemplateIsClicked()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template template = Current(editor);
				// A new static text puts the caret in the Properties window's text box.
				AddStaticText(template);
				var rectangle = DisplayLinkCore.GetDisplayLinkCore().AvailableItems["Core Items"]["CORE_SH_R"];
				template.AddItemsFromClickOrDrag(new ToolboxType(rectangle, "Core Items", "CORE_SH_R"), new System.Drawing.Point(300, 150));
				Ui.Pump();
				List<TemplateItem> items = Ui.Field<Template>(template, "tpl").Items;
				TemplateItem shape = items[1];
				int left = shape.Left;

				// The key handler is called directly with the focus still in the Properties
				// window. Neither Right nor Delete may change the template.
				Ui.Call(editor, "Form_Editor_KeyDown", editor, new KeyEventArgs(Keys.Right));
				Ui.Call(editor, "Form_Editor_KeyDown", editor, new KeyEventArgs(Keys.Delete));
				Assert.Equal(2, items.Count);
				Assert.Equal(left, shape.Left);

				PictureBox picture = Ui.Field<PictureBox>(template, "pictureBox1");
				int zoom = template.ZoomFactor;
				// Picture coordinates are template units times ZoomFactor, with +3 to land inside
				// the shape. For example, at zoom 2 and Left 300 the click is at x 606.
				var click = new MouseEventArgs(MouseButtons.Left, 1, (shape.Left + 3) * zoom, (shape.Top + 3) * zoom, 0);
				Ui.Call(template, "pictureBox1_MouseDown", picture, click);
				Ui.Call(template, "pictureBox1_MouseUp", picture, click);
				// After the click in the picture, the same Right key moves the shape by one unit.
				Ui.Call(editor, "Form_Editor_KeyDown", editor, new KeyEventArgs(Keys.Right));
				Assert.Equal(left + 1, shape.Left);
				CloseAll(editor);
			});
		}

		[Fact]
		public void TemplateActionsWithNoTemplateOpenDoNothing()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				Assert.Null(Current(editor));
				// None of these handlers may throw when no template is open; the test passes if
				// the loop completes.
				foreach (string handler in new[] { "setDescriptionToolStripMenuItem_Click", "setBackgroundColorToolStripMenuItem_Click",
					"makeTransparentToolStripMenuItem_Click", "clearBackgroundImageToolStripMenuItem_Click", "undoToolStripButton_Click",
					"redoToolStripButton_Click", "undoToolStripMenuItem_Click", "redoToolStripMenuItem_Click" })
				{
					Ui.Call(editor, handler, null, EventArgs.Empty);
				}
				editor.Close();
			});
		}

		[Fact]
		public void AltArrowTypedInThePropertiesTextBoxMovesTheItems()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template template = Current(editor);
				// Static Text is clicked in the Items window, then placed by a click in the template;
				// the caret goes to the Properties window's text box.
				TreeView tree = Ui.Find<TreeView>(Ui.Field<Form_Toolbox>(editor, "Toolbox"));
				// Nodes[0] is the first group. Each node's Tag holds its ToolboxType, which is
				// matched by code.
				TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => ((ToolboxType)n.Tag).Code == "CORE_ST");
				System.Drawing.Point onNode = tree.PointToScreen(new System.Drawing.Point(node.Bounds.X + 5, node.Bounds.Y + 5));
				System.Drawing.Point onTemplate = Ui.Field<PictureBox>(template, "pictureBox1").PointToScreen(new System.Drawing.Point(60, 60));
				Ui.Xdotool("mousemove " + onNode.X + " " + onNode.Y + " click 1");
				Ui.Pump(30);
				Ui.Xdotool("mousemove " + onTemplate.X + " " + onTemplate.Y + " click 1");
				Ui.Pump(30);
				TemplateItem text = Ui.Field<Template>(template, "tpl").Items.Single();
				int left = text.Left;

				// Of the two presses, only one may move the item, so the result is left + 1.
				Ui.Xdotool("key alt+Right Right");
				Ui.Pump(30);
				Assert.Equal(left + 1, text.Left);
				CloseAll(editor);
			});
		}

		[Fact]
		public void ToolbarsLieInTwoRowsAndAClickOnAlignLeftsAlignsTheItems()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template template = Current(editor);
				TemplateItem first = AddShape(template, 20, 20);
				TemplateItem second = AddShape(template, 200, 100);
				template.SelectAll();
				Ui.Pump(50);
				ToolStrip toolStrip1 = Ui.Field<ToolStrip>(editor, "toolStrip1");
				ToolStrip toolStrip2 = Ui.Field<ToolStrip>(editor, "toolStrip2");
				ToolStrip group = Ui.Field<ToolStrip>(editor, "groupFunctionsToolStrip");
				// toolStrip1 and toolStrip2 must share a row without overlapping, and the group
				// strip must lie wholly below them.
				Assert.Equal(toolStrip1.Top, toolStrip2.Top);
				Assert.True(toolStrip1.Right <= toolStrip2.Left, toolStrip1.Bounds + " overlaps " + toolStrip2.Bounds);
				Assert.True(group.Top >= toolStrip1.Bottom, group.Bounds + " overlaps " + toolStrip1.Bounds);

				// The button's Bounds are relative to its tool strip, so the click is aimed at its
				// centre inside groupFunctionsToolStrip.
				System.Drawing.Rectangle alignLefts = Ui.Field<ToolStripButton>(editor, "alignLeftToolStripButton").Bounds;
				Click(group, alignLefts.X + alignLefts.Width / 2, alignLefts.Y + alignLefts.Height / 2);
				Assert.Equal(first.Left, second.Left);
				CloseAll(editor);
			});
		}

		[Fact]
		public void ArrowKeysTypedInTheTemplateMoveTheSelectedItems()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template template = Current(editor);
				TemplateItem shape = AddShape(template, 100, 60);
				System.Drawing.Point start = new System.Drawing.Point(shape.Left, shape.Top);
				// The first step clicks inside the shape to select it and give the picture focus
				// for the typed keys.
				RunInLoop(editor,
					() => Click(Ui.Field<PictureBox>(template, "pictureBox1"), (shape.Left + 3) * template.ZoomFactor, (shape.Top + 3) * template.ZoomFactor),
					() => { template.Modified = false; Ui.Xdotool("key Right shift+Down"); },
					() => Assert.Equal(new System.Drawing.Point(start.X + 1, start.Y + 1), new System.Drawing.Point(shape.Left, shape.Top)),
					// The moves and the deletion are changes to save.
					() => { Assert.True(template.Modified); template.Modified = false; Ui.Xdotool("key Delete"); },
					() => Assert.True(template.Modified && Ui.Field<Template>(template, "tpl").Items.Count == 0));
			});
		}

		[Fact]
		public void PropertiesShowTheShownTemplatesSelectionAfterATabSwitchSelectAllAndSelectNone()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				Form_Properties properties = Ui.Field<Form_Properties>(editor, "Properties");
				editor.NewTemplate();
				Form_Template first = Current(editor);
				AddShape(first, 20, 20);
				TemplateItem selected = AddShape(first, 100, 60);
				editor.NewTemplate();
				AddShape(Current(editor), 20, 20);

				first.DockHandler.Pane.ActiveContent = first;
				Ui.Pump();
				// Switching back to the first tab shows that template's selection, which is its
				// last added shape.
				Assert.Equal(new object[] { selected }, properties.SelectedObjects);

				Ui.Call(editor, "selectAllToolStripMenuItem_Click", null, EventArgs.Empty);
				Assert.Equal(2, properties.SelectedObjects.Length);
				// With two items selected, the horizontal spacing button is enabled.
				Assert.True(Ui.Field<ToolStripButton>(editor, "horizSpaceIncreaseToolStripButton").Enabled);
				Ui.Call(editor, "selectNoneToolStripMenuItem_Click", null, EventArgs.Empty);
				Assert.Empty(properties.SelectedObjects);
				CloseAll(editor);
			});
		}

		[Fact]
		public void PasteGivesTheItemsAsCopiedAndNothingFromAnEmptyClipboard()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template template = Current(editor);
				List<TemplateItem> items = Ui.Field<Template>(template, "tpl").Items;
				TemplateItem shape = AddShape(template, 20, 20);
				// With an empty clipboard, the right-click menu's Paste entry is disabled, and
				// PasteItems adds nothing.
				Clipboard.Clear();
				var rightClick = new MouseEventArgs(MouseButtons.Right, 1, (shape.Left + 3) * template.ZoomFactor, (shape.Top + 3) * template.ZoomFactor, 0);
				Ui.Call(template, "pictureBox1_MouseDown", Ui.Field<PictureBox>(template, "pictureBox1"), rightClick);
				Assert.False(Ui.Field<ToolStripMenuItem>(template, "pasteToolStripMenuItem").Enabled);
				Ui.Field<ContextMenuStrip>(template, "contextMenuStrip1").Close();
				template.PasteItems();
				Assert.Single(items);

				// Moving the copied item or changing the selection before pasting changes nothing pasted.
				int left = shape.Left;
				template.CopyItems();
				// The shape is moved by 7 after the copy. The pastes still land at left + 5 and
				// left + 10, so the copy keeps the position the item had when it was copied, and
				// each further paste moves another 5.
				shape.Left += 7;
				template.SelectNone();
				template.PasteItems();
				template.PasteItems();
				Assert.Equal(new[] { left + 5, left + 10 }, new[] { items[1].Left, items[2].Left });
				Assert.NotSame(items[1], items[2]);
				CloseAll(editor);
			});
		}

		[Fact]
		public void EveryRowOfATemplateTallerThanItsWindowCanBeScrolledTo()
		{
			Ui.Run(() =>
			{
				// With these arguments the template's picture ends up narrower but taller than its
				// panel, as asserted below.
				Ui.PrepareCore(960, 608);
				var editor = new Form_Editor(new LicensingService(), true);
				editor.Show();
				Ui.Pump();
				editor.NewTemplate();
				Form_Template template = Current(editor);
				PictureBox picture = Ui.Field<PictureBox>(template, "pictureBox1");
				Panel panel = Ui.Field<Panel>(template, "panel1");
				// The zoom goes back to 2 so that shrinking the picture is checked as well as
				// growing it.
				foreach (int zoom in new[] { 2, 3, 2 })
				{
					template.ZoomFactor = zoom;
					Ui.Pump();
					// AutoScrollPosition.Y is zero or negative, so picture.Top minus it gives the
					// picture's top within the scrolled content. That value must not be negative,
					// or the top rows could not be scrolled to.
					Assert.True(picture.Top - panel.AutoScrollPosition.Y >= 0, "top row above the panel at zoom " + zoom);
				}
				Assert.True(picture.Width < panel.Width && picture.Height > panel.Height, picture.Size + " in " + panel.Size);
				CloseAll(editor);
			});
		}

		[Fact]
		public void TheTabCloseButtonAndAMiddleClickCloseTemplatesAndLeaveTheMouseWorking()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Form_Template first = Current(editor);
				AddShape(first, 20, 20);
				editor.NewTemplate();
				Form_Template second = Current(editor);
				AddShape(second, 20, 20);
				Control strip = second.DockHandler.Pane.TabStripControl;

				// The template holds a shape, so closing it asks a question, and "No" is given as
				// the answer.
				Ui.AnswerMessageBox("No");
				// The tab's close button sits at the right end of the strip, half a strip height
				// in from the edge.
				Click(strip, strip.Width - strip.Height / 2, strip.Height / 2);
				Assert.True(second.IsDisposed);
				Assert.Same(first, Current(editor));
				Ui.AnswerMessageBox("No");
				// A middle click (button 2) on the first tab closes it.
				Click(strip, 10, strip.Height / 2, 2);
				Assert.True(first.IsDisposed);

				TreeView tree = Ui.Find<TreeView>(Ui.Field<Form_Toolbox>(editor, "Toolbox"));
				TreeNode node = tree.Nodes[0].Nodes[2];
				// After the closes, an ordinary left click in the Items tree must still select the
				// node.
				Click(tree, node.Bounds.X + 5, node.Bounds.Y + 5);
				Assert.Same(node, tree.SelectedNode);
				editor.Close();
			});
		}
	}
}
