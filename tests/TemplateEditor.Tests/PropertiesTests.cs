/*
 * Checks the Properties window of a live editor. Edits go through the PropertyGrid's own row
 * objects, undo through the editor's toolbar handler, and results are read back from the
 * template's items. Each test builds a Session: it starts an editor with a new template, picks out
 * the template form, the Properties form and its grid, and places Core Items at template points.
 * Tests end with Close, which clears Modified first. Value and Parse use TypeDescriptor, the same
 * descriptors the grid uses, so expected values are converted exactly as the grid would convert
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Graphics.Templates;
using Welvanix.DisplayLink.Interfaces.GraphicsOutput;
using Welvanix.DisplayLink.UI.Editor;
using Xunit;

namespace TemplateEditor.Tests
{
	/// <summary>
	/// The Properties window as the editor joins it: grid edits, undo, last values, the colour
	/// popup, the text box and making auto-sized items one width.
	/// </summary>
	public class PropertiesTests
	{
		/// <summary>
		/// Parse sends the same string through the property's converter, "Lime" to Color.Lime and
		/// "20" to the property's numeric type, so both sides of the assert share one type.
		/// </summary>
		[Theory]
		[InlineData("CORE_ST", "TextToDraw", "Home")]
		[InlineData("CORE_ST", "FontSize", "20")]
		[InlineData("CORE_SH_R", "OutlineColor", "Lime")]
		public void GridEditChangesTemplateAndOneUndoRestoresIt(string code, string property, string value)
		{
			Ui.Run(() =>
			{
				var s = new Session();
				s.Place(code);
				object old = Value(s.Items[0], property);
				// Cleared after placing so the next assert shows that the edit itself set
				// Modified.
				s.Template.Modified = false;

				s.Edit(property, value);
				Assert.Equal(Parse(s.Items[0], property, value), Value(s.Items[0], property));
				Assert.True(s.Template.Modified);

				s.Undo();
				Assert.Equal(old, Value(s.Items[0], property));
				s.Close();
			});
		}

		[Fact]
		public void SeveralSelectedItemsEditedAtOnceGiveOneUndoStep()
		{
			Ui.Run(() =>
			{
				var s = new Session();
				s.PlaceTwoTextsAndSelectBoth();
				Color old = ((TextTemplateItem)s.Items[0]).FontColor;

				// One grid edit sets every selected item, and one undo must restore both, so the
				// change has to be recorded as a single step.
				s.Edit("FontColor", "Lime");
				Assert.All(s.Items, item => Assert.Equal(Color.Lime, ((TextTemplateItem)item).FontColor));

				s.Undo();
				Assert.All(s.Items, item => Assert.Equal(old, ((TextTemplateItem)item).FontColor));
				s.Close();
			});
		}

		[Theory]
		[InlineData("FontSize", "20", true)]
		[InlineData("FontColor", "Lime", false)]
		public void EditLeavingSeveralItemsSizedToTextMakesThemOneWidth(string property, string value, bool sameWidth)
		{
			Ui.Run(() =>
			{
				var s = new Session();
				s.PlaceTwoTextsAndSelectBoth();

				// The texts start at different widths ("Text" and "A longer text"); a FontSize
				// change must give them one width, a colour change must leave them as they were.
				s.Edit(property, value);
				Assert.Equal(sameWidth, s.Items[0].Width == s.Items[1].Width);
				s.Close();
			});
		}

		[Theory]
		[InlineData("CORE_ST", "FontName", "Courier New")]
		[InlineData("CORE_ST", "FontSize", "20")]
		[InlineData("CORE_ST", "FontColor", "Lime")]
		[InlineData("CORE_ST", "OutlineColor", "Lime")]
		[InlineData("CORE_ST", "BackgroundColor", "Lime")]
		[InlineData("CORE_SH_R", "OutlineColor", "Lime")]
		[InlineData("CORE_SH_R", "BackgroundColor", "Lime")]
		public void NewItemsTakeLastValueSetOnTheirKind(string code, string property, string value)
		{
			Ui.Run(() =>
			{
				var s = new Session();
				s.Place(code);
				s.Edit(property, value);
				// Parsed against the edited item so the expected value has the property's type.
				object expected = Parse(s.Items[0], property, value);

				TemplateItem text = s.Place("CORE_ST");
				TemplateItem shape = s.Place("CORE_SH_R");
				Assert.Equal(expected, Value(code == "CORE_ST" ? text : shape, property));
				TemplateItem other = code == "CORE_ST" ? shape : text;
				// The other kind must not pick the value up; the check is skipped when that kind
				// has no such property.
				if (TypeDescriptor.GetProperties(other)[property] != null)
				{
					Assert.NotEqual(expected, Value(other, property));
				}
				s.Close();
			});
		}

		[Theory]
		[InlineData(OutputColor.multi, "Named Colors", false, "Lime")]
		[InlineData(OutputColor.red, "Custom Color", true, "100, 0, 0")]
		public void ColourPopupFollowsFirstLayoutAndSetsPickedColour(OutputColor layout, string firstTab, bool redSlider, string picked)
		{
			Ui.Run(() =>
			{
				var s = new Session();
				// The first active graphics output decides the popup's layout; it is set back to
				// multi in finally because this core object outlives the editor.
				GraphicsOutputModule output = DisplayLinkCore.GetDisplayLinkCore().ActiveGraphicsOutputs[0];
				output.OutputColor = layout;
				string shownTab = null;
				bool? shownSlider = null;
				// The grid's drop-down loop raises Idle but runs no timer, so the popup is
				// answered from Idle: the colour is picked from the slider or the named list, and
				// the drop-down closed as a click elsewhere does.
				var service = (IWindowsFormsEditorService)Ui.Find<Control>(s.Grid, c => c is IWindowsFormsEditorService);
				// Declared before it is assigned so the handler can unsubscribe itself.
				EventHandler idle = null;
				idle = (sender, e) =>
				{
					// The popup may be an open form itself or a control inside one, so both are
					// searched.
					ColorSelectionPopup popup = Application.OpenForms.Cast<Form>().Select(f => f as ColorSelectionPopup ?? Ui.Find<ColorSelectionPopup>(f)).FirstOrDefault(p => p != null && p.Visible);
					if (popup == null)
					{
						// Idle fires many times; until a popup is visible each call does nothing.
						return;
					}
					// Unsubscribed at once so later Idle events cannot pick a colour again.
					Application.Idle -= idle;
					// Captured before picking so its visibility can still be checked afterwards.
					Control dropDown = popup.Parent;
					shownTab = Ui.Field<TabControl>(popup, "tabControl1").TabPages[0].Text;
					shownSlider = Ui.Field<Panel>(popup, "PanelRedSlider").Visible;
					if (shownSlider == true)
					{
						Ui.Field<VScrollBar>(popup, "VScrollBarRed").Value = 155;
					}
					else
					{
						ListBox named = Ui.Field<ListBox>(popup, "listBox1");
						named.SelectedItem = KnownColor.Lime;
						Ui.Call(popup, "listBox1_Click", named, EventArgs.Empty);
					}
					// Picking may already have closed the drop-down; CloseDropDown runs only if it
					// is still shown.
					if (dropDown.Visible)
					{
						service.CloseDropDown();
					}
				};
				try
				{
					s.Place("CORE_ST");
					Application.Idle += idle;
					s.Grid.SelectedGridItem = s.Row("FontColor");
					// Returns once the Idle handler has picked a colour and the drop-down is
					// closed.
					Ui.Call(service, "DropDownEdit");
				}
				finally
				{
					Application.Idle -= idle;
					output.OutputColor = OutputColor.multi;
				}

				Assert.Equal(firstTab, shownTab);
				Assert.Equal(redSlider, shownSlider);
				// Compared by ToArgb, because a picked colour and a parsed one can hold the same
				// ARGB yet differ as Color values.
				Assert.Equal(((Color)Parse(s.Items[0], "FontColor", picked)).ToArgb(), ((TextTemplateItem)s.Items[0]).FontColor.ToArgb());
				s.Close();
			});
		}

		[Fact]
		public void ColourPopupKeepsTheNamedOrTransparentColourItIsGiven()
		{
			Ui.Run(() =>
			{
				using (var popup = new ColorSelectionPopup())
				{
					popup.OutputColor = OutputColor.multi;
					// Each colour moves the red or the green slider from where the one before left it.
					foreach (Color color in new[] { Color.Lime, Color.Red, Color.Transparent })
					{
						// The value read back must equal the one set, name included, for a named,
						// a primary and a transparent colour.
						popup.Color = color;
						Assert.Equal(color, popup.Color);
					}
				}
			});
		}

		[Fact]
		public void NewStaticTextGetsCaretAndTypingInItIsOneUndoStep()
		{
			Ui.Run(() =>
			{
				var s = new Session();
				// Found before placing, so the asserts show whether the placement gave it focus.
				TextBox box = Ui.Find<SpecialArrowTextBox>(s.Properties);
				TextTemplateItem text = (TextTemplateItem)s.Place("CORE_ST");
				Assert.True(box.Focused);
				// The whole default text is selected, so typing replaces it.
				Assert.Equal(text.TextToDraw.Length, box.SelectionLength);

				foreach (char c in "Home")
				{
					// Four separate edits through SelectedText must still undo as one step, back
					// to "Text".
					box.SelectedText = c.ToString();
				}
				Assert.Equal("Home", text.TextToDraw);

				s.Undo();
				Assert.Equal("Text", ((TextTemplateItem)s.Items[0]).TextToDraw);
				s.Close();
			});
		}

		private static object Value(object item, string property)
		{
			// The indexer gives null for an unknown name, so asking for a property the item lacks
			// fails here.
			return TypeDescriptor.GetProperties(item)[property].GetValue(item);
		}

		private static object Parse(object item, string property, string value)
		{
			return TypeDescriptor.GetProperties(item)[property].Converter.ConvertFromString(value);
		}

		/// <summary>
		/// The editor started with a new template, and the parts of it these tests use.
		/// </summary>
		private sealed class Session
		{
			/// <summary>
			/// Field initializers run before the constructor body, so the editor exists when the
			/// constructor opens the new template.
			/// </summary>
			public readonly Form_Editor Editor = Ui.StartEditor();
			public readonly Form_Template Template;
			public readonly Form_Properties Properties;
			public readonly PropertyGrid Grid;

			public Session()
			{
				Editor.NewTemplate();
				Ui.Pump();
				Template = Ui.Field<Form_Template>(Editor, "currentDocument");
				Properties = Ui.Field<Form_Properties>(Editor, "Properties");
				Grid = Ui.Find<PropertyGrid>(Properties);
			}

			/// <summary>
			/// Re-read on every access, so it always reflects the template's current list.
			/// </summary>
			public List<TemplateItem> Items => Ui.Field<Template>(Template, "tpl").Items;

			public TemplateItem Place(string code, int x = 30, int y = 30)
			{
				// Only Core Items codes can be placed through this helper.
				var items = DisplayLinkCore.GetDisplayLinkCore().AvailableItems.First(k => k.Key == "Core Items").Value;
				Template.AddItemsFromClickOrDrag(new ToolboxType(items[code], "Core Items", code), new Point(x, y));
				Ui.Pump();
				// The newest item is last in the list.
				return Items.Last();
			}

			/// <summary>
			/// Places a short and a long static text and selects both with a rubber band.
			/// </summary>
			public void PlaceTwoTextsAndSelectBoth()
			{
				Place("CORE_ST", 10, 10);
				Place("CORE_ST", 10, 120);
				((TextTemplateItem)Items[1]).TextToDraw = "A longer text";
				Template.DrawTemplate();
				PictureBox box = Ui.Field<PictureBox>(Template, "pictureBox1");
				// Down near the top-left and up at the bottom-right corner of the picture box: a
				// band over the whole template, which takes in both texts.
				Ui.Call(Template, "pictureBox1_MouseDown", box, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
				Ui.Call(Template, "pictureBox1_MouseMove", box, new MouseEventArgs(MouseButtons.Left, 0, box.Width - 1, box.Height - 1, 0));
				Ui.Call(Template, "pictureBox1_MouseUp", box, new MouseEventArgs(MouseButtons.Left, 1, box.Width - 1, box.Height - 1, 0));
				Assert.Equal(2, Properties.SelectedObjects.Length);
			}

			/// <summary>
			/// The grid row of a property of the shown items.
			/// </summary>
			public GridItem Row(string property)
			{
				GridItem root = Grid.SelectedGridItem;
				// SelectedGridItem may be any row, so this climbs to the root and then searches
				// every row depth first.
				while (root.Parent != null)
				{
					root = root.Parent;
				}
				// Null when no row has that name; Edit turns that into a failed assert.
				return Rows(root).FirstOrDefault(row => row.PropertyDescriptor?.Name == property);
			}

			private static IEnumerable<GridItem> Rows(GridItem item)
			{
				return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Rows));
			}

			/// <summary>
			/// Sets a value as the grid does when a row is typed in: the row converts it, sets it
			/// on every shown item and raises PropertyValueChanged.
			/// </summary>
			public void Edit(string property, string value)
			{
				GridItem row = Row(property);
				Assert.True(row != null, property + " is not in the grid");
				Grid.SelectedGridItem = row;
				var args = new object[] { value, null };
				// The row's own SetValue(object, out string), found by reflection, converts the
				// string, sets every shown item and returns false with the message in args[1].
				bool set = (bool)row.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(row, args);
				Assert.True(set, property + ": " + args[1]);
				Ui.Pump();
			}

			public void Undo()
			{
				// Undo goes through the toolbar button's click handler, the same path a user
				// takes.
				Ui.Call(Editor, "undoToolStripButton_Click", null, EventArgs.Empty);
			}

			public void Close()
			{
				Template.Modified = false;
				Editor.Close();
			}
		}
	}
}
