/*
 * Imports one data logger's parsed readings into the database through NHibernate DAOs and typed
 * table adapters. A caller assigns Header and Values, and optionally PVSystem; the logger ID is
 * derived from header fields. build then splits each value key into device and channel, hands each
 * channel's time series to a channel facade, and collects the facades' result sets into the shared
 * m_DataValues through worker_EventThreadEnde. SaveLogData then checks or creates channel
 * descriptions and writes detail values, day values, and month and year aggregates. After that,
 * the three-day table and the error records are written when the UpdateDay and SaveError settings
 * say so. The save steps each begin a transaction on the shared NHibernateSessionManager and close
 * the session when done, and Close clears the header, the raw values and the collected data.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.Utils;
using log4net;
using System.Reflection;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.ConverterUtils;
using Torvavel.Solar.DatCom.BLDataImport;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Dispose only calls Close, which clears the in-memory collections held by this instance.
    /// </summary>
    public class BCImportDataLogger : IImport, IDisposable
    {

        /// <summary>
        /// One static log4net logger named after this class is shared by all instances. The
        /// IsInfoEnabled and IsDebugEnabled checks around calls avoid building message strings when
        /// those levels are off.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Variablen
        
        /// <summary>
        /// Parsed header. Element 1 is itself an ArrayList whose entries 13 to 16 are hex strings
        /// used to build the data logger ID.
        /// </summary>
        private ArrayList m_Header;
        /// <summary>
        /// Raw readings keyed by a hex string whose low 8 bits give the channel and whose remaining
        /// high bits give the device. Each value is a SortedList keyed by timestamp, so its first
        /// key is the earliest reading.
        /// </summary>
        private Hashtable m_Values;
        private LogFileDataset m_ValuesDS;
        /// <summary>
        /// PV system the data belongs to. The caller either sets it beforehand or CheckPVSystem or
        /// build looks it up by logger ID.
        /// </summary>
        private DBPVSystem m_PVSystem;
        /// <summary>
        /// Factory that resolves the PV system and its devices. It is created once per instance;
        /// its PVSystem property is set when the caller supplied a system, instead of letting the
        /// factory look it up.
        /// </summary>
        private PVSystemFactory m_PVSystemFactory;
        /// <summary>
        /// Holds the dotted ID built from the header, such as "26.66051". It is used for the PV
        /// system lookup and in log messages.
        /// </summary>
        private string m_DataloggerID;
        private string DataLoggerID
        {
            get { return m_DataloggerID; }
            set { m_DataloggerID = value; }
        }
        /// <summary>
        /// Assign this before CheckPVSystem or build to skip the lookup by logger ID. After either
        /// call it holds the resolved system, whose ID the save steps use as a foreign key and for
        /// the three-day table.
        /// </summary>
        public DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }
        /// <summary>
        /// Shared result set. The channel facades' output is merged into its DetailValues,
        /// DayValues and ErrorValues tables, which the save methods then read.
        /// </summary>
        private DataValues m_DataValues = new DataValues();
        #endregion

        /// <summary>
        /// Header and Values stay null until the caller assigns them. Close dereferences both, so
        /// it expects them to be set.
        /// </summary>
        public BCImportDataLogger()
        {
            m_PVSystemFactory = new PVSystemFactory();
        }
        
        public void Dispose()
        {
            Close();
        }
        
        /// <summary>
        /// Clears the header, the raw values and the merged results so the instance holds no data
        /// from this logger afterwards. It is also called on the failure paths, before exceptions
        /// are rethrown or swallowed.
        /// </summary>
        public void Close()
        {
            m_Header.Clear();
            m_Values.Clear();
            m_DataValues.Clear();
        }
        
        /// <summary>
        /// Typed as object to fit the interface. The setter casts, so anything other than an
        /// ArrayList throws InvalidCastException.
        /// </summary>
        public object Header
        {
            get { return m_Header; }
            set { m_Header = (ArrayList)value; }
        }

        /// <summary>
        /// The setter casts to Hashtable; see m_Values for the expected key and value layout.
        /// </summary>
        public object Values
        {
            get { return m_Values; }
            set { m_Values = (Hashtable)value; }
        }

        public LogFileDataset ValuesDS
        {
            get { return m_ValuesDS; }
            set { m_ValuesDS = value; }
        }

        /// <summary>
        /// Resolves the PV system for the logger without importing anything. A lookup failure is
        /// swallowed after Close, so callers see no exception and m_PVSystem keeps its earlier
        /// value.
        /// </summary>
        public void CheckPVSystem()
        {
            ArrayList headerDL = (ArrayList)m_Header[1];
            // Header field 13 is a hex number written out in decimal, so "1A" gives "26". Parsing
            // happens outside the try, so a bad or missing field throws straight to the caller.
            string DLID = Convert.ToInt64(headerDL[13].ToString(),16).ToString();
            // Fields 14 to 16 are each reformatted as two hex digits and joined into one hex
            // number. For example "1", "2" and "3" give "010203", which is 66051, so DataLoggerID
            // becomes "26.66051".
            string subDLID = Convert.ToInt64(
                string.Format("{0:X2}{1:X2}{2:X2}",
                Convert.ToInt64(headerDL[14].ToString(), 16),
                Convert.ToInt64(headerDL[15].ToString(), 16),
                Convert.ToInt64(headerDL[16].ToString(), 16)),16).ToString();
                DataLoggerID = String.Format("{0}.{1}", DLID, subDLID);

            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("--------- START Anlage DL ID " + DataLoggerID + " konvertieren ---------");
                }
                // Looks up by logger ID only when no PV system was preassigned; otherwise the
                // factory is handed the preassigned one.
                if (m_PVSystem == null)
                {
                    m_PVSystem = m_PVSystemFactory.GetPVSystem(DataLoggerID);
                }
                else
                {
                    m_PVSystemFactory.PVSystem = m_PVSystem;
                }
            }
            catch (Exception)
            {
                Close();
            }

            
        }

        /// <summary>
        /// Full import of one logger: resolve the PV system, run each channel through its facade,
        /// then save everything under a lock. Every failure here calls Close before rethrowing, and
        /// failures after the lookup are also logged with the logger ID.
        /// </summary>
        private void build()
        {
            IBCChannelList channelFacade = null;

            // Same logger ID derivation as in CheckPVSystem. Both must stay in step, since the ID
            // selects the PV system.
            ArrayList headerDL = (ArrayList)m_Header[1];
            string DLID = Convert.ToInt64(headerDL[13].ToString(), 16).ToString();
            string subDLID = Convert.ToInt64(
                string.Format("{0:X2}{1:X2}{2:X2}",
                Convert.ToInt64(headerDL[14].ToString(), 16),
                Convert.ToInt64(headerDL[15].ToString(), 16),
                Convert.ToInt64(headerDL[16].ToString(), 16)), 16).ToString();
            DataLoggerID = String.Format("{0}.{1}", DLID, subDLID);

            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("--------- START Anlage DL ID " + DataLoggerID + " konvertieren ---------");
                }
                if (m_PVSystem == null)
                {
                    m_PVSystem = m_PVSystemFactory.GetPVSystem(DataLoggerID);
                }
                else
                {
                    m_PVSystemFactory.PVSystem = m_PVSystem;
                }
            }
            catch (Exception)
            {
                Close();
                throw;                
            }
            try
            {
                NHibernateDaoFactory daofac = new NHibernateDaoFactory();

                // The last import's end date, truncated to midnight, becomes LastDownload for
                // every facade. Without a previous import, Globals.DBNULL is passed instead.
                DBImport lastDownolad = daofac.GetPVSystemDao().GetLastDownload(m_PVSystem.ID);
                DateTime maxPreviousDate = Globals.DBNULL;
                if (lastDownolad != null)
                {
                    maxPreviousDate = lastDownolad.LogRangeEndTime.Date;
                }
                // col1 and col2 time the facade loop; the difference is written only to the
                // console.
                DateTime col1 = DateTime.Now;
                foreach (DictionaryEntry de in m_Values)
                {
                    // The key is split numerically and both parts are written back as hex without
                    // padding. Key "1A05" is 6661, giving DeviceID "1A" (6661 >> 8 = 26) and
                    // ChannelID "5" (6661 & 255).
                    string DeviceID = string.Format("{0:X}", (Convert.ToInt32(de.Key.ToString(), 16) >> 8));
                    string ChannelID = string.Format("{0:X}", Convert.ToInt32(de.Key.ToString(), 16) & 255);

                    // GetKey(0) is the earliest timestamp of the channel's sorted series and is
                    // passed to GetDevice together with the IDs. An empty list makes GetKey throw,
                    // which goes to the catch below.
                    SortedList sl = (SortedList)de.Value;
                    DBDevice currentDevice = m_PVSystemFactory.GetDevice(DeviceID, ChannelID, (DateTime)sl.GetKey(0));
                    
                    // Each facade is subscribed to worker_EventThreadEnde before CalculateValues,
                    // so results it reports through EventThreadEnde end up in m_DataValues. The
                    // facade is disposed right after.
                    channelFacade = ChannelFactory.build(currentDevice, sl);
                    channelFacade.EventThreadEnde += new ThreadHandler(worker_EventThreadEnde);
                    channelFacade.LastDownload = maxPreviousDate;
                    channelFacade.CalculateValues();
                    channelFacade.Dispose();
                }
                DateTime col2 = DateTime.Now;
                Console.WriteLine(string.Format("Start: {0} End: {1} - Diff: {2}", col1, col2, col2 - col1));

                if (log.IsInfoEnabled)
                {
                    log.Info("--------- ENDE Anlage DL ID " + DataLoggerID + " konvertieren ---------\r\n");
                }

                // Locking this serialises the save phase with other code that locks the same
                // instance. SaveLogData runs first, so the three-day table, which
                // UpdateThreeDaysTable fills through the detail-values DAO, is built after this
                // import's detail rows are stored.
                lock (this)
                {
                    SaveLogData();
                    // bool.Parse throws when the setting is missing or is not a boolean literal.
                    // The catch below turns that into Close and a rethrow.
                    if (bool.Parse(ConfigurationManager.AppSettings["UpdateDay"]))
                    {
                        UpdateThreeDaysTable();
                    }
                    if (bool.Parse(ConfigurationManager.AppSettings["SaveError"]))
                    {
                        SaveErrorObjects();
                    }
                }
            }
            
            catch (Exception ex)
            {
                Close();                
                log.Error(string.Format("DL ID {0} Fehler: {1}", DataLoggerID, ex.Message));
                throw;
            }
            finally
            {
                // Detaches the handler from the facade still held in channelFacade, which is the
                // last one built in the loop.
                if (channelFacade != null)
                {
                    channelFacade.EventThreadEnde -= new ThreadHandler(worker_EventThreadEnde);
                }
            }
        }

        /// <summary>
        /// Runs only the optional three-day and error steps, using the same settings as build. Any
        /// failure, including a bad setting, is swallowed after Close.
        /// </summary>
        public void Update()
        {
            try
            {
                if (bool.Parse(ConfigurationManager.AppSettings["UpdateDay"]))
                {
                    UpdateThreeDaysTable();
                }
                if (bool.Parse(ConfigurationManager.AppSettings["SaveError"]))
                {
                    SaveErrorObjects();
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        /// <summary>
        /// Speichert. Aufruf bei einem Logger
        /// </summary>
        private void SaveLogData()
        {
            // Initialises the device factory from the embedded device XML before any channel is
            // checked; the returned instance is not kept here.
            DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
            DataSetHelper Helper = new DataSetHelper();
            DataTable colChannels = new DataTable();

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("----- Detailkanäle prüfen START -----"));
            }

            // Groups all detail rows by DeviceID, ChannelID and UnitID, giving one row per
            // distinct channel for the loop to check and save.
            colChannels = Helper.SelectGroupByInto("Channels", m_DataValues.DetailValues, "DeviceID, ChannelID, UnitID", "", "DeviceID,ChannelID,UnitID");

            DBChannelDescription checkedChannelDescription;
            try
            {
                //alle relevanten Kanäle durchgehen
                foreach (DataRow row in colChannels.Rows)
                {
                    // CheckChannel returns null when the channel is not in the XML configuration.
                    // Such channels are skipped and their rows are not saved.
                    checkedChannelDescription = CheckChannel(row, "detail");
                    if (checkedChannelDescription != null)
                    {
                        SaveDetailObjects(checkedChannelDescription);
                    }
                }
                colChannels.Clear();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("----- Detailkanäle prüfen ENDE -----\r\n"));
            }
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("----- Summenkanäle prüfen START -----"));
            }

            // For day rows the grouping also keeps each channel's earliest and latest Date, which
            // bound the month and year recalculation.
            colChannels = Helper.SelectGroupByInto("Channels", m_DataValues.DayValues, "DeviceID, ChannelID, UnitID,min(Date) MinDate, max(Date) MaxDate", "", "DeviceID,ChannelID,UnitID");

            DBChannelDescription checkedsumChannelDescription;
            try
            {
                foreach (DataRow row in colChannels.Rows)
                {
                    checkedsumChannelDescription = CheckChannel(row, "sum");
                    if (checkedsumChannelDescription != null)
                    {
                        // Day values must be stored before UpdateSumTables, because the month
                        // reports are queried from the stored day table.
                        SaveDayObjects(checkedsumChannelDescription);
                        UpdateSumTables(checkedsumChannelDescription, (DateTime)row["MinDate"], (DateTime)row["MaxDate"]);
                    }
                }
                colChannels.Clear();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            if (log.IsInfoEnabled)
            {
                log.Info("-----Summenkanäle prüfen ENDE-----\r\n");
            }
        }

        /// <summary>
        /// Writes one channel's detail rows. It first updates the stored min/max of the channel's
        /// GFD_Valid values through NHibernate, then inserts or updates the rows through a typed
        /// table adapter.
        /// </summary>
        private void SaveDetailObjects(DBChannelDescription currentChannelDescription)
        {
            NHibernateDaoFactory NHDaoFac = new NHibernateDaoFactory();
            ILogDetailValuesDao LogDetailValuesDao = NHDaoFac.GetLogDetailValuesDao();

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ START Detailwerte einlesen DeviceID {0} ChannelID {1} ({2})++++++",
                    currentChannelDescription.Device.ID, currentChannelDescription.ID, currentChannelDescription.ChannelID));
            }
            int probDouble = 0;
            int add = 0;
            int update = 0;
            int skip = 0;
            int error = 0;
            int total = 0;
            DataRow[] col;
            // selectChan picks every row of the channel. selectGFD picks only the rows with status
            // GFD_Valid, which alone feed the min/max record.
            string selectChan = string.Format("DeviceID ={0} AND ChannelID ={1} AND UnitID ='{2}' ",
                currentChannelDescription.Device.ID, currentChannelDescription.ChannelID, currentChannelDescription.UnitID);
            string selectGFD = string.Format("DeviceID ={0} AND ChannelID ={1} AND UnitID ='{2}' AND Status='{3}'",
                currentChannelDescription.Device.ID, currentChannelDescription.ChannelID, currentChannelDescription.UnitID, "GFD_Valid");

            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format("Query: {0}", selectChan));
            }

            try
            {
                NHibernateSessionManager.Instance.BeginTransaction();

                // Date range of this channel's rows in the import. It limits which stored rows are
                // loaded for comparison further down.
                DateTime minVal = (DateTime)m_DataValues.DetailValues.Compute("min(Date)", selectChan);
                DateTime maxVal = (DateTime)m_DataValues.DetailValues.Compute("max(Date)", selectChan);
                Console.WriteLine(minVal.ToString() + " " + maxVal.ToString());

                // Every row of the channel is processed in the dataset import, and total records
                // how many there are.
                col = m_DataValues.DetailValues.Select(selectChan);
                total = col.Length;

                #region GFD MINMAX
                double max;
                double min;
                // Compute returns DBNull when no row has GFD_Valid status, the cast throws and 0
                // is used instead. That 0 is not used, as the min/max update is skipped then.
                try
                {
                    max = (double)m_DataValues.DetailValues.Compute("max(Value)", selectGFD);
                }
                catch (Exception)
                {
                    max = 0; 
                }

                try
                {
                    min = (double)m_DataValues.DetailValues.Compute("min(Value)", selectGFD);
                }
                catch (Exception)
                {
                    min = 0; 
                }

                ILogMinMaxValuesDao logMinMaxValuesDao = NHDaoFac.GetLogMinMaxValuesDao();

                // Existing min/max records for the channel's database ID. With none, a record is
                // created; with one, it is widened; with more than one, the code throws.
                IList<DBLogMinMaxValues> tmpDBLogMinMaxValuesValuesList = logMinMaxValuesDao.GetByConstraint(new QueryParameter("ChannelID", currentChannelDescription.ID, QueryParameterType.Int));

                if (m_DataValues.DetailValues.Select(selectGFD).Length == 0)
                {
                    // keine GFD_Valid Werte: gespeicherte Extremwerte bleiben unverändert
                }
                else if (tmpDBLogMinMaxValuesValuesList.Count == 0)
                {
                    // The first GFD_Valid values for this channel create the record with this
                    // import's min and max.
                    DBLogMinMaxValues tmpDBLogMinMaxValues = new DBLogMinMaxValues();
                    tmpDBLogMinMaxValues.ChannelID = currentChannelDescription.ID;
                    tmpDBLogMinMaxValues.MaxValue = max;
                    tmpDBLogMinMaxValues.MinValue = min;
                    NHDaoFac.GetLogMinMaxValuesDao().Save(tmpDBLogMinMaxValues);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(string.Format("Create MinMax Werte: min {0} max  {1}", min, max));
                    }
                }
                else if (tmpDBLogMinMaxValuesValuesList.Count == 1)
                {
                    // Values only widen. A stored max of 50 and a new max of 55 give 55, while a
                    // stored min of 2 and a new min of 3 keep 2.
                    if (tmpDBLogMinMaxValuesValuesList[0].MaxValue < max)
                    {
                        tmpDBLogMinMaxValuesValuesList[0].MaxValue = max;
                    }
                    if (tmpDBLogMinMaxValuesValuesList[0].MinValue > min)
                    {
                        tmpDBLogMinMaxValuesValuesList[0].MinValue = min;
                    }
                    NHDaoFac.GetLogMinMaxValuesDao().Update(tmpDBLogMinMaxValuesValuesList[0]);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(string.Format("Update MinMax Werte: min alt {0} min neu {1} max alt {2} max neu {3}",
                            tmpDBLogMinMaxValuesValuesList[0].MinValue, min, tmpDBLogMinMaxValuesValuesList[0].MaxValue, max));
                    }
                }
                else
                {
                    // More than one stored min/max record for a channel counts as an error. The
                    // throw leads to a rollback, and the channel's detail rows are not written.
                    throw new Exception(string.Format("MinMax Value für Kanal {0} hat keinen Eindeutigen Wert geliefert: {1}",
                            currentChannelDescription.ChannelID, selectGFD));
                }
                #endregion
                // The min/max change is committed here. The detail rows that follow are written by
                // an ADO.NET table adapter rather than through the NHibernate transaction.
                NHibernateSessionManager.Instance.CommitTransaction();

                #region dataset import
                Torvavel.Solar.DatCom.BLDataImport.DSLogDetailValuesTableAdapters.LOG_DETAIL_VALUESTableAdapter adapter =
                    new Torvavel.Solar.DatCom.BLDataImport.DSLogDetailValuesTableAdapters.LOG_DETAIL_VALUESTableAdapter();
                // Loads the channel's stored rows inside the import's date range, so each incoming
                // row can be matched by its key of log date and channel ID.
                DSLogDetailValues.LOG_DETAIL_VALUESDataTable T = adapter.GetDataByDateRange(minVal, maxVal, currentChannelDescription.ID);
                foreach (DataRow row in col)
                {
                    // Vorhandene Werte prüfen
                    DataValues.DetailValuesRow source = (DataValues.DetailValuesRow)row;
                    // A stored row is rewritten only when its value differs; a row with the same
                    // value but other changed fields stays as it is.
                    DSLogDetailValues.LOG_DETAIL_VALUESRow update_row = T.FindByLOG_DATEFK_CHANNEL_ID(source.Date, currentChannelDescription.ID);
                    if (update_row != null)
                    {
                        // vorhandenen Wert aktualisieren
                        if (update_row.LOG_VALUE != (decimal)source.Value)
                        {
                            update_row.LOG_DATE = source.Date;
                            update_row.FK_CHANNEL_ID = currentChannelDescription.ID;
                            update_row.FK_PVSYSTEM_ID = m_PVSystem.ID;
                            update_row.INSERT_TIMESTAMP = DateTime.Now;
                            update_row.LOG_DURATION = source.LogDuration; 
                            update_row.LOG_INTERVAL = source.LogInterval; 
                            update_row.LOG_STATUS = source.Status;
                            update_row.LOG_VALUE = (decimal)source.Value;
                            update_row.LOGFILE_POSITION = source.LogFilePosition;
                            update_row.XML_CHANNEL_ID = (decimal)source.ChannelID;
                            update++;
                        }
                    }
                    else
                    {
                        // neuen Wert eintragen
                        DSLogDetailValues.LOG_DETAIL_VALUESRow new_row = T.NewLOG_DETAIL_VALUESRow();
                        // Rows without a stored match are added as new rows, each stamped with the
                        // current time.
                        new_row.LOG_DATE = source.Date;
                        new_row.FK_CHANNEL_ID = currentChannelDescription.ID;
                        new_row.FK_PVSYSTEM_ID = m_PVSystem.ID;
                        new_row.INSERT_TIMESTAMP = DateTime.Now;
                        new_row.LOG_DURATION = source.LogDuration; 
                        new_row.LOG_INTERVAL = source.LogInterval; 
                        new_row.LOG_STATUS = source.Status;
                        new_row.LOG_VALUE = (decimal)source.Value;
                        new_row.LOGFILE_POSITION = source.LogFilePosition;
                        new_row.XML_CHANNEL_ID = source.ChannelID;
                        T.AddLOG_DETAIL_VALUESRow(new_row);
                        add++;
                    }
                }
                // Datatable mit den Änderungen holen
                DSLogDetailValues.LOG_DETAIL_VALUESDataTable update_table = (DSLogDetailValues.LOG_DETAIL_VALUESDataTable)T.GetChanges();

                // Änderungen Speichern
                if (update_table != null)
                {
                    // GetChanges returns null when no row was added or modified; otherwise the
                    // adapter writes just those rows. For example, 100 source rows with 30 new and
                    // 10 changed give a change table of 40, so skip is 60.
                    adapter.Update(update_table);
                    // Anzahl der übersprungende Change-Elemente
                    skip = col.Length - update_table.Count;
                }
                else
                {
                    skip = col.Length;
                }
                #endregion
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER bei Detailwerte einlesen bei: {0} ChannelID: {1} Fehler: {2} ",
                    error, currentChannelDescription.ID, ex.InnerException));
                NHibernateSessionManager.Instance.RollbackTransaction();
                throw;
            }
            finally
            {
                col = null;
                // The shared session is closed in every case before the next channel is processed.
                NHibernateSessionManager.Instance.CloseSession();
            }
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("Report: Source[{0}] Total [{1}] New [{2}] Update [{3}] Skip [{4}] Error [{5}]", total, error, add, update, skip, probDouble));
                log.Info(string.Format("++++++ ENDE Detailwerte einlesen ++++++\r\n"));
            }
        }
        /// <summary>
        /// Writes one channel's day rows inside the date window from GetDayQueryExpression. Each
        /// record is inserted, updated or skipped after comparing it with the stored one.
        /// </summary>
        private void SaveDayObjects(DBChannelDescription currentChannelDescription)
        {
            NHibernateDaoFactory NHDaoFac = new NHibernateDaoFactory();
            ILogDayValuesDao LogDayValuesDao = NHDaoFac.GetLogDayValuesDao();

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ START Tageswerte einlesen DeviceID {0} ChannelID {1} ({2})++++++",
                    currentChannelDescription.Device.ID, currentChannelDescription.ID, currentChannelDescription.ChannelID));
            }
            int add = 0;
            int update = 0;
            int skip = 0;
            int error = 0;
            int total = 0;
            // sourceCount counts the day rows of every channel, while total counts only the rows
            // selected for this channel.
            int sourceCount = m_DataValues.DayValues.Count;
            DataRow[] rows;
            String selectString = GetDayQueryExpression(currentChannelDescription);

            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format("Query: {0}", selectString));
            }

            try
            {
                NHibernateSessionManager.Instance.BeginTransaction();

                // The select combines the channel match with the date window, so day rows outside
                // the window stay in m_DataValues but are not saved.
                rows = m_DataValues.DayValues.Select(selectString);

                foreach (DataRow row in rows)
                {
                    DataValues.DayValuesRow source = (DataValues.DayValuesRow)row;
                    total++;
                    DBLogDayValuesID dbid = new DBLogDayValuesID();
                    dbid.ChannelID = currentChannelDescription.ID;
                    dbid.LogDate = source.Date;

                    DBLogDayValues exportRow = new DBLogDayValues();
                    exportRow.ID = dbid;
                    // Values are rounded to four decimals, so 1.234567 becomes 1.2346, before they
                    // are compared with the stored record.
                    exportRow.SumValue = Math.Round(source.SumValue, 4);
                    exportRow.AvgValue = Math.Round(source.AvgValue, 4);
                    exportRow.MaxValue = Math.Round(source.MaxValue, 4);
                    exportRow.MinValue = Math.Round(source.MinValue, 4);

                    if (log.IsDebugEnabled)
                    {
                        log.Debug(string.Format("Schreibe Tageswert für Kanal {0} ({1}) <{2}> Sum:{3} Avg:{4} Min:{5} Max:{6}",
                            currentChannelDescription.ID, source.ChannelID, source.Date, source.SumValue, source.AvgValue, source.MinValue, source.MaxValue));
                    }
                    #region Import
                    try
                    {
                        // GetById throws NotFoundException for a new key, which leads to the
                        // insert branch. Other exceptions are logged and counted, and the loop
                        // continues with the next row.
                        DBLogDayValues tmpDetail = LogDayValuesDao.GetById(dbid, false);

                        if (!tmpDetail.Equals(exportRow))
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.Debug(string.Format("UPDATE", null));
                            }
                            update++;
                            // The loaded record is evicted so that a separate instance with the
                            // same key can be passed to Update in the same session.
                            LogDayValuesDao.Evict(tmpDetail);
                            LogDayValuesDao.Update(exportRow);
                        }
                        else
                        {
                            skip++;
                            if (log.IsDebugEnabled)
                            {
                                log.Debug(string.Format("KEINE Änderung", null));
                            }
                        }
                    }
                    catch (NotFoundException)
                    {
                        // A missing record is inserted with the rounded values.
                        add++;
                        if (log.IsDebugEnabled)
                        {
                            log.Debug(string.Format("INSERT", null));
                        }
                        LogDayValuesDao.Save(exportRow);
                    }
                    catch (Exception ex)
                    {
                        log.Error(string.Format("FEHLER bei Tageswerte einlesen bei: {0} ChannelID: {1} LogDatum: {2} Fehler: {3} ",
                            total, currentChannelDescription.ID, source.Date, ex.Message));
                        if (log.IsDebugEnabled)
                        {
                            for (int i = 0; i < source.ItemArray.Length; i++)
                            {
                                log.Debug(string.Format("Col: {0} Val: {1}", i, source.ItemArray[i]));
                            }
                        }
                        error++;
                    }
                    #endregion
                }
                // Rows counted as errors do not stop the commit; the other rows of the channel are
                // still saved.
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER bei Tageswerte einlesen bei: {0} ChannelID: {1} Fehler: {2} ", total, currentChannelDescription.ID, ex.Message));
                NHibernateSessionManager.Instance.RollbackTransaction();
                throw;
            }
            finally
            {
                rows = null;
                NHibernateSessionManager.Instance.CloseSession();
            }

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("Report: Source[{0}] Total [{1}] New [{2}] Update [{3}] Skip [{4}] Error [{5}]", sourceCount, total, add, update, skip, error));
                log.Info(string.Format("++++++ ENDE Tageswerte einlesen ++++++\r\n"));
            }
        }
        /// <summary>
        /// Saves every error row collected from the facades, regardless of channel. It uses the
        /// same get, compare, then update or insert pattern as the day values.
        /// </summary>
        private void SaveErrorObjects()
        {
            NHibernateDaoFactory NHDaoFac = new NHibernateDaoFactory();
            ILogErrorDao LogErrorDao = NHDaoFac.GetLogErrorDao();

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ START Errorwerte einlesen ++++++"));
            }
            int add = 0;
            int update = 0;
            int skip = 0;
            int error = 0;
            int total = 0;
            int sourceCount = m_DataValues.ErrorValues.Count;

            try
            {
                NHibernateSessionManager.Instance.BeginTransaction();

                foreach (DataValues.ErrorValuesRow source in m_DataValues.ErrorValues)
                {
                    // The key is the combination of error ID, device ID, log date and subdevice,
                    // so two rows sharing all four map to the same record.
                    DBLogErrorID dbid = new DBLogErrorID();
                    dbid.ErrorID = source.ErrorlID;
                    dbid.DeviceID = source.DeviceID;
                    dbid.LogDate = source.Date;
                    dbid.ErrorSubdevice = source.ErrorSubdevice;

                    DBLogError data = new DBLogError();
                    data.ID = dbid;
                    data.DataloggerID = source.DataloggerID;
                    data.ErrorAdditionalInfo = source.ErrorAdditionalInfo;
                    data.ErrorAdditionalInfoType = source.ErrorAdditionalInfoType;
                    data.ErrorDeviceType = source.ErrorDeviceType;
                    data.ErrorType = source.ErrorType;
                    data.ErrorVariety = source.ErrorVariety;
                    data.InsertTimestamp = DateTime.Now;
                    data.LogFilePosition = source.LogFilePosition;
                    data.SendErrorMessage = source.SendErrorMessage;

                    //INSERT OR UPDATE
                    #region Import
                    try
                    {
                        DBLogError tmpDetail = LogErrorDao.GetById(data.ID, false);
                        // Whether a stored error counts as changed depends on DBLogError's Equals.
                        // Equal records are only counted as skipped.
                        if (!tmpDetail.Equals(data))
                        {
                            update++;
                            LogErrorDao.Evict(tmpDetail);
                            LogErrorDao.Update(data);
                        }
                        else
                        {
                            skip++;
                        }
                    }
                    catch (NotFoundException)
                    {
                        add++;
                        LogErrorDao.Save(data);
                    }
                    catch (Exception ex)
                    {

                        log.Error(string.Format("FEHLER bei Errorwerte einlesen bei: {0} LogDatum: {1} Fehler: {2} ",
                           total, source.Date, ex.Message));
                        if (log.IsDebugEnabled)
                        {
                            for (int i = 0; i < source.ItemArray.Length; i++)
                            {
                                log.Debug(string.Format("Col: {0} Val: {1}", i, source.ItemArray[i]));
                            }
                        }
                        error++;
                    }
                    #endregion
                }
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception ex)
            {
                NHibernateSessionManager.Instance.RollbackTransaction();
                log.Error(string.Format("FEHLER bei Errorwerte einlesen bei: {0}  Fehler: {1} ",
                    total, ex.Message));
                throw;
            }
            finally
            {
                NHibernateSessionManager.Instance.CloseSession();
            }
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("Report: Source[{0}] Total [{1}] New [{2}] Update [{3}] Skip [{4}] Error [{5}]", sourceCount, total, add, update, skip, error));
                log.Info(string.Format("++++++ ENDE Errorwerte einlesen ++++++\r\n"));
            }
        }

        /// <summary>
        /// Recomputes the month records for every month touched by the channel's day values, then
        /// the year records for every year touched. All of this runs in one transaction begun here.
        /// </summary>
        private void UpdateSumTables(DBChannelDescription currentChannelDescription, DateTime minDate, DateTime maxDate)
        {
            NHibernateDaoFactory NHDaoFac = new NHibernateDaoFactory();
            ILogDayValuesDao LogDayValuesDao = NHDaoFac.GetLogDayValuesDao();
            ILogMonthValuesDao LogMonthValuesDao = NHDaoFac.GetLogMonthValuesDao();
            ILogYearValuesDao LogYearValuesDao = NHDaoFac.GetLogYearValuesDao();
            NHibernateSessionManager.Instance.BeginTransaction();

            DateTime monthModifyDateFrom;
            DateTime monthModifyDateTo;
            DateTime currentDate;
            MonthValuesReport report;
            DBLogMonthValuesID ID;
            DBLogMonthValues data;
            int deviceID = currentChannelDescription.Device.ID;
            int channelDBID = currentChannelDescription.ID;

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ Aggregattabellen aktualisieren Start DeviceID:{0} ChannelID{1} ++++++",
                    deviceID, channelDBID));
            }

            try
            {
                // Both bounds move to the first of their month, so the loop visits each month in
                // between inclusively. A range from the 15th of month 3 to the 2nd of month 5
                // updates months 3, 4 and 5.
                monthModifyDateFrom = new DateTime(minDate.Year, minDate.Month, 1);
                monthModifyDateTo = new DateTime(maxDate.Year, maxDate.Month, 1);

                //Monatstabellen anpassen.
                for (currentDate = monthModifyDateFrom; currentDate <= monthModifyDateTo; currentDate = currentDate.AddMonths(1))
                {
                    if (log.IsInfoEnabled)
                    {
                        log.Info(string.Format("--- Monat {0} updaten ({1}) ---", currentDate.Month, currentDate.Year));
                    }
                    // The month totals come from the stored day values through QueryMonthReport,
                    // so this relies on SaveDayObjects having committed first.
                    report = LogDayValuesDao.QueryMonthReport(channelDBID, currentDate);
                    ID = new DBLogMonthValuesID();
                    ID.ChannelID = channelDBID;
                    ID.LogDate = new DateTime(currentDate.Year, currentDate.Month, 1);
                    data = new DBLogMonthValues();
                    data.ID = ID;

                    try
                    {
                        // When the record exists, it is loaded and overwritten. When GetById
                        // throws NotFoundException, the fresh object built above with the same key
                        // is saved instead.
                        data = LogMonthValuesDao.GetById(ID, false);
                        data.SumValue = Math.Round(report.Sum, 4);
                        data.MinValue = Math.Round(report.Min, 4);
                        data.MaxValue = Math.Round(report.Max, 4);
                        data.AvgValue = Math.Round(report.Avg, 4);
                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("UPDATE Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}",   currentDate.Month, report.Sum, report.Min, report.Max, report.Avg));
                        }
                        LogMonthValuesDao.Update(data);
                    }
                    catch (NotFoundException)
                    {
                        data.SumValue = Math.Round(report.Sum, 4);
                        data.MinValue = Math.Round(report.Min, 4);
                        data.MaxValue = Math.Round(report.Max, 4);
                        data.AvgValue = Math.Round(report.Avg, 4);
                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("INSERT Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", currentDate.Month, report.Sum, report.Min, report.Max, report.Avg));
                        }
                        LogMonthValuesDao.Save(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // A month failure rolls back the shared transaction and closes the session here,
                // because the year block's finally is never reached.
                log.Error(string.Format("Fehler Monatswerte: {0}",ex.Message));
                NHibernateSessionManager.Instance.RollbackTransaction();
                NHibernateSessionManager.Instance.CloseSession();
                throw;
            }
            YearValuesReport storedYearResult;
            DBLogYearValuesID YearID;
            DBLogYearValues YearData;

            try
            {
                // The year loop must run after the month loop, since QueryYearReport reads the
                // month table that was just updated. The year range is normalised to the first of
                // January in the same way.
                monthModifyDateFrom = new DateTime(minDate.Year, 1, 1);
                monthModifyDateTo = new DateTime(maxDate.Year, 1, 1);

                //Tabellen anpassen.
                for (currentDate = monthModifyDateFrom; currentDate <= monthModifyDateTo; currentDate = currentDate.AddYears(1))
                {
                    if (log.IsInfoEnabled)
                    {
                        log.Info(string.Format("--- Jahr {0} updaten ---", currentDate.Year));
                    }
                    storedYearResult = LogMonthValuesDao.QueryYearReport(channelDBID, currentDate);
                    YearID = new DBLogYearValuesID();
                    YearID.ChannelID = channelDBID;
                    YearID.LogDate = new DateTime(currentDate.Year, 1, 1);
                    YearData = new DBLogYearValues();
                    YearData.ID = YearID;

                    try
                    {
                        YearData = LogYearValuesDao.GetById(YearID, false);
                        YearData.SumValue = Math.Round(storedYearResult.Sum, 4);
                        YearData.MinValue = Math.Round(storedYearResult.Min, 4);
                        YearData.MaxValue = Math.Round(storedYearResult.Max, 4);
                        YearData.AvgValue = Math.Round(storedYearResult.Avg, 4);
                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("UPDATE Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", currentDate.Year, storedYearResult.Sum, storedYearResult.Min, storedYearResult.Max, storedYearResult.Avg));
                        }
                        LogYearValuesDao.Update(YearData);
                    }
                    catch (NotFoundException)
                    {
                        YearData.SumValue = Math.Round(storedYearResult.Sum, 4);
                        YearData.MinValue = Math.Round(storedYearResult.Min, 4);
                        YearData.MaxValue = Math.Round(storedYearResult.Max, 4);
                        YearData.AvgValue = Math.Round(storedYearResult.Avg, 4);
                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("INSERT Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", currentDate.Year, storedYearResult.Sum, storedYearResult.Min, storedYearResult.Max, storedYearResult.Avg));
                        }
                        LogYearValuesDao.Save(YearData);
                    }
                }
                // A single commit covers both the month and the year changes, so a year failure
                // also discards the month updates.
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER beim Speichern der Jahrestabelle: {0}", ex.Message));
                NHibernateSessionManager.Instance.RollbackTransaction();
                throw;
            }
            finally
            {
                NHibernateSessionManager.Instance.CloseSession();
            }
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ Aggregattabellen aktualisieren Ende ++++++\r\n"));
            }
        }

        /// <summary>
        /// Rebuilds the PV system's three-day table by deleting its rows and writing fresh ones
        /// from queried detail values. Both happen in one transaction, so a failure rolls back the
        /// deletions too.
        /// </summary>
        private void UpdateThreeDaysTable()
        {
            NHibernateDaoFactory NHDaoFac = new NHibernateDaoFactory();
            ILogDetailValuesDao LogDetailValuesDao = NHDaoFac.GetLogDetailValuesDao();
            IThreeDaysDetailDao ThreeDaysDetailDao = NHDaoFac.GetThreeDaysDetailDao();

            DateTime dtEnde;
            DateTime dtStart;
            IList ParkDayValues;
            DBThreeDaysDetail NewThDay;

            // The window runs from midnight two days before today up to midnight tomorrow. With
            // today as day D, dtStart is D-2 00:00 and dtEnde is D+1 00:00, covering days D-2, D-1
            // and D.
            dtEnde = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(1);            
            dtStart = dtEnde.AddDays(-3);
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ START Tageswerte Update ++++++"));
            }

            try
            {
                NHibernateSessionManager.Instance.BeginTransaction();
                // Tagestabelle leeren
                IList<DBThreeDaysDetail> Tmp = ThreeDaysDetailDao.GetByConstraint(new QueryParameter("PVSystem.ID", this.PVSystem.ID, QueryParameterType.Int));

                // All rows of this PV system are deleted first, so afterwards the table holds only
                // the newly queried window.
                foreach (DBThreeDaysDetail b in Tmp)
                {
                    ThreeDaysDetailDao.Delete(b);
                }

                // Tageswerte auswählen
                ParkDayValues = LogDetailValuesDao.QueryParkDetailValues(this.PVSystem.ID, 5, dtStart, dtEnde);

                // Tagestabelle neu schreiben
                foreach (DBParkDetailValues b in ParkDayValues)
                {
                    // Each queried entry becomes one row with its log date and sum, linked to this
                    // PV system.
                    NewThDay = new DBThreeDaysDetail();
                    NewThDay.LogDate = b.LogDate;
                    NewThDay.SumValue = b.SumValue;
                    NewThDay.PVSystem = this.PVSystem;
                    ThreeDaysDetailDao.Save(NewThDay);
                }
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER bei Tageswerte Update : {0} ", ex.InnerException));
                NHibernateSessionManager.Instance.RollbackTransaction();
                throw;
            }
            finally
            {
                NHibernateSessionManager.Instance.CloseSession();
            }
            
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ ENDE Tageswerte Update ++++++\r\n"));
            }
        }

        /// <summary>
        /// Builds a DataTable filter for one channel's day rows, such as DeviceID =3 AND ChannelID
        /// =7 AND UnitID ='W' AND Date &gt;= '&lt;first day&gt;' AND Date &lt;= '&lt;last day&gt;'.
        /// The day bounds come from the device's detail data and can be narrowed by one day at
        /// either end.
        /// </summary>
        private String GetDayQueryExpression(DBChannelDescription currentChannelDescription)
        {
            DataSetHelper Helper = new DataSetHelper();
            DataTable tmpTable = new DataTable();
            NHibernateDaoFactory NHDaoFac = new NHibernateDaoFactory();
            ILogDayValuesDao LogDayValuesDao = NHDaoFac.GetLogDayValuesDao();
            StringBuilder queryString = new StringBuilder(string.Format("DeviceID ={0} AND ChannelID ={1} AND UnitID ='{2}' AND Date >= ", 
                currentChannelDescription.Device.ID, currentChannelDescription.ChannelID, currentChannelDescription.UnitID));
            string channelQueryString = "";
            int channelID = 0;

            DBDevice device = currentChannelDescription.Device;

            // The device group decides which detail channel bounds the window. The five listed
            // groups use channel number 5 of the device, "Sensorkarte" uses the current channel
            // number at detail level, and any other group throws. The string comparisons are exact
            // and case-sensitive.
            if (device.DeviceGroup.Equals("Wechselrichter") || device.DeviceGroup.Equals("ZentralWechselrichter") || device.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") || device.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || device.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
            {
                channelID = device.GetChannelDescriptionByChannelID(5).ID;
                channelQueryString = string.Format("DeviceID={0} AND ChannelID={1}", device.ID, 5);
            }
            else if (device.DeviceGroup.Equals("Sensorkarte"))
            {
                channelID = device.GetChannelDescription(currentChannelDescription.ChannelID, "detail").ID;
                channelQueryString = string.Format("DeviceID={0} AND ChannelID={1}", device.ID, currentChannelDescription.ChannelID);
            }
            else
            {
                throw new Exception(string.Format("Keine passende Gruppe gefunden für: {0}(ID:{1})", device.DeviceGroup, device.ID));
            }

            //min max date selection
            tmpTable = Helper.SelectGroupByInto("Channels", m_DataValues.DetailValues, "min(Date) MinDate, max(Date) MaxDate", channelQueryString, "DeviceID, ChannelID");
            // Rows[0] is the single group for the chosen detail channel. If the import has no
            // detail rows for it, the table is empty and this throws.
            DataRow tableRow = tmpTable.Rows[0];

            // The min and max dates round-trip through their string form and are parsed back with
            // the current culture.
            DateTime minHFDate = DateTime.Parse(tableRow["MinDate"].ToString());
            DateTime maxHFDate = DateTime.Parse(tableRow["MaxDate"].ToString());

            MinMaxDate minMaxDate = LogDayValuesDao.QueryMinMaxDateFromRange(channelID, minHFDate, maxHFDate);
            // If the returned MinDate is earlier than the first imported detail time, the first
            // day counts as incomplete and the window starts one day later. For example, readings
            // beginning at 10:00 with a returned MinDate of 06:00 that day move the start to the
            // following date.
            if (minMaxDate.MinDate < minHFDate)
            {
                queryString.Append("'" + minHFDate.AddDays(1).ToShortDateString() + "'");
                log.Warn(string.Format("Starttag nicht vollständig bei DeviceID {0} Kanal {1} ({2}): DBStart <{3}> LogStart <{4}>", device.ID, currentChannelDescription.ID, currentChannelDescription.ChannelID, minMaxDate.MinDate, minHFDate));
            }
            else
            {
                queryString.Append("'" + minHFDate.ToShortDateString() + "'");
            }
            queryString.Append(" AND Date <= ");
            // Likewise, a returned MaxDate later than the last imported detail time drops the last
            // day, so the window ends one day earlier.
            if (minMaxDate.MaxDate > maxHFDate)
            {
                queryString.Append("'" + maxHFDate.AddDays(-1).ToShortDateString() + "'");
                log.Warn(string.Format("Endetag nicht vollständig bei DeviceID {0} Kanal {1} ({2}): DBEnde <{3}> LogEnde <{4}>", device.ID, currentChannelDescription.ID, currentChannelDescription.ChannelID, minMaxDate.MaxDate, maxHFDate));
            }
            else
            {
                queryString.Append("'" + maxHFDate.ToShortDateString() + "'");
            }


            return queryString.ToString();
        }

        /// <summary>
        /// Summenkanal prüft auf vorhandensein und legt die entsprechenden Tabellenzeilen an.
        /// </summary>
        /// <param name="currentTableRow"></param>
        /// <param name="TableLevel"></param>
        /// <returns></returns>
        private DBChannelDescription CheckChannel(DataRow currentTableRow, string TableLevel)
        {
            // Looks up the channel both in the XML channel configuration for the device's group
            // and in the device's stored channel descriptions. When no stored description matches
            // the channel, unit and level, it creates one with the XML name.
            XML_Kanal_Konfiguration channelConfig = XML_Kanal_Konfiguration.Instanz(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.kanaele.xml"));
            NHibernateDaoFactory NHDaoFac = new NHibernateDaoFactory();
            IChannelDescriptionDao ChannelDescriptionDao = NHDaoFac.GetChannelDescriptionDao();

            // A transaction is opened before the device is loaded. It is committed, and the
            // session closed, only in the branch that creates a channel.
            NHibernateSessionManager.Instance.BeginTransaction();
       
            // The grouped row's DeviceID and ChannelID columns must hold int values and UnitID a
            // string, or these casts throw.
            DBDevice currentDevice = NHDaoFac.GetDeviceDao().GetById((int)currentTableRow["DeviceID"], false);

            int channelID = (int)currentTableRow["ChannelID"];
            string unitID = (string)currentTableRow["UnitID"];
            
            // The device group is set on the configuration before getKanal, so the same channel
            // number can resolve differently for each group.
            channelConfig.XmlDeviceTyp = currentDevice.DeviceGroup;
            kanal currentchannel_xml;

            try
            {
                // A channel unknown to the XML configuration throws here. It is logged and null is
                // returned, which makes SaveLogData skip the channel.
                currentchannel_xml = channelConfig.getKanal(channelID);
            }
            catch (Exception)
            {
                log.Error(string.Format("XML Kanal nicht vorhanden! CREATE {0} (ID:{1}) Kanal {2} UnitID: {3}", currentDevice.DeviceGroup, currentDevice.ID, channelID, unitID));
                return null;
            }

            // Stored descriptions are matched on channel number, unit and level, so detail and sum
            // entries for the same channel are looked up and created separately.
            DBChannelDescription currentchannel_db = currentDevice.GetChannelDescription(channelID, unitID, TableLevel);

            if (currentchannel_db == null)
            {
                log.Warn(string.Format("Kanal nicht vorhanden! CREATE {0} (ID:{1}) Kanal {2} UnitID: {3}", currentDevice.DeviceGroup, currentDevice.ID, channelID, unitID));
                #region Kanal in die DB einfügen
                try
                {
                    currentchannel_db = new DBChannelDescription();
                    currentchannel_db.ChannelID = channelID;
                    currentchannel_db.Device = currentDevice;
                    currentchannel_db.ChannelLevel = TableLevel;
                    currentchannel_db.Name = currentchannel_xml.name;
                    currentchannel_db.ResID = currentchannel_xml.name;
                    currentchannel_db.UnitID = unitID;
                    currentchannel_db.DateChanged = DateTime.Now;
                    // The new description is added to the device's collection as well as saved, so
                    // the loaded device object also lists it.
                    currentDevice.ChannelDescriptions.Add(currentchannel_db);
                    ChannelDescriptionDao.Save(currentchannel_db);
                    NHibernateSessionManager.Instance.CommitTransaction();
                }
                catch (Exception ex)
                {
                    log.Error(string.Format("FEHLER Detailkanal speichern! Kanal {0} Fehler: {1}", channelID, ex.Message));
                    NHibernateSessionManager.Instance.RollbackTransaction();
                    throw;
                }
                finally
                {
                    NHibernateSessionManager.Instance.CloseSession();
                }
                #endregion
            }

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("Check {0} ID {1} - Kanal {2} OK! ChannelID:{3} ({4})", currentDevice.DeviceGroup, currentDevice.ID, channelID, currentchannel_db.ID, currentchannel_db.ChannelID));
            }

            return currentchannel_db;
        }

        /// <summary>
        /// Called when a facade raises EventThreadEnde. DataSet.Merge folds the facade's result set
        /// into m_DataValues, combining rows with matching primary keys where the tables define
        /// them.
        /// </summary>
        void worker_EventThreadEnde(object sender, EventArguments e)
        {
            m_DataValues.Merge(e.Set);
        }
        
    }
}
