using System;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// An entry of the ListBox that stands in the navigation tree for a parent with many
	/// children (frmMain.FillTreeView): either a LocalNet device (node type, device type, sub node
	/// type and the text of the group it is listed under) or an archive device (DBDevice).
	/// </summary>
	public class ListBoxNode
	{
		private readonly string text;
		private readonly byte nodeType;
		private readonly byte deviceType;
		private readonly byte subNT;
		private readonly string parentText;
		private readonly DBDevice dbDevice;
		private int boxIndex;

		public ListBoxNode(string text, byte nodeType, byte deviceType, string parentText, byte subNT)
		{
			this.text = text;
			this.nodeType = nodeType;
			this.deviceType = deviceType;
			this.parentText = parentText;
			this.subNT = subNT;
		}

		/// <summary>
		/// An archive device: node type 0 and no parent text (the delete menu is offered for these).
		/// </summary>
		public ListBoxNode(string text, DBDevice dev)
		{
			this.text = text;
			this.dbDevice = dev;
		}

		public string Text
		{
			get { return text; }
		}

		public byte NodeType
		{
			get { return nodeType; }
		}

		public byte DeviceType
		{
			get { return deviceType; }
		}

		public byte SubNT
		{
			get { return subNT; }
		}

		public string ParentText
		{
			get { return parentText; }
		}

		public DBDevice DbDevice
		{
			get { return dbDevice; }
		}

		/// <summary>
		/// Position of the ListBox holding this entry in frmMain's ListBoxNodes.
		/// </summary>
		public int BoxIndex
		{
			get { return boxIndex; }
			set { boxIndex = value; }
		}

		/// <summary>
		/// The LocalNet node of the entry (the list box's ValueMember).
		/// </summary>
		public LnNodeInfo LNodeInfo
		{
			get { return new LnNodeInfo(nodeType, deviceType); }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
