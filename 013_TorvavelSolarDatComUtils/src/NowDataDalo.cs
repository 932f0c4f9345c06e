/*
 * Holds a snapshot of plant output: current power, daily and total energy and daily and total CO2,
 * each with its unit text, plus a per-device inverter breakdown. It is filled either directly from
 * values or from a systemdata document; the parsing constructor reads the inverter device list
 * first, then the five numbers under systemdata/current, then each number's unit attribute. A
 * static node field serves as the cursor for every lookup, so it is shared across all instances
 * and ends on the TOTAL_CO2 node after parsing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Reflection;
using log4net;

namespace Torvavel.Solar.DatCom.Utils
{
    [Serializable]
    public class NowDataDalo
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static working node for the parsing constructor; every instance shares it and it keeps
        /// whatever node the latest parse left.
        /// </summary>
        private static XmlNode m_xmlnode;
        private Double m_pac;
        private string m_unitPac;
        private Double m_dayEnergy;
        private string m_unitDayEnergy;
        private Double m_totalEnergy;
        private string m_unitTotalEnergy;
        private Double m_dayCO2;
        private string m_unitDayCO2;
        private Double m_totalCO2;
        private string m_unitTotalCO2;
        /// <summary>
        /// Sum of the counts over all device entries; starts at 0 so the parsing constructor can
        /// add to it.
        /// </summary>
        private int m_noOfInverters = 0;
        /// <summary>
        /// One entry per inverters/device element; left null by the value constructor.
        /// </summary>
        private List<NowDataDaloStruct> m_nowDataDaloStructs;

        public int NoOfInverters
        {
            get { return m_noOfInverters; }
            set { m_noOfInverters = value; }
        }

        public List<NowDataDaloStruct> NowDataDaloStructs
        {
            get { return m_nowDataDaloStructs; }
            set { m_nowDataDaloStructs = value; }
        }

        public static XmlNode Xmlnode
        {
            get { return m_xmlnode; }
            set { m_xmlnode = value; }
        }

        public Double Pac
        {
            get { return m_pac; }
            set { m_pac = value; }
        }

        public string UnitPac
        {
            get { return m_unitPac; }
            set { m_unitPac = value; }
        }

        public Double DayEnergy
        {
            get { return m_dayEnergy; }
            set { m_dayEnergy = value; }
        }

        public string UnitDayEnergy
        {
            get { return m_unitDayEnergy; }
            set { m_unitDayEnergy = value; }
        }

        public Double TotalEnergy
        {
            get { return m_totalEnergy; }
            set { m_totalEnergy = value; }
        }

        public string UnitTotalEnergy
        {
            get { return m_unitTotalEnergy; }
            set { m_unitTotalEnergy = value; }
        }

        public Double DayCO2
        {
            get { return m_dayCO2; }
            set { m_dayCO2 = value; }
        }

        public string UnitDayCO2
        {
            get { return m_unitDayCO2; }
            set { m_unitDayCO2 = value; }
        }

        public Double TotalCO2
        {
            get { return m_totalCO2; }
            set { m_totalCO2 = value; }
        }

        public string UnitTotalCO2
        {
            get { return m_unitTotalCO2; }
            set { m_unitTotalCO2 = value; }
        }

        /// <summary>
        /// Parameters share the field names, hence the this. prefix; the device list stays null and
        /// the inverter count 0.
        /// </summary>
        public NowDataDalo(double m_pac, string m_unitPac, double m_dayEnergy, string m_unitDayEnergy, double m_totalEnergy, string m_unitTotalEnergy, double m_dayCO2, string m_unitDayCO2, double m_totalCO2, string m_unitTotalCO2)
        {
            this.m_pac = m_pac;
            this.m_unitPac = m_unitPac;
            this.m_dayEnergy = m_dayEnergy;
            this.m_unitDayEnergy = m_unitDayEnergy;
            this.m_totalEnergy = m_totalEnergy;
            this.m_unitTotalEnergy = m_unitTotalEnergy;
            this.m_dayCO2 = m_dayCO2;
            this.m_unitDayCO2 = m_unitDayCO2;
            this.m_totalCO2 = m_totalCO2;
            this.m_unitTotalCO2 = m_unitTotalCO2;
        }
        public NowDataDalo(XmlDocument xmlDoc)
        {
            // Created before parsing so the loop can append; an empty list means the document
            // named no devices.
            NowDataDaloStructs = new List<NowDataDaloStruct>();
            XmlNodeList XmlNodeInvDevice;
            try
            {
                // An absent path gives an empty list rather than an exception, so this catch fires
                // only when the lookup itself fails, for instance on a null document.
                XmlNodeInvDevice = xmlDoc.SelectNodes("systemdata/devices/inverters/device");
            }
            catch (Exception ex)
            {
                log.Error("No devices in the XMLDoc" + ex.Message, ex);
                throw;
            }

            foreach (XmlNode invDevice in XmlNodeInvDevice)
            {
                // The id attribute is read as a decimal byte, so values above 255 overflow, and
                // the element text is the count; e.g. id=1 with 2 and id=2 with 3 give two entries
                // and NoOfInverters 5. Failures in this loop are not logged.
                this.NowDataDaloStructs.Add(new NowDataDaloStruct(Convert.ToByte(invDevice.Attributes["id"].Value),
                    Convert.ToInt32(invDevice.InnerText)));
                this.NoOfInverters += System.Convert.ToInt32(invDevice.InnerText);
            }


            try
            {
                // SelectSingleNode returns null for a missing path, so a missing current section
                // surfaces at the first value read below, not here.
                Xmlnode = xmlDoc.SelectSingleNode("systemdata/current");
            }
            catch (Exception ex)
            {
                log.Error("No current in the XMLDoc" + ex.Message, ex);
                throw;
            }
            // A new NumberFormatInfo uses invariant-style symbols, so "." is the decimal separator
            // whatever the thread culture; with NumberStyles.Float "1.5E3" parses to 1500, while
            // "1,5" or thousands separators throw.
            NumberFormatInfo provider = new NumberFormatInfo();

            try
            {
                // A missing element gives a null node and a NullReferenceException, which is
                // logged and rethrown like a bad number.
                Pac = Double.Parse(Xmlnode.SelectSingleNode("PAC").InnerText, NumberStyles.Float, provider);
            }
            catch (Exception ex)
            {
                // Pac is not yet assigned when this runs, so the logged value is the prior one, 0
                // for a new object; the same holds for the four values below.
                log.Error("Error in Parsing variable PAC = " + Pac + " " + ex.Message, ex);
                throw;
            }

            try
            {
                DayEnergy = Double.Parse(Xmlnode.SelectSingleNode("DAY_ENERGY").InnerText, NumberStyles.Float, provider);
            }
            catch (Exception ex)
            {
                log.Error("Error in Parsing variable DayEnergy = " + DayEnergy + " " + ex.Message, ex);
                throw;
            }

            try
            {
                TotalEnergy = Double.Parse(Xmlnode.SelectSingleNode("TOTAL_ENERGY").InnerText, NumberStyles.Float,
                    provider);

            }
            catch (Exception ex)
            {
                log.Error("Error in Parsing variable TotalEnergy = " + TotalEnergy + " " + ex.Message, ex);
                throw;
            }

            try
            {
                DayCO2 = Double.Parse(Xmlnode.SelectSingleNode("DAY_CO2").InnerText, NumberStyles.Float, provider);
            }
            catch (Exception ex)
            {
                log.Error("Error in Parsing variable DayCO2 = " + DayCO2 + " " + ex.Message, ex);
                throw;
            }

            try
            {
                TotalCO2 = Double.Parse(Xmlnode.SelectSingleNode("TOTAL_CO2").InnerText, NumberStyles.Float, provider);
            }
            catch (Exception ex)
            {
                log.Error("Error in Parsing variable TotalCO2 = " + TotalCO2 + " " + ex.Message, ex);
                throw;
            }

            try
            {
                // Each value node was already required above, so these lookups find a node; the
                // unit is whatever unit attribute it carries.
                Xmlnode = xmlDoc.SelectSingleNode("systemdata/current/PAC");
            }
            catch (Exception ex)
            {
                log.Error("Node PAC not found" + ex.Message, ex);
                throw;
            }

            // Without a unit attribute UnitPac stays null; only an attribute named exactly unit
            // counts.
            foreach (XmlAttribute xa in Xmlnode.Attributes)
            {
                if (xa.Name.Equals("unit"))
                {
                    UnitPac = xa.Value;
                }
            }

            try
            {
                Xmlnode = xmlDoc.SelectSingleNode("systemdata/current/DAY_ENERGY");
            }
            catch (Exception ex)
            {
                log.Error("Node DAY_ENERGY not found" + ex.Message, ex);
                throw;
            }

            // Same pattern as for PAC: a missing unit attribute leaves UnitDayEnergy null.
            foreach (XmlAttribute xa in Xmlnode.Attributes)
            {
                if (xa.Name.Equals("unit"))
                {
                    UnitDayEnergy = xa.Value;
                }
            }

            try
            {
                Xmlnode = xmlDoc.SelectSingleNode("systemdata/current/TOTAL_ENERGY");
            }
            catch (Exception ex)
            {
                log.Error("Node TOTAL_ENERGY not found" + ex.Message, ex);
                throw;
            }

            foreach (XmlAttribute xa in Xmlnode.Attributes)
            {
                if (xa.Name.Equals("unit"))
                {
                    UnitTotalEnergy = xa.Value;
                }
            }

            try
            {
                Xmlnode = xmlDoc.SelectSingleNode("systemdata/current/DAY_CO2");
            }
            catch (Exception ex)
            {
                log.Error("Node DAY_CO2 not found" + ex.Message, ex);
                throw;
            }

            foreach (XmlAttribute xa in Xmlnode.Attributes)
            {
                if (xa.Name.Equals("unit"))
                {
                    UnitDayCO2 = xa.Value;
                }
            }

            try
            {
                Xmlnode = xmlDoc.SelectSingleNode("systemdata/current/TOTAL_CO2");
            }
            catch (Exception ex)
            {
                log.Error("Node TOTAL_CO2 not found" + ex.Message, ex);
                throw;
            }

            foreach (XmlAttribute xa in Xmlnode.Attributes)
            {
                if (xa.Name.Equals("unit"))
                {
                    UnitTotalCO2 = xa.Value;
                }
            }
        }
    }
}
