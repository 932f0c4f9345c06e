/*
 * Declares a chart-series query of three-day detail values for one PV system over a time range.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	public interface IThreeDaysDetailDao : IGenericDao<DBThreeDaysDetail, int>
	{
		List<ChartValuesObject> QueryPVSystemThreeDayValues(int PVSystemID, DateTime LogStart, DateTime LogEnd);
	}
}
