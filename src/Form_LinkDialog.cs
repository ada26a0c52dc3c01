/*
 * Shows a fixed-size dialog saying a template needs a newer editor, with a link that tries to open
 * the download page in the browser and falls back to a message naming the page.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Tells the user that a template can't be loaded by this version of the Template Editor
	/// and links to the download page of the latest version.
	/// </summary>
	public class Form_LinkDialog : Form
	{
		/// <summary>
		/// Address of the download page.
		/// </summary>
		private const string DownloadPage = "http://lanvitia.com/dlplus";

		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.LinkLabel downloadLinkLabel;
		private System.Windows.Forms.Button okButton;

		/// <summary>
		/// Creates the dialog.
		/// </summary>
		public Form_LinkDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Opens the download page in the browser.
		/// </summary>
		private void downloadLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				Process.Start(DownloadPage);
				// The link is marked visited only once the start succeeded, so a failed start
				// leaves it unvisited.
				this.downloadLinkLabel.LinkVisited = true;
			}
			catch (Exception)
			{
				// Any exception from the start lands here, and the user gets the address to open
				// by hand.
				MessageBox.Show(this, "The browser could not be started. Please visit " + DownloadPage + " yourself.", "Download");
			}
		}

		/// <summary>
		/// The OK button is both the accept and the cancel button, so Enter and Esc both close the
		/// dialog with OK.
		/// </summary>
		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.downloadLinkLabel = new System.Windows.Forms.LinkLabel();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(12, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(360, 45);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.Text = "This template can't be opened by this version of the Template Editor. " +
				"Please get the latest version from the download page:";
			// 
			// downloadLinkLabel
			// 
			this.downloadLinkLabel.AutoSize = true;
			this.downloadLinkLabel.Location = new System.Drawing.Point(12, 62);
			this.downloadLinkLabel.Name = "downloadLinkLabel";
			this.downloadLinkLabel.TabIndex = 2;
			this.downloadLinkLabel.TabStop = true;
			this.downloadLinkLabel.Text = "lanvitia.com/dlplus";
			this.downloadLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.downloadLinkLabel_LinkClicked);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(297, 92);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// Form_LinkDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(384, 127);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.downloadLinkLabel);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_LinkDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Newer Template Editor Needed";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
