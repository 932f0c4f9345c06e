/*
 * Imports one day of parsed datalogger data for one PV system into the database and signals a
 * waiting caller when done. Calculate looks up the end of the last download, then walks every
 * device row in the dataset. For each device it selects that day's log entries, resolves the
 * device, builds and computes a channel list, and passes the result to SaveLogData. SaveLogData
 * writes detail values, day values and error rows in that order. CheckChannel makes sure each
 * channel description exists before values are written against it. A static lock is shared by all
 * instances and guards the min/max merge and the detail-value writes.
 */
using log4net;
using Torvavel.Solar.DatCom.BLDataImport.DSErrorValuesTableAdapters;
using Torvavel.Solar.DatCom.BLDataImport.DSLogDetailValuesTableAdapters;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    public class ThreadObject
    {
        BCImportDataLoggerMultiThread imp = new BCImportDataLoggerMultiThread();

        /// <summary>
        /// Resolves a device from node type, device type, date and datalogger ID; the constructor
        /// binds it to this object's PV system before Calculate uses it.
        /// </summary>
        PVSystemFactory m_PVSystemFactory = new PVSystemFactory();
        
        /// <summary>
        /// Field factory used by Calculate to reload the PV system; the constructor uses its own
        /// local factory instead.
        /// </summary>
        NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
        /// <summary>
        /// Set on both the success and the failure path of Calculate, so a caller waiting on it is
        /// released even when the day fails.
        /// </summary>
        ManualResetEvent m_doneEvent;
        LogFileDataset m_ds = null;
        DateTime m_StartDate;
        DBPVSystem m_PVSystem;
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so one lock object is shared by every instance. It serializes the
        /// read-compare-write of min/max records and the detail table adapter updates across
        /// concurrently running days.
        /// </summary>
        private static readonly Object minMaxLock = new Object();
        public delegate void OneDayIsDone(Object sender, EventArgs e);
        /// <summary>
        /// Calculate raises this once after all devices of the day are saved, with no null check. A
        /// handler must be attached before Calculate runs; otherwise the call throws, and the catch
        /// logs it, sets the done event and rethrows.
        /// </summary>
        public event OneDayIsDone OneDayIsDoneEvent;
        /// <summary>
        /// Used only for the fallback date format when the first LogEntry filter expression throws.
        /// </summary>
        CultureInfo threadCulture;
        /// <summary>
        /// Stores the inputs and reloads the PV system by its ID, so this object works with its own
        /// fetched entity instead of the instance passed in.
        /// </summary>
        public ThreadObject(DateTime startDate, LogFileDataset ds, DBPVSystem pvSystem, ManualResetEvent doneEvent, CultureInfo info)
        {
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();

            System.Console.WriteLine("Thread Day: " + startDate);
            this.threadCulture = info;
            this.m_doneEvent = doneEvent;
            this.m_ds = ds;
            this.m_StartDate = startDate;
            this.m_PVSystem = daoFactory.GetPVSystemDao().GetById(pvSystem.ID, false);
            this.m_PVSystemFactory.PVSystem = this.m_PVSystem;
        }
        private int m_progress;
        /// <summary>
        /// Returns 1 when every device was processed; any exception from a device save or from
        /// raising the event is logged with the last node and device type, releases the done event
        /// and is rethrown. Devices the factory cannot resolve are skipped silently.
        /// </summary>
        public Object Calculate(Object threadContext)
        {
            log.Info(String.Format("Start Day: {0} ({1}) ", m_StartDate.Date, System.DateTime.Now.ToShortTimeString()));
            IBCChannelList chanelList = null;
            int counter = 0;

            // A separate short-lived session is used only for the last-download query and is
            // closed before the device loop starts.
            NHibernate.ISession session = NHibernateSessionManager.Instance.GetNewSession();
            IQuery q = session.GetNamedQuery("DBImport.GetLastDownload");
            q.SetParameter("PVSystemID", m_PVSystem.ID);
            q.SetMaxResults(1);
            DBImport lastDownload;
            try
            {
                lastDownload = (DBImport)q.UniqueResult();

            }
            catch (Exception ex)
            {
                // A failed query is treated like no earlier download, so lastDownloadDay keeps
                // Globals.DBNULL.
                lastDownload = null;
            }
            DateTime lastDownloadDay = Globals.DBNULL;

            // Only the date part of the last log range end is kept; every channel list of this day
            // receives the same value.
            if (lastDownload != null) lastDownloadDay = lastDownload.LogRangeEndTime.Date;
            session.Close();

            // Kept outside the loop so the outer catch can report which device was being processed
            // when the failure occurred.
            string nodeType = "";
            string deviceType = "";

            try
            {
                System.Console.WriteLine(String.Format("  T {0} - Calculate {1} Devices", m_StartDate.Date, m_ds.Devices.Count));
                // Reloaded through the field factory, so the device lookups below use a freshly
                // fetched PV system.
                m_PVSystem = daoFactory.GetPVSystemDao().GetById(m_PVSystem.ID, false);

                foreach (LogFileDataset.DevicesRow rowDevice in m_ds.Devices)
                {
                    nodeType = rowDevice.NodeType;
                    deviceType = rowDevice.DeviceType;
                    // The date is formatted with the default DateTime.ToString of the current
                    // thread culture. A filter that parses but matches nothing does not throw and
                    // returns an empty array; only an exception triggers the retry below.
                    string sql = string.Format("Date='{0}' AND NodeType ='{1}' and DeviceType = '{2}'", m_StartDate, rowDevice.NodeType, rowDevice.DeviceType);
                    DataRow[] curLogEVRowCollection;
                    try
                    {
                        curLogEVRowCollection = m_ds.LogEntry.Select(sql);
                    }
                    catch (Exception s) // Datum nicht vorhanden!
                    {
                        // Retry with the date formatted by the culture passed to the constructor;
                        // if this also throws, the exception reaches the outer catch and fails the
                        // day.
                        sql = string.Format("Date='{0}' AND NodeType ='{1}' and DeviceType = '{2}'", m_StartDate.ToString(threadCulture.DateTimeFormat), rowDevice.NodeType, rowDevice.DeviceType);
                        curLogEVRowCollection = m_ds.LogEntry.Select(sql);
                    }
                    DBDevice currentDevice;
                    try
                    {
                        // A device that cannot be resolved for this node type, device type and
                        // date is skipped. It is not counted and not logged.
                        currentDevice = m_PVSystemFactory.GetDevice(rowDevice.NodeType, rowDevice.DeviceType, m_StartDate, m_PVSystem.DataloggerID);
                    }
                    catch (Exception s)
                    {
                        continue;
                    }
                    // The channel list is built from the device and this day's rows. LastDownload
                    // is assigned and CalculateValuesDS runs before DatavaluesDS is handed to
                    // SaveLogData.
                    chanelList = ChannelFactory.build(currentDevice, curLogEVRowCollection);
                    chanelList.LastDownload = lastDownloadDay;
                    chanelList.CalculateValuesDS();

                    DateTime a = DateTime.Now;
                    SaveLogData(chanelList.DatavaluesDS, currentDevice);
                    DateTime b = DateTime.Now;

                    System.Console.WriteLine(String.Format(" ---> T Day {0} - SAVE Device {1} ({2}) Duration {3}",
                        m_StartDate.Date, currentDevice.NameIndex, currentDevice.ID, b - a));
                    counter++;

                }

                // Raised only after the loop finishes, so listeners see the whole day as saved.
                OneDayIsDoneEvent(this, new EventArgs());

            }
            catch (Exception ex)
            {
                // Logs the node and device type of the device reached last, then releases the
                // waiter before rethrowing so the caller is not blocked.
                log.Error(nodeType + " " + deviceType + " " + ex.Message);

                m_doneEvent.Set();
                
                throw;
            }

            log.Info("\r\nEnd Day: " + m_StartDate + "\r\n");

            m_doneEvent.Set();
            return 1;
        }
        
        /// <summary>
        /// Writes the computed values of one device in three fixed phases: detail channels, sum
        /// channels, then error rows. Failures in the first two phases are logged and rethrown and
        /// stop the later phases. SaveErrorObjects logs its own exceptions and does not rethrow
        /// them.
        /// </summary>
        private void SaveLogData(DataValues DataValues, DBDevice currentDevice)
        {
            DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
            DataSetHelper helper = new DataSetHelper();

            DataTable groupDT = new System.Data.DataTable();

            if (log.IsInfoEnabled) log.Info(string.Format("----- Detailkanäle prüfen START -----"));
            // Alle vorhandenen Detailkanäle ermitteln
            groupDT = helper.SelectGroupByInto("Channels", DataValues.DetailValues, "DeviceID, ChannelID, UnitID", "", "DeviceID,ChannelID,UnitID");
            DBChannelDescription currentChannelDescription;
            try
            {

                DateTime ta = DateTime.Now;
                // Each group row is one distinct DeviceID, ChannelID and UnitID combination. A
                // null from CheckChannel means the channel is missing from the XML configuration,
                // so its detail values are not written.
                foreach (DataRow groupDT_Row in groupDT.Rows)
                {
                    // Kanal zwischenspeichern oder erstellen wenn er nicht vorhanden ist!
                    currentChannelDescription = CheckChannel(groupDT_Row, "detail");
                    if (!(currentChannelDescription == null))
                    {
                        // DetailWerte speichern
                        SaveDetailObjects(currentChannelDescription, DataValues);
                    }
                }
                groupDT.Clear();

            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            DateTime tb = DateTime.Now;

            if (log.IsInfoEnabled) log.Info(string.Format("----- Detailkanäle prüfen ENDE -----\r\n"));
           
            DateTime t1 = DateTime.Now;
           
            if (log.IsInfoEnabled) log.Info(string.Format("----- Summenkanäle prüfen START -----"));
            // Alle vorhandenen Summenkanäle ermitteln
            groupDT = helper.SelectGroupByInto("Channels", DataValues.DayValues, "DeviceID, ChannelID, UnitID,min(Date) MinDate, max(Date) MaxDate", "", "DeviceID,ChannelID,UnitID");
            try
            {
                // Same pass for day values with channel level "sum". CheckChannel keys
                // descriptions by level, so a channel ID can have separate detail and sum
                // descriptions.
                foreach (DataRow groupDT_Row in groupDT.Rows)
                {
                    currentChannelDescription = CheckChannel(groupDT_Row, "sum");
                    if (!(currentChannelDescription == null))
                    {
                        // Tageswerte speichern
                        SaveDayObjects(currentChannelDescription, DataValues);
                    }
                }
                groupDT.Clear();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            if (log.IsInfoEnabled) log.Info("-----Summenkanäle prüfen ENDE-----\r\n");

            DateTime t2 = DateTime.Now;

            DateTime t3 = DateTime.Now;
            try
            {
                // Error rows are written once for the whole device, not per channel.
                SaveErrorObjects(DataValues, currentDevice);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }                       
            DateTime t4 = DateTime.Now;            
        }
        /// <summary>
        /// Merges the channel's valid extremes into its single min/max record under the static
        /// lock. It then loads the stored detail rows for the batch's date span and diffs them
        /// against the batch. Changed values are updated, missing rows are added and identical
        /// values are left as they are. Only the changed rows are written back through the table
        /// adapter.
        /// </summary>
        private void SaveDetailObjects(DBChannelDescription currentChannelDescription, DataValues DataValues)
        {
            NHibernate.ISession session = NHibernateSessionManager.Instance.GetNewSession();

            DSLogDetailValuesTableAdapters.LOG_DETAIL_VALUESTableAdapter adapter = new DSLogDetailValuesTableAdapters.LOG_DETAIL_VALUESTableAdapter();

            // Refers to the static lock, not a per-call object, so all instances serialize on it.
            Object lockThis = minMaxLock;
            if (log.IsInfoEnabled) log.Info(string.Format("++++++ START Detailwerte einlesen DeviceID {0} ChannelID {1} ({2})++++++", currentChannelDescription.Device.ID, currentChannelDescription.ID, currentChannelDescription.ChannelID));
            DateTime t1 = DateTime.Now;

            // In the report, ib counts new rows, ic counts updated rows and ia counts rows left
            // unchanged.
            int ia = 0;
            int ib = 0;
            int ic = 0;
            int id = 0;
            int ie = 0;
            int max = 0;

            DataRow[] dRows;

            // UnitID is quoted because it is a string column in the filter expression; the device
            // and channel IDs are numeric.
            string sqlSelect = string.Format("DeviceID ={0} AND ChannelID ={1} AND UnitID ='{2}' ", currentChannelDescription.Device.ID, currentChannelDescription.ChannelID, currentChannelDescription.UnitID);
            // Min Max
            string sqlMinMax = "DeviceID ={0} AND ChannelID ={1} AND UnitID ='{2}' AND Status='{3}'";
            // Adding Status = 'GFD_Valid' keeps readings with any other status out of the stored
            // extremes.
            sqlMinMax = string.Format(sqlMinMax, currentChannelDescription.Device.ID, currentChannelDescription.ChannelID, currentChannelDescription.UnitID, "GFD_Valid");

            if (log.IsDebugEnabled) log.Debug(string.Format("Query: {0}", sqlSelect));
            // Alle Detailwerte kopieren
            try
            {
                // This transaction covers only the NHibernate min/max work. The table adapter
                // write further down uses its own connection and is not part of it.
                session.Transaction.Begin();
               
                // ersten und letzten Wert der Tabelle holen um Daten partitioniert einlesen zu können
                DateTime firstDate = (DateTime)DataValues.DetailValues.Compute("min(Date)", sqlSelect);
                // Both bounds are taken over every row of the channel, whatever its status, so the
                // database read below covers every date in dRows.
                DateTime lastDate = (DateTime)DataValues.DetailValues.Compute("max(Date)", sqlSelect);
                
                dRows = DataValues.DetailValues.Select(sqlSelect);
                // Reported as Source: the number of batch rows for this channel.
                max = dRows.Length;

                double maxValue;
                double minValue;
                // When no valid rows exist, Compute returns DBNull and the cast throws. The value
                // then falls back to 0, which is not used, as the min/max merge below is skipped.
                try
                {
                    maxValue = (double)DataValues.DetailValues.Compute("max(Value)", sqlMinMax);
                }
                catch (Exception)
                {
                    maxValue = 0;
                }
                try
                {
                    minValue = (double)DataValues.DetailValues.Compute("min(Value)", sqlMinMax);
                }
                catch (Exception)
                {
                    minValue = 0;
                }

                // The lock keeps two days of the same channel from both seeing no record and both
                // inserting one, or from overwriting each other's merged extremes.
                lock (lockThis)
                {
                    ICriteria cton = session.CreateCriteria(typeof(DBLogMinMaxValues));
                    cton.Add(Expression.Eq("ChannelID", currentChannelDescription.ID));

                    cton.SetMaxResults(1);
                    IList result = cton.List();
                    List<DBLogMinMaxValues> MinMaxListe = new List<DBLogMinMaxValues>();
                    foreach (object o in result)
                    {
                        MinMaxListe.Add((DBLogMinMaxValues)o);
                    }
                    // The row count is checked rather than the computed values, because the
                    // fallback 0 cannot be told apart from a real extreme of 0.
                    if (DataValues.DetailValues.Select(sqlMinMax).Length == 0)
                    {
                        // keine GFD_Valid Werte: gespeicherte Extremwerte bleiben unverändert
                        session.Transaction.Commit();
                    }
                    else if (MinMaxListe.Count == 0)
                    {
                        // The first record for a channel takes the batch extremes directly, e.g.
                        // valid values 3.2 and 7.5 store min 3.2 and max 7.5.
                        DBLogMinMaxValues currentMinMax = new DBLogMinMaxValues();
                        currentMinMax.ChannelID = currentChannelDescription.ID;
                        currentMinMax.MaxValue = maxValue;
                        currentMinMax.MinValue = minValue;
                        session.Save(currentMinMax);
                        session.Transaction.Commit();
                        if (log.IsDebugEnabled) log.Debug(string.Format("Create MinMax Werte: min {0} max  {1}", minValue, maxValue));
                    }
                    else if (MinMaxListe.Count == 1)
                    {
                        // Extremes only widen, e.g. stored max 10 and batch max 12 give 12, while
                        // stored min 1 and batch min 2 keep 1.
                        if (MinMaxListe[0].MaxValue < maxValue)
                        {
                            MinMaxListe[0].MaxValue = maxValue;
                        }
                        if (MinMaxListe[0].MinValue > minValue)
                        {
                            MinMaxListe[0].MinValue = minValue;
                        }
                        session.Update(MinMaxListe[0]);
                        session.Transaction.Commit();
                        if (log.IsDebugEnabled) log.Debug(string.Format("Update MinMax Werte: min alt {0} min neu {1} max alt {2} max neu {3}", MinMaxListe[0].MinValue, minValue, MinMaxListe[0].MaxValue, maxValue));
                    }
                    else
                    {
                        session.Transaction.Rollback();
                        throw new Exception(String.Format("MinMax Value für Kanal {0} hat keinen Eindeutigen Wert geliefert: {1}", currentChannelDescription.ChannelID, sqlMinMax));
                    }
                }

                // Loads the existing rows of this channel within the batch's date span into a
                // typed table that the loop below modifies in memory.
                DSLogDetailValues.LOG_DETAIL_VALUESDataTable LOG_DETAIL_VALUESTabelleDataReader = adapter.GetDataByDateRange(firstDate, lastDate, currentChannelDescription.ID);
                foreach (DataRow currentRow in dRows)
                {
                    DataValues.DetailValuesRow currentRowTyped = (DataValues.DetailValuesRow)currentRow;

                    // Looks up the stored row by the pair of log date and channel ID.
                    DSLogDetailValues.LOG_DETAIL_VALUESRow detailRow = LOG_DETAIL_VALUESTabelleDataReader.FindByLOG_DATEFK_CHANNEL_ID(currentRowTyped.Date, currentChannelDescription.ID);

                    if (!(detailRow == null))
                    {
                        // Only the value decides whether a stored row is rewritten, e.g. stored
                        // 5.0 and batch 5.0 with another status leaves the row untouched and
                        // counts it as skipped.
                        if (detailRow.LOG_VALUE != (decimal)currentRowTyped.Value)
                        {
                            detailRow.LOG_DATE = currentRowTyped.Date;
                            detailRow.FK_CHANNEL_ID = (decimal)currentChannelDescription.ID;
                            detailRow.FK_PVSYSTEM_ID = (decimal)m_PVSystem.ID;
                            // On update every column is overwritten from the batch row and the
                            // insert timestamp is reset to now.
                            detailRow.INSERT_TIMESTAMP = DateTime.Now;
                            detailRow.LOG_DURATION = currentRowTyped.LogDuration;
                            detailRow.LOG_INTERVAL = currentRowTyped.LogInterval;
                            detailRow.LOG_STATUS = currentRowTyped.Status;
                            detailRow.LOG_VALUE = (decimal)currentRowTyped.Value;
                            detailRow.LOGFILE_POSITION = currentRowTyped.LogFilePosition;
                            detailRow.XML_CHANNEL_ID = (decimal)currentRowTyped.ChannelID;
                            ic++;
                        }
                    }
                    else
                    {
                        // New rows are created from the loaded table so they share its schema and
                        // are marked as added.
                        DSLogDetailValues.LOG_DETAIL_VALUESRow detailRowNew = LOG_DETAIL_VALUESTabelleDataReader.NewLOG_DETAIL_VALUESRow();

                        detailRowNew.LOG_DATE = currentRowTyped.Date;
                        detailRowNew.FK_CHANNEL_ID = (decimal)currentChannelDescription.ID;
                        detailRowNew.FK_PVSYSTEM_ID = (decimal)m_PVSystem.ID;
                        detailRowNew.INSERT_TIMESTAMP = DateTime.Now;
                        detailRowNew.LOG_DURATION = currentRowTyped.LogDuration;
                        detailRowNew.LOG_INTERVAL = currentRowTyped.LogInterval;
                        detailRowNew.LOG_STATUS = currentRowTyped.Status;
                        detailRowNew.LOG_VALUE = (decimal)currentRowTyped.Value;
                        detailRowNew.LOGFILE_POSITION = currentRowTyped.LogFilePosition;
                        detailRowNew.XML_CHANNEL_ID = (decimal)currentRowTyped.ChannelID;

                        LOG_DETAIL_VALUESTabelleDataReader.AddLOG_DETAIL_VALUESRow(detailRowNew);
                        ib++;
                    }
                }

                // GetChanges returns only the added and modified rows, or null when nothing
                // changed. Example: 100 batch rows with 10 new and 5 changed give 15 changes and
                // ia = 85.
                DSLogDetailValues.LOG_DETAIL_VALUESDataTable changes = (DSLogDetailValues.LOG_DETAIL_VALUESDataTable)LOG_DETAIL_VALUESTabelleDataReader.GetChanges();
                if (changes != null)
                {
                    lock (lockThis)
                    {
                        // Written under the same static lock as the min/max merge.
                        adapter.Update(changes);
                    }
                    ia = dRows.Length - changes.Count;
                }
                else
                {
                    ia = dRows.Length;
                }
            }
            catch (Exception ex)
            {
                // Any failure in reading, merging or writing rolls back the session transaction
                // and is rethrown to SaveLogData.
                log.Error(string.Format("FEHLER bei Detailwerte einlesen bei: {0} ChannelID: {1} Fehler: {2} ", ie, currentChannelDescription.ID, ex.InnerException));
                session.Transaction.Rollback();
                throw;
            }
            finally
            {
                // The session is closed in every case; it belongs to this call only.
                dRows = null;
                // Connection zur Datenbank wird nicht mehr benötigt
                session.Close();
            }
            if (log.IsInfoEnabled)
            {
                // Fields in order: source rows, total, new, updated, skipped, errors.
                log.Info(String.Format("Report: Source[{0}] Total [{1}] New [{2}] Update [{3}] Skip [{4}] Error [{5}]", max, ie, ib, ic, ia, id));
                log.Info(string.Format("++++++ ENDE Detailwerte einlesen ++++++\r\n"));
            }
            DateTime t2 = DateTime.Now;
        }
        /// <summary>
        /// Writes each day value of one channel as a record keyed by channel ID and date inside one
        /// NHibernate transaction. A missing record is inserted, and an identical record is
        /// skipped. A differing record is overwritten only when the unit's display rule says the
        /// new values supersede it. A failing row is counted as an error and the loop continues.
        /// </summary>
        private void SaveDayObjects(DBChannelDescription currentChannelDescription, DataValues DataValues)
        {
            NHibernate.ISession session = NHibernateSessionManager.Instance.GetNewSession();
            if (log.IsInfoEnabled) log.Info(string.Format("++++++ START Tageswerte einlesen DeviceID {0} ChannelID {1} ({2})++++++", currentChannelDescription.Device.ID, currentChannelDescription.ID, currentChannelDescription.ChannelID));

            int error = 0;
            int insert = 0;
            int update = 0;
            int skip = 0;
            int max = 0;
            int ix = 0;
            // Counts every row in DayValues, not just this channel's, so Source in the report can
            // exceed Total.
            max = DataValues.DayValues.Count;

            DataRow[] dRows;
            string sqlDayValues = string.Format("DeviceID ={0} AND ChannelID ={1} AND UnitID ='{2}' ", currentChannelDescription.Device.ID, currentChannelDescription.ChannelID, currentChannelDescription.UnitID);

            if (log.IsDebugEnabled) log.Debug(string.Format("Query: {0}", sqlDayValues));
            try
            {
                dRows = DataValues.DayValues.Select(sqlDayValues);

                session.Transaction.Begin();
                foreach (DataRow currentRow in dRows)
                {
                    DataValues.DayValuesRow currentRowTyped = (DataValues.DayValuesRow)currentRow;
                    ix++;

                    DBLogDayValuesID dayValuesID = new DBLogDayValuesID();
                    dayValuesID.ChannelID = currentChannelDescription.ID;
                    dayValuesID.LogDate = currentRowTyped.Date;

                    DBLogDayValues dayValues = new DBLogDayValues();
                    dayValues.ID = dayValuesID;
                    // Values are rounded to four places before the comparison with the stored
                    // record, e.g. 12.345678 becomes 12.3457.
                    dayValues.SumValue = System.Math.Round(currentRowTyped.SumValue, 4);
                    dayValues.AvgValue = System.Math.Round(currentRowTyped.AvgValue, 4);
                    dayValues.MaxValue = System.Math.Round(currentRowTyped.MaxValue, 4);
                    dayValues.MinValue = System.Math.Round(currentRowTyped.MinValue, 4);

                    if (log.IsDebugEnabled) log.Debug(string.Format("Schreibe Tageswert für Kanal {0} ({1}) <{2}> Sum:{3} Avg:{4} Min:{5} Max:{6}", currentChannelDescription.ID, currentRowTyped.ChannelID, currentRowTyped.Date, currentRowTyped.SumValue, currentRowTyped.AvgValue, currentRowTyped.MinValue, currentRowTyped.MaxValue));

                    try
                    {
                        // A missing record is handled as an insert, whether Get returns null or
                        // NotFoundException is thrown.
                        DBLogDayValues dayValuesDb = (DBLogDayValues)session.Get(typeof(DBLogDayValues), dayValuesID);
                        if (dayValuesDb == null)
                        {
                            insert++;
                            if (log.IsDebugEnabled) log.Debug(string.Format("INSERT"));

                            session.Save(dayValues);
                        }
                        else if (!dayValuesDb.Equals(dayValues))
                        {
                            // The unit's display value chooses the rule for overwriting an
                            // existing day record.
                            DataUnitFactory dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                            DataUnit dataUnitLogRange = dataUnitFactory.getDataUnit(currentChannelDescription.UnitID, "4");
                            bool isNew;
                            switch (dataUnitLogRange.DisplayValue)
                            {
                                // Cumulative units only accept a larger sum, e.g. stored 20.1 and
                                // new 19.8 is not new and is logged as a skip.
                                case "sum":
                                case "detail":
                                    isNew = dayValues.SumValue > dayValuesDb.SumValue;
                                    break;
                                // Averaged units are new when the max reaches or exceeds the
                                // stored max, or the min reaches or falls below the stored min.
                                // Otherwise only a changed average counts, e.g. stored min 2, max
                                // 8, avg 5 and new min 3, max 7, avg 5 is skipped.
                                case "avg":
                                    if (dayValues.MaxValue >= dayValuesDb.MaxValue || dayValues.MinValue <= dayValuesDb.MinValue)
                                        isNew = true;
                                    else
                                        isNew = dayValues.AvgValue != dayValuesDb.AvgValue;
                                    break;
                                default:
                                    // An unknown display value is caught by the per-row catch
                                    // below, so it counts as an error and the loop goes on.
                                    throw new Exception("Tablelevel nicht vorhanden (SaveDayValues");
                            }
                            if (isNew)
                            {
                                if (log.IsDebugEnabled) log.Debug(string.Format("UPDATE"));
                                update++;
                                // The loaded instance must be evicted first, because NHibernate
                                // refuses to update a second object with the same identifier in
                                // one session.
                                session.Evict(dayValuesDb);    // DBLogDayValues dayValuesDb entfernen 
                                session.Update(dayValues);
                            }
                            else
                            {
                                log.Warn("Versuch, alten Wert zu überschreiben. " + currentRowTyped.Date); skip++;
                            }
                        }
                        else
                        {
                            skip++;
                            if (log.IsDebugEnabled) log.Debug(string.Format("KEINE Änderung"));
                        }
                    }
                    catch (NotFoundException ex)
                    {
                        insert++;
                        if (log.IsDebugEnabled) log.Debug(string.Format("INSERT"));
                        session.Save(dayValues);
                    }
                    catch (Exception ex2)
                    {
                        // Per-row failures do not abort the channel. At debug level every column
                        // of the failing row is logged.
                        log.Error(string.Format("FEHLER bei Tageswerte einlesen bei: {0} ChannelID: {1} LogDatum: {2} Fehler: {3} ", ix, currentChannelDescription.ID, currentRowTyped.Date, ex2.Message));
                        if (log.IsDebugEnabled)
                        {
                            for (int j = 0; j < currentRowTyped.ItemArray.Length; j++)
                            {
                                log.Debug(string.Format("Col: {0} Val: {1}", j, currentRowTyped.ItemArray[j]));

                            }
                        }
                        error++;
                    }

                }


                // Inserts and updates of all rows of the channel are committed together; a failure
                // here rolls back the whole channel.
                session.Transaction.Commit();
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER bei Tageswerte einlesen bei: {0} ChannelID: {1} Fehler: {2} ", ix, currentChannelDescription.ID, ex.Message));
                session.Transaction.Rollback();
                throw;
            }
            finally {

                //Aufräumen
                dRows = null;
                session.Close();
            }

            if (log.IsInfoEnabled) {
                log.Info(String.Format("Report: Source[{0}] Total [{1}] New [{2}] Update [{3}] Skip [{4}] Error [{5}]", max, ix, insert, update, skip, error));

                log.Info(string.Format("++++++ ENDE Tageswerte einlesen ++++++\r\n"));
            }
        }
        /// <summary>
        /// Writes the device's error rows by loading the stored errors for the device within the
        /// batch's date span. Each row is matched on a five-part key and either added or
        /// overwritten. Inserts set the send date to Globals.DBNULL and the channel ID to -1;
        /// updates clear RES_ID and leave the send date untouched. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        private void SaveErrorObjects(DataValues DataValues, DBDevice currentDevice)
        {
            int idi = 0;
            int idu = 0;
            Object lockThis = new Object();
            DSErrorValuesTableAdapters.LOG_ERRORTableAdapter adapter = new DSErrorValuesTableAdapters.LOG_ERRORTableAdapter();
            // With no error rows nothing is read or written.
            if (DataValues.ErrorValues.Count > 0)
            {
                try
                {


                    // An empty filter makes Compute consider every error row.
                    DateTime firstDate = (DateTime)DataValues.ErrorValues.Compute("min(Date)", "");
                    DateTime lastDate = (DateTime)DataValues.ErrorValues.Compute("max(Date)", "");

                    DSErrorValues.LOG_ERRORDataTable errorData = adapter.GetDataByDateRange(firstDate, lastDate, (decimal)currentDevice.ID);
                    foreach (DataValues.ErrorValuesRow errorRow in DataValues.ErrorValues)
                    {
                        // The five-part key is device ID, log date, error number, subdevice and
                        // string control value.
                        DSErrorValues.LOG_ERRORRow newErrorRow = errorData.FindByFK_DEVICE_IDLOG_DATUMFEHLER_NUMMERFEHLER_SUBDEVICESTRINGCONTROL_SUBNT((decimal)errorRow.DeviceID, errorRow.Date, (decimal)errorRow.ErrorlID, errorRow.ErrorSubdevice, (decimal)errorRow.StringControl_SubNT);

                        if (newErrorRow == null)
                        {
                            newErrorRow = errorData.NewLOG_ERRORRow();

                            newErrorRow.DATALOGGER_ID = errorRow.DataloggerID;
                            newErrorRow.FEHLER_ART = errorRow.ErrorType;
                            newErrorRow.FEHLER_GERAETE_TYP = errorRow.ErrorDeviceType;
                            newErrorRow.FEHLER_MSG_SENDEDATUM = Globals.DBNULL;
                            newErrorRow.FEHLER_MSG_SENDEN = (decimal)errorRow.SendErrorMessage;
                            newErrorRow.FEHLER_NUMMER = errorRow.ErrorlID;
                            newErrorRow.FEHLER_SUBDEVICE = errorRow.ErrorSubdevice;
                            newErrorRow.FEHLER_TYP = errorRow.ErrorType;
                            newErrorRow.FEHLER_ZUSATZINFO = errorRow.ErrorAdditionalInfo;
                            newErrorRow.FEHLER_ZUSATZINFO_TYP = errorRow.ErrorAdditionalInfoType;
                            newErrorRow.FK_DEVICE_ID = (decimal)errorRow.DeviceID;
                            newErrorRow.KANAL_ID = -1;
                            newErrorRow.LOG_DATUM = errorRow.Date;
                            newErrorRow.LOGFILE_POSITION = errorRow.LogFilePosition;
                            newErrorRow.STRINGCONTROL_SUBNT = (decimal)errorRow.StringControl_SubNT;
                            newErrorRow.FEHLER_ERRORMESSAGE_EX = (decimal)errorRow.ErrorMessageEX;

                            errorData.AddLOG_ERRORRow(newErrorRow);
                            idi++;
                        }
                        else
                        {
                            newErrorRow.DATALOGGER_ID = errorRow.DataloggerID;
                            newErrorRow.FEHLER_ART = errorRow.ErrorType;
                            newErrorRow.FEHLER_GERAETE_TYP = errorRow.ErrorDeviceType;
                            newErrorRow.FEHLER_MSG_SENDEN = (decimal)errorRow.SendErrorMessage;
                            newErrorRow.FEHLER_NUMMER = errorRow.ErrorlID;
                            newErrorRow.FEHLER_SUBDEVICE = errorRow.ErrorSubdevice;
                            newErrorRow.FEHLER_TYP = errorRow.ErrorType;
                            newErrorRow.FEHLER_ZUSATZINFO = errorRow.ErrorAdditionalInfo;
                            newErrorRow.FEHLER_ZUSATZINFO_TYP = errorRow.ErrorAdditionalInfoType;
                            newErrorRow.FK_DEVICE_ID = (decimal)errorRow.DeviceID;
                            newErrorRow.RES_ID = "";
                            newErrorRow.LOG_DATUM = errorRow.Date;
                            newErrorRow.LOGFILE_POSITION = errorRow.LogFilePosition;
                            newErrorRow.STRINGCONTROL_SUBNT = (decimal)errorRow.StringControl_SubNT;
                            newErrorRow.FEHLER_ERRORMESSAGE_EX = (decimal)errorRow.ErrorMessageEX;

                            idu++;
                        }

                    }
                    DSErrorValues.LOG_ERRORDataTable changes = (DSErrorValues.LOG_ERRORDataTable)errorData.GetChanges();
                    if (changes != null)
                    {
                        lock (lockThis)
                        {
                            adapter.Update(changes);
                        }
                        // The adapter connection is closed only when changes were written.
                        adapter.Connection.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Swallowed, so a failure here leaves the detail and day values already
                    // written and the day continues.
                    log.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Treats two error rows as equal when the datalogger ID and the error number match; other
        /// columns are ignored.
        /// </summary>
        private bool ErrorObjectEquals(DataValues.ErrorValuesRow DataSetErrorRow, DSErrorValues.LOG_ERRORRow DataBaseErrorRow)
        {
            return ((DataSetErrorRow.DataloggerID.Equals(DataBaseErrorRow.DATALOGGER_ID) && ((decimal)DataSetErrorRow.ErrorlID == DataBaseErrorRow.FEHLER_NUMMER)));

        }
        /// <summary>
        /// Returns the channel description for a grouped row and creates it when missing. It loads
        /// the device by ID and looks the channel up in the XML channel configuration for the
        /// device's group. It returns null, after logging, when the channel is not configured
        /// there. Every path closes its own session.
        /// </summary>
        private DBChannelDescription CheckChannel(DataRow currentTableRow, string TableLevel)
        {
            XML_Kanal_Konfiguration kanalkonf = XML_Kanal_Konfiguration.Instanz(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.kanaele.xml"));

            ISession session = NHibernateSessionManager.Instance.GetNewSession();
            DBDevice currentDevice = (DBDevice)session.Get(typeof(DBDevice), currentTableRow["DeviceID"]);
            // The group row must hold ChannelID as int and UnitID as string, or the casts throw.
            int channelid = (int)currentTableRow["ChannelID"];
            string unitid = (string)currentTableRow["UnitID"];

            kanalkonf.XmlDeviceTyp = currentDevice.DeviceGroup;
            kanal current_Kanal = null;
            DBChannelDescription currentDBChannel = null;
            try
            {
                current_Kanal = kanalkonf.getKanal(channelid);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("XML Kanal nicht vorhanden! CREATE {0} (ID:{1}) Kanal {2} UnitID: {3}", currentDevice.DeviceGroup, currentDevice.ID, channelid, unitid));
                session.Close();

                return currentDBChannel;
            }
            // The same channel and unit can hold distinct descriptions per level.
            currentDBChannel = currentDevice.GetChannelDescription(channelid, unitid, TableLevel);


            if (currentDBChannel == null)
            {
                log.Warn(String.Format("Kanal nicht vorhanden! CREATE {0} (ID:{1}) Kanal {2} UnitID: {3}", currentDevice.DeviceGroup, currentDevice.ID, channelid, unitid));
                // Channel doesn't exist
                try
                {
                    // A new description takes its name and ResID from the XML channel name, is
                    // added to the device's collection and is saved in its own transaction.
                    currentDBChannel = new DBChannelDescription();
                    currentDBChannel.ChannelID = channelid;
                    currentDBChannel.Device = currentDevice;
                    currentDBChannel.ChannelLevel = TableLevel;
                    currentDBChannel.Name = current_Kanal.name;
                    currentDBChannel.ResID = current_Kanal.name;
                    currentDBChannel.UnitID = unitid;
                    currentDBChannel.DateChanged = DateTime.Now;
                    currentDevice.ChannelDescriptions.Add(currentDBChannel);
                    session.Transaction.Begin();
                    session.Save(currentDBChannel);
                    session.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    log.Error(String.Format("FEHLER Detailkanal speichern! Kanal {0} Fehler: {1}", channelid, ex.Message));
                    session.Transaction.Rollback();
                    throw;
                }
                finally
                {
                    session.Close();
                }

            }
            else
            {
                session.Close();
            }
            // For a newly created channel, ID here is the one assigned when it was saved.
            if (log.IsInfoEnabled) log.Info(String.Format("Check {0} ID {1} - Kanal {2} OK! ChannelID:{3} ({4})", currentDevice.DeviceGroup, currentDevice.ID, channelid, currentDBChannel.ID, currentDBChannel.ChannelID));
            return currentDBChannel;
        }

    }
}
