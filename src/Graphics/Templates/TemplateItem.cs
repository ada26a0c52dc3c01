using System;
using System.ComponentModel;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// An item placed in a template. Position and size are in template pixels. A width or
	/// height of -1 means the item takes the size of its text, which rendering measures and
	/// stores. Items are serializable so they can go to the clipboard, the undo history and
	/// template files; their public properties are what the Properties window shows.
	/// </summary>
	[Serializable]
	public abstract class TemplateItem
	{
		/// <summary>
		/// Left edge in template pixels.
		/// </summary>
		[Category("Layout")]
		public int Left { get; set; }

		/// <summary>
		/// Top edge in template pixels.
		/// </summary>
		[Category("Layout")]
		public int Top { get; set; }

		/// <summary>
		/// Width in template pixels, or -1 to size the item to its text.
		/// </summary>
		[Category("Layout")]
		public int Width { get; set; }

		/// <summary>
		/// Height in template pixels, or -1 to size the item to its text.
		/// </summary>
		[Category("Layout")]
		public int Height { get; set; }

		/// <summary>
		/// Indicates the item can be neither moved nor resized.
		/// </summary>
		[Category("Layout")]
		public bool Locked { get; set; }

		/// <summary>
		/// Indicates the item is shown in the editor, where data items show their default text
		/// instead of live data.
		/// </summary>
		[Browsable(false)]
		public bool EditMode { get; set; }

		/// <summary>
		/// Draws the item at template scale, measuring and storing its size first when it is
		/// sized to its text.
		/// </summary>
		/// <param name="g">Graphics of the template-sized bitmap.</param>
		/// <param name="dataRouter">Router giving data items their default text, or null.</param>
		internal abstract void Draw(System.Drawing.Graphics g, IDataRouter dataRouter);

		/// <summary>
		/// Text a data item shows in the editor: the data router's default text, or the item's
		/// code when there is no router or the router does not know the item.
		/// </summary>
		internal static string GetDefaultText(IDataRouter dataRouter, string sourceClass, string code, int source, int index, int repeatOffset, object options)
		{
			string text = dataRouter?.GetDataItemDefaultFromClass(sourceClass, code, source, index, repeatOffset, options);
			return text ?? code;
		}
	}
}
