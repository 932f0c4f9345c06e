/*
 * Converts log entries of a central inverter into measurement channels and daily aggregates. Each
 * entry must be new (or allowed by ReadOldLogs) and carry the device's NodeType; field 4 then
 * selects data, error or ignore. Data records are decoded by WR_Rohdaten_Zentral and written
 * through one Kanal_ method per channel, with Kanal_EnergieCollection feeding the daily energy
 * sum. After the loop, every entry in m_DeviceEnergy is expanded into daily energy, yield and CO2
 * channels. CalculateValues works on the SortedList _message and raises EventThreadEnde;
 * CalculateValuesDS works on the m_MessageDS rows and raises no event.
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
    /// Each Kanal_ detail method looks up its channel definition, converts the raw value by the
    /// unit factor, and passes the result to a base insert helper.
    /// </summary>
    public class BCWRZentral : BCBaseChannel, IBCChannelList
    {
        #region Event Members
        /// <summary>
        /// Raised only from CalculateValues, inside its finally block.
        /// </summary>
        public event ThreadHandler EventThreadEnde;
        /// <summary>
        /// CalculateValues assigns this before its loop, so handlers never receive null from that
        /// method.
        /// </summary>
        private EventArguments eventArguments = null;
        #endregion

        public BCWRZentral()
        {
            // Selects the channel-configuration section for this converter. The Kanal_ methods
            // also pass a section name explicitly to GetXMLChannel.
            m_XmlChannelCongigurationFactory.XmlDeviceTyp = "ZentralWechselrichter";
        }

        /// <summary>
        /// Neither entry point checks whether the device is already in m_Datavalues, so a second
        /// call processes the same entries again.
        /// </summary>
        public void CalculateValuesDS()
            {
                // Only the debug summary line reads these counters.
                int totalCount   = 0;
                int valuesCount  = 0;
                int errorsCount  = 0;
                int skipCount    = 0;

                #region Log-Info Start
                if (log.IsInfoEnabled)
                {
                    log.Info(String.Format("++++++ START Convert {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                }
                #endregion


                try
                {
                    // Each row must be a LogFileDataset.LogEntryRow. Any other DataRow type throws
                    // InvalidCastException, which the catch logs and rethrows.
                    foreach (System.Data.DataRow row in this.m_MessageDS)
                    {
                        LogFileDataset.LogEntryRow logRow = (LogFileDataset.LogEntryRow)row;

                        // ReadOldLogs is parsed only when IsNewData returns false. A missing or
                        // non-boolean setting then throws and ends the whole run.
                        if (IsNewData(logRow.Date) || Boolean.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                        {
                            totalCount++;

                            #region Log Convert-Eintrag
                            // Rebuilds a LogEntry from the typed row so that both entry points can
                            // share the Kanal_ methods. Row stays empty because there is no source
                            // text.
                            LogEntry logEntry = new LogEntry();
                            logEntry.DeviceType = logRow.DeviceType;
                            logEntry.NodeType = logRow.NodeType;
                            logEntry.FilePosition = logRow.FilePosition;
                            logEntry.Values = logRow.Values;
                            logEntry.LogDate = logRow.LogDate;
                            logEntry.Row = "";
                            #endregion


                            // Entries of other node types are counted in totalCount but otherwise
                            // ignored.
                            if (logEntry.NodeType.Equals(m_Device.NodeType))
                            {
                                #region Log-Info Processing-Info
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));
                                }
                                #endregion

                                // Field 4 decides the record kind. Data is tested before error, so
                                // a value accepted by both checks is handled as data.
                                if (ChannelUtility.IsDaten(logEntry.Values[4]))
                                {
                                    #region Log-Info Daten-Start
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("START Daten"));
                                    }
                                    #endregion

                                    // Decoding is lazy: each property reads its fields from
                                    // logEntry.Values only when it is accessed.
                                    WR_Rohdaten_Zentral datenRohdaten = new WR_Rohdaten_Zentral(logEntry);

                                    // EnergieCollection runs first and is the only step that adds
                                    // to the daily energy sum; each of the others writes one
                                    // detail value. An exception in any step skips the remaining
                                    // channels and aborts the whole run.
                                    Kanal_EnergieCollection(logEntry, datenRohdaten);
                                    Kanal_Leistung(logEntry, datenRohdaten);
                                    Kanal_ACSpannungMean(logEntry, datenRohdaten);
                                    Kanal_ACSpannungL1(logEntry, datenRohdaten);
                                    Kanal_ACSpannungL2(logEntry, datenRohdaten);
                                    Kanal_ACSpannungL3(logEntry, datenRohdaten);
                                    Kanal_DCSpannung(logEntry, datenRohdaten);
                                    Kanal_TemperaturSchrank(logEntry, datenRohdaten);

                                    #region Log-Info Daten-Ende
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("ENDE Daten\r\n"));
                                    }
                                    #endregion
                                }
                                else if (ChannelUtility.IsError(logEntry.Values[4]))
                                {
                                    //Fehler => verschiedene behandeln
                                    InsertErrorChannelsCollection(this.m_Device, logEntry);

                                    #region Log-Info Fehlerdatensatz
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("Fehlerdatensatz\r\n"));
                                    }
                                    #endregion
                                }
                                else
                                {
                                    log.Warn(String.Format("Keine verwertbaren Daten\r\n"));

                                }
                            }
                        }

                    }

                    //letzten Tag summieren und aggregation verteilen
                    foreach (DictionaryEntry entryEnergy in m_DeviceEnergy)
                    {
                        // Each m_DeviceEnergy entry maps a device ID (the key, cast to int) to a
                        // ChannelDayCollection. The three sums run per entry in this order.
                        Kanal_SumEnergie(entryEnergy);
                        Kanal_SumErtrag(entryEnergy);
                        Kanal_SumCO2(entryEnergy);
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
                    // Only the message text is logged before the exception goes back to the
                    // caller.
                    log.Error(e.Message);
                    throw e;
                }

            }

        /// <summary>
        /// Uses the same algorithm as CalculateValuesDS, applied to _message: DateTime keys and
        /// LogEntry values, visited in key order. In addition, this method signals EventThreadEnde.
        /// </summary>
        public void CalculateValues()
        {
            int totalCount   = 0;
            int valuesCount  = 0;
            int errorsCount  = 0;
            int skipCount    = 0;

            #region Log-Info Start
            if (log.IsInfoEnabled)
            {
                log.Info(String.Format("++++++ START Convert {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            }
            #endregion

            // Created before the try, so the finally block hands handlers a non-null argument even
            // if the loop throws.
            eventArguments = new EventArguments(this.m_Datavalues);

            try
            {
                foreach (DictionaryEntry entry in _message)
                {
                    // The newness test uses the SortedList key, not LogEntry.LogDate.
                    if (IsNewData((DateTime)entry.Key) || Boolean.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    {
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

                            if (ChannelUtility.IsDaten(logEntry.Values[4]))
                            {
                                #region Log-Info Daten-Start
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("START Daten"));
                                }
                                #endregion

                                WR_Rohdaten_Zentral datenRohdaten = new WR_Rohdaten_Zentral(logEntry);

                                Kanal_EnergieCollection(logEntry, datenRohdaten);
                                Kanal_Leistung(logEntry, datenRohdaten);
                                Kanal_ACSpannungMean(logEntry, datenRohdaten);
                                Kanal_ACSpannungL1(logEntry, datenRohdaten);
                                Kanal_ACSpannungL2(logEntry, datenRohdaten);
                                Kanal_ACSpannungL3(logEntry, datenRohdaten);
                                Kanal_DCSpannung(logEntry, datenRohdaten);
                                Kanal_TemperaturSchrank(logEntry, datenRohdaten);

                                #region Log-Info Daten-Ende
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("ENDE Daten\r\n"));
                                }
                                #endregion
                            }
                            else if (ChannelUtility.IsError(logEntry.Values[4]))
                            {
                                //Fehler => verschiedene behandeln
                                InsertErrorChannelsCollection(this.m_Device, logEntry);

                                #region Log-Info Fehlerdatensatz
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("Fehlerdatensatz\r\n"));
                                }
                                #endregion
                            }
                            else
                            {
                                log.Warn(String.Format("Keine verwertbaren Daten\r\n"));

                            }
                        }
                    }

                }

                //letzten Tag summieren und aggregation verteilen
                foreach (DictionaryEntry entryEnergy in m_DeviceEnergy)
                {
                    Kanal_SumEnergie(entryEnergy);
                    Kanal_SumErtrag(entryEnergy);
                    Kanal_SumCO2(entryEnergy);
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

                // Rebuilt after a successful run; the new instance wraps the same m_Datavalues
                // object as the first one.
                eventArguments = new EventArguments(this.m_Datavalues);
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                throw e;
            }
            finally
            {

                // Runs after success and after a rethrown exception alike, so listeners learn that
                // processing has ended either way.
                this.EventThreadEnde(this, eventArguments);
            }


        }

        /// <summary>
        /// The detail-channel writers here and below share one pattern. Each takes its channel
        /// number from ChannelFactory.TechnicalChannel, loads its kanal definition, and builds a
        /// DataUnit from the unit ID and factor. It then multiplies the raw long by
        /// ConversionFactor and inserts the result with the log duration truncated to int. For
        /// example, a raw 6500 with ConversionFactor 0.1 is stored as 650.
        /// </summary>
        private void Kanal_DCSpannung(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {

                int kanalnr = (int)ChannelFactory.TechnicalChannel.DCSpannung;
                kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);
                double val = Rohdaten.DCSpannung * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID,
                                               kanaldata.kanalID,
                                               logEntry.LogDate,
                                               logEntry,
                                               kanaldata,
                                               val,
                                               dataUnit.unitID,
                                               (int)Rohdaten.Logdauer);

            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER DCSpannung: {0}", e.Message));
                // Logs with a channel-specific prefix and then rethrows, so the caller's loop
                // stops as well.
                throw;
            }
        }

        /// <summary>
        /// Computes power as energy divided by log duration, then scales it by the unit factor.
        /// </summary>
        private void Kanal_Leistung(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {

                int kanalnr = (int)ChannelFactory.TechnicalChannel.Leistung;
                kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);

                // A zero duration skips this channel without inserting anything. The lookups above
                // still run first, so a missing channel definition throws even in that case.
                if (Rohdaten.Logdauer == 0)
                {
                    return;
                }

                // Both operands are long, so Energie is cast to double before the division:
                // 1000 / 300 gives 3.33.
                double val1 = (double)Rohdaten.Energie / Rohdaten.Logdauer;

                // For example, Energie 600 and Logdauer 300 give 2.0; with ConversionFactor 1000
                // the stored value is 2000.
                double val = val1 * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID,
                                               kanaldata.kanalID,
                                               logEntry.LogDate,
                                               logEntry,
                                               kanaldata,
                                               val,
                                               dataUnit.unitID,
                                               (int)Rohdaten.Logdauer);

            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER Leistung: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes the mean AC voltage from fields 13 and 14, scaled like the other detail channels.
        /// </summary>
        private void Kanal_ACSpannungMean(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {

                int kanalnr = (int)ChannelFactory.TechnicalChannel.ACSpannungMean;
                kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);

                double val = Rohdaten.ACSpannungMean * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID,
                                               kanaldata.kanalID,
                                               logEntry.LogDate,
                                               logEntry,
                                               kanaldata,
                                               val,
                                               dataUnit.unitID,
                                               (int)Rohdaten.Logdauer);

            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER ACSpannungMean: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes the phase L1 AC voltage from fields 15 and 16, scaled like the other detail
        /// channels.
        /// </summary>
        private void Kanal_ACSpannungL1(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {

                int kanalnr = (int)ChannelFactory.TechnicalChannel.ACSpannungL1;
                kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);

                double val = Rohdaten.ACSpannungL1 * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID,
                                               kanaldata.kanalID,
                                               logEntry.LogDate,
                                               logEntry,
                                               kanaldata,
                                               val,
                                               dataUnit.unitID,
                                               (int)Rohdaten.Logdauer);

            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER ACSpannung 1: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes the phase L2 AC voltage from fields 17 and 18, scaled like the other detail
        /// channels.
        /// </summary>
        private void Kanal_ACSpannungL2(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {

                int kanalnr = (int)ChannelFactory.TechnicalChannel.ACSpannungL2;
                kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);

                double val = Rohdaten.ACSpannungL2 * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID,
                                               kanaldata.kanalID,
                                               logEntry.LogDate,
                                               logEntry,
                                               kanaldata,
                                               val,
                                               dataUnit.unitID,
                                               (int)Rohdaten.Logdauer);

            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER ACSpannung2: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes the phase L3 AC voltage from fields 19 and 20, scaled like the other detail
        /// channels.
        /// </summary>
        private void Kanal_ACSpannungL3(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {

                int kanalnr = (int)ChannelFactory.TechnicalChannel.ACSpannungL3;
                kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);

                double val = Rohdaten.ACSpannungL3 * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID,
                                               kanaldata.kanalID,
                                               logEntry.LogDate,
                                               logEntry,
                                               kanaldata,
                                               val,
                                               dataUnit.unitID,
                                               (int)Rohdaten.Logdauer);

            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER ACSpannung3: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// TemperaturSchrank comes from the single field 32. Scaling and insertion match the other
        /// detail channels.
        /// </summary>
        private void Kanal_TemperaturSchrank(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {

                int kanalnr = (int)ChannelFactory.TechnicalChannel.TemperaturSchrank;
                kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);

                double val = Rohdaten.TemperaturSchrank * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID,
                                               kanaldata.kanalID,
                                               logEntry.LogDate,
                                               logEntry,
                                               kanaldata,
                                               val,
                                               dataUnit.unitID,
                                               (int)Rohdaten.Logdauer);


            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER TemperaturSchrank: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes one value per day found in the device's ChannelDayCollection, passing factor 1
        /// and no unit argument, unlike SumErtrag and SumCO2. Day keys are turned back into
        /// DateTime by parsing their string form, which throws on a key that is not a parseable
        /// date.
        /// </summary>
        private void Kanal_SumEnergie(DictionaryEntry entry)
        {
            try
            {
                int kanalnr = (int)ChannelFactory.TechnicalChannel.SumEnergie;

                ChannelDayCollection day = (ChannelDayCollection)entry.Value;
                foreach (DictionaryEntry dayEntry in day.Days)
                {
                    AggregateContainer agg = (AggregateContainer)dayEntry.Value;

                    InsertDayChannelsCollection((int)entry.Key, kanalnr, DateTime.Parse(dayEntry.Key.ToString()), agg, 1);
                }
            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER SumEnergie: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Passes each day aggregate to InsertDayChannelsCollection with a factor built from the PV
        /// system's YieldFactor divided by 1000, times the unit's ConversionFactor.
        /// </summary>
        private void Kanal_SumErtrag(DictionaryEntry entry)
        {
            // These lookups run outside the try, so a missing channel definition or PV system
            // propagates without the FEHLER SumErtrag log line.
            int kanalnr = (int)ChannelFactory.TechnicalChannel.SumErtrag;
            kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
            DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);
            double yeldFactor = (m_Device.PVSystem.YieldFactor / 1000) * dataUnit.ConversionFactor;
            if (log.IsDebugEnabled)
            {
                log.Debug(String.Format("Faktor Ertrag: ({0} / 1000) * {1} = {2} ", m_Device.PVSystem.YieldFactor, dataUnit.ConversionFactor, yeldFactor));
            }

            ChannelDayCollection day = (ChannelDayCollection)entry.Value;
            try
            {
                
                foreach (DictionaryEntry dayEntry in day.Days)
                {
                    AggregateContainer agg = (AggregateContainer)dayEntry.Value;

                    InsertDayChannelsCollection((int)entry.Key, kanalnr, DateTime.Parse(dayEntry.Key.ToString()), agg, yeldFactor, dataUnit.unitID);
                }
            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER SumErtrag: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Uses a fixed factor of 0.53 per 1000 (0.00053) times the unit's ConversionFactor. With
        /// ConversionFactor 1000, the factor passed on is 0.53.
        /// </summary>
        private void Kanal_SumCO2(DictionaryEntry entry)
        {
            int kanalnr = (int)ChannelFactory.TechnicalChannel.SumCO2;
            kanal kanaldata = GetXMLChannel("ZentralWechselrichter", kanalnr);
            DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);
            ChannelDayCollection day = (ChannelDayCollection)entry.Value;
            double faktor = 0.00053 * dataUnit.ConversionFactor;
            if (log.IsDebugEnabled)
            {
                log.Debug(String.Format("Faktor CO2: ({0} / 1000) * {1} = {2} ", 0.53, dataUnit.ConversionFactor, faktor));
            }
            try
            {

                foreach (DictionaryEntry dayEntry in day.Days)
                {
                    AggregateContainer agg = (AggregateContainer)dayEntry.Value;
                    InsertDayChannelsCollection((int)entry.Key, kanalnr, DateTime.Parse(dayEntry.Key.ToString()), agg, faktor, dataUnit.unitID);
                }
            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER CO2: {0}", e.Message));
                throw;
            }
        }

        /// <summary>
        /// Feeds the daily energy total instead of a detail channel: the raw Energie is scaled and
        /// handed to SetSumEnergy under the entry's LogDate.
        /// </summary>
        private void Kanal_EnergieCollection(LogEntry logEntry, WR_Rohdaten_Zentral Rohdaten)
        {
            try
            {
                int kanalnr = (int)ChannelFactory.TechnicalChannel.EnergieCollection;
                // Reads the channel definition from the Wechselrichter section, whereas every
                // other channel in this class uses ZentralWechselrichter.
                kanal kanaldata = GetXMLChannel("Wechselrichter", kanalnr);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(kanaldata.einheitID, kanaldata.einheitfaktor);
                double val = Rohdaten.Energie * dataUnit.ConversionFactor;

                string status = GetGFD_ValidyDescriptor(logEntry, kanaldata);
                // Only entries whose validity descriptor is GFD_Valid add to the sum; other
                // statuses appear only in the debug log.
                if (status.Equals("GFD_Valid"))
                {
                    this.SetSumEnergy(logEntry.LogDate, val, dataUnit.unitID);
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Insert in DAY Collection DeviceID {0} Kanal {1} <{2}>:{3} Unit{4} - Status: {5}",
                        m_Device.ID, kanalnr, logEntry.LogDate, val, dataUnit.unitID, status));
                }


            }
            catch (Exception e)
            {
                log.Error(String.Format("FEHLER EnergieCollection: {0}", e.Message));
                throw;
            }
        }
    }
}
