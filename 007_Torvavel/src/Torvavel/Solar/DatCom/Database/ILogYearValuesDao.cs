/*
 * Declares yearly log value queries for a channel. Besides value extremes, park values and chart
 * series, it reports the earliest and latest logged dates through QueryMinDate and QueryMaxDate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	public interface ILogYearValuesDao : IGenericDao<DBLogYearValues, DBLogYearValuesID>
	{
		IList<DBLogYearValues> QueryDeviceValues(int ChannelID, DateTime LogStart, DateTime LogEnd);
		
		/// <summary>
		/// Spelled QueryMaxvalue here, unlike QueryMaxValue in the month and detail DAOs, so
		/// implementers must match this exact name.
		/// </summary>
		double QueryMaxvalue(int ChannelID);
		
		DateTime QueryMinDate(int ChannelID);
		
		DateTime QueryMaxDate(int ChannelID);

		double QueryMinAvgValue(int ChannelID);
		
		double QueryMaxAvgValue(int ChannelID);
		
		IList QueryParkYearValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd);
	
		List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd);

		List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd);
	}
}
