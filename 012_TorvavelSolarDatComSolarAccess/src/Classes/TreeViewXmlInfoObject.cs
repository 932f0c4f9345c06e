/*
 * Keeps the display data for a tree node that carries a link string and an IP address string,
 * together with node text, colour style, bold flag, id and parent id. Each value is written
 * through a public Set method and read back through the matching Get method, both routed through
 * an internal property over a private field, with no parsing or validation. Every LnNodeInfo, PV
 * system, device and channel member throws TreeNodeInfoException, so callers must tell this node
 * kind apart before asking for those.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;
using Gui = LidorSystems.IntegralUI.Lists.Style;
using System.Collections;
using Torvavel.Solar.DatCom.SolarAccess.Exceptions;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	public class TreeViewXmlInfoObject : ITreeInfoObject
	{

		private string m_nodeText;

		private Gui.ListItemColorStyle m_colorStyle;

		/// <summary>
		/// Link text, stored and returned exactly as given, with no format check; null until
		/// SetLink is called.
		/// </summary>
		private string m_link;

		/// <summary>
		/// IP address kept as plain text, not parsed. Any string, including an empty one or null,
		/// round-trips unchanged through SetIpAddress and GetIpAddress.
		/// </summary>
		private string m_ipAddress;

		private int m_id;

		private bool m_bold;

		/// <summary>
		/// Parent id, reached through Parent_id and the GetParentId/SetParentId pair; it is 0 until
		/// set, and nothing checks it against existing ids.
		/// </summary>
		private int m_parent_id;

		internal int Parent_id
		{
			get
			{
				return this.m_parent_id;
			}
			set
			{
				this.m_parent_id = value;
			}
		}

		/// <summary>
		/// Sets Bold to false explicitly, so a new node reports non-bold until SetBold(true) is
		/// called.
		/// </summary>
		public TreeViewXmlInfoObject()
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
		/// Throws TreeNodeInfoException with "No context for this method" and a new empty Exception
		/// as its inner exception. Every member below with the same body acts alike and leaves the
		/// object's state untouched.
		/// </summary>
		public List<Torvavel.LocalNetV3.Shared.LnNodeInfo> GetLnNodeInfoList()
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

		internal string IpAddress
		{
			get
			{
				return this.m_ipAddress;
			}
			set
			{
				this.m_ipAddress = value;
			}
		}

		internal string Link
		{
			get
			{
				return this.m_link;
			}
			set
			{
				this.m_link = value;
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
		/// if none was set.
		/// </summary>
		public Gui.ListItemColorStyle GetTreeViewItemColorStyle()
		{
			return (this.ColorStyle);
		}

		public string GetTreeViewItemNodeText()
		{
			return (this.NodeText);
		}

		/// <summary>
		/// GeneralTreeInfoObject and LnTreeInfoObject return a stored PV system here, but this kind
		/// throws, so code walking mixed nodes must check the node kind before calling this.
		/// </summary>
		public Torvavel.Solar.DatCom.Database.DBPVSystem GetDBPVSystem()
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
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
		/// Throws as well, so no PV system can ever be attached to this node kind.
		/// </summary>
		public void SetDBPVSystem(DBPVSystem DBPVSys)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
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

		public void SetChannelDescription(DBChannelDescription desc)
		{
            Exception e = new Exception();
			throw new TreeNodeInfoException("No context for this method", e);
		}

		public string GetLink()
		{
			return (this.Link);
		}

		/// <summary>
		/// Replaces the stored link; a later GetLink returns exactly this value.
		/// </summary>
		public void SetLink(string link)
		{
			this.Link = link;
		}

		public string GetIpAddress()
		{
		    return (this.IpAddress);
		}

		/// <summary>
		/// Replaces the stored address text without checking that it is a valid address.
		/// </summary>
		public void SetIpAddress(string ipAddress)
		{
			this.IpAddress = ipAddress;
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
		/// Returns the value SetParentId stored last through Parent_id, or 0 if it was never set.
		/// </summary>
		public int GetParentId()
		{
			return (this.Parent_id);
		}

		public void SetParentId(int parent)
		{
			this.Parent_id = parent;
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
