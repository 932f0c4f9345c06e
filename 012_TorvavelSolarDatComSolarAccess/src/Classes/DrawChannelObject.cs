/*
 * Describes one chart series for a single channel or a group of summed channels: its chart area,
 * axis, series type, time range, view level, unit settings and the points to draw. The
 * constructors set the same defaults (area "Default", primary axis, FastLine, Day view);
 * single-channel overloads leave Alltogether false and list overloads set it true. The view alone
 * decides the interval type, the x-axis label format and the date interval type. FillDataPoints
 * reads a values table and appends points, so MinMaxValsAndUnit must be set before it runs.
 * ClearDataPoints empties the points before a refill.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.ChartBL;
using Dundas.Charting.WinControl;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using System.Data;
using System.Xml.Serialization;



namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    [Serializable()]
    public class DrawChannelObject
    {
        #region member vars
        private string m_area;
        private List<DataPoint> m_seriesPoints;        
        private List<DBChannelDescription> m_sumChannels;
        private DBChannelDescription m_channel;
        private AxisType m_axType;
        private SeriesChartType m_serieType;
        private MinMaxValueAndUnit m_minMaxValsAndUnit;
        /// <summary>
        /// Set from the constructor's duration argument, and overwritten by FillDataPoints with
        /// each detail row's log interval.
        /// </summary>
        private int m_interval;
        /// <summary>
        /// Starts at 1; no constructor changes it.
        /// </summary>
        private int m_XAxisInterval = 1;
        private List<ChartMinMaxDataPoints> m_minMaxPoints;
        private DateTime m_begin, m_end;
        private PointOfView m_view;
        private bool m_alltogether;
        #endregion

        #region public properties
        public virtual bool HasData
        {
            get
            {
                // SumChannels.Count is read only when Channel is null, so a channel-only object
                // never touches the list.
                if (Channel == null && SumChannels.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
        public IntervalType IntervalType
        {
            get
            {
                // Each view maps to the unit one step finer, so a year view plots months and a
                // month view plots days. Unknown views fall back to Hours.
                switch (this.View)
                {
                    case PointOfView.Total:
                        return IntervalType.Years;
                    case PointOfView.Year:
                        return IntervalType.Months;
                    case PointOfView.Month:
                        return IntervalType.Days;
                    case PointOfView.Day:
                    case PointOfView.Interday:
                        return IntervalType.Hours;
                    default:
                        return IntervalType.Hours;
                }
            }
        }
        public int XAxisInterval
        {
            get
            {
                return m_XAxisInterval;
            }
            set
            {
                m_XAxisInterval = value;
            }
        }
        public bool Alltogether
        {
            get
            {
                return m_alltogether;
            }
            set
            {
                m_alltogether = value;
            }
        }
        public PointOfView View
        {
            get
            {
                return m_view;
            }
            set
            {
                m_view = value;
            }
        }
        public DateTime Begin
        {
            get
            {
                return m_begin;
            }
            set
            {
                m_begin = value;
            }
        }
        public DateTime End
        {
            get
            {
                return m_end;
            }
            set
            {
                m_end = value;
            }
        }
        public List<ChartMinMaxDataPoints> MinMaxPoints
        {
            get
            {
                return m_minMaxPoints;
            }
            set
            {
                m_minMaxPoints = value;
            }
        }
        public int Interval
        {
            get
            {
                return m_interval;
            }
            set
            {
                m_interval = value;
            }
        }
        public MinMaxValueAndUnit MinMaxValsAndUnit
        {
            get
            {
                return m_minMaxValsAndUnit;
            }
            set
            {
                m_minMaxValsAndUnit = value;
            }
        }
        public List<DBChannelDescription> SumChannels
        {
            get
            {
                return m_sumChannels;
            }
            set
            {
                m_sumChannels = value;
            }
        }
        public SeriesChartType SerieType
        {
            get
            {
                return m_serieType;
            }
            set
            {
                m_serieType = value;
            }
        }
        public AxisType AxType
        {
            get
            {
                return m_axType;
            }
            set
            {
                m_axType = value;
            }
        }
        public List<DataPoint> SeriesPoints
        {
            get
            {
                return m_seriesPoints;
            }
            set
            {
                m_seriesPoints = value;
            }
        }
        public string Area
        {
            get
            {
                return m_area;
            }
            set
            {
                m_area = value;
            }
        }
        public DBChannelDescription Channel
        {
            get
            {
                return m_channel;
            }
            set
            {
                m_channel = value;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// The series points, sum channels and min-max points are copied into new lists, so later
        /// edits to the caller's lists do not reach this object. AddRange throws
        /// ArgumentNullException if any of those three arguments is null. Parameters share the
        /// field names, so every assignment needs "this.".
        /// </summary>
        public DrawChannelObject(string m_area, List<DataPoint> m_seriesPoints, List<DBChannelDescription> m_sumChannels, DBChannelDescription m_channel, AxisType m_axType, SeriesChartType m_serieType, MinMaxValueAndUnit m_minMaxValsAndUnit, int m_duration, List<ChartMinMaxDataPoints> m_minMaxPoints, DateTime m_begin, DateTime m_end, PointOfView m_view, bool m_alltogether)
        {
            this.m_area = m_area;
            this.m_seriesPoints = new List<DataPoint>();
            this.m_seriesPoints.AddRange(m_seriesPoints);
            this.m_sumChannels = new List<DBChannelDescription>();
            this.m_sumChannels.AddRange(m_sumChannels);
            this.m_channel = m_channel;
            this.m_axType = m_axType;
            this.m_serieType = m_serieType;
            this.m_minMaxValsAndUnit = m_minMaxValsAndUnit;
            this.m_interval = m_duration;
            this.m_minMaxPoints = new List<ChartMinMaxDataPoints>();
            this.m_minMaxPoints.AddRange(m_minMaxPoints);
            this.m_begin = m_begin;
            this.m_end = m_end;
            this.m_view = m_view;
            this.m_alltogether = m_alltogether;                                 
        }
        /// <summary>
        /// Channel stays null and SumChannels empty, so HasData returns false. MinMaxPoints stays
        /// null until FillDataPoints runs.
        /// </summary>
        public DrawChannelObject()
        {
            this.Area = "Default";
            this.SeriesPoints = new List<DataPoint>();
            this.AxType = AxisType.Primary;
            this.SerieType = SeriesChartType.FastLine;
            this.View = PointOfView.Day;
            this.SumChannels = new List<DBChannelDescription>();
            this.Alltogether = false;
        }
        /// <summary>
        /// SumChannels is not assigned here, so it stays null.
        /// </summary>
        public DrawChannelObject(DBChannelDescription channel)
        {
            this.Area = "Default";
            this.SeriesPoints = new List<DataPoint>();
            this.AxType = AxisType.Primary;
            this.SerieType = SeriesChartType.FastLine;
            this.View = PointOfView.Day;
            this.Channel = channel;
            this.Alltogether = false;
        }
        public DrawChannelObject(DBChannelDescription channel, DateTime begin, DateTime end)
        {
            this.Area = "Default";
            this.SeriesPoints = new List<DataPoint>();
            this.AxType = AxisType.Primary;
            this.SerieType = SeriesChartType.FastLine;
            this.View = PointOfView.Day;
            this.Channel = channel;
            this.Begin = begin;
            this.End = end;
            this.Alltogether = false;
        }
        /// <summary>
        /// Keeps the caller's list itself rather than a copy, unlike the overload below, so the
        /// caller's later changes to it show here.
        /// </summary>
        public DrawChannelObject(List<DBChannelDescription> sumChannels)
        {

            this.Area = "Default";
            this.SeriesPoints = new List<DataPoint>();
            this.AxType = AxisType.Primary;
            this.SerieType = SeriesChartType.FastLine;
            this.View = PointOfView.Day;
            this.SumChannels = sumChannels;
            this.Alltogether = true;
        }
        public DrawChannelObject(List<DBChannelDescription> channels, DateTime begin, DateTime end)
        {
            this.Area = "Default";
            this.SeriesPoints = new List<DataPoint>();
            this.AxType = AxisType.Primary;
            this.SerieType = SeriesChartType.FastLine;
            this.View = PointOfView.Day;
            // Copies the given channels into a fresh list, so the caller's list stays separate.
            this.SumChannels = new List<DBChannelDescription>();
            this.SumChannels.AddRange(channels);
            this.Begin = begin;
            this.End = end;
            this.Alltogether = true;
        }
        public string XAxisLableStyleFormat
        {
            get
            {
                // "t" is the .NET short time pattern. "MMM yyyy" gives an abbreviated month name
                // and a four-digit year, and "dd" a two-digit day. Unknown views get an empty
                // format.
                switch (this.View)
                {
                    case PointOfView.Total:
                        return "yyyy";
                    case PointOfView.Year:
                        return "MMM yyyy";
                    case PointOfView.Month:
                        return "dd";
                    case PointOfView.Day:
                    case PointOfView.Interday:
                        return "t";
                    default:
                        return "";
                }
            }
        }
        public DateTimeIntervalType XAxisIntervalType
        {
            get
            {
                // Follows the same view-to-unit mapping as IntervalType, except that an unknown
                // view gives Auto here, not Hours.
                switch (this.View)
                {
                    case PointOfView.Total:
                        return DateTimeIntervalType.Years;
                    case PointOfView.Year:
                        return DateTimeIntervalType.Months;
                    case PointOfView.Month:
                        return DateTimeIntervalType.Days;
                    case PointOfView.Day:
                    case PointOfView.Interday:
                        return DateTimeIntervalType.Hours;
                    default:
                        return DateTimeIntervalType.Auto;
                }
            }
        }
        public void ClearDataPoints()
        {
            // Only the series points are cleared. MinMaxPoints is replaced at the start of the
            // next FillDataPoints call.
            this.SeriesPoints.Clear();
        }
        public virtual void FillDataPoints(ValuesDataSet.MyDataTable valDataTable)
        {
            // MinMaxPoints is rebuilt on every call, but SeriesPoints is only appended to. A
            // second fill without ClearDataPoints adds the points again.
            this.MinMaxPoints = new List<ChartMinMaxDataPoints>();
            // Select() with no filter returns every row of the table.
            foreach (DataRow dr in valDataTable.Select())
            {
                ValuesDataSet.MyDataRow vdr = (ValuesDataSet.MyDataRow)dr;

                // Day (ChartStuff's detail view) and Interday show the stored detail values.
                // Every other view shows the day, month or year aggregates.
                if (View == PointOfView.Day || View == PointOfView.Interday) 
                {
                    DetailValueDataSet.ValueDataTable dvdt = vdr.DetailValues;
                    foreach (DetailValueDataSet.ValueDataRow dvdr in dvdt)
                    {
                        // X is the log time as an OLE Automation date. Y is the raw value divided
                        // by the unit's conversion factor and rounded to two decimals: a value of
                        // 1234.5 with factor 1000 gives 1.2345, then 1.23. Math.Round uses
                        // banker's rounding at exact midpoints.
                        this.SeriesPoints.Add(new DataPoint(dvdr.logDate.ToOADate(), Math.Round(dvdr.Value / (double)this.MinMaxValsAndUnit.Unit.ConversionFactor, 2)));                        
                        // Overwritten on every detail row, so Interval ends up holding the last
                        // row's log interval.
                        this.Interval = dvdr.LogIntervall;
                    }
                }
                else
                {
                    DayValueDataSet.ValueDataTable dvdt = vdr.DayValues;
                    foreach (DayValueDataSet.ValueDataRow dvdr in dvdt)
                    {
                        // The comparison is case-sensitive. A display value other than "sum" or
                        // "avg" adds no point for the row.
                        if (this.MinMaxValsAndUnit.Unit.DisplayValue.Equals("sum"))
                        {
                            this.SeriesPoints.Add(new DataPoint(dvdr.logDate.ToOADate(), Math.Round(dvdr.sumVal  / (double)this.MinMaxValsAndUnit.Unit.ConversionFactor, 2)));
                        }
                        else if (this.MinMaxValsAndUnit.Unit.DisplayValue.Equals("avg"))
                        {
                            this.SeriesPoints.Add(new DataPoint(dvdr.logDate.ToOADate(), Math.Round(dvdr.avgVal / (double)this.MinMaxValsAndUnit.Unit.ConversionFactor, 2)));
                            
                            // Max and min go through ChartUnits with the unit id, not through the
                            // conversion factor, and are not rounded.
                            ChartUnits cuMaxVal = new ChartUnits(dvdr.maxVal, this.MinMaxValsAndUnit.Unit.unitID);
                            ChartUnits cuMinVal = new ChartUnits(dvdr.minVal, this.MinMaxValsAndUnit.Unit.unitID);
                            // Only "avg" display fills MinMaxPoints. The constructor argument
                            // order is max, then min, then the row's log date.
                            MinMaxPoints.Add(new ChartMinMaxDataPoints((double)cuMaxVal.Value, (double)cuMinVal.Value, dvdr.logDate));         
                        }
                    }
                }
            }
        }
        #endregion
    }
}
