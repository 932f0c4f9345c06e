/*
 * Describes a chart series for one photovoltaic system or for a sum of several, picks a data
 * channel from the systems' inverter devices, and turns value table rows into chart points. Each
 * constructor first checks for inverter devices, then sets chart defaults and stores the matched
 * channel description together with the system list that HasData reads. SetStartEndDate recomputes
 * Begin and End for a chosen view. FillDataPoints then adds points to SeriesPoints, scaling each
 * value by the unit in MinMaxValsAndUnit; if that is not a ValueAndUnit, every value is skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Dundas.Charting.WinControl;

using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class DrawParkObject : DrawChannelObject
    {
        /// <summary>
        /// Stays null until a constructor finds the channel; in the sum constructors it holds the
        /// first accepted system.
        /// </summary>
        private DBPVSystem m_pVSystem;

        public DBPVSystem PVSystem
        {
            get { return m_pVSystem; }
            set { m_pVSystem = value; }
        }

        /// <summary>
        /// Starts empty, so if a constructor returns early, HasData reports false.
        /// </summary>
        private List<DBPVSystem> m_SumPVSystems = new List<DBPVSystem>();

        public List<DBPVSystem> SumPVSystems
        {
            get { return m_SumPVSystems; }
            set { m_SumPVSystems = value; }
        }

        /// <summary>
        /// The constructors fill PVSystem and SumPVSystems together, so this turns true only once a
        /// channel description was found.
        /// </summary>
        public override bool HasData
        {
            get
            {
                if (PVSystem == null && SumPVSystems.Count == 0)
                    return false;

                return true;
            }
        }

        private int m_ChannelID;

        public int ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }

        public ChartValuesObjectType ChartValuesObjectType
        {
            get { return this.m_ChartValuesObjectType; }
            set { this.m_ChartValuesObjectType = value; }
        }
        /// <summary>
        /// The fixed-channel and list constructors switch this to systemObject.
        /// </summary>
        private ChartValuesObjectType m_ChartValuesObjectType = ChartValuesObjectType.channelObject;

        /// <summary>
        /// Returns before any defaults are set when the system has no inverter devices or reading
        /// them throws, for example on a null PVSys. Otherwise it keeps the first device that knows
        /// ChannelID; if none does, the defaults are set but HasData stays false.
        /// </summary>
        public DrawParkObject(DBPVSystem PVSys, int ChannelID)
        {
            try
            {
                if (PVSys.InverterDevices.Count == 0)
                    return;
            }
            catch (Exception)
            {
                return;
            }

            Area = "Default";
            SeriesPoints = new List<DataPoint>();
            AxType = AxisType.Primary;
            SerieType = SeriesChartType.FastLine;
            View = PointOfView.Month;
            Alltogether = false;  // default Einzeldarstellung

            foreach (DBDevice dev in PVSys.InverterDevices)
            {
                DBChannelDescription channelDesc = dev.GetChannelDescriptionByChannelID(ChannelID);

                if (channelDesc != null)
                {
                    m_pVSystem = PVSys;
                    m_SumPVSystems.Add(PVSys);
                    Channel = channelDesc;
                    m_ChannelID = ChannelID;

                    break;
                }
            }
        }

        /// <summary>
        /// Always uses channel 5 and asks only InverterDevices[0] for it, unlike the constructor
        /// that takes a channel ID and searches every device.
        /// </summary>
        public DrawParkObject(DBPVSystem PVSys, DateTime begin, DateTime end)
        {
            try
            {
                if (PVSys.InverterDevices.Count == 0)
                    return;
            }
            catch (Exception)
            {
                return;
            }

            this.ChartValuesObjectType = ChartValuesObjectType.systemObject;
            // This local shadows the ChannelID property; the m_ChannelID field is written directly
            // below.
            int ChannelID = 5; // Einspeisung

            Area = "Default";
            SeriesPoints = new List<DataPoint>();
            AxType = AxisType.Primary;
            SerieType = SeriesChartType.Line;
            View = PointOfView.Day;
            Begin = begin;
            End = end;
            Alltogether = false;  // default Einzeldarstellung

            DBChannelDescription channelDesc = PVSys.InverterDevices[0].GetChannelDescriptionByChannelID(ChannelID);

            if (channelDesc != null)
            {
                m_pVSystem = PVSys;
                m_SumPVSystems.Add(PVSys);
                Channel = channelDesc;
                m_ChannelID = ChannelID;
            }
        }

        /// <summary>
        /// Systems with no devices, or whose devices throw, are skipped. Channel ends up holding
        /// the description from the last accepted system. Example: with three systems where the
        /// second has no devices, SumPVSystems holds the first and third, PVSystem is the first,
        /// and Channel comes from the third.
        /// </summary>
        public DrawParkObject(List<DBPVSystem> sumPVSystems, DateTime begin, DateTime end)
        {
            int ChannelID = 5; // Einspeisung
            foreach (DBPVSystem PVSys in sumPVSystems)
            {
                try
                {
                    if (PVSys.InverterDevices.Count == 0)
                        continue;
                }
                catch (Exception)
                {
                    continue;
                }

                DBChannelDescription channelDesc = PVSys.InverterDevices[0].GetChannelDescriptionByChannelID(ChannelID);

                if (channelDesc != null)
                {
                    m_SumPVSystems.Add(PVSys);
                    Channel = channelDesc;
                }
            }
            // If no system qualified, the object keeps no Area, series type or range and HasData
            // is false.
            if (m_SumPVSystems.Count == 0)
                return;

            // die erste PVAnlage dient nur als Referenz
            m_pVSystem = m_SumPVSystems[0];

            this.ChartValuesObjectType = ChartValuesObjectType.systemObject;

            Area = "Default";
            SeriesPoints = new List<DataPoint>();
            AxType = AxisType.Primary;
            SerieType = SeriesChartType.Line;
            View = PointOfView.Day;
            Begin = begin;
            End = end;
            Alltogether = false;  // default Einzeldarstellung

            m_ChannelID = ChannelID;
        }

        /// <summary>
        /// Same device search as the first constructor, plus a date range. An exception inside the
        /// loop is swallowed, which can leave PVSystem, Channel and ChannelID unset.
        /// </summary>
        public DrawParkObject(DBPVSystem PVSys, DateTime begin, DateTime end, int ChannelID)
        {
            try
            {
                if (PVSys.InverterDevices.Count == 0)
                    return;
            }
            catch (Exception)
            {
                return;
            }

            Area = "Default";
            SeriesPoints = new List<DataPoint>();
            AxType = AxisType.Primary;
            SerieType = SeriesChartType.FastLine;   // hier im Unterschied zu 1-Tag nur ein FastLine
            View = PointOfView.Month;
            Begin = begin;
            End = end;
            Alltogether = false;  // default Einzeldarstellung

            try
            {
                foreach (DBDevice dev in PVSys.InverterDevices)
                {
                    DBChannelDescription channelDesc = dev.GetChannelDescriptionByChannelID(ChannelID);

                    if (channelDesc != null)
                    {
                        m_pVSystem = PVSys;
                        m_SumPVSystems.Add(PVSys);
                        Channel = channelDesc;
                        m_ChannelID = ChannelID;

                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Channel-ID variant of the list constructor. Only the first inverter device of each
        /// system is asked, and Channel again comes from the last matching system.
        /// </summary>
        public DrawParkObject(List<DBPVSystem> sumPVSystems, DateTime begin, DateTime end, int ChannelID)
        {
            foreach (DBPVSystem PVSys in sumPVSystems)
            {
                try
                {
                    if (PVSys.InverterDevices.Count == 0)
                        continue;
                }
                catch (Exception)
                {
                    continue;
                }

                DBChannelDescription channelDesc = PVSys.InverterDevices[0].GetChannelDescriptionByChannelID(ChannelID);

                if (channelDesc != null)
                {
                    this.SumPVSystems.Add(PVSys);
                    Channel = channelDesc;
                }
            }

            if (m_SumPVSystems.Count == 0)
                return;

            Area = "Default";
            SeriesPoints = new List<DataPoint>();
            AxType = AxisType.Primary;
            SerieType = SeriesChartType.FastLine;   // hier im Unterschied zu 1-Tag nur ein FastLine
            View = PointOfView.Month;
            Begin = begin;
            End = end;
            Alltogether = false;  // default Einzeldarstellung

            m_pVSystem = m_SumPVSystems[0];
            m_ChannelID = ChannelID;
        }

        /// <summary>
        /// Must run before loading data for a new view, since the date fetch relies on Begin and
        /// End. Day gives curDate to the next day. Month gives the 1st to the last calendar day at
        /// midnight: the 17th of February in a non-leap year yields the 1st to the 28th. Year gives
        /// 1 January to 31 December.
        /// </summary>
        public void SetStartEndDate(DateTime curDate, PointOfView currentView)
        {
            View = currentView;
            ChartValues cMinMaxVal;
            switch (View)
            {
                case PointOfView.Day:
                    Begin = curDate;
                    End = curDate.AddDays(1);
                    break;
                case PointOfView.Month:
                    DateTime CurYM = new DateTime(curDate.Year, curDate.Month, 1);
                    Begin = CurYM;
                    End = new DateTime(CurYM.Year, CurYM.Month, DateTime.DaysInMonth(CurYM.Year, CurYM.Month));
                    break;
                case PointOfView.Year:
                    DateTime CurY = new DateTime(curDate.Year, 1, 1);
                    Begin = CurY;
                    End = new DateTime(CurY.Year, 12, 31);
                    break;
                // Total asks ChartValues for the earliest and latest year dates. With Alltogether
                // it uses every channel in SumChannels; otherwise it uses only the single Channel.
                case PointOfView.Total:
                    cMinMaxVal = new ChartValues();

                    if (Alltogether)
                    {
                        Begin = cMinMaxVal.GetYearMinDate(Alltogether, SumChannels.ToArray());
                        End = cMinMaxVal.GetYearMaxDate(Alltogether, SumChannels.ToArray());
                    }
                    else
                    {
                        Begin = cMinMaxVal.GetYearMinDate(Alltogether, new DBChannelDescription[1] { Channel });
                        End = cMinMaxVal.GetYearMaxDate(Alltogether, new DBChannelDescription[1] { Channel });
                    }
                    break;
                // HourLastDay, and any view not listed, leaves Begin and End as they were.
                case PointOfView.HourLastDay:
                    break;
            }
        }

        /// <summary>
        /// The Day view reads per-interval DetailValues; every other view reads the daily sumVal.
        /// Each value is divided by the unit's ConversionFactor and rounded to two decimals, so
        /// 1234.5678 with factor 1000 becomes 1.23. The x value is the log date as an OLE
        /// Automation date.
        /// </summary>
        public sealed override void FillDataPoints(ValuesDataSet.MyDataTable valDataTable)
        {
            foreach (DataRow row in valDataTable.Select())
            {
                ValuesDataSet.MyDataRow dsRow = (ValuesDataSet.MyDataRow)row;

                // MinMaxPoints is replaced with an empty list for each row and not filled here.
                // SeriesPoints is never cleared, so points from several rows, or from repeated
                // calls, accumulate.
                MinMaxPoints = new List<ChartMinMaxDataPoints>();
                if (View == PointOfView.Day)
                {
                    foreach (DetailValueDataSet.ValueDataRow valueRow in dsRow.DetailValues)
                    {
                        try
                        {
                            SeriesPoints.Add(new DataPoint(
                                valueRow.logDate.ToOADate(),
                                Math.Round(valueRow.Value / ((ValueAndUnit)MinMaxValsAndUnit).Unit.ConversionFactor, 2)
                                ));
                            // Overwritten for each detail value, so Interval ends as the last
                            // successfully added value's log interval.
                            Interval = valueRow.LogIntervall;
                        }
                        catch (Exception) { }
                    }
                }
                else
                {
                    foreach (DayValueDataSet.ValueDataRow valueRow in dsRow.DayValues)
                    {
                        DataPoint point;
                        try
                        {
                            point = new DataPoint(
                                valueRow.logDate.ToOADate(),
                                Math.Round(valueRow.sumVal / ((ValueAndUnit)MinMaxValsAndUnit).Unit.ConversionFactor, 2)
                                );
                        }
                        catch (Exception)
                        {
                            // A failure such as a missing unit or a null value drops only this
                            // point; the remaining day values are still added.
                            continue;
                        }
                        SeriesPoints.Add(point);
                    }
                }
            }
        }
    }
}
