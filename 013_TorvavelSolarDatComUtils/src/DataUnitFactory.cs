using System;
using System.Xml;
using System.Reflection;
using log4net;

namespace Torvavel.Solar.DatCom.Utils
{
    /// <summary>
    /// Hands out the DataUnits of one DataUnits XML (DataUnits/Unit[UnitID]/Factor[FactorID]).
    /// </summary>
    [Serializable]
    public class DataUnitFactory : XMLFactory
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Once created, later calls ignore their argument and return the first instance.
        /// </summary>
        private static DataUnitFactory instance;

        public DataUnitFactory(XmlDocument xml)
            : base(xml)
        { }

        public static DataUnitFactory Instance(XmlDocument xml)
        {
            if (instance == null)
            {
                instance = new DataUnitFactory(xml);
            }
            return instance;
        }

        /// <summary>
        /// The unit with the given unit and factor ids, e.g. "1" and "7" for kWh. An unknown pair
        /// throws.
        /// </summary>
        public DataUnit getDataUnit(string unitID, string factorID)
        {
            try
            {
                return new DataUnit(unitID, factorID, this.XmlDoc);
            }
            catch (Exception ex)
            {
                log.Error("Creating an insance of DataUnit failed. " + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Every unit of the file in its base factor "4", in file order. A unit without that
        /// factor gives a null entry, which the callers skip.
        /// </summary>
        public DataUnit[] getAllDataUnits()
        {
            XmlNodeList unitIds = XmlDoc.SelectNodes("DataUnits/Unit/UnitID");
            DataUnit[] units = new DataUnit[unitIds.Count];
            for (int i = 0; i < unitIds.Count; i++)
            {
                try
                {
                    units[i] = new DataUnit(unitIds[i].InnerText, "4", this.XmlDoc);
                }
                catch (Exception ex)
                {
                    log.Warn("Unit " + unitIds[i].InnerText + " has no base factor. " + ex.Message);
                    units[i] = null;
                }
            }
            return units;
        }
    }
}
