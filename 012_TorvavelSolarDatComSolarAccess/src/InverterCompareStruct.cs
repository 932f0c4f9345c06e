using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// One bar of the inverter comparison (frmInverterCompare): an inverter's present AC power
    /// and that power as a percentage of its peak power.
    /// </summary>
    public class InverterCompareStruct
    {
        private Device m_xmlDevice;
        private double m_acutalPac;
        private byte m_nodeType;
        private double m_percentage;
        private DataUnit m_unit;
        private double m_kwPeak;

        /// <param name="xmlDevice">the inverter's entry in Devices.xml</param>
        /// <param name="acutalPac">present AC power, in unit</param>
        /// <param name="nodeType">LocalNet node type (96.. for inverters), or the inverter number</param>
        /// <param name="percentage">acutalPac of kwPeak in percent</param>
        /// <param name="unit">unit of acutalPac</param>
        /// <param name="kwPeak">the peak power the percentage refers to (W)</param>
        public InverterCompareStruct(Device xmlDevice, double acutalPac, byte nodeType, double percentage, DataUnit unit, double kwPeak)
        {
            m_xmlDevice = xmlDevice;
            m_acutalPac = acutalPac;
            m_nodeType = nodeType;
            m_percentage = percentage;
            m_unit = unit;
            m_kwPeak = kwPeak;
        }

        public Device XMLDevice
        {
            get { return m_xmlDevice; }
        }

        public double AcutalPac
        {
            get { return m_acutalPac; }
        }

        public byte NodeType
        {
            get { return m_nodeType; }
        }

        public double percentage
        {
            get { return m_percentage; }
        }

        public DataUnit Unit
        {
            get { return m_unit; }
        }

        public double KWPeak
        {
            get { return m_kwPeak; }
        }
    }
}
