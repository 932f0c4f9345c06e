using System;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Composite key for the Day Values
    /// </summary>
    [Serializable]
    public class DBLogDayValuesID
    {
        ///<summary>
        /// Object identity of this instance
        ///</summary>
        private System.Guid m_ObjectId = System.Guid.NewGuid();

        /// <summary>
        /// Attribute for the ChannelID
        /// </summary>
        private int m_ChannelID;

        /// <summary>
        /// Attribute for the LogDate
        /// </summary>
        private DateTime m_LogDate;

        /// <summary>
        /// Default constructor
        /// </summary>
        public DBLogDayValuesID() 
        {          
        }

        /// <summary>
        /// Property for the ChannelID
        /// </summary>
        public int ChannelID
        {
            get { return this.m_ChannelID; }
            set { this.m_ChannelID = value; }
        }

        /// <summary>
        /// Property for the LogDate
        /// </summary>
        public DateTime LogDate
        {
            get { return this.m_LogDate; }
            set { this.m_LogDate = value; }
        }
       
        /// <summary>
        /// Equals method for the composite key
        /// </summary>
        /// <param name="obj">Object which shall be tested for equality</param>
        public override bool Equals(object obj)
        {
            // Stop criterion - Abbruchkriterium
            if(obj == null) 
            {
                return false; 
            }
            // Cast the object to the type of this entity class, return null on fail of the conversion
            DBLogDayValuesID myDBLogDayValuesID = obj as DBLogDayValuesID;

            // The as cast yields null for any other type, so comparing with a non-key object
            // returns false rather than throwing.
            if(myDBLogDayValuesID == null) 
            {
                return false; 
            }

            // Keys are equal only when channel and log date both match. DateTime equality compares
            // ticks, so 2023-05-01 00:00 and 2023-05-01 12:00 are different keys.
            return (this.m_ChannelID == myDBLogDayValuesID.m_ChannelID) && 
                (this.m_LogDate == myDBLogDayValuesID.m_LogDate);         
        }

        /// <summary>
        /// Hashcode method for the composite key
        /// </summary>
        public override int GetHashCode()
        {
            return this.m_ChannelID.GetHashCode() ^ this.m_LogDate.GetHashCode();
        }
    }

    /// <summary>
    /// Entity Class for the Day Values
    /// </summary>
    [Serializable]
    public class DBLogDayValues : DomainObject<DBLogDayValuesID>, IDBLogEntry
    {
        /// <summary>
        /// Attribute for the SumValue
        /// </summary>
        private double m_SumValue;

        /// <summary>
        /// Attribute for the AvgValue
        /// </summary>
        private double m_AvgValue;

        /// <summary>
        /// Attribute for the MinValue
        /// </summary>
        private double m_MinValue;

        /// <summary>
        /// Attribute for the MaxValue
        /// </summary>
        private double m_MaxValue;

        /// <summary>
        /// Property for the SumValue
        /// </summary>
        public double SumValue
        {
            get { return this.m_SumValue; }
            // Every assignment stores the value rounded to 4 decimal places, e.g. 12.345678
            // becomes 12.3457. Math.Round rounds exact midpoints to even by default.
            set { this.m_SumValue = Math.Round(value,4); }
        }

        /// <summary>
        /// Property for the AvgValue
        /// </summary>
        public double AvgValue
        {
            get { return this.m_AvgValue; }
            // Rounded to 4 decimal places like SumValue.
            set { this.m_AvgValue = Math.Round(value,4); }
        }

        /// <summary>
        /// Property for the MinValue
        /// </summary>
        public double MinValue
        {
            get { return this.m_MinValue; }
            // Rounded to 4 decimal places like SumValue.
            set { this.m_MinValue = Math.Round(value,4); }
        }

        /// <summary>
        /// Property for the MaxValue
        /// </summary>
        public double MaxValue
        {
            get { return this.m_MaxValue; }
            // Rounded to 4 decimal places like SumValue.
            set { this.m_MaxValue = Math.Round(value,4); }
        }   

        public object getID()
        {
            return ID;
        }
        /// <summary>
        /// Equals method for comparing DBLogDayValues
        /// </summary>
        /// <param name="obj">Object which shall be tested for equality</param>
        /// <returns>True if this object is equal to the compared object, false if this object is not equal to the compared object</returns>
        public override bool Equals(object obj)
        {
            // Stop criterion - Abbruchkriterium
            if (obj == null)
            {
                return false;
            }
            // Cast the object to the type of this entity class, return null on fail of the conversion
            DBLogDayValues myDBLogDayValues = obj as DBLogDayValues;

            if (myDBLogDayValues == null)
            {
                return false;
            }

            // Compares only the four rounded values, not the ID. Two entries for different
            // channels or days with the same figures are equal.
            return (myDBLogDayValues.MaxValue == this.MaxValue)
                && (myDBLogDayValues.MinValue == this.MinValue)
                && (myDBLogDayValues.SumValue == this.SumValue)
                && (myDBLogDayValues.AvgValue == this.AvgValue);
        }

        /// <summary>
        /// Hashcode method for the class
        /// </summary>
        /// <returns>Hash code of the object</returns>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }

    /// <summary>
    /// Class that stores a minimum and maximum date of a log timespan
    /// </summary>
    [Serializable]
    public class MinMaxDate
    {
        /// <summary>
        /// Plain holder; nothing checks that MinDate is not after MaxDate.
        /// </summary>
        private DateTime m_MinDate;
        private DateTime m_MaxDate;

        public DateTime MinDate 
        {
            get { return this.m_MinDate; }
            set { this.m_MinDate = value; }
        }

        public DateTime MaxDate 
        {
            get { return this.m_MaxDate; }
            set { this.m_MaxDate = value; }
        }
    }

    /// <summary>
    /// Custom values used for the database
    /// </summary>
    public sealed class CustomType
    {
        /// <summary>
        /// Date that represents a database null value
        /// </summary>
        public static readonly DateTime DBNULL = new DateTime(1900, 1, 1);
    }

}
