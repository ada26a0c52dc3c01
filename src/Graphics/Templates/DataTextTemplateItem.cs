using System;
using System.ComponentModel;
using Welvanix.DisplayLink.Interfaces.DataInput;
using Welvanix.DisplayLink.Interfaces.DataRouter;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// A text showing a data item. In edit mode it shows the data router's default text for the
	/// item, or its code when the router does not know it; otherwise it shows
	/// <see cref="TextToDraw"/>.
	/// </summary>
	[Serializable]
	public class DataTextTemplateItem : TextTemplateItem
	{
		/// <summary>
		/// Text shown outside edit mode. Not shown in the Properties window, since the data
		/// decides it.
		/// </summary>
		[Browsable(false)]
		public override string TextToDraw
		{
			get { return base.TextToDraw; }
			set { base.TextToDraw = value; }
		}

		/// <summary>
		/// Application (data class) the data item belongs to.
		/// </summary>
		[Category("Data")]
		[ReadOnly(true)]
		public string SourceClass { get; set; }

		/// <summary>
		/// Code of the data item.
		/// </summary>
		[Category("Data")]
		[ReadOnly(true)]
		public string Code { get; set; }

		/// <summary>
		/// Data source number.
		/// </summary>
		[Browsable(false)]
		public int Source { get; set; }

		/// <summary>
		/// Index of the data item, e.g. the lane or player it shows.
		/// </summary>
		[Category("Data")]
		public int Index { get; set; }

		/// <summary>
		/// Offset of this copy among repeated copies of an item that has extra options.
		/// </summary>
		[Browsable(false)]
		public int RepeatOffset { get; set; }

		/// <summary>
		/// Extra options of the data item, passed on to the data router.
		/// </summary>
		[Browsable(false)]
		public object Options { get; set; }

		/// <summary>
		/// Format of the item's data.
		/// </summary>
		[Browsable(false)]
		public TemplateDataFormat DataFormat { get; set; }

		/// <summary>
		/// The default text (or code) in edit mode, the text otherwise.
		/// </summary>
		protected override string GetDisplayText(IDataRouter dataRouter)
		{
			if (EditMode)
			{
				return GetDefaultText(dataRouter, SourceClass, Code, Source, Index, RepeatOffset, Options);
			}
			return TextToDraw;
		}
	}
}
