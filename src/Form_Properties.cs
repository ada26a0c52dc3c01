using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Welvanix.DisplayLink.Graphics.Templates;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// The Properties window: shows and edits the items selected in a template, and remembers the
	/// font and colours last set here for new items.
	/// </summary>
	public class Form_Properties : DockContent
	{
		private PropertyGrid propertyGrid1;
		private SpecialArrowTextBox textBox1;

		private readonly TemplateItemDescriptionProvider descriptionProvider;
		private readonly ColorSelectionEditor colorEditor;
		private object[] selectedObjects = new object[0];
		// The static text item the text box edits, or null when the box is hidden.
		private TextTemplateItem textItem;
		// Set while the text box is filled from the item, so that is not taken as an edit.
		private bool fillingTextBox;
		// Set once the undo state of the current typing in the text box was saved.
		private bool textEditStateSaved;
		// Set once the undo state of the current grid edit was saved; a grid edit of several
		// items sets the value on each of them, and only the first saves the state.
		private bool gridEditStateSaved;

		/// <summary>
		/// Raised before a value is changed from this window.
		/// </summary>
		public event PropertyChangingEventHandler OnPropertyValueChanging;
		/// <summary>
		/// Raised after a value was changed from this window.
		/// </summary>
		public event PropertyValueChangedEventHandler OnPropertyValueChanged;
		/// <summary>
		/// Raised after an edit here left several selected items to be sized to their text, so
		/// they can be made one width again.
		/// </summary>
		public event EventHandler NeedMakeSameWidth;

		/// <summary>
		/// Default constructor
		/// </summary>
		public Form_Properties()
		{
			InitializeComponent();
			colorEditor = new ColorSelectionEditor(this);
			descriptionProvider = new TemplateItemDescriptionProvider(this, TypeDescriptor.GetProvider(typeof(TemplateItem)));
			TypeDescriptor.AddProvider(descriptionProvider, typeof(TemplateItem));
		}

		/// <summary>
		/// Size of the active layout's display.
		/// </summary>
		public Size TemplateSize { get; set; }

		/// <summary>
		/// Colours used in the current template, listed by the colour popup.
		/// </summary>
		public List<Color> UsedColors { internal get; set; }

		/// <summary>
		/// Font name last set on a text item here, or null.
		/// </summary>
		public string LastFont { get; private set; }

		/// <summary>
		/// Font size last set on a text item here; 12 until one is set.
		/// </summary>
		public int LastFontSize { get; private set; } = 12;

		/// <summary>
		/// Font colour last set on a text item here, or empty.
		/// </summary>
		public Color LastColor { get; private set; }

		/// <summary>
		/// Outline colour last set on a text item here, or empty.
		/// </summary>
		public Color LastTextOutline { get; private set; }

		/// <summary>
		/// Background colour last set on a text item here, or empty.
		/// </summary>
		public Color LastTextBackground { get; private set; }

		/// <summary>
		/// Outline colour last set on a shape item here, or empty.
		/// </summary>
		public Color LastShapeOutline { get; private set; }

		/// <summary>
		/// Background colour last set on a shape item here, or empty.
		/// </summary>
		public Color LastShapeBackground { get; private set; }

		/// <summary>
		/// The items shown and edited.
		/// </summary>
		public object[] SelectedObjects
		{
			get { return selectedObjects; }
			set
			{
				selectedObjects = value;
				propertyGrid1.SelectedObjects = value;

				// The text box edits the text of a single static text item.
				textItem = value.Length == 1 && !(value[0] is DataTextTemplateItem) ? value[0] as TextTemplateItem : null;
				textBox1.Visible = textItem != null;
				textEditStateSaved = false;
				FillTextBox();
			}
		}

		/// <summary>
		/// Puts the caret in the text box of a static text item, with its text selected.
		/// </summary>
		public void FocusTextBox()
		{
			if (textItem != null)
			{
				textBox1.Focus();
				textBox1.SelectAll();
			}
		}

		/// <summary>
		/// Shows the values of the selected items again.
		/// </summary>
		public void RefreshPropertyGrid()
		{
			propertyGrid1.Refresh();
			FillTextBox();
		}

		private void FillTextBox()
		{
			// Only a changed text is written, so the caret stays where it is.
			if (textItem != null && textBox1.Text != textItem.TextToDraw)
			{
				fillingTextBox = true;
				textBox1.Text = textItem.TextToDraw;
				fillingTextBox = false;
			}
		}

		/// <summary>
		/// Called by a grid property before it sets a value on a shown item.
		/// </summary>
		private void GridValueChanging(string propertyName)
		{
			if (!gridEditStateSaved)
			{
				gridEditStateSaved = true;
				OnPropertyValueChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Called by a grid property after it set a value on a shown item.
		/// </summary>
		private void GridValueSet(object component, string propertyName)
		{
			if (component is TextTemplateItem text)
			{
				switch (propertyName)
				{
					case nameof(TextTemplateItem.FontName):
						LastFont = text.FontName;
						break;
					case nameof(TextTemplateItem.FontSize):
						LastFontSize = text.FontSize;
						break;
					case nameof(TextTemplateItem.FontColor):
						LastColor = text.FontColor;
						break;
					case nameof(TextTemplateItem.OutlineColor):
						LastTextOutline = text.OutlineColor;
						break;
					case nameof(TextTemplateItem.BackgroundColor):
						LastTextBackground = text.BackgroundColor;
						break;
				}
			}
			else if (component is ShapeTemplateItem shape)
			{
				switch (propertyName)
				{
					case nameof(ShapeTemplateItem.OutlineColor):
						LastShapeOutline = shape.OutlineColor;
						break;
					case nameof(ShapeTemplateItem.BackgroundColor):
						LastShapeBackground = shape.BackgroundColor;
						break;
				}
			}
		}

		private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			gridEditStateSaved = false;
			FillTextBox();
			ValueChanged(e);
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			if (fillingTextBox || textItem == null)
			{
				return;
			}

			// One undo state is saved for all the typing until the box is left or the selection
			// changes.
			if (!textEditStateSaved)
			{
				textEditStateSaved = true;
				OnPropertyValueChanging?.Invoke(this, new PropertyChangingEventArgs(nameof(TextTemplateItem.TextToDraw)));
			}
			string oldText = textItem.TextToDraw;
			textItem.TextToDraw = textBox1.Text;
			ValueChanged(new PropertyValueChangedEventArgs(null, oldText));
			propertyGrid1.Refresh();
		}

		private void textBox1_Enter(object sender, EventArgs e)
		{
			textEditStateSaved = false;
		}

		private void ValueChanged(PropertyValueChangedEventArgs e)
		{
			// Items sized to their text have Width -1 until the redraw measures them, so they are
			// counted before the listeners redraw.
			bool severalSizedToText = selectedObjects.Count(o => (o as TemplateItem)?.Width == -1) > 1;
			OnPropertyValueChanged?.Invoke(this, e);
			if (severalSizedToText)
			{
				NeedMakeSameWidth?.Invoke(this, EventArgs.Empty);
				propertyGrid1.Refresh();
			}
		}

		/// <summary>
		/// Leaves Alt+arrow keys to the editor's key handling, which moves the selected items.
		/// Mono would move the focus to the next control with them.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					if ((keyData & Keys.Alt) == Keys.Alt)
					{
						return false;
					}
					break;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				TypeDescriptor.RemoveProvider(descriptionProvider, typeof(TemplateItem));
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.propertyGrid1 = new PropertyGrid();
			this.textBox1 = new SpecialArrowTextBox();
			this.SuspendLayout();
			//
			// propertyGrid1
			//
			this.propertyGrid1.Dock = DockStyle.Fill;
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.TabIndex = 1;
			this.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			//
			// textBox1
			//
			this.textBox1.Dock = DockStyle.Top;
			this.textBox1.Name = "textBox1";
			this.textBox1.TabIndex = 0;
			this.textBox1.Visible = false;
			this.textBox1.TextChanged += new EventHandler(this.textBox1_TextChanged);
			this.textBox1.Enter += new EventHandler(this.textBox1_Enter);
			//
			// Form_Properties
			//
			this.ClientSize = new System.Drawing.Size(250, 450);
			this.CloseButtonVisible = false;
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this.textBox1);
			this.DockAreas = DockAreas.DockLeft | DockAreas.DockRight;
			this.Name = "Form_Properties";
			this.ShowHint = DockState.DockRight;
			this.TabText = "Properties";
			this.Text = "Properties";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Gives template items property descriptors that tell this window before and after a
		/// value is set, and edit colours with the colour popup.
		/// </summary>
		private class TemplateItemDescriptionProvider : TypeDescriptionProvider
		{
			private readonly Form_Properties properties;

			public TemplateItemDescriptionProvider(Form_Properties properties, TypeDescriptionProvider parent) : base(parent)
			{
				this.properties = properties;
			}

			public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
			{
				return new TemplateItemTypeDescriptor(properties, base.GetTypeDescriptor(objectType, instance));
			}
		}

		/// <summary>
		/// A template item's type description with its properties wrapped.
		/// </summary>
		private class TemplateItemTypeDescriptor : CustomTypeDescriptor
		{
			private readonly Form_Properties properties;

			public TemplateItemTypeDescriptor(Form_Properties properties, ICustomTypeDescriptor parent) : base(parent)
			{
				this.properties = properties;
			}

			public override PropertyDescriptorCollection GetProperties()
			{
				return Wrap(base.GetProperties());
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				return Wrap(base.GetProperties(attributes));
			}

			private PropertyDescriptorCollection Wrap(PropertyDescriptorCollection descriptors)
			{
				return new PropertyDescriptorCollection(descriptors.Cast<PropertyDescriptor>()
					.Select(descriptor => new TemplateItemPropertyDescriptor(properties, descriptor)).ToArray());
			}
		}

		/// <summary>
		/// A template item property that reports edits of the shown items to the window and
		/// edits colours with the colour popup.
		/// </summary>
		private class TemplateItemPropertyDescriptor : PropertyDescriptor
		{
			private readonly Form_Properties properties;
			private readonly PropertyDescriptor inner;

			public TemplateItemPropertyDescriptor(Form_Properties properties, PropertyDescriptor inner) : base(inner)
			{
				this.properties = properties;
				this.inner = inner;
			}

			// Mono's grid files each property under the grid item named like its category, and
			// takes a property of that name (Text, in the Text category) for it, so the whole
			// category vanished; a trailing space keeps the two apart and looks the same.
			public override string DisplayName => inner.DisplayName == inner.Category ? inner.DisplayName + " " : inner.DisplayName;
			public override Type ComponentType => inner.ComponentType;
			public override bool IsReadOnly => inner.IsReadOnly;
			public override Type PropertyType => inner.PropertyType;
			public override TypeConverter Converter => inner.Converter;

			public override bool CanResetValue(object component) => inner.CanResetValue(component);
			public override object GetValue(object component) => inner.GetValue(component);
			public override void ResetValue(object component) => inner.ResetValue(component);
			public override bool ShouldSerializeValue(object component) => inner.ShouldSerializeValue(component);

			public override object GetEditor(Type editorBaseType)
			{
				if (PropertyType == typeof(Color) && editorBaseType == typeof(UITypeEditor))
				{
					return properties.colorEditor;
				}
				return inner.GetEditor(editorBaseType);
			}

			public override void SetValue(object component, object value)
			{
				// Only edits of the items the window shows are its own.
				if (Array.IndexOf(properties.selectedObjects, component) < 0)
				{
					inner.SetValue(component, value);
					return;
				}

				properties.GridValueChanging(Name);
				try
				{
					inner.SetValue(component, value);
				}
				catch
				{
					// A failed edit raises no PropertyValueChanged, which would end the grid edit,
					// so it is ended here.
					properties.gridEditStateSaved = false;
					throw;
				}
				properties.GridValueSet(component, Name);
			}
		}
	}
}
