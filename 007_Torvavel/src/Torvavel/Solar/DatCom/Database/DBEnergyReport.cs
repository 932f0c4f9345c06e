/*
 * Holds one record of a sent energy report mail: the PV system it was sent for, when it was sent,
 * and the start and end of the period it covered, each kept in a plain field behind a get/set
 * property.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Class for saving the informations of a mail that was send for energy report 
    /// </summary>
    public class DBEnergyReport : DomainObject<int>
    {
        private DBPVSystem m_PVSystem;
        private DateTime m_SendDate;
        /// <summary>
        /// No check keeps ReportStart before ReportEnd, so callers must set both consistently.
        /// </summary>
        private DateTime m_ReportStart;
        private DateTime m_ReportEnd;

        public DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }

        public DateTime SendDate
        {
            get { return m_SendDate; }
            set { m_SendDate = value; }
        }

        public DateTime ReportStart
        {
            get { return m_ReportStart; }
            set { m_ReportStart = value; }
        }

        public DateTime ReportEnd
        {
            get { return m_ReportEnd; }
            set { m_ReportEnd = value; }
        }
    }
}
