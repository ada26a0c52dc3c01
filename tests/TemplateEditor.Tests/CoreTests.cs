/*
 * Checks the editor's core against a fresh read of its own state. Config values are written
 * through the shared core and read back by a new DisplayLinkConfig on the settings file. Layouts
 * and a recent file saved in one session are read by a second core made through Activator. The
 * recent-files menu is checked for order, duplicates and its limit of five. Data-router lookups
 * are checked with unknown and null inputs, and the downloads path is checked against
 * XDG_DOWNLOAD_DIR. Tests that change layouts go through RunAndRestore.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Interfaces.GraphicsOutput;
using Welvanix.DisplayLink.UI.Editor;
using Xunit;

namespace TemplateEditor.Tests
{
	/// <summary>
	/// The core as the editor joins it: settings kept across a restart, the recent files list,
	/// the data router and the Downloads folder.
	/// </summary>
	public class CoreTests
	{
		/// <summary>
		/// Path of the settings file the core reads, as a restarted program finds it.
		/// </summary>
		private static string SettingsFile
		{
			// The reload test only holds if this is the same file that core.Config writes to.
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TemplateEditor", "Settings.txt"); }
		}

		/// <summary>
		/// Runs a UI test body that changes the shared layouts or notice, and puts them back.
		/// </summary>
		internal static void RunAndRestore(Action body)
		{
			Ui.Run(() =>
			{
				// The finally sits inside the same Ui.Run body, so a failing assertion in body
				// still reaches Ui.PrepareCore before the exception leaves.
				try
				{
					body();
				}
				finally
				{
					Ui.PrepareCore();
				}
			});
		}

		/// <summary>
		/// The section and key hold a tab and a backslash too, so escaping is checked on names as
		/// well as values. The last row is literal text: backslash then t must come back as two
		/// characters, not as a tab.
		/// </summary>
		[Theory]
		[InlineData("a\tb")]
		[InlineData(@"C:\new\table\")]
		[InlineData("two\r\nlines")]
		[InlineData(@"\t and \\n stay text")]
		public void SettingValueSurvivesReload(string value)
		{
			DisplayLinkCore core = DisplayLinkCore.GetDisplayLinkCore();
			core.Config.SetValue("Test\tSection", "Key\\1", value);
			// A new DisplayLinkConfig is used rather than core.Config, so the value has to come
			// from the file. The "missing" default makes an unwritten key fail the comparison.
			Assert.Equal(value, new DisplayLinkConfig(SettingsFile).GetValue("Test\tSection", "Key\\1", "missing"));
		}

		[Fact]
		public void LayoutsAndRecentFilesSurviveRestart()
		{
			RunAndRestore(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				// Two layouts with different names, sizes and colours, so the reload checks both
				// the order and each field.
				DisplayLinkCore.GetDisplayLinkCore().SaveTemplateLayouts(new[]
				{
					new GraphicsOutputModule { Name = "Main", DisplaySize = new System.Drawing.Size(192, 96), OutputColor = OutputColor.red },
					new GraphicsOutputModule { Name = "Side", DisplaySize = new System.Drawing.Size(64, 32), OutputColor = OutputColor.TINT_GREEN }
				});
				Ui.Call(editor, "updateMruList", "/tmp/restart.tpl");
				editor.Close();

				// A restarted program makes a new core that reads the same file.
				var restarted = (DisplayLinkCore)Activator.CreateInstance(typeof(DisplayLinkCore), true);
				// Each expected string joins the name, width "x" height and the colour's enum
				// name, for example "Main 192x96 red".
				Assert.Equal(new[] { "Main 192x96 red", "Side 64x32 TINT_GREEN" },
					restarted.ActiveGraphicsOutputs.Select(l => l.Name + " " + l.DisplaySize.Width + "x" + l.DisplaySize.Height + " " + l.OutputColor));
				// The path passed last to updateMruList is stored under Editor/mru1.
				Assert.Equal("/tmp/restart.tpl", restarted.Config.GetValue("Editor", "mru1", ""));
			});
		}

		[Fact]
		public void RecentFilesAreMostRecentFirstWithoutDuplicatesAndAtMostFive()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				// Empties mru1 to mru5 first, so entries left by earlier tests do not show in the
				// menu.
				for (int i = 1; i <= 5; i++)
				{
					DisplayLinkCore.GetDisplayLinkCore().Config.SetValue("Editor", "mru" + i, string.Empty);
				}
				// Each path moves to the front, an earlier copy is dropped, and the list keeps
				// five. Trace: a; b a; c b a; b c a; d b c a; e d b c a; f e d b c (a falls off);
				// then c moves to the front, giving c f e d b.
				foreach (string file in new[] { "a", "b", "c", "b", "d", "e", "f", "c" })
				{
					Ui.Call(editor, "updateMruList", "/tmp/" + file + ".tpl");
				}
				ToolStripMenuItem[] items = Enumerable.Range(1, 5).Select(i => Ui.Field<ToolStripMenuItem>(editor, "mruFile" + i)).ToArray();
				// Each menu text is "&" plus the position and the file name only, while the Tag
				// keeps the full path.
				Assert.Equal(new[] { "&1 c.tpl", "&2 f.tpl", "&3 e.tpl", "&4 d.tpl", "&5 b.tpl" }, items.Select(m => m.Text));
				Assert.Equal("/tmp/c.tpl", items[0].Tag);
				editor.Close();
			});
		}

		/// <summary>
		/// Only the pair "Core Items" and CORE_ST is known. An unknown code, an unknown class, a
		/// null class and a null code must each give a null default and no format, without
		/// throwing.
		/// </summary>
		[Theory]
		[InlineData("Core Items", "CORE_ST", true)]
		[InlineData("Core Items", "NO_SUCH", false)]
		[InlineData("No Such Application", "CORE_ST", false)]
		[InlineData(null, "CORE_ST", false)]
		[InlineData("Core Items", null, false)]
		public void RouterAnswersNullForUnknownItems(string sourceClass, string code, bool known)
		{
			DisplayLinkCore core = DisplayLinkCore.GetDisplayLinkCore();
			Assert.Equal(known ? "Text" : null, core.GetDataItemDefaultFromClass(sourceClass, code, 0, 0, 0, null));
			Assert.Equal(known, core.GetDataItemFormatFromClass(sourceClass, code).HasValue);
		}

		[Fact]
		public void UpdateDownloadGoesToTheDownloadsFolder()
		{
			// The previous value is kept so that the finally can restore it, even when the
			// assertion fails. Setting null removes the variable.
			string old = Environment.GetEnvironmentVariable("XDG_DOWNLOAD_DIR");
			try
			{
				Environment.SetEnvironmentVariable("XDG_DOWNLOAD_DIR", "/tmp/te-downloads");
				// GetDownloadsPath is private and static, so it is found by reflection and invoked
				// with no target and no arguments.
				MethodInfo method = typeof(Form_Editor).GetMethod("GetDownloadsPath", BindingFlags.NonPublic | BindingFlags.Static);
				Assert.Equal("/tmp/te-downloads", method.Invoke(null, null));
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_DOWNLOAD_DIR", old);
			}
		}
	}
}
