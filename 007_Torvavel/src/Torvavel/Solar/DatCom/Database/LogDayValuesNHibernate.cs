using System;
using System.Collections.Generic;

using NHibernate;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Description of LogDayValuesNHibernate.
	/// </summary>
	public class LogDayValuesNHibernate : GenericNHibernateDao<DBLogDayValues, DBLogDayValuesID>, ILogDayValuesDao
	{
		#region ILogDayValues Member

		/// <summary>
		/// Holt die gewuenschten Tageswerte für ein Device.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <param name="LogStart"></param>
		/// <param name="LogEnd"></param>
		/// <returns></returns>
		public IList<DBLogDayValues> QueryDeviceWerte(int ChannelID, DateTime LogStart, DateTime LogEnd)
		{
			// Returns every stored day row of the channel between the two bounds; the bounds are
			// passed through as given, with no truncation to whole days.
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryDeviceWerte");
			sqlQuery.SetParameter("channelID", ChannelID);
			sqlQuery.SetParameter("logDatumStart", LogStart);
			sqlQuery.SetParameter("logDatumEnde", LogEnd);
			sqlQuery.SetCacheable(false);
			System.Collections.IList LogValues_List = sqlQuery.List();
			return ConvertToGenericList(LogValues_List);
		}

		/// <summary>
		/// Holt die für das Chart nötigen Werte.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <param name="LogStart"></param>
		/// <param name="LogEnd"></param>
		/// <returns>List of ChartValuesObject</returns>
		public List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd)
		{
			// A PVSystemID of -1 selects the single-channel query instead of the park query.
			return this.QueryChartValues(-1, ChannelID, LogStart, LogEnd);
		}
		
		/// <summary>
		/// Holt die für das Chart nötigen Werte für einen Park.
		/// </summary>
		/// <param name="PVSystemID"></param>
		/// <param name="ChannelID"></param>
		/// <param name="LogStart"></param>
		/// <param name="LogEnd"></param>
		/// <returns></returns>
		public List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
		{
			IQuery sqlQuery;
			// -1 is the sentinel for "no park"; any other value switches to the park query, which
			// also needs the PVSystemID parameter.
			if (PVSystemID == -1)
			{
				sqlQuery = session.GetNamedQuery("DBLogDayValues.queryChartValues");
			}
			else
			{
				sqlQuery = session.GetNamedQuery("DBLogDayValues.queryParkChartValues");
				sqlQuery.SetParameter("PVSystemID", PVSystemID);
			}
			sqlQuery.SetParameter("channelID", ChannelID);
			sqlQuery.SetParameter("logDatumStart", LogStart);
			sqlQuery.SetParameter("logDatumEnde", LogEnd);
			List<ChartValuesObject> List_ChartValues = new List<ChartValuesObject>();
			// Each result row is cast to ChartValuesObject, so both named queries must yield that
			// type or the loop throws InvalidCastException.
			foreach (ChartValuesObject ChartValue in sqlQuery.List())
			{
				List_ChartValues.Add(ChartValue);
			}
			return List_ChartValues;
		}

		/// <summary>
		/// Ermittelt die Min- und Max- Messwerte(frühestes und spätestes Datum), welche Vorliegen. 
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <param name="LogStart"></param>
		/// <param name="LogEnd"></param>
		/// <returns></returns>
		public MinMaxDate QueryMinMaxDateFromRange(int ChannelID, DateTime LogStart, DateTime LogEnd)
		{
			// Truncates both bounds to whole days and moves the end one day forward, so the whole
			// last day is included. Example: 3 May 14:20 to 5 May 09:00 becomes 3 May 00:00 to 6
			// May 00:00.
			DateTime From = new DateTime(LogStart.Year, LogStart.Month, LogStart.Day);
			DateTime To = new DateTime(LogEnd.Year, LogEnd.Month, LogEnd.Day).AddDays(1);
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryMinMaxDateFromRange");
			sqlQuery.SetParameter("channelID", ChannelID);
			sqlQuery.SetParameter("logDatumStart", From);
			sqlQuery.SetParameter("logDatumEnde", To);
			System.Collections.IList List = sqlQuery.List();
			MinMaxDate ObjMinMaxDate = new MinMaxDate();
			// An aggregate query returns exactly one row, even when no data matches, so List[0] is
			// expected to exist.
			object[] Result = (object[])List[0];
			try
			{
				// Casting a null aggregate to DateTime throws NullReferenceException; that happens
				// when the range holds no rows, and the catch then falls back to the caller's
				// untruncated bounds.
				ObjMinMaxDate.MinDate = (DateTime)Result[0];
				ObjMinMaxDate.MaxDate = (DateTime)Result[1];
			}
			catch (NullReferenceException)
			{
				ObjMinMaxDate.MinDate = LogStart;
				ObjMinMaxDate.MaxDate = LogEnd;
			}
			return ObjMinMaxDate;
		}

		/// <summary>
		/// Liefert den Maximalwert einer Spalte in der Tabelle Logdaublogentry_days.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <returns></returns>
		public double QueryMaxValue(int ChannelID)
		{
			// -1 is returned when the query yields no rows; with several rows the last one wins.
			double retVal = -1;
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryMaxValue");
			sqlQuery.SetParameter("channelID", ChannelID);
			try
			{
				System.Collections.IList List = sqlQuery.List();
				
				foreach (object Value in List)
				{
					retVal = (double)Value;
				}
			}
			catch (NotFoundException ex)
			{
				throw ex;
			}
			return retVal;
		}

		/// <summary>
		/// Liefert den maximalen Mittelwert(Average) einer Spalte in der Tabelle Logdaublogentry_days.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <returns></returns>
		public double QueryMaxAVGValue(int ChannelID)
		{
			// -1 is returned when the query yields no rows; with several rows the last one wins.
			double retVal = -1;
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryMaxAVGValue");
			sqlQuery.SetParameter("channelID", ChannelID);
			try
			{
				System.Collections.IList List = sqlQuery.List();
				
				foreach (object Value in List)
				{
					retVal = (double)Value;
				}
			}
			catch (NotFoundException ex)
			{
				throw ex;
			}
			return retVal;
		}

		/// <summary>
		/// Liefert den minimalen Mittelwert(Average) einer Spalte in der Tabelle Logdaublogentry_days.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <returns></returns>
		public double QueryMinAVGValue(int ChannelID)
		{
			// -1 is returned when the query yields no rows; with several rows the last one wins.
			double retVal = -1;
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryMinAVGValue");
			sqlQuery.SetParameter("channelID", ChannelID);
			try
			{
				System.Collections.IList List = sqlQuery.List();

				foreach (object Value in List)
				{
					retVal = (double)Value;
				}
			}
			catch (NotFoundException ex)
			{
				throw ex;
			}
			return retVal;
		}

		/// <summary>
		/// Liefert das jüngste Tagesdatum eines bestimmten Channels in der Tabelle Logdaublogentry_days.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <returns></returns>
		public DateTime QueryMaxDate(int ChannelID)
		{
			// Returns DateTime.MinValue when the query yields no rows.
			DateTime retVal = new DateTime();
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryMaxDate");
			sqlQuery.SetParameter("channelID", ChannelID);
			try
			{
				System.Collections.IList List = sqlQuery.List();
				foreach (object Value in List)
				{
					retVal = (DateTime)Value;
				}
			}
			catch (NotFoundException ex)
			{
				retVal = DateTime.Now;
				throw ex;
			}
			return retVal;
		}

		/// <summary>
		/// Liefert das älteste Tagesdatum eines bestimmten Channels in der Tabelle Logdaublogentry_days.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <returns></returns>
		public DateTime QueryMinDate(int ChannelID)
		{
			// Returns DateTime.MinValue when the query yields no rows.
			DateTime retVal = new DateTime();
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryMinDate");
			sqlQuery.SetParameter("channelID", ChannelID);
			try
			{
				System.Collections.IList List = sqlQuery.List();
				foreach (object Value in List)
				{
					retVal = (DateTime)Value;
				}
			}
			catch (NotFoundException ex)
			{
				retVal = DateTime.Now;
				throw ex;
			}
			return retVal;
		}

		/// <summary>
		/// Liefert die SUMME EINES TAGES der Tabelle Logdaublogentry_days.
		/// </summary>
		/// <param name="ChannelID"></param>
		/// <param name="LogStart"></param>
		/// <returns></returns>
		public double QuerySumValue(int ChannelID, DateTime LogStart)
		{
			// Only the start date is bound, so the query selects a single day; -1 is returned when
			// it yields no rows.
			double retVal = -1;
			IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.querySumValue");
			sqlQuery.SetParameter("channelID", ChannelID);
			sqlQuery.SetParameter("logDatumStart", LogStart);
			try
			{
				System.Collections.IList List = sqlQuery.List();
				foreach (object Value in List)
				{
					retVal = (double)Value;
				}
			}
			catch (NotFoundException ex)
			{
				throw ex;
			}
			return retVal;
		}

		/// <summary>
		/// Builds sum, min, max, average and day count for the calendar month containing Date,
		/// taken from the stored daily rows.
		/// </summary>
		public MonthValuesReport QueryMonthReport(int ChannelID, DateTime Date)
		{
			DateTime LogDateStart = new DateTime(Date.Year, Date.Month, 1);
			// Last day of the month. Example: Date 17 Feb 2024 gives 1 Feb to 29 Feb.
			DateTime LogDateEnd = LogDateStart.AddMonths(1).AddDays(-1);
			MonthValuesReport MonthReport = new MonthValuesReport();
			MonthReport.Sum = 0;
			MonthReport.Min = 0;
			MonthReport.Max = 0;
			MonthReport.Avg = 0;
			MonthReport.Count = 0;
			try
			{
				IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryMonthReport");
				sqlQuery.SetParameter("channelID", ChannelID);
				sqlQuery.SetParameter("logDatumStart", LogDateStart);
				sqlQuery.SetParameter("logDatumEnde", LogDateEnd);
				System.Collections.IList List = sqlQuery.List();
				// Result columns in order: sum, min, max, avg, count. A null aggregate (no rows)
				// throws on the double cast, which sends the call into the manual calculation
				// below.
				object[] OBJ = (object[])List[0];
				MonthReport.Sum = (double)OBJ[0];
				MonthReport.Min = (double)OBJ[1];
				MonthReport.Max = (double)OBJ[2];
				MonthReport.Avg = (double)OBJ[3];
				MonthReport.Count = Convert.ToInt32(OBJ[4]);
			}
			catch (Exception)
			{
				// Problem: unterschiedliche Einheiten bei der Summenbildung!!!
				// => Workaround: Manuelle Bildung der Summen
				IQuery sqlQuery = session.GetNamedQuery("DBLogDayValues.queryDeviceWerte");        
				sqlQuery.SetParameter("channelID", ChannelID);
				sqlQuery.SetParameter("logDatumStart", LogDateStart);
				sqlQuery.SetParameter("logDatumEnde", LogDateEnd); 
				System.Collections.IList List = sqlQuery.List();
				// A fresh report resets all figures to zero; Min and Max are taken from the first
				// day and then lowered or raised.
				MonthReport = new MonthValuesReport();
				foreach (DBLogDayValues DayValue in List)
				{
					MonthReport.Sum += DayValue.SumValue;
					MonthReport.Avg += DayValue.AvgValue;
					if (ReferenceEquals(DayValue, List[0]) || MonthReport.Min > DayValue.MinValue)
					{
						MonthReport.Min = DayValue.MinValue;
					}
					if (ReferenceEquals(DayValue, List[0]) || MonthReport.Max < DayValue.MaxValue)
					{
						MonthReport.Max = DayValue.MaxValue;
					}
				}
				if (MonthReport.Avg != 0)
				{
					// The average is the plain mean of the daily averages. Example: 3 days with 2,
					// 4 and 6 give 4. When the days sum to exactly 0 the division is skipped.
					MonthReport.Avg = MonthReport.Avg / (List.Count * 1.0);
				}
				MonthReport.Count = List.Count;
			}
			return MonthReport;
		}
		#endregion

		/// <summary>
		/// Holt die gewuenschten Tageswerte für einen Park.
		/// </summary>
		/// <param name="PVSystemID"></param>
		/// <param name="ChannelID"></param>
		/// <param name="LogStart"></param>
		/// <param name="LogEnd"></param>
		/// <returns></returns>
		public System.Collections.IList QueryParkDayValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
		{
			IQuery sqlQuery;
			// bei Park-Summen die ID vom Parent DBPVSystem
			sqlQuery = session.GetNamedQuery("DBLogDayValues.queryParkChartValues");
			sqlQuery.SetParameter("PVSystemID", PVSystemID);
			sqlQuery.SetParameter("channelID", ChannelID);
			sqlQuery.SetParameter("logDatumStart", LogStart);
			sqlQuery.SetParameter("logDatumEnde", LogEnd);
			// Returns null when the query throws; the exception is only written to the console.
			System.Collections.IList Result =  null;
			try
			{
				Result = sqlQuery.List();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return Result;
		}
	}
}
