/*
 * Keeps the display data for one tree node that can point to a PV system record: node text, list
 * colour style, bold flag, the DBPVSystem, and the node's own id and parent id. Each value goes in
 * through a public Set method and comes back through the matching Get method. Both pass through an
 * internal property over a private field, with no checks or conversion, so the object is a plain
 * holder. Every other ITreeInfoObject member throws TreeNodeInfoException, so callers must know
 * they hold this node kind before asking for device, channel, link, address or LnNodeInfo data.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;
using Gui = LidorSystems.IntegralUI.Lists.Style;
using Torvavel.Solar.DatCom.Database;
using Torvavel.LocalNetV3.Shared;
using System.Collections;
using Torvavel.Solar.DatCom.SolarAccess.Exceptions;
using Flui = System.Windows.Forms;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	public class GeneralTreeInfoObject : ITreeInfoObject
	{

		/// <summary>
		/// Text shown for the node; it stays null until SetTreeViewItemNodeText is called, and
		/// GetTreeViewItemNodeText returns it as stored.
		/// </summary>
		private string m_nodeText;

		private Gui.ListItemColorStyle m_colorStyle;

		/// <summary>
		/// PV system record for this node; it stays null until SetDBPVSystem is called, and the
		/// getter hands back the same reference it was given.
		/// </summary>
		private DBPVSystem m_pvSystem;

		/// <summary>
		/// The parent id and the id both start at 0; nothing here checks that ids are unique or
		/// that the parent id names an existing node.
		/// </summary>
		private int m_parentId;

		private int m_id;

		private bool m_bold;

		/// <summary>
		/// Sets Bold to false explicitly, so a new node reports non-bold until SetBold(true) is
		/// called.
		/// </summary>
		public GeneralTreeInfoObject()
		{
			this.Bold = false;
		}

		internal bool Bold
		{
			get
			{
				return this.m_bold;
			}
			set
			{
				this.m_bold = value;
			}
		}

		public bool GetBold()
		{
			return (this.Bold);
		}

		public void SetBold(bool bold)
		{
			this.Bold = bold;
		}

		/// <summary>
		/// Throws TreeNodeInfoException with the message "No context for this method" and a new
		/// empty Exception as its inner exception. Every member below with the same body behaves
		/// the same way, and the Set methods among them store nothing, so the object is unchanged
		/// after the throw.
		/// </summary>
		public List<LnNodeInfo> GetLnNodeInfoList()
		{
			Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetLnNodeInfoList(ArrayList infoList)
		{
			Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		internal int Id
		{
			get
			{
				return this.m_id;
			}
			set
			{
				this.m_id = value;
			}
		}

		internal int ParentId
		{
			get
			{
				return this.m_parentId;
			}
			set
			{
				this.m_parentId = value;
			}
		}

		internal DBPVSystem PvSystem
		{
			get
			{
				return this.m_pvSystem;
			}
			set
			{
				this.m_pvSystem = value;
			}
		}

		internal string NodeText
		{
			get
			{
				return this.m_nodeText;
			}
			set
			{
				this.m_nodeText = value;
			}
		}

		internal LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle ColorStyle
		{
			get
			{
				return this.m_colorStyle;
			}
			set
			{
				this.m_colorStyle = value;
			}
		}

		public byte GetLnNodeType()
		{
            Exception e = new Exception();
            throw new TreeNodeInfoException("No context for this method", e);
		}

		public byte GetLnDeviceType()
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public byte GetLnSubNodeType()
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		/// <summary>
		/// Returns the style last passed to SetTreeViewItemColorStyle, or the field's default value
		/// if it was never set.
		/// </summary>
		public Gui.ListItemColorStyle GetTreeViewItemColorStyle()
		{
			return (this.ColorStyle);
		}

		public string GetTreeViewItemNodeText()
		{
			return (this.NodeText);
		}

		public DBPVSystem GetDBPVSystem()
		{
			return (this.PvSystem);
		}

		public DBDevice GetDBDevice()
		{
			Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public int GetChannelID()
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public DBChannelDescription GetChannelDescription()
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetChannelID(int channelID)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetLnSubNodeInfo(LnNodeInfo lnSubNodeInfo)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetDBDevice(DBDevice dbDevice)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		/// <summary>
		/// Replaces the stored PV system reference; null is accepted, and GetDBPVSystem then
		/// returns null.
		/// </summary>
		public void SetDBPVSystem(DBPVSystem DBPVSys)
		{
			this.PvSystem = DBPVSys;
		}

		public void SetLnNodeInfo(LnNodeInfo lnNodeInfo)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetTreeViewItemColorStyle(LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle colorStyle)
		{
			this.ColorStyle = colorStyle;
		}

		public void SetTreeViewItemNodeText(string nodeText)
		{
			this.NodeText = nodeText;
		}

		public string GetLink()
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetLink(string link)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public string GetIpAddress()
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetIpAddress(string ipAddress)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public void SetChannelDescription(DBChannelDescription desc)
		{
			Exception ex = new Exception();
			throw new TreeNodeInfoException("No context for this method", ex);
		}

		/// <summary>
		/// Channel lists belong to the archive node kind (DBTreeInfoObject); this node has none.
		/// </summary>
		public void SetChannelList(IList<DBDevice> devices, int channel, string tableLevel)
		{
			Exception ex = new Exception();
			throw new TreeNodeInfoException("No context for this method", ex);
		}

		public void SetChannelList(DBDevice dev, int channel, string tableLevel)
		{
			Exception ex = new Exception();
			throw new TreeNodeInfoException("No context for this method", ex);
		}

		public void SetChannelList(DBChannelDescription channel)
		{
			Exception ex = new Exception();
			throw new TreeNodeInfoException("No context for this method", ex);
		}

		public List<DBChannelDescription> GetChannelList()
		{
			Exception ex = new Exception();
			throw new TreeNodeInfoException("No context for this method", ex);
		}

		/// <summary>
		/// Returns whatever SetParentId stored last, or 0 for a node whose parent was never set.
		/// </summary>
		public int GetParentId()
		{
			return (this.ParentId);
		}

		public void SetParentId(int parent)
		{
			this.ParentId = parent;
		}

		public int GetId()
		{
			return (this.Id);
		}

		public void SetId(int id)
		{
			this.Id = id;
		}
	}
}
