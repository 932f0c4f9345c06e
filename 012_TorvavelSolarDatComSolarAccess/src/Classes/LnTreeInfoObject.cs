/*
 * Keeps the display data for a tree node described by LnNodeInfo values: node text, colour style,
 * bold flag, ids and PV system, plus a main LnNodeInfo, a sub-node LnNodeInfo and a list of
 * LnNodeInfo. The type getters read straight through the stored infos. So SetLnNodeInfo must run
 * before GetLnNodeType or GetLnDeviceType, and SetLnSubNodeInfo before the sub-node getters, or
 * those calls end in a NullReferenceException. Device, channel, link and IP address members throw
 * TreeNodeInfoException, since this node kind stores none of that data.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using Lst = LidorSystems.IntegralUI.Lists;
using Gui = LidorSystems.IntegralUI.Lists.Style;
using System.Collections;
using Torvavel.Solar.DatCom.SolarAccess.Exceptions;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	public class LnTreeInfoObject : ITreeInfoObject
	{

		private DBPVSystem m_DBpvsystem;

		private string m_nodeText;

		/// <summary>
		/// Main node info; GetLnNodeType and GetLnDeviceType read its NodeType and DeviceType. It
		/// is null until SetLnNodeInfo is called.
		/// </summary>
		private LnNodeInfo m_nodeInfo;

		private LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle m_colorStyle;

		/// <summary>
		/// Second node info, kept apart from m_nodeInfo so the object can report a second pair of
		/// node and device types. It is null until SetLnSubNodeInfo is called.
		/// </summary>
		private LnNodeInfo m_subNodeInfo;

		private int m_id;

		private bool m_bold;

		/// <summary>
		/// Stays null until SetLnNodeInfoList builds it, so GetLnNodeInfoList returns null before
		/// that call.
		/// </summary>
		private List<LnNodeInfo> m_nodeInfoList;

		private int m_parentId;

		internal int ParentId
		{
			get
			{
				return (this.m_parentId);
			}
			set
			{
				this.m_parentId = value;
			}
		}

		internal List<LnNodeInfo> NodeInfoList
		{
			get
			{
				return (this.m_nodeInfoList);
			}
			set
			{
				this.m_nodeInfoList = value;
			}
		}

		/// <summary>
		/// Sets Bold to false explicitly, so a new node reports non-bold until SetBold(true) is
		/// called.
		/// </summary>
		public LnTreeInfoObject()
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

		internal DBPVSystem DBpvsystem
		{
			get
			{
				return this.m_DBpvsystem;
			}
			set
			{
				this.m_DBpvsystem = value;
			}
		}

		internal LnNodeInfo SubNodeInfo
		{
			get
			{
				return (this.m_subNodeInfo);
			}
			set
			{
				this.m_subNodeInfo = value;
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
				return (this.m_colorStyle);
			}
			set
			{
				this.m_colorStyle = value;
			}
		}

		internal LnNodeInfo NodeInfo
		{
			get
			{
				return (this.m_nodeInfo);
			}
			set
			{
				this.m_nodeInfo = value;
			}
		}

		/// <summary>
		/// Returns the stored list itself, not a copy, so items the caller adds or removes are seen
		/// by every later caller.
		/// </summary>
		public List<LnNodeInfo> GetLnNodeInfoList()
		{
			return (this.NodeInfoList);
		}

		/// <summary>
		/// Replaces any earlier list rather than appending to it. For example, an ArrayList holding
		/// three LnNodeInfo items gives a new list of capacity 3 holding the same three items in
		/// the same order. A null argument throws at Count before the field changes. An element
		/// that is not an LnNodeInfo makes the foreach cast throw InvalidCastException after the
		/// field has already been replaced, leaving a partly filled list.
		/// </summary>
		public void SetLnNodeInfoList(ArrayList nodeInfoList)
		{
			// Sizing the list to Count up front means it never has to grow while the loop adds the
			// items.
			this.NodeInfoList = new List<LnNodeInfo>(nodeInfoList.Count);

			foreach (LnNodeInfo node in nodeInfoList)
			{
				this.NodeInfoList.Add(node);
			}
		}

		/// <summary>
		/// Reads NodeType from the main info; this throws NullReferenceException if SetLnNodeInfo
		/// was never called or was given null.
		/// </summary>
		public byte GetLnNodeType()
		{
			return (this.NodeInfo.NodeType);
		}

		public byte GetLnDeviceType()
		{
			return (this.NodeInfo.DeviceType);
		}

		/// <summary>
		/// Reads from the sub-node info, not the main one; this throws NullReferenceException until
		/// SetLnSubNodeInfo stores a non-null value.
		/// </summary>
		public byte GetLnSubNodeType()
		{
			return (this.SubNodeInfo.NodeType);
		}

		public byte GetLnSubDeviceType()
		{
			return (this.SubNodeInfo.DeviceType);
		}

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
			return (this.DBpvsystem);
		}

		/// <summary>
		/// Throws TreeNodeInfoException with "No context for this method" and a new empty Exception
		/// as its inner exception. The members below with the same body act alike and store
		/// nothing.
		/// </summary>
		public Torvavel.Solar.DatCom.Database.DBDevice GetDBDevice()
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

		/// <summary>
		/// SetChannelID
		/// </summary>
		/// <exception cref="System.Exception" />
		public void SetChannelID(int channelID)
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
		/// Stores the reference as given, with null accepted; GetDBPVSystem returns it unchanged.
		/// </summary>
		public void SetDBPVSystem(DBPVSystem DBPVSys)
		{
			this.DBpvsystem = DBPVSys;
		}

		/// <summary>
		/// Stores the reference, so later changes to that LnNodeInfo object show up in
		/// GetLnNodeType and GetLnDeviceType.
		/// </summary>
		public void SetLnNodeInfo(LnNodeInfo lnNodeInfo)
		{
			this.NodeInfo = lnNodeInfo;
		}

		public void SetLnSubNodeInfo(LnNodeInfo lnSubNodeInfo)
		{
			SubNodeInfo = lnSubNodeInfo;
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
		/// Returns the value SetParentId stored last, or 0 if it was never set.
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
