using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Welvanix.DisplayLink.Interfaces.DataInput;

namespace Welvanix.DisplayLink.UI.Editor
{
	/// <summary>
	/// The Items window: the data items of every application, to be placed on a template by a
	/// click, a double-click or a drag.
	/// </summary>
	public class Form_Toolbox : DockContent
	{
		private TreeView treeView1;

		/// <summary>
		/// Raised when an item is clicked.
		/// </summary>
		public event EventHandler OnItemClick;
		/// <summary>
		/// Raised when an item is double-clicked.
		/// </summary>
		public event EventHandler OnItemDoubleClick;

		/// <summary>
		/// Default constructor
		/// </summary>
		public Form_Toolbox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The items to show: application, then item code, then item. Each application becomes a
		/// group holding its items.
		/// </summary>
		public Dictionary<string, Dictionary<string, TemplateDataItem>> ToolboxItems
		{
			set
			{
				treeView1.BeginUpdate();
				treeView1.Nodes.Clear();
				foreach (var application in value)
				{
					TreeNode applicationNode = treeView1.Nodes.Add(application.Key);
					foreach (var item in application.Value)
					{
						TreeNode itemNode = applicationNode.Nodes.Add(item.Value.Name);
						itemNode.Tag = new ToolboxType(item.Value, application.Key, item.Key);
					}
				}
				treeView1.ExpandAll();
				treeView1.EndUpdate();
			}
		}

		/// <summary>
		/// The selected item, whose Tag is its <see cref="ToolboxType"/>, or null when no item
		/// (or an application group) is selected.
		/// </summary>
		public TreeNode SelectedItem
		{
			get
			{
				TreeNode node = treeView1.SelectedNode;
				return node != null && node.Tag is ToolboxType ? node : null;
			}
		}

		private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// The tree may select the clicked node only after this event, so it is selected here
			// for the listeners, which read SelectedItem.
			treeView1.SelectedNode = e.Node;
			if (e.Button == MouseButtons.Left && e.Node.Tag is ToolboxType)
			{
				OnItemClick?.Invoke(this, EventArgs.Empty);
			}
		}

		private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			treeView1.SelectedNode = e.Node;
			if (e.Button == MouseButtons.Left && e.Node.Tag is ToolboxType)
			{
				OnItemDoubleClick?.Invoke(this, EventArgs.Empty);
			}
		}

		private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// The template's picture box accepts a ToolboxType dropped as a copy.
			if (e.Item is TreeNode node && node.Tag is ToolboxType item)
			{
				treeView1.SelectedNode = node;
				DoDragDrop(item, DragDropEffects.Copy);
			}
		}

		private void InitializeComponent()
		{
			this.treeView1 = new TreeView();
			this.SuspendLayout();
			//
			// treeView1
			//
			this.treeView1.Dock = DockStyle.Fill;
			this.treeView1.HideSelection = false;
			this.treeView1.Name = "treeView1";
			this.treeView1.TabIndex = 0;
			this.treeView1.ItemDrag += new ItemDragEventHandler(this.treeView1_ItemDrag);
			this.treeView1.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
			this.treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
			//
			// Form_Toolbox
			//
			this.ClientSize = new System.Drawing.Size(200, 450);
			this.CloseButtonVisible = false;
			this.Controls.Add(this.treeView1);
			this.DockAreas = DockAreas.DockLeft | DockAreas.DockRight;
			this.Name = "Form_Toolbox";
			this.ShowHint = DockState.DockLeft;
			this.TabText = "Items";
			this.Text = "Items";
			this.ResumeLayout(false);
		}
	}
}
