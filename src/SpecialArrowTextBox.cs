using System.Windows.Forms;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Override ProcessCmdKey so an Alt-Right key combination doesn't eat the event, preventing more general processing.
	/// </summary>
	internal class SpecialArrowTextBox : TextBox
	{
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			// Masking with KeyCode drops modifier bits, so Alt+Shift+Right or Ctrl+Alt+Right also
			// match.
			if ((keyData & Keys.Alt) == Keys.Alt && (keyData & Keys.KeyCode) == Keys.Right)
			{
				// Returning false marks the key unhandled, letting it reach the form's key
				// handling.
				return false;
			}
			else
			{
				return base.ProcessCmdKey(ref m, keyData);
			}
		}
	}
}
