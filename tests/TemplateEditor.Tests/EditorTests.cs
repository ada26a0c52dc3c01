using System.Linq;
using Welvanix.DisplayLink.UI.Editor;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateEditor.Tests
{
	public class EditorTests
	{
		[Fact]
		public void StartShowsItemsAndPropertiesWindows()
		{
			Ui.Run(() =>
			{
				Form_Editor editor = Ui.StartEditor();
				DockPanel dockPanel = Ui.Field<DockPanel>(editor, "dockPanel1");
				Assert.Contains(dockPanel.Contents, c => c is Form_Toolbox && ((Form_Toolbox)c).Visible);
				Assert.Contains(dockPanel.Contents, c => c is Form_Properties && ((Form_Properties)c).Visible);
				editor.Close();
			});
		}
	}
}
