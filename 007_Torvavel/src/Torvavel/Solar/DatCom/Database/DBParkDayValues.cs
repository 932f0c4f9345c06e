/*
 * Serializable park value that pairs a log date with a summed value. The constructor fills both
 * through the property setters.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// 
	/// </summary>
	[Serializable()]
	public class DBParkDayValues : ParkValues
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="logDate"></param>
		/// <param name="sumValue"></param>
		public DBParkDayValues(DateTime logDate, Double sumValue)
		{
			this.LogDate = logDate;
			this.SumValue = sumValue;
		}
		
		private Double m_SumValue;
		private DateTime m_LogDate;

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
		public Double SumValue {
			get { return m_SumValue; }
			// The setter rounds to four decimals, so 12.345678 is stored as 12.3457. The
			// constructor goes through this setter too.
			set { m_SumValue = Math.Round(value,4); }
		}
	}
}
