/*
 * Converts one inverter device's log entries into channel values. Each entry is used if it is
 * newer than the last import, or always when the ReadOldLogs setting is true, and only if its node
 * type matches the device. Data rows are decoded by WR_Rohdaten into energy, AC voltage, DC
 * voltage and power values, error rows go to the error channels, and all other rows are counted as
 * skipped. After the loop, the day collections in m_DeviceEnergy are written as daily sums for
 * energy, yield and CO2 savings. CalculateValues reads the _message hashtable and raises
 * EventThreadEnde; CalculateValuesDS reads the m_MessageDS dataset and raises no event.
 */
using System;
using System.Collections;
using System.Configuration;
using FC = Torvavel.Solar.DatCom.Converter;
using FT = Torvavel.Solar.DatCom.Utils;
using C = Torvavel.Solar.DatCom.Converter.Common;
using DB = Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.BLDataImport
{

    public class BCWRStandard : BCBaseChannel, IBCChannelList
    {
        /// <summary>
        /// Raised in the finally block of CalculateValues, so subscribers are notified even when
        /// conversion throws. CalculateValuesDS never raises it.
        /// </summary>
        public event ThreadHandler EventThreadEnde;     //Eventhandler generieren

        public BCWRStandard()
        {
            // Selects the inverter section of the XML channel configuration for this channel
            // factory.
            m_XmlChannelCongigurationFactory.XmlDeviceTyp = "Wechselrichter";
        }

        /// <summary>
        /// Berechne Werte
        /// </summary>
        public void CalculateValues()
        {
            // These counters only feed the debug summary line; they do not affect what is written.
            int total = 0;
            int valuesCount = 0;
            int skipCount = 0;
            int errorCount = 0;

            if (log.IsInfoEnabled)
            {
                log.Info (string.Format("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++"
                            , this.m_Device.DeviceGroup, this.m_Device.ID, this.m_Device.NodeType, this.m_Device.DeviceType));
            }

            // Built before the try so the finally block always has an argument, even if the loop
            // throws before the rebuild after the sums.
            EventArguments arg = new EventArguments(m_Datavalues);
            try 
            {
                foreach (DictionaryEntry entry in _message)
                {
                    // Keys must be DateTime values or the cast throws. The setting is parsed on
                    // every entry, and a missing or non-boolean value makes bool.Parse throw,
                    // which aborts the whole run through the catch below.
                    if (IsNewData((DateTime)entry.Key) || bool.Parse(ConfigurationManager.AppSettings ["ReadOldLogs"]))
                    {
                        total++;
                        FC.LogEntry logEntry = (FC.LogEntry)entry.Value;

                        // Entries for other node types leave the loop here, so they count towards
                        // total but not towards values, errors or skips.
                        if (!logEntry.NodeType.Equals(this.m_Device.NodeType))
                        {
                            continue;
                        }

                        if (log.IsDebugEnabled)
                            log.Debug(string.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));

                        // Field 4 of the entry's values decides the record kind: data, error, or
                        // neither.
                        if (ChannelUtility.IsDaten(logEntry.Values[4]))
                        {
                            if (log.IsDebugEnabled) log.Debug(string.Format("START Daten"));

                            WR_Rohdaten Rohdaten = new WR_Rohdaten(logEntry);

                            // Energy collection runs first and feeds the daily sums written after
                            // the loop. The three detail channels after it are written
                            // independently of one another.
                            Kanal_EnergieCollection(logEntry, Rohdaten);
                            Kanal_ACSpannung(logEntry, Rohdaten);
                            Kanal_DCSpannung(logEntry, Rohdaten);
                            Kanal_Leistung(logEntry, Rohdaten);

                            valuesCount++;

                            if (log.IsDebugEnabled) log.Debug(string.Format("ENDE Daten\r\n"));

                        }
                        else if (ChannelUtility.IsError(logEntry.Values[4]))
                        {
                            this.InsertErrorChannelsCollection(m_Device, logEntry);

                            if (log.IsDebugEnabled) log.Debug(string.Format("Fehlerdatensatz\r\n"));

                            errorCount++;

                        }
                        else
                        {
                            log.Warn(string.Format("Keine verwertbaren Daten\r\n"));
                            skipCount++;
                        }
                    }
                }

                // Sums are written only after every entry has been processed, so each day's
                // container holds that day's complete total before it is stored.
                foreach (DictionaryEntry entry in m_DeviceEnergy)
                {
                    Kanal_SumEnergie(entry);
                    Kanal_SumErtrag(entry);
                    Kanal_SumCO2(entry);
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", total, valuesCount, errorCount, skipCount));

                }

                if (log.IsInfoEnabled)
                {
                    log.Info(string.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n"
                                , this.m_Device.DeviceGroup, this.m_Device.NodeType, this.m_Device.DeviceType));
                }

                // Rebuilt from m_Datavalues after the sums have been added, so the event carries
                // the finished values.
                arg = new EventArguments(m_Datavalues);

            }
            catch (Exception ex)
            {
                // Only the message is logged; the bare throw keeps the original stack trace for
                // the caller.
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                //Event auslösen damit im Hauptmodul weitergearbeitet werden kann: BulkInsert der berechneten Werte
                EventThreadEnde(this, arg);
            }
        }

        /// <summary>
        /// Berechne Werte
        /// </summary>
        public void CalculateValuesDS()
        {
            // Same processing as CalculateValues, but rows come from the typed dataset and the row
            // date is used for the new-data check. No completion event is raised, so the caller
            // must pick up the results itself.
            int total = 0;
            int valuesCount = 0;
            int skipCount = 0;
            int errorCount = 0;

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++"
                            , this.m_Device.DeviceGroup, this.m_Device.ID, this.m_Device.NodeType, this.m_Device.DeviceType));
            }
            try
            {
                foreach (System.Data.DataRow rows in m_MessageDS)
                {
                    // Every row in m_MessageDS must be a LogEntryRow, otherwise the cast throws
                    // and the run aborts.
                    C.LogFileDataset.LogEntryRow row = (C.LogFileDataset.LogEntryRow)rows;

                    if (IsNewData(row.Date) || bool.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    {
                        total++;
                        // Copies the row fields into a LogEntry so the channel methods can be
                        // shared with the hashtable path. The raw text line is not available here
                        // and stays empty.
                        FC.LogEntry logEntry = new FC.LogEntry();

                        logEntry.DeviceType = row.DeviceType;
                        logEntry.NodeType = row.NodeType;
                        logEntry.FilePosition = row.FilePosition;
                        logEntry.Values = row.Values;
                        logEntry.LogDate = row.LogDate;
                        logEntry.Row = "";

                        if (!logEntry.NodeType.Equals(this.m_Device.NodeType))
                        {
                            continue;
                        }

                        if (log.IsDebugEnabled)
                            log.Debug(string.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));

                        if (ChannelUtility.IsDaten(logEntry.Values[4]))
                        {
                            if (log.IsDebugEnabled) log.Debug(string.Format("START Daten"));

                            WR_Rohdaten Rohdaten = new WR_Rohdaten(logEntry);

                            Kanal_EnergieCollection(logEntry, Rohdaten);
                            Kanal_ACSpannung(logEntry, Rohdaten);
                            Kanal_DCSpannung(logEntry, Rohdaten);
                            Kanal_Leistung(logEntry, Rohdaten);

                            valuesCount++;

                            if (log.IsDebugEnabled) log.Debug(string.Format("ENDE Daten\r\n"));

                        }
                        else if (ChannelUtility.IsError(logEntry.Values[4]))
                        {
                            this.InsertErrorChannelsCollection(m_Device, logEntry);

                            if (log.IsDebugEnabled) log.Debug(string.Format("Fehlerdatensatz\r\n"));

                            errorCount++;

                        }
                        else
                        {
                            log.Warn(string.Format("Keine verwertbaren Daten\r\n"));
                            skipCount++;
                        }
                    }
                }

                // Written after all rows are processed, for the same reason as in CalculateValues.
                foreach (DictionaryEntry entry in m_DeviceEnergy)
                {
                    Kanal_SumEnergie(entry);
                    Kanal_SumErtrag(entry);
                    Kanal_SumCO2(entry);
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", total, valuesCount, errorCount, skipCount));

                }

                if (log.IsInfoEnabled)
                {
                    log.Info(string.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n"
                                , this.m_Device.DeviceGroup, this.m_Device.NodeType, this.m_Device.DeviceType));
                }
               
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Writes channel 1, the AC voltage. It is the raw ACVoltage field times the unit's
        /// conversion factor; for example, a raw value of 2300 with a factor of 0.1 gives 230. The
        /// log duration is passed as an int alongside the value.
        /// </summary>
        void Kanal_ACSpannung(FC.LogEntry logEntry, WR_Rohdaten Rohdaten)
        {
            try
            {
                int kanalNr = 1;
                FT.kanal zielChannel = this.GetXMLChannel("Wechselrichter", kanalNr);

                FT.DataUnit dataUnit = this.XmlDataUnitFactory.getDataUnit(zielChannel.einheitID, zielChannel.einheitfaktor);
                double val = Rohdaten.ACVoltage * dataUnit.ConversionFactor;

                this.InsertDetailChannelsCollection(this.m_Device.ID, zielChannel.kanalID, logEntry.LogDate,
                    logEntry, zielChannel, val, dataUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                BCBaseChannel.log.Error(string.Format("FEHLER ACSpannung: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes channel 2, the DC voltage, in the same way as the AC voltage: the raw DCVoltage
        /// field times the unit's conversion factor.
        /// </summary>
        void Kanal_DCSpannung(FC.LogEntry logEntry, WR_Rohdaten Rohdaten)
        {
            try
            {
                int kanalNr = 2;
                FT.kanal zielChannel = this.GetXMLChannel("Wechselrichter", kanalNr);
                FT.DataUnit dataUnit = this.XmlDataUnitFactory.getDataUnit(zielChannel.einheitID, zielChannel.einheitfaktor);

                double val = Rohdaten.DCVoltage * dataUnit.ConversionFactor;

                this.InsertDetailChannelsCollection(this.m_Device.ID, zielChannel.kanalID, logEntry.LogDate,
                    logEntry, zielChannel, val, dataUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER DCSpannung: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes channel 5, the power. It is the entry's energy divided by its log duration, then
        /// scaled by the unit factor; for example, an energy of 3600 over a duration of 300 gives
        /// 12 before scaling.
        /// </summary>
        void Kanal_Leistung(FC.LogEntry logEntry, WR_Rohdaten Rohdaten)
        {
            try
            {
                int kanalNr = 5;
                FT.kanal zielChannel = this.GetXMLChannel("Wechselrichter", kanalNr);
                FT.DataUnit dataUnit = this.XmlDataUnitFactory.getDataUnit(zielChannel.einheitID, zielChannel.einheitfaktor);

                //P = E / t   => W/s = Ws / s
                //W = P*t
                //Keine Division /0:  
                if (Rohdaten.LogDuration == 0)
                {
                    // A zero duration writes no power value at all for this entry, rather than a
                    // zero.
                    return;
                }
                
                double val = (double)Rohdaten.Energy / (double)Rohdaten.LogDuration;
                //in iPV-Watt umrechnen
                double valIPV = val * dataUnit.ConversionFactor;
                this.InsertDetailChannelsCollection(this.m_Device.ID, zielChannel.kanalID, logEntry.LogDate,
                    logEntry, zielChannel, valIPV, dataUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER Leistung: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes daily energy sums on channel 0, with a scale of 1. Unlike yield and CO2, no unit
        /// id is passed here, so a different InsertDayChannelsCollection overload is used.
        /// </summary>
        void Kanal_SumEnergie(DictionaryEntry entry)
        {
            int kanalNr = 0;// 0=Energie,  6=Ertrag,  8=Co2-Einsparung

            ChannelDayCollection ci = (ChannelDayCollection)entry.Value;

            try
            {
                AggregateContainer ac;
                foreach (DictionaryEntry day in ci.Days)
                {
                    ac = (AggregateContainer)day.Value;
                    // Day keys are converted to strings and parsed back, so each one must be a
                    // date string that DateTime.Parse accepts; the entry key must be an int device
                    // id.
                    this.InsertDayChannelsCollection((int)entry.Key, kanalNr, DateTime.Parse(day.Key.ToString()), ac, 1);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER Summe Energie: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes daily yield sums on channel 6, scaling each day's aggregate by sumScale.
        /// </summary>
        void Kanal_SumErtrag(DictionaryEntry entry)
        {
            int kanalNr = 6;// 0=Energie,  6=Ertrag,  8=Co2-Einsparung
            FT.kanal zielChannel = this.GetXMLChannel("Wechselrichter", kanalNr);
            FT.DataUnit dataUnit = this.XmlDataUnitFactory.getDataUnit(zielChannel.einheitID, zielChannel.einheitfaktor);

            // The scale is the PV system's YieldFactor divided by 1000, then multiplied by the
            // unit's conversion factor.
            double sumScale = (m_Device.PVSystem.YieldFactor / 1000) * dataUnit.ConversionFactor;

            ChannelDayCollection ci = (ChannelDayCollection)entry.Value;

            try
            {
                AggregateContainer ac;
                foreach (DictionaryEntry day in ci.Days)
                {
                    ac = (AggregateContainer)day.Value;
                    this.InsertDayChannelsCollection((int)entry.Key, kanalNr, DateTime.Parse(day.Key.ToString()), ac, sumScale, dataUnit.unitID);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER Summe Ertrag: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Writes daily CO2 saving sums on channel 8, scaling each day's aggregate by sumGram.
        /// </summary>
        void Kanal_SumCO2(DictionaryEntry entry)
        {
            int kanalNr = 8;// 0=Energie,  6=Ertrag,  8=Co2-Einsparung
            FT.kanal zielChannel = this.GetXMLChannel("Wechselrichter", kanalNr);
            FT.DataUnit dataUnit = this.XmlDataUnitFactory.getDataUnit(zielChannel.einheitID, zielChannel.einheitfaktor);

            ChannelDayCollection ci = (ChannelDayCollection)entry.Value;

            // The fixed constant times the unit's conversion factor is the scale applied to each
            // day's aggregate.
            double sumGram = 0.00053 * dataUnit.ConversionFactor;
            
            try
            {
                AggregateContainer ac;
                foreach (DictionaryEntry day in ci.Days)
                {
                    ac = (AggregateContainer)day.Value;
                    this.InsertDayChannelsCollection((int)entry.Key, kanalNr, DateTime.Parse(day.Key.ToString()), ac, sumGram, dataUnit.unitID);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER Summe CO2: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Converts the entry's energy with the factor of channel 0 and hands it to SetSumEnergy,
        /// keyed by the log date. This is what fills the daily totals used by the sum methods.
        /// </summary>
        void Kanal_EnergieCollection(FC.LogEntry logEntry, WR_Rohdaten Rohdaten)
        {
            try
            {
                int kanalNr = 0;// 0=Energie,  6=Ertrag,  8=Co2-Einsparung
                FT.kanal zielChannel = this.GetXMLChannel("Wechselrichter", kanalNr);
                FT.DataUnit dataUnit = this.XmlDataUnitFactory.getDataUnit(zielChannel.einheitID, zielChannel.einheitfaktor);

                //Berechnung des Wertes in TorvavelWatt (Die Einheit wird aus der XML geholt)
                double val = Rohdaten.Energy * dataUnit.ConversionFactor;
                if (BCBaseChannel.log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Energie Kanal Detailwert eintragen! DeviceID:{0} <{1}> UnitID: {2} Werte: {3}", this.m_Device.ID, logEntry.LogDate, dataUnit.unitID, logEntry.ToString()));
                }
                
                // A valid reading without a unit id is rejected. The exception propagates through
                // the rethrows and aborts the whole conversion run.
                if ((GetGFD_ValidyDescriptor(logEntry, zielChannel).Equals ("GFD_Valid") ) && (string.IsNullOrEmpty(dataUnit.unitID)))
                {
                    throw new Exception(string.Format ("Sum Energy : Keine Unit vorhanden bei: {0}",logEntry.ToString()));
                }

                //zum Aufsummieren kommt der iPV-Wert
                this.SetSumEnergy(logEntry.LogDate, val, dataUnit.unitID);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER EnergieCollection: {0}", ex.Message));
                throw;
            }
        } 
    }
}
