using System;

namespace Welvanix.DisplayLink.Interfaces.DataInput
{
	/// <summary>
	/// Format of the data a template data item shows, which decides the kind of template item
	/// placed for it.
	/// </summary>
	public enum TemplateDataFormat
	{
		Text,
		IntegerNumber,
		Graphic,
		Character,
		unitTicker,
		drawingShape,
		drawingShapeSingle
	}

	/// <summary>
	/// Extra options of a data item. Items with options repeat by offset rather than by index.
	/// </summary>
	[Serializable]
	public class ExtraDataOtpions
	{
		/// <summary>
		/// Font used to draw a character item.
		/// </summary>
		public string TrueFontName { get; set; }
	}

	/// <summary>
	/// One data item an application offers for templates.
	/// </summary>
	[Serializable]
	public class TemplateDataItem
	{
		/// <summary>
		/// Name shown in the Items window.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Text shown for the item while a template is edited.
		/// </summary>
		public string Default { get; set; }
		/// <summary>
		/// Module number: the starting index of a data item, or the shape of a core shape item.
		/// </summary>
		public int Module { get; set; }
		/// <summary>
		/// Format of the item's data.
		/// </summary>
		public TemplateDataFormat Format { get; set; }
		/// <summary>
		/// Indicates if several copies can be placed at once.
		/// </summary>
		public bool CanBeDuplicated { get; set; }
		/// <summary>
		/// Extra options, an <see cref="ExtraDataOtpions"/> or null.
		/// </summary>
		public object Options { get; set; }
	}
}
