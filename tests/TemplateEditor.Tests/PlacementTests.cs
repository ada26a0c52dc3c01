/*
 * Drives a live editor through the Items window's handlers and checks the template's item list
 * after each gesture. Every test runs inside Placing.With. It opens an editor with a new template
 * and hands the body a Placing, holding the editor, template form, toolbox and picture box, along
 * with the template's live item list. Afterwards it clears the modified flag and closes the
 * editor. Placing finds catalogue nodes by application and code and replays clicks and
 * double-clicks on them. A duplicates dialog's answer is set up before the double-click that opens
 * it, and modifier keys are held through the X server around the gesture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Graphics.Templates;
using Welvanix.DisplayLink.UI.Editor;
using Xunit;

namespace TemplateEditor.Tests
{
	/// <summary>
	/// Placing items from the Items window by click, double-click and drag, the duplicates dialog
	/// and the Ctrl and Shift substitutes.
	/// </summary>
	public class PlacementTests
	{
		/// <summary>
		/// Application names as they appear on the top-level nodes of the Items tree; Node matches
		/// them against node text exactly.
		/// </summary>
		private const string Aquatic = "WELVANIX Aquatic Sports";
		private const string MultiSport = "WELVANIX MultiSport";

		[Fact]
		public void ClickOnItemThenClickInTemplatePlacesItThere()
		{
			Placing.With((p, items) =>
			{
				// A single click only arms click-and-place; nothing is added until the template
				// itself is clicked.
				p.Click(p.Node("Core Items", "CORE_ST"));
				Assert.True(p.Template.ClickAndPlaceEnabled);
				// Picture-box point (60, 30) lands at 60 / ZoomFactor + 1 and 30 / ZoomFactor + 1
				// in template units; at zoom 2 that is (31, 16).
				Ui.Call(p.Template, "pictureBox1_MouseDown", p.PictureBox, new MouseEventArgs(MouseButtons.Left, 1, 60, 30, 0));
				TemplateItem item = Assert.Single(items);
				Assert.Equal(typeof(TextTemplateItem), item.GetType());
				Assert.Equal(new Point(60 / p.Template.ZoomFactor + 1, 30 / p.Template.ZoomFactor + 1), new Point(item.Left, item.Top));
				// The mode is one-shot and is off again once the item lands.
				Assert.False(p.Template.ClickAndPlaceEnabled);
			});
		}

		[Fact]
		public void DoubleClickOnItemPlacesItAt10_10()
		{
			Placing.With((p, items) =>
			{
				// A double-click has no target point and uses picture-box point (10, 10), so at
				// zoom 2 the item lands at 10 / 2 + 1 = 6 in both axes.
				p.DoubleClick(p.Node("Core Items", "CORE_GR"));
				TemplateItem item = Assert.Single(items);
				Assert.Equal(typeof(GraphicTemplateItem), item.GetType());
				Assert.Equal(10 / p.Template.ZoomFactor + 1, item.Left);
				Assert.Equal(10 / p.Template.ZoomFactor + 1, item.Top);
			});
		}

		[Fact]
		public void DraggingItemOntoTemplatePlacesItWhereDropped()
		{
			Placing.With((p, items) =>
			{
				// Drag events carry screen coordinates, so the picture-box point is converted
				// first and the drop should land where the click test put its item.
				Point screen = p.PictureBox.PointToScreen(new Point(60, 30));
				// The data object wraps the node's Tag, the ToolboxType the Items tree attaches to
				// each catalogue node.
				var drag = new DragEventArgs(new DataObject(p.Node(MultiSport, "MS_CLK").Tag), 1, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None);
				// Enter is raised before the drop, the same args object serving both, as in a real
				// drag.
				Ui.Call(p.Template, "pictureBox1_DragEnter", p.PictureBox, drag);
				Ui.Call(p.Template, "pictureBox1_DragDrop", p.PictureBox, drag);
				var item = Assert.IsType<DataTextTemplateItem>(Assert.Single(items));
				Assert.Equal("MS_CLK", item.Code);
				Assert.Equal(new Point(60 / p.Template.ZoomFactor + 1, 30 / p.Template.ZoomFactor + 1), new Point(item.Left, item.Top));
			});
		}

		/// <summary>
		/// Each catalogue entry leads to its branch of the placement, which makes its kind of item.
		/// </summary>
		[Theory]
		[InlineData("Core Items", "CORE_ST", "TextTemplateItem", "TextToDraw", "Text")]
		[InlineData("Core Items", "CORE_QM", "DataTextTemplateItem", "Code", "CORE_QM")]
		[InlineData("Core Items", "CORE_SH_R", "ShapeTemplateItem", "Shape", "Rectangle")]
		[InlineData("Core Items", "CORE_SH_E", "ShapeTemplateItem", "Shape", "Ellipse")]
		[InlineData("Core Items", "CORE_SH_RR", "ShapeTemplateItem", "Shape", "RoundedRectangle")]
		[InlineData("Core Items", "CORE_SH_L", "ShapeTemplateItem", "Shape", "Line")]
		[InlineData("Core Items", "CORE_GR", "GraphicTemplateItem", "Width", "44")]
		[InlineData("Core Items", "CORE_GTD", "DataTextTemplateItem", "Code", "CORE_GTD")]
		[InlineData("Core Items", "CORE_GTD2", "DataTextTemplateItem", "Code", "CORE_GTD2")]
		[InlineData("Core Items", "CORE_GD", "DataTextTemplateItem", "Code", "CORE_GD")]
		[InlineData(MultiSport, "MS_SERVE", "CharacterTemplateItem", "FontName", "Wingdings")]
		[InlineData(MultiSport, "MS_UT", "DataTextTemplateItem", "DataFormat", "unitTicker")]
		[InlineData(MultiSport, "MS_POSS_G", "DataShapeTemplateItem", "Index", "2")]
		[InlineData(Aquatic, "SW_EV", "DataTextTemplateItem", "Index", "1")]
		public void EachKindOfItemIsPlacedFromTheItemsWindow(string application, string code, string type, string property, string value)
		{
			Placing.With((p, items) =>
			{
				p.DoubleClick(p.Node(application, code));
				TemplateItem item = Assert.Single(items);
				Assert.Equal(type, item.GetType().Name);
				// Reads the named property by reflection and compares it as text, so enums, ints
				// and strings share one InlineData column; Width 44 becomes "44".
				Assert.Equal(value, Convert.ToString(item.GetType().GetProperty(property).GetValue(item)));
			});
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void DuplicatesDialogPlacesTheCopiesAskedAcrossOrDown(bool across)
		{
			Placing.With((p, items) =>
			{
				// The answer must be set up before the double-click that opens the dialog.
				Ui.Answer<FormMultipleModules>(d =>
				{
					// Typed into the boxes, as a user does.
					d.numHowMany.Text = "3";
					d.numPixBetween.Text = "2";
					d.horizontalRadio.Checked = across;
					Ui.Click(d, "OK");
				});
				p.DoubleClick(p.Node(Aquatic, "SW_CF"));
				// drop is the double-click landing point, 6 at zoom 2.
				int drop = 10 / p.Template.ZoomFactor + 1;
				// A flag is 44 by 22; each copy, the first included, is 2 pixels past the last.
				Assert.Equal(across ? new[] { drop + 2, drop + 48, drop + 94 } : new[] { drop, drop, drop }, items.Select(i => i.Left));
				// Down, a 22-high flag plus a 2-pixel gap steps tops by 24: drop + 2, drop + 26,
				// drop + 50; across, lefts step by 46 the same way.
				Assert.Equal(across ? new[] { drop, drop, drop } : new[] { drop + 2, drop + 26, drop + 50 }, items.Select(i => i.Top));
			});
		}

		[Fact]
		public void CancelInDuplicatesDialogPlacesNone()
		{
			Placing.With((p, items) =>
			{
				// Cancel must leave the list empty, not place a single copy.
				Ui.Answer<FormMultipleModules>(d => Ui.Click(d, "Cancel"));
				p.DoubleClick(p.Node(Aquatic, "SW_LN"));
				Assert.Empty(items);
			});
		}

		/// <summary>
		/// Aquatic lane items skip indexes 11 and 12, judge items 10 and 11; items with options
		/// keep their index and count copies by RepeatOffset.
		/// </summary>
		[Theory]
		[InlineData(Aquatic, "SW_LN", 9, 5, "9,10,23,24,13", "0,0,0,0,0")]
		[InlineData(Aquatic, "DV_JA", 9, 4, "9,27,28,12", "0,0,0,0")]
		[InlineData(Aquatic, "SW_CF", 10, 3, "10,23,24", "0,0,0")]
		[InlineData(MultiSport, "MS_PN_H", 1, 3, "1,1,1", "0,1,2")]
		[InlineData(MultiSport, "MS_TOL_H", 1, 3, "1,1,1", "0,1,2")]
		[InlineData(MultiSport, "MS_BONUS", 1, 3, "1,2,3", "0,0,0")]
		public void CopiesTakeIndexesAndOffsetsByTheirRules(string application, string code, int start, int count, string indexes, string offsets)
		{
			Placing.With((p, items) =>
			{
				Ui.Answer<FormMultipleModules>(d =>
				{
					// Start is the index the first copy gets; count is how many copies the dialog
					// asks for.
					d.numStarting.Value = start;
					d.numHowMany.Value = count;
					Ui.Click(d, "OK");
				});
				p.DoubleClick(p.Node(application, code));
				// Traced from the data: lane copies from 9 give 9, 10, then 23 and 24 where 11 and
				// 12 would fall, then 13. Judge copies from 9 turn 10 and 11 into 27 and 28. Flags
				// from 10 give 10, 23, 24. Penalty and timeout copies keep index 1 and count 0, 1,
				// 2 in RepeatOffset, while MS_BONUS counts its index up 1, 2, 3.
				Assert.Equal(indexes, string.Join(",", items.Select(i => i.GetType().GetProperty("Index").GetValue(i))));
				Assert.Equal(offsets, string.Join(",", items.Select(i => i.GetType().GetProperty("RepeatOffset").GetValue(i))));
			});
		}

		/// <summary>
		/// Every substitute in the template's tables is in the same application's catalogue, and
		/// is placed when its key is held.
		/// </summary>
		[Theory]
		[InlineData("controlClickSubstitutions", "ctrl", Keys.Control)]
		[InlineData("shiftClickSubstitutions", "shift", Keys.Shift)]
		public void HeldModifierPlacesTheSubstitute(string table, string key, Keys modifier)
		{
			Placing.With((p, items) =>
			{
				// The table is read from the template form itself, so the loop covers whatever
				// pairs it holds: each key a catalogue code, each value the code placed instead.
				var substitutions = Ui.Field<Dictionary<string, string>>(p.Template, table);
				p.Hold(key, modifier, () =>
				{
					foreach (var pair in substitutions)
					{
						// Cleared each round so Assert.Single sees only the latest placement while
						// the key stays held for the whole loop.
						items.Clear();
						p.DoubleClick(p.Node(Aquatic, pair.Key));
						Assert.Equal(pair.Value, Assert.IsType<DataTextTemplateItem>(Assert.Single(items)).Code);
					}
				});
			});
		}

		[Fact]
		public void HeldModifierKeepsTheItemWhenTheSubstituteIsMissing()
		{
			Placing.With((p, items) =>
			{
				// The catalogue comes from a process-wide accessor, so the removed substitute is
				// put back in finally for the tests that follow.
				var aquatic = DisplayLinkCore.GetDisplayLinkCore().AvailableItems[Aquatic];
				var substitute = aquatic["SCBD_DV_HIDDEN_Round"];
				aquatic.Remove("SCBD_DV_HIDDEN_Round");
				try
				{
					p.Hold("ctrl", Keys.Control, () => p.DoubleClick(p.Node(Aquatic, "SCBD_DV_RND")));
				}
				finally
				{
					aquatic.Add("SCBD_DV_HIDDEN_Round", substitute);
				}
				// With no substitute in the catalogue, holding Ctrl places the clicked item's own
				// code.
				Assert.Equal("SCBD_DV_RND", Assert.IsType<DataTextTemplateItem>(Assert.Single(items)).Code);
			});
		}

		[Fact]
		public void ApplicationGroupIsNeverTheSelectedItem()
		{
			Placing.With((p, items) =>
			{
				// The parent of a catalogue node is the application node itself.
				TreeNode group = p.Node(MultiSport, "MS_CLK").Parent;
				p.Click(p.Node(MultiSport, "MS_CLK"));
				// Clicking the group after an item must clear the selection, not keep the earlier
				// item.
				p.Click(group);
				Assert.Null(p.Toolbox.SelectedItem);
				// A template click with nothing selected must add nothing, and so must a
				// double-click on the group.
				Ui.Call(p.Template, "pictureBox1_MouseDown", p.PictureBox, new MouseEventArgs(MouseButtons.Left, 1, 60, 30, 0));
				p.DoubleClick(group);
				Assert.Empty(items);
			});
		}

		/// <summary>
		/// An editor with a new template, and the gestures of the Items window.
		/// </summary>
		private sealed class Placing
		{
			public Form_Editor Editor;
			public Form_Template Template;
			public Form_Toolbox Toolbox;
			public PictureBox PictureBox;
			/// <summary>
			/// Top-level nodes are applications; their children carry ToolboxType tags.
			/// </summary>
			private TreeView tree;

			/// <summary>
			/// Starts the editor with a new template, runs the body with the template's items and
			/// closes the editor.
			/// </summary>
			public static void With(Action<Placing, List<TemplateItem>> body)
			{
				Ui.Run(() =>
				{
					var p = new Placing { Editor = Ui.StartEditor() };
					p.Editor.NewTemplate();
					Ui.Pump();
					// currentDocument is read only after NewTemplate and the pump that follows it.
					p.Template = Ui.Field<Form_Template>(p.Editor, "currentDocument");
					p.Toolbox = Ui.Field<Form_Toolbox>(p.Editor, "Toolbox");
					p.PictureBox = Ui.Field<PictureBox>(p.Template, "pictureBox1");
					p.tree = Ui.Field<TreeView>(p.Toolbox, "treeView1");
					try
					{
						// The list passed is the template's own Items, so tests see placements as
						// they happen and may clear it.
						body(p, Ui.Field<Template>(p.Template, "tpl").Items);
					}
					finally
					{
						// Modified is cleared first so Close does not meet a template with unsaved
						// changes.
						p.Template.Modified = false;
						p.Editor.Close();
					}
				});
			}

			public TreeNode Node(string application, string code)
			{
				// Single fails when the application or code is missing or appears twice, so a
				// wrong test datum fails at lookup rather than later.
				return tree.Nodes.Cast<TreeNode>().Single(n => n.Text == application).Nodes.Cast<TreeNode>().Single(n => ((ToolboxType)n.Tag).Code == code);
			}

			public void Click(TreeNode node)
			{
				// A click is one left-button NodeMouseClick on the node; the point passed is (0,
				// 0).
				Ui.Call(Toolbox, "treeView1_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
			}

			public void DoubleClick(TreeNode node)
			{
				// A real double-click selects the node first, so the single-click handler runs
				// before the double-click one.
				Click(node);
				Ui.Call(Toolbox, "treeView1_NodeMouseDoubleClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
			}

			/// <summary>
			/// Holds a key down on the X server (xdotool) while the body runs; Mono's
			/// Control.ModifierKeys follows the key events the editor receives.
			/// </summary>
			public void Hold(string key, Keys modifier, Action body)
			{
				// The pointer is moved over the editor first so the key-down goes to its window.
				Point over = Editor.PointToScreen(new Point(100, 100));
				Ui.Xdotool("mousemove " + over.X + " " + over.Y + " keydown " + key);
				try
				{
					Ui.Pump(30);
					// Checks that ModifierKeys actually reports the key before the body relies on
					// it.
					Assert.Equal(modifier, Control.ModifierKeys);
					body();
				}
				finally
				{
					// Released in finally so a failing body does not leave the key down for later
					// tests.
					Ui.Xdotool("keyup " + key);
					Ui.Pump(30);
				}
			}
		}
	}
}
