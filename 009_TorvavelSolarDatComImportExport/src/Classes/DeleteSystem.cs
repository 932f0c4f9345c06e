/*
 * Removes the logged data of one PV system on a background thread, optionally removes the system
 * itself, and reports the outcome through events. A caller sets the system ID, the date range and
 * two flags through the constructor or the properties, then calls startSysstemDelete. That method
 * runs StartDelete asynchronously and uses Callback as its completion. StartDelete walks every
 * device and channel of the system. Detail channels lose their detail and min/max rows; sum
 * channels, if sum deletion is enabled, lose their day rows and then have their month and year
 * aggregates either recomputed from what remains or deleted. The startDeleteDelegate field is
 * shared state: it is set when a run starts, cleared in Callback, and checked inside the row
 * loops, which throw when it is null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;

using Torvavel.Solar.DatCom.Database;
using System.Collections;
using log4net;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    /// <summary>
    /// One instance handles one delete run. Settings are read from the fields while the run
    /// proceeds, so changing a property during an active run changes what the rest of that run
    /// uses.
    /// </summary>
    public class DeleteSystem
    {
        /// <summary>
        /// Range bounds. Detail and day deletion query up to End plus one day. The aggregate loops
        /// use only the month and year of Begin and End. Log errors use Begin and End as given, and
        /// min/max deletion ignores the range.
        /// </summary>
        private DateTime m_Begin;
        private DateTime m_End;
        /// <summary>
        /// ID of the PV system loaded at the start of StartDelete; its devices drive the whole run.
        /// </summary>
        private int m_SystemToDelete;
        /// <summary>
        /// When false, channels whose level is "sum" are skipped entirely, so their day, month and
        /// year rows stay untouched.
        /// </summary>
        private bool m_ShouldDeleteSumValues;
        /// <summary>
        /// When true, each device's log errors are removed, month and year rows of sum channels are
        /// deleted instead of recomputed, and the system row itself is deleted at the end.
        /// </summary>
        private bool m_DeleteWholeSystem;

        /// <summary>
        /// Holds the running delegate between startSysstemDelete and Callback. The row loops treat
        /// a null value as a signal to stop and throw.
        /// </summary>
        startDelete startDeleteDelegate = null;

        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public delegate void DeleteProgressHandler(object sender, DeleteSystemProgressEventArgs e);
        public event DeleteProgressHandler DeleteProgressEvent;

        public delegate void DeleteSystemFinishedHandler(object sender, DeleteSystemFinishedEventArgs e);
        /// <summary>
        /// Raised with true from StartDelete when the run completes, or with false from Callback
        /// when the run threw. Handlers run on the background thread that executed the delete.
        /// </summary>
        public event DeleteSystemFinishedHandler DeleteFinishedEvent;

        public delegate void startDelete();

        #region Getter Setter
        public bool DeleteWholeSystem
        {
            get { return m_DeleteWholeSystem; }
            set { m_DeleteWholeSystem = value; }
        }

        public bool ShouldDeleteSumValues
        {
            get { return m_ShouldDeleteSumValues; }
            set { m_ShouldDeleteSumValues = value; }
        }

        public int SystemToDelete
        {
            get { return m_SystemToDelete; }
            set { m_SystemToDelete = value; }
        }

        public DateTime Begin
        {
            get { return m_Begin; }
            set { m_Begin = value; }
        }

        public DateTime End
        {
            get { return m_End; }
            set { m_End = value; }
        }
        #endregion
        /// <summary>
        /// The parameter names match the fields, so the assignments below need "this." to reach the
        /// fields.
        /// </summary>
        public DeleteSystem(DateTime m_Begin, 
                            DateTime m_End, 
                            int m_SystemToDelete, 
                            bool m_ShouldDeleteSumValues, 
                            bool m_DeleteWholeSystem)
        {
            this.m_Begin = m_Begin;
            this.m_End = m_End;
            this.m_SystemToDelete = m_SystemToDelete;
            this.m_ShouldDeleteSumValues = m_ShouldDeleteSumValues;
            this.m_DeleteWholeSystem = m_DeleteWholeSystem;
        }

        /// <summary>
        /// Returns at once. The work runs on a thread-pool thread through the delegate's
        /// BeginInvoke, and completion is handled in Callback. Calling it again replaces the stored
        /// delegate reference.
        /// </summary>
        public void startSysstemDelete()
        {
            startDeleteDelegate = new startDelete(StartDelete); 
            startDeleteDelegate.BeginInvoke(new AsyncCallback(Callback), null);
        }

        /// <summary>
        /// Runs after StartDelete ends. EndInvoke rethrows any exception the delete threw, so
        /// failures are logged here and reported as an unsuccessful finish. Success is reported
        /// from StartDelete itself, so this method raises no event when EndInvoke returns normally.
        /// </summary>
        private void Callback(IAsyncResult ar)
        {
            try
            {
                ((startDelete)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                // Copying the event to a local before the null check keeps the check and the call
                // on the same handler list.
                DeleteSystemFinishedHandler handler = DeleteFinishedEvent;
                if (handler != null)
                    handler(this, new DeleteSystemFinishedEventArgs(false));
            }
            // Clearing the field marks the run as over; the row loops check for null.
            if (startDeleteDelegate != null)
                startDeleteDelegate = null;
        }
        /// <summary>
        /// Order matters for each channel. Day rows are deleted before UpdateSumTables recomputes
        /// months from day values, and months are written before years are computed from them. An
        /// exception that a helper lets escape ends the run and reaches Callback.
        /// </summary>
        private void StartDelete()
        {
            NHibernateDaoFactory nhibernateDao = new NHibernateDaoFactory();
            DBPVSystem pvSystem = nhibernateDao.GetPVSystemDao().GetById(SystemToDelete, false);
            IList<DBDevice> devices = pvSystem.Devices;
            IList channelDescriptions;
            DBDevice device;
            foreach (DBDevice currentDevice in devices)
            {
                // Log errors are removed only for a whole-system delete, using Begin and End.
                if (DeleteWholeSystem)
                    DeleteLogErrors(currentDevice.ID);

                // The channel descriptions are read from this device object, fetched again by ID,
                // rather than from the entry in the system's list.
                device = nhibernateDao.GetDeviceDao().GetById(currentDevice.ID, false);
                channelDescriptions = device.ChannelDescriptions;
                foreach (DBChannelDescription curChannelDescription in channelDescriptions)
                {
                    // ChannelLevel is compared case-sensitively against the exact strings, and
                    // channels with any other level are left alone. Detail channels are not gated
                    // by ShouldDeleteSumValues.
                    if (curChannelDescription.ChannelLevel.Equals("detail"))
                    {
                        DeleteDetailDatas(curChannelDescription.ID);
                        // Min/max rows are removed for the whole channel, not only for the date
                        // range.
                        DeleteMinMaxDatas(curChannelDescription.ID);
                    }
                    else if (curChannelDescription.ChannelLevel.Equals("sum") && ShouldDeleteSumValues)
                    {
                        DeleteDayDatas(curChannelDescription.ID);
                        // For a partial delete, month and year rows across the range are rebuilt
                        // from the remaining data. For a whole delete, they are removed.
                        if (!DeleteWholeSystem)
                            UpdateSumTables(curChannelDescription, m_Begin, m_End);
                        else
                            DeleteSumTables(curChannelDescription, m_Begin, m_End);
                    }
                }
            }

            // The system row is deleted only after all its per-channel data has been processed.
            // DeleteFinishedEvent is raised for both the whole-system and the partial delete.
            if (DeleteWholeSystem)
            {
                // The system row is deleted in its own transaction, separate from the
                // table-adapter deletes done above.
                NHibernateSessionManager.Instance.BeginTransaction();
                nhibernateDao.GetPVSystemDao().Delete(pvSystem);
                nhibernateDao.GetPVSystemDao().CommitChanges();
                NHibernateSessionManager.Instance.CommitTransaction();
                DeleteFinishedEvent.Invoke(this, new DeleteSystemFinishedEventArgs(true));
            }
            else if (DeleteFinishedEvent != null)
            {
                DeleteFinishedEvent.Invoke(this, new DeleteSystemFinishedEventArgs(true));
            }
        }
        /// <summary>
        /// Fetches this device's log errors for Begin to End, then deletes each row by passing its
        /// column values to the adapter's Delete. Unlike the other helpers, a failed query here is
        /// not caught and ends the run.
        /// </summary>
        private void DeleteLogErrors(int deviceID)
        {
            Torvavel.Solar.DatCom.ImportExport.DataSets.LogErrorDsTableAdapters.LOG_ERRORTableAdapter LogErrors = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogErrorDsTableAdapters.LOG_ERRORTableAdapter();
            ImportExport.DataSets.LogErrorDs.LOG_ERRORDataTable LogErrorsDataTable = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogErrorDs.LOG_ERRORDataTable();

            LogErrorsDataTable.Clear();
            LogErrorsDataTable = LogErrors.GetLogErrors(m_Begin, m_End, deviceID);
            foreach (Torvavel.Solar.DatCom.ImportExport.DataSets.LogErrorDs.LOG_ERRORRow currentRow in LogErrorsDataTable.Rows)
            {
                LogErrors.Delete(currentRow.FK_DEVICE_ID, currentRow.LOG_DATUM, currentRow.FEHLER_NUMMER, currentRow.KANAL_ID, null, null, null, currentRow.FEHLER_TYP, currentRow.FEHLER_GERAETE_TYP, currentRow.FEHLER_SUBDEVICE, currentRow.FEHLER_MSG_SENDEN, currentRow.FEHLER_MSG_SENDEDATUM, null, null, null, currentRow.FEHLER_ZUSATZINFO, currentRow.DATALOGGER_ID, currentRow.FEHLER_ART, currentRow.FEHLER_ZUSATZINFO_TYP, currentRow.LOGFILE_POSITION, null, currentRow.STRINGCONTROL_SUBNT, currentRow.FEHLER_ERRORMESSAGE_EX);
            }
        }
        /// <summary>
        /// Loads every min/max row of the channel and deletes the rows one by one. A failed query
        /// returns silently, so the run continues with nothing deleted for that channel.
        /// </summary>
        private void DeleteMinMaxDatas(int channelID)
        {
            Torvavel.Solar.DatCom.ImportExport.DataSets.LogMinMaxValuesDsTableAdapters.LOG_MIN_MAX_VALUESTableAdapter minmaxvaluesAdapter = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogMinMaxValuesDsTableAdapters.LOG_MIN_MAX_VALUESTableAdapter();
            Torvavel.Solar.DatCom.ImportExport.DataSets.LogMinMaxValuesDs.LOG_MIN_MAX_VALUESDataTable minmaxvaluesDatatable = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogMinMaxValuesDs.LOG_MIN_MAX_VALUESDataTable();
            minmaxvaluesDatatable.Clear();
            try
            {
                minmaxvaluesDatatable = minmaxvaluesAdapter.GetDataByFkChannelID(channelID);
            }
            catch (Exception e)
            {
                return;
            }

            foreach (Torvavel.Solar.DatCom.ImportExport.DataSets.LogMinMaxValuesDs.LOG_MIN_MAX_VALUESRow currentRow in minmaxvaluesDatatable.Rows)
            {
                minmaxvaluesAdapter.Delete(currentRow.ID, currentRow.FK_CHANNEL_ID, currentRow.VALUE_MIN, currentRow.VALUE_MAX);
            }
        }

        /// <summary>
        /// Deletes the channel's day rows from Begin up to End plus one day. Example: End at
        /// midnight of day D gives a bound of midnight of D+1, so rows dated on day D are within
        /// reach. A failed query returns silently. A null startDeleteDelegate during the loop
        /// disposes the adapter and table and throws, which ends the run.
        /// </summary>
        private void DeleteDayDatas(int channelID)
        {
            Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDsTableAdapters.LOG_DAY_VALUESTableAdapter logDayValuesAdapter = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDsTableAdapters.LOG_DAY_VALUESTableAdapter();
            Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDs.LOG_DAY_VALUESDataTable LogDayValuesDataTable = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDs.LOG_DAY_VALUESDataTable();
            
            LogDayValuesDataTable.Clear();
            try
            {
                LogDayValuesDataTable = logDayValuesAdapter.GetDayValues(m_Begin, m_End.AddDays(1), channelID);
            }
            catch (Exception e)
            {
                return;
            }

            foreach (Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDs.LOG_DAY_VALUESRow currentRow in LogDayValuesDataTable.Rows)
            {
                if (startDeleteDelegate == null)
                {
                    logDayValuesAdapter.Dispose();
                    LogDayValuesDataTable.Dispose();

                    throw new Exception();
                }
                logDayValuesAdapter.Delete(currentRow.LOG_DATE, currentRow.FK_CHANNEL_ID, currentRow.VALUE_SUM, currentRow.VALUE_AVG, currentRow.VALUE_MIN, currentRow.VALUE_MAX);
            }
        }

        /// <summary>
        /// Follows the same pattern as DeleteDayDatas for detail rows. Note that this query takes
        /// the channel ID first, then the two dates.
        /// </summary>
        private void DeleteDetailDatas(int channelID)
        {
            Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDsTableAdapters.LOG_DETAIL_VALUESTableAdapter logDetailValuesAdapter = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDsTableAdapters.LOG_DETAIL_VALUESTableAdapter();
            Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDs.LOG_DETAIL_VALUESDataTable LogDetailValuesDataTable = new Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDs.LOG_DETAIL_VALUESDataTable();
            
            LogDetailValuesDataTable.Clear();
            try
            {
                LogDetailValuesDataTable = logDetailValuesAdapter.GetDetailVals(channelID, m_Begin, m_End.AddDays(1));
            }
            catch (Exception e)
            {
                return;
            }
            foreach (Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDs.LOG_DETAIL_VALUESRow currentRow in LogDetailValuesDataTable.Rows)
            {
                if (startDeleteDelegate == null)
                {
                    logDetailValuesAdapter.Dispose();
                    LogDetailValuesDataTable.Dispose();

                    throw new Exception();
                }
                logDetailValuesAdapter.Delete(currentRow.LOG_DATE, currentRow.FK_CHANNEL_ID, currentRow.LOG_INTERVAL, currentRow.LOG_VALUE, currentRow.LOG_STATUS, currentRow.INSERT_TIMESTAMP, currentRow.LOG_DURATION, currentRow.LOGFILE_POSITION, currentRow.FK_PVSYSTEM_ID, currentRow.XML_CHANNEL_ID);
            }
        }

        /// <summary>
        /// Used for whole-system deletes. Both loops share one session and transaction. Setup
        /// failures are logged and rethrown, and a month row that cannot be loaded is skipped.
        /// Errors in the month loop are only printed and the year loop still runs; the year loop
        /// then commits or rolls back. The session is closed afterwards in every case.
        /// </summary>
        private void DeleteSumTables(DBChannelDescription currentChannelDescription, DateTime minDate, DateTime maxDate)
        {
            NHibernateDaoFactory nhibernateDao = null;
            ILogMonthValuesDao logMonthValuesDao = null;
            ILogYearValuesDao logYearValuesDao = null;

            try
            {
                NHibernateSessionManager.Instance.GetSession();
                nhibernateDao = new NHibernateDaoFactory();
                logMonthValuesDao = nhibernateDao.GetLogMonthValuesDao();
                logYearValuesDao = nhibernateDao.GetLogYearValuesDao();
                NHibernateSessionManager.Instance.BeginTransaction();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                throw e;
            }
            
            DateTime tempDate;
            DateTime compareDate;
            try
            {
                // Both dates are moved to the first of their month, so the loop visits each
                // calendar month the range touches. Example: a minDate in mid November and a
                // maxDate early in February of the next year give November, December, January and
                // February, four iterations.
                tempDate = new DateTime(minDate.Year, minDate.Month, 1);
                compareDate = new DateTime(maxDate.Year, maxDate.Month, 1);
                while (tempDate <= compareDate)
                {
                    DBLogMonthValues monthValues = new DBLogMonthValues();
                    DBLogMonthValuesID currentDBLogMonthValuesID = new DBLogMonthValuesID();
                    currentDBLogMonthValuesID.ChannelID = currentChannelDescription.ID;
                    currentDBLogMonthValuesID.LogDate = new DateTime(tempDate.Year, tempDate.Month, 1);
                    try
                    {
                        // A lookup that throws, including when no row exists, skips this month.
                        monthValues = logMonthValuesDao.GetById(currentDBLogMonthValuesID, false);
                    }
                    catch (Exception e)
                    {
                        tempDate = tempDate.AddMonths(1);
                        continue;
                    }
                    logMonthValuesDao.Delete(monthValues);
                    tempDate = tempDate.AddMonths(1);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }

            try
            {
                // Both dates are moved to January 1, so a minDate and maxDate in the same year
                // give a single iteration.
                tempDate = new DateTime(minDate.Year, 1, 1);
                compareDate = new DateTime(maxDate.Year, 1, 1);
                while (tempDate <= compareDate)
                {
                    DBLogYearValues yearValues = new DBLogYearValues();
                    DBLogYearValuesID currentDBLogYearValuesID = new DBLogYearValuesID();
                    currentDBLogYearValuesID.ChannelID = currentChannelDescription.ID;
                    currentDBLogYearValuesID.LogDate = new DateTime(tempDate.Year, 1, 1);
                    try
                    {
                        yearValues = logYearValuesDao.GetById(currentDBLogYearValuesID, false);
                    }
                    catch (Exception e)
                    {
                        tempDate = tempDate.AddYears(1);
                        continue;
                    }

                    logYearValuesDao.Delete(yearValues);

                    tempDate = tempDate.AddYears(1);
                }
                // The commit also covers the month deletes above, since they ran in the same
                // transaction.
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception e)
            {
                // A rollback here also undoes month deletes made earlier in this transaction. The
                // exception is not rethrown, so the run continues.
                NHibernateSessionManager.Instance.RollbackTransaction();
            }
            finally
            {
                NHibernateSessionManager.Instance.CloseSession();
            }
        }

        /// <summary>
        /// Used for partial deletes. Rebuilds month rows from the remaining day values, then year
        /// rows from the month values, inside one transaction, so the month results must be written
        /// first. Missing rows are inserted and existing ones updated.
        /// </summary>
        private void UpdateSumTables(DBChannelDescription currentChannelDescription, DateTime minDate, DateTime maxDate)
        {
            NHibernateSessionManager.Instance.GetSession();
            NHibernateDaoFactory nhibernateDao;

            ILogDayValuesDao logDayValuesDao;
            ILogMonthValuesDao logMonthValuesDao;
            ILogYearValuesDao logYearValuesDao;

            try
            {
                NHibernateSessionManager.Instance.GetSession();
                nhibernateDao = new NHibernateDaoFactory();
                logDayValuesDao = nhibernateDao.GetLogDayValuesDao();
                logMonthValuesDao = nhibernateDao.GetLogMonthValuesDao();
                logYearValuesDao = nhibernateDao.GetLogYearValuesDao();

                NHibernateSessionManager.Instance.BeginTransaction();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                throw e;
            }

            DateTime tempDate;
            DateTime compareDate;

            int device = currentChannelDescription.Device.ID;
            int channel = currentChannelDescription.ID;

            if (log.IsInfoEnabled) log.Info(String.Format("++++++ Aggregattabellen aktualisieren Start DeviceID:{0} ChannelID{1} ++++++", device, channel));
            try
            {
                // Uses the same month walk as DeleteSumTables: one iteration per calendar month,
                // from minDate's month to maxDate's month inclusive.
                tempDate = new DateTime(minDate.Year, minDate.Month, 1);
                compareDate = new DateTime(maxDate.Year, maxDate.Month, 1);
                while (tempDate <= compareDate)
                {
                    if (log.IsInfoEnabled) log.Info(String.Format("--- Monat {0} updaten ({1}) ---", tempDate.Month, tempDate.Year));
                    // The report is computed from day rows, which DeleteDayDatas has already
                    // deleted for this channel within the range.
                    MonthValuesReport currentMonthValues = logDayValuesDao.QueryMonthReport(channel, tempDate);
                    DBLogMonthValuesID currentDBLogMonthValuesID = new DBLogMonthValuesID();
                    currentDBLogMonthValuesID.ChannelID = channel;
                    currentDBLogMonthValuesID.LogDate = new DateTime(tempDate.Year, tempDate.Month, 1);
                    // The ID is set on the new object before the lookup, so that if the row is
                    // missing the insert path saves it under the right key.
                    DBLogMonthValues monthValues = new DBLogMonthValues();
                    monthValues.ID = currentDBLogMonthValuesID;
                    try
                    {
                        // GetById throws NotFoundException when no row exists, which leads to the
                        // insert branch. Any other exception leaves the month loop and is only
                        // logged, after which the year loop still runs.
                        monthValues = logMonthValuesDao.GetById(currentDBLogMonthValuesID, false);
                        // Each statistic is rounded to four decimals; for example, 12.345678 is
                        // stored as 12.3457.
                        monthValues.SumValue = Math.Round(currentMonthValues.Sum, 4);
                        monthValues.MinValue = Math.Round(currentMonthValues.Min, 4);
                        monthValues.MaxValue = Math.Round(currentMonthValues.Max, 4);
                        monthValues.AvgValue = Math.Round(currentMonthValues.Avg, 4);


                        if (log.IsInfoEnabled) log.Info(String.Format("UPDATE Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", tempDate.Month, currentMonthValues.Sum, currentMonthValues.Min, currentMonthValues.Max, currentMonthValues.Avg));
                        logMonthValuesDao.Update(monthValues);

                    }
                    catch (NotFoundException nfe)
                    {
                        monthValues.SumValue = Math.Round(currentMonthValues.Sum, 4);
                        monthValues.MinValue = Math.Round(currentMonthValues.Min, 4);
                        monthValues.MaxValue = Math.Round(currentMonthValues.Max, 4);
                        monthValues.AvgValue = Math.Round(currentMonthValues.Avg, 4);

                        if (log.IsInfoEnabled) log.Info(String.Format("INSERT Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", tempDate.Month, currentMonthValues.Sum, currentMonthValues.Min, currentMonthValues.Max, currentMonthValues.Avg));
                        logMonthValuesDao.Save(monthValues);

                    }                        

                    tempDate = tempDate.AddMonths(1);
                }
            }
            catch (Exception e)
            {
                log.Error(String.Format("Fehler Monatswerte: {0}", e.Message));
            }

            try
            {
                tempDate = new DateTime(minDate.Year, 1, 1);
                compareDate = new DateTime(maxDate.Year, 1, 1);
                while (tempDate <= compareDate)
                {
                    if (log.IsInfoEnabled) log.Info(String.Format("--- Jahr {0} updaten ---", tempDate.Year));
                    // The stop signal is checked once per year. A null delegate throws into the
                    // catch below, which rolls back the whole transaction, month changes included.
                    if (startDeleteDelegate == null)
                    {
                        throw new Exception();
                    }
                    // Year statistics come from month rows, which is why the month loop above runs
                    // first.
                    YearValuesReport currentYearValues = logMonthValuesDao.QueryYearReport(channel, tempDate);
                    DBLogYearValuesID currentDBLogYearValuesID = new DBLogYearValuesID();
                    currentDBLogYearValuesID.ChannelID = channel;
                    currentDBLogYearValuesID.LogDate = new DateTime(tempDate.Year, 1, 1);
                    DBLogYearValues yearValues = new DBLogYearValues();
                    yearValues.ID = currentDBLogYearValuesID;
                    try
                    {
                        yearValues = logYearValuesDao.GetById(currentDBLogYearValuesID, false);
                        yearValues.SumValue = Math.Round(currentYearValues.Sum, 4);
                        yearValues.MinValue = Math.Round(currentYearValues.Min, 4);
                        yearValues.MaxValue = Math.Round(currentYearValues.Max, 4);
                        yearValues.AvgValue = Math.Round(currentYearValues.Avg, 4);

                        if (log.IsInfoEnabled) log.Info(String.Format("UPDATE Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", tempDate.Year, currentYearValues.Sum, currentYearValues.Min, currentYearValues.Max, currentYearValues.Avg));
                        logYearValuesDao.Update(yearValues);
                    }
                    catch (NotFoundException nfe)
                    {
                        yearValues.SumValue = Math.Round(currentYearValues.Sum, 4);
                        yearValues.MinValue = Math.Round(currentYearValues.Min, 4);
                        yearValues.MaxValue = Math.Round(currentYearValues.Max, 4);
                        yearValues.AvgValue = Math.Round(currentYearValues.Avg, 4);

                        if (log.IsInfoEnabled) log.Info(String.Format("INSERT Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", tempDate.Year, currentYearValues.Sum, currentYearValues.Min, currentYearValues.Max, currentYearValues.Avg));
                        logYearValuesDao.Save(yearValues);
                    }
                    tempDate = tempDate.AddYears(1);
                }
                // Commits the month and year changes together.
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER beim Speichern der Jahrestabelle: {0}", e.Message));
                NHibernateSessionManager.Instance.RollbackTransaction();
                // The exception is rethrown after the rollback, which ends StartDelete so that
                // Callback reports failure. The finally block still closes the session.
                throw e;
            }
            finally
            {
                NHibernateSessionManager.Instance.CloseSession();
            }

            if (log.IsInfoEnabled) log.Info(String.Format("++++++ Aggregattabellen aktualisieren Ende ++++++\r\n"));
        }
    }
}
