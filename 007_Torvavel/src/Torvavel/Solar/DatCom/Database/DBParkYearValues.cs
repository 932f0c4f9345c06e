using System;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Yearly sum of a whole park for one log date.
    /// </summary>
    [Serializable]
    public class DBParkYearValues : ParkValues
    {
        private double m_SumValue;
        private DateTime m_LogDate;

        public DateTime LogDate
        {
            get { return m_LogDate; }
            set { m_LogDate = value; }
        }

        /// <summary>
        /// Gets or sets the sum value.
        /// </summary>
        /// <value>The sum value.</value>
        public double SumValue
        {
            get { return m_SumValue; }
            // Rounded to 4 decimals, like the DBLogYearValues values.
            set { m_SumValue = Math.Round(value, 4); }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DBParkYearValues"/> class.
        /// </summary>
        /// <param name="logDate">The log date.</param>
        /// <param name="sumValue">The sum value.</param>
        public DBParkYearValues(DateTime logDate, double sumValue)
        {
            this.LogDate = logDate;
            // Goes through the property, so the sum passed in is rounded to 4 decimals.
            this.SumValue = sumValue;
        }
    }
}
