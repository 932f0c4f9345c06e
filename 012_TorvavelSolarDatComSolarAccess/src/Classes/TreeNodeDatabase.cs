using System;
using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists.Style;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// A node of the navigation tree built from a row of DataSet1.treeview_data: its id is the
	/// row's id (the parent_id of its children), treeNodeInfo holds the row's ITreeInfoObject,
	/// which gives the text and style. A node may instead show a ListBox listing many children.
	/// </summary>
	public class TreeNodeDatabase : TreeNodeBase
	{
		/// <summary>
		/// The info object behind a tree node.
		/// </summary>
		public class TreeNodeInfo
		{
			private readonly ITreeInfoObject treeInfoObject;

			public TreeNodeInfo(ITreeInfoObject treeInfoObject)
			{
				this.treeInfoObject = treeInfoObject;
			}

			public ITreeInfoObject TreeInfoObject
			{
				get { return treeInfoObject; }
			}
		}

		private readonly int id = -1;

		public readonly TreeNodeInfo treeNodeInfo;

		public TreeNodeDatabase(string text)
			: base(text)
		{
			treeNodeInfo = new TreeNodeInfo(null);
		}

		public TreeNodeDatabase(int id, ITreeInfoObject treeInfoObject)
			: base(treeInfoObject.GetTreeViewItemNodeText())
		{
			this.id = id;
			treeNodeInfo = new TreeNodeInfo(treeInfoObject);
			Style = treeInfoObject.GetTreeViewItemColorStyle();
		}

		/// <summary>
		/// A node showing the list box in its row.
		/// </summary>
		public TreeNodeDatabase(ListBox listBox, ListItemColorStyle style)
		{
			treeNodeInfo = new TreeNodeInfo(null);
			Content = listBox;
			Style = style;
		}

		/// <summary>
		/// The id of the row (-1 for a node without a row).
		/// </summary>
		public int Id
		{
			get { return id; }
		}
	}
}
