/*
 * Describes one device type from a device catalogue: the constructor picks the DT entry with the
 * given id inside an NT range whose min and max enclose the node type, and copies its name, group,
 * power output and hex code plus the range bounds; only the bounds can be changed later.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using log4net;

namespace Torvavel.Solar.DatCom.Utils
{
    [Serializable]
    public class Device
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private String name;
        private int m_MinValue;
        private int m_MaxValue;
        private int m_powerOutput;
        private string m_group;
        private string m_DeviceType;

        public Device(byte nodeType, byte deviceType, XmlDocument _XmlDoc)
        {
            try
            {
                // Both bytes go in as decimal numbers, so min and max compare numerically; e.g.
                // node type 5 and device type 3 give Devices/NT[min <= 5 and max >= 5]/DT[@id=3],
                // and with overlapping ranges the first match in document order wins.
                string xPath = "Devices/NT[min <= " + nodeType + " and max >= " + nodeType + "]/DT[@id=" + deviceType + "]";
                XmlNode node = _XmlDoc.SelectSingleNode(xPath);
                name = node.SelectSingleNode("NAME").InnerText;
                m_MinValue = int.Parse(node.ParentNode.SelectSingleNode("min").InnerText);
                m_MaxValue = int.Parse(node.ParentNode.SelectSingleNode("max").InnerText);
                m_group = node.SelectSingleNode("group").InnerText;
                m_powerOutput = System.Convert.ToInt32(node.SelectSingleNode("PowerOutput").InnerText);
                // Drops the first two characters, e.g. 0x1A becomes 1A; a shorter text throws.
                m_DeviceType = node.SelectSingleNode("hexa").InnerText.Remove(0, 2);

            }
            catch (System.Xml.XmlException exc)
            {
                // Only XML errors are logged here; a missing entry shows up as a null node and
                // passes to the caller unlogged.
                log.Error("Reading from File " + _XmlDoc.Name +"failed" + exc.Message, exc);
                throw exc;
            }
        }

        public string Name
        {
            get { return name; }
        }

        public string Group
        {
            get { return m_group; }
        }

        public string DeviceType
        {
            get { return m_DeviceType; }
        }

        public int MinValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; }
        }

        public int MaxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; }
        }
        public int PowerOutput
        {
            get { return m_powerOutput; }
        }

    }
}
