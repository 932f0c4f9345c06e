/*
 * Converts the log entries of one two-phase inverter device into channel values. Each entry is
 * handled if it is new or the ReadOldLogs setting allows it, if it belongs to the device's node
 * type and if it is a data record. Such an entry is wrapped in the nested raw-data type, whose
 * properties read numeric fields out of the entry's value positions. Those fields feed detail
 * channels for both AC voltages, DC voltage and power, and the energy value updates the per-day
 * energy kept in the inherited m_DeviceEnergy collection. After the entry loop, each device's day
 * collection is written to the energy, yield and CO2 sum channels, so this sum step must come
 * after the loop. Two entry points share this path: one reads the _message dictionary and signals
 * completion through EventThreadEnde, the other reads dataset rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;

using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.ConverterUtils;
using log4net;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Klasse zum Berechnen der Kanale von Wechselrichter IGPlus 2 Phasig
    /// </summary>
    public class BCWRIGPlus2Phasig : BCBaseChannel, IBCChannelList, IDisposable
    {
        /// <summary>
        /// Threadanbindung Event 
        /// </summary>
        public event ThreadHandler EventThreadEnde;

        /// <summary>
        /// Built from m_Datavalues before the conversion starts and built again after it succeeds;
        /// the finally block of CalculateValues hands it to EventThreadEnde, so subscribers also
        /// receive arguments when the run fails.
        /// </summary>
        private EventArguments eventArguments;


        /// <summary>
        /// Standard Konstruktor
        /// </summary>
        public BCWRIGPlus2Phasig()
        {
            // The device type string chooses which section of the channel configuration the
            // inherited factory uses; the GetXMLChannel calls in this class pass the same name,
            // except the energy channel, which is read from the "Wechselrichter" section.
            m_XmlChannelCongigurationFactory.XmlDeviceTyp = "Wechselrichter_IGPlus_2Phasig";
        }

        /// <summary>
        /// Methode zum Berechnen der Kanalewerte
        /// </summary>
        public void CalculateValues()
        {
            #region lametta

            // The counters only feed the closing debug line. For example, 10 accepted entries of
            // which 2 have another node type, 6 are data, 1 is an error and 1 is unusable give
            // Total 10, Values 6, Errors 1, Skip 1.
            int totalCount = 0, totalCountOk = 0, totalCountError = 0, totalCountSkip = 0;

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++", 
                    m_Device.DeviceGroup, 
                    m_Device.ID, 
                    m_Device.NodeType, 
                    m_Device.DeviceType));
            }

            // Created before the try so that the finally block has arguments even if the loop
            // throws before the rebuild at the end.
            eventArguments = new EventArguments(m_Datavalues);
            try
            {
                // _message is enumerated as dictionary entries whose key is cast to DateTime and
                // whose value is cast to LogEntry; any other key or value type raises an
                // InvalidCastException, which is logged and rethrown.
                foreach (System.Collections.DictionaryEntry item in _message)
                {
                    // The setting is read only when IsNewData returns false, because || stops at
                    // the first true operand; when it is read it must hold "true" or "false",
                    // since bool.Parse throws on a missing or other value.
                    if (IsNewData((DateTime)item.Key) || bool.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    {
                        // Counted before the node-type filter, so entries of another node type
                        // still raise totalCount without adding to any of the other three
                        // counters.
                        totalCount++;

                        LogEntry logEntry = (LogEntry)item.Value;

                        // nur von dem Nodetype eine Verarbeitung vornehmen
                        if (logEntry.NodeType.Equals(m_Device.NodeType))
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.Debug(string.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));
                            }

                            //Daten
                            if (ChannelUtility.IsDaten(logEntry.Values[4]))
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(string.Format("START Daten"));
                                }

                                // Reached only when ChannelUtility.IsDaten accepts the fifth value
                                // (index 4); the wrapper stores the entry, and each of its
                                // properties computes its value from it when read.
                                WR_IGPlus_2Phasig_Rohdaten rohdaten = new WR_IGPlus_2Phasig_Rohdaten(logEntry);

                                // Kanal 0, 501, 502, 2 und 5
                                Kanal_EnergieCollection(logEntry, rohdaten);

                                // If any of these channel calls throws, the exception leaves the
                                // foreach, so the remaining entries of this run are not processed
                                // and the sum step is skipped.
                                Kanal_ACSpannungL1(logEntry, rohdaten);
                                Kanal_ACSpannungL2(logEntry, rohdaten);
                                Kanal_DCSpannung(logEntry, rohdaten);
                                Kanal_Leistung(logEntry, rohdaten);

                                // Reached only when all five channel calls returned without an
                                // exception, including the case where Kanal_Leistung returned
                                // early because of a zero duration.
                                totalCountOk++;

                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(string.Format("ENDE Daten\r\n"));
                                }
                            }
                            //Fehlerdaten
                            else if (ChannelUtility.IsError(logEntry.Values[4]))
                            {
                                // Error records are handed to InsertErrorChannelsCollection
                                // together with the device; this branch calls none of the channel
                                // methods, so the entry adds nothing to the day energy.
                                InsertErrorChannelsCollection(m_Device, logEntry);

                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(string.Format("Fehlerdatensatz\r\n"));
                                }
                                totalCountError++;
                            }
                            //ungültige Daten
                            else
                            {
                                // Warn is written regardless of the debug switch, so each unusable
                                // entry of the device's node type leaves one warning line.
                                log.Warn(string.Format("Keine verwertbaren Daten\r\n"));

                                totalCountSkip++;
                            }
                        }
                    }
                }

                // Runs once after the entry loop, so the day collections reflect all entries of
                // this run. Each dictionary entry has a key cast to int, used as the device ID,
                // and a ChannelDayCollection value, and is written to channels 0, 6 and 8 in that
                // order.
                foreach (DictionaryEntry entry in m_DeviceEnergy)
                {
                    Kanal_SumEnergie(entry);
                    Kanal_SumErtrag(entry);
                    Kanal_SumCO2(entry);
                }
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalCount, totalCountOk, totalCountError, totalCountSkip));
                }

                if (log.IsInfoEnabled)
                {
                    log.Info(string.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                }

                // Rebuilt from m_Datavalues after the whole run, so the event carries the values
                // as they stand at the end.
                eventArguments = new EventArguments(m_Datavalues);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                // Raised on success and on failure alike; on failure it runs before the rethrown
                // exception leaves the method.
                EventThreadEnde(this, eventArguments);
            }

            #endregion
        }


        /// <summary>
        /// Methode zum Berechnen der Kanalewerte anhand von Dataset
        /// </summary>
        public void CalculateValuesDS()
        {
            #region lametta

            // Follows the same path as CalculateValues but reads typed rows from m_MessageDS and
            // neither builds eventArguments nor raises EventThreadEnde.
            int totalCount = 0, totalCountOk = 0, totalCountError = 0, totalCountSkip = 0;

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++",
                    m_Device.DeviceGroup,
                    m_Device.ID,
                    m_Device.NodeType,
                    m_Device.DeviceType));
            }

            try
            {
                foreach (LogFileDataset.LogEntryRow row in m_MessageDS)
                {
                    // The row's Date decides whether it is new, while the LogEntry built from it
                    // carries row.LogDate; the two fields are read separately.
                    if(IsNewData(row.Date) || bool.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    { 
                        totalCount++;

                        // Row in LogEntry umwandeln
                        LogEntry logEntry = new LogEntry();

                        // Only these fields are filled from the row, and Row is set to an empty
                        // string, so any code reading the raw text line of this entry gets no
                        // content.
                        logEntry.DeviceType = row.DeviceType;
                        logEntry.NodeType = row.NodeType;
                        logEntry.FilePosition = row.FilePosition;
                        logEntry.Values = row.Values;
                        logEntry.LogDate = row.LogDate;
                        logEntry.Row = "";


                        // nur von dem Nodetype eine Verarbeitung vornehmen
                        if (logEntry.NodeType.Equals(m_Device.NodeType))
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.Debug(string.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));
                            }

                            //Daten
                            if (ChannelUtility.IsDaten(logEntry.Values[4]))
                            {

                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(string.Format("START Daten"));
                                }

                                // From here on the processing matches CalculateValues: the same
                                // wrapper and the same five channel calls in the same order.
                                WR_IGPlus_2Phasig_Rohdaten rohdaten = new WR_IGPlus_2Phasig_Rohdaten(logEntry);

                                // Kanal 0, 501, 502, 2 und 5
                                Kanal_EnergieCollection(logEntry, rohdaten);

                                Kanal_ACSpannungL1(logEntry, rohdaten);
                                Kanal_ACSpannungL2(logEntry, rohdaten);
                                Kanal_DCSpannung(logEntry, rohdaten);
                                Kanal_Leistung(logEntry, rohdaten);

                                totalCountOk++;



                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(string.Format("ENDE Daten\r\n"));
                                }
                            }
                            //Fehlerdaten
                            else if (ChannelUtility.IsError(logEntry.Values[4]))
                            {

                                InsertErrorChannelsCollection(m_Device, logEntry);

                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(string.Format("Fehlerdatensatz\r\n"));
                                }
                                totalCountError++;
                            }
                            //ungültige Daten
                            else
                            {
                                log.Warn(string.Format("Keine verwertbaren Daten\r\n"));

                                totalCountSkip++;
                            }
                        }
                    }
                }

                // Same sum step as in CalculateValues, run once after all rows.
                foreach (DictionaryEntry entry in m_DeviceEnergy)
                {
                    Kanal_SumEnergie(entry);
                    Kanal_SumErtrag(entry);
                    Kanal_SumCO2(entry);
                }
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalCount, totalCountOk, totalCountError, totalCountSkip));
                }

                if (log.IsInfoEnabled)
                {
                    log.Info(string.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }

            #endregion

        }

        /// <summary>
        /// Methode zum Berechnen des Kanal Gleichspannung
        /// </summary>
        /// <param name="logEntry">LogdatenContainer</param>
        /// <param name="Rohdaten"> Rohdatenobjekt</param>
        private void Kanal_DCSpannung(LogEntry logEntry, WR_IGPlus_2Phasig_Rohdaten Rohdaten)
        {
            try
            {
                int kanalindex = 2;
                // Channel index 2 is looked up in the device-specific configuration; the channel's
                // unit ID and unit factor select the DataUnit whose ConversionFactor scales the
                // raw value.
                kanal xmlChannel = GetXMLChannel("Wechselrichter_IGPlus_2Phasig", kanalindex);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(xmlChannel.einheitID, xmlChannel.einheitfaktor);

                // The raw DC voltage is a long and is multiplied by the conversion factor; for
                // example, a raw 350 with factor 1 gives 350.0.
                double Wert = Rohdaten.DCVoltage * dataUnit.ConversionFactor;

                // Each detail record carries the device ID, the configured channel ID, the log
                // date, the scaled value, the unit ID and the entry's duration cast to int.
                InsertDetailChannelsCollection(m_Device.ID, xmlChannel.kanalID,
                    logEntry.LogDate, logEntry, xmlChannel, Wert, dataUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER DCSpannung: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Methode zum Berechnen des Kanal Leistung
        /// </summary>
        /// <param name="logEntry">LogdatenContainer</param>
        /// <param name="Rohdaten"> Rohdatenobjekt</param>
        private void Kanal_Leistung(LogEntry logEntry, WR_IGPlus_2Phasig_Rohdaten Rohdaten)
        {
            try
            {
                // Power is the entry's energy divided by its duration, scaled by the unit factor
                // of channel 5; it uses the same Energy value that Kanal_EnergieCollection adds to
                // the day sums.
                int kanalindex = 5;
                kanal xmlChannel = GetXMLChannel("Wechselrichter_IGPlus_2Phasig", kanalindex);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(xmlChannel.einheitID, xmlChannel.einheitfaktor);

                //division 0 check
                if (Rohdaten.LogDuration == 0) { return; }
                 

                // Energy and LogDuration are both long, so Energy is cast to double before the
                // division. Example: Energy 1000, LogDuration 300 gives 3.33. The zero-duration
                // guard above keeps the result from becoming infinite.
                double temp = (double)Rohdaten.Energy / Rohdaten.LogDuration;
                // With a ConversionFactor of 1000, the 3.33 from the example becomes about 3333. A
                // zero duration has already returned without inserting a power record, while the
                // other channels of the same entry are still written.
                double Wert = (double)temp * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID, xmlChannel.kanalID,
                    logEntry.LogDate, logEntry, xmlChannel, Wert, dataUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER Leistung: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Methode zum Berechnen des Kanal ACSpannung 1
        /// </summary>
        /// <param name="logEntry">LogdatenContainer</param>
        /// <param name="Rohdaten"> Rohdatenobjekt</param>
        private void Kanal_ACSpannungL1(LogEntry logEntry, WR_IGPlus_2Phasig_Rohdaten Rohdaten)
        {
            try
            {
                // Channels 501 and 502 handle the two AC phases in the same way, differing only in
                // the index, the property read and the log text.
                int kanalindex = 501;
                kanal xmlChannel = GetXMLChannel("Wechselrichter_IGPlus_2Phasig", kanalindex);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(xmlChannel.einheitID, xmlChannel.einheitfaktor);

                // ACVoltageL1 is read from positions 13 and 14; with a factor of 1, a raw 230
                // becomes 230.0.
                double Wert = Rohdaten.ACVoltageL1 * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID, xmlChannel.kanalID,
                    logEntry.LogDate, logEntry, xmlChannel, Wert, dataUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER ACSpannung 1: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Methode zum Berechnen des Kanal ACSpannung 2
        /// </summary>
        /// <param name="logEntry">LogdatenContainer</param>
        /// <param name="Rohdaten"> Rohdatenobjekt</param>
        private void Kanal_ACSpannungL2(LogEntry logEntry, WR_IGPlus_2Phasig_Rohdaten Rohdaten)
        {
            try
            {
                int kanalindex = 502;
                kanal xmlChannel = GetXMLChannel("Wechselrichter_IGPlus_2Phasig", kanalindex);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(xmlChannel.einheitID, xmlChannel.einheitfaktor);

                // Reads ACVoltageL2 from positions 15 and 16 instead of 13 and 14; the rest
                // matches Kanal_ACSpannungL1.
                double Wert = Rohdaten.ACVoltageL2 * dataUnit.ConversionFactor;

                InsertDetailChannelsCollection(m_Device.ID, xmlChannel.kanalID,
                    logEntry.LogDate, logEntry, xmlChannel, Wert, dataUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER ACSpannung2: {0}", ex.Message));
                throw;
            }
        }


        /// <summary>
        /// Methode zum Berechnen der Summenkanale
        /// außer Ertrag
        /// </summary>
        /// <param name="entry">Dictionary Entry aus m_DeviceEnergy</param>
        private void Kanal_SumEnergie(DictionaryEntry entry)
        {
            try
            {
                // Index 0 is passed directly as the channel number without a GetXMLChannel lookup.
                // The method passes 1 as the factor and no unit ID, where the yield and CO2
                // methods pass their computed factors and the unit of their channel.
                int kanalindex = 0;

                //Enumerator der Dayscollection im Device holen
                ChannelDayCollection TransitCollection = (ChannelDayCollection)entry.Value;

                // Each day of the device's ChannelDayCollection is inserted once. The key is
                // turned back into a DateTime through its string form, so it must yield text that
                // DateTime.Parse accepts in the current culture.
                AggregateContainer value;

                //foreach für korrekte Tageswerte was int min max avg etc angeht
                foreach (DictionaryEntry dayCollection in TransitCollection.Days)
                {
                    //parse der VArible nach AggregateContainer
                    value = (AggregateContainer)dayCollection.Value;

                    //ablegen in der DB
                    //als parameter wird value übergeben um den wert,min,max,avg, zu bekommen
                    InsertDayChannelsCollection((int)entry.Key, kanalindex, DateTime.Parse(dayCollection.Key.ToString()), value, 1d);
                }
            }
            catch (Exception ex)
            {
                // A cast or parse failure on any day stops the remaining days and is logged and
                // rethrown. CalculateValues then ends, so the yield and CO2 channels are not
                // written for this device or for later ones.
                log.Error(string.Format("FEHLER SumEnergie: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Methode zum Berechnen des Summenkanals Ertrag
        /// müsste sonst eig auf die Factor_ kanäle linken
        /// sumertrag=summenergie * Factor_ertrag
        /// 
        /// Diese Methode schreibt den sum_ertrag kalender tagesgenaue Daten in die Datenbank
        /// </summary>
        /// <param name="entry">Dictionary Entry aus m_DeviceEnergy</param>
        private void Kanal_SumErtrag(DictionaryEntry entry)
        {
            // Unlike the other sum channels, the lookup and the factor calculation happen before
            // the try, so a failure there propagates without the FEHLER SumErtrag log line.
            int kanalindex = 6;
            kanal xmlChannel = GetXMLChannel("Wechselrichter_IGPlus_2Phasig", kanalindex);

            DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(xmlChannel.einheitID, xmlChannel.einheitfaktor);

            // The cast to double comes before the division, so the fraction is kept. For example,
            // a YieldFactor of 450 with a ConversionFactor of 1 gives 0.45, which is passed for
            // every day of this device.
            double YieldFactor = ((double)m_Device.PVSystem.YieldFactor / 1000) * dataUnit.ConversionFactor;

            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format("Faktor Ertrag: ({0} / 1000) * {1} = {2} ", m_Device.PVSystem.YieldFactor,dataUnit.ConversionFactor,YieldFactor));
            }
 
            //Enumerator der Dayscollection im Device holen
            ChannelDayCollection TransitCollection = (ChannelDayCollection)entry.Value;

            try
            {
                AggregateContainer value;
                // Each day inserts channel 6 from the same day aggregate as the energy channel,
                // passing YieldFactor and the unit ID of channel 6.
                foreach (DictionaryEntry dayCollection in TransitCollection.Days)
                {
                    //parse der VArible nach AggregateContainer
                    value = (AggregateContainer)dayCollection.Value;

                    //ablegen in der DB
                    //als parameter wird value übergeben um den wert,min,max,avg, zu bekommen
                    InsertDayChannelsCollection((int)entry.Key, kanalindex, DateTime.Parse(dayCollection.Key.ToString()),
                        value, YieldFactor, dataUnit.unitID);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER SumErtrag: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Methode zum Berechnen des Summenkanals CO2
        /// müsste sonst eig auf die Factor_ kanäle linken
        /// sum_CO2=summenergie * Factor_CO2
        /// 
        /// Diese Methode schreibt den sum_CO2 kalender tagesgenaue Daten in die Datenbank
        /// </summary>
        /// <param name="entry">Dictionary Entry aus m_DeviceEnergie</param>
        private void Kanal_SumCO2(DictionaryEntry entry)
        {
            // Channel 8 follows the same steps as the yield channel, but its factor comes from the
            // fixed 0.53 instead of the PV system.
            int kanalindex = 8;
            kanal xmlChannel = GetXMLChannel("Wechselrichter_IGPlus_2Phasig", kanalindex);

            DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(xmlChannel.einheitID, xmlChannel.einheitfaktor);

            //Enumerator der Dayscollection im Device holen
            ChannelDayCollection TransitCollection = (ChannelDayCollection)entry.Value;
            //CO2 Faktor fest vorgegeben

            double FactorCO2 = 0.53 / 1000 * dataUnit.ConversionFactor;
            // The factor is 0.53 divided by 1000 and multiplied by the unit factor: a
            // ConversionFactor of 1 gives 0.00053, and 1000 gives 0.53.
            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format("Faktor CO2: ({0} / 1000) * {1} = {2} ", 0.53, dataUnit.ConversionFactor, FactorCO2));
            }
 

            try
            {
                AggregateContainer value;
                // As in the yield method, the lookup and the factor run outside the try; inside,
                // one record per day of the collection is inserted with FactorCO2 and the unit of
                // channel 8.
                foreach (DictionaryEntry dayCollection in TransitCollection.Days)
                {
                    //parse der VArible nach AggregateContainer
                    value = (AggregateContainer)dayCollection.Value;

                    //ablegen in der DB
                    //als parameter wird value übergeben um den wert,min,max,avg, zu bekommen
                    InsertDayChannelsCollection((int)entry.Key, kanalindex, DateTime.Parse(dayCollection.Key.ToString()), value,
                        FactorCO2, dataUnit.unitID);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER CO2: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Energie Kanal, Node ID 0
        /// </summary>
        /// <param name="logEntry">LogdatenContainer</param>
        /// <param name="Rohdaten"> Rohdatenobjekt</param>
        private void Kanal_EnergieCollection(LogEntry logEntry, WR_IGPlus_2Phasig_Rohdaten Rohdaten)
        {
            try
            {
                // The channel definition comes from the generic "Wechselrichter" section instead
                // of the device-specific section used elsewhere in this class.
                int kanalindex = 0;
                kanal xmlChannel = GetXMLChannel("Wechselrichter", kanalindex);
                DataUnit dataUnit = XmlDataUnitFactory.getDataUnit(xmlChannel.einheitID, xmlChannel.einheitfaktor);
                // The raw energy from positions 9 to 12 is multiplied by the unit factor; with a
                // factor of 1, a raw 1000 stays 1000.0.
                double Wert = Rohdaten.Energy * dataUnit.ConversionFactor;

                //Auslesen des Datenvalidity aus dem Status des Datenpakets
                string dataValidity = GetGFD_ValidyDescriptor(logEntry, xmlChannel);
                // Only entries whose validity descriptor is exactly "GFD_Valid" reach
                // SetSumEnergy. Any other status still logs the value but leaves the day energy
                // untouched, and this method inserts no detail record for channel 0.
                if (dataValidity.Equals("GFD_Valid"))
                {
                    //Aktualisieren des gleitenden Tagesmaximums von sum_e
                    SetSumEnergy(logEntry.LogDate, Wert, dataUnit.unitID);
                }

                 

                #region lametta
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Insert in DAY Collection DeviceID {0} Kanal {1} <{2}>:{3} Unit{4} - Status: {5}",
                        m_Device.ID,
                        kanalindex,
                        logEntry.LogDate,
                        Wert,
                        dataUnit.unitID,
                        dataValidity));
                }
                #endregion
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER EnergieCollection: {0}", ex.Message));
                throw;
            }
        }
         
        /// <summary>
        /// Typisierter Rohdatensatz 2-phasiger Wechselrichter
        /// </summary>
        public class WR_IGPlus_2Phasig_Rohdaten : BCBaseRohdaten
        {
            #region Konstruktor

            /// <summary>
            /// Konstruktor Rohdatenobjekt
            /// </summary>
            /// <param name="logEntry"></param>
            public WR_IGPlus_2Phasig_Rohdaten(LogEntry logEntry)
            {
                // Only the entry is stored, and m_Endian keeps the value it has in the base class;
                // each property computes its value from the entry when read.
                m_LogEntry = logEntry;
            }


            /// <summary>
            /// Konstruktor Rohdatenobjekt
            /// </summary>
            /// <param name="logEntry"></param>
            /// <param name="endian">LittleEndian Flag</param>
            public WR_IGPlus_2Phasig_Rohdaten(LogEntry logEntry, bool endian)
                : this(logEntry)
            {
                // Runs after the one-argument constructor has stored the entry, then sets the
                // little-endian flag inherited from the base class.
                m_Endian = endian;
            }
            #endregion

            public long Energy
            {
                get
                {
                    // Passes four positions, 9 to 12, to the base getVal overload. The other
                    // properties pass two positions with false, and Temperature passes one
                    // position with true.
                    return getVal(9, 10, 11, 12);
                }
            }

            public long ACVoltageL1   // 16 bit unsigned Integer (unsigned short), little endian, SF = 1, V
            {
                get
                {
                    return getVal(13, 14, false);
                }
            }

            public long ACVoltageL2   // 16 bit unsigned Integer (unsigned short), little endian, SF = 1, V
            {
                get
                {
                    return getVal(15, 16, false);
                }
            }

            public long ACCurrentL1   // 16 bit unsigned Integer (unsigned short), little endian, SF = 1, A
            {
                get
                {
                    return getVal(17, 18, false);
                }
            }

            public long ACCurrentL2   // 16 bit unsigned Integer (unsigned short), little endian, SF = 1, A
            {
                get
                {
                    return getVal(19, 20, false);
                }
            }

            /// <summary>
            /// Read from positions 21 and 22; feeds channel 2 through Kanal_DCSpannung.
            /// </summary>
            public long DCVoltage
            {
                get
                {
                    return getVal(21, 22, false);
                }
            }

            public long DCCurrent
            {
                get
                {
                    return getVal(23, 24, false);
                }
            }

            public long Temperature
            {
                get
                {
                    return getVal(25, true);
                }
            }

            /// <summary>
            /// Read from positions 7 and 8, ahead of all measured values. It divides the energy in
            /// Kanal_Leistung and is passed as an int with every detail record.
            /// </summary>
            public long LogDuration        // 16 bit unsigned Integer, little endian
            {
                get
                {
                    return getVal(7, 8, false);
                }
            }


            #region ToString

            /// <summary>
            /// ToString Override mit den Werten des Objekts
            /// </summary>
            /// <returns>Returns a String that represents the current Object.</returns>
            public override string ToString()
            {
                // The nine placeholders, {0} to {8}, match the nine array elements in order.
                // Building the string reads all nine properties, touching positions 7 through 25
                // of the entry.
                string result = "Energy {0} ACVoltageL1 {1} ACVoltageL2 {2} ACCurrentL1 {3} ACCurrentL2 {4} DCVoltage {5} DCCurrent {6} Temperature {7} Duration{8}";
                object[] args = new object[9] {
                                                Energy
                                                ,ACVoltageL1
                                                ,ACVoltageL2
                                                ,ACCurrentL1
                                                ,ACCurrentL2
                                                ,DCVoltage
                                                ,DCCurrent
                                                ,Temperature
                                                ,LogDuration
                };

                return string.Format(result, args);
            }
            #endregion
        }
    }
}
