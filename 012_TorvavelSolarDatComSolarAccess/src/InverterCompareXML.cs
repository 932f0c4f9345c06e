using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using log4net;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// The present power of every inverter as the datalogger with web server reports it in
    /// /tmp/comparedata.xml:
    /// <code>
    /// &lt;comparedata&gt;
    ///   &lt;inverter nodetype="96" devicetype="208" unitid="2" factorid="4"&gt;2512.5&lt;/inverter&gt;
    ///   ...
    /// &lt;/comparedata&gt;
    /// </code>
    /// The value uses a decimal point. The percentage is left 0: the form computes it from the
    /// peak power it chooses. An inverter whose device type Devices.xml does not know, or whose
    /// entry cannot be read, is left out.
    /// </summary>
    public class InverterCompareXML
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly List<InverterCompareStruct> m_inverterCompareStructs = new List<InverterCompareStruct>();

        public InverterCompareXML(XmlDocument xmlDoc)
        {
            ResourceXML.InitializeResources();
            DeviceFactory deviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
            DataUnitFactory unitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));

            foreach (XmlNode inv in xmlDoc.SelectNodes("comparedata/inverter"))
            {
                try
                {
                    byte nodeType = Convert.ToByte(inv.Attributes["nodetype"].Value);
                    byte deviceType = Convert.ToByte(inv.Attributes["devicetype"].Value);
                    Device device = deviceFactory.getDevice(nodeType, deviceType);
                    DataUnit unit = unitFactory.getDataUnit(inv.Attributes["unitid"].Value, inv.Attributes["factorid"].Value);
                    double pac = Double.Parse(inv.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture);
                    m_inverterCompareStructs.Add(new InverterCompareStruct(device, pac, nodeType, 0, unit, device.PowerOutput));
                }
                catch (Exception ex)
                {
                    log.Error("Inverter entry of comparedata.xml skipped: " + inv.OuterXml + " " + ex.Message, ex);
                }
            }
        }

        public List<InverterCompareStruct> InverterCompareStructs
        {
            get { return m_inverterCompareStructs; }
        }
    }
}
