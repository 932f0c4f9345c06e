using System;
using System.Collections;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Specific DAO for objects of type DBLogDayValues
    /// 
    /// Within this interface you can specifiy all methods you want
    /// to make available for reading and writing DBLogDayValues object
    /// to and from the database.
    /// </summary>
    public interface ILogDayValuesDao : IGenericDao<DBLogDayValues, DBLogDayValuesID>
    {
        /// <summary>
        /// Query for one channel in a specified period of time
        /// </summary>
        /// <param name="ChannelID">ID of the channel</param>
        /// <param name="LogStart">timestamp of the start</param>
        /// <param name="LogEnd">timestamp of the end</param>
        /// <returns></returns>
        IList<DBLogDayValues> QueryDeviceWerte(int ChannelID, DateTime LogStart, DateTime LogEnd);


        /// <summary>
        /// Query for a list of <see cref="ChartValuesObject"/> with the sum of the values
        /// </summary>
        /// <param name="ChannelID">ID for one channel</param>
        /// <param name="LogStart">Logging startTime</param>
        /// <param name="LogEnd">Logging endTime</param>
        /// <returns></returns>
        List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd);


        /// <summary>
        /// Query for a list of <see cref="ChartValuesObject"/> with the sum of all values
        /// </summary>
        /// <param name="PVSystemID">Id for a PVSystem</param>
        /// <param name="LogStart">Start Time</param>
        /// <param name="LogEnd">End Time</param>
        /// <returns></returns>
        List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd);
     
      
      
        /// <summary>
        /// Queries the min date and the max date of the values within the given range
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <param name="LogStart">start of the range</param>
        /// <param name="LogEnd">End of the range</param>
        /// <returns>Returns <see cref="MinMaxDate"/> which contains the minimum and the maximum date</returns>
        MinMaxDate QueryMinMaxDateFromRange(int ChannelID, DateTime LogStart, DateTime LogEnd);
           
     

        /// <summary>
        /// Queries the max value of all day values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the maximum value </returns>
        double QueryMaxValue(int ChannelID);

        /// <summary>
        /// Queries the max AVG value of all day values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the maximum avg value </returns>
        double QueryMaxAVGValue(int ChannelID);

        /// <summary>
        /// Queries the min AVG value of all day values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the minimum avg value </returns>
        double QueryMinAVGValue(int ChannelID);


        /// <summary>
        /// Queries the date of tye max value
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the date of the max value </returns>
        DateTime QueryMaxDate(int ChannelID);


        /// <summary>
        /// Queries the "oldest" datetime of all time values for one channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the "oldest" datetime value </returns>
        DateTime QueryMinDate(int ChannelID);

        /// <summary>
        /// Queries the sum of the day value beginning by the start date
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <param name="LogStart">start datetime of the summating</param>
        /// <returns>Returns the sum of the day values</returns>
        Double QuerySumValue(int ChannelID, DateTime LogStart);

        /// <summary>
        /// Queries the data for the monthreport
        /// </summary>
        /// <param name="ChannelID"> channel for which data is queried</param>
        /// <param name="Date">date to specify the month</param>
        /// <returns></returns>
        MonthValuesReport QueryMonthReport(int ChannelID, DateTime Date);

        /// <summary>
        /// Queries the day values for all the channels of a pVSystem for one day
        /// </summary>
        /// <param name="PVSystemID">PVSystem, for which should be queried</param>
        /// <param name="LogStart">Start timestamp</param>
        /// <param name="LogEnd">End timestamp</param>
        /// <returns>The List of objects contains <code>Object[]</code> arrays which contain:
        /// <list type="number">
        /// <item><see cref="int"/>: ChannelID</item>
        /// <item><see cref="Double"/>: SumValue</item>
        /// <item><see cref="String"/>: ChannelDescriptionText</item>
        /// <item><see cref="String"/>: SemanticUnitDescription</item>
        /// <item><see cref="int?"/>: SortOrder</item>
        /// <item><see cref="int"/>: CountType</item>
        /// </list></returns>
        IList QueryParkDayValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd);
    }
}
