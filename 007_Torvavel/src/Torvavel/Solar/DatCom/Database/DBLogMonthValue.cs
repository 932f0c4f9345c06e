/*
 * Persists the monthly sum, average, minimum and maximum for a row keyed by DBLogMonthValuesID. It
 * also defines MonthValuesReport, a plain holder for the same aggregates plus a count.
 */
using System;

using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Summary Description for DBLogMonthValue.
	/// </summary>
	[Serializable]
	public class DBLogMonthValues : DomainObject<DBLogMonthValuesID>, IDBLogEntry
	{
		private double m_SumValue;
		private double m_AvgValue;
		private double m_MinValue;
		private double m_MaxValue;

		#region Properties

		public double SumValue
		{
			get
			{
				return m_SumValue;
			}
			set
			{
				// All four setters round to four decimals, so 12.34567 is stored and read back as
				// 12.3457.
				m_SumValue = Math.Round(value, 4);
			}
		}

		public double AvgValue
		{
			get
			{
				return m_AvgValue;
			}
			set
			{
				m_AvgValue = Math.Round(value, 4);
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

		#endregion

		/// <summary>
		/// Delegates to the composite key, whose hash combines channel and log date, so two rows
		/// with equal keys hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return this.ID.GetHashCode();
		}
	}

	/// <summary>
	/// Unlike DBLogMonthValues, this holder stores values unrounded and has no key.
	/// </summary>
	public class MonthValuesReport
	{
		private double m_Sum;
		private double m_Min;
		private double m_Max;
		private double m_Avg;
		private int m_Count;

		public double Sum
		{
			get
			{
				return m_Sum;
			}
			set
			{
				m_Sum = value;
			}
		}

		public double Min
		{
			get
			{
				return m_Min;
			}
			set
			{
				m_Min = value;
			}
		}

		public double Max
		{
			get
			{
				return m_Max;
			}
			set
			{
				m_Max = value;
			}
		}

		public double Avg
		{
			get
			{
				return m_Avg;
			}
			set
			{
				m_Avg = value;
			}
		}

		public int Count
		{
			get
			{
				return m_Count;
			}
			set
			{
				m_Count = value;
			}
		}
	}
}
