/*
 * Persists the minimum and maximum logged for a channel under an integer ID, rounding both values
 * to four decimal places as they are set, so 3.141592 is stored as 3.1416.
 */
using System;

using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Mapping Class to represent a table with all order and formatting columns.
	/// </summary>
	[Serializable]
	public class DBLogMinMaxValues : DomainObject<int>, IDBLogEntry
	{
		private double m_MinValue;
		private double m_MaxValue;
		private int m_ChannelID;

		#region Properties
		public int ChannelID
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

		public double MinValue
		{
			get
			{
				return m_MinValue;
			}
			set
			{
				m_MinValue = Math.Round(value, 4);
			}
		}

		public double MaxValue
		{
			get
			{
				return m_MaxValue;
			}
			set
			{
				m_MaxValue = Math.Round(value, 4);
			}
		}
		#endregion


		#region IDBLogEntry Members

		public object getID()
		{
			return this.ID;
		}

		/// <summary>
		/// Hashes only the ID, the same value getID returns boxed.
		/// </summary>
		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}
		#endregion
	}
}
