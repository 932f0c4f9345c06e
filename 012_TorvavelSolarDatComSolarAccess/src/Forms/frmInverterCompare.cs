/*
 * Shows how hard each inverter of one PV system is working right now. Each inverter's live AC
 * power becomes a percentage of a rated or peak power and is drawn as one bar per node type,
 * colored by how far it falls below the average. GetValuesToCompare gathers the values, either by
 * polling nodes through the plugin connection or, when newDalo is set, by fetching an XML compare
 * file over HTTP and merging it with database devices. ShowValuesToCompare turns that list into
 * one or two chart series. Load computes once on the UI thread, then a 5-second timer drives the
 * background worker, whose completion handler redraws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Dundas.Charting.WinControl;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;
using log4net;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmInverterCompare : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// List of Inverters
        /// </summary>
        private ArrayList m_allInverters = new ArrayList();
        /// <summary>
        /// List of Sensor boards
        /// </summary>
        private ArrayList m_allSensors = new ArrayList();
        
        /// <summary>
        /// System Communication
        /// </summary>
        private ISolarAccessPlugin node;

        /// <summary>
        /// PVSystem which to compare
        /// </summary>
        private DBPVSystem m_pvSystem;

        /// <summary>
        /// DAO-Factory for loading systems from db
        /// </summary>
        private readonly NHibernateDaoFactory daofact = new NHibernateDaoFactory();
        /// <summary>
        /// Set by OnClosing and read by the worker's completion handler, so a run that finishes
        /// after the form starts closing disposes the worker instead of drawing.
        /// </summary>
        private bool FormClosed;
        /// <summary>
        /// Chosen once in the Load handler from the datalogger ID; every later refresh keeps that
        /// choice of data path.
        /// </summary>
        private bool newDalo;
        /// <summary>
        /// Number format of the UI thread's culture, captured at load and reused when the
        /// overall-power title is formatted.
        /// </summary>
        private NumberFormatInfo ni;
        /// <summary>
        /// Password for the HTTP request that fetches the compare file; it stays null unless the
        /// caller sets it or a password is accepted in the prompt.
        /// </summary>
        private string m_userpassword;
        
        /// <summary>
        /// Set by the caller before load, or overwritten by GetValuesToCompare when the password
        /// dialog returns code 6.
        /// </summary>
        public string Userpassword
        {
            get { return m_userpassword; }
            set { m_userpassword = value; }
        }

        public ArrayList AllSensors
        {
            get { return m_allSensors; }
            set { m_allSensors = value; }
        }

        /// <summary>
        /// Must hold a system with a valid ID and DataloggerID before the form loads. Each database
        /// lookup in this form replaces it with a freshly loaded instance from the DAO.
        /// </summary>
        public DBPVSystem PvSystem
        {
            get { return m_pvSystem; }
            set { m_pvSystem = value; }
        }

        /// <summary>
        /// The foreach loops cast each element to LnNodeInfo, so entries of any other type make
        /// those loops throw InvalidCastException.
        /// </summary>
        public ArrayList AllInverters
        {
            get { return m_allInverters; }
            set { m_allInverters = value; }
        }

        /// <summary>
        /// Used for polling PAC values and for the password check. The worker handlers replace it
        /// with the main form's node after a failed run, and OnClosing clears it.
        /// </summary>
        public ISolarAccessPlugin Node
        {
            get { return node; }
            set { node = value; }
        }

        /// <summary>
        /// Only builds the controls; nothing is fetched until the Load event runs.
        /// </summary>
        public frmInverterCompare()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get all PAC values from device
        /// </summary>
        private IgDataObject GetActualData(byte receiver)
        {
            // Requests only the PAC flag and sends the request to the given receiver (callers pass
            // the node type). PAC is read after StartLnMessage returns. Every caller catches
            // exceptions and treats them as missing data.
            var current = new IgCurrentData();
            current.AddRange(new object[] { BitField.Flag.PAC });
            current.StartLnMessage(node, receiver);

            IgDataObject data = current.PAC;
            return data;
        }

        /// <summary>
        /// Get the correct Device for the Chart
        /// </summary>
        /// <param name="deviceFactory">DeviceFactory where to find the device</param>
        /// <param name="nt">Nodetype to find</param>
        /// <param name="dt">Devicetype to find</param>
        /// <returns>fully initialized device</returns>
        private static Device GetDevice(DeviceFactory deviceFactory, byte nt, byte dt)
        {
            // With a null factory (Devices.xml failed to load) this throws NullReferenceException;
            // each caller catches it and continues with a null device.
            return deviceFactory.getDevice(nt, dt);
        }

        ///<summary>
        ///Colors the bars dependent on their ratio to the median in 10% steps
        ///</summary>
        private void CalculateBarColor(double median)
        {
            // Walks every series, so in the two-area layout both halves are graded against the
            // same mean passed in.
            foreach (Series s in chartInverterCompare.Series)
                foreach (DataPoint dp in s.Points)
                {
                    // Only bars below the mean get a graded color. For example, with a mean of 80
                    // and a bar of 50, l = 62.5, which falls in the 60–70 step and gets Percent70.
                    if (dp.YValues[0] < median)
                    {
                        // l is the bar's value as a percentage of the mean, not of rated power; a
                        // bar at half the mean gives l = 50.
                        double l = dp.YValues[0] / median * 100;
                        // Includes zero, so an inverter that delivers nothing gets the lowest
                        // color step.
                        if (l <= 10)
                        {
                            dp.Color = ColorsForCompare.Percent10;
                        }
                        else if (l > 10 && l <= 20)
                        {
                            dp.Color = ColorsForCompare.Percent20;
                        }
                        else if (l > 20 && l <= 30)
                        {
                            dp.Color = ColorsForCompare.Percent30;
                        }
                        else if (l > 30 && l <= 40)
                        {
                            dp.Color = ColorsForCompare.Percent40;
                        }
                        else if (l > 40 && l <= 50)
                        {
                            dp.Color = ColorsForCompare.Percent50;
                        }
                        else if (l > 50 && l <= 60)
                        {
                            dp.Color = ColorsForCompare.Percent60;
                        }
                        else if (l > 60 && l <= 70)
                        {
                            dp.Color = ColorsForCompare.Percent70;
                        }
                        else if (l > 70 && l <= 80)
                        {
                            dp.Color = ColorsForCompare.Percent80;
                        }
                        else if (l > 80 && l <= 90)
                        {
                            dp.Color = ColorsForCompare.Percent90;
                        }
                        else if (l > 90 && l <= 100)
                        {
                            dp.Color = ColorsForCompare.Percent100;
                        }
                    }
                    else
                    {
                        // Bars at or above the mean all share the top color, however far above it
                        // they are.
                        dp.Color = ColorsForCompare.Percent100;
                    }
                }
        }

        private static List<InverterCompareStruct> SortInverterToCompareList(IEnumerable<InverterCompareStruct> listToCompare)
        {
            // Builds new structs rather than editing the input, so the list returned by
            // GetValuesToCompare keeps its original node types.
            var list = new List<InverterCompareStruct>();
            foreach (var s in listToCompare)
            {
                // Node types of 96 and above are moved down by 96, so 100 becomes 4. The two
                // numbering ranges then share one x axis and sort together.
                if(s.NodeType >= 96)
                {
                    list.Add(new InverterCompareStruct(s.XMLDevice, s.AcutalPac, Convert.ToByte(s.NodeType - 96), s.percentage, s.Unit, s.KWPeak));
                }
                else
                {
                    list.Add(new InverterCompareStruct(s.XMLDevice, s.AcutalPac, s.NodeType, s.percentage, s.Unit, s.KWPeak));
                }
            }
            // The result of SortLists.Sort, keyed by the property name "NodeType", replaces the
            // list, and chart points are added in that order.
            list = SortLists.Sort(list, "NodeType");
            return list;
        }

        /// <summary>
        /// Draws the Chart with the corresponding Values out of the List
        /// </summary>
        /// <param name="listToCompare">List with the Devices</param>
        private void ShowValuesToCompare(List<InverterCompareStruct> listToCompare)
        {
            // A null list (GetValuesToCompare hit a database error) leaves the current chart
            // untouched.
            if (listToCompare == null)
                return;
            // After this call, any node type that was at or above 96 has had 96 subtracted once.
            listToCompare = SortInverterToCompareList(listToCompare);
            var s = new Series();
            // Removes the old series on every refresh. Chart areas are not removed, so a "Second"
            // area created earlier stays in place.
            chartInverterCompare.Series.Clear();
            // Despite its name, this ends up as the arithmetic mean of all percentages, which
            // CalculateBarColor uses as its reference.
            double median = 0;
            // Sum of the raw AC power values, converted later into the "OverallPower" title.
            double overallPower = 0;
            // Holds the last non-null unit seen and is used for converting the summed power.
            DataUnit unit = null;
            // Up to 40 entries go into the single "Default" area. For example, 40 stays in one
            // area, while 41 splits 20 and 21 across two areas.
            if (listToCompare.Count <= 40)
            {
                foreach (InverterCompareStruct aListToCompare in listToCompare)
                {
                    DataPoint dp;
                    try
                    {
                        // Subtracts 96 again for any entry still at 96 or above after sorting
                        // (original values of 192 and more).
                        if(aListToCompare.NodeType >= 96)
                        {
                            dp = new DataPoint(aListToCompare.NodeType - 96,
                                                  aListToCompare.percentage);
                        }
                        else
                        {
                            dp = new DataPoint(aListToCompare.NodeType,
                                                  aListToCompare.percentage);
                        }
                    }
                    catch (Exception)
                    {
                        // A point that cannot be built is skipped without adding to the sums, but
                        // the mean below still divides by the full list count.
                        continue;
                    }
                    overallPower += aListToCompare.AcutalPac;
                    // Entries built without live data carry a null unit and do not overwrite a
                    // unit already found.
                    if (aListToCompare.Unit != null)
                        unit = aListToCompare.Unit;
                    median += aListToCompare.percentage;
                    try
                    {
                        // Gives text such as "Name 1500 W (3000 Wp) => 50 %". A null device or
                        // unit makes the property access throw, and the catch then leaves the
                        // tooltip empty.
                        dp.ToolTip = string.Format("{0} {1} {2} ({3} Wp) => {4} {5}",
                                                   aListToCompare.XMLDevice.Name,
                                                   aListToCompare.AcutalPac,
                                                   aListToCompare.Unit.Name,
                                                   aListToCompare.KWPeak,
                                                   aListToCompare.percentage,
                                                   ResourceText.GetString("Percent"));
                    }
                    catch
                    {
                        dp.ToolTip = "";
                    }
                    try
                    {
                        // If the point cannot be added, the loop moves on to the next entry.
                        s.Points.Add(dp);
                    }
                    catch
                    {
                        continue;
                    }

                }
                // The summed power is converted with the last seen unit's unit and factor IDs; if
                // no unit was seen, vu stays null and the title keeps its previous text.
                ChartUnits cu = new ChartUnits();
                ValueAndUnit vu = null;
                try
                {
                    if (unit != null)
                        vu = cu.CalcValue(overallPower, unit.unitID, unit.factorID);
                }
                catch(Exception)
                {
                    vu = null;
                }
                try
                {
                    // Uses the culture format captured at load, because this code can run after a
                    // background refresh.
                    if (vu != null)
                        lblChartTitle.Text = string.Format("{0} {1} {2}", ResourceText.GetString("OverallPower"),
                                                           vu.Value.ToString(ni), vu.Unit.Name);
                }
                catch(Exception)
                {
                    lblChartTitle.Text = "";
                }

                // Example: percentages 40, 60 and 80 over three entries give a mean of 60.
                median = median / listToCompare.Count;

                // Points are placed by their index rather than their node-type x value, so gaps
                // between node types take no space on the axis.
                s.XValueIndexed = true;
                s.ShowInLegend = false;

                chartInverterCompare.Series.Add(s);
                // Sets the area on the series just added, which is the only series after the Clear
                // above.
                chartInverterCompare.Series[chartInverterCompare.Series.Count - 1].ChartArea = "Default";
                // Runs after the series is in the chart, because CalculateBarColor reads the
                // chart's series collection.
                CalculateBarColor(median);

                ((ChartArea)chartInverterCompare.ChartAreas["Default"]).AxisY.Maximum = 100;
                // The Y axis is fixed to 0–100 in steps of 10, so percentages above 100 fall
                // outside the plotted range.
                chartInverterCompare.ChartAreas["Default"].AxisY.Interval = 10;
                chartInverterCompare.ChartAreas["Default"].AxisX.Interval = 1;
                chartInverterCompare.ChartAreas["Default"].AxisY.Title = ResourceText.GetString("ACPower");
            }
            else
            {
                // Integer half of the list. With 45 entries, count is 22: indices 0–21 go to the
                // first area and 22–44 to the second.
                int count = listToCompare.Count / 2;
                for(int i = 0; i < count; i++)
                {
                    // Each iteration is wrapped in an outer try whose empty catch drops any entry
                    // that fails outside the inner handlers.
                    InverterCompareStruct struc = listToCompare[i];
                    try
                    {
                        DataPoint dp;
                        try
                        {
                            if(struc.NodeType >= 96)
                            {
                                dp = new DataPoint(struc.NodeType - 96,
                                                      struc.percentage);
                            }
                            else
                            {
                                dp = new DataPoint(struc.NodeType,
                                                      struc.percentage);
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        overallPower += struc.AcutalPac;
                        if (struc.Unit != null)
                            unit = struc.Unit;
                        median += struc.percentage;
                        try
                        {
                            // Same tooltip rules as the single-area branch: a null unit or device
                            // leaves the text empty.
                            dp.ToolTip = string.Format("{0} {1} {2} ({3} Wp) => {4} {5}",
                                                       struc.XMLDevice.Name, struc.AcutalPac, struc.Unit.Name,
                                                       struc.KWPeak,
                                                       struc.percentage,
                                                       ResourceText.GetString("Percent"));
                        }
                        catch (Exception)
                        {
                            dp.ToolTip = "";
                        }
                        try
                        {
                            s.Points.Add(dp);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }
                }
                s.XValueIndexed = true;
                s.ShowInLegend = false;

                // The first half goes into "Default"; its axis settings match the single-area
                // layout.
                chartInverterCompare.Series.Add(s);
                chartInverterCompare.Series[chartInverterCompare.Series.Count - 1].ChartArea = "Default";

                ((ChartArea)chartInverterCompare.ChartAreas["Default"]).AxisY.Maximum = 100;
                chartInverterCompare.ChartAreas["Default"].AxisY.Interval = 10;
                chartInverterCompare.ChartAreas["Default"].AxisX.Interval = 1;
                chartInverterCompare.ChartAreas["Default"].AxisY.Title = ResourceText.GetString("ACPower");

                // A new series collects the second half; it is added to the chart only after the
                // "Second" area exists.
                s = new Series();
                // Continues where the first loop stopped, so every entry lands in exactly one
                // half.
                for(int i = count; i < listToCompare.Count; i++)
                {
                    InverterCompareStruct struc = listToCompare[i];
                    try
                    {
                        DataPoint dp;
                        try
                        {
                            if(struc.NodeType >= 96)
                            {
                                dp = new DataPoint(struc.NodeType - 96,
                                                      struc.percentage);
                            }
                            else
                            {
                                dp = new DataPoint(struc.NodeType,
                                                      struc.percentage);
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        overallPower += struc.AcutalPac;
                        if (struc.Unit != null)
                            unit = struc.Unit;
                        median += struc.percentage;
                        try
                        {
                            dp.ToolTip = string.Format("{0} {1} {2} ({3} Wp) => {4} {5}",
                                                       struc.XMLDevice.Name, struc.AcutalPac, struc.Unit.Name,
                                                       struc.KWPeak,
                                                       struc.percentage,
                                                       ResourceText.GetString("Percent"));
                        }
                        catch
                        {
                            dp.ToolTip = "";
                        }
                        try
                        {
                            s.Points.Add(dp);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }
                }
                // The mean covers both halves (sum over all entries divided by the total count),
                // so both areas are colored against one reference.
                median = median / listToCompare.Count;
                s.XValueIndexed = true;
                s.ShowInLegend = false;

                // Creates the area (or finds the one kept from an earlier refresh) before the
                // series is assigned to it by name.
                DrawMoreChartAreas("Second");

                ChartUnits cu = new ChartUnits();
                // Unlike the single-area branch, this conversion and title formatting have no
                // catch, so a failure here leaves the method before the second series is added.
                if (unit != null)
                {
                    ValueAndUnit vu = cu.CalcValue(overallPower, unit.unitID, unit.factorID);
                    lblChartTitle.Text = string.Format("{0} {1} {2}", ResourceText.GetString("OverallPower"),
                                                       vu.Value.ToString(ni), vu.Unit.Name);
                }

                chartInverterCompare.Series.Add(s);
                chartInverterCompare.Series[chartInverterCompare.Series.Count - 1].ChartArea = "Second";
                // Called after both series are in the chart, so the bars of both halves get
                // colored.
                CalculateBarColor(median);

                ((ChartArea)chartInverterCompare.ChartAreas["Second"]).AxisY.Maximum = 100;
                chartInverterCompare.ChartAreas["Second"].AxisY.Interval = 10;
                chartInverterCompare.ChartAreas["Second"].AxisX.Interval = 1;
                chartInverterCompare.ChartAreas["Second"].AxisY.Title = ResourceText.GetString("ACPower");
            }
        }

        /// <summary>
        /// finds nodetype in Database
        /// </summary>
        /// <param name="nodeInfo">nodeinfo which to find</param>
        /// <returns>found device or null</returns>
        private DBDevice FindNodeTypeInDB(LnNodeInfo nodeInfo)
        {
            // Reloads the system on each call, so a loop over many inverters reloads it once per
            // inverter. The result also replaces the PvSystem property for every later caller.
            PvSystem = daofact.GetPVSystemDao().GetById(PvSystem.ID, false);
            try
            {
                foreach (DBDevice d in PvSystem.InverterDevices)
                {
                    // Database node types are stored in a form that GeneralMethod.BaseToDecimal
                    // converts before the comparison with the live node type.
                    if (nodeInfo.NodeType == GeneralMethod.BaseToDecimal(d.NodeType))
                        return d;
                }
            }
            catch(Exception)
            {
                // Any error while reading the devices counts as "not in database", so the caller
                // falls back to the XML device definition.
                return null;
            }
            return null;
        }


        /// <summary>
        /// finds nodetype in Database
        /// </summary>
        /// <param name="compStruct">device which to find</param>
        /// <returns>found device or null</returns>
        private DBDevice FindNodeTypeInNewDaloDB(InverterCompareStruct compStruct)
        {
            // Same reload as FindNodeTypeInDB, but the comparison adds 96 to the XML node type.
            // For example, an XML node type of 4 matches a database value that converts to 100.
            PvSystem = daofact.GetPVSystemDao().GetById(PvSystem.ID, false);
            try
            {
                foreach (DBDevice d in PvSystem.InverterDevices)
                {
                    if (compStruct.NodeType + 96 == GeneralMethod.BaseToDecimal(d.NodeType))
                        return d;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// find nodetype in InverterArray
        /// </summary>
        /// <param name="dbDevice">Node to find</param>
        /// <returns>found nodeinfo or an empty nodeinfo</returns>
        private LnNodeInfo FindNodeTypeInNodes(DBDevice dbDevice)
        {
            // Linear scan of the live node list. The first node whose type equals the converted
            // database node type wins.
            foreach (LnNodeInfo i in AllInverters)
            {
                if (GeneralMethod.BaseToDecimal(dbDevice.NodeType) == i.NodeType)
                    return i;
            }
            // The (0, 0) info is the "not found" marker; callers test both fields for zero. A live
            // node whose node and device types are both 0 looks the same as no match.
            return new LnNodeInfo(0, 0);
        }

        /// <summary>
        /// Gets all the devices and calculates the chart values
        /// </summary>
        /// <returns>list with all the relevant information</returns>
        private List<InverterCompareStruct> GetValuesToCompare()
        {
            // Both branches append to this list, and FindInList checks it to avoid adding a node
            // type twice on the XML path.
            var arraylist = new List<InverterCompareStruct>();
            // Polling path: live nodes are queried one by one through the plugin, then database
            // devices that are not live are added.
            if (!newDalo)
            {
                DeviceFactory deviceFactory;
                try
                {
                    // Device definitions come from an embedded Devices.xml resource. If loading
                    // fails, the factory is null and every later GetDevice call throws and is
                    // caught.
                    ResourceXML.InitializeResources();
                    deviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
                }
                catch (Exception e)
                {
                    deviceFactory = null;
                    log.Error("File Devices.xml could not be found" + e.Message, e);
                }
                // First pass: every node reported live in AllInverters.
                foreach (LnNodeInfo i in AllInverters)
                {
                    DBDevice tmpDbDevice = FindNodeTypeInDB(i);
                    // No database record: the XML device's rated PowerOutput is the reference. The
                    // entry is added only when both a device definition and a live reading exist.
                    if (tmpDbDevice == null)
                    {
                        Device tmpDevice;
                        try
                        {
                            tmpDevice = GetDevice(deviceFactory, i.NodeType, i.DeviceType);
                        }
                        catch (Exception e)
                        {
                            tmpDevice = null;
                            log.Error("Device " + i.NodeType + " " + i.DeviceType + " could not be found: " + e.Message, e);
                        }
                        IgDataObject actualData;
                        try
                        {
                            actualData = GetActualData(i.NodeType);
                        }
                        catch(Exception)
                        {
                            actualData = null;
                        }
                        try
                        {
                            if (actualData != null && tmpDevice != null)
                            {
                                arraylist.Add(new InverterCompareStruct(tmpDevice,
                                                                        actualData.Val,
                                                                        i.NodeType,
                                                                        GeneralMethod.CalcPercentage(actualData.Val, tmpDevice.PowerOutput),
                                                                        actualData.Unit,
                                                                        tmpDevice.PowerOutput));
                            }
                            // Skips the database-based code below, which would otherwise run with
                            // a null tmpDbDevice.
                            continue;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    Device dev;
                    try
                    {
                        // The database node and device types are converted and narrowed to bytes.
                        // Convert.ToByte throws OverflowException for values above 255, which
                        // leaves dev null.
                        dev = GetDevice(deviceFactory, Convert.ToByte( GeneralMethods.BaseToDecimal(tmpDbDevice.NodeType)), Convert.ToByte(GeneralMethods.BaseToDecimal(tmpDbDevice.DeviceType)));
                    }
                    catch
                    {
                        dev = null;
                    }

                    IgDataObject data;
                    try
                    {
                        // Polls by the database node type, which FindNodeTypeInDB has just matched
                        // to the live node's type.
                        data = GetActualData(Convert.ToByte(GeneralMethods.BaseToDecimal(tmpDbDevice.NodeType)));
                    }
                    catch
                    {
                        data = null;
                    }
                    try
                    {
                        // Database devices not marked NowComparable are left out of the chart
                        // entirely.
                        if (tmpDbDevice.NowComparable)
                        {
                            // A positive KWPeak from the database overrides the device's rated
                            // output as the 100% reference. The entry is added even without a
                            // reading or device, as a zero bar with a null unit and an empty
                            // tooltip.
                            if (tmpDbDevice.KWPeak > 0)
                            {
                                if (data != null)
                                {
                                    arraylist.Add(new InverterCompareStruct(dev,
                                                                            data.Val,
                                                                            Convert.ToByte(GeneralMethods.BaseToDecimal(tmpDbDevice.NodeType)),
                                                                            GeneralMethod.CalcPercentage(data.Val, tmpDbDevice.KWPeak),
                                                                            data.Unit,
                                                                            tmpDbDevice.KWPeak));
                                }
                                else
                                {
                                    arraylist.Add(new InverterCompareStruct(dev,
                                                                            0,
                                                                            Convert.ToByte(GeneralMethods.BaseToDecimal(tmpDbDevice.NodeType)),
                                                                            0,
                                                                            null,
                                                                            tmpDbDevice.KWPeak));
                                }
                            }
                            else
                            {
                                // Without a KWPeak, the device definition's PowerOutput is the
                                // only reference, so nothing is added when the definition is
                                // missing.
                                if (data != null)
                                {
                                    if (dev != null)
                                    {
                                        arraylist.Add(new InverterCompareStruct(dev,
                                                                                data.Val,
                                                                                Convert.ToByte(GeneralMethods.BaseToDecimal(tmpDbDevice.NodeType)),
                                                                                GeneralMethod.CalcPercentage(data.Val, dev.PowerOutput),
                                                                                data.Unit,
                                                                                dev.PowerOutput));
                                    }
                                }
                                else
                                {
                                    if (dev != null)
                                    {
                                        arraylist.Add(new InverterCompareStruct(dev,
                                                                                0,
                                                                                Convert.ToByte(GeneralMethods.BaseToDecimal(tmpDbDevice.NodeType)),
                                                                                0,
                                                                                null,
                                                                                dev.PowerOutput));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Second pass: database devices that the plugin did not report as live are polled
                // directly, under the same KWPeak and PowerOutput rules as above.
                PvSystem = daofact.GetPVSystemDao().GetById(PvSystem.ID, false);
                try
                {
                    foreach (DBDevice d in PvSystem.InverterDevices)
                    {
                        // Only devices with no live counterpart reach the polling below; live ones
                        // were handled in the first pass.
                        LnNodeInfo info = FindNodeTypeInNodes(d);
                        if (info.NodeType == 0 && info.DeviceType == 0)
                        {
                            Device dev;
                            try
                            {
                                dev = GetDevice(deviceFactory, Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)), Convert.ToByte(GeneralMethods.BaseToDecimal(d.DeviceType)));
                            }
                            catch (Exception)
                            {
                                dev = null;
                            }
                            IgDataObject data;

                            try
                            {
                                data = GetActualData(Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)));
                            }
                            catch (Exception)
                            {
                                data = null;
                            }
                            try
                            {
                                if (d.NowComparable)
                                {
                                    if (d.KWPeak > 0)
                                    {
                                        if (data != null)
                                        {
                                            arraylist.Add(new InverterCompareStruct(dev,
                                                                                    data.Val,
                                                                                    Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                    GeneralMethod.CalcPercentage(data.Val, d.KWPeak),
                                                                                    data.Unit,
                                                                                    d.KWPeak));
                                        }
                                        else
                                        {
                                            arraylist.Add(new InverterCompareStruct(dev,
                                                                                    0,
                                                                                    Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                    0,
                                                                                    null,
                                                                                    d.KWPeak));
                                        }
                                    }
                                    else
                                    {
                                        if (data != null)
                                        {
                                            if (dev != null)
                                            {
                                                arraylist.Add(new InverterCompareStruct(dev,
                                                                                        data.Val,
                                                                                        Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                        GeneralMethod.CalcPercentage(data.Val, dev.PowerOutput),
                                                                                        data.Unit,
                                                                                        dev.PowerOutput));
                                            }
                                        }
                                        else
                                        {
                                            if (dev != null)
                                            {
                                                arraylist.Add(new InverterCompareStruct(dev,
                                                                                        0,
                                                                                        Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                        0,
                                                                                        null,
                                                                                        dev.PowerOutput));
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // An error while loading or iterating the system discards the partly built
                    // list. The null result makes ShowValuesToCompare keep the old chart.
                    return null;
                }
            }
            else
            {
                // Compare-file path: the logger provides current values as XML; they are merged
                // with database settings, then database devices missing from the file are polled.
                InverterCompareXML comparedata = null;
                InverterCompareXMLFactory factory = null;
                try
                {
                    // The address is taken from the main form's IP. The current Userpassword is
                    // sent as the credential, so a missing or wrong password makes this throw and
                    // leads to the prompt below.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + frmMain.myInstance.IPAddress + "/cgi-bin/coutFile.cgi?fileName=/tmp/comparedata.xml");
                    request.Credentials = new NetworkCredential("user", Userpassword);
                    request.ContentType = "text/xml";
                    request.Method = "GET";
                    request.Accept = "text/xml";

                    var doc = new XmlDocument();
                    using (HttpWebResponse result = (HttpWebResponse)request.GetResponse())
                    using (Stream recvStream = result.GetResponseStream())
                    {
                        // Setting XmlResolver to null stops the reader from fetching external DTDs
                        // or entities referenced by the downloaded document.
                        var reader = new XmlTextReader(recvStream);
                        reader.XmlResolver = null;
                        doc.Load(reader);
                        reader.Close();
                    }
                    // The factory turns the loaded document into InverterCompareXML;
                    // setInstanceToNull is called on both the success and failure paths.
                    factory = InverterCompareXMLFactory.Instance(doc);
                    comparedata = factory.GetInverterCompare();
                    factory.setInstanceToNull();
                }
                catch (Exception)
                {
                    // Any failure of the first fetch (network, authentication or parsing) leads to
                    // the password dialog.
                    if(factory != null)
                        factory.setInstanceToNull();
                    var success = false;
                    // The dialog runs through Invoke because timer refreshes call this method on
                    // the worker thread. Invoke blocks until the loop ends, so success is known
                    // afterwards.
                    Invoke((MethodInvoker)delegate
                    {
                    var pw = new frmCheckPassword();
                    pw.Password = PvSystem.Masterpassword;
                    // The dialog is prefilled with the stored master password, and SavePassword
                    // starts true when one is stored.
                    if (!string.IsNullOrEmpty(PvSystem.Masterpassword))
                        pw.SavePassword = true;
                    var cancel = false;
                    var dongle = false;
                    // The loop ends on an accepted password (code 6), on a cancelled dialog, or on
                    // code 255. Code 21 shows a message and asks again; any other code repeats the
                    // dialog silently.
                    while (!success && !cancel && !dongle)
                    {
                        // Display the form as a modal dialog box.
                        if (pw.ShowDialog(this) == DialogResult.OK)
                        {
                            int retValue;
                            try
                            {
                                // Exceptions from the password check become -1, a code none of the
                                // branches handle, so the dialog is shown again.
                                retValue = node.DaLoPassword(pw.Password);
                            }
                            catch(Exception)
                            {
                                retValue = -1;
                            }
                            if (retValue == 21)
                                MessageBox.Show(ResourceText.GetString("PasswordNotCorrect"),
                                                ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK,
                                                MessageBoxIcon.Asterisk);
                            else if(retValue == 255)
                            {
                                // Code 255 ends the loop without success, so no second fetch is
                                // made.
                                dongle = true;
                            }
                            else if (retValue == 6)
                            {
                                // The accepted password becomes the HTTP credential for the retry
                                // below and for later refreshes.
                                Userpassword = pw.Password;
                                DBPVSystem pv;
                                // A system ID of 0 gets a new DBPVSystem instead of a load by ID;
                                // SaveOrUpdate then persists that object.
                                if (PvSystem.ID == 0)
                                {
                                    pv = new DBPVSystem();
                                }
                                else
                                {
                                    pv = daofact.GetPVSystemDao().GetById(PvSystem.ID, false);
                                }
                                if (pw.SavePassword)
                                {
                                    try
                                    {
                                        pv.Masterpassword = pw.Password;

                                        // The session transaction wraps SaveOrUpdate and
                                        // CommitChanges. The form's PvSystem copy is updated only
                                        // after the commit succeeds.
                                        NHibernateSessionManager.Instance.BeginTransaction();

                                        daofact.GetPVSystemDao().SaveOrUpdate(pv);
                                        daofact.GetPVSystemDao().CommitChanges();

                                        NHibernateSessionManager.Instance.CommitTransaction();
                                        PvSystem.Masterpassword = pv.Masterpassword;
                                    }
                                    catch
                                    {
                                        // A failed save is only logged; the password still counts
                                        // as accepted for this session.
                                        log.Error("Could not save PBSystem");
                                    }
                                }
                                // Set only for code 6, whether or not saving the password
                                // succeeded.
                                success = true;
                            }
                        }
                        else
                            cancel = true;
                    }
                    });
                    // The retry runs once, outside any catch in this method, so its exceptions
                    // reach the caller (the Load handler or the worker's DoWork catch).
                    if(success)
                    {
                        var request = (HttpWebRequest)WebRequest.Create("http://" + frmMain.myInstance.IPAddress + "/cgi-bin/coutFile.cgi?fileName=/tmp/comparedata.xml");
                        request.Credentials = new NetworkCredential("user", Userpassword);
                        request.ContentType = "text/xml";
                        request.Method = "GET";
                        request.Accept = "text/xml";

                        var result = (HttpWebResponse)request.GetResponse();

                        Stream recvStream = result.GetResponseStream();
                        var reader = new XmlTextReader(recvStream);
                        reader.XmlResolver = null;
                        var doc = new XmlDocument();
                        doc.Load(reader);
                        // Closing the response also releases its stream; the reader has already
                        // loaded the whole document.
                        result.Close();
                        factory = InverterCompareXMLFactory.Instance(doc);
                        comparedata = factory.GetInverterCompare();
                        factory.setInstanceToNull();

                    }
                }
                // comparedata stays null when both fetches fail or the user cancels; then only the
                // database pass below fills the list.
                if(comparedata != null)
                {
                    foreach (InverterCompareStruct cStr in comparedata.InverterCompareStructs)
                    {
                        // The list is still empty when this loop starts, so the check only drops
                        // node types that repeat within the XML file.
                        if(!FindInList(arraylist, cStr.NodeType))
                        {
                            // Database matches on this path are made with the XML node type plus
                            // 96.
                            DBDevice tmpDbDevice = FindNodeTypeInNewDaloDB(cStr);
                            // No database record: the XML device's PowerOutput is the reference
                            // for the percentage.
                            if (tmpDbDevice == null)
                            {
                                arraylist.Add(new InverterCompareStruct(cStr.XMLDevice,
                                                                        cStr.AcutalPac,
                                                                        cStr.NodeType,
                                                                        GeneralMethod.CalcPercentage(cStr.AcutalPac, cStr.XMLDevice.PowerOutput),
                                                                        cStr.Unit,
                                                                        cStr.XMLDevice.PowerOutput));
                            }
                            else 
                            {
                                // A database record that is not NowComparable removes the device
                                // from the chart.
                                if (tmpDbDevice.NowComparable)
                                {
                                    // As on the polling path, a positive KWPeak replaces the rated
                                    // PowerOutput as the 100% reference.
                                    if (tmpDbDevice.KWPeak > 0)
                                    {
                                        arraylist.Add(new InverterCompareStruct(cStr.XMLDevice,
                                                                                cStr.AcutalPac,
                                                                                cStr.NodeType,
                                                                                GeneralMethod.CalcPercentage(cStr.AcutalPac,
                                                                                                             tmpDbDevice.KWPeak),
                                                                                cStr.Unit,
                                                                                tmpDbDevice.KWPeak));
                                    }
                                    else
                                    {
                                        arraylist.Add(new InverterCompareStruct(cStr.XMLDevice,
                                                                                cStr.AcutalPac,
                                                                                cStr.NodeType,
                                                                                GeneralMethod.CalcPercentage(cStr.AcutalPac, cStr.XMLDevice.PowerOutput),
                                                                                cStr.Unit,
                                                                                cStr.XMLDevice.PowerOutput));
                                    }
                                }
                            }
                        }
                    }
                }
                // The device definitions are needed only for the database devices polled below.
                DeviceFactory deviceFactory;
                try
                {
                    ResourceXML.InitializeResources();
                    deviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
                }
                catch (Exception e)
                {
                    deviceFactory = null;
                    log.Error("File Devices.xml could not be found" + e.Message, e);
                }
                // Reloaded once more, because FindNodeTypeInNewDaloDB may have replaced PvSystem
                // during the merge.
                PvSystem = daofact.GetPVSystemDao().GetById(PvSystem.ID, false);
                try
                {
                    foreach (DBDevice d in PvSystem.InverterDevices)
                    {
                        // Compares the converted database node type directly with the node types
                        // already collected from the XML file.
                        if(!FindInList(arraylist, Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType))))
                        {
                            LnNodeInfo info = FindNodeTypeInNodes(d);
                            // Only database devices that are absent from both the XML data and the
                            // live node list get polled here.
                            if (info.NodeType == 0 && info.DeviceType == 0)
                            {
                                Device dev;
                                try
                                {
                                    dev = GetDevice(deviceFactory, Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                    Convert.ToByte(GeneralMethods.BaseToDecimal(d.DeviceType)));
                                }
                                catch (Exception)
                                {
                                    dev = null;
                                }
                                IgDataObject data;

                                try
                                {
                                    data = GetActualData(Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)));
                                }
                                catch (Exception)
                                {
                                    data = null;
                                }
                                try
                                {
                                    if (d.NowComparable)
                                    {
                                        if (d.KWPeak > 0)
                                        {
                                            if (data != null)
                                            {
                                                arraylist.Add(new InverterCompareStruct(dev,
                                                                                        data.Val,
                                                                                        Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                        GeneralMethod.CalcPercentage(data.Val, d.KWPeak),
                                                                                        data.Unit,
                                                                                        d.KWPeak));
                                            }
                                            else
                                            {
                                                arraylist.Add(new InverterCompareStruct(dev,
                                                                                        0,
                                                                                        Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                        0,
                                                                                        null,
                                                                                        d.KWPeak));
                                            }
                                        }
                                        else
                                        {
                                            if (data != null)
                                            {
                                                if (dev != null)
                                                {
                                                    arraylist.Add(new InverterCompareStruct(dev,
                                                                                            data.Val,
                                                                                            Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                            GeneralMethod.CalcPercentage(data.Val, dev.PowerOutput),
                                                                                            data.Unit,
                                                                                            dev.PowerOutput));
                                                }
                                            }
                                            else
                                            {
                                                if (dev != null)
                                                {
                                                    arraylist.Add(new InverterCompareStruct(dev,
                                                                                            0,
                                                                                            Convert.ToByte(GeneralMethods.BaseToDecimal(d.NodeType)),
                                                                                            0,
                                                                                            null,
                                                                                            dev.PowerOutput));
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Same as on the polling path: a null result keeps the current chart.
                    return null;
                }
            }
            // Entries keep the node types they were built with; the 96 offset is removed later in
            // ShowValuesToCompare.
            return arraylist;
        }

        /// <summary>
        /// Returns true at the first entry with the given node type; an empty list gives false.
        /// </summary>
        private static bool FindInList(IEnumerable<InverterCompareStruct> listInvCompare, byte NodeType)
        {
            foreach (InverterCompareStruct s in listInvCompare)
            {
                if (s.NodeType == NodeType)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Draws a second chart area if there are more than 40 inverters to compare
        /// </summary>
        /// <param name="areaName">Area to draw</param>
        public void DrawMoreChartAreas(string areaName)
        {
            // Refreshes call this again on every draw with more than 40 entries, so an existing
            // area of that name is reused instead of added twice.
            foreach (ChartArea existing in chartInverterCompare.ChartAreas)
                if (existing.Name == areaName)
                    return;
            // The ChartArea object only supplies the name; the area is added to the chart by name.
            var ca = new ChartArea(); //	create a new chartarea
            ca.Name = areaName;
            try
            {
                chartInverterCompare.ChartAreas.Add(ca.Name);
                // Copies the axis and grid line colors from "Default" (Gainsboro major grid lines
                // from the designer), so both areas look the same.
                chartInverterCompare.ChartAreas[ca.Name].AxisX.LineColor = chartInverterCompare.ChartAreas["Default"].
                                                                               AxisX.LineColor;
                chartInverterCompare.ChartAreas[ca.Name].AxisX.MajorGrid.LineColor =
                    chartInverterCompare.ChartAreas["Default"].AxisX.MajorGrid.LineColor;

                chartInverterCompare.ChartAreas[ca.Name].AxisY.LineColor = chartInverterCompare.ChartAreas["Default"].
                                                                               AxisY.LineColor;
                chartInverterCompare.ChartAreas[ca.Name].AxisY.MajorGrid.LineColor =
                    chartInverterCompare.ChartAreas["Default"].AxisY.MajorGrid.LineColor;

                chartInverterCompare.ChartAreas[ca.Name].AxisY2.LineColor = chartInverterCompare.ChartAreas["Default"].
                                                                                AxisY2.LineColor;
                chartInverterCompare.ChartAreas[ca.Name].AxisY2.MajorGrid.LineColor =
                    chartInverterCompare.ChartAreas["Default"].AxisY2.MajorGrid.LineColor;

                ((ChartArea)chartInverterCompare.ChartAreas[ca.Name]).AxisY.Crossing = 0;
            }
            catch(Exception)
            {
                // A partly configured area is removed, so a later call starts from scratch.
                chartInverterCompare.ChartAreas.Remove(ca.Name);
            }
        }

        #region events

        private void frmInverterCompare_Load(object sender, EventArgs e)
        {
            // Captured on the UI thread so titles drawn later use the user's number format.
            ni = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;
            try
            {
                lblChartTitle.Text = "";
                Cursor.Current = Cursors.WaitCursor;
                // A datalogger ID that does not start with "252" selects the HTTP/XML path. A null
                // system or ID throws here; the finally still resets the cursor, and the timer is
                // not started.
                newDalo = !PvSystem.DataloggerID.StartsWith("252");
                // The first load runs on the UI thread, which is why the wait cursor is shown; a
                // password dialog from the XML path appears during this call.
                ShowValuesToCompare(GetValuesToCompare());
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // The timer starts only after the first chart is drawn, and then ticks every 5000 ms.
            timer1.Enabled = true;
            timer1.Interval = 5000;
            timer1.Start();
        }

        /// <summary>
        /// Background worker, as its to time consuming for the GUI
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only here; once GetValuesToCompare starts, it runs to the
            // end.
            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            try
            {
                // The list (or null) goes to RunWorkerCompleted through e.Result.
                e.Result = GetValuesToCompare();
            }
            catch(Exception exc)
            {
                // Marking the run cancelled makes the completion handler's read of e.Result throw;
                // its catch then starts a new run.
                backgroundWorker1.CancelAsync();
                e.Cancel = true;
                log.Debug("No Connection to the Datalogger!" + exc.Message, exc);

                // Replaces the node with the main form's current one, so the next run uses a fresh
                // connection object.
                frmMain myMain = frmMain.myInstance;
                node = myMain.Node;
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // OnClosing sets this flag, so results that arrive while the form closes are
                // dropped and the worker is disposed.
                if (FormClosed)
                {
                    backgroundWorker1.Dispose();
                    return;
                }
                // A null result makes ShowValuesToCompare return without changing the chart.
                ShowValuesToCompare((List<InverterCompareStruct>) e.Result);
            }
            catch(Exception exc)
            {
                log.Debug("No Connection to the Datalogger!" + exc.Message, exc);

                frmMain myMain = frmMain.myInstance;
                node = myMain.Node;
                // Restarts right away instead of waiting for the timer; ticks are skipped while
                // this run is busy.
                backgroundWorker1.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Draws the tooltips
        /// </summary>
        private void chartInverterCompare_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            // Only data points get a tooltip; the text was prepared when the point was built.
            if (e.HitTestResult.ChartElementType == ChartElementType.DataPoint)
            {
                var linePoint = (DataPoint)e.HitTestResult.Object;
                e.Text = linePoint.ToolTip;
            }
        }

        private void chartInverterCompare_PrePaint_1(object sender, ChartPaintEventArgs e)
        {
            // Runs only for chart-area paint events; other elements are ignored.
            if(sender is ChartArea)
            {
                // Single area: custom X-axis labels at the same index as a zero-valued point turn
                // red.
                if(chartInverterCompare.ChartAreas.Count == 1)
                {
                    var tmpChartArea = chartInverterCompare.ChartAreas[0];
                    CustomLabelsCollection labels1 = tmpChartArea.AxisX.CustomLabels;
                    // Without custom labels there is nothing to color, so the handler returns
                    // before indexing.
                    if (labels1.Count == 0) return;
                    foreach(Series series in chartInverterCompare.Series)
                    {
                        var point = 0;
                        foreach (DataPoint dp in series.Points)
                        {
                            // Only exact zeros count, such as the zero entries added for devices
                            // without a reading.
                            if (dp.YValues[0] == 0)
                                labels1[point].TextColor = Color.Red;
                            point++;
                        }
                    }
                }
                else
                {
                    // Two areas: the first series maps to the labels of area 0, and every later
                    // series to area 1.
                    var tmpChartArea = chartInverterCompare.ChartAreas[0];
                    CustomLabelsCollection labels1 = tmpChartArea.AxisX.CustomLabels;
                    var tmpChartArea2 = chartInverterCompare.ChartAreas[1];
                    CustomLabelsCollection labels2 = tmpChartArea2.AxisX.CustomLabels;
                    var count = 0;
                    foreach (Series series in chartInverterCompare.Series)
                    {
                        var point = 0;
                        foreach (DataPoint dp in series.Points)
                        {
                            if (dp.YValues[0] == 0)
                            {
                                // count is the series index: 0 for the first half, otherwise the
                                // second area's labels are used.
                                if (count == 0)
                                {
                                    labels1[point].TextColor = Color.Red;
                                }
                                else
                                {
                                    labels2[point].TextColor = Color.Red;
                                }
                            }
                            point++;
                        }
                        count++;
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up before the form closes, so the timer and the worker stop producing new draws.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if(backgroundWorker1 != null)
            {
                // CancelAsync only sets a flag. A run in progress still finishes, and the
                // completion handler sees FormClosed and disposes the worker.
                backgroundWorker1.CancelAsync();
                FormClosed = true;
            }
            // Disposing the timer stops further ticks, so no new worker runs start after closing.
            timer1.Dispose();
            if(node != null)
            {
                node = null;
            }
            base.OnClosing(e);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException while the worker is busy, so a slow
            // refresh simply skips ticks.
            if (backgroundWorker1.IsBusy)
                return;
            try
            {
                // Failures to start are only logged; the next tick tries again.
                backgroundWorker1.RunWorkerAsync();
            }
            catch(Exception exc)
            {
                log.Debug("No Connection to the Datalogger!" + exc.Message, exc);
            }
        }

        #endregion
    }
}
