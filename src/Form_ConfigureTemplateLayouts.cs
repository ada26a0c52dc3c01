/*
 * Edits a private copy of the active template layouts. The constructor copies each active layout,
 * and the Add, Change and Remove buttons turn the edit fields into entries of that copy;
 * RefreshList rebuilds the list view after each change. Nothing reaches the settings until OK
 * passes the copy to SaveTemplateLayouts, and the active list itself is not reloaded here.
 * OnFormClosing uses the count of active layouts to choose between Abort and Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Interfaces.GraphicsOutput;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Lists, adds, changes and removes the template layouts (name, size and output colour)
	/// and saves them in the settings. OK saves and returns DialogResult.OK. Closing it without
	/// OK returns DialogResult.Abort while no layout has been saved, otherwise DialogResult.Cancel.
	/// </summary>
	public class Form_ConfigureTemplateLayouts : Form
	{
		/// <summary>
		/// Output colours offered, each once, in the order of <see cref="colorNames"/>.
		/// </summary>
		private static readonly OutputColor[] colors =
		{
			OutputColor.multi,
			OutputColor.red,
			OutputColor.green,
			OutputColor.WhiteOnRed,
			OutputColor.RedOnWhite,
			OutputColor.TINT_RED,
			OutputColor.BRIGHTNESS_RED,
			OutputColor.TINT_GREEN
		};
		/// <summary>
		/// Names shown for <see cref="colors"/>.
		/// </summary>
		private static readonly string[] colorNames =
		{
			"multi",
			"red",
			"green",
			"WhiteOnRed",
			"RedOnWhite",
			"TINT_RED",
			"BRIGHTNESS_RED",
			"TINT_GREEN"
		};

		/// <summary>
		/// The layouts being edited. They are saved only by OK.
		/// </summary>
		private readonly List<GraphicsOutputModule> layouts = new List<GraphicsOutputModule>();

		/// <summary>
		/// Default constructor. Shows the layouts that are active now.
		/// </summary>
		public Form_ConfigureTemplateLayouts()
		{
			InitializeComponent();

			// The combo's indices match colors, so LayoutFromFields can read
			// colors[SelectedIndex]; index 0 starts the fields on multi.
			colorComboBox.Items.AddRange(colorNames);
			colorComboBox.SelectedIndex = 0;

			foreach (GraphicsOutputModule active in DisplayLinkCore.GetDisplayLinkCore().ActiveGraphicsOutputs)
			{
				// New objects, not the active ones, so edits and removals made before Cancel leave
				// the active layouts as they were.
				layouts.Add(new GraphicsOutputModule { Name = active.Name, DisplaySize = active.DisplaySize, OutputColor = active.OutputColor });
			}
			RefreshList(-1);
		}

		/// <summary>
		/// Fills the list from <see cref="layouts"/> and selects one row.
		/// </summary>
		/// <param name="selectIndex">Row to select, or -1 for none</param>
		private void RefreshList(int selectIndex)
		{
			layoutsListView.Items.Clear();
			foreach (GraphicsOutputModule layout in layouts)
			{
				// The colour name is found by position, e.g. RedOnWhite is at index 4 in colors,
				// so colorNames[4] is shown.
				layoutsListView.Items.Add(new ListViewItem(new string[]
				{
					layout.Name,
					layout.DisplaySize.Width.ToString(),
					layout.DisplaySize.Height.ToString(),
					colorNames[Array.IndexOf(colors, layout.OutputColor)]
				}));
			}
			if (selectIndex >= 0)
			{
				layoutsListView.Items[selectIndex].Selected = true;
			}
			// OK stays disabled while the copy is empty.
			okButton.Enabled = layouts.Count > 0;
		}

		/// <summary>
		/// Returns a layout made from the edit fields.
		/// </summary>
		private GraphicsOutputModule LayoutFromFields()
		{
			return new GraphicsOutputModule
			{
				Name = nameTextBox.Text,
				DisplaySize = new Size((int)widthNumeric.Value, (int)heightNumeric.Value),
				OutputColor = colors[colorComboBox.SelectedIndex]
			};
		}

		private void layoutsListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With no row selected the fields keep their values, so they can seed the next Add.
			if (layoutsListView.SelectedIndices.Count == 0) return;

			GraphicsOutputModule layout = layouts[layoutsListView.SelectedIndices[0]];
			nameTextBox.Text = layout.Name;
			widthNumeric.Value = layout.DisplaySize.Width;
			heightNumeric.Value = layout.DisplaySize.Height;
			colorComboBox.SelectedIndex = Array.IndexOf(colors, layout.OutputColor);
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			layouts.Add(LayoutFromFields());
			// The new layout is appended and selected, and selecting it fills the fields back from
			// it through the selection handler.
			RefreshList(layouts.Count - 1);
		}

		private void changeButton_Click(object sender, EventArgs e)
		{
			if (layoutsListView.SelectedIndices.Count == 0) return;

			int index = layoutsListView.SelectedIndices[0];
			// Change swaps the selected entry for a new object built from the fields, at the same
			// position.
			layouts[index] = LayoutFromFields();
			RefreshList(index);
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			if (layoutsListView.SelectedIndices.Count == 0) return;

			// MultiSelect is off, so at most one row is selected, and index 0 is that row.
			layouts.RemoveAt(layoutsListView.SelectedIndices[0]);
			RefreshList(-1);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Writes the whole copy in place of the saved layouts; the OK button has no
			// DialogResult of its own, so setting it here is what closes the modal form.
			DisplayLinkCore.GetDisplayLinkCore().SaveTemplateLayouts(layouts);
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Turns a close without OK into DialogResult.Abort while no layout has been saved.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Abort replaces Cancel only while the active list is empty, e.g. when Cancel or the
			// window's close box is used before any layout is active; once layouts are active, a
			// close without OK keeps Cancel.
			if (DialogResult != DialogResult.OK && DialogResult != DialogResult.Abort &&
				DisplayLinkCore.GetDisplayLinkCore().ActiveGraphicsOutputs.Count == 0)
			{
				DialogResult = DialogResult.Abort;
			}
			base.OnFormClosing(e);
		}

		#region Windows Form Designer generated code

		private ListView layoutsListView;
		private ColumnHeader nameColumn;
		private ColumnHeader widthColumn;
		private ColumnHeader heightColumn;
		private ColumnHeader colorColumn;
		private Label nameLabel;
		private TextBox nameTextBox;
		private Label colorLabel;
		private ComboBox colorComboBox;
		private Label widthLabel;
		private NumericUpDown widthNumeric;
		private Label heightLabel;
		private NumericUpDown heightNumeric;
		private Button addButton;
		private Button changeButton;
		private Button removeButton;
		private Button okButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.layoutsListView = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.widthColumn = new System.Windows.Forms.ColumnHeader();
			this.heightColumn = new System.Windows.Forms.ColumnHeader();
			this.colorColumn = new System.Windows.Forms.ColumnHeader();
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.colorLabel = new System.Windows.Forms.Label();
			this.colorComboBox = new System.Windows.Forms.ComboBox();
			this.widthLabel = new System.Windows.Forms.Label();
			this.widthNumeric = new System.Windows.Forms.NumericUpDown();
			this.heightLabel = new System.Windows.Forms.Label();
			this.heightNumeric = new System.Windows.Forms.NumericUpDown();
			this.addButton = new System.Windows.Forms.Button();
			this.changeButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.widthNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.heightNumeric)).BeginInit();
			this.SuspendLayout();
			// 
			// layoutsListView
			// 
			this.layoutsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.nameColumn,
			this.widthColumn,
			this.heightColumn,
			this.colorColumn});
			this.layoutsListView.FullRowSelect = true;
			this.layoutsListView.HideSelection = false;
			this.layoutsListView.Location = new System.Drawing.Point(12, 12);
			this.layoutsListView.MultiSelect = false;
			this.layoutsListView.Name = "layoutsListView";
			this.layoutsListView.Size = new System.Drawing.Size(436, 150);
			this.layoutsListView.TabIndex = 0;
			this.layoutsListView.View = System.Windows.Forms.View.Details;
			this.layoutsListView.SelectedIndexChanged += new System.EventHandler(this.layoutsListView_SelectedIndexChanged);
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Name";
			this.nameColumn.Width = 180;
			// 
			// widthColumn
			// 
			this.widthColumn.Text = "Width";
			this.widthColumn.Width = 70;
			// 
			// heightColumn
			// 
			this.heightColumn.Text = "Height";
			this.heightColumn.Width = 70;
			// 
			// colorColumn
			// 
			this.colorColumn.Text = "Output Colour";
			this.colorColumn.Width = 110;
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(12, 175);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.TabIndex = 1;
			this.nameLabel.Text = "Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(62, 172);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(150, 20);
			this.nameTextBox.TabIndex = 2;
			this.nameTextBox.Text = "Display";
			// 
			// colorLabel
			// 
			this.colorLabel.AutoSize = true;
			this.colorLabel.Location = new System.Drawing.Point(228, 175);
			this.colorLabel.Name = "colorLabel";
			this.colorLabel.TabIndex = 7;
			this.colorLabel.Text = "Colour:";
			// 
			// colorComboBox
			// 
			this.colorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colorComboBox.Location = new System.Drawing.Point(280, 172);
			this.colorComboBox.Name = "colorComboBox";
			this.colorComboBox.Size = new System.Drawing.Size(168, 21);
			this.colorComboBox.TabIndex = 8;
			// 
			// widthLabel
			// 
			this.widthLabel.AutoSize = true;
			this.widthLabel.Location = new System.Drawing.Point(12, 205);
			this.widthLabel.Name = "widthLabel";
			this.widthLabel.TabIndex = 3;
			this.widthLabel.Text = "Width:";
			// 
			// widthNumeric
			// 
			this.widthNumeric.Location = new System.Drawing.Point(62, 202);
			this.widthNumeric.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
			this.widthNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.widthNumeric.Name = "widthNumeric";
			this.widthNumeric.Size = new System.Drawing.Size(70, 20);
			this.widthNumeric.TabIndex = 4;
			this.widthNumeric.Value = new decimal(new int[] { 960, 0, 0, 0 });
			// 
			// heightLabel
			// 
			this.heightLabel.AutoSize = true;
			this.heightLabel.Location = new System.Drawing.Point(142, 205);
			this.heightLabel.Name = "heightLabel";
			this.heightLabel.TabIndex = 5;
			this.heightLabel.Text = "Height:";
			// 
			// heightNumeric
			// 
			this.heightNumeric.Location = new System.Drawing.Point(192, 202);
			this.heightNumeric.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
			this.heightNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.heightNumeric.Name = "heightNumeric";
			this.heightNumeric.Size = new System.Drawing.Size(70, 20);
			this.heightNumeric.TabIndex = 6;
			this.heightNumeric.Value = new decimal(new int[] { 608, 0, 0, 0 });
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(12, 236);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(80, 25);
			this.addButton.TabIndex = 9;
			this.addButton.Text = "&Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// changeButton
			// 
			this.changeButton.Location = new System.Drawing.Point(98, 236);
			this.changeButton.Name = "changeButton";
			this.changeButton.Size = new System.Drawing.Size(80, 25);
			this.changeButton.TabIndex = 10;
			this.changeButton.Text = "&Change";
			this.changeButton.Click += new System.EventHandler(this.changeButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(184, 236);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(80, 25);
			this.removeButton.TabIndex = 11;
			this.removeButton.Text = "&Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(292, 270);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 25);
			this.okButton.TabIndex = 12;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(373, 270);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 25);
			this.cancelButton.TabIndex = 13;
			this.cancelButton.Text = "Cancel";
			// 
			// Form_ConfigureTemplateLayouts
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(460, 307);
			this.Controls.Add(this.layoutsListView);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.widthLabel);
			this.Controls.Add(this.widthNumeric);
			this.Controls.Add(this.heightLabel);
			this.Controls.Add(this.heightNumeric);
			this.Controls.Add(this.colorLabel);
			this.Controls.Add(this.colorComboBox);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.changeButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_ConfigureTemplateLayouts";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure Template Layouts";
			((System.ComponentModel.ISupportInitialize)(this.widthNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.heightNumeric)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
