using System;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Container fuer die Berechnung von Aggregate der Werte
    /// </summary>
     public class AggregateContainer
    {
        #region members

        private string m_UnitID = "";
        private int m_Count;
        private double m_SumValue;
        private double m_MinValue;
        private double m_MaxValue;

        #endregion

        /// <summary>
        /// Value für den Kanal hinzufügen
        /// </summary>
        /// <param name="value"></param>
        public void Add(double value, String unitID)
        {
            // A change of unit resets every aggregate, so a day whose unit switches keeps only the
            // values in the last unit. The same reset happens before the first value, since the
            // unit starts empty.
            if (!unitID.Equals(this.UnitID))
            {
                // alles Null!!
                m_Count = 0;
                m_SumValue = 0;
                m_MinValue = 0;
                m_MaxValue = 0;

            }

            m_UnitID = unitID;

            // Summe
            m_SumValue += value;

            // Minimum
            if (m_MinValue > value || m_Count == 0)
            {
                m_MinValue = value;
            }

            // Maximum
            if (m_MaxValue < value || m_Count == 0)
            {
                m_MaxValue = value;
            }

            m_Count++;
        }


        /// <summary>
        /// Minimum Wert
        /// </summary>
        public double MinValue
        {
            get { return m_MinValue; }
        }

        /// <summary>
        /// Maximum Wert
        /// </summary>
        public double MaxValue
        {
            get { return m_MaxValue; }
        }       

        /// <summary>
        /// SummenWert
        /// </summary>
        public double SumValue
        {
            get { return m_SumValue; }
        }

        /// <summary>
        /// Unit
        /// </summary>
        public String UnitID
        {
            get { return m_UnitID; }    
        }

        /// <summary>
        /// Average Wert
        /// </summary>
        public double AvgValue
        {
            // With no values added this divides by a zero count and yields NaN (0/0) in double
            // arithmetic.
            get { return (m_SumValue / m_Count); }
        }


        public override string ToString()
        {
            return string.Format ("Count:{0}, Unit:{1}, Sum:{2}, Min:{3}, Max:{4}, Avg:{5} ", m_Count, UnitID, SumValue, MinValue,MaxValue, AvgValue);
        }
    }

}
