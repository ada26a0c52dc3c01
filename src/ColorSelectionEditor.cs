using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.Interfaces.GraphicsOutput;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// Edits the colours of template items in the properties window through a
	/// <see cref="ColorSelectionPopup"/> dropped down below the grid row.
	/// </summary>
	internal class ColorSelectionEditor : UITypeEditor
	{
		private readonly Form_Properties properties;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="properties">Properties window whose used colours the popup lists</param>
		public ColorSelectionEditor(Form_Properties properties)
		{
			this.properties = properties;
		}

		/// <summary>
		/// The colour is edited in a drop-down.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Shows the popup for the first active layout's colours and returns the colour it closed
		/// with, or the given value when it closed on the colour it started with.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (editorService == null)
			{
				return value;
			}

			// Several selected items with different colours give no value.
			Color oldColor = value is Color color ? color : Color.Empty;
			var outputs = DisplayLinkCore.GetDisplayLinkCore().ActiveGraphicsOutputs;

			using (var popup = new ColorSelectionPopup())
			{
				// The popup masks the colour by its OutputColor, so that is set first.
				popup.OutputColor = outputs.Count > 0 ? outputs[0].OutputColor : OutputColor.multi;
				popup.Color = oldColor;
				popup.UsedColors = properties.UsedColors ?? new List<Color>();
				// Hosted in the drop-down as a control, which a form only shows once visible.
				popup.TopLevel = false;
				popup.Visible = true;
				// The popup closes itself when a colour is picked; a click elsewhere closes the
				// drop-down and keeps the slider colour.
				popup.FormClosed += (sender, e) => editorService.CloseDropDown();
				editorService.DropDownControl(popup);
				return popup.Color == oldColor ? value : popup.Color;
			}
		}

		/// <summary>
		/// A swatch of the colour is drawn in the grid row.
		/// </summary>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Fills the swatch with the colour.
		/// </summary>
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is Color color)
			{
				using (var brush = new SolidBrush(color))
				{
					e.Graphics.FillRectangle(brush, e.Bounds);
				}
			}
		}
	}
}
