using System;
using Welvanix.DisplayLink.Interfaces.DataInput;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// An entry of the Items window: a data item and the application that offers it.
	/// </summary>
	public class ToolboxType
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="item">Data item</param>
		/// <param name="application">Application that offers the item</param>
		/// <param name="code">Code of the item</param>
		public ToolboxType(TemplateDataItem item, string application, string code)
		{
			TemplateDataItem = item;
			Application = application;
			Code = code;
		}

		/// <summary>
		/// The data item.
		/// </summary>
		public TemplateDataItem TemplateDataItem { get; private set; }
		/// <summary>
		/// Application that offers the item.
		/// </summary>
		public string Application { get; private set; }
		/// <summary>
		/// Code of the item.
		/// </summary>
		public string Code { get; private set; }
	}

	/// <summary>
	/// The items selected in a template.
	/// </summary>
	public class SelectedObjectsChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The selected items.
		/// </summary>
		public object[] SelectedObjects { get; set; }
	}

	/// <summary>
	/// Edge of the items a mouse drag resizes horizontally.
	/// </summary>
	public enum WidthEditMode
	{
		None,
		Left,
		Right
	}

	/// <summary>
	/// Edge of the items a mouse drag resizes vertically.
	/// </summary>
	public enum HeightEditMode
	{
		None,
		Top,
		Bottom
	}
}
