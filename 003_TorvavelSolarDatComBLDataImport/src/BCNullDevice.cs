/*
 * Handles log entries for a device that has no dedicated converter. It writes no measurement
 * channels and only forwards error records. Both entry points first skip the device entirely if
 * m_Datavalues already holds it. They then apply the same filter chain to each entry: new data or
 * ReadOldLogs, then a matching NodeType, then field 4 decides between error and skip.
 * CalculateValues reads the SortedList in _message and signals EventThreadEnde when done.
 * CalculateValuesDS reads the typed rows in m_MessageDS, copies each into a LogEntry first, and
 * raises no event.
 */
using System;
using System.Collections;

using log4net;

using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Utils;
using System.Configuration;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Uses the inherited state from BCBaseChannel (m_Device, m_Datavalues, log and the insert
    /// helpers). Implementing IBCChannelList lets callers drive it like any other device converter.
    /// </summary>
    class BCNullDevice : BCBaseChannel, IBCChannelList
    {
        #region Event Members
        /// <summary>
        /// Raised from the finally block of CalculateValues, so it fires after success and after an
        /// exception alike.
        /// </summary>
        public event ThreadHandler EventThreadEnde;
        /// <summary>
        /// Stays null until a run of CalculateValues gets past its logging. A run that throws
        /// earlier passes whatever an earlier run left here, which is null on the first run.
        /// </summary>
        private EventArguments eventArguments = null;
        #endregion

        public BCNullDevice()
        {
        }

        /// <summary>
        /// _message is a SortedList with DateTime keys and LogEntry values, so entries are visited
        /// in ascending key order.
        /// </summary>
        public void CalculateValues()
        {
            // The four counters only feed the debug summary line that is logged after the loop.
            int totalCount  = 0;
            int valuesCount = 0;
            int errorsCount = 0;
            int skipCount   = 0;

            #region Log-Info Start
            // Logged on every call, before the duplicate check, so the warning appears even when
            // the device is then skipped.
            if (log.IsWarnEnabled)
            {
                log.Warn(String.Format("++++++ Unbekannte Device! {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            }
            if (log.IsInfoEnabled)
            {
                log.Info(String.Format("++++++ START Convert {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            }
            #endregion

            // If m_Datavalues already contains this device ID, nothing is processed and
            // EventThreadEnde is not raised.
            if (this.m_Datavalues.Device.FindByDeviceID(this.m_Device.ID) == null)
            {
                try
                {

                    foreach (DictionaryEntry entry in _message)
                    {

                        // Because of short-circuiting, ReadOldLogs is parsed only for entries that
                        // IsNewData rejects. Boolean.Parse throws if that setting is missing or
                        // not true/false, which aborts the run through the catch below.
                        if (IsNewData((DateTime)entry.Key) || Boolean.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                        {
                            // Counted before the NodeType check, so Total also includes entries of
                            // other node types that neither the error count nor the skip count
                            // covers.
                            totalCount++;
                            LogEntry logEntry = (LogEntry)entry.Value;


                            if (logEntry.NodeType.Equals(m_Device.NodeType))
                            {
                                #region Log-Info Processing-Info
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));
                                }

                                #endregion

                                // Field 4 of Values classifies the record. Only records that
                                // ChannelUtility.IsError accepts are stored, through the base
                                // error helper.
                                if (ChannelUtility.IsError(logEntry.Values[4]))
                                {
                                    //Fehler => verschiedene behandeln
                                    InsertErrorChannelsCollection(this.m_Device, logEntry);

                                    #region Log-Info Fehlerdatensatz
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("Fehlerdatensatz\r\n"));
                                    }
                                    #endregion
                                    errorsCount++;

                                }
                                else
                                {
                                    // Every non-error record of this node type lands here,
                                    // measurement data included, because this device has no
                                    // channel mapping.
                                    log.Warn(String.Format("Keine verwertbaren Daten\r\n"));
                                    skipCount++;

                                }
                            }
                        }

                    }


                    #region Log-Info Werte
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(String.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalCount, valuesCount, errorsCount, skipCount));
                    }
                    #endregion

                    #region Log-Info Ende
                    if (log.IsInfoEnabled)
                    {
                        log.Info(String.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                    }
                    #endregion

                    // Built only after the loop and the closing logs, so a successful run hands
                    // listeners arguments that wrap the filled m_Datavalues.
                    eventArguments = new EventArguments(this.m_Datavalues);

                }
                catch (Exception e)
                {
                    // Only the message text is logged. The bare throw keeps the original stack
                    // trace, and the finally block still raises the event.
                    log.Error(e.Message);
                    throw;
                }
                finally
                {
                    EventThreadEnde(this, eventArguments);
                }
            }

        }


        /// <summary>
        /// Applies the same filtering as CalculateValues but reads m_MessageDS. Each row there must
        /// be a LogFileDataset.LogEntryRow, or the cast throws.
        /// </summary>
        public void CalculateValuesDS()
        {
            int totalCount  = 0;
            int valuesCount = 0;
            int errorsCount = 0;
            int skipCount   = 0;

            #region Log-Info Start
            if (log.IsWarnEnabled)
            {
                log.Warn(String.Format("++++++ Unbekannte Device! {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            }
            if (log.IsInfoEnabled)
            {
                log.Info(String.Format("++++++ START Convert {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            }
            #endregion
            if (this.m_Datavalues.Device.FindByDeviceID(this.m_Device.ID) == null)
            {
                try
                {
                    foreach (System.Data.DataRow row in this.m_MessageDS)
                    {
                        LogFileDataset.LogEntryRow logRow = (LogFileDataset.LogEntryRow)row;

                        // The newness test uses the row's Date column, while LogEntry.LogDate is
                        // copied from the LogDate column.
                        if (IsNewData(logRow.Date) || Boolean.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                        {
                            totalCount++;

                            #region Log Convert-Eintrag
                            // Copies the row into a LogEntry so the shared helpers can take it.
                            // Row is left empty because no raw text line exists on this path.
                            LogEntry logEntry = new LogEntry();
                            logEntry.DeviceType = logRow.DeviceType;
                            logEntry.NodeType = logRow.NodeType;
                            logEntry.FilePosition = logRow.FilePosition;
                            logEntry.Values = logRow.Values;
                            logEntry.LogDate = logRow.LogDate;
                            logEntry.Row = "";
                            #endregion


                            if (logEntry.NodeType.Equals(m_Device.NodeType))
                            {
                                #region Log-Info Processing-Info
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));
                                }
                                #endregion

                                 if (ChannelUtility.IsError(logEntry.Values[4]))
                                {
                                    //Fehler => verschiedene behandeln
                                    InsertErrorChannelsCollection(this.m_Device, logEntry);

                                    #region Log-Info Fehlerdatensatz
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("Fehlerdatensatz\r\n"));
                                    }
                                    #endregion
                                    errorsCount++;

                                }
                                else
                                {
                                    log.Warn(String.Format("Keine verwertbaren Daten\r\n"));
                                    skipCount++;

                                }
                            }
                        }

                    }


                    #region Log-Info Werte
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(String.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalCount, valuesCount, errorsCount, skipCount));
                    }
                    #endregion

                    #region Log-Info Ende
                    if (log.IsInfoEnabled)
                    {
                        log.Info(String.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                    }
                    #endregion

                }
                catch (Exception e)
                {
                    // This method has no finally block, so it raises no event on success or on
                    // failure.
                    log.Error(e.Message);
                    throw;
                }
            }

        }

    }



}
