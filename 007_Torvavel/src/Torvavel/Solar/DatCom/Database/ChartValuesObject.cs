/*
 * Holds one chart data point and records in ObjectType which of four constructors built it. Sum
 * points carry min, max and average. Park and ThreeDaysPark points carry a PV system ID. Detail
 * points carry status, interval and duration. Fields a constructor does not set keep their
 * defaults, so check ObjectType before trusting a field that only some kinds fill in.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	[Serializable]
	public class ChartValuesObject
	{
		private ChartValuesObjectType m_ObjectType;
		private int m_ChannelID;
		private DateTime m_LogDate;
		private double m_YValue;
		private double m_Max;
		private double m_Min;
		private double m_Avg;

		#region Properties
		public ChartValuesObjectType ObjectType
		{
			get
			{
				return m_ObjectType;
			}
			set
			{
				m_ObjectType = value;
			}
		}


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

		/// <summary>
		/// Stays empty unless the Detail constructor sets it.
		/// </summary>
		private string m_Status = "";
		public string Status
		{
			get
			{
				return m_Status;
			}
			set
			{
				m_Status = value;
			}
		}

		/// <summary>
		/// -1 marks an interval that was not supplied; only the Detail constructor overwrites it,
		/// and Duration follows the same rule.
		/// </summary>
		private int m_Interval = -1;
		public int Interval
		{
			get
			{
				return m_Interval;
			}
			set
			{
				m_Interval = value;
			}
		}

		private int m_Duration = -1;
		public int Duration
		{
			get
			{
				return m_Duration;
			}
			set
			{
				m_Duration = value;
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

		public double YValue
		{
			get
			{
				return m_YValue;
			}
			set
			{
				m_YValue = value;
			}
		}
		
		public double MinValue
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
		public double MaxValue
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
		public double AvgValue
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

		/// <summary>
		/// Stays -1 for Sum and Detail points, since only the Park and ThreeDaysPark constructors
		/// assign it.
		/// </summary>
		private int m_PVSystemID = -1;

		public int PVSystemID
		{
			get
			{
				return m_PVSystemID;
			}
			set
			{
				m_PVSystemID = value;
			}
		}
		#endregion

		#region Constructors
		public ChartValuesObject(int channelID, DateTime logDate, double yValue, double minValue, double maxValue, double avgValue)
		{
			this.ObjectType = ChartValuesObjectType.Sum;
			this.ChannelID = channelID;
			this.LogDate = logDate;
			this.YValue = yValue;
			this.MinValue = minValue;
			this.MaxValue = maxValue;
			this.AvgValue = avgValue;
		}

		public ChartValuesObject(int pvsystemID, int channelID, DateTime logDate, double yValue)
		{
			this.PVSystemID = pvsystemID;
			this.ObjectType = ChartValuesObjectType.Park;
			this.ChannelID = channelID;
			this.LogDate = logDate;
			this.YValue = yValue;
		}

		public ChartValuesObject(int pvsystemID, DateTime logDate, double yValue)
		{
			this.PVSystemID = pvsystemID;
			this.ObjectType = ChartValuesObjectType.ThreeDaysPark;

			// A three-day park point is not tied to a channel, so ChannelID is fixed at 0 here.
			this.ChannelID = 0;
			this.LogDate = logDate;
			this.YValue = yValue;
		}

		public ChartValuesObject(int channelID, DateTime logDate, double yValue, string status, int interval, int duration)
		{
			this.ObjectType = ChartValuesObjectType.Detail;
			this.ChannelID = channelID;
			this.LogDate = logDate;
			this.YValue = yValue;
			this.Status = status;
			this.Interval = interval;
			this.Duration = duration;
		}
		#endregion
	}
}
