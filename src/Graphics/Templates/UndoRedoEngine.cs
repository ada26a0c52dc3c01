using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Welvanix.DisplayLink.Graphics.Templates
{
	/// <summary>
	/// Undo and redo history of a template's items. Each state keeps the item objects and a
	/// serialized copy of their values, so later changes to the items do not reach it. A restore
	/// puts the recorded values back into the same objects, which the editor's selection and the
	/// Properties window still refer to.
	/// </summary>
	public class UndoRedoEngine
	{
		private readonly Stack<State> undoStates = new Stack<State>();
		private readonly Stack<State> redoStates = new Stack<State>();

		/// <summary>
		/// Records the items as they are before a change, and clears the redo history.
		/// </summary>
		/// <param name="items">Items of the template.</param>
		public void SaveState(List<TemplateItem> items)
		{
			undoStates.Push(new State(items));
			redoStates.Clear();
		}

		/// <summary>
		/// Takes the last recorded state, keeping the current items for <see cref="Redo"/>.
		/// </summary>
		/// <param name="currentItems">Items of the template now.</param>
		/// <returns>The items to restore, with their recorded values.</returns>
		public List<TemplateItem> Undo(List<TemplateItem> currentItems)
		{
			redoStates.Push(new State(currentItems));
			return undoStates.Pop().Restore();
		}

		/// <summary>
		/// Takes the last undone state, keeping the current items for <see cref="Undo"/>.
		/// </summary>
		/// <param name="currentItems">Items of the template now.</param>
		/// <returns>The items to restore, with their recorded values.</returns>
		public List<TemplateItem> Redo(List<TemplateItem> currentItems)
		{
			undoStates.Push(new State(currentItems));
			return redoStates.Pop().Restore();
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

		/// <summary>
		/// A recorded state: the item objects in list order and a serialized copy of their values.
		/// </summary>
		private class State
		{
			private readonly List<TemplateItem> items;
			private readonly byte[] values;

			public State(List<TemplateItem> items)
			{
				this.items = new List<TemplateItem>(items);
				using (MemoryStream stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, items);
					values = stream.ToArray();
				}
			}

			/// <summary>
			/// Copies the recorded values back into the recorded items, field by field.
			/// </summary>
			/// <returns>The recorded items.</returns>
			public List<TemplateItem> Restore()
			{
				List<TemplateItem> copies;
				using (MemoryStream stream = new MemoryStream(values))
				{
					copies = (List<TemplateItem>)new BinaryFormatter().Deserialize(stream);
				}
				for (int i = 0; i < copies.Count; i++)
				{
					for (Type type = copies[i].GetType(); type != typeof(object); type = type.BaseType)
					{
						foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							field.SetValue(items[i], field.GetValue(copies[i]));
						}
					}
				}
				return items;
			}
		}
	}
}
