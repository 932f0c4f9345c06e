using System;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Composite key of a year value: channel plus log date.
    /// </summary>
    [Serializable]
    public class DBLogYearValuesID
    {
        #region members
        private int m_ChannelID;
        private DateTime m_LogDate;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the channel ID.
        /// </summary>
        /// <value>The channel ID.</value>
        public int ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }

        /// <summary>
        /// Gets or sets the log date.
        /// </summary>
        /// <value>The log date.</value>
        public DateTime LogDate
        {
            get { return m_LogDate; }
            set { m_LogDate = value; }
        }
        #endregion
        #region Equals and HashCode
        /// <summary>
        /// Determines whether the specified object is equal to the current instance.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two keys are equal when both the channel and the date match.
            if (obj == null) return false;
            DBLogYearValuesID ID = obj as DBLogYearValuesID;
            if(ID == null) return false;
            return (m_ChannelID == ID.m_ChannelID && m_LogDate == ID.m_LogDate);
        }

        /// <summary>
        /// A Guid made per instance. The hash comes from ChannelID and LogDate, not from this Guid,
        /// so two keys that are equal by Equals have the same hash code.
        /// </summary>
        private Guid m_ObjectId = Guid.NewGuid();

        /// <summary>
        /// Calculating the Hashcode of the Object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return m_ChannelID.GetHashCode() ^ m_LogDate.GetHashCode();
        }
       
        #endregion
    }

    /// <summary>
    /// The yearly logged values of one channel.
    /// </summary>
    [Serializable]
    public class DBLogYearValues : DomainObject<DBLogYearValuesID>, IDBLogEntry
    {
        #region members
        /// <summary>
        /// All four values are rounded to 4 decimals when set. For example, 12.345678 is stored as
        /// 12.3457, using banker's rounding at a tie.
        /// </summary>
        private double m_SumValue;
        private double m_AvgValue;
        private double m_MinValue;
        private double m_MaxValue;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the sum value.
        /// </summary>
        /// <value>The sum value.</value>
        public double SumValue
        {
            get { return m_SumValue; }
            // Rounding happens in the setter, so values loaded by NHibernate are rounded too if it
            // maps the property.
            set { m_SumValue = Math.Round(value, 4); }
        }

        /// <summary>
        /// Gets or sets the average value.
        /// </summary>
        /// <value>The average value.</value>
        public double AvgValue
        {
            get { return m_AvgValue; }
            set { m_AvgValue = Math.Round(value, 4); }
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>The minimum value.</value>
        public double MinValue
        {
            get { return m_MinValue; }
            set { m_MinValue = Math.Round(value, 4); }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>The maximum value.</value>
        public double MaxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = Math.Round(value, 4); }
        }
        #endregion

        /// <summary>
        /// Returns the ID of the entry.
        /// </summary>
        /// <returns></returns>
        public object getID()
        {
            // Returns the composite key as object for IDBLogEntry.
            return ID;
        }

        /// <summary>
        /// Calculating the Hashcode of the Object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Delegates to the key's hash. This throws if ID is null.
            return ID.GetHashCode();
        }
    }

    /// <summary>
    /// Summary of the year values of one channel.
    /// </summary>
    public class YearValuesReport
    {
        private double m_Sum;
        private double m_Min;
        private double m_Max;
        private double m_Avg;
        private int m_Count;

        public double Sum
        {
            get { return m_Sum; }
            set { m_Sum = value; }
        }

        public double Min
        {
            get { return m_Min; }
            set { m_Min = value; }
        }

        public double Max
        {
            get { return m_Max; }
            set { m_Max = value; }
        }

        public double Avg
        {
            get { return m_Avg; }
            set { m_Avg = value; }
        }

        public int Count
        {
            get { return m_Count; }
            set { m_Count = value; }
        }
    }
}
