using Welvanix.DisplayLink.Interfaces.DataInput;

namespace Welvanix.DisplayLink.Interfaces.DataRouter
{
	/// <summary>
	/// Resolves the data items of a template.
	/// </summary>
	public interface IDataRouter
	{
		/// <summary>
		/// Text a data item shows while no data has arrived, or null for an unknown item.
		/// </summary>
		string GetDataItemDefaultFromClass(string sourceClass, string code, int source, int index, int repeatOffset, object options);

		/// <summary>
		/// Format of a data item, or null for an unknown item.
		/// </summary>
		TemplateDataFormat? GetDataItemFormatFromClass(string sourceClass, string code);
	}
}
