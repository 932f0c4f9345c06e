/*
 * Imports one datalogger's parsed log data into the database on a background thread, reporting
 * progress and completion through events. A caller sets Header, Values and ValuesDS (PVSystem and
 * ImportCulture are optional), subscribes to both events, then calls startDataImport, which runs
 * build asynchronously. build resolves the PV system from the header, prepares the devices,
 * computes each logged day in parallel on a SmartThreadPool, rolls the stored day values up into
 * month and year rows for every sum channel, and then rebuilds the three-day table. A failing
 * stage raises a failed finish event and clears the header and values, and the cancelled flag is
 * checked between stages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

using Torvavel.Solar.DatCom.BLDataImport.Args;
using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.Database;

using Amib.Threading;

using System.Threading;
using System.Globalization;


namespace Torvavel.Solar.DatCom.BLDataImport
{
	public class BCImportDataLoggerMultiThread : IImport, IDisposable
	{
		#region log4net
		// log
		private static readonly log4net.ILog log =
			log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion

		/// <summary>
		/// Progress counter: incremented once when day processing starts and once for each finished
		/// day, including from pool worker threads through threadObject_OneDayIsDone.
		/// </summary>
		private int m_actProgress;
		#region Attributes
		/// <summary>
		/// Parsed header; element 1 must be a List&lt;string&gt; whose entries 13 to 16 are hex
		/// strings, which CheckPVSystem reads to build the datalogger ID.
		/// </summary>
		private ArrayList m_Header;
		private Hashtable m_Values;
		/// <summary>
		/// Its Devices table drives device setup and the sum-table loop, and its LogDay table
		/// drives the per-day work items and the date range of the month and year roll-up.
		/// </summary>
		Torvavel.Solar.DatCom.Converter.Common.LogFileDataset valuesDS;
		/// <summary>
		/// Read through m_PVSystem.DataloggerID and ID in every stage; CheckPVSystem fills it only
		/// when the caller left it null.
		/// </summary>
		private DBPVSystem m_PVSystem;
		private string m_DataloggerID;
		#endregion

        private PVSystemFactory m_PVSystemFactory = new PVSystemFactory();

        /// <summary>
        /// Volatile because CancelImport sets it on the caller's thread while build reads it on the
        /// import thread.
        /// </summary>
        private volatile bool cancelled;

        private CultureInfo _ImportCulture = null;

        public BCImportDataLoggerMultiThread()
        {
        }

        #region Properties

        public object Header
		{
			get { return m_Header; }
			// The cast throws InvalidCastException for anything other than an ArrayList; null
			// passes through.
			set { m_Header = (ArrayList)value; }
		}

		public object Values
		{
			get { return m_Values; }
			// Same cast rule as Header, for Hashtable.
			set { m_Values = (Hashtable)value; }
		}

		public Torvavel.Solar.DatCom.Converter.Common.LogFileDataset ValuesDS
		{
			get { return valuesDS; }
			set { valuesDS = value; }
		}

		public DBPVSystem PVSystem
		{
			get { return m_PVSystem; }
			set { m_PVSystem = value; }
		}

        /// <summary>
        /// Set by CheckPVSystem from the header bytes; within this class it is only written to the
        /// log, and the later stages use m_PVSystem.DataloggerID instead.
        /// </summary>
        private String DataLoggerID
        {
            get { return m_DataloggerID; }
            set { m_DataloggerID = value; }
        }

        /// <summary>
        /// Handed to every ThreadObject, one per logged day.
        /// </summary>
        public CultureInfo ImportCulture
        {
            get { return _ImportCulture; }
            set { _ImportCulture = value; }
        }
        #endregion

        #region Delleghates for Threading
        public delegate void startImport();
        /// <summary>
        /// Non-null from startDataImport until Callback or CancelImport clears it; IsImportRunning
        /// depends on this.
        /// </summary>
        startImport startImportDelegate;


        public delegate void ImportDataloggerProgressHandler(Object sender, ImportDataloggerProgressEventArgs e);
        /// <summary>
        /// Raised directly, without a null check, in BuildDayValues and threadObject_OneDayIsDone,
        /// so a progress subscriber must exist before the import starts; the handler also runs on
        /// pool worker threads.
        /// </summary>
        private event ImportDataloggerProgressHandler importProgressHandler = null;
        public event ImportDataloggerProgressHandler ImportProgressEvent
        {
            add { importProgressHandler += value; }
            remove { importProgressHandler -= value; }
        }

        public delegate void ImportDataloggerFinishedHandler(Object sender, ImportDataloggerFinishedEventArgs e);
        /// <summary>
        /// Raised directly as well, without a null check, in every success and failure path, so a
        /// finish subscriber is required.
        /// </summary>
        private event ImportDataloggerFinishedHandler importFinishedHandler = null;
        public event ImportDataloggerFinishedHandler ImportFinishedEvent
        {
            add { importFinishedHandler += value; }
            remove { importFinishedHandler -= value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// A single args instance whose progress field is overwritten for each report, so handlers
        /// see the current count, not a snapshot.
        /// </summary>
        private ImportDataloggerProgressEventArgs importProgressArgs;
        private ImportDataloggerFinishedEventArgs importFinishedArgs;
        #endregion

        #region Methods
        /// <summary>
        /// BeginInvoke runs StartImport on a thread-pool thread and returns at once; results arrive
        /// only through the events.
        /// </summary>
        public void startDataImport()
        {
            startImportDelegate = new startImport(StartImport);
            startImportDelegate.BeginInvoke(new AsyncCallback(Callback), null);
        }

        /// <summary>
        /// Raises the finished event with failure status; a handler must be subscribed or this
        /// throws. A running build stops before its next stage.
        /// </summary>
        public void CancelImport()
        {
            cancelled = true;
            if (startImportDelegate != null)
            {
                startImportDelegate = null;
            }

            // Default DateTime values stand in for the start and end times because no stage has
            // finished.
            importFinishedArgs = new ImportDataloggerFinishedEventArgs(new DateTime(), new DateTime(), false);
            importFinishedHandler(this, importFinishedArgs);
        }

        public Boolean IsImportRunning()
        {
            // True only while the delegate reference exists, which covers the window from
            // startDataImport to Callback or CancelImport.
            return !(startImportDelegate == null);
        }

        /// <summary>
        /// Completion callback of BeginInvoke; clearing the delegate is what makes IsImportRunning
        /// return false afterwards.
        /// </summary>
        private void Callback(IAsyncResult ar)
        {
            if (startImportDelegate != null)
            {
                startImportDelegate = null;
            }
        }

        private void StartImport()
        {

            build();

        }



        /// <summary>
        /// Stage order matters: the PV system must be known before devices are fetched, the day
        /// values must be stored before the sum tables query them, and the three-day table runs
        /// last. On a cancel build returns without a finish event, because CancelImport has raised
        /// one already.
        /// </summary>
        public void build()
        {
            DateTime t1 = System.DateTime.Now;

            try
            {
                // Failure here leaves PVSystem unresolved, so nothing further can run; the finish
                // event reports failure with no error message.
                CheckPVSystem();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                importFinishedArgs = new ImportDataloggerFinishedEventArgs(DateTime.Now, DateTime.Now, false);
                importFinishedArgs.endDateTime = DateTime.Now;
                importFinishedHandler(this, importFinishedArgs);

                Dispose();
                return;
            }

            // The factory keeps the PV system it was given first, so a second build on the same
            // instance keeps that system.
            if (m_PVSystemFactory.PVSystem == null)
            {
                // set the Anlage object - refactor the creation of converter objects into function
                m_PVSystemFactory.PVSystem = m_PVSystem;
            }


            // Each device row is passed to the factory once before day processing; an exception
            // for one device is ignored and the loop goes on with the next.
            foreach (Converter.Common.LogFileDataset.DevicesRow itm in this.ValuesDS.Devices)
            {
                try
                {
                    m_PVSystemFactory.GetDevice(itm.NodeType, itm.DeviceType, itm.StartDate, m_PVSystem.DataloggerID);
                }
                catch (Exception)
                {

                }
            }



            if (cancelled) return;
            try
            {
                // Runs all day work items and returns only after WaitAll ends.
                BuildDayValues();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                importFinishedArgs = new ImportDataloggerFinishedEventArgs(DateTime.Now, DateTime.Now, false);
                importFinishedArgs.endDateTime = DateTime.Now;
                importFinishedArgs.errorMessage = e.Message;
                importFinishedHandler(this, importFinishedArgs);

                Dispose();
                return;
            }

            if (cancelled) return;
            // Summentabellen aktualisieren
            Console.Write("Update SumTables...");
            try
            {
                // With no LogDay rows the roll-up is skipped completely, since Compute over an
                // empty table would give DBNull and the cast would fail.
                if (valuesDS.LogDay.Count > 0)
                {
                    //get the min and max dates
                    var minDate = (DateTime)ValuesDS.LogDay.Compute("min(Date)", "");
                    var maxDate = (DateTime)ValuesDS.LogDay.Compute("max(Date)", "");

                    // DataTable.Compute yields the earliest and latest logged day, and every
                    // sum-level channel of each device is rolled up over that whole range, one
                    // database transaction per channel.
                    foreach (LogFileDataset.DevicesRow deviceRow in this.ValuesDS.Devices)
                    {
                        // get the device
                        DBDevice device =
                            m_PVSystemFactory.GetSavedDevice(deviceRow.NodeType, deviceRow.DeviceType,
                                                             m_PVSystem.DataloggerID);
                        // loop all SUM channels for the device
                        foreach (DBChannelDescription cd in device.GetChannelDescriptionsByLevel("sum"))
                        {
                            // An exception from any channel ends the loop, so channels after it
                            // are not rolled up.
                            UpdateSumTables(cd, minDate, maxDate);
                        }
                        Console.Write(".");
                    }
                }
            }
            catch (Exception e)
            {

                log.Error(e.Message);
                importFinishedArgs = new ImportDataloggerFinishedEventArgs(DateTime.Now, DateTime.Now, false);
                importFinishedArgs.endDateTime = DateTime.Now;
                importFinishedArgs.errorMessage = e.Message;
                importFinishedHandler(this, importFinishedArgs);
                Dispose();
                return;
            }

            Console.Write(" END\r\n");
            Console.WriteLine("Update Dreitageswerte ");
            try
            {
                // On failure UpdateThreeDaysTable has already raised the failed finish event and
                // disposed, so build only returns here.
                UpdateThreeDaysTable();
            }
            catch (Exception)
            {
                return;
            }
            Console.Write(" END\r\n");

            DateTime t2 = System.DateTime.Now;

            // Console timing of the whole build, from t1 before CheckPVSystem to t2 after the
            // three-day table.
            Console.WriteLine(String.Format("Start: {0} End: {1} - Diff: {2}", t1, t2, t2 - t1));
            if (cancelled) return;

            // Success is reported only when every stage has passed and no cancel arrived in the
            // meantime.
            importFinishedArgs = new ImportDataloggerFinishedEventArgs(DateTime.Now, DateTime.Now, true);
            importFinishedArgs.endDateTime = DateTime.Now;
            importFinishedHandler(this, importFinishedArgs);

        }

        /// <summary>
        /// Rolls the stored day values of one channel up into month rows and then into year rows,
        /// inside one transaction. Month rows come first because the year report is queried from
        /// the month table in the same session. Either part failing rolls back and rethrows, and
        /// the session is always closed.
        /// </summary>
        private void UpdateSumTables(DBChannelDescription currentChannelDescription, DateTime minDate, DateTime maxDate)
        {
            NHibernateSessionManager.Instance.GetSession();

            NHibernateDaoFactory myNHibernateDaoFactory = null;
            ILogDayValuesDao logDayValuesDao = null;
            ILogMonthValuesDao logMonthValuesDao = null;
            ILogYearValuesDao logYearValuesDao = null;

            try
            {
                NHibernateSessionManager.Instance.GetSession();
                myNHibernateDaoFactory = new NHibernateDaoFactory();
                logDayValuesDao = myNHibernateDaoFactory.GetLogDayValuesDao();
                logMonthValuesDao = myNHibernateDaoFactory.GetLogMonthValuesDao();
                logYearValuesDao = myNHibernateDaoFactory.GetLogYearValuesDao();

                // Summentabellen aktualisieren
                NHibernateSessionManager.Instance.BeginTransaction();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                throw;
            }

            // The device ID is used only in the log line below; the month and year rows are keyed
            // by channel ID and date.
            int deviceID = currentChannelDescription.Device.ID;
            int channelID = currentChannelDescription.ID;

            if (log.IsInfoEnabled) log.Info(string.Format("++++++ Aggregattabellen aktualisieren Start DeviceID:{0} ChannelID{1} ++++++", deviceID, channelID));

            // die monatswerte zuerst
            try
            {
                // Both ends are moved to the first of their month, so the loop covers every
                // calendar month touched; for example, data from mid-November to early February
                // gives November, December, January and February, four iterations.
                DateTime startDate = new DateTime(minDate.Year, minDate.Month, 1);
                DateTime endDate = new DateTime(maxDate.Year, maxDate.Month, 1);
                for (;
                     startDate <= endDate;
                     startDate = startDate.AddMonths(1))
                {
                    if (log.IsInfoEnabled) log.Info(string.Format("--- Monat {0} updaten ({1}) ---", startDate.Month, startDate.Year));

                    // lade die monatsdaten aus der db
                    MonthValuesReport values = logDayValuesDao.QueryMonthReport(channelID, startDate);

                    // hole oder erstelle eine neue monatsid
                    DBLogMonthValuesID logMonthValuesID = new DBLogMonthValuesID();
                    logMonthValuesID.ChannelID = channelID;
                    logMonthValuesID.LogDate = new DateTime(startDate.Year, startDate.Month, 1);

                    // hole oder erstelle eine neuen monatswert
                    DBLogMonthValues logMonthValues = new DBLogMonthValues();
                    logMonthValues.ID = logMonthValuesID;

                    // GetById throws NotFoundException when no row exists; the assignment then
                    // never happens, so the catch still holds the new object with its ID set and
                    // saves it as an insert.
                    try
                    {
                        // update des bestehenden monatswertes
                        logMonthValues = logMonthValuesDao.GetById(logMonthValuesID, false);
                        // Sum, min, max and average are stored rounded to four decimals, such as
                        // 12.345678 to 12.3457.
                        logMonthValues.SumValue = Math.Round(values.Sum, 4);
                        logMonthValues.MinValue = Math.Round(values.Min, 4);
                        logMonthValues.MaxValue = Math.Round(values.Max, 4);
                        logMonthValues.AvgValue = Math.Round(values.Avg, 4);

                        if (log.IsInfoEnabled) log.Info(string.Format("UPDATE Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", startDate.Month, values.Sum, values.Min, values.Max, values.Avg));

                        logMonthValuesDao.Update(logMonthValues);
                    }
                    catch (NotFoundException)
                    {
                        // neuer monatswehrt
                        logMonthValues.SumValue = Math.Round(values.Sum, 4);
                        // Same rounding on the insert path, so updated and inserted rows have the
                        // same precision.
                        logMonthValues.MinValue = Math.Round(values.Min, 4);
                        logMonthValues.MaxValue = Math.Round(values.Max, 4);
                        logMonthValues.AvgValue = Math.Round(values.Avg, 4);

                        if (log.IsInfoEnabled) log.Info(string.Format("INSERT Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", startDate.Month, values.Sum, values.Min, values.Max, values.Avg));

                        logMonthValuesDao.Save(logMonthValues);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(string.Format("Fehler Monatswerte: {0}", e.Message));
                // The month error path closes the session itself because it lies outside the
                // try/finally below.
                NHibernateSessionManager.Instance.RollbackTransaction();
                NHibernateSessionManager.Instance.CloseSession();
                throw;
            }

            // die jahreswertewerte
            try
            {
                try
                {
                    // Years are walked from January 1 of the first year to January 1 of the last;
                    // the November to February example gives two iterations.
                    DateTime startDate = new DateTime(minDate.Year, 1, 1);
                    DateTime endDate = new DateTime(maxDate.Year, 1, 1);
                    for (;
                         startDate <= endDate;
                         startDate = startDate.AddYears(1))
                    {
                        if (log.IsInfoEnabled) log.Info(string.Format("--- Jahr {0} updaten ---", startDate.Year));

                        // laden der jahreswerte aus der db
                        YearValuesReport values = logMonthValuesDao.QueryYearReport(channelID, startDate);

                        // hole oder erstelle eine neue jahresid
                        DBLogYearValuesID logYearValuesID = new DBLogYearValuesID();
                        logYearValuesID.ChannelID = channelID;
                        logYearValuesID.LogDate = new DateTime(startDate.Year, 1, 1);

                        // hole oder erstelle eine neuen jahreswehrt
                        DBLogYearValues logYearValues = new DBLogYearValues();

                        logYearValues.ID = logYearValuesID;

                        try
                        {
                            // update des bestehenden jahreswertes
                            logYearValues = logYearValuesDao.GetById(logYearValuesID, false);
                            logYearValues.SumValue = Math.Round(values.Sum, 4);
                            logYearValues.MinValue = Math.Round(values.Min, 4);
                            logYearValues.MaxValue = Math.Round(values.Max, 4);
                            logYearValues.AvgValue = Math.Round(values.Avg, 4);

                            if (log.IsInfoEnabled) log.Info(string.Format("UPDATE Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", startDate.Year, values.Sum, values.Min, values.Max, values.Avg));

                            logYearValuesDao.Update(logYearValues);
                        }
                        catch (NotFoundException)
                        {
                            // neuer jahreswert
                            logYearValues.SumValue = Math.Round(values.Sum, 4);
                            logYearValues.MinValue = Math.Round(values.Min, 4);
                            logYearValues.MaxValue = Math.Round(values.Max, 4);
                            logYearValues.AvgValue = Math.Round(values.Avg, 4);

                            if (log.IsInfoEnabled) log.Info(string.Format("INSERT Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", startDate.Year, values.Sum, values.Min, values.Max, values.Avg));

                            logYearValuesDao.Save(logYearValues);
                        }
                    }

                    // The single commit covers both month and year writes; month and year failures
                    // trigger rollback and are rethrown.
                    NHibernateSessionManager.Instance.CommitTransaction();
                }

                catch (Exception e)
                {
                    log.Error(string.Format("FEHLER beim Speichern der Jahrestabelle: {0}", e.Message));

                    NHibernateSessionManager.Instance.RollbackTransaction();

                    throw;

                }
            }
            finally
            {
                // Runs on the success path and on the rethrown year error.
                NHibernateSessionManager.Instance.CloseSession();
            }

            if (log.IsInfoEnabled) log.Info(string.Format("++++++ Aggregattabellen aktualisieren Ende ++++++\r\n"));
        }

        /// <summary>
        /// Replaces all three-day rows of the PV system with the park detail values from a rolling
        /// window, in one transaction. On failure it rolls back, raises the failed finish event,
        /// disposes and rethrows, and the session is closed in every case.
        /// </summary>
        private void UpdateThreeDaysTable()
        {
            NHibernateDaoFactory myNHibernateDaoFactory = new NHibernateDaoFactory();
            ILogDetailValuesDao logDetailValuesDao = myNHibernateDaoFactory.GetLogDetailValuesDao();
            IThreeDaysDetailDao threeDayDetailDao = myNHibernateDaoFactory.GetThreeDaysDetailDao();
            DateTime endDate = DateTime.Now;
            // The window ends at midnight at the start of tomorrow and begins three days earlier;
            // run on some day D, it spans D-2 00:00 up to D+1 00:00.
            endDate = new DateTime(endDate.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(1);
            DateTime startDate = endDate.AddDays(-3);

            if (log.IsInfoEnabled) log.Info(string.Format("++++++ START Tageswerte Update ++++++"));

            try
            {
                // Summentabellen aktualisieren
                NHibernateSessionManager.Instance.BeginTransaction();

                // alte DreiTageswerte der Anlage löschen
                IList<DBThreeDaysDetail> deleteList = threeDayDetailDao
                    .GetByConstraint(new QueryParameter("PVSystem.ID", PVSystem.ID, QueryParameterType.Integer));
                // Every existing row of this PV system is deleted, not only the rows in the
                // window, so after the commit the table holds just the freshly queried values.
                foreach (DBThreeDaysDetail item in deleteList)
                {
                    threeDayDetailDao.Delete(item);
                }

                // Dreitageswerte neu anlegen je Inverter
                IList list = logDetailValuesDao.QueryParkDetailValues(m_PVSystem.ID, 5, startDate, endDate);
                // One new row is saved for each returned value, copying its log date and sum and
                // linking it to the current PV system.
                foreach (DBParkDetailValues dpdv in list)
                {
                    DBThreeDaysDetail tdd = new DBThreeDaysDetail();
                    tdd.LogDate = dpdv.LogDate;
                    tdd.SumValue = dpdv.SumValue;
                    tdd.PVSystem = PVSystem;
                    threeDayDetailDao.Save(tdd);
                }

                NHibernateSessionManager.Instance.CommitTransaction();
            }

            catch (Exception e)
            {
                log.Error(string.Format("FEHLER bei Tageswerte Update : {0} ", e.InnerException));

                NHibernateSessionManager.Instance.RollbackTransaction();

                // Failure here reports completion as failed and is rethrown, so build stops
                // without reporting success.
                importFinishedArgs = new ImportDataloggerFinishedEventArgs(DateTime.Now, DateTime.Now, false);
                importFinishedArgs.endDateTime = DateTime.Now;
                importFinishedArgs.errorMessage = e.Message;
                importFinishedHandler(this, importFinishedArgs);
                Dispose();
                throw;
            }
            finally
            {

                NHibernateSessionManager.Instance.CloseSession();
            }

            if (log.IsInfoEnabled) log.Info(string.Format("++++++ ENDE Tageswerte Update ++++++\r\n"));
        }

        /// <summary>
        /// Builds the datalogger ID from the second header line and looks up the PV system only
        /// when none was set beforehand. Entry 13 gives the unit number and entries 14 to 16 give
        /// the serial number, each read as hex.
        /// </summary>
        private void CheckPVSystem()
        {
            List<string> CC = (List<string>)this.m_Header[1];
            string tmpUnit;
            string tmpSerial;

            long erfDevAddrB1;
            // For example CC[13] = "0A" gives unit "10".
            erfDevAddrB1 = Convert.ToInt64(CC[13].ToString(), 16);
            tmpUnit = erfDevAddrB1.ToString();

            // Each byte is printed as two hex digits and the three are joined; "01", "02", "03"
            // gives "010203".
            tmpSerial = string.Format("{0:X2}{1:X2}{2:X2}",
                                      Convert.ToInt64(CC[14].ToString(), 16),
                                      Convert.ToInt64(CC[15].ToString(), 16),
                                      Convert.ToInt64(CC[16].ToString(), 16));

            // The joined hex string is read as one number and written in decimal, "010203" giving
            // "66051", so the ID becomes "10.66051".
            tmpSerial = Convert.ToInt64(tmpSerial, 16).ToString();

            DataLoggerID = String.Format("{0}.{1}", tmpUnit, tmpSerial);

            try
            {
                if (log.IsInfoEnabled) log.Info(
                  "--------- START Anlage DL ID " + DataLoggerID + " konvertieren ---------");

                // A PV system set by the caller takes priority over the lookup by DataLoggerID.
                if (PVSystem == null)
                {
                    PVSystem = m_PVSystemFactory.GetPVSystem(DataLoggerID);
                }

            }
            catch (Exception)
            {
                // A failed lookup clears the header and values before rethrowing, so this instance
                // needs new input before another build.
                Close();
                throw;
            }
        }

        /// <summary>
        /// Queues one work item per LogDay row on a new SmartThreadPool and blocks until all have
        /// finished. The pool's thread limit comes from the ImportThreads app setting; a missing or
        /// non-numeric value makes int.Parse throw, and build reports that as a failed finish.
        /// </summary>
        private void BuildDayValues()
        {
            try
            {
                int threadCount =
                    int.Parse(System.Configuration.ConfigurationManager.AppSettings["ImportThreads"]);

                int totalRuns =
                    ValuesDS.LogDay.Count;

                // Behandlung bis max threadCount
                STPStartInfo stpStartInfo = new STPStartInfo();
                // Idle timeout in milliseconds grows with the number of days; 30 days give 30,000
                // ms.
                stpStartInfo.IdleTimeout = Convert.ToInt32(ValuesDS.LogDay.Count) * 1000;
                stpStartInfo.MaxWorkerThreads = threadCount;
                stpStartInfo.MinWorkerThreads = Convert.ToInt32(1);
                stpStartInfo.PerformanceCounterInstanceName = "Test SmartThreadPool";

                SmartThreadPool stp =
                    new SmartThreadPool(stpStartInfo);

                // One work-items group with unlimited concurrency, so the pool's MaxWorkerThreads
                // is the only bound on parallel days.
                IWorkItemsGroup iwig = stp.CreateWorkItemsGroup(int.MaxValue);

                IWorkItemResult[] results = new IWorkItemResult[totalRuns];
                ManualResetEvent[] resetEvents = new ManualResetEvent[totalRuns];
                ThreadObject[] threadObject = new ThreadObject[totalRuns];

                int i = 0;

                // The total is the day count plus one, and the first step is reported here before
                // any day starts; with 30 days the total is 31, this report shows 1 and the last
                // finished day brings it to 31.
                importProgressArgs = new ImportDataloggerProgressEventArgs(ValuesDS.LogDay.Count + 1, 0);
                m_actProgress++;
                importProgressArgs.progress = m_actProgress;
                importProgressHandler(this, importProgressArgs);

                foreach (Converter.Common.LogFileDataset.LogDayRow row in ValuesDS.LogDay)
                {
                    resetEvents[i] = new ManualResetEvent(false);

                    // Each day gets its own ThreadObject sharing ValuesDS and the PV system, plus
                    // a ManualResetEvent passed to it; the wait below uses the work item results,
                    // not these events.
                    threadObject[i] =
                        new ThreadObject(
                            row.Date, ValuesDS, m_PVSystem, resetEvents[i], ImportCulture);

                    threadObject[i].OneDayIsDoneEvent +=
                        new ThreadObject.OneDayIsDone(threadObject_OneDayIsDone);
                    // The callback's return value is not used; exceptions inside a work item are
                    // not surfaced by WaitAll.
                    results[i] = iwig.QueueWorkItem(new WorkItemCallback(threadObject[i].Calculate), null);
                    i++;
                }

                // Wait for all the work items to finish.
                if(!SmartThreadPool.WaitAll(results))
                {
                  // A false result only writes to the console; build goes on to the sum tables
                  // either way.
                  Console.WriteLine("TIMEOUT");
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Called on the worker thread that finished a day, so the progress handler runs on that
        /// thread as well.
        /// </summary>
        private void threadObject_OneDayIsDone(object sender, EventArgs args)
        {
            m_actProgress++;
            importProgressArgs.progress = m_actProgress;
            importProgressHandler(this, importProgressArgs);
        }

        /// <summary>
        /// Throws NullReferenceException if Header or Values was never set; Clear on lists that are
        /// already empty does nothing, so repeated calls after CheckPVSystem and Dispose are fine.
        /// </summary>
        public void Close()
        {
            m_Header.Clear();
            m_Values.Clear();
        }

        /// <summary>
        /// Only clears the header and values; no pool, session or other resource is released here.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion
    }
}
