/*
 * Holds tree-view data for a node tied to a PV system and a list of channel descriptions, along
 * with display text, colour style, bold flag, id, parent id and a single channel description. The
 * list is built by one of the SetChannelList overloads, and each call replaces the previous list.
 * GetDBDevice reads the device from the first entry of that list, so a channel list must be set
 * before that getter is used. Device-level members throw TreeNodeInfoException: the Ln node,
 * device and sub-node types, channel id, link, IP address, Ln node info and SetDBDevice.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;
using LidorSystems.IntegralUI.Lists.Style;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.SolarAccess.Exceptions;
using System.Collections;


namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    /// <summary>
    /// This ITreeInfoObject implementation gets its device indirectly, from the channel list,
    /// instead of storing a DBDevice. Its fields read null, 0 or false until they are set.
    /// </summary>
    public class DBTreeInfoObject : ITreeInfoObject
    {
        DBPVSystem m_DBpvsystem;
        string m_nodeText;
        ListItemColorStyle m_colorStyle;
        DBChannelDescription m_channelDesc;
        /// <summary>
        /// Replaced as a whole by each SetChannelList call, and null until the first such call.
        /// </summary>
        List<DBChannelDescription> m_channelList;

        int m_id;
        bool m_bold;

        int m_parentId;
        internal int ParentId
        {
            get { return m_parentId; }
            set { m_parentId = value; }
        }

        public DBTreeInfoObject()
        {
            Bold = false;
        }
        internal bool Bold
        {
            get { return m_bold; }
            set { m_bold = value; }
        }
        internal int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        internal List<DBChannelDescription> ChannelList
        {
            get { return m_channelList; }
            set { m_channelList = value; }
        }
        internal DBChannelDescription ChannelDesc
        {
            get { return m_channelDesc; }
            set { m_channelDesc = value; }
        }
        internal DBPVSystem DBpvsystem
        {
            get { return m_DBpvsystem; }
            set { m_DBpvsystem = value; }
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
        /// This node has no Ln node type of its own. It throws TreeNodeInfoException wrapping an
        /// empty Exception, as the other device-level getters below do.
        /// </summary>
        public byte GetLnNodeType()
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public byte GetLnDeviceType()
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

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

        public DBPVSystem GetDBPVSystem()
        {
            return DBpvsystem;
        }

        /// <summary>
        /// Returns the Device of the first channel description. Throws NullReferenceException if no
        /// SetChannelList call has stored a list, or if the first entry is null. Throws
        /// ArgumentOutOfRangeException if the list is empty, for example when no device passed to
        /// the list overload had the channel.
        /// </summary>
        public DBDevice GetDBDevice()
        {
            return ChannelList[0].Device;
        }

        /// <summary>
        /// Channel ids belong to device nodes, so both channel-id accessors throw here.
        /// </summary>
        public int GetChannelID()
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public DBChannelDescription GetChannelDescription()
        {
            return ChannelDesc;
        }

        public void SetChannelID(int channelID)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        public void SetLnSubNodeInfo(LnNodeInfo lnSubNodeInfo)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        /// <summary>
        /// The device cannot be set directly on this node; GetDBDevice derives it from ChannelList.
        /// </summary>
        public void SetDBDevice(DBDevice dbDevice)
        {
            Exception ex = new Exception();
            throw new TreeNodeInfoException("No context for this method", ex);
        }

        /// <summary>
        /// Unlike a device node, this type stores the PV system itself.
        /// </summary>
        public void SetDBPVSystem(DBPVSystem DBPVSys)
        {
            DBpvsystem = DBPVSys;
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
        /// Collects, in input order, each device's description for the given channel and table
        /// level, and skips devices that return null. GetChannelDescription runs twice for each
        /// kept device. For example, devices A, B and C where only B returns null give the list
        /// [A's, C's]. If any step throws, including a null devices argument, the exception is
        /// swallowed. ChannelList then keeps its previous value, because the assignment comes after
        /// the loop.
        /// </summary>
        public void SetChannelList(IList<DBDevice> devices, int channel, string tableLevel)
        {
            List<DBChannelDescription> lDesc = new List<DBChannelDescription>();
            try
            {
                foreach (DBDevice dev in devices)
                    if (dev.GetChannelDescription(channel, tableLevel) != null)
                        lDesc.Add(dev.GetChannelDescription(channel, tableLevel));

                ChannelList = lDesc;

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Builds a one-entry list from a single device. The description is added without a null
        /// check, so a device lacking the channel leaves a null first entry that GetDBDevice cannot
        /// dereference. A null dev throws to the caller, since this overload has no try block.
        /// </summary>
        public void SetChannelList(DBDevice dev, int channel, string tableLevel)
        {
            List<DBChannelDescription> lDesc = new List<DBChannelDescription>();
            lDesc.Add(dev.GetChannelDescription(channel, tableLevel));
            ChannelList = lDesc;
        }

        /// <summary>
        /// Wraps an already-resolved description in a one-entry list, replacing any earlier list.
        /// </summary>
        public void SetChannelList(DBChannelDescription channel)
        {
            List<DBChannelDescription> lDesc = new List<DBChannelDescription>();
            lDesc.Add(channel);
            ChannelList = lDesc;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes the caller makes to it show up in
        /// GetDBDevice.
        /// </summary>
        public List<DBChannelDescription> GetChannelList()
        {
            return ChannelList;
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
        /// This node type holds no Ln node info list, so both list accessors throw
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
