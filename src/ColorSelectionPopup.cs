/*
 * A borderless popup lets the user pick a color from a sorted list of named colors, from a list of
 * previously used colors, from the system color dialog, or with inverted red and green sliders.
 * OutputColor decides which of these are offered. The Color setter keeps the named-list selection,
 * the three channel fields, the sliders and the swatch in step. Choosing from a list or confirming
 * the dialog stores the result through Color and closes the form. Slider moves also write back
 * through Color, but they leave the form open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Welvanix.DisplayLink.Interfaces.GraphicsOutput;

namespace Welvanix.DisplayLink.UI.Editor
{
    public partial class ColorSelectionPopup : Form
    {
#pragma warning disable IDE0052,IDE0044,IDE0051
        Control _parentControl;
        /// <summary>
        /// Static, so it is shared by every instance; FillNamedColors builds and sorts it on first
        /// use and later instances reuse it.
        /// </summary>
        static KnownColor[] allColors;
#pragma warning restore

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                if (color.IsEmpty)
                {
                    // An empty color is shown as the Transparent entry. IndexOf returns -1 for a
                    // value that is not listed, which clears the selection.
                    listBox1.SelectedIndex = listBox1.Items.IndexOf(KnownColor.Transparent);
                }
                else if (color.IsKnownColor)
                {
                    // System colors are filtered out of listBox1, so they also map to -1 here.
                    // Custom ARGB colors skip both branches and leave the current selection as it
                    // is.
                    listBox1.SelectedIndex = listBox1.Items.IndexOf(color.ToKnownColor());
                }

                // The current OutputColor decides which channels survive, so OutputColor must be
                // set before Color. Example with OutputColor.RED: Color (200,100,50) gives red
                // 200, green 0 and blue 0, and the swatch shows (200,0,0). The stored color keeps
                // all three channels.
                switch (OutputColor)
                {
                    case OutputColor.RED:
                    case OutputColor.TINT_RED:
                    case OutputColor.BRIGHTNESS_RED:
                        redValue = Color.R;
                        greenValue = 0;
                        blueValue = 0;
                        break;
                    case OutputColor.GREEN:
                        redValue = 0;
                        greenValue = Color.G;
                        blueValue = 0;
                        break;
                    default:
                        redValue = Color.R;
                        greenValue = Color.G;
                        blueValue = Color.B;
                        break;
                }
                // Slider values are inverted so that the top of the bar means 255. Red 200 gives
                // Value 55. Setting Value raises ValueChanged, and the handler returns early
                // because the channel already matches.
                VScrollBarRed.Value = 255 - redValue;
                VScrollBarGreen.Value = 255 - greenValue;
                PanelSwatch.BackColor = Color.FromArgb(redValue, greenValue, blueValue);
            }
        }

        /// <summary>
        /// Holds the full color last assigned. The channel fields below may hold a reduced copy of
        /// it.
        /// </summary>
        Color color;

        byte redValue;
        byte greenValue;
        byte blueValue;

        OutputColor outputColor;

        public OutputColor OutputColor
        {
            get { return outputColor; }
            set
            {
                // Each branch rebuilds the tab list from scratch, so tab pages left over from an
                // earlier mode never remain.
                outputColor = value;
                switch (outputColor)
                {
                    case OutputColor.RED:
                    case OutputColor.TINT_RED:
                    case OutputColor.BRIGHTNESS_RED:
                        tabControl1.TabPages.Clear();
                        tabControl1.TabPages.Add(TabPageCustomColor);
                        tabControl1.TabPages.Add(TabPageUsedColors);
                        ButtonCustomColor.Visible = false;
                        PanelGreenSlider.Visible = false;
                        PanelRedSlider.Visible = true;
                        break;
                    // GREEN shows only the green slider. The Color setter keeps only the green
                    // channel in this mode.
                    case OutputColor.GREEN:
                        tabControl1.TabPages.Clear();
                        tabControl1.TabPages.Add(TabPageCustomColor);
                        tabControl1.TabPages.Add(TabPageUsedColors);
                        ButtonCustomColor.Visible = false;
                        PanelRedSlider.Visible = false;
                        PanelGreenSlider.Visible = true;
                        break;
                    // TINT_GREEN shows both sliders, but the Color setter handles it through its
                    // default branch, which keeps all three channels.
                    case OutputColor.TINT_GREEN:
                        tabControl1.TabPages.Clear();
                        tabControl1.TabPages.Add(TabPageCustomColor);
                        tabControl1.TabPages.Add(TabPageUsedColors);
                        ButtonCustomColor.Visible = false;
                        PanelRedSlider.Visible = true;
                        PanelGreenSlider.Visible = true;
                        break;
                    // Other modes offer the named list and the dialog button. Slider visibility is
                    // left as it was, but the sliders' tab is not added.
                    default:
                        tabControl1.TabPages.Clear();
                        tabControl1.TabPages.Add(TabPageNamedColors);
                        tabControl1.TabPages.Add(TabPageUsedColors);
                        ButtonCustomColor.Visible = true;
                        break;
                }
            }
        }

        List<Color> usedColors;
        /// <summary>
        /// Write-only. Each assignment replaces every item in listBox2. Assigning null throws when
        /// the foreach runs.
        /// </summary>
        public List<Color> UsedColors
        {
            set
            {
                usedColors = value;
                listBox2.Items.Clear();
                foreach (Color color in usedColors)
                {
                    listBox2.Items.Add(color);
                }
            }
        }

        public ColorSelectionPopup()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            // FillNamedColors must run after InitializeComponent, because it adds items to
            // listBox1, which InitializeComponent creates.
            InitializeComponent();
            FillNamedColors();
        }

#pragma warning disable IDE0060
        private void FillNamedColors()
        {
            if (allColors == null)
            {
                var sysValues = Enum.GetValues(typeof(KnownColor));
                allColors = new KnownColor[sysValues.Length];
                // Enum.GetValues returns an untyped Array, so the values are copied into a typed
                // array that Array.Sort can order with the comparer.
                Array.Copy(sysValues, allColors, sysValues.Length);

                Array.Sort(allColors, new colorComparer());
            }

            foreach (KnownColor currentColor in allColors)
            {
                // System colors are skipped, so only fixed named colors are listed.
                if (!Color.FromKnownColor(currentColor).IsSystemColor)
                {
                    listBox1.Items.Add(currentColor);
                }
            }
        }


        /// <summary>
        /// Draws each named color as a swatch followed by its name. The swatch color is looked up
        /// from the KnownColor's name. Example: for an item 13 pixels tall, the swatch is 21×9 at
        /// offset (2,2) and the text starts 23 pixels from the left edge.
        /// </summary>
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            int height = e.Bounds.Bottom - e.Bounds.Top;
            SolidBrush bgbrush = new SolidBrush((sender as ListBox).BackColor);
            g.FillRectangle(bgbrush, e.Bounds);
            bgbrush.Dispose();

            // An index outside the item range, such as -1 when the list is empty, draws "Not set"
            // instead.
            if (e.Index >= 0 & e.Index < (sender as ListBox).Items.Count)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    g.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                }
                SolidBrush cb = new SolidBrush(Color.FromName((sender as ListBox).Items[e.Index].ToString()));
                g.FillRectangle(cb, e.Bounds.Left + 2, e.Bounds.Top + 2, height + 8, height - 4);
                g.DrawRectangle(Pens.Black, e.Bounds.Left + 2, e.Bounds.Top + 2, height + 8, height - 4);
                cb.Dispose();
                SolidBrush textbrush;
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    // This brush belongs to SystemBrushes and must not be disposed. That is why
                    // the Dispose below runs only when the item does not have focus.
                    textbrush = (SolidBrush)SystemBrushes.HighlightText;
                }
                else
                {
                    textbrush = new SolidBrush(e.ForeColor);
                }

                string text = (sender as ListBox).Items[e.Index].ToString();
                if (e.Index >= 0)
                {
                    g.DrawString(text, Font, textbrush, e.Bounds.Left + height + 10, e.Bounds.Top);
                }
                if ((e.State & DrawItemState.Focus) != DrawItemState.Focus)
                {
                    textbrush.Dispose();
                }
            }
            else
            {
                g.DrawString("Not set", Font, Brushes.Black, e.Bounds.Left, e.Bounds.Top);
            }
        }

        private void listBox1_Click(object sender, EventArgs e)
        {
            SelectItem(sender);
        }

        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectItem(sender);
            }
        }

        /// <summary>
        /// Shared by both lists: listBox1 holds KnownColor values and listBox2 holds Color values.
        /// If nothing is selected, nothing happens and the popup stays open.
        /// </summary>
        private void SelectItem(object sender)
        {
            if ((sender as ListBox).SelectedItem != null)
            {
                if ((sender as ListBox).SelectedItem is KnownColor)
                {
                    Color = Color.FromKnownColor((KnownColor)(sender as ListBox).SelectedItem);

                    if ((KnownColor)(sender as ListBox).SelectedItem == KnownColor.Transparent)
                    {
                        Color = Color.Transparent;
                    }
                }
                else
                {
                    // FromArgb of the ARGB value gives an unnamed color with the same channels, so
                    // IsKnownColor is false on the stored result.
                    Color = Color.FromArgb(((Color)(sender as ListBox).SelectedItem).ToArgb());
                }

                Close();
            }
        }

        /// <summary>
        /// The dialog opens at the current color. Cancelling leaves Color unchanged and the popup
        /// open. The dialog is disposed on both paths.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.Color = Color;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                Color = colorDialog.Color;
                Close();
            }
            colorDialog.Dispose();
        }

        /// <summary>
        /// Same layout as listBox1_DrawItem, but each item is a Color. The label is the known-color
        /// name, or the RGB values for an unnamed color.
        /// </summary>
        private void listBox2_DrawItem(object sender, DrawItemEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            int height = e.Bounds.Bottom - e.Bounds.Top;
            SolidBrush bgbrush = new SolidBrush((sender as ListBox).BackColor);
            g.FillRectangle(bgbrush, e.Bounds);
            bgbrush.Dispose();

            if (e.Index >= 0 & e.Index < (sender as ListBox).Items.Count)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    g.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                }
                SolidBrush cb = new SolidBrush((Color)(sender as ListBox).Items[e.Index]);
                g.FillRectangle(cb, e.Bounds.Left + 2, e.Bounds.Top + 2, height + 8, height - 4);
                g.DrawRectangle(Pens.Black, e.Bounds.Left + 2, e.Bounds.Top + 2, height + 8, height - 4);
                cb.Dispose();
                SolidBrush textbrush;
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    textbrush = (SolidBrush)SystemBrushes.HighlightText;
                }
                else
                {
                    textbrush = new SolidBrush(e.ForeColor);
                }

                Color color = (Color)(sender as ListBox).Items[e.Index];
                string text = "";
                if (color.IsKnownColor)
                {
                    text = color.ToKnownColor().ToString();
                }
                else
                {
                    text = string.Format("R:{0}, G{1}, B{2}", color.R, color.G, color.B);
                }


                if (e.Index >= 0)
                {
                    g.DrawString(text, Font, textbrush, e.Bounds.Left + height + 10, e.Bounds.Top);
                }
                if ((e.State & DrawItemState.Focus) != DrawItemState.Focus)
                {
                    textbrush.Dispose();
                }
            }
            else
            {
                g.DrawString("Not set", Font, Brushes.Black, e.Bounds.Left, e.Bounds.Top);
            }
        }
#pragma warning restore IDE0060

        private void vScrollBar2_ValueChanged(object sender, EventArgs e)
        {
            // The label is updated before the early return, so it always matches the slider
            // position.
            LabelGreenValue.Text = (255 - VScrollBarGreen.Value).ToString();
            // The Color setter moves the slider to the channel it has just stored, and that keeps
            // the color it was given. Only a move by the user gives a new channel value.
            if (greenValue == 255 - VScrollBarGreen.Value)
            {
                return;
            }
            greenValue = (byte)(255 - VScrollBarGreen.Value);
            PanelSwatch.BackColor = Color.FromArgb(redValue, greenValue, blueValue);
            // Writing back through Color runs the setter, which sets both slider values again. The
            // resulting ValueChanged calls return early, because the channels already match.
            Color = PanelSwatch.BackColor;
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // Example: dragging the red bar to Value 55 sets redValue to 200 and the label to
            // "200". Green and blue are kept from their current fields.
            LabelRedValue.Text = (255 - VScrollBarRed.Value).ToString();
            // As in the green handler, a move made by the Color setter keeps its color.
            if (redValue == 255 - VScrollBarRed.Value)
            {
                return;
            }
            redValue = (byte)(255 - VScrollBarRed.Value);
            PanelSwatch.BackColor = Color.FromArgb(redValue, greenValue, blueValue);
            Color = PanelSwatch.BackColor;
        }

#pragma warning disable IDE0060
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {

        }
#pragma warning restore

        /// <summary>
        /// Orders known colors by hue (0 to 360). Grays, white and black have hue 0, so they sort
        /// among the reds. The comparer gives no order among colors with equal hues.
        /// </summary>
        class colorComparer : IComparer
        {
#pragma warning disable IDE0060
            int IComparer.Compare(Object x, Object y)
            {
                // Both arguments must be KnownColor values, or the casts throw. Only the
                // KnownColor array built in FillNamedColors is sorted with this comparer.
                var leftColor = Color.FromKnownColor((KnownColor)x);
                var rightColor = Color.FromKnownColor((KnownColor)y);
                return leftColor.GetHue().CompareTo(rightColor.GetHue());
            }
#pragma warning restore
        }
    }
}
