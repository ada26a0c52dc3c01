/*
 * Drives the editor's dialogs from start to answer. A typical test prepares core state and passes
 * a handler for the expected dialog to Ui.Answer or AnswerAll; the handler fills the dialog in and
 * clicks a button. The test then starts the editor action and checks the template, the config or
 * values the handler captured. Tests that change layouts or the first-start notice go through
 * CoreTests.RunAndRestore. The update-check test serves version.txt and Full.txt from a local
 * HttpListener and points TEMPLATEEDITOR_UPDATE_SERVER at it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LanviTia.TenDukeClients.Services;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.MainCommon.Forms;
using Welvanix.DisplayLink.UI.Editor;
using Xunit;

namespace TemplateEditor.Tests
{
	/// <summary>
	/// The editor's dialogs as it joins them: template layouts, the first-start notice,
	/// description, background image, unloadable templates, licence and update check.
	/// </summary>
	public class DialogTests
	{
		/// <summary>
		/// This is the key in the RememberedQuestions section that records whether the first-start
		/// notice may be skipped.
		/// </summary>
		private const string Notice = "AlreadyAskedAboutVersion462";

		private static Form_Template Current(Form_Editor editor)
		{
			// currentDocument is private and is read by reflection. It is null when no template is
			// open, as the failed-open tests assert.
			return Ui.Field<Form_Template>(editor, "currentDocument");
		}

		/// <summary>
		/// Answers every matching form until stopped; the timer returned stops it.
		/// </summary>
		private static System.Windows.Forms.Timer AnswerAll(Func<Form, bool> match, Action<Form> answer)
		{
			// A Windows Forms timer ticks on the UI thread's message loop, which a modal
			// ShowDialog keeps running. That lets it reach a dialog while the code that opened it
			// is still waiting.
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (sender, e) =>
			{
				// LastOrDefault picks the most recently opened visible match, and only one form is
				// answered per tick. A form still open after its answer is answered again on a
				// later tick.
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
				if (form != null)
				{
					answer(form);
				}
			};
			// The timer runs until the caller disposes it. The first-start test disposes it after
			// both editor starts, so every notice in between gets an answer.
			timer.Start();
			return timer;
		}

		/// <summary>
		/// Adds a layout in the layouts dialog and presses OK.
		/// </summary>
		private static void AddLayout(Form_ConfigureTemplateLayouts dialog, string name, int width, int height)
		{
			Ui.Field<TextBox>(dialog, "nameTextBox").Text = name;
			Ui.Field<NumericUpDown>(dialog, "widthNumeric").Value = width;
			Ui.Field<NumericUpDown>(dialog, "heightNumeric").Value = height;
			// Add comes before OK so that the new layout is already in the list when the dialog
			// closes.
			Ui.Click(dialog, "Add");
			Ui.Click(dialog, "OK");
		}

		[Fact]
		public void FirstStartAsksForLayoutAndOpensTemplateOfThatSize()
		{
			CoreTests.RunAndRestore(() =>
			{
				DisplayLinkCore core = Ui.PrepareCore();
				// Setting Count to 0 and then reinitialising the output modules leaves the core
				// with no layouts, so the editor has to ask for one.
				core.Config.SetValue("TemplateLayouts", "Count", 0);
				core.InitializeOutputModules();
				Ui.Answer<Form_ConfigureTemplateLayouts>(d => AddLayout(d, "Gym", 320, 160));
				var editor = new Form_Editor(new LicensingService(), true);
				editor.Show();
				Ui.Pump();

				// The new template takes the size of the only layout, 320x160.
				Assert.Equal(new Size(320, 160), Current(editor).TemplateSize);
				var sizeMenu = Ui.Field<ToolStripMenuItem>(editor, "setTemplateSizeToolStripMenuItem");
				// Each size menu entry reads "Name [WxH]".
				Assert.Equal(new[] { "Gym [320x160]" }, sizeMenu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
				Current(editor).ForceClose();
				editor.Close();
			});
		}

		[Fact]
		public void LayoutAddedLaterResizesTemplateFromSizeMenu()
		{
			CoreTests.RunAndRestore(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Ui.Answer<Form_ConfigureTemplateLayouts>(d => AddLayout(d, "Wide", 256, 64));
				Ui.Call(editor, "configureTemplateLayoutsToolStripMenuItem_Click", null, EventArgs.Empty);

				var sizeMenu = Ui.Field<ToolStripMenuItem>(editor, "setTemplateSizeToolStripMenuItem");
				// Entry 1 is the layout just added. Entry 0 is the layout that was there before,
				// which gives 192x96, so the test checks switching in both directions.
				sizeMenu.DropDownItems[1].PerformClick();
				Assert.Equal(new Size(256, 64), Current(editor).TemplateSize);
				sizeMenu.DropDownItems[0].PerformClick();
				Assert.Equal(new Size(192, 96), Current(editor).TemplateSize);
				Current(editor).ForceClose();
				editor.Close();
			});
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void CancellingLayoutsEndsProgramOnlyWithoutLayouts(bool haveLayout)
		{
			CoreTests.RunAndRestore(() =>
			{
				DisplayLinkCore core = Ui.PrepareCore();
				core.Config.SetValue("TemplateLayouts", "Count", haveLayout ? 1 : 0);
				core.InitializeOutputModules();
				DialogResult result = DialogResult.None;
				bool openAfterCancel = false;
				// The handler records the dialog's result after Cancel. Without a layout that
				// result is expected to be Abort; with one it stays Cancel.
				Ui.Answer<Form_ConfigureTemplateLayouts>(d => { Ui.Click(d, "Cancel"); result = d.DialogResult; });
				var editor = new Form_Editor(new LicensingService(), true);
				// Once the editor is up: with a layout the dialog is opened from the menu; an
				// editor still open then is closed, so that the loop ends either way.
				editor.Shown += (sender, e) => editor.BeginInvoke(new Action(() =>
				{
					if (haveLayout)
					{
						editor.OpenConfigureTemplateLayouts();
					}
					// Records whether the editor survived the cancelled dialog. Closing it here
					// ends Application.Run when the editor stays open.
					openAfterCancel = !editor.IsDisposed && editor.Visible;
					if (openAfterCancel)
					{
						editor.Close();
					}
				}));
				// As the program runs it: the loop ends when the editor closes.
				Application.Run(editor);

				// Without layouts the editor closes itself during start; with a layout it stays
				// open until the test closes it. Either way it ends disposed.
				Assert.Equal(haveLayout ? DialogResult.Cancel : DialogResult.Abort, result);
				Assert.Equal(haveLayout, openAfterCancel);
				Assert.True(editor.IsDisposed);
			});
		}

		[Theory]
		[InlineData("Thanks!", false)]
		[InlineData("Thanks, don't warn me again.", true)]
		public void FirstStartNoticeIsRememberedOnlyWhenAsked(string answer, bool remembered)
		{
			CoreTests.RunAndRestore(() =>
			{
				DisplayLinkCore core = Ui.PrepareCore();
				// Resetting the notice flag makes the first of the two starts show the notice.
				core.Config.SetValue("RememberedQuestions", Notice, false);
				int shown = 0;
				// The match on DeclaringType means the answered forms are types nested inside
				// MyMessageBox.
				var timer = AnswerAll(f => f.GetType().DeclaringType == typeof(MyMessageBox), f => { shown++; Ui.Click(f, answer); });
				// There are two starts. If the answer is remembered, the second start shows
				// nothing, giving 1 instead of 2.
				for (int start = 0; start < 2; start++)
				{
					var editor = new Form_Editor(new LicensingService(), true);
					editor.Show();
					Ui.Pump();
					editor.Close();
				}
				timer.Dispose();

				Assert.Equal(remembered ? 1 : 2, shown);
				Assert.Equal(remembered, core.Config.GetValue("RememberedQuestions", Notice, false));
			});
		}

		[Theory]
		[InlineData("Yes", "No", "", "No", DialogResult.No)]
		[InlineData("A", "", "C", "C", DialogResult.Cancel)]
		[InlineData("A", "B", "C", "A", DialogResult.Yes)]
		public void MessageBoxShowsButtonsWithTextAndAnswersByPosition(string b1, string b2, string b3, string press, DialogResult expected)
		{
			Ui.Run(() =>
			{
				string[] visible = null;
				Ui.Answer(f => f.GetType().DeclaringType == typeof(MyMessageBox), f =>
				{
					visible = f.Controls.OfType<Button>().Where(b => b.Visible).Select(b => b.Text).ToArray();
					Ui.Click(f, press);
				});
				Assert.Equal(expected, MyMessageBox.ShowDialog("Text", "Caption", b1, b2, b3));
				// The expected visible texts are the non-empty ones, in button order.
				Assert.Equal(new[] { b1, b2, b3 }.Where(t => t != string.Empty), visible);
			});
		}

		[Fact]
		public void DescriptionIsSavedInTemplateAndShownAgain()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Ui.Answer<TextEntryDialog>(d => { d.TextBox = "Pool scoreboard"; Ui.Click(d, "OK"); });
				Ui.Call(editor, "setDescriptionToolStripMenuItem_Click", null, EventArgs.Empty);
				Assert.Equal("Pool scoreboard", Current(editor).Description);
				// Setting a description counts as a change to save.
				Assert.True(Current(editor).Modified);

				string shown = null;
				// The second dialog must open with the current description. Typing "other" and
				// then cancelling must leave the description unchanged.
				Ui.Answer<TextEntryDialog>(d => { shown = d.TextBox; d.TextBox = "other"; Ui.Click(d, "Cancel"); });
				Ui.Call(editor, "setDescriptionToolStripMenuItem_Click", null, EventArgs.Empty);
				Assert.Equal("Pool scoreboard", shown);
				Assert.Equal("Pool scoreboard", Current(editor).Description);
				Current(editor).ForceClose();
				editor.Close();
			});
		}

		[Fact]
		public void BackgroundImageAppearsAndFileIsNotLocked()
		{
			Ui.Run(() =>
			{
				string file = Path.Combine(Path.GetTempPath(), "te-background.png");
				// A single lime pixel at (1,1) in an 8x4 bitmap; reading that pixel back proves
				// the image data came from this file.
				using (var bitmap = new Bitmap(8, 4))
				{
					bitmap.SetPixel(1, 1, Color.Lime);
					bitmap.Save(file);
				}
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				// Mono's OpenFileDialog is a form with a file name box and an Open button.
				Ui.Answer(f => f.GetType().Name == "DialogForm", f =>
				{
					Ui.Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
					Ui.Click(f, "Open");
				});
				Ui.Call(editor, "setBackgroundImageToolStripMenuItem_Click", null, EventArgs.Empty);

				Assert.Equal(Color.Lime.ToArgb(), Current(editor).TemplateBackgroundImage.GetPixel(1, 1).ToArgb());
				Assert.True(Current(editor).Modified);
				// FileShare.None fails while the editor still holds the file open, so this line is
				// the check that the file is not locked.
				File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
				File.Delete(file);
				Current(editor).ForceClose();
				editor.Close();
			});
		}

		[Fact]
		public void TemplateFromNewerVersionShowsLinkDialog()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				string file = Path.Combine(Path.GetTempPath(), "te-newer.tpl");
				// Starts from a real saved template, so everything in the file except the renamed
				// type is valid.
				var template = new Form_Template(192, 96);
				template.SaveTemplate(file);
				template.Dispose();
				// A type this build does not have, as a newer version would write it.
				byte[] bytes = File.ReadAllBytes(file);
				// Replace changes every occurrence, so each type name under Templates.Template
				// points to a type that does not exist.
				string text = Encoding.GetEncoding(28591).GetString(bytes).Replace("Templates.Template", "Templates.Templatx");
				File.WriteAllBytes(file, Encoding.GetEncoding(28591).GetBytes(text));

				bool shown = false;
				Ui.Answer<Form_LinkDialog>(d => { shown = true; Ui.Click(d, "OK"); });
				editor.OpenTemplate(file);
				Assert.True(shown);
				// After the link dialog, no template is open.
				Assert.Null(Current(editor));
				File.Delete(file);
				editor.Close();
			});
		}

		[Theory]
		[InlineData("not a template\n")]
		[InlineData("")]
		public void UnreadableFileIsRefusedWithAMessage(string content)
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				string file = Path.Combine(Path.GetTempPath(), "te-unreadable.tpl");
				File.WriteAllText(file, content);

				bool shown = false;
				Ui.Answer(f => f.GetType().Name.Contains("MessageBox"), f => { shown = true; Ui.Click(f, "OK"); });
				editor.OpenTemplate(file);
				Assert.True(shown);
				Assert.Null(Current(editor));
				File.Delete(file);
				editor.Close();
			});
		}

		[Fact]
		public void StatusBarShowsNoLicenceHolder()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				// With no licence holder, the label ends just after the colon.
				Assert.Equal("Licensed to: ", Ui.Field<ToolStripStatusLabel>(editor, "toolStripStatusLabel1").Text);
				editor.Close();
			});
		}

		[Fact]
		public void ActivationWindowShowsRefusal()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				string state = null, result = null;
				bool changed = true;
				Ui.Answer<LicenseActivationForm>(d =>
				{
					Ui.Field<TextBox>(d, "keyTextBox").Text = "AAAA-BBBB-CCCC";
					Ui.Click(d, "Activate");
					// The labels are read right after Activate returns, before Close, while the
					// dialog still shows the outcome.
					state = Ui.Field<Label>(d, "stateLabel").Text;
					result = Ui.Field<Label>(d, "resultLabel").Text;
					changed = d.LicenseChanged;
					Ui.Click(d, "Close");
				});
				Ui.Call(editor, "OpenLicensingWindow");
				Assert.Equal("Not activated", state);
				Assert.Equal("Activation refused by the licence server.", result);
				Assert.False(changed);
				editor.Close();
			});
		}

		[Theory]
		[InlineData("999.0.0", true)]
		[InlineData("0.0.1", false)]
		[InlineData(null, false)]
		public void UpdateCheckAsksToDownloadOnlyNewerVersionFromServer(string latest, bool asks)
		{
			int port;
			// Listening on port 0 takes a free port from the system. The probe is stopped so that
			// HttpListener can use that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			var serving = new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						string path = context.Request.Url.AbsolutePath;
						// version.txt answers with the version under test, Full.txt with a setup
						// path, and any other path gets a 404 with an empty body.
						string text = path == "/TemplateEditorPlus/version.txt" ? latest : path == "/TemplateEditorPlus/Full.txt" ? "setup/TemplateEditorSetup.exe" : null;
						context.Response.StatusCode = text == null ? 404 : 200;
						byte[] body = Encoding.UTF8.GetBytes(text ?? "");
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
				}
				catch (HttpListenerException)
				{
				}
			}) { IsBackground = true };
			serving.Start();
			try
			{
				Ui.Run(() =>
				{
					// Not the standalone mode, which starts a check of its own in the background.
					Ui.PrepareCore();
					var editor = new Form_Editor(new LicensingService());
					editor.Show();
					// For the null row the variable is removed, and no question is expected.
					Environment.SetEnvironmentVariable("TEMPLATEEDITOR_UPDATE_SERVER", latest != null ? "http://127.0.0.1:" + port + "/" : null);
					string asked = null;
					// The answer is always "No", so no download starts. The box's Text is recorded
					// as the question asked.
					var timer = AnswerAll(f => f.GetType().Name.Contains("MessageBox"), f => { asked = f.Text; Ui.Click(f, "No"); });
					Ui.Call(editor, "CheckForUpdate");
					timer.Dispose();
					// 999.0.0 must be offered as newer and 0.0.1 must not.
					Assert.Equal(asks ? "Download now?" : null, asked);
					editor.Dispose();
				});
			}
			finally
			{
				Environment.SetEnvironmentVariable("TEMPLATEEDITOR_UPDATE_SERVER", null);
				listener.Close();
			}
		}

		[Fact]
		public void DownloadedUpdateClosesTheEditorOnItsOwnThreadToInstall()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				// Points the private download location at a program that exits at once and does
				// nothing.
				typeof(Form_Editor).GetField("_fileSaveLocation", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, "/bin/true");
				int closedOn = 0;
				// FormClosing records the thread it runs on. The assertion below requires that to
				// be the UI thread, not the download thread.
				editor.FormClosing += (sender, e) => closedOn = Thread.CurrentThread.ManagedThreadId;
				// The download ends on another thread, as after the update check in the background;
				// its message box is answered there.
				var download = new Thread(() =>
				{
					Ui.AnswerMessageBox("Yes");
					Ui.Call(editor, "_webClient_DownloadFileCompleted", null, new AsyncCompletedEventArgs(null, false, null));
				});
				// STA is set so that the message box the download thread answers can be shown on
				// that thread.
				download.SetApartmentState(ApartmentState.STA);
				download.Start();
				// This thread keeps calling Ui.Pump until the download thread ends, so a close
				// passed back to it can run before the assertion.
				while (download.IsAlive)
				{
					Ui.Pump(1);
				}
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, closedOn);
				editor.Dispose();
			});
		}
	}
}
