/*
 * Declares data access for detail log values of a channel. It adds time-range, chart,
 * extreme-value and park queries to the generic DAO, which is keyed by DBLogDetailValuesID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	public interface ILogDetailValuesDao : IGenericDao<DBLogDetailValues, DBLogDetailValuesID>
	{
		//Get detail values
		IList<DBLogDetailValues> QueryDeviceWerte(int ChannelID, DateTime LogStart, DateTime LogEnd);
		
		List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd);
	
		List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd);

		double QueryMaxValue(int ChannelID);

		double QueryMinValue(int ChannelID);

		/// <summary>
		/// Returns a non-generic IList, so callers must cast each element themselves.
		/// </summary>
		IList QueryParkDetailValues(int PVSystemID, int XMLChannelID, DateTime LogStart, DateTime LogEnd);
	}
}
