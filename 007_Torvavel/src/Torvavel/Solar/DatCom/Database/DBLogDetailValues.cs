/*
 * Models one detail log row whose identity is a composite key of channel ID and log date. The
 * row's duration, interval, value, status, validity status, file position, owning PV system and
 * XML channel ID are plain properties. DBLogDetailValuesID supplies key equality and hashing, and
 * DBLogDetailValues exposes that key through getID for the IDBLogEntry interface.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Objektbeschreibung von DBLogDetailValues.
	/// </summary>
	[Serializable()]
	public class DBLogDetailValuesID
	{
		/// <summary>
		/// The Guid is new for each instance.
		/// </summary>
		private Guid m_ObjectId = Guid.NewGuid();
		private Int32 m_ChannelID;
		private DateTime m_LogDate;

		/// <summary>
		/// Die eindeutige ID des Channels.
		/// </summary>
		public Int32 ChannelID {
			get { return m_ChannelID; }
			set { m_ChannelID = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public DateTime LogDate {
			get { return m_LogDate; }
			set { m_LogDate = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj) {
			if (obj == null) return false;
			DBLogDetailValuesID objDBLogDetailValuesID = obj as DBLogDetailValuesID;
			if (objDBLogDetailValuesID == null) return false;
			// Two keys are equal when both channel ID and log date match. The per-instance Guid
			// takes no part, so keys built separately for the same channel and date compare equal.
			return this.m_ChannelID == objDBLogDetailValuesID.m_ChannelID
					&& this.m_LogDate == objDBLogDetailValuesID.m_LogDate;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode() {
			// The hash combines the same two fields that Equals compares, so keys that are equal
			// under Equals always give the same hash.
			return m_ChannelID.GetHashCode() ^ m_LogDate.GetHashCode();
		}
	}

	/// <summary>
	/// 
	/// </summary>
	[Serializable()]
	public class DBLogDetailValues : DomainObject<DBLogDetailValuesID>, IDBLogEntry
	{
		private int m_LogDuration;
		private int m_LogInterval;
		private double m_Value;
		private string m_Status;
		private DateTime m_InsertDate;
		private int m_ValidyStatus;
		private string m_LogFilePosition;
		private DBPVSystem m_PVSystem;
		private int m_XMLChannelID;
		

		/// <summary>
		/// 
		/// </summary>
		public int LogDuration {
			get { return m_LogDuration; }
			set { m_LogDuration = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public int LogInterval {
			get { return m_LogInterval; }
			set { m_LogInterval = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public double Value {
			get { return m_Value; }
			set { m_Value = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public string Status {
			get { return m_Status; }
			set { m_Status = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public DateTime InsertDate {
			get { return m_InsertDate; }
			set { m_InsertDate = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public int ValidyStatus {
			get { return m_ValidyStatus; }
			set { m_ValidyStatus = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public string LogFilePosition {
			get { return m_LogFilePosition; }
			set { m_LogFilePosition = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public DBPVSystem PVSystem {
			get { return m_PVSystem; }
			set { m_PVSystem = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public int XMLChannelID {
			get { return m_XMLChannelID; }
			set { m_XMLChannelID = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj) {
			if (obj == null) return false;
			DBLogDetailValues objDBLogDetailValues = obj as DBLogDetailValues;
			if (objDBLogDetailValues == null) return false;
			// Equality here compares the measured content (value, duration, status and validity
			// status) and not the key, so rows for different channels or dates with the same
			// reading compare equal. Interval, insert date, file position, PV system and XML
			// channel ID are ignored.
			return this.Value == objDBLogDetailValues.Value
					&& this.LogDuration == objDBLogDetailValues.LogDuration
					&& this.Status == objDBLogDetailValues.Status
					&& this.ValidyStatus == objDBLogDetailValues.ValidyStatus;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode() {
			// The hash comes from the composite key, not from the fields that Equals compares.
			return this.ID.GetHashCode();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public object getID() {
			// Returns the composite key boxed as object, for callers that go through IDBLogEntry.
			return this.ID;
		}
	}
}
