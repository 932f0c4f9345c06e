/*
 * Adds an end time, LogEnd, to the inherited day-values query; it stays DateTime.MinValue until
 * set.
 */
using System;

namespace Torvavel.Solar.DatCom.ChartBL
{
    public class DBQueryDayValuesID : Database.DBLogDayValuesID
    {
        private DateTime m_logEnd;
        public DateTime LogEnd
        {
            get
            {
                return m_logEnd;
            }
            set
            {
                m_logEnd = value;
            }
        }
    }
}
