using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Welvanix.DisplayLink.CentralCore
{
	/// <summary>
	/// Settings of the program, kept by section and key in a text file. Each line holds a
	/// section, a key and a value separated by tabs; a backslash, tab, carriage return or line
	/// feed inside them is written as \\, \t, \r or \n. The file is written on every change.
	/// </summary>
	public class DisplayLinkConfig
	{
		/// <summary>
		/// Path of the settings file.
		/// </summary>
		private readonly string fileName;
		/// <summary>
		/// Values by section, then by key, as stored text.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>
		/// Reads the settings from a file. A file that does not exist yet gives empty settings.
		/// </summary>
		/// <param name="fileName">Path of the settings file</param>
		public DisplayLinkConfig(string fileName)
		{
			this.fileName = fileName;
			if (File.Exists(fileName))
			{
				foreach (string line in File.ReadAllLines(fileName))
				{
					string[] parts = line.Split('\t');
					if (parts.Length == 3)
					{
						Store(Unescape(parts[0]), Unescape(parts[1]), Unescape(parts[2]));
					}
				}
			}
		}

		/// <summary>
		/// Returns a setting, or the default when it was never set.
		/// </summary>
		/// <typeparam name="T">Type of the value, e.g. bool, int, string or an enum</typeparam>
		/// <param name="section">Section of the setting</param>
		/// <param name="key">Key of the setting within its section</param>
		/// <param name="defaultValue">Value returned when the setting is not there</param>
		/// <returns>The setting's value</returns>
		public T GetValue<T>(string section, string key, T defaultValue)
		{
			Dictionary<string, string> values;
			string text;
			if (sections.TryGetValue(section, out values) && values.TryGetValue(key, out text))
			{
				return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
			}
			return defaultValue;
		}

		/// <summary>
		/// Sets a setting and writes the settings file.
		/// </summary>
		/// <typeparam name="T">Type of the value, e.g. bool, int, string or an enum</typeparam>
		/// <param name="section">Section of the setting</param>
		/// <param name="key">Key of the setting within its section</param>
		/// <param name="value">New value</param>
		public void SetValue<T>(string section, string key, T value)
		{
			Store(section, key, TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value));

			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, Dictionary<string, string>> s in sections)
			{
				foreach (KeyValuePair<string, string> v in s.Value)
				{
					lines.Add(Escape(s.Key) + "\t" + Escape(v.Key) + "\t" + Escape(v.Value));
				}
			}
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			File.WriteAllLines(fileName, lines);
		}

		/// <summary>
		/// Keeps a value in memory.
		/// </summary>
		private void Store(string section, string key, string text)
		{
			Dictionary<string, string> values;
			if (!sections.TryGetValue(section, out values))
			{
				values = new Dictionary<string, string>();
				sections.Add(section, values);
			}
			values[key] = text;
		}

		/// <summary>
		/// Writes backslash, tab, carriage return and line feed as two-character escapes.
		/// </summary>
		private static string Escape(string text)
		{
			return (text ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		/// <summary>
		/// Reverses <see cref="Escape"/>.
		/// </summary>
		private static string Unescape(string text)
		{
			StringBuilder sb = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\\' && i + 1 < text.Length)
				{
					i++;
					switch (text[i])
					{
						case 't':
							sb.Append('\t');
							break;
						case 'r':
							sb.Append('\r');
							break;
						case 'n':
							sb.Append('\n');
							break;
						default:
							sb.Append(text[i]);
							break;
					}
				}
				else
				{
					sb.Append(text[i]);
				}
			}
			return sb.ToString();
		}
	}
}
