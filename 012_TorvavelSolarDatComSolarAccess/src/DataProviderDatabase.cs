using System;
using System.Data;
using System.Windows.Forms;
using LidorSystems.IntegralUI;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;
using TreeNodeCollection = LidorSystems.IntegralUI.Lists.Collections.TreeNodeCollection;

namespace Torvavel.Solar.DatCom.SolarAccess
{
	/// <summary>
	/// Feeds a TreeViewStrategy from the rows of DataSet1.treeview_data: the rows with parent_id -1
	/// are the top nodes, a node's children are the rows whose parent_id is its id. Children are
	/// loaded when their node expands; until then a node with children holds a dummy child, so
	/// that it shows its expander.
	/// </summary>
	public class DataProviderDatabase : IDataProvider
	{
		private const int ROOT_NODE = -1;

		private DataTable dataTable;

		/// <summary>
		/// The table with the tree's rows (DataSet1.treeview_data).
		/// </summary>
		public DataTable DataTable
		{
			get { return dataTable; }
			set { dataTable = value; }
		}

		public void RequestRootNodes(TreeViewStrategy treeView, bool bold)
		{
			AddNodes(treeView.Nodes, ROOT_NODE);
		}

		public void RequestNodes(TreeViewStrategy treeView, TreeNodeBase node, ObjectCancelEventArgs e, bool bold)
		{
			TreeNodeDatabase dbNode = node as TreeNodeDatabase;
			if (dbNode == null || !dbNode.HasDummyNode)
				return;

			dbNode.RemoveDummyNode();
			AddNodes(dbNode.Nodes, dbNode.Id);
		}

		/// <summary>
		/// The tree's entries have no context menu of their own (frmMain shows its delete menu).
		/// </summary>
		public void QueryContextMenuItems(ContextMenu contextMenu, TreeNodeBase node)
		{
		}

		private void AddNodes(TreeNodeCollection nodes, int parentId)
		{
			if (dataTable == null)
				return;

			foreach (DataRow row in dataTable.Select("parent_id = " + parentId))
			{
				DataSet1.treeview_dataRow treeRow = (DataSet1.treeview_dataRow)row;
				TreeNodeDatabase treeNode = new TreeNodeDatabase(treeRow.id, treeRow.TreeInfoObject);
				nodes.Add(treeNode);

				if (dataTable.Select("parent_id = " + treeRow.id).Length > 0)
					treeNode.AddDummyNode();
			}
		}
	}
}
