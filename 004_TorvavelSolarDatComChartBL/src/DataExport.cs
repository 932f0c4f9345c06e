/*
 * Builds GemBox spreadsheet workbooks from one PV system's stored data, in three kinds: service
 * messages per device, daily sums per inverter and sensor, and detail readings. The detail kind is
 * built either as one combined sheet or as one workbook per channel and per sensor device. The
 * public do* methods start the matching StartExport* method on a thread-pool thread through
 * asynchronous delegate invocation. That method builds the workbooks through the Export* method,
 * then raises ExportFinishedHandler with the list. While building, the Export* methods raise
 * ExportProgressHandler and, in per-channel mode, ExportFileHandler. EndExport completes each
 * asynchronous call and turns a failure into a log entry plus a finished event that carries an
 * empty list.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using GemBox.Spreadsheet;
using log4net;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.ChartBL
{
    /// <summary>
    /// Description of DataExport.
    /// </summary>
    public class DataExport
    {
        /// <summary>
        /// Logger named after the declaring type; shared by every instance, and used for export
        /// failures and unit lookup warnings.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// These signatures match the StartExport* methods, so each one can be wrapped and run with
        /// BeginInvoke; EndExport tells the three kinds apart by delegate type.
        /// </summary>
        public delegate void doDayDataExport(int pvSystem, DateTime begin, DateTime final);
        public delegate void doDetailDataExport(int pvSystem, DateTime begin, DateTime final, bool oneFile);
        public delegate void doServiceMessageExport(int pvSystem, DateTime begin, DateTime final);

        /// <summary>
        /// Holds the most recent detail export delegate; starting another export before the
        /// callback runs replaces the reference.
        /// </summary>
        doDetailDataExport detailDelegate;

        /// <summary>
        /// Holds the most recent service message export delegate; no callback here clears it.
        /// </summary>
        doServiceMessageExport serviceDelegate;

        /// <summary>
        /// Holds the most recent day export delegate; DayCallback clears it after EndExport.
        /// </summary>
        doDayDataExport dayDelegate;
        
        // Progress-Event
        public delegate void DataExportProgressHandler(object sender, DataExportProgressEventArgs e);
        /// <summary>
        /// Raised with a total and a current value while a workbook is built; the day export uses
        /// 100 as a percentage base, while the others use device or column counts.
        /// </summary>
        public event DataExportProgressHandler ExportProgressHandler;
        // File-Event
        public delegate void DataExportFileHandler(object sender, DataExportNumOfFilesEventArgs e);
        /// <summary>
        /// Raised only by the per-channel detail export, once before each workbook it starts, with
        /// the planned workbook count and the 1-based index of the current one.
        /// </summary>
        public event DataExportFileHandler ExportFileHandler;
        // Finish-Event
        public delegate void DataExportFinishedHandler(object sender, DataExportFinishedEventArgs e);
        /// <summary>
        /// Raised once per export with the finished workbook list, or with an empty list when the
        /// asynchronous call ends in an exception.
        /// </summary>
        public event DataExportFinishedHandler ExportFinishedHandler;

        /// <summary>
        /// Returns at once; the service message export runs on a thread-pool thread, and its result
        /// arrives only through ExportFinishedHandler.
        /// </summary>
        public void doDataExportServiceMessages(int pvSystem, DateTime begin, DateTime final)
        {
            serviceDelegate = new doServiceMessageExport(this.StartExportServiceMessages);

            //Asynchronous invoke
            serviceDelegate.BeginInvoke(pvSystem, begin, final, new AsyncCallback(this.Callback), null);
        }

        /// <summary>
        /// Starts the detail export in the background; oneFile picks a single combined sheet or
        /// separate workbooks per channel and per sensor device.
        /// </summary>
        public void doDataExportForDetailVals(int pvSystem, DateTime begin, DateTime final, bool oneFile)
        {
            detailDelegate = new doDetailDataExport(this.StartExportDetailVals);

            //Asynchronous invoke
            detailDelegate.BeginInvoke(pvSystem, begin, final, oneFile, new AsyncCallback(this.Callback), null);
        }

        /// <summary>
        /// Starts the day value export in the background; unlike the other two, it completes
        /// through DayCallback.
        /// </summary>
        public void doDataExportForDayVals(int pvSystem, DateTime begin, DateTime final)
        {
            dayDelegate = new doDayDataExport(this.StartExportDayVals);

            //Asynchronous invoke
            dayDelegate.BeginInvoke(pvSystem, begin, final, new AsyncCallback(this.DayCallback), null);
        }

        /// <summary>
        /// Completes any of the three asynchronous exports by casting the IAsyncResult to
        /// AsyncResult and calling EndInvoke on the delegate that started it. EndInvoke rethrows
        /// any exception thrown inside the worker, and this is the one place where such a failure
        /// is seen.
        /// </summary>
        private void EndExport(IAsyncResult ar)
        {
            // AsyncDelegate is the delegate instance on which BeginInvoke was called, so the right
            // EndInvoke overload can be chosen without the stored fields.
            object d = ((AsyncResult)ar).AsyncDelegate;
            try
            {
                // Day and detail are tested by type; any other delegate falls through to the
                // service message cast.
                if (d is doDayDataExport) ((doDayDataExport)d).EndInvoke(ar);
                else if (d is doDetailDataExport) ((doDetailDataExport)d).EndInvoke(ar);
                else ((doServiceMessageExport)d).EndInvoke(ar);
            }
            catch (Exception e)
            {
                // A failed worker never reaches its own finished event, so the catch logs the
                // error and then sends a substitute finished event.
                log.Error("Data export failed: " + e.Message, e);
                // The handler is copied to a local so that an unsubscribe on another thread
                // between the null test and the call cannot leave a null delegate.
                DataExportFinishedHandler handler = ExportFinishedHandler;
                if (handler != null)
                {
                    try
                    {
                        // An empty workbook list tells listeners that the export ended with no
                        // result, rather than leaving them waiting.
                        handler(this, new DataExportFinishedEventArgs(new List<GemBox.Spreadsheet.ExcelFile>()));
                    }
                    catch (Exception ex)
                    {
                        // An exception from a listener is logged and swallowed, so it does not
                        // escape on the thread-pool thread.
                        log.Error(ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Completion callback shared by the service message and detail exports; it runs on the
        /// worker thread after the Start method returns or throws.
        /// </summary>
        private void Callback(IAsyncResult ar)
        {
            EndExport(ar);
            // Only the detail delegate reference is released here, and only after EndExport has
            // finished with the IAsyncResult.
            if (detailDelegate != null)
			{
				detailDelegate = null;
			}
			
        }

        /// <summary>
        /// Completion callback for the day export; same pattern as Callback, but it releases the
        /// day delegate.
        /// </summary>
        private void DayCallback(IAsyncResult ar)
        {
            EndExport(ar);
            if (dayDelegate != null)
            {
                dayDelegate = null;
            }
        }

        /// <summary>
        /// Runs on the worker thread when started through doDataExportForDayVals, so the finished
        /// event is raised on that thread, not on the caller's thread; subscribers touching UI
        /// state must marshal the call themselves.
        /// </summary>
        public void StartExportDayVals(int pvSystem, DateTime begin, DateTime final)
        {
            DataExportFinishedEventArgs e = new DataExportFinishedEventArgs(ExportDayValsToExcel(pvSystem, begin, final));

            //Invoke the handler in the main thread
            this.ExportFinishedHandler(this, e);
        }

        /// <summary>
        /// Builds the single service message workbook and hands it to ExportFinishedHandler on the
        /// thread that runs this method.
        /// </summary>
        public void StartExportServiceMessages(int pvSystemID, DateTime begin, DateTime final)
        {
            // The returned list always holds exactly one workbook.
            List<GemBox.Spreadsheet.ExcelFile> listeExcel = ExportServiceMessages(pvSystemID, begin, final);
            DataExportFinishedEventArgs e = new DataExportFinishedEventArgs(listeExcel);

            //Invoke the handler in the main thread
            this.ExportFinishedHandler(this, e);
        }

        /// <summary>
        /// Builds the detail workbooks and, when several come back, gives listeners a channel label
        /// for each so they can name the saved files.
        /// </summary>
        public void StartExportDetailVals(int pvSystem, DateTime begin, DateTime final, bool oneFile)
        {
            List<GemBox.Spreadsheet.ExcelFile> listeExcel = ExportDetailValsToExcel(pvSystem, begin, final, oneFile);
            DataExportFinishedEventArgs e = new DataExportFinishedEventArgs(listeExcel);

            // A single workbook, from oneFile mode or a per-channel run with one file, keeps the
            // event args defaults for OneFile and ChannelName.
            if (listeExcel.Count > 1)
            {
                e.OneFile = false;
                e.ChannelName = new List<string>();

                foreach (GemBox.Spreadsheet.ExcelFile excel in listeExcel)
                {
                    // Each workbook has its data on worksheet 0, named by date stamp, underscore
                    // and label by ExportDetailValsToExcel.
                    string str = excel.Worksheets[0].Name;
                    // Keeps the text from the first underscore on, the underscore included; for
                    // example, a sheet named "yyMMdd_Some_Channel" yields "_Some_Channel".
                    str = str.Substring(str.IndexOf("_"));
                    e.ChannelName.Add(str);
                }
            }

            //Invoke the handler in the main thread
            this.ExportFinishedHandler(this, e);
        }

        /// <summary>
        /// Maps a numeric NodeType to a short label, mostly a prefix plus an index offset within a
        /// range. The 96 to 195 range is checked first through the outer condition, so it yields
        /// "IG" with NodeType minus 96; for example, 100 gives "IG 4".
        /// </summary>
        private static string GetDeviceDescription(int NodeType)
        {
            if (NodeType == 1)
            {
                return "DL";
            }
            else if (NodeType < 96 | NodeType > 195)
            {
                // The lower bound is exclusive, so 51 gives "SC 0" and 60 gives "SC 9"; 50 falls
                // through to the later tests.
                if (NodeType > 50 && NodeType <= 60 )
                {
                    return (string.Format("{0} {1}", "SC", NodeType - 51));
                }
                else if (NodeType >= 32 && NodeType <= 41 )
                {
                    // For example, 35 gives "PD 3".
                    return (string.Format("{0} {1}", "PD", NodeType - 32));
                }
                else if (NodeType == 61)
                {
                    return ("IF");
                }
                else if (NodeType == 3)
                {
                    return ("ST");
                }
                else if (NodeType >= 28 && NodeType <= 31 )
                {
                    // For example, 30 gives "PR 2".
                    return (string.Format("{0} {1}", "PR", NodeType - 28));
                }
                else if (NodeType >= 71 && NodeType <= 74 )
                {
                    // Three separate ranges all produce the "PC" prefix, each counting from its
                    // own base, so "PC 0" can come from 71, 16 or 14.
                    return (string.Format("{0} {1}", "PC", NodeType - 71));
                }
                else if (NodeType >= 16 && NodeType <= 20 )
                {
                    return (string.Format("{0} {1}", "PC", NodeType - 16));
                }
                else if (NodeType >= 75 && NodeType <= 84 )
                {
                    return (string.Format("{0} {1}", "RC", NodeType - 75));
                }
                else if (NodeType >= 14 && NodeType <= 15 )
                {
                    return (string.Format("{0} {1}", "PC", NodeType - 14));
                }
                else
                {
                    // Any value not matched above is formatted into the localized DeviceUnknown
                    // text, with the NodeType as argument {0}.
                    return (string.Format(ResourceText.GetString("DeviceUnknown"), NodeType));
                }
            }
            else
            {
                return (string.Format("{0} {1}", "IG", NodeType - 96));
            }
        }

        /// <summary>
        /// Export Service Message Details to Excel
        /// </summary>
        /// <param name="pvSystemID">pvSystemID</param>
        /// <param name="begin">Start Date</param>
        /// <param name="final">End Date</param>
        public List<GemBox.Spreadsheet.ExcelFile> ExportServiceMessages(int pvSystemID, DateTime begin, DateTime final)
        {
            // Builds one workbook that lists, for every device of the system, each logged error
            // flagged for sending between begin and final. The sheet has a three-line banner, the
            // period at row 4, column titles at row 6, and data from row 7.
            DBPVSystem pvSystem;
            // Each call makes its own DAO factory; the PV system and the per-device error queries
            // all go through it.
            NHibernateDaoFactory facObj = new NHibernateDaoFactory();
            pvSystem = facObj.GetPVSystemDao().GetById(pvSystemID, false);
            GemBox.Spreadsheet.ExcelFile workbook = new GemBox.Spreadsheet.ExcelFile();
            List<GemBox.Spreadsheet.ExcelFile> liste = new List<GemBox.Spreadsheet.ExcelFile>();
            // The sheet is named by today's yyMMdd stamp plus the raw system name; unlike the
            // other exports, spaces are not replaced here.
            GemBox.Spreadsheet.ExcelWorksheet worksheet = workbook.Worksheets.Add(DateTime.Now.ToString("yyMMdd") + "_" + pvSystem.Name);
            // Resources are initialized before the first GetString call on the sheet.
            ResourceText.InitializeResources();

            worksheet.Cells[0, 0].Value = ResourceText.GetString("Stars");
            worksheet.Cells[1, 0].Value = "TORVAVEL" + " " + ResourceText.GetString("DaloServiceMessage") + " - " + pvSystem.Name;
            worksheet.Cells[2, 0].Value = ResourceText.GetString("Stars");

            // The period uses the short date format of the current culture for both ends.
            worksheet.Cells[4, 0].Value = ResourceText.GetString("MonitoringPeriod") + " " + begin.ToShortDateString() + " - " + final.ToShortDateString();

            // rowTable is the next data row; while it still equals 7, no message has been written,
            // which both the title test and the empty-result text rely on.
            int rowTable = 7;
            int count = 0;

            // Progress uses the device count as its total; a first event with 0 done is sent
            // before any query runs.
            DataExportProgressEventArgs progressValue = new DataExportProgressEventArgs(pvSystem.Devices.Count, 0);
            ExportProgressHandler(this, progressValue);
            foreach (DBDevice item in pvSystem.Devices)
            {
                // One error query per device, limited to the requested period.
                IList<DBLogError> daten = facObj.GetLogErrorDao().QueryDeviceWerte(item.ID, begin, final);

                // Generate Exceltable
                foreach (DBLogError err in daten)
                {
                    // Only errors whose SendErrorMessage converts to true are written; all other
                    // entries are skipped.
                    if (Convert.ToBoolean(err.SendErrorMessage))
                    {
                        // Column titles are written once, lazily, so a sheet with no matching
                        // errors gets the no-message text in their place.
                        if (rowTable == 7)
                        {
                            worksheet.Cells[6, 0].Value = ResourceText.GetString("Date");
                            worksheet.Cells[6, 1].Value = ResourceText.GetString("Device");
                            worksheet.Cells[6, 2].Value = ResourceText.GetString("state");
                        }

                        worksheet.Cells[rowTable, 0].Value = err.ID.LogDate.ToShortDateString();
                        // The device's NodeType goes through GeneralMethod.BaseToDecimal before
                        // the lookup, so the label comes from the numeric result, not from the
                        // stored value itself.
                        worksheet.Cells[rowTable, 1].Value = GetDeviceDescription(GeneralMethod.BaseToDecimal(item.NodeType));
                        worksheet.Cells[rowTable, 2].Value = (err.ID.ErrorID).ToString();
                        rowTable++;
                    }
                }

                count++;
                // Progress advances by one per device, whether or not that device had any errors.
                progressValue = new DataExportProgressEventArgs(pvSystem.Devices.Count, count);
                this.ExportProgressHandler(this, progressValue);
            }

            // No row was written for any device, so row 6 states that there were no service
            // messages.
            if (rowTable == 7)
            {
                worksheet.Cells[6, 0].Value = ResourceText.GetString("NoServiceMessage");
            }

            liste.Add(workbook);
            return liste;
        }

        /// <summary>
        /// Export DayValues to Excel
        /// </summary>
        /// <param name="pvSystem">pvSystem</param>
        /// <param name="begin">Start Date</param>
        /// <param name="final">End Date</param>
        public List<GemBox.Spreadsheet.ExcelFile> ExportDayValsToExcel(int pvSystemID, DateTime begin, DateTime final)
        {
            // An in-memory table gathers one row per calendar day and one value column per series,
            // and is written to the sheet at the end. sortDate holds the real date for ordering,
            // while the string column keeps the displayed text.
            DataTable table = new DataTable();
            DataColumn dc = new DataColumn("date", Type.GetType("System.String"));
            // The date column holds ToShortDateString text, and sorting text would put "10" before
            // "9"; this DateTime column gives the chronological order and is removed before
            // output.
            table.Columns.Add(new DataColumn("sortDate", Type.GetType("System.DateTime")));
            table.Columns.Add(dc);

            DBPVSystem pvSystem;
            NHibernateDaoFactory facObj = new NHibernateDaoFactory();
            pvSystem = facObj.GetPVSystemDao().GetById(pvSystemID, false);

            // Collects every inverter's channel with level "sum" and ChannelID 0, in
            // InverterDevices order; these only serve as unit sources for the inverter headers
            // below.
            List<DBChannelDescription> ListeMaxChannels = new List<DBChannelDescription>();
            foreach (DBDevice item in pvSystem.InverterDevices)
            {
                IList<DBChannelDescription> ListeChannels = facObj.GetChannelDescriptionDao().QueryChannelDesc(item.ID);
                foreach (DBChannelDescription chan in ListeChannels)
                {
                    if (chan.ChannelLevel.Equals("sum") && chan.ChannelID == 0)
                    {
                        ListeMaxChannels.Add(chan);
                    }
                }
            }

            // Fixed progress milestones on a base of 100: 20 after the channel scan, 40 after the
            // query, then 80 or 100.
            DataExportProgressEventArgs progressValue = new DataExportProgressEventArgs(100, 20);
            ExportProgressHandler(this, progressValue);

            DataUnitFactory dataUnitFact;
            DataUnit curDataUnit = null;
            ResourceXML.InitializeResources();
            try
            {
                // The unit table comes from an embedded XML resource; if loading fails, the export
                // goes on without unit headers instead of aborting.
                dataUnitFact = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
            }
            catch (Exception e)
            {
                dataUnitFact = null;
                log.Warn("File Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml not found" + e.Message, e);
            }

            ChartValues chartDataSet = new ChartValues();
            // One query for the inverters' sum channel ID 0, passed as one description per
            // inverter; each returned row carries one series of day values.
            ValuesDataSet.MyDataTable daten = chartDataSet.GetDayValues(false, false, begin, final, GetAllDBDevicesForQueryVals(0, "sum", pvSystem));
            progressValue = new DataExportProgressEventArgs(100, 40);
            ExportProgressHandler(this, progressValue);
            GemBox.Spreadsheet.ExcelFile workbook = new GemBox.Spreadsheet.ExcelFile();
            List<GemBox.Spreadsheet.ExcelFile> liste = new List<GemBox.Spreadsheet.ExcelFile>();
            ResourceText.InitializeResources();
            string systemName = pvSystem.Name;
            // Spaces in the system name become underscores for the worksheet name; the title cell
            // keeps the original name.
            if (systemName.Contains(" "))
            {
                systemName = systemName.Replace(" ", "_");
            }
            GemBox.Spreadsheet.ExcelWorksheetCollection worksheets = workbook.Worksheets;
            GemBox.Spreadsheet.ExcelWorksheet worksheet = worksheets.Add(System.DateTime.Now.ToString("yyMMdd") + "_" + systemName);
            worksheet.Cells[0, 0].Value = pvSystem.Name;
            // col numbers the value columns ("value1", "value2", ...); after sortDate is removed,
            // valueN lands in sheet column N, under the header written at row 1, column N.
            int col = 1;
            bool firstDevice = true;
            ResourceText.InitializeResources();
            // One pass per returned series, in the order the query returns them.
            foreach (DataRow rowMyDataTable in daten.Select())
            {
                ValuesDataSet.MyDataRow mdr = (ValuesDataSet.MyDataRow)rowMyDataTable;
                // The column is added before the empty check, so a series with no days still takes
                // its column number and later series keep their positions.
                DataColumn dayDataColumn = new DataColumn("value" + col);
                dayDataColumn.DataType = System.Type.GetType("System.Double");
                table.Columns.Add(dayDataColumn);
                DayValueDataSet.ValueDataTable td = mdr.DayValues;
                if(td.Count == 0)
                {
                    col++;
                    continue;
                }
                // Headers are written once, at the first series that has data, for all inverters
                // at once.
                if (firstDevice)
                {
                    firstDevice = false;
                    worksheet.Cells[1, 0].Value = ResourceText.GetString("Date");
                    int numDevice = 1;
                    foreach (DBDevice item in pvSystem.InverterDevices)
                    {
                        try
                        {
                            if (dataUnitFact != null)
                            {
                                // Pairs the n-th inverter with the n-th collected sum channel, so
                                // it depends on each inverter contributing one such channel in the
                                // same order; a failed lookup, an out-of-range index included, is
                                // caught below.
                                curDataUnit = dataUnitFact.getDataUnit(ListeMaxChannels[numDevice - 1].UnitID, "4");
                            }
                        }
                        catch (Exception)
                        {
                            // On a unit lookup failure, that inverter is skipped without a header
                            // cell.
                            curDataUnit = null;
                            continue;
                        }
                        if (curDataUnit != null)
                        {
                            // The header is written only when a unit is known, as the localized IG
                            // text, the inverter's NameIndex and the unit name in brackets.
                            ExcelCell excelCell = worksheet.Cells[1, numDevice];
                            excelCell.Value = 
                                ResourceText.GetString("IG") + " " +
                                item.NameIndex + " " +
                                "[" + curDataUnit.Name + "]";
                        }
                        numDevice++;
                    }
                }
                int row = 2;
                foreach (DayValueDataSet.ValueDataRow rowValueDataTable in td)
                {
                    // The filter compares the date text, so values of different series from the
                    // same calendar day merge into one row; "Date" resolves to the "date" column
                    // because column name lookup falls back to a case-insensitive match.
                    DataRow[] foundDateRows = table.Select("Date='" + rowValueDataTable.logDate.ToShortDateString() + "'");
                    if (foundDateRows.Length == 0)
                    {
                        DataRow datarow = table.NewRow();
                        datarow["Date"] = rowValueDataTable.logDate.ToShortDateString();
                        datarow["sortDate"] = rowValueDataTable.logDate.Date;
                        // Day sums are scaled by the system's Multiplicator and rounded to two
                        // places; for example, sumVal 4.1234 with Multiplicator 2 gives 8.2468,
                        // stored as 8.25.
                        datarow["value" + col] = Math.Round(rowValueDataTable.sumVal * pvSystem.Multiplicator, 2);
                        table.Rows.Add(datarow);
                    }
                    else
                    {
                        foundDateRows[0]["value" + col] = Math.Round(rowValueDataTable.sumVal * pvSystem.Multiplicator, 2);
                    }
                    row++;
                }
                
                col++;
            }

            // Progress stops at 80 when sensor columns still follow, otherwise it is reported as
            // complete here.
            if (pvSystem.SensorDevices.Count > 0)
            {
                progressValue = new DataExportProgressEventArgs(100, 80);
            }
            else
            {
                progressValue = new DataExportProgressEventArgs(100, 100);
            }
            ExportProgressHandler(this, progressValue);

            if (pvSystem.SensorDevices.Count > 0)
            {
                // The inverter unit list is no longer needed, so the same list is reused for the
                // sensors' sum channels with ChannelID 342.
                ListeMaxChannels.Clear();
                foreach (DBDevice item in pvSystem.SensorDevices)
                {
                    IList<DBChannelDescription> ListeChannels = facObj.GetChannelDescriptionDao().QueryChannelDesc(item.ID);
                    foreach (DBChannelDescription chan in ListeChannels)
                    {
                        if (chan.ChannelLevel.Equals("sum") && chan.ChannelID == 342)
                        {
                            ListeMaxChannels.Add(chan);
                        }
                    }
                }

                foreach (DBChannelDescription channelItem in ListeMaxChannels)
                {
                    // Each sensor channel is queried on its own; every returned row adds one more
                    // value column, continuing the numbering after the inverter columns.
                    daten = chartDataSet.GetDayValues(false, false, begin, final, channelItem);
                    foreach (DataRow rowMyDataTable in daten.Select())
                    {
                        ValuesDataSet.MyDataRow mdr = (ValuesDataSet.MyDataRow)rowMyDataTable;
                        DayValueDataSet.ValueDataTable td = mdr.DayValues;
                        DBDevice device = channelItem.Device;
                        try
                        {
                            if (dataUnitFact != null)
                            {
                                // Unit failures are logged and only leave the header cell empty;
                                // the data column is still added.
                                curDataUnit = dataUnitFact.getDataUnit(channelItem.UnitID, "4");
                            }
                        }
                        catch (Exception e)
                        {
                            log.Warn("Unit not fount: unitID= " + channelItem.UnitID + "+ factorID=4" + e.Message, e);
                            curDataUnit = null;
                        }
                        if (curDataUnit != null)
                        {
                            // The sensor header sits in the same row 1 as the inverter headers, at
                            // the current col, so it lines up with value column col.
                            ExcelCell excelCell = worksheet.Cells[1, col];
                            excelCell.Value = 
                                Torvavel.Solar.DatCom.Resource.ResourceText.GetString("SK") + " " +
                                device.NameIndex + " " +
                                "[" + curDataUnit.Name + "]";
                        }
                        int row = 2;
                        DataColumn dayDataColumn = new DataColumn("value" + col);
                        dayDataColumn.DataType = System.Type.GetType("System.Double");
                        table.Columns.Add(dayDataColumn);
                        foreach (DayValueDataSet.ValueDataRow rowValueDataTable in td)
                        {
                            DataRow[] foundDateRows = table.Select("Date='" + rowValueDataTable.logDate.ToShortDateString() + "'");
                            if (foundDateRows.Length == 0)
                            {
                                DataRow datarow = table.NewRow();
                                datarow["Date"] = rowValueDataTable.logDate.ToShortDateString();
                                datarow["sortDate"] = rowValueDataTable.logDate.Date;
                                // Unlike the inverter sums, sensor sums are rounded but not scaled
                                // by Multiplicator.
                                datarow["value" + col] = Math.Round(rowValueDataTable.sumVal, 2);
                                table.Rows.Add(datarow);
                            }
                            else
                            {
                                foundDateRows[0]["value" + col] = Math.Round(rowValueDataTable.sumVal, 2);
                            }
                            row++;
                        }
                        col++;
                    }
                }

                progressValue = new DataExportProgressEventArgs(100, 100);
                this.ExportProgressHandler(this, progressValue);
            }
            // The DefaultView sort by sortDate gives a chronological copy; the original table
            // keeps its insertion order.
            DataView dv = table.DefaultView;
            dv.Sort = "sortDate";
            DataTable tableSorted = dv.ToTable();
            // Removing sortDate shifts the date text to column 0, which is what lines valueN up
            // with sheet column N.
            tableSorted.Columns.Remove("sortDate");

            // Data starts at row 2, below the title in row 0 and the headers in row 1; column
            // names are not written, since the headers are already in place.
            worksheet.InsertDataTable(tableSorted, 2, 0, false);
            liste.Add(workbook);
            return liste;
        }

        /// <summary>
        /// Linear search that treats two descriptions as the same only when both ChannelID and
        /// owning Device ID match; the oneFile detail export uses it for sensor channels.
        /// </summary>
        private static bool ContainsListThisChannel(List<DBChannelDescription> ListOfChannels, DBChannelDescription channel)
        {
            foreach (DBChannelDescription chan in ListOfChannels)
            {
                if (chan.ChannelID == channel.ChannelID && chan.Device.ID == channel.Device.ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Export Detailvalues to Excel
        /// </summary>
        /// <param name="pvSystem">pvSystem</param>
        /// <param name="begin">Start Date</param>
        /// <param name="final">End Date</param>
        public List<GemBox.Spreadsheet.ExcelFile> ExportDetailValsToExcel(int pvSystemID, DateTime begin, DateTime final, bool oneFile)
        {
            // Builds detail value workbooks. With oneFile, all inverter and sensor detail channels
            // go side by side in one sheet, timestamp rows merged across series. Without it, each
            // inverter detail channel gets its own workbook with one column per inverter, and each
            // sensor device gets a workbook with one column per detail channel.
            ChartValues chartDataSet = new ChartValues();
            List<GemBox.Spreadsheet.ExcelFile> liste = new List<GemBox.Spreadsheet.ExcelFile>();
            ResourceText.InitializeResources();
            DataTable tableGroundsheet = new DataTable();
            NHibernateDaoFactory facObj = new NHibernateDaoFactory();
            // The system is loaded once; its InverterDevices and SensorDevices lists drive every
            // column count and header below.
            DBPVSystem pvSystem = facObj.GetPVSystemDao().GetById(pvSystemID, false);

            string systemName = pvSystem.Name;
            if (systemName.Contains(" "))
            {
                systemName = systemName.Replace(" ", "_");
            }

            // Number of distinct inverter detail channel IDs; multiplied by the inverter count, it
            // gives the planned inverter value columns.
            int numOfBuildColumns;
            // Counts every sensor detail channel, duplicates included, so the planned column total
            // can exceed the number of distinct entries in the list.
            int numOfSensorBuildColumns = 0;
            
            ValuesDataSet.MyDataTable daten;

            List<DBChannelDescription> ListeMaxChannels = new List<DBChannelDescription>();
            // In the detail table the date column is a DateTime, so the later sort is
            // chronological and rows merge on exact timestamps.
            DataColumn dc = new DataColumn("date", Type.GetType("System.DateTime"));
            tableGroundsheet.Columns.Add(dc);

            DataColumn detailDataColumn;
            // Top row for InsertDataTable: 3 when a row of per-inverter labels is present, 2
            // otherwise; it keeps 0 only when no series is processed at all.
            int numOfBuildRows = 0;
            DataUnitFactory dataUnitFact;
            DataUnit curDataUnit = null;


            ResourceXML.InitializeResources();
            try
            {
                // Same embedded unit table as the day export; a load failure means no unit headers
                // are written.
                dataUnitFact = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
            }
            catch (Exception e)
            {
                dataUnitFact = null;
                log.Warn("File Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml not found" + e.Message, e);
            }
            // oneFile is true here: a single workbook with one sheet whose value columns follow
            // ListeMaxChannels order, each channel spreading over one column per returned series.
            if (oneFile)
            {
                //Alle Kanäle holen und in eine Datei stecken
                foreach (DBDevice item in pvSystem.InverterDevices)
                {
                    IList<DBChannelDescription> ListeChannels = facObj.GetChannelDescriptionDao().QueryChannelDesc(item.ID);
                    foreach (DBChannelDescription chan in ListeChannels)
                    {
                        // Inverter channels are de-duplicated by ChannelID alone, so only the
                        // first inverter's description of each ID is kept; the per-inverter series
                        // come back later from one query across all inverters.
                        if (chan.ChannelLevel.Equals("detail") && !ListeMaxChannels.Exists(c => c.ChannelID == chan.ChannelID))
                        {
                            ListeMaxChannels.Add(chan);
                        }
                    }
                }
                // For example, if two inverters each offer the same three detail channel IDs, this
                // is 3, not 6.
                numOfBuildColumns = ListeMaxChannels.Count;

                foreach (DBDevice item in pvSystem.SensorDevices)
                {
                    IList<DBChannelDescription> ListeChannels = facObj.GetChannelDescriptionDao().QueryChannelDesc(item.ID);
                    foreach (DBChannelDescription chan in ListeChannels)
                    {
                        if (chan.ChannelLevel.Equals("detail"))
                        {
                            // Sensor channels are de-duplicated per device, so equal channel IDs
                            // on two sensors are both kept.
                            if (!ContainsListThisChannel(ListeMaxChannels, chan))
                            {
                                ListeMaxChannels.Add(chan);
                            }
                            numOfSensorBuildColumns++;
                        }
                    }
                }

                // Value columns are created up front; for example, 2 inverters with 3 distinct
                // channels plus 4 sensor channels give value1 to value10.
                for (int i = 1; i <= (pvSystem.InverterDevices.Count * numOfBuildColumns) + numOfSensorBuildColumns; i++)
                {
                    detailDataColumn = new DataColumn("value" + i);
                    detailDataColumn.DataType = System.Type.GetType("System.Double");
                    tableGroundsheet.Columns.Add(detailDataColumn);
                }

                // rowCount is the next value column number; despite its name, it advances once per
                // returned series, not per sheet row.
                int rowCount = 1;
                ExcelFile workbook = new ExcelFile();
                liste.Add(workbook);
                ExcelWorksheetCollection worksheets = workbook.Worksheets;
                ExcelWorksheet worksheet = worksheets.Add(String.Format("{0}_{1}", System.DateTime.Now.ToString("yyMMdd"), systemName));
                worksheet.Cells[0, 0].Value = pvSystem.Name;

                // CtotalRow sums the series counts of the channels done so far, so the header for
                // a channel lands at sheet column 1 + CtotalRow, above its first value column.
                int CtotalRow = 0;
                int endRow = 1;
                foreach (DBChannelDescription item in ListeMaxChannels)
                {
                    // Every collected entry is at the detail level, so this test holds for all of
                    // them.
                    if (item.ChannelLevel.Equals("detail"))
                    {
                        try
                        {
                            if (dataUnitFact != null)
                            {
                                curDataUnit = dataUnitFact.getDataUnit(item.UnitID, "4");
                            }
                        }
                        catch (Exception e)
                        {
                            log.Warn("Unit not fount: unitID= " + item.UnitID + "+ factorID=4" +  e.Message, e);
                            curDataUnit = null;
                        }

                        worksheet.Cells[1, 0].Value = ResourceText.GetString("Date");
                        try
                        {
                            if(curDataUnit != null)
                            {
                                // For example, with two inverters, the first channel's header goes
                                // to column 1 and, after its two series, the next one goes to
                                // column 3.
                                worksheet.Cells[1, endRow + CtotalRow].Value = item.Name + " [" + curDataUnit.Name + "]";
                            }
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }

                        DBDevice device = item.Device;
                        // Channels of devices in any of the listed DeviceGroup values are queried
                        // across all inverters at once; any other channel, such as a sensor
                        // channel, is queried alone.
                        if (device.DeviceGroup.Equals("Wechselrichter") || 
                            device.DeviceGroup.Equals("ZentralWechselrichter") || 
                            device.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") || 
                            device.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || 
                            device.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig")
                            )
                        {
                            // Returns one series per inverter for this channel ID, in
                            // InverterDevices order, which matches the per-inverter labels written
                            // below.
                            daten = chartDataSet.GetDetailsValues(false, false, begin, final,
                                GetAllDBDevicesForQueryVals(item.ChannelID, "detail", pvSystem));
                        }
                        else
                        {
                            daten = chartDataSet.GetDetailsValues(false, false, begin, final, item);
                        }
                        // With more than one series, row 2 names the inverters over the columns
                        // this channel is about to fill, starting at the current rowCount.
                        if (daten.Count > 1)
                        {
                            // Labels are written one per inverter, even when the query returned a
                            // different number of series.
                            for (int a = 0; a < pvSystem.InverterDevices.Count; a++)
                            {
                                worksheet.Cells[2, a + rowCount].Value = string.Format("{0} {1}", Torvavel.Solar.DatCom.Resource.ResourceText.GetString("IG"), pvSystem.InverterDevices[a].NameIndex);
                            }
                        }

                        foreach (DataRow rowMyDataTable in daten.Select())
                        {
                            ValuesDataSet.MyDataRow mdr = (ValuesDataSet.MyDataRow)rowMyDataTable;
                            DetailValueDataSet.ValueDataTable td = mdr.DetailValues;
                            

                            // The start row depends only on the inverter count: a system with
                            // several inverters has the extra label row 2.
                            if (pvSystem.InverterDevices.Count > 1)
                            {
                                numOfBuildRows = 3;
                            }
                            else
                            {
                                numOfBuildRows = 2;
                            }
                            // Save Values in MemoryTable
                            foreach (DetailValueDataSet.ValueDataRow rowValueDataTable in td)
                            {
                                DataRow[] foundDateRows;
                                try
                                {
                                    // The timestamp is turned into text and converted back to a
                                    // DateTime inside the filter, so series sampled at the same
                                    // instant share a row.
                                    foundDateRows = tableGroundsheet.Select("Date='" + rowValueDataTable.logDate + "'");
                                }
                                catch(Exception)
                                {
                                    // A filter that cannot be evaluated is treated as no match, so
                                    // the value starts a new row.
                                    foundDateRows = new DataRow[0];
                                }
                                
                                if (foundDateRows.Length == 0)
                                {
                                    // neue Row
                                    DataRow datarow = tableGroundsheet.NewRow();
                                    datarow["Date"] = rowValueDataTable.logDate;
                                    // Only ChannelID 5 is scaled; every value is rounded to two
                                    // places.
                                    if (item.ChannelID == 5)
                                        datarow["value" + rowCount] = Math.Round(rowValueDataTable.Value * pvSystem.Multiplicator, 2);  // kann nur Energie sein, die muss ich mit dem Multiplikator multiplizieren                                                                                               
                                    else
                                        datarow["value" + rowCount] = Math.Round(rowValueDataTable.Value, 2);  // normaler Wert
                                    tableGroundsheet.Rows.Add(datarow);
                                }
                                else
                                {
                                    // add value to row
                                    if (item.ChannelID == 5)
                                        foundDateRows[0]["value" + rowCount] = Math.Round(rowValueDataTable.Value * pvSystem.Multiplicator, 2);  // kann nur Energie sein, die muss ich mit dem Multiplikator multiplizieren                                                               
                                    else
                                        foundDateRows[0]["value" + rowCount] = Math.Round(rowValueDataTable.Value, 2);  // normaler Wert
                                }
                            }
                            // Progress counts finished series against the planned column total
                            // from above.
                            DataExportProgressEventArgs progressValue = new DataExportProgressEventArgs(pvSystem.InverterDevices.Count * numOfBuildColumns + numOfSensorBuildColumns, rowCount);
                            ExportProgressHandler(this, progressValue);
                            rowCount++;
                        }
                        // Adding this channel's series count moves the next header past all of
                        // this channel's columns.
                        CtotalRow += daten.Count;
                    }
                }

     
                // Sort the DataTable
                DataView dv = tableGroundsheet.DefaultView;
                // Sorting by the DateTime column gives chronological rows, whatever order the
                // channels were merged in.
                dv.Sort = "Date";
                DataTable tableSorted = dv.ToTable();
                // Column names are not written; the headers and labels placed above the data stand
                // in for them.
                worksheet.InsertDataTable(tableSorted, numOfBuildRows, 0, false);
            }
            else // eine Datei je Kanal
            {
                // Per-channel mode: one workbook per inverter detail channel, then one per sensor
                // device; the returned list keeps that order.
                ExcelWorksheet worksheet;

                //create the columns
                for (int i = 1; i <= pvSystem.InverterDevices.Count; i++)
                {
                    detailDataColumn = new DataColumn("value" + i);
                    detailDataColumn.DataType = System.Type.GetType("System.Double");
                    tableGroundsheet.Columns.Add(detailDataColumn);
                }

                int counterOfFiles = 0;
                // ListeMaxChannels is replaced on each pass, so after the loop it holds only the
                // last inverter's detail channels; each of their IDs is then queried across all
                // inverters.
                foreach (DBDevice item in pvSystem.InverterDevices)
                {
                    IList<DBChannelDescription> ListeChannels = facObj.GetChannelDescriptionDao().QueryChannelDesc(item.ID);
                    ListeMaxChannels = new List<DBChannelDescription>();
                    foreach (DBChannelDescription chan in ListeChannels)
                    {
                        if (chan.ChannelLevel.Equals("detail"))
                        {
                            ListeMaxChannels.Add(chan);
                        }
                    }
                }

                // Planned workbook count for the file event: the channel workbooks plus one per
                // sensor device; ActualFile is updated before each workbook.
                DataExportNumOfFilesEventArgs progressNumOfFiles = new DataExportNumOfFilesEventArgs(ListeMaxChannels.Count + pvSystem.SensorDevices.Count, 1);

                // Each channel goes through the same fixed progress steps 0, 30, 60 and 100, and
                // the file index is sent before the workbook is created.
                foreach (DBChannelDescription item in ListeMaxChannels)
                {
                    DataExportProgressEventArgs progressValue = new DataExportProgressEventArgs(100, 0);
                    this.ExportProgressHandler(this, progressValue);
                    progressNumOfFiles.ActualFile = counterOfFiles + 1;
                    this.ExportFileHandler(this, progressNumOfFiles);

                    // counterOfFiles doubles as the index of the workbook just added to liste, so
                    // the two must advance together.
                    liste.Add(new ExcelFile());
                    string channelName = item.Name;
                    if (channelName.Contains(" "))
                    {
                        channelName = channelName.Replace(" ", "_");
                    }

                    // The sheet name uses the channel name with spaces turned into underscores;
                    // StartExportDetailVals later takes the text from the first underscore as the
                    // channel label.
                    GemBox.Spreadsheet.ExcelWorksheetCollection worksheets = liste[counterOfFiles].Worksheets;
                    worksheet = worksheets.Add(System.DateTime.Now.ToString("yyMMdd") + "_" + channelName);
                    worksheet.Cells[0, 0].Value = pvSystem.Name;

                    progressValue = new DataExportProgressEventArgs(100, 30);
                    this.ExportProgressHandler(this, progressValue);

                    daten = chartDataSet.GetDetailsValues(false, false, begin, final, GetAllDBDevicesForQueryVals(item.ChannelID, "detail", pvSystem));


                    progressValue = new DataExportProgressEventArgs(100, 60);
                    this.ExportProgressHandler(this, progressValue);

                    // Inverter labels fill row 2, columns 1 onward, when more than one series came
                    // back.
                    if (daten.Count > 1)
                    {
                        for (int a = 0; a < pvSystem.InverterDevices.Count; a++)
                        {
                            worksheet.Cells[2, a + 1].Value = string.Format("{0} {1}", Torvavel.Solar.DatCom.Resource.ResourceText.GetString("IG"), pvSystem.InverterDevices[a].NameIndex);
                        }
                    }
                    // Clear removes the previous channel's rows but keeps the date and value
                    // columns.
                    tableGroundsheet.Clear();
                    // The n-th returned series is written to column "valueN", so the column order
                    // follows the query's inverter order.
                    int inverterCounter = 1;

                    foreach (DataRow rowMyDataTable in daten.Select())
                    {
                        ValuesDataSet.MyDataRow mdr = (ValuesDataSet.MyDataRow)rowMyDataTable;
                        worksheet.Cells[1, 0].Value = ResourceText.GetString("Date");
                        
                        DetailValueDataSet.ValueDataTable td = mdr.DetailValues;

                        try
                        {
                            if (dataUnitFact != null)
                            {
                                curDataUnit = dataUnitFact.getDataUnit(item.UnitID, "4");
                            }
                        }
                        catch (Exception)
                        {
                            curDataUnit = null;
                        }
                        if(curDataUnit != null)
                        {
                            worksheet.Cells[1, 1].Value = string.Format("{0} [{1}]", item.Name, curDataUnit.Name);
                        }
                       

                        // In this mode the start row depends on the returned series count, not on
                        // the inverter count as in oneFile mode.
                        if (daten.Count > 1)
                        {
                            numOfBuildRows = 3;
                        }
                        else
                        {
                            numOfBuildRows = 2;
                        }

                        // Daten in die Memorytabelle sichern
                        foreach (DetailValueDataSet.ValueDataRow rowValueDataTable in td)
                        {
                            // Rows are merged on the exact timestamp, the same way as in oneFile
                            // mode; here a failing filter is not caught.
                            DataRow[] foundDateRows = tableGroundsheet.Select("Date='" + rowValueDataTable.logDate + "'");
                            if (foundDateRows.Length == 0)
                            {
                                // neue Row
                                DataRow datarow = tableGroundsheet.NewRow();
                                datarow["Date"] = rowValueDataTable.logDate;
                                if (item.ChannelID == 5)
                                    datarow["value" + inverterCounter] = Math.Round(rowValueDataTable.Value * pvSystem.Multiplicator, 2);  // kann nur Energie sein, die muss ich mit dem Multiplikator multiplizieren                                                                                               
                                else
                                    datarow["value" + inverterCounter] = Math.Round(rowValueDataTable.Value, 2);  // normaler Wert

                                tableGroundsheet.Rows.Add(datarow);
                            }
                            else
                            {
                                if (item.ChannelID == 5)
                                    foundDateRows[0]["value" + inverterCounter] = Math.Round(rowValueDataTable.Value * pvSystem.Multiplicator, 2);  // kann nur Energie sein, die muss ich mit dem Multiplikator multiplizieren                                                               
                                else
                                    foundDateRows[0]["value" + inverterCounter] = Math.Round(rowValueDataTable.Value, 2);  // normaler Wert
                            }
                        }

                        // The counter advances for every series, so a series with no values still
                        // takes its column.
                        inverterCounter++;
                    }
                    // Sort the DataTable
                    DataView dv = tableGroundsheet.DefaultView;
                    dv.Sort = "Date";
                    DataTable tableSorted = dv.ToTable();

                    // The sorted copy is written below the title, header and optional label rows.
                    worksheet.InsertDataTable(tableSorted, numOfBuildRows, 0, false);

                    progressValue = new DataExportProgressEventArgs(100, 100);
                    this.ExportProgressHandler(this, progressValue);
                    // Moves on to the next workbook index in liste and the next file number in the
                    // file event.
                    counterOfFiles++;
                }

                // sensor

                if (pvSystem.SensorDevices.Count > 0)
                {
                    // Sensor workbooks follow the channel workbooks in the same list and continue
                    // the same file numbering.
                    tableGroundsheet = new DataTable();
                    int countColumns = 1;

                    // Total of detail channels over all sensor devices, used as the progress total
                    // for the sensor phase.
                    int totalBuildRows = 0;
                    foreach (DBDevice item in pvSystem.SensorDevices)
                    {
                        foreach (DBChannelDescription chan in item.ChannelDescriptions)
                        {
                            if (chan.ChannelLevel.Equals("detail"))
                            {
                                totalBuildRows++;
                            }
                        }
                    }

                    // The sensor phase restarts the progress at 0 with its own total.
                    DataExportProgressEventArgs progressValue = new DataExportProgressEventArgs(totalBuildRows, 0);
                    this.ExportProgressHandler(this, progressValue);
                    foreach (DBDevice item in pvSystem.SensorDevices)
                    {
                        // oneFile is always false in this branch, so each sensor device gets a
                        // fresh table and its value columns start again at 1.
                        if (!oneFile)
                        {
                            countColumns = 1;
                            tableGroundsheet = new DataTable();
                        }

                        // The table is emptied of rows and columns, then rebuilt with a date
                        // column and one value column per detail channel of this device.
                        tableGroundsheet.Clear();
                        tableGroundsheet.Columns.Clear();

                        DataColumn datec = new DataColumn("date", Type.GetType("System.DateTime"));
                        tableGroundsheet.Columns.Add(datec);
                        // The file event reports this sensor workbook's 1-based position after all
                        // channel workbooks.
                        progressNumOfFiles.ActualFile = counterOfFiles + 1;
                        this.ExportFileHandler(this, progressNumOfFiles);

                        liste.Add(new ExcelFile());
                        GemBox.Spreadsheet.ExcelWorksheetCollection worksheets = liste[counterOfFiles].Worksheets;
                        // Named by date stamp, underscore and the localized SK text joined
                        // directly to NameIndex; StartExportDetailVals later takes the text from
                        // that underscore as the label.
                        worksheet = worksheets.Add(System.DateTime.Now.ToString("yyMMdd") + "_" + Torvavel.Solar.DatCom.Resource.ResourceText.GetString("SK") + item.NameIndex);
                        worksheet.Cells[0, 0].Value = pvSystem.Name;
                        worksheet.Cells[1, 0].Value = string.Format("{0} {1}", Torvavel.Solar.DatCom.Resource.ResourceText.GetString("SK"), item.NameIndex);
                        worksheet.Cells[2, 0].Value = Torvavel.Solar.DatCom.Resource.ResourceText.GetString("Date");

                        // Each detail channel of this device becomes the next value column, with
                        // its unit header in row 2 above it.
                        foreach (DBChannelDescription channel in item.ChannelDescriptions)
                        {
                            if (channel.ChannelLevel.Equals("detail"))
                            {
                                // countColumns is the value column number in the table and also
                                // the sheet column of the header, since the date takes column 0.
                                detailDataColumn = new DataColumn("value" + countColumns);
                                detailDataColumn.DataType = System.Type.GetType("System.Double");
                                tableGroundsheet.Columns.Add(detailDataColumn);
                                try
                                {
                                    if (dataUnitFact != null)
                                    {
                                        curDataUnit = dataUnitFact.getDataUnit(channel.UnitID, "4");
                                    }
                                }
                                catch (Exception e)
                                {
                                    log.Warn("Unit not fount: unitID= " + channel.UnitID + "+ factorID=4" +  e.Message, e);
                                    curDataUnit = null;
                                }
                                if(curDataUnit != null)
                                {
                                    worksheet.Cells[2, countColumns].Value = string.Format("{0} [{1}]", channel.Name, curDataUnit.Name);
                                }
                                
                                // Each sensor channel is queried alone; all its series are written
                                // into the same value column.
                                daten = chartDataSet.GetDetailsValues(false, false, begin, final, channel);
                                foreach (DataRow rowMyDataTable in daten.Select())
                                {
                                    ValuesDataSet.MyDataRow mdr = (ValuesDataSet.MyDataRow)rowMyDataTable;
                                    DetailValueDataSet.ValueDataTable td = mdr.DetailValues;
                                    foreach (DetailValueDataSet.ValueDataRow rowValueDataTable in td)
                                    {
                                        DataRow[] foundDateRows = tableGroundsheet.Select("Date='" + rowValueDataTable.logDate + "'");
                                        if (foundDateRows.Length == 0)
                                        {
                                            DataRow datarow = tableGroundsheet.NewRow();
                                            datarow["Date"] = rowValueDataTable.logDate;
                                            // Sensor detail values are neither rounded nor scaled.
                                            datarow["value" + countColumns] = rowValueDataTable.Value;
                                            try
                                            {
                                                tableGroundsheet.Rows.Add(datarow);
                                            }
                                            catch (Exception)
                                            {
                                                // If the row cannot be added, its value is dropped
                                                // and the loop goes on.
                                                continue;
                                            }    
                                        }
                                        else
                                        {
                                            foundDateRows[0]["value" + countColumns] = rowValueDataTable.Value;
                                        }
                                    }
                                }

                                // Progress uses the sensor channel total, with the current column
                                // number as the done count.
                                progressValue = new DataExportProgressEventArgs(totalBuildRows, countColumns);// function for Eventargs, is there for the progressbar
                                this.ExportProgressHandler(this, progressValue);
                                countColumns++;
                            }
                        } // ChannelDesc of Device Loop

                        // Sort the DataTable
                        DataView dv = tableGroundsheet.DefaultView;
                        dv.Sort = "Date";
                        DataTable tableSorted = dv.ToTable();

                        // Sensor sheets have their headers in row 2, so data starts one row below
                        // the numOfBuildRows value left by the last channel workbook.
                        worksheet.InsertDataTable(tableSorted, numOfBuildRows+1, 0, false);
                        counterOfFiles++;
                    }
                }
            }
            // In oneFile mode the list holds one workbook; otherwise it holds one per channel,
            // then one per sensor device.
            return liste;
        }

        /// <summary>
        /// NodeType values and the Channels
        /// </summary>
        /// <param name="pvSystem"></param>
        /// <param name="channelID"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        static DBChannelDescription[] GetAllDBDevicesForQueryVals(int channelID, string level, DBPVSystem pvSystem)
        {
            // Returns one entry per inverter, in InverterDevices order, so the query's series can
            // be matched to inverters by position.
            DBChannelDescription[] listofChannels = new DBChannelDescription[pvSystem.InverterDevices.Count];
            int i = 0;
            foreach (DBDevice item in pvSystem.InverterDevices)
            {
                // Each inverter is asked for its own description of the given channel ID at the
                // given level; the result is stored as returned, with no check.
                listofChannels[i] = item.GetChannelDescription(channelID, level);
                i++;
            }
            return listofChannels;
        }
    }
}
