using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Welvanix.DisplayLink.CentralCore;
using Welvanix.DisplayLink.UI.Editor;
using Welvanix.DisplayLink.Graphics.Templates;
using Xunit;
using Xunit.Abstractions;

namespace TemplateEditor.Tests
{
	public class PropertiesTests
	{
		private readonly ITestOutputHelper output;
		public PropertiesTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void Explore()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				editor.NewTemplate();
				Ui.Pump();
				var ft = Ui.Field<Form_Template>(editor, "currentDocument");
				var props = Ui.Field<Form_Properties>(editor, "Properties");
				var items = DisplayLinkCore.GetDisplayLinkCore().AvailableItems.First(k => k.Key == "Core Items").Value;
				ft.AddItemsFromClickOrDrag(new ToolboxType(items["CORE_ST"], "Core Items", "CORE_ST"), new Point(20, 20));
				Ui.Pump();
				var grid = Ui.Find<PropertyGrid>(props);
				output.WriteLine("sel " + props.SelectedObjects.Length);
				GridItem g = grid.SelectedGridItem;
				output.WriteLine("selitem " + (g == null ? "null" : g.Label));
				while (g != null && g.Parent != null) g = g.Parent;
				Dump(g, "");
				foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(props.SelectedObjects[0]))
					output.WriteLine(pd.GetType().Name + " " + pd.Name + " " + pd.Category + " " + pd.IsBrowsable + " conv=" + pd.Converter + " ed=" + pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)));
				var prov = Ui.Field<object>(props, "descriptionProvider");
				System.ComponentModel.TypeDescriptor.RemoveProvider((System.ComponentModel.TypeDescriptionProvider)prov, typeof(TemplateItem));
				grid.SelectedObjects = props.SelectedObjects;
				g = grid.SelectedGridItem;
				while (g != null && g.Parent != null) g = g.Parent;
				Dump(g, "");
				System.ComponentModel.TypeDescriptor.AddProvider((System.ComponentModel.TypeDescriptionProvider)prov, typeof(TemplateItem));
				ft.Modified = false;
				editor.Close();
			});
		}

		private void Dump(GridItem g, string indent)
		{
			if (g == null) return;
			output.WriteLine(indent + g.GridItemType + " " + g.Label + " = " + g.Value);
			foreach (GridItem c in g.GridItems) Dump(c, indent + "  ");
		}
	}
}
