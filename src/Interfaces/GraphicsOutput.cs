using System.Drawing;

namespace Welvanix.DisplayLink.Interfaces.GraphicsOutput
{
	/// <summary>
	/// Colours a display can show. RED and GREEN are the upper-case names of red and green.
	/// </summary>
	public enum OutputColor
	{
		multi,
		red,
		green,
		WhiteOnRed,
		RedOnWhite,
		TINT_RED,
		BRIGHTNESS_RED,
		TINT_GREEN,
		RED = red,
		GREEN = green
	}

	/// <summary>
	/// A template layout: a display's name, size and colour.
	/// </summary>
	public class GraphicsOutputModule
	{
		/// <summary>
		/// Name of the layout.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Size of the display in pixels.
		/// </summary>
		public Size DisplaySize { get; set; }
		/// <summary>
		/// Colours the display can show.
		/// </summary>
		public OutputColor OutputColor { get; set; }
	}
}
