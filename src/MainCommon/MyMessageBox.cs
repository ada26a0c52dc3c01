using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Welvanix.DisplayLink.MainCommon.Forms
{
	/// <summary>
	/// Message box whose three buttons carry texts chosen by the caller.
	/// </summary>
	public static class MyMessageBox
	{
		/// <summary>
		/// Shows a message and waits for the user to press one of up to three buttons.
		/// A button whose text is empty is not shown.
		/// </summary>
		/// <param name="text">Message to show.</param>
		/// <param name="caption">Title of the window.</param>
		/// <param name="button1">Text of the first button, which answers Yes.</param>
		/// <param name="button2">Text of the second button, which answers No.</param>
		/// <param name="button3">Text of the third button, which answers Cancel.</param>
		/// <returns>Yes, No or Cancel after the button pressed; Cancel when the window is closed otherwise.</returns>
		public static DialogResult ShowDialog(string text, string caption, string button1, string button2, string button3)
		{
			using (MessageForm form = new MessageForm(text, caption, button1, button2, button3))
			{
				DialogResult result = form.ShowDialog();
				return result == DialogResult.Yes || result == DialogResult.No ? result : DialogResult.Cancel;
			}
		}

		/// <summary>
		/// The window shown by <see cref="ShowDialog"/>.
		/// </summary>
		private class MessageForm : Form
		{
			/// <summary>
			/// Space between the window's edge and its content, and between buttons.
			/// </summary>
			private const int Gap = 12;
			/// <summary>
			/// Width beyond which the message is wrapped.
			/// </summary>
			private const int MaxTextWidth = 460;

			private System.Windows.Forms.Label messageLabel;
			private System.Windows.Forms.Button button1;
			private System.Windows.Forms.Button button2;
			private System.Windows.Forms.Button button3;

			/// <summary>
			/// Creates the window with its message and button texts.
			/// </summary>
			public MessageForm(string text, string caption, string button1Text, string button2Text, string button3Text)
			{
				InitializeComponent();
				this.Text = caption;
				this.messageLabel.Text = text;
				this.button1.Text = button1Text;
				this.button2.Text = button2Text;
				this.button3.Text = button3Text;
				ArrangeControls();
			}

			/// <summary>
			/// Sizes the window to the message and puts the buttons that have a text in a row
			/// below it, right-aligned; the others are hidden.
			/// </summary>
			private void ArrangeControls()
			{
				Size textSize = TextRenderer.MeasureText(this.messageLabel.Text, this.messageLabel.Font, new Size(MaxTextWidth, 0), TextFormatFlags.WordBreak);
				this.messageLabel.Size = textSize;
				List<Button> shown = new List<Button>();
				int buttonsWidth = -Gap / 2;
				foreach (Button button in new Button[] { this.button1, this.button2, this.button3 })
				{
					// Visible reads false until the window is shown, so the text decides.
					bool hasText = !string.IsNullOrEmpty(button.Text);
					button.Visible = hasText;
					if (hasText)
					{
						button.Width = Math.Max(button.Width, TextRenderer.MeasureText(button.Text, button.Font).Width + Gap * 2);
						buttonsWidth += button.Width + Gap / 2;
						shown.Add(button);
					}
				}
				int clientWidth = Math.Max(Math.Max(textSize.Width, buttonsWidth), 240) + Gap * 2;
				int top = this.messageLabel.Top + textSize.Height + Gap * 2;
				int left = clientWidth - Gap - buttonsWidth;
				foreach (Button button in shown)
				{
					button.Location = new Point(left, top);
					left += button.Width + Gap / 2;
				}
				this.ClientSize = new Size(clientWidth, top + this.button1.Height + Gap);
			}

			private void InitializeComponent()
			{
				this.messageLabel = new System.Windows.Forms.Label();
				this.button1 = new System.Windows.Forms.Button();
				this.button2 = new System.Windows.Forms.Button();
				this.button3 = new System.Windows.Forms.Button();
				this.SuspendLayout();
				// 
				// messageLabel
				// 
				this.messageLabel.Location = new System.Drawing.Point(12, 12);
				this.messageLabel.Name = "messageLabel";
				this.messageLabel.TabIndex = 3;
				// 
				// button1
				// 
				this.button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
				this.button1.Name = "button1";
				this.button1.Size = new System.Drawing.Size(75, 23);
				this.button1.TabIndex = 0;
				// 
				// button2
				// 
				this.button2.DialogResult = System.Windows.Forms.DialogResult.No;
				this.button2.Name = "button2";
				this.button2.Size = new System.Drawing.Size(75, 23);
				this.button2.TabIndex = 1;
				// 
				// button3
				// 
				this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.button3.Name = "button3";
				this.button3.Size = new System.Drawing.Size(75, 23);
				this.button3.TabIndex = 2;
				// 
				// MessageForm
				// 
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Controls.Add(this.messageLabel);
				this.Controls.Add(this.button1);
				this.Controls.Add(this.button2);
				this.Controls.Add(this.button3);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "MessageForm";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.ResumeLayout(false);
				this.PerformLayout();
			}
		}
	}
}
