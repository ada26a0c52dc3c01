/*
 * Shows a fixed, centred dialog with a prompt and one text box; OK and Cancel close it with
 * DialogResult OK or Cancel, Enter and Escape press them, and the caller then reads the entry
 * through TextBox.
 */
using System.Windows.Forms;

namespace Welvanix.DisplayLink.MainCommon.Forms
{
	/// <summary>
	/// Dialog asking the user for one line of text, with OK and Cancel.
	/// </summary>
	public class TextEntryDialog : Form
	{
		private System.Windows.Forms.Label promptLabel;
		private System.Windows.Forms.TextBox entryTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Creates the dialog.
		/// </summary>
		/// <param name="title">Title of the window.</param>
		/// <param name="prompt">Text shown above the entry box.</param>
		/// <param name="text">Text the entry box starts with.</param>
		public TextEntryDialog(string title, string prompt, string text)
		{
			// Must run first: the controls stay null until it creates them, so the three
			// assignments below would throw without it.
			InitializeComponent();
			this.Text = title;
			this.promptLabel.Text = prompt;
			this.entryTextBox.Text = text;
		}

		/// <summary>
		/// Get or set the text in the entry box.
		/// </summary>
		public string TextBox
		{
			get
			{
				return this.entryTextBox.Text;
			}
			set
			{
				this.entryTextBox.Text = value;
			}
		}

		private void InitializeComponent()
		{
			this.promptLabel = new System.Windows.Forms.Label();
			this.entryTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// promptLabel
			// 
			this.promptLabel.AutoSize = true;
			this.promptLabel.Location = new System.Drawing.Point(12, 12);
			this.promptLabel.Name = "promptLabel";
			this.promptLabel.TabIndex = 0;
			// 
			// entryTextBox
			// 
			this.entryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.entryTextBox.Location = new System.Drawing.Point(12, 32);
			this.entryTextBox.Name = "entryTextBox";
			this.entryTextBox.Size = new System.Drawing.Size(360, 20);
			this.entryTextBox.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(216, 66);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(297, 66);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// TextEntryDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(384, 101);
			this.Controls.Add(this.promptLabel);
			this.Controls.Add(this.entryTextBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TextEntryDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
