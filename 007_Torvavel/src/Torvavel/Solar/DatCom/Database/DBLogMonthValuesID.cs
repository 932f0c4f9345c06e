/*
 * Composite key of channel ID and log date. Equals and GetHashCode both use exactly these two
 * fields, so equal keys always hash alike.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	[Serializable]
	public class DBLogMonthValuesID
	
	{
		private Int32 m_ChannelID;
		private DateTime m_LogDate;

		public Int32 ChannelID
		{
			get
			{
				return m_ChannelID;
			}
			set
			{
				m_ChannelID = value;
			}
		}

		public DateTime LogDate
		{
			get
			{
				return m_LogDate;
			}
			set
			{
				m_LogDate = value;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			DBLogMonthValuesID iD = obj as DBLogMonthValuesID;
			if (iD == null)
			{
				return false;
			}
			return m_ChannelID == iD.m_ChannelID
				&& m_LogDate == iD.m_LogDate;
		}

		/// <summary>
		/// Not part of Equals or GetHashCode, so two keys with different Guids but the same channel
		/// and date are equal.
		/// </summary>
		private Guid m_ObjectId = Guid.NewGuid();

		public override int GetHashCode()
		{
			return m_ChannelID.GetHashCode() ^ m_LogDate.GetHashCode();
		}
	}
}
