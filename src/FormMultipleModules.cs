/*
 * Dialog for placing copies of an item: the answers stay in the internal number boxes and
 * horizontalRadio. OK is both the accept button and a DialogResult.OK button, so it runs
 * buttonOK_Click before the form closes, and each box then holds the value that was typed in it.
 */
using System.Windows.Forms;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Asks how many copies of an item to place, the number of the first copy, the gap between
	/// copies and whether they run down or across.
	/// </summary>
	public class FormMultipleModules : Form
	{
		/// <summary>
		/// Number (index) of the first copy.
		/// </summary>
		internal NumericUpDown numStarting;
		/// <summary>
		/// How many copies to place.
		/// </summary>
		internal NumericUpDown numHowMany;
		/// <summary>
		/// Gap between copies in template pixels.
		/// </summary>
		internal NumericUpDown numPixBetween;
		/// <summary>
		/// Checked when the copies run across; otherwise they run down.
		/// </summary>
		internal RadioButton horizontalRadio;
		private RadioButton verticalRadio;
		private Label labelStarting;
		private Label labelHowMany;
		private Label labelPixBetween;
		private Button buttonOK;
		private Button buttonCancel;

		/// <summary>
		/// Default constructor
		/// </summary>
		public FormMultipleModules()
		{
			InitializeComponent();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Under Mono a number box whose text was last set to the same text ignores the first
			// edit typed in it and keeps its old value, so each box takes its text here.
			foreach (NumericUpDown box in new[] { numHowMany, numStarting, numPixBetween })
			{
				if (decimal.TryParse(box.Text, out decimal typed))
				{
					// Typed text outside a box's range is clamped, not rejected, e.g. 35 in How
					// many (1 to 20) becomes 20; text that does not parse leaves the value as it
					// was.
					box.Value = System.Math.Max(box.Minimum, System.Math.Min(box.Maximum, typed));
				}
			}
		}

		private void InitializeComponent()
		{
			this.labelStarting = new Label();
			this.labelHowMany = new Label();
			this.labelPixBetween = new Label();
			this.numStarting = new NumericUpDown();
			this.numHowMany = new NumericUpDown();
			this.numPixBetween = new NumericUpDown();
			this.verticalRadio = new RadioButton();
			this.horizontalRadio = new RadioButton();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			((System.ComponentModel.ISupportInitialize)(this.numStarting)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHowMany)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPixBetween)).BeginInit();
			this.SuspendLayout();
			//
			// labelStarting
			//
			this.labelStarting.AutoSize = true;
			this.labelStarting.Location = new System.Drawing.Point(12, 43);
			this.labelStarting.Name = "labelStarting";
			this.labelStarting.Text = "Starting number:";
			//
			// numStarting
			//
			this.numStarting.Location = new System.Drawing.Point(130, 40);
			this.numStarting.Maximum = new decimal(999);
			this.numStarting.Minimum = new decimal(0);
			this.numStarting.Name = "numStarting";
			this.numStarting.Size = new System.Drawing.Size(70, 20);
			this.numStarting.TabIndex = 1;
			//
			// labelHowMany
			//
			this.labelHowMany.AutoSize = true;
			this.labelHowMany.Location = new System.Drawing.Point(12, 15);
			this.labelHowMany.Name = "labelHowMany";
			this.labelHowMany.Text = "How many:";
			//
			// numHowMany
			//
			this.numHowMany.Location = new System.Drawing.Point(130, 12);
			this.numHowMany.Maximum = new decimal(20);
			this.numHowMany.Minimum = new decimal(1);
			this.numHowMany.Name = "numHowMany";
			this.numHowMany.Size = new System.Drawing.Size(70, 20);
			this.numHowMany.TabIndex = 0;
			this.numHowMany.Value = new decimal(1);
			//
			// labelPixBetween
			//
			this.labelPixBetween.AutoSize = true;
			this.labelPixBetween.Location = new System.Drawing.Point(12, 71);
			this.labelPixBetween.Name = "labelPixBetween";
			this.labelPixBetween.Text = "Pixels between:";
			//
			// numPixBetween
			//
			this.numPixBetween.Location = new System.Drawing.Point(130, 68);
			this.numPixBetween.Maximum = new decimal(500);
			this.numPixBetween.Minimum = new decimal(0);
			this.numPixBetween.Name = "numPixBetween";
			this.numPixBetween.Size = new System.Drawing.Size(70, 20);
			this.numPixBetween.TabIndex = 2;
			//
			// verticalRadio
			//
			this.verticalRadio.Checked = true;
			this.verticalRadio.Location = new System.Drawing.Point(15, 100);
			this.verticalRadio.Name = "verticalRadio";
			this.verticalRadio.Size = new System.Drawing.Size(90, 24);
			this.verticalRadio.TabIndex = 3;
			this.verticalRadio.TabStop = true;
			this.verticalRadio.Text = "Vertical";
			//
			// horizontalRadio
			//
			this.horizontalRadio.Location = new System.Drawing.Point(110, 100);
			this.horizontalRadio.Name = "horizontalRadio";
			this.horizontalRadio.Size = new System.Drawing.Size(95, 24);
			this.horizontalRadio.TabIndex = 4;
			this.horizontalRadio.Text = "Horizontal";
			//
			// buttonOK
			//
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(44, 135);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			//
			// buttonCancel
			//
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(125, 135);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			//
			// FormMultipleModules
			//
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(214, 170);
			this.Controls.Add(this.labelHowMany);
			this.Controls.Add(this.numHowMany);
			this.Controls.Add(this.labelStarting);
			this.Controls.Add(this.numStarting);
			this.Controls.Add(this.labelPixBetween);
			this.Controls.Add(this.numPixBetween);
			this.Controls.Add(this.verticalRadio);
			this.Controls.Add(this.horizontalRadio);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMultipleModules";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Multiple Items";
			((System.ComponentModel.ISupportInitialize)(this.numStarting)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHowMany)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPixBetween)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
