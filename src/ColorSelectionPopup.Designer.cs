using System.ComponentModel;
using System.Windows.Forms;

namespace Welvanix.DisplayLink.UI.Editor
{
    partial class ColorSelectionPopup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private TabControl tabControl1;
        private TabPage TabPageUsedColors;
        private TabPage TabPageNamedColors;
        private ListBox listBox1;
        private Button ButtonCustomColor;
        private ListBox listBox2;
        private TabPage TabPageCustomColor;
        private Panel PanelSwatch;
        private Panel PanelRedSlider;
        private Label LabelRedValue;
        private VScrollBar VScrollBarRed;
        private Panel PanelGreenSlider;
        private Label LabelGreenValue;
        private VScrollBar VScrollBarGreen;
        private TableLayoutPanel TableLayoutGreenSlider;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel TableLayoutRedSlider;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.TabPageNamedColors = new System.Windows.Forms.TabPage();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.TabPageCustomColor = new System.Windows.Forms.TabPage();
            this.PanelGreenSlider = new System.Windows.Forms.Panel();
            this.LabelGreenValue = new System.Windows.Forms.Label();
            this.VScrollBarGreen = new System.Windows.Forms.VScrollBar();
            this.PanelRedSlider = new System.Windows.Forms.Panel();
            this.LabelRedValue = new System.Windows.Forms.Label();
            this.VScrollBarRed = new System.Windows.Forms.VScrollBar();
            this.PanelSwatch = new System.Windows.Forms.Panel();
            this.TabPageUsedColors = new System.Windows.Forms.TabPage();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.ButtonCustomColor = new System.Windows.Forms.Button();
            this.TableLayoutGreenSlider = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.TableLayoutRedSlider = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl1.SuspendLayout();
            this.TabPageNamedColors.SuspendLayout();
            this.TabPageCustomColor.SuspendLayout();
            this.PanelGreenSlider.SuspendLayout();
            this.PanelRedSlider.SuspendLayout();
            this.TabPageUsedColors.SuspendLayout();
            this.TableLayoutGreenSlider.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.TableLayoutRedSlider.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.TabPageNamedColors);
            this.tabControl1.Controls.Add(this.TabPageCustomColor);
            this.tabControl1.Controls.Add(this.TabPageUsedColors);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(214, 294);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            this.TabPageNamedColors.Controls.Add(this.listBox1);
            this.TabPageNamedColors.Location = new System.Drawing.Point(4, 29);
            this.TabPageNamedColors.Name = "TabPageNamedColors";
            this.TabPageNamedColors.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageNamedColors.Size = new System.Drawing.Size(206, 261);
            this.TabPageNamedColors.TabIndex = 1;
            this.TabPageNamedColors.Text = "Named Colors";
            this.TabPageNamedColors.UseVisualStyleBackColor = true;

            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(3, 3);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(200, 255);
            this.listBox1.TabIndex = 0;
            this.listBox1.Click += new System.EventHandler(this.listBox1_Click);
            this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
            this.listBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
            this.TabPageCustomColor.Controls.Add(this.tableLayoutPanel4);
            this.TabPageCustomColor.Location = new System.Drawing.Point(4, 29);
            this.TabPageCustomColor.Name = "TabPageCustomColor";
            this.TabPageCustomColor.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageCustomColor.Size = new System.Drawing.Size(206, 261);
            this.TabPageCustomColor.TabIndex = 2;
            this.TabPageCustomColor.Text = "Custom Color";
            this.TabPageCustomColor.UseVisualStyleBackColor = true;

            this.PanelGreenSlider.AutoSize = true;
            this.PanelGreenSlider.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.PanelGreenSlider.BackColor = System.Drawing.Color.Lime;
            this.PanelGreenSlider.Controls.Add(this.TableLayoutGreenSlider);
            this.PanelGreenSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelGreenSlider.Location = new System.Drawing.Point(55, 3);
            this.PanelGreenSlider.Name = "PanelGreenSlider";
            this.PanelGreenSlider.Size = new System.Drawing.Size(45, 249);
            this.PanelGreenSlider.TabIndex = 6;
            this.LabelGreenValue.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.LabelGreenValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelGreenValue.Location = new System.Drawing.Point(3, 229);
            this.LabelGreenValue.Name = "LabelGreenValue";
            this.LabelGreenValue.Size = new System.Drawing.Size(39, 20);
            this.LabelGreenValue.TabIndex = 1;
            this.LabelGreenValue.Text = "255";
            this.LabelGreenValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.VScrollBarGreen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VScrollBarGreen.LargeChange = 1;
            this.VScrollBarGreen.Location = new System.Drawing.Point(7, 10);
            this.VScrollBarGreen.Margin = new System.Windows.Forms.Padding(7, 10, 7, 0);
            this.VScrollBarGreen.Maximum = 255;
            this.VScrollBarGreen.Name = "VScrollBarGreen";
            this.VScrollBarGreen.Size = new System.Drawing.Size(31, 219);
            this.VScrollBarGreen.TabIndex = 0;
            this.VScrollBarGreen.ValueChanged += new System.EventHandler(this.vScrollBar2_ValueChanged);
            this.PanelRedSlider.AutoSize = true;
            this.PanelRedSlider.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.PanelRedSlider.BackColor = System.Drawing.Color.Red;
            this.PanelRedSlider.Controls.Add(this.TableLayoutRedSlider);
            this.PanelRedSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelRedSlider.Location = new System.Drawing.Point(3, 3);
            this.PanelRedSlider.Name = "PanelRedSlider";
            this.PanelRedSlider.Size = new System.Drawing.Size(46, 249);
            this.PanelRedSlider.TabIndex = 5;
            this.LabelRedValue.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.LabelRedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelRedValue.ForeColor = System.Drawing.Color.White;
            this.LabelRedValue.Location = new System.Drawing.Point(3, 229);
            this.LabelRedValue.Name = "LabelRedValue";
            this.LabelRedValue.Size = new System.Drawing.Size(40, 20);
            this.LabelRedValue.TabIndex = 1;
            this.LabelRedValue.Text = "255";
            this.LabelRedValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.VScrollBarRed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VScrollBarRed.LargeChange = 1;
            this.VScrollBarRed.Location = new System.Drawing.Point(7, 10);
            this.VScrollBarRed.Margin = new System.Windows.Forms.Padding(7, 10, 7, 0);
            this.VScrollBarRed.Maximum = 255;
            this.VScrollBarRed.Name = "VScrollBarRed";
            this.VScrollBarRed.Size = new System.Drawing.Size(32, 219);
            this.VScrollBarRed.TabIndex = 0;
            this.VScrollBarRed.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
            this.PanelSwatch.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.PanelSwatch.BackColor = System.Drawing.Color.White;
            this.PanelSwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PanelSwatch.Location = new System.Drawing.Point(106, 3);
            this.PanelSwatch.Name = "PanelSwatch";
            this.PanelSwatch.Size = new System.Drawing.Size(91, 100);
            this.PanelSwatch.TabIndex = 2;
            this.TabPageUsedColors.Controls.Add(this.listBox2);
            this.TabPageUsedColors.Location = new System.Drawing.Point(4, 29);
            this.TabPageUsedColors.Name = "TabPageUsedColors";
            this.TabPageUsedColors.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageUsedColors.Size = new System.Drawing.Size(206, 261);
            this.TabPageUsedColors.TabIndex = 0;
            this.TabPageUsedColors.Text = "Used Colors";
            this.TabPageUsedColors.UseVisualStyleBackColor = true;

            this.listBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(3, 3);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(200, 255);
            this.listBox2.TabIndex = 1;
            this.listBox2.Click += new System.EventHandler(this.listBox1_Click);
            this.listBox2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox2_DrawItem);
            this.listBox2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
            this.ButtonCustomColor.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonCustomColor.Location = new System.Drawing.Point(3, 303);
            this.ButtonCustomColor.Name = "ButtonCustomColor";
            this.ButtonCustomColor.Size = new System.Drawing.Size(214, 23);
            this.ButtonCustomColor.TabIndex = 1;
            this.ButtonCustomColor.Text = "Custom Color";
            this.ButtonCustomColor.UseVisualStyleBackColor = true;
            this.ButtonCustomColor.Click += new System.EventHandler(this.button1_Click);
            this.TableLayoutGreenSlider.AutoSize = true;
            this.TableLayoutGreenSlider.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TableLayoutGreenSlider.ColumnCount = 1;
            this.TableLayoutGreenSlider.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutGreenSlider.Controls.Add(this.VScrollBarGreen, 0, 0);
            this.TableLayoutGreenSlider.Controls.Add(this.LabelGreenValue, 0, 1);
            this.TableLayoutGreenSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutGreenSlider.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutGreenSlider.Name = "TableLayoutGreenSlider";
            this.TableLayoutGreenSlider.RowCount = 2;
            this.TableLayoutGreenSlider.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutGreenSlider.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutGreenSlider.Size = new System.Drawing.Size(45, 249);
            this.TableLayoutGreenSlider.TabIndex = 2;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Controls.Add(this.tabControl1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.ButtonCustomColor, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(220, 329);
            this.tableLayoutPanel3.TabIndex = 7;
            this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.PanelSwatch, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.PanelRedSlider, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.PanelGreenSlider, 1, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(200, 255);
            this.tableLayoutPanel4.TabIndex = 7;
            this.TableLayoutRedSlider.AutoSize = true;
            this.TableLayoutRedSlider.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TableLayoutRedSlider.ColumnCount = 1;
            this.TableLayoutRedSlider.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutRedSlider.Controls.Add(this.VScrollBarRed, 0, 0);
            this.TableLayoutRedSlider.Controls.Add(this.LabelRedValue, 0, 1);
            this.TableLayoutRedSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutRedSlider.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutRedSlider.Name = "TableLayoutRedSlider";
            this.TableLayoutRedSlider.RowCount = 2;
            this.TableLayoutRedSlider.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutRedSlider.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutRedSlider.Size = new System.Drawing.Size(46, 249);
            this.TableLayoutRedSlider.TabIndex = 4;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(220, 329);
            this.Controls.Add(this.tableLayoutPanel3);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ColorSelectionPopup";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ColorComboBoxHelper";
            this.tabControl1.ResumeLayout(false);
            this.TabPageNamedColors.ResumeLayout(false);
            this.TabPageCustomColor.ResumeLayout(false);
            this.PanelGreenSlider.ResumeLayout(false);
            this.PanelGreenSlider.PerformLayout();
            this.PanelRedSlider.ResumeLayout(false);
            this.PanelRedSlider.PerformLayout();
            this.TabPageUsedColors.ResumeLayout(false);
            this.TableLayoutGreenSlider.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.TableLayoutRedSlider.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
