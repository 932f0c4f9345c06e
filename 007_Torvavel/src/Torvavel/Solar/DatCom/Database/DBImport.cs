/*
 * Holds the record of one import run, keyed by an int: the source file name, when the import
 * started and ended, the time span the logged data covers, a report text, the owning PV system and
 * its energy comparison records. GetEnergyReport searches those records one by one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
    [Serializable]
    public class DBImport : DomainObject<int>
    {
        #region Member Variables

        private string m_FileName;
        private DateTime m_ImportStartTime;
        private DateTime m_ImportEndTime;
        private DateTime m_LogRangeStartTime;
        private DateTime m_LogRangeEndTime;
        private string m_Report;
        private DBPVSystem m_PVSystem;
        /// <summary>
        /// Starts as an empty list; the setter accepts any IList, but GetEnergyReport casts every
        /// element to DBEnergyComparison during its foreach.
        /// </summary>
        private IList m_EnergyComparisons = new List<DBEnergyComparison>();

        #endregion

        #region Properties

        public DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public DateTime ImportStartTime
        {
            get { return m_ImportStartTime; }
            set { m_ImportStartTime = value; }
        }

        public DateTime ImportEndTime
        {
            get { return m_ImportEndTime; }
            set { m_ImportEndTime = value; }
        }

        public DateTime LogRangeStartTime
        {
            get { return m_LogRangeStartTime; }
            set { m_LogRangeStartTime = value; }
        }

        public DateTime LogRangeEndTime
        {
            get { return m_LogRangeEndTime; }
            set { m_LogRangeEndTime = value; }
        }

        public string Report
        {
            get { return m_Report; }
            set { m_Report = value; }
        }

        public IList EnergyComparisons
        {
            get { return m_EnergyComparisons; }
            set { m_EnergyComparisons = value; }
        }
        #endregion

        public DBEnergyComparison GetEnergyReport(DateTime currentDate, int DeviceID)
        {
            foreach (DBEnergyComparison report in m_EnergyComparisons)
            {
                // Dates must be exactly equal, time of day included, so 2010-05-01 00:00 does not
                // match 2010-05-01 12:00; the first match in list order is returned.
                if (report.Device.ID == DeviceID && report.LogDate == currentDate)
                {
                    return report;
                }
            }
            // Reached when the list is empty or no record matches both device and date.
            return null;
        }

        #region Construction and Finalization

        public DBImport()
        {

        }
        #endregion
    }
}
