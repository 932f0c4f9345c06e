/*
 * Draws archive charts onto a chart control, either for measurement channels or for parks of PV
 * systems, and builds series, axes, legends and titles from two lists of draw objects. For
 * channels, callers fill ListDrawObjects and call DrawChart. DrawChart clears the old output, has
 * FillSeries load each object's values and unit-scaled minimum and maximum, adds one series per
 * object in list order, scales the primary or secondary Y axis of each chart area, and finally
 * builds one legend per area. DrawParkObject runs the same sequence for the Park list through
 * FillParkSeries, SetParkSeries and DrawParkLegend. The legend builders pick series by position,
 * so the order of each list must match the order of the chart's Series collection. Helper methods
 * add or remove extra chart areas, swap channels to another level or to a one-day detail view, and
 * switch between automatic and fixed axis scaling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.ChartBL;
using Dundas.Charting.WinControl;
using System.Drawing;

using Torvavel.Solar.DatCom.SolarAccess.Forms;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    /// <summary>
    /// Holds the chart to draw on plus the channel and park draw-object lists. Each Draw method
    /// begins by clearing the series points, axis labels and legends left on the chart, and only
    /// then adds new ones.
    /// </summary>
    public class ChartStuff
    {
        /// <summary>
        /// Logger named after this class. It records a warning when no chart area can be cleared, a
        /// debug entry when the second legend already exists, and info when inserting empty park
        /// points fails.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Window title text that SetFormTitle builds during DrawChart. Each primary-axis object
        /// overwrites it, so it ends up describing the last primary object processed.
        /// </summary>
        private string formTitle;

        #region Properties
        /// <summary>
        /// The chart control that every drawing method works on. Set it through the constructor or
        /// ChartArchive before any drawing call, because the methods use it without a null check.
        /// </summary>
        private Dundas.Charting.WinControl.Chart m_ChartArchive;

        //only used in event when we draw legend/park in second chart area
        private bool m_HasSecondXAxisLabel = false;

        /// <summary>
        /// When true and the first draw object uses hourly intervals, DrawChart and DrawParkObject
        /// shade every other day and add weekday labels on the X axis of the Default area.
        /// </summary>
        public bool HasSecondXAxisLabel
        {
            get { return m_HasSecondXAxisLabel; }
            set { m_HasSecondXAxisLabel = value; }
        }

        /// <summary>
        /// Channel draw objects in drawing order. DrawChart adds exactly one series per entry in
        /// this order, and DrawLegend depends on that by taking Series[i] for entry i.
        /// </summary>
        private List<DrawChannelObject> listDrawObjects = new List<DrawChannelObject>();
        public List<DrawChannelObject> ListDrawObjects
        {
            get { return listDrawObjects; }
        }
        /// <summary>
        /// When false, DrawChart skips AddCustomLabel, so the Y-axis titles stay blank after
        /// ClearSeriesAndLabels has reset them.
        /// </summary>
        private bool m_HasAxisTitle = true;
        public bool HasAxisTitle
        {
            get { return m_HasAxisTitle; }
            set { m_HasAxisTitle = value; }
        }
        public Chart ChartArchive
        {
            get { return m_ChartArchive; }
            set { m_ChartArchive = value; }
        }
        public string FormTitle
        {
            get { return formTitle; }
        }
        /// <summary>
        /// Park draw objects drawn by DrawParkObject. Each one refers to one PVSystem and a
        /// SumPVSystems list that are queried for values and inverter channels.
        /// </summary>
        private List<DrawParkObject> m_Park = new List<DrawParkObject>();
        public List<DrawParkObject> Park
        {
            get { return m_Park; }
            set { m_Park = value; }
        }

        /// <summary>
        /// Channel title of the latest primary-axis legend, written by SetChartLegendText.
        /// </summary>
        private string m_YLegendTitle = "";
        public string M_YLegendTitle
        {
            get { return m_YLegendTitle; }
        }
        /// <summary>
        /// Channel title of the latest secondary-axis legend, written by SetSecondLegendText.
        /// </summary>
        private string m_Y2LegendTitle = "";
        public string M_Y2LegendTitle
        {
            get { return m_Y2LegendTitle; }
        }


        #endregion

        #region Constructors
        /// <summary>
        /// Leaves ChartArchive null, so it has to be assigned before any drawing or scaling method
        /// is called.
        /// </summary>
        public ChartStuff()
        {
            
        }

        /// <summary>
        /// Binds the new instance to the chart it will draw on. Both draw-object lists start empty.
        /// </summary>
        public ChartStuff(Chart m_ChartArchive)
        {
            this.m_ChartArchive = m_ChartArchive;
            this.listDrawObjects.Clear();
        }
        #endregion


        /// <summary>
        /// Returns true as soon as any PV system in any park object has at least one inverter
        /// device. If reading InverterDevices throws for one system, the whole check returns false
        /// immediately, without looking at later systems or park objects.
        /// </summary>
        private bool HasParkData()
        {
            foreach (DrawParkObject pPos in this.Park)
            {
                foreach (DBPVSystem curPVsys in pPos.SumPVSystems)
                {
                    try
                    {
                        if (curPVsys.InverterDevices.Count > 0)
                        {
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// True when at least one draw object has a single Channel or a non-empty SumChannels list.
        /// An empty list, or objects with neither, gives false, and DrawChart then shows only the
        /// no-data title.
        /// </summary>
        private bool HasChannelData()
        {
            foreach (DrawChannelObject dObj in this.listDrawObjects)
            {
                if (dObj.Channel != null)
                {
                    return true;
                }
                else if (dObj.SumChannels != null)
                {
                    if (dObj.SumChannels.Count > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Switches every axis used by a channel object back to automatic scaling. Setting NaN for
        /// maximum, minimum and interval lets the chart derive them from the data. Primary objects
        /// reset AxisY and AxisX of their area, and all other objects reset AxisY2 and AxisX2.
        /// </summary>
        public void ActivateAutomaticScale()
        {
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (dObject.AxType == AxisType.Primary)
                {
                    ChartArchive.ChartAreas[dObject.Area].AxisY.Maximum = double.NaN;
                    ChartArchive.ChartAreas[dObject.Area].AxisY.Minimum = double.NaN;
                    ChartArchive.ChartAreas[dObject.Area].AxisY.Interval = double.NaN;

                    // These should make the area and its legend auto-align correctly if vertical scroll bar appears
                    ChartArchive.ChartAreas[dObject.Area].AxisY.IntervalOffsetType
                        = DateTimeIntervalType.NotSet;
                    ChartArchive.ChartAreas[dObject.Area].AxisY.IntervalType
                        = DateTimeIntervalType.NotSet;

                    // Margin leaves space at both ends of the X axis, so the outer points or
                    // columns do not sit directly on the axis edge.
                    ChartArchive.ChartAreas[dObject.Area].AxisX.Margin = true;


                }
                else
                {
                    ChartArchive.ChartAreas[dObject.Area].AxisY2.Maximum = double.NaN;
                    ChartArchive.ChartAreas[dObject.Area].AxisY2.Minimum = double.NaN;
                    ChartArchive.ChartAreas[dObject.Area].AxisY2.Interval = double.NaN;

                    // These should make the area and its legend auto-align correctly if vertical scroll bar appears
                    ChartArchive.ChartAreas[dObject.Area].AxisY2.IntervalOffsetType
                        = DateTimeIntervalType.NotSet;
                    ChartArchive.ChartAreas[dObject.Area].AxisY2.IntervalType
                        = DateTimeIntervalType.NotSet;

                    ChartArchive.ChartAreas[dObject.Area].AxisX2.Margin = true;
                }
            }
        }
        /// <summary>
        /// Park counterpart of ActivateAutomaticScale, keyed by each park object's Area and AxType.
        /// The primary branch resets only maximum, interval and interval types, so a Minimum set
        /// earlier stays on AxisY. The secondary branch resets maximum, minimum and interval.
        /// </summary>
        public void ParkActivateAutomaticScale()
        {
            foreach (DrawParkObject pObject in this.Park)
            {
                if (pObject.AxType == AxisType.Primary)
                {
                    ChartArchive.ChartAreas[pObject.Area].AxisY.Maximum = double.NaN;
                    // These should make the area and its legend auto-align correctly if vertical scroll bar appears
                    ChartArchive.ChartAreas[pObject.Area].AxisY.Interval = double.NaN;
                    ChartArchive.ChartAreas[pObject.Area].AxisY.IntervalOffsetType
                        = DateTimeIntervalType.NotSet;
                    ChartArchive.ChartAreas[pObject.Area].AxisY.IntervalType
                        = DateTimeIntervalType.NotSet;
                    ChartArchive.ChartAreas[pObject.Area].AxisX.Margin = true;
                }
                else
                {
                    ChartArchive.ChartAreas[pObject.Area].AxisY2.Maximum = double.NaN;
                    ChartArchive.ChartAreas[pObject.Area].AxisY2.Minimum = double.NaN;
                    ChartArchive.ChartAreas[pObject.Area].AxisY2.Interval = double.NaN;
                    // These should make the area and its legend auto-align correctly if vertical scroll bar appears
                    ChartArchive.ChartAreas[pObject.Area].AxisY2.IntervalOffsetType
                        = DateTimeIntervalType.NotSet;
                    ChartArchive.ChartAreas[pObject.Area].AxisY2.IntervalType
                        = DateTimeIntervalType.NotSet;

                    ChartArchive.ChartAreas[pObject.Area].AxisX2.Margin = true;
                }
            }
        }

        /// <summary>
        /// Returns the axes to fixed scaling for the chosen date. For each object, the date ranges
        /// of all objects are first recomputed from selDate. The object's area is then scaled from
        /// the highest and lowest values of every object on the same axis in that area, with the
        /// step taken from CalculateIntervall.
        /// </summary>
        public void DeactivateAutomaticScale(DateTime selDate)
        {
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (dObject.AxType == AxisType.Primary)
                {
                    // This maximum is only provisional. SetY1AndXAxisProximity replaces it with
                    // the area-wide high when the area's lowest value is not negative, and with
                    // NaN when it is.
                    ChartArchive.ChartAreas[dObject.Area].AxisY.Maximum = dObject.MinMaxValsAndUnit.MaxVal;
                    // Recomputes Begin and End for every object, not just this one, so the X range
                    // passed below already matches selDate.
                    SetStartAndEndDate(selDate);
                    double AxisYHigh = GetHighestValueY1Axis(dObject.Area);
                    double AxisYlow = GetLowestValueY1Axis(dObject.Area);
                    double AxisYInterval = GetIntervalY1Axis(AxisYHigh);
                    // The offset of 1 shifts the X-axis intervals by one unit of the X interval
                    // type. DrawChart and DrawParkObject pass the same value.
                    SetY1AndXAxisProximity(
                            dObject.XAxisInterval,
                            dObject.XAxisIntervalType,
                            dObject.Begin,
                            dObject.End,
                            dObject.XAxisLableStyleFormat,
                            AxisYInterval,
                            AxisYlow,
                            AxisYHigh,
                            1,
                            dObject.Area,
                            dObject.View);
                }
                else
                {
                    ChartArchive.ChartAreas[dObject.Area].AxisY2.Maximum = dObject.MinMaxValsAndUnit.MaxVal;
                    SetStartAndEndDate(selDate);
                    double AxisYHigh = GetHighestValueY2Axis(dObject.Area);
                    double AxisYlow = GetLowestValueY2Axis(dObject.Area);
                    double AxisYInterval = GetIntervalY2Axis(AxisYHigh);
                    // The secondary path sets only Y2 and X2. X2 copies its range from the primary
                    // X axis of the area, so that axis must already have been scaled.
                    SetY2AndXAxisProximity(
                        AxisYInterval,
                        AxisYlow,
                        AxisYHigh,
                        dObject.Area);
                }
            }
        }
        /// <summary>
        /// True when any channel object's device group equals the localized sensor-card text.
        /// Objects without a single Channel, such as combined objects, throw a null reference
        /// inside the try and are skipped.
        /// </summary>
        public bool IsSensorChannel()
        {
            ResourceText.InitializeResources();
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                try
                {
                    // The comparison uses the localized resource text, not a literal group name,
                    // so its result depends on the loaded resources.
                    if (dObject.Channel.Device.DeviceGroup.Equals(ResourceText.GetString("frmMain.Sensorcard")))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// clears all series and Y axis labels
        /// </summary>
        public void ClearSeriesAndLabels()
        {
            // Series stay in the collection and only their points are emptied. FillSeries removes
            // the series themselves.
            foreach (Series SerieToBeRemoved in this.ChartArchive.Series)
            {
                SerieToBeRemoved.Points.Clear();
            }
            // Access to the chart areas is wrapped because the chart may have none. The failure is
            // logged as a warning, and the remaining label and title resets are skipped.
            try
            {
                foreach (ChartArea curChartArea in this.ChartArchive.ChartAreas)
                {
                    curChartArea.AxisY.CustomLabels.Clear();
                    curChartArea.AxisY2.CustomLabels.Clear();
                    curChartArea.AxisY.Title = "";
                    curChartArea.AxisY2.Title = "";
                }
            }
            catch (Exception IgnoreException)
            {
                log.Warn("No ChartArea available" + IgnoreException.Message, IgnoreException);
            }
        }
        /// <summary>
        /// Builds 'channel - period' for the window title. The switch reads only pView: Day gives
        /// the long date, Month the year-and-month pattern "y", Year the bare year number, and
        /// Total the localized total text. Any other view returns an empty string.
        /// </summary>
        public string SetFormTitle(PointOfView view, string channel, DateTime curDate, PointOfView pView)
        {
            switch (pView)
            {
                //1.)Day Value
                case PointOfView.Day:
                    return string.Concat(channel,
                                         " - ",
                                         curDate.ToLongDateString());
                //2.)Month Value
                case PointOfView.Month:
                    return string.Concat(channel,
                                         " - ",
                                         curDate.ToString("y"));
                //3.)Year Value
                case PointOfView.Year:
                    return string.Concat(channel,
                                         " - ",
                                         curDate.Year);
                //4.)Total Value
                case PointOfView.Total:
                    return string.Concat(channel,
                                         " - ",
                                         ResourceText.GetString("totalView")
                                         );
            }
            return "";
        }
        /// <summary>
        /// Replaces all chart titles with a single no-data message. It is centred at the top and
        /// docked inside the area named Default.
        /// </summary>
        public void SetEmptyTitles()
        {
            this.ChartArchive.Titles.Clear();
            ResourceText.InitializeResources();
            this.ChartArchive.Titles.Add(ResourceText.GetString("NoDataAvailable"));
            this.ChartArchive.Titles[0].Alignment = ContentAlignment.MiddleCenter;
            this.ChartArchive.Titles[0].Docking = Docking.Top;
            this.ChartArchive.Titles[0].DockInsideChartArea = true;
            this.ChartArchive.Titles[0].DockToChartArea = "Default";
        }

        /// <summary>
        /// Picks the channel whose device names the legend entry: the single Channel when
        /// SumChannels is null, otherwise the first summed channel.
        /// </summary>
        public void SetChartLegendText(DrawChannelObject dObject, Series serie)
        {
            DBChannelDescription chan =
                dObject.SumChannels == null ? dObject.Channel : dObject.SumChannels[0];

            SetChartLegendText(
                dObject.Alltogether,
                GetTitle(dObject),
                GetDBInverterDeviceName(chan.Device),
                serie,
                dObject.Area);
        }
        /// <summary>
        /// Stores the channel title for the primary Y legend. It labels the series with the device
        /// name, or, for combined objects (alltogether), with the localized whole-system text from
        /// the resource file.
        /// </summary>
        public void SetChartLegendText(bool alltogether, string channel, string device, Series serie, string area)
        {
            m_YLegendTitle = channel;
            if (!alltogether)
            {
                serie.LegendText = device;
            }
            else
            {
                ResourceText.InitializeResources();
                serie.LegendText = ResourceText.GetString("frmMain.Gesamtanlage");
            }
        }

        /// <summary>
        /// for park objects
        /// </summary>
        private void DrawParkLegend()
        {
            //Apply the palette colors since they affect the Legend charts
            this.ChartArchive.ApplyPaletteColors();

            //to draw more legends;
            Hashtable chartAreaLegend = new Hashtable();
            // Legend created for the first object found in each area. The Hashtable below maps the
            // area name to it.
            Legend area1Legend;
            // i follows the Series collection in step with the park list. When the legend step
            // throws, continue skips the increment, so i does not advance for that object.
            int i = 0;
            foreach (DrawParkObject dObject in this.m_Park)
            {
                // Creates one legend per chart area. It is named after the area, docked outside
                // it, and starts with a title row for the first object seen there.
                if (!chartAreaLegend.ContainsKey(dObject.Area))
                {
                    area1Legend = new Legend(dObject.Area);
                    area1Legend.DockInsideChartArea = false;
                    area1Legend.DockToChartArea = dObject.Area;
                    AddLegendTitleItem(GetTitle(dObject), area1Legend);
                    chartAreaLegend.Add(dObject.Area, area1Legend);
                }
                Legend usedLegend = null;
                // Finds the legend of this object's area. It was created above if it was missing,
                // so usedLegend is set for every object.
                foreach (DictionaryEntry entry in chartAreaLegend)
                {
                    if (dObject.Area.Equals(entry.Key))
                    {
                        usedLegend = (Legend)entry.Value;
                    }
                }
                try
                {
                    if (dObject.AxType == AxisType.Primary)
                    {
                        if (usedLegend != null)
                        {
                            // Limits each legend to one title row and eight series rows. The title
                            // makes the count 1, series rows are added while the count is at most
                            // 8 (reaching 9), a single '...' row is added at exactly 9, and any
                            // later series are left out.
                            if (usedLegend.CustomItems.Count <= 8)
                            {
                                AddLegendSeriesItem(ChartArchive.Series[i], usedLegend);
                            }
                            else if (usedLegend.CustomItems.Count == 9)
                            {
                                AddLegendMoreItem("...", usedLegend);
                            }
                        }
                    }
                    else
                    {
                        // A secondary-axis object adds its own title row before its series row. A
                        // legend that mixes axes therefore reaches the count limit with fewer
                        // series shown.
                        AddLegendTitleItem(GetTitle(dObject), usedLegend);
                        if (usedLegend != null)
                        {
                            if (usedLegend.CustomItems.Count <= 8)
                            {
                                AddLegendSeriesItem(ChartArchive.Series[i], usedLegend);
                            }
                            else if (usedLegend.CustomItems.Count == 9)
                            {
                                AddLegendMoreItem("...", usedLegend);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                i++;
            }
            // Legends are added to the chart only after the loop, in Hashtable enumeration order,
            // which need not match the order in which the areas were first seen.
            foreach (DictionaryEntry entry in chartAreaLegend)
            {
                Legend legend = (Legend)entry.Value;
                this.ChartArchive.Legends.Add(legend);
            }
        }


        /// <summary>
        /// for channel objects..
        /// </summary>
        private void DrawLegend()
        {
            //Apply the palette colors since they affect the Legend charts
            this.ChartArchive.ApplyPaletteColors();

            //to draw more legends
            Hashtable chartAreaLegend = new Hashtable();
            Legend area1Legend;
            // Index into ChartArchive.Series. DrawChart adds exactly one series per draw object,
            // in list order, after FillSeries has emptied the collection, so Series[i] belongs to
            // draw object i.
            int i = 0;

            // Same per-area legend building as DrawParkLegend, with the same eight-row limit.
            // There is no try block here, so an exception ends the whole legend build.
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (!chartAreaLegend.ContainsKey(dObject.Area))
                {
                    area1Legend = new Legend(dObject.Area);
                    area1Legend.DockInsideChartArea = false;
                    area1Legend.DockToChartArea = dObject.Area;
                    AddLegendTitleItem(GetTitle(dObject), area1Legend);
                    chartAreaLegend.Add(dObject.Area, area1Legend);
                }
                Legend usedLegend = null;
                foreach (DictionaryEntry entry in chartAreaLegend)
                {
                    if (dObject.Area.Equals(entry.Key))
                    {
                        usedLegend = (Legend)entry.Value;
                    }
                }
                if (dObject.AxType == AxisType.Primary)
                {
                    if (usedLegend != null)
                    {
                        if (usedLegend.CustomItems.Count <= 8)
                        {
                            AddLegendSeriesItem(ChartArchive.Series[i], usedLegend);
                        }
                        else if (usedLegend.CustomItems.Count == 9)
                        {
                            AddLegendMoreItem("...", usedLegend);
                        }
                    }
                }
                else
                {
                    AddLegendTitleItem(GetTitle(dObject), usedLegend);
                    if (usedLegend != null)
                    {
                        if (usedLegend.CustomItems.Count <= 8)
                        {
                            AddLegendSeriesItem(ChartArchive.Series[i], usedLegend);
                        }
                        else if (usedLegend.CustomItems.Count == 9)
                        {
                            AddLegendMoreItem("...", usedLegend);
                        }
                    }
                }
                i++;
            }
            foreach (DictionaryEntry entry in chartAreaLegend)
            {
                Legend legend = (Legend)entry.Value;
                this.ChartArchive.Legends.Add(legend);
            }
        }
        /// <summary>
        /// Looks up a legend by its name and removes it at the index found.
        /// </summary>
        public void RemoveSecondLegend(string name)
        {
            this.ChartArchive.Legends.RemoveAt(this.ChartArchive.Legends.GetIndex(name));
        }

        /// <summary>
        /// for second axis!
        /// </summary>
        /// <param name="dObject"></param>
        /// <param name="serie"></param>
        public void SetSecondLegendText(DrawChannelObject dObject, Series serie)
        {
            // Same channel choice as the primary version: the single Channel when SumChannels is
            // null, otherwise the first summed channel.
            DBChannelDescription chan =
                dObject.SumChannels == null ? dObject.Channel : dObject.SumChannels[0];

            SetSecondLegendText(
                GetTitle(dObject),
                GetDBInverterDeviceName(chan.Device),
                serie,
                dObject.Area);
        }
        /// <summary>
        /// Builds the single legend named Second for secondary-axis series, docked to the right and
        /// outside the area of the current object. Only one such legend exists: adding it a second
        /// time throws, and the catch just updates its title, so the title always shows the latest
        /// secondary channel.
        /// </summary>
        private void SetSecondLegendText(string channel, string device, Series serie, string area)
        {
            this.m_Y2LegendTitle = channel;
            serie.LegendText = device;

            //Create a legend
            Legend curLegend = new Legend("Second");
            curLegend.Title = channel;
            //The Legend is to be left-aligned
            curLegend.Alignment = StringAlignment.Near;
            //Set it's docking to the right side of the chart area
            curLegend.Docking = LegendDocking.Right;
            //Set the legend to not found inside the chart area but outside of it
            curLegend.DockInsideChartArea = false;

            //If it is an Inverter Device > it's just the Pvsystem name, else its format is "{DeviceName} {DeviceID}"
            serie.LegendText = device;

            curLegend.Position.Auto = true;
            try
            {
                this.ChartArchive.Legends.Add(curLegend);
            }
            catch (Exception e)
            {
                // The existing Second legend keeps its items and settings, and only its title
                // changes to the current channel.
                this.ChartArchive.Legends["Second"].Title = channel;
                log.Debug("Legend " + curLegend.Name + " is already added to the chart." + e.Message, e);
            }
            // Re-docked on every call, so the legend ends up next to the area of the last
            // secondary object drawn.
            this.ChartArchive.Legends["Second"].DockToChartArea = area;
            //Add the chart serie to the Legend
            this.ChartArchive.Series[serie.Name].Legend = "Second";
        }

        /// <summary>
        /// format is "{DeviceName} {DeviceID}"
        /// </summary>
        /// <param name="dbDevice"></param>
        /// <returns></returns>
        private static string GetDBInverterDeviceName(DBDevice dbDevice)
        {
            ResourceText.InitializeResources();
            // Device groups in this list get the localized inverter label, and the sensor group
            // gets the sensor-card label, each followed by the device's NameIndex. Any other group
            // yields an empty string, which leaves the legend entry blank.
            if (dbDevice.DeviceGroup.Equals("ZentralWechselrichter")
                || dbDevice.DeviceGroup.Equals("Wechselrichter")
                || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig")
                || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig")
                || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
            {
                return String.Format("{0} {1}",ResourceText.GetString("frmMain.Inverter"), dbDevice.NameIndex);
            }
            else if (dbDevice.DeviceGroup.Equals("Sensorkarte"))
            {
                return String.Format("{0} {1}", ResourceText.GetString("frmMain.Sensorcard"), dbDevice.NameIndex);
            }
            return "";
        }



        /// <summary>
        /// Y-Axis Intervall
        /// </summary>
        /// <param name="highestValue"></param>
        /// <returns></returns>
        public double CalculateIntervall(double highestValue)
        {
            // Picks a Y-axis step from fixed bands based on the highest value, with each band's
            // upper bound inclusive. For example, 37 falls in (10, 50] and gives 5, 750 gives 100,
            // 2 gives 0.5, and zero or negative values give 0.1. Every value above one million
            // gets 100000.
            if (highestValue <= 1)
            {
                return 0.1;
            }
            else if (highestValue > 1 && highestValue <= 2)
            {
                return 0.5;
            }
            else if (highestValue > 2 && highestValue <= 10)
            {
                return 1;
            }
            else if (highestValue > 10 && highestValue <= 50)
            {
                return 5;
            }
            else if (highestValue > 50 && highestValue <= 100)
            {
                return 10;
            }
            else if (highestValue > 100 && highestValue <= 500)
            {
                return 50;
            }
            else if (highestValue > 500 && highestValue <= 1000)
            {
                return 100;
            }
            else if (highestValue > 1000 && highestValue <= 50000)
            {
                return 500;
            }
            else if (highestValue > 50000 && highestValue <= 1000000)
            {
                return 10000;
            }
            else
            {
                return 100000;
            }
        }

        /// <summary>
        /// Turns on circle markers for every series already on the chart, whatever its draw object.
        /// RemovePoints sets them back to none.
        /// </summary>
        public void DrawPoints()
        {
            foreach (Series serie in this.ChartArchive.Series)
            {
                serie.MarkerStyle = MarkerStyle.Circle;
            }
        }
        public void RemovePoints()
        {
            foreach (Series serie in this.ChartArchive.Series)
            {
                serie.MarkerStyle = MarkerStyle.None;
            }
        }

        /// <summary>
        /// Adds a chart area and a legend, both named areaName, and copies the axis line and grid
        /// settings of the Default area to the new area. The name is returned so it can be used as
        /// a draw object's Area. The Default area must exist, because its axes are read by name.
        /// </summary>
        public string DrawMoreChartAreas(string areaName)
        {
            ChartArea area2 = new ChartArea();
            area2.Name = areaName;
            this.ChartArchive.ChartAreas.Add(area2.Name);
            Legend legend = new Legend(areaName);
            this.ChartArchive.Legends.Add(legend.Name);
            //ChartArea 2 -------------------------
            //set values in Chart
            this.ChartArchive.ChartAreas[area2.Name].AxisX.LineColor = this.ChartArchive.ChartAreas["Default"].AxisX.LineColor;
            this.ChartArchive.ChartAreas[area2.Name].AxisX.MajorGrid.Enabled = this.ChartArchive.ChartAreas["Default"].AxisX.MajorGrid.Enabled;
            this.ChartArchive.ChartAreas[area2.Name].AxisX.MajorGrid.LineColor = this.ChartArchive.ChartAreas["Default"].AxisX.MajorGrid.LineColor;
            this.ChartArchive.ChartAreas[area2.Name].AxisY.LineColor = this.ChartArchive.ChartAreas["Default"].AxisY.LineColor;
            this.ChartArchive.ChartAreas[area2.Name].AxisY.MajorGrid.Enabled = this.ChartArchive.ChartAreas["Default"].AxisY.MajorGrid.Enabled;
            this.ChartArchive.ChartAreas[area2.Name].AxisY.MajorGrid.LineColor = this.ChartArchive.ChartAreas["Default"].AxisY.MajorGrid.LineColor;
            this.ChartArchive.ChartAreas[area2.Name].AxisY2.LineColor = this.ChartArchive.ChartAreas["Default"].AxisY2.LineColor;
            this.ChartArchive.ChartAreas[area2.Name].AxisY2.MajorGrid.Enabled = this.ChartArchive.ChartAreas["Default"].AxisY2.MajorGrid.Enabled;
            this.ChartArchive.ChartAreas[area2.Name].AxisY2.MajorGrid.LineColor = this.ChartArchive.ChartAreas["Default"].AxisY2.MajorGrid.LineColor;

            // Crossing at zero makes the X axis cross the Y axis at value 0, so negative values
            // are drawn below it.
            this.ChartArchive.ChartAreas[area2.Name].AxisY.Crossing = 0;

            this.ChartArchive.ChartAreas[area2.Name].AxisX.MarksNextToAxis = false;

            // With three or fewer areas, including Default and the new one, the extra areas are
            // aligned below Default. Adding a fourth area turns alignment off for all of them.
            if (this.ChartArchive.ChartAreas.Count <= 3)
            {
                SynchronizeToChartAreas();
            }
            else
            {
                DesynchronizeChartAreas();
            }
            return area2.Name;
        }

        //for the times when more than three chartareas are added
        private void DesynchronizeChartAreas()
        {
            // Setting 'NotSet' as the alignment target releases each extra area from Default.
            // Default itself is not changed.
            foreach (ChartArea area in ChartArchive.ChartAreas)
            {
                if (!area.Name.Equals(("Default")))
                {
                    area.AlignWithChartArea = "NotSet";
                }
            }
        }

        /// <summary>
        /// Makes each extra area compute its inner plot automatically and align with Default
        /// vertically in every respect, so stacked areas line up with Default.
        /// </summary>
        private void SynchronizeToChartAreas()
        {
            ChartArchive.ChartAreas["Default"].InnerPlotPosition.Auto = true;
            foreach (ChartArea area in ChartArchive.ChartAreas)
            {
                if (!area.Name.Equals("Default"))
                {
                    area.InnerPlotPosition.Auto = true;
                    area.AlignOrientation = AreaAlignOrientation.Vertical;
                    area.AlignType = AreaAlignType.All;
                    //set Default as Internal Chart Area always
                    area.AlignWithChartArea = "Default";
                }
            }
        }
        /// <summary>
        /// Removes an area by name and reapplies alignment for the new area count, using the same
        /// three-area threshold as DrawMoreChartAreas. The legend that DrawMoreChartAreas created
        /// for the area is not removed here.
        /// </summary>
        public void RemoveChartArea(string area)
        {
            int index = 0;
            for (int i = 0; i < ChartArchive.ChartAreas.Count; i++)
            {
                ChartArea chA = ChartArchive.ChartAreas[i];
                if (chA.Name.Equals(area))
                {
                    // Index of the last area whose name matches.
                    index = i;
                }
            }

            ChartArchive.ChartAreas.RemoveAt(index);

            if (this.ChartArchive.ChartAreas.Count <= 3)
            {
                SynchronizeToChartAreas();
            }
            else
            {
                DesynchronizeChartAreas();
            }
        }

        /// <summary>
        /// legend no longer needed since we know have channel and device in one dObject
        /// </summary>
        /// <param name="dOject"></param>
        public void AddDrawChannelObject(DrawChannelObject dOject)
        {
            this.listDrawObjects.Add(dOject);
        }
        /// <summary>
        /// Replaces the list with the caller's list object itself rather than a copy, so later
        /// changes made here, for example by AlterChannels, also appear in the caller's list.
        /// </summary>
        public void AddDrawChannelObject(List<DrawChannelObject> dOjects)
        {
            this.listDrawObjects = dOjects;
        }
        /// <summary>
        /// Removes the park object whose PV system has the given ID. When several match, the last
        /// one found is removed. When none matches, Remove(null) leaves the list unchanged.
        /// </summary>
        public void RemoveDrawParkObject(int sysID)
        {
            DrawParkObject remObj = null;
            foreach (DrawParkObject dObj in this.m_Park)
            {
                if (dObj.PVSystem.ID == sysID)
                {
                    remObj = dObj;
                }
            }
            this.m_Park.Remove(remObj);
        }
        /// <summary>
        /// Removes the last draw object in the same area that shows dObject's channel, either as
        /// its single Channel or among its summed channels. dObject serves only as a key, and its
        /// Channel must be set because its ID is read.
        /// </summary>
        public void RemoveDrawChannelObject(DrawChannelObject dObject)
        {
            DrawChannelObject remObj = null;
            foreach (DrawChannelObject dObj in this.listDrawObjects)
            {
                if (dObj.Alltogether)
                {
                    foreach (DBChannelDescription chan in dObj.SumChannels)
                    {
                        if (dObject.Channel.ID == chan.ID && dObject.Area.Equals(dObj.Area))
                        {
                            remObj = dObj;
                        }
                    }
                }
                else
                {
                    if (dObject.Channel.ID == dObj.Channel.ID && dObject.Area.Equals(dObj.Area))
                    {
                        remObj = dObj;
                    }
                }

            }
            this.listDrawObjects.Remove(remObj);
        }

        private double GetHighestValueY2Axis(string chartArea)
        {
            // Starting at 0 keeps the result from going below zero. Secondary maxima of 3 and 7 in
            // an area give 7, while an area whose maxima are all negative gives 0.
            double highestVal = 0;
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (dObject.AxType == AxisType.Secondary && dObject.Area.Equals(chartArea))
                {
                    if (dObject.MinMaxValsAndUnit.MaxVal > highestVal)
                    {
                        highestVal = dObject.MinMaxValsAndUnit.MaxVal;
                    }
                }
            }
            return highestVal;
        }
        private double GetHighestValueY1Axis(string chartArea)
        {
            double highestVal = 0;
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (dObject.AxType == AxisType.Primary && dObject.Area.Equals(chartArea))
                {
                    if (dObject.MinMaxValsAndUnit.MaxVal > highestVal)
                    {
                        highestVal = dObject.MinMaxValsAndUnit.MaxVal;
                    }
                }
            }
            return highestVal;
        }
        private double GetLowestValueY1Axis(string chartArea)
        {
            // Starting at 0 keeps the result from going above zero. Minima of 2 and 5 give 0, and
            // minima of -4 and 1 give -4. A negative result makes the axis setters fall back to
            // automatic scaling.
            double lowestVal = 0;
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (dObject.AxType == AxisType.Primary && dObject.Area.Equals(chartArea))
                {
                    if (dObject.MinMaxValsAndUnit.MinVal < lowestVal)
                    {
                        lowestVal = dObject.MinMaxValsAndUnit.MinVal;
                    }
                }
            }
            return lowestVal;
        }
        private double GetLowestValueY2Axis(string chartArea)
        {
            double lowestVal = 0;
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (dObject.AxType == AxisType.Secondary && dObject.Area.Equals(chartArea))
                {
                    if (dObject.MinMaxValsAndUnit.MinVal < lowestVal)
                    {
                        lowestVal = dObject.MinMaxValsAndUnit.MinVal;
                    }
                }
            }
            return lowestVal;
        }
        /// <summary>
        /// True when any object, in any area, uses the secondary axis. DrawChart uses it to decide
        /// whether to switch Y2 off everywhere.
        /// </summary>
        private bool Y2Axis()
        {
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (dObject.AxType == AxisType.Secondary)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Both Y axes use the same bands from CalculateIntervall.
        /// </summary>
        private double GetIntervalY1Axis(double high)
        {
            return CalculateIntervall(high);
        }
        private double GetIntervalY2Axis(double high)
        {
            return CalculateIntervall(high);
        }

        /// <summary>
        /// Sets each draw object's Begin and End from one date, according to that object's own
        /// View. Unknown views keep their old range.
        /// </summary>
        public void SetStartAndEndDate(DateTime curDate)
        {
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                switch (dObject.View)
                {
                    case PointOfView.Day:
                        dObject.Begin = curDate;
                        // Day covers exactly 24 hours from curDate, including curDate's time of
                        // day.
                        dObject.End = curDate.AddDays(1);
                        break;
                    case PointOfView.Month:
                        // Steps back to the first day of the month and keeps the time of day. On
                        // day 17, for example, Day - 1 = 16 days are subtracted.
                        dObject.Begin = curDate.AddDays((curDate.Day - 1) * -1);
                        // End is midnight at the start of the month's last day. DaysInMonth also
                        // handles leap-year February.
                        dObject.End = new DateTime(curDate.Year, curDate.Month, DateTime.DaysInMonth(curDate.Year, curDate.Month));
                        break;
                    case PointOfView.Year:
                        // Year runs from January 1 to midnight at the start of December 31.
                        dObject.Begin = new DateTime(curDate.Year, 1, 1);
                        dObject.End = new DateTime(curDate.Year, 12, 31);
                        break;
                    case PointOfView.Total:
                        // For the Total view, the database layer supplies the first and last dates
                        // with data, using the summed channels or the single channel.
                        ChartValues chartValues = new ChartValues();
                        if (dObject.Alltogether)
                        {
                            dObject.Begin = chartValues.GetYearMinDate(dObject.Alltogether, dObject.SumChannels.ToArray());
                            dObject.End = chartValues.GetYearMaxDate(dObject.Alltogether, dObject.SumChannels.ToArray());
                        }
                        else
                        {
                            dObject.Begin = chartValues.GetYearMinDate(dObject.Alltogether, new DBChannelDescription[] { dObject.Channel });
                            dObject.End = chartValues.GetYearMaxDate(dObject.Alltogether, new DBChannelDescription[] { dObject.Channel });
                        }
                        break;
                }
            }
        }
        public void AlterChannels(int channelId, string level)
        {
            // The list is copied into an array and then cleared, so the loop can read the old
            // objects while the list is rebuilt in the same order.
            DrawChannelObject[] cObjs = new DrawChannelObject[this.ListDrawObjects.Count];
            this.ListDrawObjects.CopyTo(cObjs);
            this.ListDrawObjects.Clear();
            foreach (DrawChannelObject dObj in cObjs)
            {
                if (dObj.Alltogether)
                {
                    // A combined object gets a new object whose summed channels are the same
                    // devices' channels for channelId at the given level. Only Alltogether and
                    // View are carried over, and the old object's SumChannels list is emptied.
                    DrawChannelObject newDrawObject = new DrawChannelObject();
                    newDrawObject.Alltogether = dObj.Alltogether;
                    DBChannelDescription[] pvChannels = new DBChannelDescription[dObj.SumChannels.Count];
                    dObj.SumChannels.CopyTo(pvChannels);
                    dObj.SumChannels.Clear();
                    foreach (DBChannelDescription chan in pvChannels)
                    {
                        DBChannelDescription newDBChannel = chan.Device.GetChannelDescription(channelId, level);
                        newDrawObject.SumChannels.Add(newDBChannel);
                    }
                    newDrawObject.View = dObj.View;
                    this.ListDrawObjects.Add(newDrawObject);
                }
                else
                {
                    DrawChannelObject newDrawObject;
                    DBChannelDescription newDBChannel;
                    // For channel IDs other than 5, 0, 8 and 6, the object keeps its own channel
                    // number and only the level changes. For those four IDs it switches to
                    // channelId. View and Area are copied, and no other property is.
                    if (channelId != 5 && channelId != 0 && channelId != 8 && channelId != 6)
                    {
                        //Changed for fixing the "No data for Min/Max" Bug
                        newDBChannel = dObj.Channel.Device.GetChannelDescription(dObj.Channel.ChannelID, level);
                    }
                    else
                    {
                        newDBChannel = dObj.Channel.Device.GetChannelDescription(channelId, level);
                    }
                    newDrawObject = new DrawChannelObject(newDBChannel);
                    newDrawObject.View = dObj.View;
                    newDrawObject.Area = dObj.Area;
                    this.ListDrawObjects.Add(newDrawObject);
                }
            }
        }
        /// <summary>
        /// Builds a new list of one-day line-chart objects at the detail level of channelId,
        /// starting at begin, and leaves ListDrawObjects unchanged. Only primary-axis objects are
        /// carried over; secondary ones get no counterpart in the result.
        /// </summary>
        public List<DrawChannelObject> TurnChannelsToDetail(int channelId, DateTime begin)
        {
            DrawChannelObject[] cObjs = new DrawChannelObject[this.ListDrawObjects.Count];
            this.ListDrawObjects.CopyTo(cObjs);
            List<DrawChannelObject> newObjs = new List<DrawChannelObject>();
            foreach (DrawChannelObject dObj in cObjs)
            {
                if (dObj.Alltogether)
                {
                    if (dObj.AxType == AxisType.Primary)
                    {
                        DrawChannelObject newDrawObject = new DrawChannelObject();
                        newDrawObject.Alltogether = dObj.Alltogether;
                        DBChannelDescription[] pvChannels = new DBChannelDescription[dObj.SumChannels.Count];
                        dObj.SumChannels.CopyTo(pvChannels);

                        foreach (DBChannelDescription chan in pvChannels)
                        {
                            DBChannelDescription newDBChannel = chan.Device.GetChannelDescription(channelId, "detail");
                            newDrawObject.SumChannels.Add(newDBChannel);
                        }

                        //change chart type to line
                        newDrawObject.View = PointOfView.Day;
                        newDrawObject.SerieType = SeriesChartType.Line;
                        newDrawObject.Begin = begin;
                        // End is one day after begin, the same span SetStartAndEndDate uses for
                        // the Day view.
                        newDrawObject.End = begin.AddDays(1);

                        newObjs.Add(newDrawObject); 
                    }
                }
                else
                {
                    if (dObj.AxType == AxisType.Primary)//only take the y1 to detail
                    {
                        DBChannelDescription newDBChannel = dObj.Channel.Device.GetChannelDescription(channelId, "detail");
                        DrawChannelObject newDrawObject = new DrawChannelObject(newDBChannel);
                        //change chart type to line
                        newDrawObject.View = PointOfView.Day;
                        newDrawObject.SerieType = SeriesChartType.Line;
                        newDrawObject.Begin = begin;
                        newDrawObject.End = begin.AddDays(1);
                        newObjs.Add(newDrawObject); 
                    }
                }
            }
            return newObjs;

        }
        /// <summary>
        /// Rebuilds the data of all channel objects in two passes. The first pass considers only
        /// single-channel objects in the Default area and records, for each axis, the unit their
        /// maxima will be converted to. The second pass loads each object's minimum, maximum and
        /// unit, rescales single-channel Default-area maxima into that shared unit, then fetches
        /// the values for the object's view and passes them to FillDataPoints.
        /// </summary>
        private void FillSeries(bool kwp)
        {
            ChartUnits chartUnits = new ChartUnits();
            ChartValues chartValues = new ChartValues();
            // Series are removed completely here. ClearSeriesAndLabels then has no series points
            // left to clear and resets only the area labels and titles.
            this.ChartArchive.Series.Clear();
            this.ClearSeriesAndLabels();

            Torvavel.Solar.DatCom.ChartBL.ValuesDataSet.MyDataTable dt;
            double AxisYMaxY1 = 0;
            double AxisYMaxY2 = 0;
            DataUnit DataUnitY1 = null;
            DataUnit DataUnitY2 = null;


            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (!dObject.Alltogether && dObject.Area.Equals("Default"))
                {
                    DBChannelDescription[] chan = new DBChannelDescription[1];
                    chan[0] = dObject.Channel;
                    MinMaxValueAndUnit minMaxValueUnit = chartUnits.GetAxisYMaxAndAxisYMin(chan, dObject.View, dObject.Alltogether, kwp);
                    if (dObject.AxType == AxisType.Primary)
                    {
                        // Maxima are compared after multiplying by each unit's ConversionFactor,
                        // so values in different units can be ranked. DataUnitY1 is taken from
                        // every primary object in turn and ends as the last one's unit, while
                        // DataUnitY2 changes only when a larger secondary maximum is found.
                        if (AxisYMaxY1 <= minMaxValueUnit.MaxVal * minMaxValueUnit.Unit.ConversionFactor)
                        {
                            AxisYMaxY1 = minMaxValueUnit.MaxVal * minMaxValueUnit.Unit.ConversionFactor;
                        }
                        DataUnitY1 = minMaxValueUnit.Unit;
                    }
                    else
                    {
                        if (AxisYMaxY2 <= minMaxValueUnit.MaxVal * minMaxValueUnit.Unit.ConversionFactor)
                        {
                            AxisYMaxY2 = minMaxValueUnit.MaxVal * minMaxValueUnit.Unit.ConversionFactor;
                            DataUnitY2 = minMaxValueUnit.Unit;
                        }
                    }
                }
            }
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                // Objects without data skip the whole reload and keep their previous points and
                // minimum/maximum. DrawChart still gives them a series.
                if (!dObject.HasData)
                {
                    continue;
                }
                dObject.ClearDataPoints();
                // chan holds the single Channel, which is null for combined objects. It is used
                // only in the single-channel branch.
                DBChannelDescription[] chan = new DBChannelDescription[1];
                chan[0] = dObject.Channel;

                if (dObject.Alltogether)
                {
                    // Combined objects get their minimum and maximum over all summed channels and
                    // keep that unit. Only single-channel objects are rescaled below.
                    dObject.MinMaxValsAndUnit = chartUnits.GetAxisYMaxAndAxisYMin(dObject.SumChannels.ToArray(), dObject.View, dObject.Alltogether, kwp);
                }
                else
                {
                    dObject.MinMaxValsAndUnit = chartUnits.GetAxisYMaxAndAxisYMin(chan, dObject.View, dObject.Alltogether, kwp);

                    // Worked example: a maximum of 2500 in a unit with factor 1, shown in a shared
                    // unit with factor 1000, becomes 2500 × 1 / 1000 = 2.5.
                    double ConversionFactor = dObject.MinMaxValsAndUnit.Unit.ConversionFactor;
                    DataUnitFactory dataUnitFactory = DataUnitFactory.Instance(
                            ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                    DataUnit DataUnitElement = null;

                    if (dObject.Area.Equals("Default"))
                    {
                        if (dObject.AxType == AxisType.Primary)
                        {
                            if (DataUnitY1 != null)
                            {
                                DataUnitElement = dataUnitFactory.getDataUnit(DataUnitY1.unitID, DataUnitY1.factorID);
                            }
                        }
                        else
                        {
                            if (DataUnitY2 != null)
                            {
                                DataUnitElement = dataUnitFactory.getDataUnit(DataUnitY2.unitID, DataUnitY2.factorID);
                            }
                        }
                        if (DataUnitElement != null)
                        {
                            dObject.MinMaxValsAndUnit.MaxVal =
                                (dObject.MinMaxValsAndUnit.MaxVal * ConversionFactor) / DataUnitElement.ConversionFactor;
                        }
                        // The unit is cleared and then replaced by the shared unit of the object's
                        // axis. If no shared unit was found for that axis, it stays null.
                        dObject.MinMaxValsAndUnit.Unit = null;

                        if (dObject.AxType == AxisType.Primary)
                        {
                            if (DataUnitY1 != null)
                            {
                                dObject.MinMaxValsAndUnit.Unit = dataUnitFactory.getDataUnit(DataUnitY1.unitID, DataUnitY1.factorID);
                            }
                        }
                        else
                        {
                            if (DataUnitY2 != null)
                            {
                                dObject.MinMaxValsAndUnit.Unit = dataUnitFactory.getDataUnit(DataUnitY2.unitID, DataUnitY2.factorID);
                            }
                        }
                    }
                }

                // Day loads detail values, Month daily values, Year monthly values and Total
                // yearly values, each for Begin to End over the summed channels or the single
                // channel. An unknown view passes null to FillDataPoints.
                switch (dObject.View)
                {
                    case PointOfView.Day:
                        if (dObject.Alltogether)
                        {
                            dt = chartValues.GetDetailsValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, dObject.SumChannels.ToArray());
                        }
                        else
                        {
                            dt = chartValues.GetDetailsValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, new DBChannelDescription[] { dObject.Channel });
                        }
                        break;
                    case PointOfView.Month:
                        if (dObject.Alltogether)
                        {
                            dt = chartValues.GetDayValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, dObject.SumChannels.ToArray());
                        }
                        else
                        {
                            dt = chartValues.GetDayValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, new DBChannelDescription[] { dObject.Channel });
                        }
                        break;
                    case PointOfView.Year:
                        if (dObject.Alltogether)
                        {
                            dt = chartValues.GetMonthValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, dObject.SumChannels.ToArray());
                        }
                        else
                        {
                            dt = chartValues.GetMonthValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, new DBChannelDescription[] { dObject.Channel });
                        }
                        break;
                    case PointOfView.Total:
                        if (dObject.Alltogether)
                        {
                            dt = chartValues.GetYearValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, dObject.SumChannels.ToArray());
                        }
                        else
                        {
                            dt = chartValues.GetYearValues(dObject.Alltogether, kwp, dObject.Begin, dObject.End, new DBChannelDescription[] { dObject.Channel });
                        }
                        break;
                    default:
                        dt = null;
                        break;
                }
                dObject.FillDataPoints(dt);
            }
        }

        /// <summary>
        /// Draws all channel objects. autoScala switches the axes back to automatic scaling at the
        /// end, points adds markers in Day view, kwp requests per-kWp values and units, and
        /// ShowLegend builds the custom per-area legends.
        /// </summary>
        public void DrawChart(bool autoScala, bool kwp, bool points, bool ShowLegend)
        {
            //1.)Clear all series and labels
            this.ClearSeriesAndLabels();

            //2.) Check if there is any data available
            if (!this.HasChannelData())
            {
                // Empty state: no series, no legends, no Y titles on the first area, only the
                // no-data title.
                ChartArchive.Series.Clear();
                this.ChartArchive.Legends.Clear();
                this.ChartArchive.ChartAreas[0].AxisY.Title = "";
                this.ChartArchive.ChartAreas[0].AxisY2.Title = "";
                this.SetEmptyTitles();
                return;
            }

            // Legends are cleared before drawing because DrawLegend and SetSecondLegendText add
            // new ones on every call.
            ChartArchive.Legends.Clear();

            //3.) Fills the ChartSeries
            this.FillSeries(kwp);

            //4.) Check if there is a second axis. If there is no second axis, but this has been enabled
            //    it has to be disabled. We have to clear the datapoints first, thats why FillSeries is call first
            if (!this.Y2Axis() && Y2Enabled())
            {
                // Y2 is switched off in every area, because no object uses a secondary axis
                // anywhere.
                foreach (ChartArea area in this.ChartArchive.ChartAreas)
                {
                    area.AxisY2.Enabled = AxisEnabled.False;
                }
            }

            //5.)Fills the ChartAreas for Axis
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                //5.a)Set view specific point shape
                Series serie = new Series();
                // The chart's automatic legend entries are suppressed. DrawLegend builds the
                // legend rows as custom items instead.
                serie.ShowInLegend = false;
                if (dObject.View == PointOfView.Day)
                {
                    if (points)
                    {
                        serie.MarkerStyle = MarkerStyle.Circle;
                    }
                }
                //5.b)Set series
                this.SetSeries(serie, dObject, kwp);
                // Binds the series to the object's axis for both X and Y, so secondary series are
                // plotted against X2 and Y2.
                this.SetAxisType(serie, dObject.AxType);
                
                //5.c)Do the rest, depending on Axis type 
                if (dObject.AxType == AxisType.Primary)
                {
                    // High, low and interval are computed over all primary objects of this area,
                    // so every object in the same area arrives at the same scale.
                    double AxisYHigh = GetHighestValueY1Axis(dObject.Area);
                    double AxisYlow = GetLowestValueY1Axis(dObject.Area);

                    double AxisYInterval = GetIntervalY1Axis(AxisYHigh);
                    this.SetY1AndXAxisProximity(
                        dObject.XAxisInterval,
                        dObject.XAxisIntervalType,
                        dObject.Begin,
                        dObject.End,
                        dObject.XAxisLableStyleFormat,
                        AxisYInterval,
                        AxisYlow,
                        AxisYHigh,
                        1,
                        dObject.Area,
                        dObject.View);

                    //Get form title
                    if (dObject.Alltogether)
                    {
                        // The title comes from the name of the first summed channel or of the
                        // single channel. With several primary objects, the last one processed
                        // wins.
                        this.formTitle = this.SetFormTitle(dObject.View, dObject.SumChannels[0].Name, dObject.Begin, dObject.View);
                        this.SetChartLegendText(dObject, serie);
                    }
                    else
                    {
                        this.formTitle = this.SetFormTitle(dObject.View, dObject.Channel.Name, dObject.Begin, dObject.View);
                        this.SetChartLegendText(dObject, serie);
                    }

                    //Sets the axis title
                    if (this.HasAxisTitle)
                    {
                        this.AddCustomLabel(dObject, kwp);
                    }
                }
                else
                {
                    //Disables the cursor
                    this.ChartArchive.ChartAreas[0].CursorX.UserEnabled = false;
                    // The cursor settings change only the first chart area, whichever area the
                    // secondary object is in.
                    this.ChartArchive.ChartAreas[0].CursorX.UserSelection = false;
                    this.ChartArchive.ChartAreas[0].CursorY.UserEnabled = false;
                    this.ChartArchive.ChartAreas[0].CursorY.UserSelection = false;

                    //Create a new legend
                    this.SetSecondLegendText(dObject, serie);

                    // The secondary scale is computed the same way, over the area's secondary
                    // objects.
                    double AxisYHigh = GetHighestValueY2Axis(dObject.Area);
                    double AxisYlow = GetLowestValueY2Axis(dObject.Area);

                    double AxisYInterval = GetIntervalY2Axis(AxisYHigh);
                    SetY2AndXAxisProximity(AxisYInterval, AxisYlow, AxisYHigh, dObject.Area);

                    if (this.HasAxisTitle)
                    {
                        this.AddCustomLabel(dObject, kwp);
                    }
                }

                //6.) Adds empty dummy points for bargraphs, missing values
                if (dObject.SerieType == SeriesChartType.Column)
                {
                    // For column series, empty points are inserted at every missing interval
                    // between the X minimum and maximum of the first chart area, so each bar keeps
                    // its slot on the axis.
                    this.ChartArchive.DataManipulator.InsertEmptyPoints(1,
                        dObject.IntervalType,
                        0,
                        dObject.IntervalType,
                        ChartArchive.ChartAreas[0].AxisX.Minimum,
                        ChartArchive.ChartAreas[0].AxisX.Maximum,
                        serie);
                }
                // Sorting by X puts inserted empty points and loaded points into time order.
                serie.Sort(PointsSortOrder.Ascending, "X");
            }

            bool result = false;
            this.ChartArchive.Titles.Clear();
            foreach (DrawChannelObject dObject in this.listDrawObjects)
            {
                if (!result)
                {
                    // result becomes true at the first object with points and is never reset, so
                    // any non-empty object suppresses the no-data title.
                    result = dObject.SeriesPoints.Count > 0;
                }
            }
            if (!result)
            {
                // The no-data title is added here while the series set up above stay on the chart.
                this.ChartArchive.Titles.Add(ResourceText.GetString("NoDataAvailable"));
                this.ChartArchive.Titles[0].Alignment = ContentAlignment.MiddleCenter;
                this.ChartArchive.Titles[0].Docking = Docking.Top;
                this.ChartArchive.Titles[0].DockInsideChartArea = true;
                this.ChartArchive.Titles[0].DockToChartArea = "Default";
            }

            //7.) Uses autoscale
            if (autoScala)
            {
                this.ActivateAutomaticScale();
            }
        
            // listDrawObjects[0] exists here because HasChannelData returned true, which requires
            // at least one object.
            if (listDrawObjects[0].IntervalType == IntervalType.Hours
                && HasSecondXAxisLabel)
            {
                // A light gray band (alpha 20), 24 hours wide, placed every second day, gives
                // alternating day bands on an hourly X axis.
                StripLine slHourOdd = new StripLine();
                //Set Background Color and Backgrounc Gradient Style
                slHourOdd.BackColor = Color.FromArgb(20,Color.Gray);
                //Set interval and offset
                slHourOdd.Interval = 2;
                slHourOdd.IntervalOffset = 0;
                //Set strip width
                slHourOdd.StripWidth = 24;
                slHourOdd.StripWidthType = DateTimeIntervalType.Hours;

                //Set interval type for StripLine
                slHourOdd.IntervalType = DateTimeIntervalType.Days;
                slHourOdd.IntervalOffsetType = DateTimeIntervalType.Hours;
                ChartArchive.ChartAreas["Default"].AxisX.StripLines.Add(slHourOdd);

                // Adds day-spaced custom labels in the ddd format, the abbreviated weekday name,
                // in label row 1 of the Default area's X axis.
                this.ChartArchive.ChartAreas["Default"].AxisX.CustomLabels.Add(1, DateTimeIntervalType.Days,
                    "ddd", 1, LabelMark.LineSideMark);
            }
            if (ShowLegend)
            {
                this.DrawLegend();
            }
        }


        /// <summary>
        /// add Custom Label, if the Axis is already enabled we can
        /// quickly append a second custom label.
        /// </summary>
        private void AddCustomLabel(object d, bool kwp)
        {
            // Picks the park branch or the channel branch by the exact runtime type name of the
            // argument.
            if (d.GetType().Name.Equals("DrawParkObject"))
            {
                DrawParkObject dObject = d as DrawParkObject;
                string output;

                try
                {
                    // With kwp, units whose ID is '1' or 'E' get a '/kWp' suffix, as in 'title
                    // [unit/kWp]'. Other units, and the non-kwp case, give 'title [unit]'. Any
                    // failure produces an empty string.
                    if (kwp)
                    {
                        if (dObject.MinMaxValsAndUnit.Unit.unitID.Equals("1") || dObject.MinMaxValsAndUnit.Unit.unitID.Equals("E"))
                        {
                            try
                            {
                                output = string.Format("{0} [{1}{2}]",
                                                       GetTitle(dObject),
                                                       dObject.MinMaxValsAndUnit.Unit.Name,
                                                       "/kWp");
                            }
                            catch (Exception)
                            {
                                output = "";
                            }
                        }
                        else
                        {
                            try
                            {
                                output = string.Format("{0} [{1}]",
                                                            GetTitle(dObject),
                                                            dObject.MinMaxValsAndUnit.Unit.Name);
                            }
                            catch (Exception)
                            {
                                output = "";
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            output = string.Format("{0} [{1}]",
                                                       GetTitle(dObject),
                                                       dObject.MinMaxValsAndUnit.Unit.Name);
                        }
                        catch (Exception)
                        {
                            output = "";
                        }
                    }
                    // The title is written only while the area's Y axis has no custom labels. Park
                    // objects never set a Y2 title.
                    if (dObject != null
                        && ChartArchive.ChartAreas[dObject.Area].AxisY.CustomLabels.Count == 0)
                    {
                        this.ChartArchive.ChartAreas[dObject.Area].AxisY.Title = output;
                    }
                }
                catch (Exception)
                {
                    output = "";
                }
            }
            else
            {
                DrawChannelObject dObject = d as DrawChannelObject;
                string output;
                try
                {
                    // Unit ID '1A' takes its label from the PV system's currency code. The PV
                    // system is refreshed from the session first, so the currency is reloaded.
                    if (dObject.MinMaxValsAndUnit.Unit.unitID.Equals("1A"))
                    {
                        try
                        {
                            NHibernateSessionManager.Instance.Refresh(dObject.Channel.Device.PVSystem);
                            output = GetTitle(dObject) + " [" + dObject.Channel.Device.PVSystem.Currency.Code + "]";
                        }
                        catch (Exception)
                        {
                            // An object without a single Channel throws above and falls back to
                            // the PV system of the first summed channel.
                            NHibernateSessionManager.Instance.Refresh(dObject.SumChannels[0].Device.PVSystem);
                            output = GetTitle(dObject) + " [" + dObject.SumChannels[0].Device.PVSystem.Currency.Code + "]";
                        }
                        if (dObject.AxType == AxisType.Primary)
                        {
                            if (ChartArchive.ChartAreas[dObject.Area].AxisY.CustomLabels.Count == 0)
                            {
                                this.ChartArchive.ChartAreas[dObject.Area].AxisY.Title = output;
                            }
                        }
                        else
                        {
                            if (ChartArchive.ChartAreas[dObject.Area].AxisY2.CustomLabels.Count == 0)
                            {
                                this.ChartArchive.ChartAreas[dObject.Area].AxisY2.Title = output;
                            }
                        }
                    }
                    else
                    {
                        if (kwp)
                        {
                            if (dObject.MinMaxValsAndUnit.Unit.unitID.Equals("1") || dObject.MinMaxValsAndUnit.Unit.unitID.Equals("E"))
                            {
                                try
                                {
                                    output = GetTitle(dObject) + " [" + dObject.MinMaxValsAndUnit.Unit.Name + "/kWp" + "]";
                                }
                                catch (Exception)
                                {
                                    output = "";
                                }
                            }
                            else
                            {
                                try
                                {
                                    output = GetTitle(dObject) + " [" + dObject.MinMaxValsAndUnit.Unit.Name + "]";
                                }
                                catch (Exception)
                                {
                                    output = "";
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                output = GetTitle(dObject) + " [" + dObject.MinMaxValsAndUnit.Unit.Name + "]";
                            }
                            catch (Exception)
                            {
                                output = "";
                            }
                        }
                    }
                }
                catch
                {
                    output = "";
                }

                // Applies the title again after the try block. On any failure output is empty, so
                // the axis title is blanked whenever the axis has no custom labels.
                if (dObject.AxType == AxisType.Primary)
                {
                    if (ChartArchive.ChartAreas[dObject.Area].AxisY.CustomLabels.Count == 0)
                    {
                        this.ChartArchive.ChartAreas[dObject.Area].AxisY.Title = output;
                    }
                }
                else
                {
                    if (ChartArchive.ChartAreas[dObject.Area].AxisY2.CustomLabels.Count == 0)
                    {
                        this.ChartArchive.ChartAreas[dObject.Area].AxisY2.Title = output;
                    }
                }
            }
        }

        /// <summary>
        /// True when any area has its secondary Y axis switched on.
        /// </summary>
        private bool Y2Enabled()
        {
            foreach (ChartArea area in this.ChartArchive.ChartAreas)
            {
                if (area.AxisY2.Enabled == AxisEnabled.True)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Switches on and scales the secondary Y axis of an area with a fixed minimum, maximum and
        /// interval, hides its grid lines, and gives the secondary X axis the range of the primary
        /// one.
        /// </summary>
        private void SetY2AndXAxisProximity(double AxisYInterval, double AxisYMinimum,
            double AxisYMaximum, string area)
        {
            Axis yAxis = this.ChartArchive.ChartAreas[area].AxisY2;
            Axis xAxis = this.ChartArchive.ChartAreas[area].AxisX2;

            //Set the value of StartFromZero
            if (AxisYMinimum < 0)
            {
                // With negative data, X2 also gets an automatic interval. Its minimum and maximum
                // are still reassigned from AxisX just below.
                xAxis.StartFromZero = true;
                xAxis.Interval = double.NaN;
                xAxis.Minimum = double.NaN;
                xAxis.Maximum = double.NaN;
            }
            else
            {
                xAxis.Minimum = ChartArchive.ChartAreas[area].AxisX.Minimum;
                xAxis.Maximum = ChartArchive.ChartAreas[area].AxisX.Maximum;
            }
            // In both branches X2 ends up with the primary X axis's range, so the primary axis
            // must be scaled before this call.
            xAxis.Minimum = ChartArchive.ChartAreas[area].AxisX.Minimum;
            xAxis.Maximum = ChartArchive.ChartAreas[area].AxisX.Maximum;

            yAxis.Enabled = AxisEnabled.True;
            //Set ChartArea's minimum and maximum Y-Axis value
            yAxis.Minimum = AxisYMinimum;
            yAxis.Maximum = AxisYMaximum;

            //set 2nd y axis major grid lines to transparent
            yAxis.MajorGrid.LineColor = Color.Transparent;

            //Set the Y-Axis interval value
            yAxis.Interval = AxisYInterval;

            //Axis font set to smaller font size
            yAxis.TitleFont = new Font("Arial", 10);

            yAxis.StartFromZero = true;
        }
        /// <summary>
        /// Sets up an area's X axis (zoomable, cursor selection, interval, padded range and label
        /// format) and its primary Y axis, and copies the X interval settings to X2. NaN Y
        /// arguments, as passed for parks, fail the '&lt; 0' test, so the NaNs become minimum,
        /// maximum and interval and the Y axis scales automatically.
        /// </summary>
        private void SetY1AndXAxisProximity(
            int AxisXInterval,
            DateTimeIntervalType AxisXIntervalType,

            DateTime AxisXMinimum,
            DateTime AxisXMaximum,
            string AxisXLabelStyleFormat,

            double AxisYInterval,
            double AxisYMinimum,
            double AxisYMaximum,
            int AxisXIntervalOffset,
            string area,
            PointOfView pView)
        {
            // The static form instance, when one exists, receives the unpadded range as From and
            // To, before the per-view padding below.
            frmArchiveInverter parent = frmArchiveInverter.myInstance;
            if (parent != null)
            {
                parent.To = AxisXMaximum;
                parent.From = AxisXMinimum;
            }
            if (pView == PointOfView.Day)
            {
                // In Day view the first series on the chart, whichever area it is in, gets outside
                // labels and no gradient.
                ChartArchive.Series[0].CustomAttributes = "LabelStyle=outside";
                ChartArchive.Series[0].BackGradientType = GradientType.None;
            }
            if (pView == PointOfView.Month)
            {
                // Month: from one day before Begin to 23 hours after End. A month whose End is
                // midnight of day 30 therefore ends at 23:00 on day 30.
                AxisXMinimum = AxisXMinimum.AddDays(-1);
                AxisXMaximum = AxisXMaximum.AddHours(23);
            }
            if (pView == PointOfView.Year)
            {
                // Year: from one month before Begin to 23 hours after End.
                AxisXMinimum = AxisXMinimum.AddMonths(-1);
                AxisXMaximum = AxisXMaximum.AddHours(23);
            }
            if (pView == PointOfView.Total)
            {
                // Total: from one year before the data range to five years after it.
                AxisXMinimum = AxisXMinimum.AddYears(-1);
                AxisXMaximum = AxisXMaximum.AddYears(5);
            }
            this.ChartArchive.ChartAreas[area].CursorX.IntervalType = AxisXIntervalType;
            this.ChartArchive.ChartAreas[area].CursorX.UserSelection = true;


            this.ChartArchive.ChartAreas[area].AxisX.View.Zoomable = true;
            this.ChartArchive.ChartAreas[area].AxisX.ScrollBar.PositionInside = true;

            this.ChartArchive.ChartAreas[area].AxisX.Margin = true;

            this.ChartArchive.ChartAreas[area].AxisX.IntervalType = AxisXIntervalType;
            this.ChartArchive.ChartAreas[area].AxisX.Interval = AxisXInterval;
            this.ChartArchive.ChartAreas[area].AxisX.IntervalOffset = AxisXIntervalOffset;
            this.ChartArchive.ChartAreas[area].AxisX.IntervalOffsetType = AxisXIntervalType;

            // The chart axis works in OLE Automation date numbers, so the DateTime limits are
            // converted with ToOADate.
            this.ChartArchive.ChartAreas[area].AxisX.Minimum = AxisXMinimum.ToOADate();
            this.ChartArchive.ChartAreas[area].AxisX.Maximum = AxisXMaximum.ToOADate();
            this.ChartArchive.ChartAreas[area].AxisX.LabelStyle.Format = AxisXLabelStyleFormat;

            // '#.##' shows at most two decimals with no trailing zeros. Under .NET custom
            // formatting, a value of 0 renders as an empty label.
            this.ChartArchive.ChartAreas[area].AxisY.LabelStyle.Format = "#.##";

            //Set the value of StartFromZero
            if (AxisYMinimum < 0)
            {
                // Negative data lets the chart choose the Y range and interval. Otherwise the
                // caller's fixed range and interval are used.
                this.ChartArchive.ChartAreas[area].AxisY.StartFromZero = true;
                this.ChartArchive.ChartAreas[area].AxisY.Minimum = double.NaN;
                this.ChartArchive.ChartAreas[area].AxisY.Maximum = double.NaN;
                this.ChartArchive.ChartAreas[area].AxisY.Interval = double.NaN;
            }
            else
            {
                //Set ChartArea's minimum and maximum Y-Axis value
                this.ChartArchive.ChartAreas[area].AxisY.Interval = AxisYInterval;
                this.ChartArchive.ChartAreas[area].AxisY.Minimum = AxisYMinimum;
                this.ChartArchive.ChartAreas[area].AxisY.Maximum = AxisYMaximum;
            }
            this.ChartArchive.ChartAreas[area].AxisY.TitleFont = new Font("Arial", 10);


            this.ChartArchive.ChartAreas[area].AxisX2.Margin = true;

            this.ChartArchive.ChartAreas[area].AxisX2.IntervalType = AxisXIntervalType;
            this.ChartArchive.ChartAreas[area].AxisX2.Interval = AxisXInterval;
            this.ChartArchive.ChartAreas[area].AxisX2.IntervalOffset = AxisXIntervalOffset;
            this.ChartArchive.ChartAreas[area].AxisX2.IntervalOffsetType = AxisXIntervalType;

            // The X axis crosses the Y axis at value 0, the same setting DrawMoreChartAreas
            // applies to new areas.
            this.ChartArchive.ChartAreas[area].AxisY.Crossing = 0;
        }
        /// <summary>
        /// Puts the series on the primary or secondary axis for both X and Y, and switches off the
        /// X2 axis of the Default area on every call.
        /// </summary>
        private void SetAxisType(Series serie, AxisType axType)
        {
            serie.YAxisType = axType;
            serie.XAxisType = axType;
            this.ChartArchive.ChartAreas["Default"].AxisX2.Enabled = AxisEnabled.False;
        }
        /// <summary>
        /// Returns the display title of an object's channel, taken from the single Channel or else
        /// the first summed channel. Sensor-group channels 340 to 345 use their ResID resource text
        /// when Name equals the literal listed for that ID, and their stored Name otherwise. Other
        /// sensor channel IDs return an empty string, and non-sensor channels look up their Name as
        /// a resource key.
        /// </summary>
        private static string GetTitle(object d)
        {
            DBChannelDescription chan;
            string title = "";
            ResourceText.InitializeResources();
            DrawChannelObject dObj = (DrawChannelObject)d;
            if (dObj.Channel != null)
            {
                chan = dObj.Channel;
            }
            else
            {
                chan = dObj.SumChannels[0];
            }
            if (chan.Device.DeviceGroup.Equals("Sensorkarte"))
            {
                switch (chan.ChannelID)
                {
                    case 340:
                        if (chan.Name.Equals("Temperatur 1"))
                        {
                            title = ResourceText.GetString(chan.ResID);
                        }
                        else
                        {
                            title = chan.Name;
                        }
                        break;
                    case 341:
                        if (chan.Name.Equals("Temperatur 2"))
                        {
                            title = ResourceText.GetString(chan.ResID);
                        }
                        else
                        {
                            title = chan.Name;
                        }
                        break;
                    case 342:
                        if (chan.Name.Equals("Einstrahlung"))
                        {
                            title = ResourceText.GetString(chan.ResID);
                        }
                        else
                        {
                            title = chan.Name;
                        }
                        break;

                    case 343:
                        if (chan.Name.Equals("Digital 1"))
                        {
                            title = ResourceText.GetString(chan.ResID);
                        }
                        else
                        {
                            title = chan.Name;
                        }
                        break;
                    case 344:
                        if (chan.Name.Equals("Digital 2"))
                        {
                            title = ResourceText.GetString(chan.ResID);
                        }
                        else
                        {
                            title = chan.Name;
                        }
                        break;
                    case 345:
                        if (chan.Name.Equals("Strom"))
                        {
                            title = ResourceText.GetString(chan.ResID);
                        }
                        else
                        {
                            title = chan.Name;
                        }
                        break;
                }
            }
            else
            {
                title = ResourceText.GetString(chan.Name);
            }
            return title;
        }

        /// <summary>
        /// Fills a chart series from a channel object's points, adds a tooltip to each point with
        /// date, device, value and unit, and appends the series to the chart in the object's area.
        /// </summary>
        private void SetSeries(Series serie, DrawChannelObject dObject, bool kwp)
        {
            serie.Type = dObject.SerieType;
            string unit;
            string device;
            DBChannelDescription channelDescription;
            // Combined objects are labelled with the name of the first summed channel's PV system,
            // single ones with the inverter or sensor label.
            if (dObject.Channel == null)
            {
                channelDescription = dObject.SumChannels[0];
                device = channelDescription.Device.PVSystem.Name;
            }
            else
            {
                channelDescription = dObject.Channel;
                device = GetDBInverterDeviceName(channelDescription.Device);
            }
            // Unit '1A' is shown as the currency code. Any other unit shows its name, with '/kWp'
            // appended when kwp is set.
            if (dObject.MinMaxValsAndUnit.Unit.unitID.Equals("1A"))
            {
                NHibernateSessionManager.Instance.Refresh(channelDescription.Device.PVSystem);
                unit = channelDescription.Device.PVSystem.Currency.Code;
            }
            else if (kwp)
            {
                try
                {
                    unit = dObject.MinMaxValsAndUnit.Unit.Name + "/kWp";
                }
                catch (Exception)
                {
                    unit = dObject.MinMaxValsAndUnit.Unit.Name + "/kWp";
                }
            }
            else
            {
                try
                {
                    unit = dObject.MinMaxValsAndUnit.Unit.Name;
                }
                catch (Exception)
                {
                    unit = dObject.MinMaxValsAndUnit.Unit.Name;
                }
            }
            if (dObject.SeriesPoints.Count > 0)
            {
                foreach (DataPoint point in dObject.SeriesPoints)
                {
                    // Line series show date and short time ('g'), others such as columns only the
                    // short date ('d'). #VALY is a chart keyword that is replaced with the point's
                    // Y value.
                    if (serie.ChartType.Equals(SeriesChartType.Line.ToString()))
                    {
                        point.ToolTip = DateTime.FromOADate(point.XValue).ToString("g") + " " + device + ": #VALY " + unit;
                    }
                    else
                    {
                        point.ToolTip = DateTime.FromOADate(point.XValue).ToString("d") + " " + device + ": #VALY " + unit;
                    }
                    foreach (ChartMinMaxDataPoints minMax in dObject.MinMaxPoints)
                    {
                        // A point whose time equals a min/max record's MaxDate gets that record's
                        // min/max text appended to its tooltip.
                        if (DateTime.FromOADate( point.XValue).Equals(minMax.MaxDate))
                        {
                            point.ToolTip += minMax.StrMinMaxDatas(dObject.MinMaxValsAndUnit.Unit);
                        }
                    }
                    serie.Points.Add(point);
                }
            }
            else
            {
                // Without points, a single zero-valued point is added so the series is never
                // empty.
                DateTime tmpEmptyDateTime = new DateTime(2007, 1, 1);
                serie.Points.AddXY(tmpEmptyDateTime.ToOADate(), (Double)0);
            }
            this.ChartArchive.Series.Add(serie);
            // The series just added is the last in the collection, so index Count - 1 is used to
            // assign its chart area.
            this.ChartArchive.Series[this.ChartArchive.Series.Count - 1].ChartArea = dObject.Area;
        }

        /// <summary>
        /// Park version of SetSeries. The device label is the PV system's name, the unit is empty
        /// when the object has no unit, and neither currency nor min/max text is added.
        /// </summary>
        private void SetParkSeries(Series serie, DrawParkObject dObject, bool kwp)
        {
            serie.Type = dObject.SerieType;
            string unit="";
            if (dObject.MinMaxValsAndUnit.Unit != null)
            {
                unit = dObject.MinMaxValsAndUnit.Unit.Name;
            }
            string device = dObject.PVSystem.Name;

                if (dObject.MinMaxValsAndUnit.Unit != null)
                {
                    if (kwp)
                    {
                        try
                        {
                            unit = dObject.MinMaxValsAndUnit.Unit.Name + "/kWp";
                        }
                        catch (Exception)
                        {
                            unit = dObject.MinMaxValsAndUnit.Unit.Name + "/kWp";
                        }
                    }
                    else
                    {
                        try
                        {
                            unit = dObject.MinMaxValsAndUnit.Unit.Name;
                        }
                        catch (Exception)
                        {
                            unit = dObject.MinMaxValsAndUnit.Unit.Name;
                        }
                    }
                }
            if (dObject.SeriesPoints.Count > 0)
            {
                foreach (DataPoint point in dObject.SeriesPoints)
                {
                    if (serie.ChartType.Equals(SeriesChartType.Line.ToString()))
                    {
                        point.ToolTip = DateTime.FromOADate(point.XValue).ToString("g") + " " + device + ": #VALY " + unit;
                    }
                    else
                    {
                        point.ToolTip = DateTime.FromOADate(point.XValue).ToString("d") + " " + device + ": #VALY " + unit;
                    }
                    serie.Points.Add(point);
                }
            }
            else
            {
                DateTime tmpEmptyDateTime = new DateTime(2007, 1, 1);
                serie.Points.AddXY(tmpEmptyDateTime.ToOADate(), (Double)0);
            }

            this.ChartArchive.Series.Add(serie);
            this.ChartArchive.Series[this.ChartArchive.Series.Count - 1].ChartArea = dObject.Area;
        }

        /// <summary>
        /// Draws the park list. Returns false, with the no-data title, when no PV system has
        /// inverter devices, and true otherwise. Series named Series1, Series2 and so on are
        /// created only for park objects that have a PV system with inverters.
        /// </summary>
        public bool DrawParkObject(bool autoScala, bool kWp, bool Points, bool ShowInLegend)
        {
            //1.)Clear all series and labels
            this.ClearSeriesAndLabels();

            //2.) Check if there is any data available
            if (!this.HasParkData())
            {
                this.ChartArchive.Series.Clear();
                this.ChartArchive.Legends.Clear();
                ChartArchive.ChartAreas[0].AxisY.Title = "";
                ChartArchive.ChartAreas[0].AxisY2.Title = "";
                this.SetEmptyTitles();
                return false;
            }

            this.ChartArchive.Legends.Clear();

            //3.) Fills the ChartSeries
            this.FillParkSeries(kWp);

            //5.)Fills the ChartAreas for Axis
            //StringBuilder sb to insert empty dummy points in a bargraph
            ResourceText.InitializeResources();
            StringBuilder sb = new StringBuilder();
            // i starts at 1 for the series names and also tells when a comma separator is needed
            // in sb.
            int i = 1;
            PointOfView pIntType;
            foreach (DrawParkObject dObject in this.Park)
            {
                if (dObject.PVSystem != null)
                {
                    try
                    {
                        // Objects whose system has no inverter devices, or whose devices cannot be
                        // read, get no series and do not advance i.
                        if (dObject.PVSystem.InverterDevices.Count == 0)
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    pIntType = dObject.View;
                    if (i > 1)
                    {
                        sb.Append(",");
                    }
                    //5.a)Set view specific point shape
                    Series serie = new Series("Series" + i++);
                    // The name was built before i was incremented, so the first series is Series1.
                    // sb collects the names as a comma-separated list for the empty-point step.
                    serie.ShowInLegend = false;
                    sb.Append(serie.Name);
                    if (dObject.View == PointOfView.Day)
                    {
                        if (Points)
                        {
                            serie.MarkerStyle = MarkerStyle.Circle;
                        }
                    }
                    //5.b)Set series
                    this.SetParkSeries(serie, dObject, kWp);

                    // The NaN Y values hand Y scaling to the chart, because NaN < 0 is false and
                    // the NaNs are assigned as the limits.
                    SetY1AndXAxisProximity(
                            dObject.XAxisInterval,
                            dObject.XAxisIntervalType,
                            dObject.Begin,
                            dObject.End,
                            dObject.XAxisLableStyleFormat,
                            double.NaN,
                            double.NaN,
                            double.NaN,
                            1,
                            dObject.Area,
                            dObject.View);

                    // Only the Day view with Alltogether labels the series with the whole-system
                    // text. All other cases use the PV system name.
                    if (pIntType == PointOfView.Day && dObject.Alltogether)
                    {
                        this.SetChartLegendText(true,ResourceText.GetString(dObject.Channel.Name),
                                dObject.PVSystem.Name, serie, dObject.Area);
                    }
                    else
                    {
                        this.SetChartLegendText(false, ResourceText.GetString(dObject.Channel.Name),
                                dObject.PVSystem.Name, serie, dObject.Area);
                    }
                    
                        // AddCustomLabel runs for every drawn park object, regardless of
                        // HasAxisTitle.
                        this.AddCustomLabel(dObject, kWp);
                }
            }
            //6.) Adds empty dummy points for bargraphs, missing values
            try
            {
                // Empty points are inserted in one call for all collected series, unless the first
                // park object is a line chart. Failures, for example a missing park entry, are
                // logged at info level.
                if (Park != null && sb.Length > 0 && this.Park[0].SerieType != SeriesChartType.Line)
                {
                    this.ChartArchive.DataManipulator.InsertEmptyPoints(1,
                        this.Park[0].IntervalType,
                        0,
                        this.Park[0].IntervalType,
                        ChartArchive.ChartAreas[0].AxisX.Minimum,
                        ChartArchive.ChartAreas[0].AxisX.Maximum,
                        sb.ToString());

                }
            }
            catch (Exception e)
            {
                log.Info(e.Message);
            }

            //7.) Uses autoscale
            if (autoScala)
            {
                this.ParkActivateAutomaticScale();
            }
            // Park[0] is read here even if it was skipped above. HasParkData guarantees that the
            // list has at least one entry.
            if (Park[0].IntervalType == IntervalType.Hours
                && HasSecondXAxisLabel)
            {
                StripLine slHourOdd = new StripLine();
                //Set Background Color and Backgrounc Gradient Style
                slHourOdd.BackColor = Color.FromArgb(20, Color.Gray);
                //Set interval and offset
                slHourOdd.Interval = 2;
                slHourOdd.IntervalOffset = 0;
                //Set strip width
                slHourOdd.StripWidth = 24;
                slHourOdd.StripWidthType = DateTimeIntervalType.Hours;

                //Set interval type for StripLine
                slHourOdd.IntervalType = DateTimeIntervalType.Days;
                slHourOdd.IntervalOffsetType = DateTimeIntervalType.Hours;

                
                ChartArchive.ChartAreas["Default"].AxisX.StripLines.Add(slHourOdd);
                this.ChartArchive.ChartAreas["Default"].AxisX.CustomLabels.Add(1, DateTimeIntervalType.Days, 
                    "ddd", 1, LabelMark.LineSideMark);
            }
            if (ShowInLegend)
            {
                this.DrawParkLegend();
            }
            return true;
        }
        /// <summary>
        /// Loads park values and rescales each park object's maximum into the unit chosen by
        /// GetMaxDataUnit. The view picks the query: Day uses three-day, combined or single-system
        /// detail values, while Month, Year and Total use day, month and year values of the
        /// object's own PVSystem.
        /// </summary>
        private void FillParkSeries(bool kWp)
        {
            ChartUnits chartUnits = new ChartUnits();
            ChartValues chartValues = new ChartValues();
            this.ChartArchive.Series.Clear();
            Torvavel.Solar.DatCom.ChartBL.ValuesDataSet.MyDataTable dt;
            double AxisYMax = 0;

            // The target unit is chosen once, across all park objects, before any values are
            // loaded.
            DataUnit DataUnitElement = this.GetMaxDataUnit(kWp);

            foreach (DrawParkObject dObject in this.Park)
            {
                if (!dObject.HasData)
                {
                    continue;
                }
                dObject.ClearDataPoints();
                switch (dObject.View)
                {
                    case PointOfView.Day:

                        // In Day view the ThreeDays value type takes precedence over Alltogether.
                        if (dObject.ChartValuesObjectType == ChartValuesObjectType.ThreeDays)
                        {
                            dt = chartValues.GetParkThreeDaysValues(dObject.Begin,
                                dObject.End,
                                dObject.SumPVSystems.ToArray());
                        }
                        else if (dObject.Alltogether)
                        {
                            dt = chartValues.GetParkDetailsValues(true, kWp, dObject.Begin, dObject.End,
                                5, dObject.SumPVSystems.ToArray());
                        }
                        else
                        {
                            dt = chartValues.GetParkDetailsValues(false, kWp, dObject.Begin, dObject.End,
                                5, new DBPVSystem[] { dObject.PVSystem });
                        }
                        break;
                    case PointOfView.Month:
                        //There are no details Park-Values
                        dt = chartValues.GetParkDayValues(kWp, dObject.Begin, dObject.End, 0, new DBPVSystem[] { dObject.PVSystem });
                        break;
                    case PointOfView.Year:
                        dt = chartValues.GetParkMonthValues(kWp, dObject.Begin, dObject.End, 0, new DBPVSystem[] { dObject.PVSystem });
                        break;
                    case PointOfView.Total:
                        dt = chartValues.GetParkYearValues(kWp, dObject.Begin, dObject.End, 0, new DBPVSystem[] { dObject.PVSystem });
                        break;
                    default:
                        dt = null;
                        break;
                }
                // For each PV system with inverters, dObject.MinMaxValsAndUnit is replaced by the
                // minimum and maximum over the channels matching ChannelID on its inverter
                // devices, so the values of the last qualifying system remain.
                foreach (DBPVSystem pvSystem in dObject.SumPVSystems)
                {
                    try
                    {
                        if (pvSystem.InverterDevices.Count == 0)
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    double highest = 0;
                    List<DBChannelDescription> DBChannels = new List<DBChannelDescription>();
                    try
                    {
                        foreach (DBDevice device in pvSystem.InverterDevices)
                        {
                            DBChannelDescription DBChan = device.GetChannelDescriptionByChannelID(dObject.ChannelID);
                            if (DBChan != null)
                            {
                                DBChannels.Add(DBChan);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (DBChannels.Count == 0)
                    {
                        continue;
                    }
                    // The channels are always queried as combined (true), whatever the object's
                    // Alltogether flag.
                    dObject.MinMaxValsAndUnit = chartUnits.GetAxisYMaxAndAxisYMin(DBChannels.ToArray(), dObject.View, true, kWp);
                    try
                    {
                        double ConversionFactor = dObject.MinMaxValsAndUnit.Unit.ConversionFactor;

                        DataUnitFactory dataUnitFactory = DataUnitFactory.Instance(
                                ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));

                        // If GetMaxDataUnit found nothing, DataUnitElement is null and this line
                        // throws. The empty catch then leaves MaxVal and Unit as
                        // GetAxisYMaxAndAxisYMin returned them.
                        DataUnitElement = dataUnitFactory.getDataUnit(DataUnitElement.unitID, DataUnitElement.factorID);

                        dObject.MinMaxValsAndUnit.MaxVal =
                            (dObject.MinMaxValsAndUnit.MaxVal * ConversionFactor) / DataUnitElement.ConversionFactor;
                        dObject.MinMaxValsAndUnit.Unit = null;

                        dObject.MinMaxValsAndUnit.Unit = dataUnitFactory.getDataUnit(DataUnitElement.unitID, DataUnitElement.factorID);

                        // highest restarts at 0 for each system, so it equals this system's
                        // rescaled maximum. AxisYMax adds it up for stacked or combined charts and
                        // keeps the larger value otherwise: maxima 3 and 4 give 7 or 4.
                        highest += dObject.MinMaxValsAndUnit.MaxVal;
                        if (dObject.SerieType == SeriesChartType.StackedColumn || dObject.Alltogether)
                        {
                            AxisYMax = AxisYMax + highest;
                            
                        }
                        else if(highest > AxisYMax)
                        {
                            AxisYMax = highest;
                        }
                    }
                    catch (Exception) { }
                }
                dObject.FillDataPoints(dt);
            }
        }
        /// <summary>
        /// Returns the unit of the largest primary-axis park maximum, ranked after multiplying by
        /// each unit's ConversionFactor. Returns null when no primary object has a system with
        /// matching inverter channels.
        /// </summary>
        private DataUnit GetMaxDataUnit(bool kWp)
        {
            double highestVal = 0;
            DataUnit DataUnitElement = null;
            ChartUnits chartUnits = new ChartUnits();
            foreach (DrawParkObject dObject in this.Park)
            {
                foreach (DBPVSystem pvSystem in dObject.SumPVSystems)
                {
                    try
                    {
                        if (pvSystem.InverterDevices.Count == 0)
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (dObject.AxType == AxisType.Primary)
                    {
                        List<DBChannelDescription> DBChannels = new List<DBChannelDescription>();
                        try
                        {
                            foreach (DBDevice device in pvSystem.InverterDevices)
                            {
                                DBChannelDescription DBChan = device.GetChannelDescriptionByChannelID(dObject.ChannelID);
                                if (DBChan != null)
                                {
                                    DBChannels.Add(DBChan);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        if (DBChannels.Count > 0)
                        {
                            MinMaxValueAndUnit minMaxValueUnit = chartUnits.GetAxisYMaxAndAxisYMin(DBChannels.ToArray(), dObject.View, dObject.Alltogether, kWp);
                            try
                            {
                                if (highestVal < minMaxValueUnit.MaxVal * minMaxValueUnit.Unit.ConversionFactor)
                                {
                                    highestVal = minMaxValueUnit.MaxVal * minMaxValueUnit.Unit.ConversionFactor;
                                    DataUnitElement = minMaxValueUnit.Unit;
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            return DataUnitElement;
        }
        /// <summary>
        /// Title row: one text cell spanning both legend columns, left-aligned with a left margin
        /// of 50.
        /// </summary>
        private static void AddLegendTitleItem(string Name, Legend legend)
        {
            LegendItem LegendItem1 = new LegendItem();
            LegendItem1.Name = Name;
            LegendItem1.Cells.Add(new LegendCell(Name));
            LegendItem1.Cells.Add(new LegendCell());
            LegendItem1.Cells[0].CellSpan = 2;
            LegendItem1.Cells[0].Margins = new Margins(50, 0, 0, 0);
            LegendItem1.Cells[0].Alignment = ContentAlignment.MiddleLeft;
            legend.CustomItems.Add(LegendItem1);
        }

        /// <summary>
        /// Series row: a symbol cell drawn in the series colour, followed by a text cell with the
        /// legend text, both left-aligned with top margins of 40 and 70. The colour is read from
        /// the series, which is why the palette is applied before the legend is built.
        /// </summary>
        private static void AddLegendSeriesItem(Series serie, Legend legend)
        {
            LegendItem LegendItem1 = new LegendItem();

            LegendItem1.Name = serie.LegendText;
            LegendItem1.BorderStyle = ChartDashStyle.NotSet;

            //Create cells for the legend items
            LegendCell LegendCell1 = new LegendCell();

            LegendCell1.CellType = LegendCellType.SeriesSymbol;
            LegendCell1.SeriesSymbolSize = new Size(100, 50);
            LegendItem1.Color = serie.Color;
            LegendItem1.Cells.Add(LegendCell1);
            LegendItem1.Cells.Add(new LegendCell(serie.LegendText));

            LegendItem1.Cells[0].Margins = new Margins(0, 0, 40, 0);
            LegendItem1.Cells[1].Margins = new Margins(0, 0, 70, 0);

            LegendItem1.Cells[0].Alignment = ContentAlignment.MiddleLeft;
            LegendItem1.Cells[1].Alignment = ContentAlignment.MiddleLeft;
            legend.CustomItems.Add(LegendItem1);

        }
        /// <summary>
        /// The '...' row added once a legend is full. It has the same layout as a title row,
        /// without the left margin.
        /// </summary>
        private static void AddLegendMoreItem(string Name, Legend legend)
        {
            LegendItem LegendItem1 = new LegendItem();
            LegendItem1.Name = Name;
            LegendItem1.Cells.Add(new LegendCell(Name));
            LegendItem1.Cells.Add(new LegendCell());
            LegendItem1.Cells[0].CellSpan = 2;
            LegendItem1.Cells[0].Margins = new Margins(0, 0, 0, 0);
            LegendItem1.Cells[0].Alignment = ContentAlignment.MiddleLeft;
            legend.CustomItems.Add(LegendItem1);
        }

    }
}
