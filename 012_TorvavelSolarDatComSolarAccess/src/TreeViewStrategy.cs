using System;
using LidorSystems.IntegralUI;

namespace Torvavel.Solar.DatCom.SolarAccess
{
	/// <summary>
	/// The navigation tree of the main window: an IntegralUI tree whose nodes come from its
	/// DataSource. Fill puts in the top nodes; a node's children are requested when it expands.
	/// </summary>
	public class TreeViewStrategy : LidorSystems.IntegralUI.Controls.TreeView
	{
		private IDataProvider dataSource;

		public TreeViewStrategy()
		{
			BeforeExpand += TreeViewStrategy_BeforeExpand;
		}

		/// <summary>
		/// Where the nodes come from; takes effect with the next Fill.
		/// </summary>
		public IDataProvider DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <summary>
		/// Replaces all nodes by the top nodes of the DataSource.
		/// </summary>
		public void Fill()
		{
			Nodes.Clear();
			if (dataSource != null)
				dataSource.RequestRootNodes(this, false);
		}

		private void TreeViewStrategy_BeforeExpand(object sender, ObjectCancelEventArgs e)
		{
			TreeNodeBase node = e.Object as TreeNodeBase;
			if (dataSource != null && node != null)
				dataSource.RequestNodes(this, node, e, false);
		}
	}
}
