/*
 * Declares monthly log value queries for a channel: a year report for a given date, values from a
 * start date, maximum and average extremes, park values and chart series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	public interface ILogMonthValuesDao : IGenericDao<DBLogMonthValues, DBLogMonthValuesID>
	{
		YearValuesReport QueryYearReport(int ChannelID, DateTime Date);
		
		IList<DBLogMonthValues> QueryDeviceValues(int ChannelID, DateTime LogStart);
		
		double QueryMaxValue(int ChannelID);
		
		double QueryMaxAvgValue(int ChannelID);
		
		double QueryMinAvgValue(int ChannelID);
		
		IList QueryParkMonthValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd);
		
		List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd);

		/// <summary>
		/// Same result type as the overload above, but it also takes a PV system ID.
		/// </summary>
		List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd);
	}
}
