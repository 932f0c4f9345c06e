/*
 * Serializable entity with an int key that holds one summed value logged at a given time for one
 * PV system.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
    [Serializable]
    public class DBThreeDaysDetail : DomainObject<int>
    {
        private DateTime m_LogDate;
        private double m_SumValue;
        private DBPVSystem m_PVSystem;

        public DateTime LogDate
        {
            get { return m_LogDate; }
            set { m_LogDate = value; }
        }

        public double SumValue
        {
            get { return m_SumValue; }
            // Stored exactly as given, without the four-digit rounding DBParkYearValues applies.
            set { m_SumValue = value; }
        }

        public DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }
    }
}
