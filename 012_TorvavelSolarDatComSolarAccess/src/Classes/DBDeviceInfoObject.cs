/*
 * Holds the tree-view data for a single device node: display text, colour style, bold flag, id and
 * parent id, the DBDevice, and one channel id with its description. Values are stored through the
 * Set methods and read back through the matching ITreeInfoObject Get methods. Members that have no
 * meaning for a device node throw TreeNodeInfoException instead. These are link, IP address,
 * channel lists, Ln node info, the PV system setter and the sub-node type. The PV system and the
 * Ln node and device types come from the stored DBDevice, so SetDBDevice must be called before
 * those getters.
 */
using System;

using LidorSystems.IntegralUI.Lists.Style;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.SolarAccess.Exceptions;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;
using System.Collections;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    /// <summary>
    /// Fields are stored with no validation, so each getter returns whatever the last setter
    /// stored. A field that was never set returns its default: null, 0 or false.
    /// </summary>
    public class DBDeviceInfoObject : ITreeInfoObject
    {
        string m_nodeText;
        ListItemColorStyle m_colorStyle;
        DBDevice m_dbDevice;
        /// <summary>
        /// The channel id and the channel description are set separately, and nothing here keeps
        /// the two consistent with each other.
        /// </summary>
        DBChannelDescription m_channelDesc;

        int m_id;
        bool m_bold;

        /// <summary>
        /// Id and parent id place this node in the tree; both read 0 until they are set.
        /// </summary>
        int m_parentId;
        int m_channelID;

        public DBDeviceInfoObject()
        {
            Bold = false;
        }
        public bool Bold
        {
            get { return m_bold; }
            set { m_bold = value; }
        }

        internal int ParentId
        {
            get { return m_parentId; }
            set { m_parentId = value; }
        }
        internal int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        internal DBChannelDescription ChannelDesc
        {
            get { return m_channelDesc; }
            set { m_channelDesc = value; }
        }
        internal int ChannelID
        {
            get { return m_channelID; }
            set { m_channelID = value; }
        }
        internal DBDevice DbDevice
        {
            get { return m_dbDevice; }
            set { m_dbDevice = value; }
        }
        internal string NodeText
        {
            get { return m_nodeText; }
            set { m_nodeText = value; }
        }
        internal ListItemColorStyle ColorStyle
        {
            get { return m_colorStyle; }
            set { m_colorStyle = value; }
        }


        /// <summary>
        /// Reads DbDevice.NodeType, converts it with GeneralMethod.BaseToDecimal and casts the
        /// result to byte. The converted value must therefore lie in 0..255 to come through intact.
        /// Throws NullReferenceException if SetDBDevice has not stored a device.
        /// </summary>
        public byte GetLnNodeType()
        {
            return (byte)GeneralMethod.BaseToDecimal(DbDevice.NodeType);
        }

        /// <summary>
        /// Uses the same conversion and byte cast as GetLnNodeType, applied to DbDevice.DeviceType,
        /// and has the same need for a stored device.
        /// </summary>
        public byte GetLnDeviceType()
        {
            return (byte)GeneralMethod.BaseToDecimal(DbDevice.DeviceType);
        }

        /// <summary>
        /// A device node has no sub-node, so this throws TreeNodeInfoException wrapping a fresh,
        /// empty Exception. Callers must know the node kind before calling.
        /// </summary>
        public byte GetLnSubNodeType()
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle GetTreeViewItemColorStyle()
        {
            return ColorStyle;
        }

        public string GetTreeViewItemNodeText()
        {
            return NodeText;
        }

        /// <summary>
        /// Delegates to the stored device's PVSystem, so SetDBDevice must have run first.
        /// SetDBPVSystem throws on this class, which leaves the device as the only source of the PV
        /// system.
        /// </summary>
        public DBPVSystem GetDBPVSystem()
        {
            return DbDevice.PVSystem;
        }

        public DBDevice GetDBDevice()
        {
            return DbDevice;
        }

        public int GetChannelID()
        {
            return ChannelID;
        }
        public DBChannelDescription GetChannelDescription()
        {
            return ChannelDesc;
        }

        /// <summary>
        /// Stores only the id; the matching description is set through SetChannelDescription.
        /// </summary>
        public void SetChannelID(int channelID)
        {
            ChannelID = channelID;
        }

        public void SetLnSubNodeInfo(LnNodeInfo lnSubNodeInfo)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public void SetDBDevice(DBDevice dbDevice)
        {
            DbDevice = dbDevice;
        }

        /// <summary>
        /// Throws TreeNodeInfoException, because on a device node the PV system is reachable only
        /// through the stored DBDevice.
        /// </summary>
        public void SetDBPVSystem(DBPVSystem DBPVSys)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public void SetLnNodeInfo(LnNodeInfo lnNodeInfo)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public void SetTreeViewItemColorStyle(LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle colorStyle)
        {
            ColorStyle = colorStyle;
        }

        public void SetTreeViewItemNodeText(string nodeText)
        {
            NodeText = nodeText;
        }

        public void SetChannelDescription(DBChannelDescription desc)
        {
            ChannelDesc = desc;
        }

        /// <summary>
        /// The link and IP address accessors both throw TreeNodeInfoException for device nodes.
        /// </summary>
        public string GetLink()
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public void SetLink(string link)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public string GetIpAddress()
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public void SetIpAddress(string ipAddress)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }


        /// <summary>
        /// All three SetChannelList overloads and GetChannelList throw here. A device node carries
        /// one channel through ChannelID and ChannelDesc rather than a list.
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

        public int GetParentId()
        {
            return ParentId;
        }

        public void SetParentId(int parent)
        {
            ParentId = parent;
        }

        public int GetId()
        {
            return Id;
        }

        public void SetId(int id)
        {
            Id = id;
        }

        public bool GetBold()
        {
            return Bold;
        }

        public void SetBold(bool bold)
        {
            Bold = bold;
        }

        /// <summary>
        /// Device nodes hold no Ln node info list, so both list accessors throw
        /// TreeNodeInfoException.
        /// </summary>
        public List<LnNodeInfo> GetLnNodeInfoList()
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public void SetLnNodeInfoList(ArrayList infoList)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }
    }
}
