using System;

using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Mapping Class to represent a table with all order and formatting columns.
	/// </summary>
	[Serializable]
	public class DBParkMonthValues : ParkValues
	{
		private double m_SumValue;
		private DateTime m_LogDate;

		#region Properties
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

		public double SumValue
		{
			get
			{
				return m_SumValue;
			}
			set
			{
				m_SumValue = Math.Round(value, 4);
			}
		}

		#endregion

		#region Constructor(s)
		/// <summary>
		/// SumValue goes through its rounding setter, so the constructor stores the sum rounded to
		/// four decimals.
		/// </summary>
		public DBParkMonthValues(DateTime logDate, double sumValue)
		{
			this.LogDate = logDate;
			this.SumValue = sumValue;
		}
		#endregion
	}
}
