using System;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.ChartBL
{
    /// <summary>
    /// The values the archive charts are drawn from, per channel, for the day, month, year and
    /// detail views (implemented by ChartValues).
    /// </summary>
    public interface IChartValues
    {
        ValuesDataSet.MyDataTable GetDayValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals );

        ValuesDataSet.MyDataTable GetMonthValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals );

        ValuesDataSet.MyDataTable GetYearValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals );

        ValuesDataSet.MyDataTable GetDetailsValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals );
    }
}
