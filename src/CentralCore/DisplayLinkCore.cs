using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Welvanix.DisplayLink.Interfaces.DataInput;
using Welvanix.DisplayLink.Interfaces.DataRouter;
using Welvanix.DisplayLink.Interfaces.GraphicsOutput;

namespace Welvanix.DisplayLink.CentralCore
{
	/// <summary>
	/// The program's core, one per process: its settings, the template layouts the user
	/// configured and the data items the applications offer. It also answers the templates'
	/// questions about their data items.
	/// </summary>
	public class DisplayLinkCore : IDataRouter
	{
		/// <summary>
		/// Settings section that holds the template layouts.
		/// </summary>
		private const string LayoutSection = "TemplateLayouts";

		/// <summary>
		/// The one core of this process.
		/// </summary>
		private static DisplayLinkCore instance;

		/// <summary>
		/// Returns the core of this process, creating it on first use.
		/// </summary>
		/// <returns>The core</returns>
		public static DisplayLinkCore GetDisplayLinkCore()
		{
			if (instance == null)
			{
				instance = new DisplayLinkCore();
			}
			return instance;
		}

		/// <summary>
		/// Indicates the light edition. This build is not the light edition.
		/// </summary>
		public static bool IsLight
		{
			get { return false; }
		}

		/// <summary>
		/// Settings of the program, kept in the user's application-data folder.
		/// </summary>
		public DisplayLinkConfig Config { get; private set; }

		/// <summary>
		/// The template layouts the user configured, in the order they were entered.
		/// </summary>
		public List<GraphicsOutputModule> ActiveGraphicsOutputs { get; private set; }

		/// <summary>
		/// Data items by application name, then by code.
		/// </summary>
		public Dictionary<string, Dictionary<string, TemplateDataItem>> AvailableItems { get; private set; }

		/// <summary>
		/// Reads the settings, the template layouts and the data items file.
		/// </summary>
		private DisplayLinkCore()
		{
			Config = new DisplayLinkConfig(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TemplateEditor", "Settings.txt"));
			ActiveGraphicsOutputs = new List<GraphicsOutputModule>();
			AvailableItems = LoadAvailableItems(Path.Combine(Path.GetDirectoryName(typeof(DisplayLinkCore).Assembly.Location), "AvailableItems.txt"));
			InitializeOutputModules();
		}

		/// <summary>
		/// Fills <see cref="ActiveGraphicsOutputs"/> with the template layouts saved in the settings.
		/// </summary>
		public void InitializeOutputModules()
		{
			ActiveGraphicsOutputs.Clear();
			int count = Config.GetValue(LayoutSection, "Count", 0);
			for (int i = 1; i <= count; i++)
			{
				GraphicsOutputModule layout = new GraphicsOutputModule();
				layout.Name = Config.GetValue(LayoutSection, "Name" + i, string.Empty);
				layout.DisplaySize = new Size(Config.GetValue(LayoutSection, "Width" + i, 0), Config.GetValue(LayoutSection, "Height" + i, 0));
				layout.OutputColor = Config.GetValue(LayoutSection, "OutputColor" + i, OutputColor.multi);
				ActiveGraphicsOutputs.Add(layout);
			}
		}

		/// <summary>
		/// Saves template layouts in the settings, replacing those saved before. They become
		/// active on the next <see cref="InitializeOutputModules"/>.
		/// </summary>
		/// <param name="layouts">Layouts to save</param>
		public void SaveTemplateLayouts(IList<GraphicsOutputModule> layouts)
		{
			for (int i = 1; i <= layouts.Count; i++)
			{
				GraphicsOutputModule layout = layouts[i - 1];
				Config.SetValue(LayoutSection, "Name" + i, layout.Name);
				Config.SetValue(LayoutSection, "Width" + i, layout.DisplaySize.Width);
				Config.SetValue(LayoutSection, "Height" + i, layout.DisplaySize.Height);
				Config.SetValue(LayoutSection, "OutputColor" + i, layout.OutputColor);
			}
			Config.SetValue(LayoutSection, "Count", layouts.Count);
		}

		/// <summary>
		/// Returns the default text of a data item, or null for an unknown item.
		/// </summary>
		/// <param name="sourceClass">Application that offers the item</param>
		/// <param name="code">Code of the item</param>
		/// <param name="source">Source number (not used)</param>
		/// <param name="index">Index of the item (not used)</param>
		/// <param name="repeatOffset">Repeat offset of the item (not used)</param>
		/// <param name="options">Options of the item (not used)</param>
		/// <returns>The item's default text</returns>
		public string GetDataItemDefaultFromClass(string sourceClass, string code, int source, int index, int repeatOffset, object options)
		{
			return FindItem(sourceClass, code)?.Default;
		}

		/// <summary>
		/// Returns the format of a data item, or null for an unknown item.
		/// </summary>
		/// <param name="sourceClass">Application that offers the item</param>
		/// <param name="code">Code of the item</param>
		/// <returns>The item's format</returns>
		public TemplateDataFormat? GetDataItemFormatFromClass(string sourceClass, string code)
		{
			return FindItem(sourceClass, code)?.Format;
		}

		/// <summary>
		/// Looks up a data item by application and code.
		/// </summary>
		private TemplateDataItem FindItem(string sourceClass, string code)
		{
			Dictionary<string, TemplateDataItem> items;
			TemplateDataItem item;
			if (sourceClass != null && code != null && AvailableItems.TryGetValue(sourceClass, out items) && items.TryGetValue(code, out item))
			{
				return item;
			}
			return null;
		}

		/// <summary>
		/// Reads the data items file. Each line that is not empty and does not start with '#'
		/// holds, separated by tabs: application, code, name, format, module, can be duplicated
		/// (yes/no), has extra options (yes/no), true font name, default text.
		/// </summary>
		/// <param name="fileName">Path of the data items file</param>
		/// <returns>Data items by application, then by code</returns>
		private static Dictionary<string, Dictionary<string, TemplateDataItem>> LoadAvailableItems(string fileName)
		{
			Dictionary<string, Dictionary<string, TemplateDataItem>> result = new Dictionary<string, Dictionary<string, TemplateDataItem>>();
			foreach (string line in File.ReadAllLines(fileName))
			{
				if (line.Trim().Length == 0 || line.StartsWith("#"))
				{
					continue;
				}

				string[] parts = line.Split('\t');
				TemplateDataItem item = new TemplateDataItem();
				item.Name = parts[2];
				item.Format = (TemplateDataFormat)Enum.Parse(typeof(TemplateDataFormat), parts[3]);
				item.Module = int.Parse(parts[4], CultureInfo.InvariantCulture);
				item.CanBeDuplicated = parts[5] == "yes";
				if (parts[6] == "yes")
				{
					item.Options = new ExtraDataOtpions { TrueFontName = parts[7].Length == 0 ? null : parts[7] };
				}
				item.Default = parts[8];

				Dictionary<string, TemplateDataItem> items;
				if (!result.TryGetValue(parts[0], out items))
				{
					items = new Dictionary<string, TemplateDataItem>();
					result.Add(parts[0], items);
				}
				items.Add(parts[1], item);
			}
			return result;
		}
	}
}
