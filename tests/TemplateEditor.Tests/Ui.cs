using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LanviTia.TenDukeClients.Services;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.UI.Editor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TemplateEditor.Tests
{
	/// <summary>
	/// Runs test code on an STA thread as the program does, and answers the dialogs it opens.
	/// </summary>
	internal static class Ui
	{
		/// <summary>
		/// Runs the test body on a new STA thread and rethrows what it threw.
		/// </summary>
		public static void Run(Action body)
		{
			Exception error = null;
			var thread = new Thread(() =>
			{
				try
				{
					body();
				}
				catch (Exception e)
				{
					error = e;
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}

		/// <summary>
		/// Answers the next form of type T that opens (a modal dialog) by running the answer on it.
		/// Call it before the code that shows the dialog.
		/// </summary>
		public static void Answer<T>(Action<T> answer) where T : Form
		{
			Answer(form => form is T, form => answer((T)form));
		}

		/// <summary>
		/// Answers the next message box by clicking the button with the given text.
		/// </summary>
		public static void AnswerMessageBox(string buttonText)
		{
			Answer(form => form.GetType().Name.Contains("MessageBox"), form => Click(form, buttonText));
		}

		/// <summary>
		/// Answers the next open form that matches.
		/// </summary>
		public static void Answer(Func<Form, bool> match, Action<Form> answer)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (sender, e) =>
			{
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
				if (form != null)
				{
					timer.Stop();
					timer.Dispose();
					answer(form);
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Clicks the button of a form that carries the given text.
		/// </summary>
		public static void Click(Control parent, string text)
		{
			Button button = Find<Button>(parent, b => b.Text.Replace("&", "") == text);
			Assert.True(button != null, "no button '" + text + "' on " + parent.GetType().Name);
			button.PerformClick();
		}

		/// <summary>
		/// Finds a control of type T among a control's descendants.
		/// </summary>
		public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T found && (match == null || match(found)))
				{
					return found;
				}
				T inner = Find(child, match);
				if (inner != null)
				{
					return inner;
				}
			}
			return null;
		}

		/// <summary>
		/// Sends real input to the X server, as a person would; the events reach the program on
		/// the next <see cref="Pump"/>.
		/// </summary>
		public static void Xdotool(string arguments)
		{
			using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
			{
				Assert.True(xdotool.WaitForExit(5000), "xdotool " + arguments + " did not end");
			}
		}

		/// <summary>
		/// Lets the message loop run for a moment.
		/// </summary>
		public static void Pump(int times = 10)
		{
			for (int i = 0; i < times; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Saves one template layout in the settings, so the editor starts without asking for one,
		/// and marks the first-start notice as answered.
		/// </summary>
		public static DisplayLinkCore PrepareCore(int width = 192, int height = 96)
		{
			DisplayLinkCore core = DisplayLinkCore.GetDisplayLinkCore();
			core.Config.SetValue("TemplateLayouts", "Count", 1);
			core.Config.SetValue("TemplateLayouts", "Name1", "Test");
			core.Config.SetValue("TemplateLayouts", "Width1", width);
			core.Config.SetValue("TemplateLayouts", "Height1", height);
			core.Config.SetValue("TemplateLayouts", "OutputColor1", "multi");
			core.Config.SetValue("RememberedQuestions", "AlreadyAskedAboutVersion462", true);
			core.InitializeOutputModules();
			return core;
		}

		/// <summary>
		/// Starts the editor as the program does, with one layout and the notice answered, and
		/// shows it.
		/// </summary>
		public static Form_Editor StartEditor()
		{
			PrepareCore();
			var editor = new Form_Editor(new LicensingService(), true);
			// Mono opens each new window further down and to the right; the editor is kept in the
			// corner so that all of it is on the screen, however many windows opened before.
			editor.StartPosition = FormStartPosition.Manual;
			editor.Location = System.Drawing.Point.Empty;
			editor.Show();
			Pump();
			return editor;
		}

		/// <summary>
		/// Reads a private field.
		/// </summary>
		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		/// <summary>
		/// Calls a private method.
		/// </summary>
		public static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
		}
	}
}
