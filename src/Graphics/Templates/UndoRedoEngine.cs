using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// Undo and redo history of a template's items. Each state is a serialized copy of the item
	/// list, so later changes to the items do not reach it and every restore gives fresh items.
	/// </summary>
	public class UndoRedoEngine
	{
		private readonly Stack<byte[]> undoStates = new Stack<byte[]>();
		private readonly Stack<byte[]> redoStates = new Stack<byte[]>();

		/// <summary>
		/// Records the items as they are before a change, and clears the redo history.
		/// </summary>
		/// <param name="items">Items of the template.</param>
		public void SaveState(List<TemplateItem> items)
		{
			undoStates.Push(Serialize(items));
			redoStates.Clear();
		}

		/// <summary>
		/// Takes the last recorded state, keeping the current items for <see cref="Redo"/>.
		/// </summary>
		/// <param name="currentItems">Items of the template now.</param>
		/// <returns>Copies of the items to restore.</returns>
		public List<TemplateItem> Undo(List<TemplateItem> currentItems)
		{
			redoStates.Push(Serialize(currentItems));
			return Deserialize(undoStates.Pop());
		}

		/// <summary>
		/// Takes the last undone state, keeping the current items for <see cref="Undo"/>.
		/// </summary>
		/// <param name="currentItems">Items of the template now.</param>
		/// <returns>Copies of the items to restore.</returns>
		public List<TemplateItem> Redo(List<TemplateItem> currentItems)
		{
			undoStates.Push(Serialize(currentItems));
			return Deserialize(redoStates.Pop());
		}

		/// <summary>
		/// Indicates there is a state to undo to.
		/// </summary>
		public bool CanUndo()
		{
			return undoStates.Count > 0;
		}

		/// <summary>
		/// Indicates there is a state to redo to.
		/// </summary>
		public bool CanRedo()
		{
			return redoStates.Count > 0;
		}

		private static byte[] Serialize(List<TemplateItem> items)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, items);
				return stream.ToArray();
			}
		}

		private static List<TemplateItem> Deserialize(byte[] state)
		{
			using (MemoryStream stream = new MemoryStream(state))
			{
				return (List<TemplateItem>)new BinaryFormatter().Deserialize(stream);
			}
		}
	}
}
