using System;
using System.Windows.Forms;
using LanviTia.TenDukeClients.Services;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Start of the standalone Template Editor.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Creates the licence service and runs the editor in its standalone mode.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var licensingService = new LicensingService();
			Application.Run(new Form_Editor(licensingService, true));
		}
	}
}
