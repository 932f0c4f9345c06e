/*
 * Converts the log entries of one three-phase inverter device into stored channel values.
 * CalculateValues walks the _message collection and CalculateValuesDS walks the m_MessageDS rows.
 * Both keep entries that are new, or allowed by the ReadOldLogs setting, and that match the device
 * node type, then sort them by their indication into data, error or skipped records. Each data
 * record is wrapped in the nested raw-data class, whose properties read numbered positions of the
 * entry. The Kanal_ methods turn those readings into detail channels, looked up by device name and
 * channel number, and after all entries the energy, yield and CO2 day channels are written from
 * m_DeviceEnergy.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using log4net;
using System.Runtime.CompilerServices;
using Torvavel.Solar.DatCom.Converter.Common;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Channel converter for the device type set in the constructor; it works on base-class state
    /// such as m_Device, m_Datavalues, m_DeviceEnergy and the XML channel factory.
    /// </summary>
    public class BCWRIGPlus3Phasig : BCBaseChannel, IBCChannelList, IDisposable
    {
        /// <summary>
        /// Backing delegate for EventThreadEnde; it is read once, in the finally block of
        /// CalculateValues.
        /// </summary>
        private ThreadHandler eventThreadEnde;

        /// <summary>
        /// Arguments handed to EventThreadEnde; set at the start of CalculateValues so the event
        /// has arguments even when the run fails, and built again from m_Datavalues on success.
        /// </summary>
        private EventArguments eventArguments;

        public event ThreadHandler EventThreadEnde
        {
            // Synchronized add and remove lock on the instance, so concurrent subscribers cannot
            // lose each other's handlers while the delegate is being combined or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { eventThreadEnde += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { eventThreadEnde -= value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BCWRIGPlus3Phasig"/> class.
        /// use xml definition file
        /// </summary>
        public BCWRIGPlus3Phasig()
        {
            // This device name is the same one the channel methods pass to GetXMLChannel, except
            // the mean AC voltage channel, which is looked up under another definition.
            m_XmlChannelCongigurationFactory.XmlDeviceTyp = "Wechselrichter_IGPlus_3Phasig";
        }

        /// <summary>
        /// Calculates synchroneous the Importvalues
        /// </summary>	
        public void CalculateValues()
        {

            // The counters feed only the summary debug line; totalCount counts every entry passing
            // the date filter, including other node types, so it can exceed valueCount plus
            // errorCount plus skipCount.
            int totalCount = 0;
            int valueCount = 0;
            int errorCount = 0;
            int skipCount = 0;

            if (log.IsInfoEnabled) log.Info(string.Format("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++", m_Device.DeviceGroup, m_Device.ID, m_Device.NodeType, m_Device.DeviceType));

            // Created before the loop so the finally block always has arguments to pass, even when
            // an exception ends the run early.
            this.eventArguments = new EventArguments(this.m_Datavalues);
            try
            {
                // Entries are keyed by their DateTime, which the date check below casts from the
                // key.
                foreach (DictionaryEntry entry in _message)
                {
                    // The setting is read only when IsNewData is false, because || short-circuits;
                    // Boolean.Parse throws if the setting is missing or not a boolean text, and
                    // the outer catch then logs and rethrows. With ReadOldLogs set to true, every
                    // entry passes.
                    if (IsNewData((DateTime)entry.Key) || Boolean.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    {
                        totalCount++;
                        LogEntry logEntry = (LogEntry)entry.Value;
                        // Entries of other node types still count in totalCount but produce
                        // nothing else.
                        if (logEntry.NodeType.Equals(this.m_Device.NodeType))
                        {
                            if (log.IsDebugEnabled) log.Debug(string.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));

                            #region Nutzdaten lesen
                            // The indication value decides the record kind: data records produce
                            // channels, error records go to the error channels, and anything else
                            // is logged as a warning and skipped.
                            if (ChannelUtility.IsDaten(logEntry.Values[ValueItem.Indication]))
                            {
                                if (log.IsDebugEnabled) log.Debug(string.Format("START Daten"));

                                // The wrapper only holds the entry; each property calls getVal
                                // when it is read, so every channel method below reads its values
                                // fresh from the same entry.
                                WR_IGPlus_3Phasig_Rohdaten rohDaten = new WR_IGPlus_3Phasig_Rohdaten(logEntry);

                                //allgemeine Kan‰le 
                                #region Allgemeine Kan‰le
                                Kanal_EnergieCollection(logEntry, rohDaten);

                                //alle Kan‰le

                                Kanal_ACSpannungL1(logEntry, rohDaten);
                                Kanal_ACSpannungL2(logEntry, rohDaten);
                                Kanal_ACSpannungL3(logEntry, rohDaten);
                                Kanal_DCSpannung(logEntry, rohDaten);
                                Kanal_Leistung(logEntry, rohDaten);
                                #endregion

                                // valueCount grows only after every channel method has returned; a
                                // throw in any of them ends the whole run through the outer catch.
                                valueCount++;
                                if (log.IsDebugEnabled) log.Debug(string.Format("ENDE Daten\r\n"));
                            }
                            else if (ChannelUtility.IsError(logEntry.Values[ValueItem.Indication]))
                            {
                                // Error records are handed to the base class together with the
                                // device and produce none of the detail channels.
                                InsertErrorChannelsCollection(m_Device, logEntry);

                                if (log.IsDebugEnabled) log.Debug(string.Format("Fehlerdatensatz\r\n"));
                                errorCount++;
                            }
                            else
                            {
                                if (log.IsWarnEnabled) log.Warn(string.Format("Keine verwertbaren Daten\r\n"));
                                skipCount++;
                            }
                            #endregion
                        }
                    }
                }

                #region Tageskan‰le
                // Runs only after every entry has been processed, so the day channels see
                // m_DeviceEnergy as it stands once the loop is complete.
                foreach (DictionaryEntry entry in m_DeviceEnergy)
                {
                    // The three day channels are written in this order for each device entry; a
                    // throw in one of them stops the rest.
                    Kanal_SumEnergie(entry);
                    Kanal_SumErtrag(entry);
                    Kanal_SumCO2(entry);
                }
                #endregion

                if (log.IsDebugEnabled) log.Debug(string.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalCount, valueCount, errorCount, skipCount));

                if (log.IsInfoEnabled) log.Info(string.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                // Rebuilt from m_Datavalues after the channels were written; this is what the
                // success path passes to the handler.
                this.eventArguments = new EventArguments(this.m_Datavalues);

            }
            catch (Exception ex)
            {
                // Only the message is logged here; throw; rethrows the same exception with its
                // stack trace, after the failing channel method has already logged its own line.
                log.Error(ex.Message);
                throw;
            }
            finally
            {
                //at the end of the thread
                ThreadHandler handler = this.eventThreadEnde;
                // The handler is copied to a local first, so a subscriber removed between the null
                // check and the call cannot cause a null reference; it runs on success and on
                // failure alike.
                if (handler != null) handler(this, this.eventArguments);
            }
        }

        /// <summary>
        /// Same flow as CalculateValues, but it reads typed dataset rows and also writes the mean
        /// AC voltage channel; it neither sets eventArguments nor raises EventThreadEnde.
        /// </summary>
        public void CalculateValuesDS()
        {

            int totalCount = 0;
            int valueCount = 0;
            int errorCount = 0;
            int skipCount = 0;

            if (log.IsInfoEnabled) log.Info(string.Format("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++", m_Device.DeviceGroup, m_Device.ID, m_Device.NodeType, m_Device.DeviceType));

            try
            {
                foreach (DataRow row in m_MessageDS)
                {
                    // Each row must be a LogEntryRow, otherwise the cast throws and the run ends
                    // through the catch.
                    LogFileDataset.LogEntryRow logEntryRow = (LogFileDataset.LogEntryRow)row;
                    if (IsNewData(logEntryRow.Date) || Boolean.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    {
                        totalCount++;
                        // A LogEntry is built from the row fields so the same raw-data wrapper and
                        // channel methods serve both input forms.
                        LogEntry logEntry = new LogEntry();
                        logEntry.DeviceType = logEntryRow.DeviceType;
                        logEntry.NodeType = logEntryRow.NodeType;
                        logEntry.FilePosition = logEntryRow.FilePosition;
                        logEntry.Values = logEntryRow.Values;
                        logEntry.LogDate = logEntryRow.LogDate;
                        logEntry.Row = "";
                        if (logEntry.NodeType.Equals(this.m_Device.NodeType))
                        {
                            if (log.IsDebugEnabled) log.Debug(string.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));

                            #region Nutzdaten lesen
                            if (ChannelUtility.IsDaten(logEntry.Values[ValueItem.Indication]))
                            {
                                if (log.IsDebugEnabled) log.Debug(string.Format("START Daten"));

                                WR_IGPlus_3Phasig_Rohdaten rohDaten = new WR_IGPlus_3Phasig_Rohdaten(logEntry);

                                //allgemeine Kan‰le 
                                #region Allgemeine Kan‰le
                                Kanal_EnergieCollection(logEntry, rohDaten);

                                //alle Kan‰le
                                Kanal_ACSpannungMean(logEntry, rohDaten);
                                // The mean voltage has just been written, and the three phase
                                // voltages follow from the same wrapper.
                                Kanal_ACSpannungL1(logEntry, rohDaten);
                                Kanal_ACSpannungL2(logEntry, rohDaten);
                                Kanal_ACSpannungL3(logEntry, rohDaten);
                                Kanal_DCSpannung(logEntry, rohDaten);
                                Kanal_Leistung(logEntry, rohDaten);
                                #endregion

                                valueCount++;
                                if (log.IsDebugEnabled) log.Debug(string.Format("ENDE Daten\r\n"));
                            }
                            else if (ChannelUtility.IsError(logEntry.Values[ValueItem.Indication]))
                            {
                                InsertErrorChannelsCollection(m_Device, logEntry);

                                if (log.IsDebugEnabled) log.Debug(string.Format("Fehlerdatensatz\r\n"));
                                errorCount++;
                            }
                            else
                            {
                                if (log.IsWarnEnabled) log.Warn(string.Format("Keine verwertbaren Daten\r\n"));
                                skipCount++;
                            }
                            #endregion
                        }
                    }
                }

                #region Tageskan‰le
                foreach (DictionaryEntry entry in m_DeviceEnergy)
                {
                    Kanal_SumEnergie(entry);
                    Kanal_SumErtrag(entry);
                    Kanal_SumCO2(entry);
                }
                #endregion

                if (log.IsDebugEnabled) log.Debug(string.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalCount, valueCount, errorCount, skipCount));

                if (log.IsInfoEnabled) log.Info(string.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));


            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Berechne Kanal DC Spannung
        /// </summary>
        private void Kanal_DCSpannung(LogEntry logEntry, WR_IGPlus_3Phasig_Rohdaten Rohdaten)
        {
            try
            {
                // Channel number and device name together select the channel definition; its unit
                // id and factor then give the conversion factor applied to the raw reading.
                int kanalnr = 2;
                string device = "Wechselrichter_IGPlus_3Phasig";

                kanal myChannel = this.GetXMLChannel(device, kanalnr);
                DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

                // For example, a raw DCVoltage of 4000 with a conversion factor of 0.1 gives 400.
                double wert = Rohdaten.DCVoltage * myUnit.ConversionFactor;

                // Every detail channel is stored with the device id, the entry's LogDate and the
                // logged duration, cast from Int64 to int.
                InsertDetailChannelsCollection(((DomainObject<int>)this.m_Device).ID, myChannel.kanalID, logEntry.LogDate, logEntry, myChannel, wert, myUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                // Each channel method logs a labelled line before rethrowing, so one failure
                // yields this line plus the caller's message line.
                log.Error(string.Format("FEHLER DCSpannung: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Berechne Kanal Leistung (Summe)
        /// </summary>
        private void Kanal_Leistung(LogEntry logEntry, WR_IGPlus_3Phasig_Rohdaten Rohdaten)
        {
            try
            {
                // Channel 5 is the only detail channel here derived from two readings, energy and
                // duration, rather than scaled from one.
                int kanalnr = 5;
                string device = "Wechselrichter_IGPlus_3Phasig";

                kanal myChannel = this.GetXMLChannel(device, kanalnr);
                DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

                // A zero duration would make the division below yield no finite value.
                // Returning here means no power value is stored for that entry,
                // and the run goes on.
                if (Rohdaten.LogDuration == 0)
                {
                    //no valid data
                    return;
                }
                // Average power for the interval is energy divided by the logged duration, then
                // scaled by the channel unit factor. For example, an Energy of 3000 over a
                // LogDuration of 600 gives 5 before the factor is applied. The energy is cast
                // to double, so the division keeps any fraction: 1000 / 600
                // yields 1.67, not 1.
                double wert = ((double)Rohdaten.Energy / Rohdaten.LogDuration);
                // The unit factor is applied after the division, so a ratio of 5 with a factor of
                // 2 is stored as 10.
                double conv = wert * myUnit.ConversionFactor;

                InsertDetailChannelsCollection(((DomainObject<int>)this.m_Device).ID, myChannel.kanalID, logEntry.LogDate, logEntry, myChannel, conv, myUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER Leistung: {0}", ex.Message));
                throw;
            }
        }


        private void Kanal_ACSpannungMean(LogEntry logEntry, WR_IGPlus_3Phasig_Rohdaten Rohdaten)
        {

            try
            {
                // Channel 500 is looked up in the ZentralWechselrichter definition, not in this
                // device's definition, while the value still comes from this device's raw data.
                int kanalnr = 500;
                string device = "ZentralWechselrichter";

                kanal myChannel = this.GetXMLChannel(device, kanalnr);
                DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

                double wert = Rohdaten.ACVoltageMean * myUnit.ConversionFactor;

                InsertDetailChannelsCollection(((DomainObject<int>)this.m_Device).ID, myChannel.kanalID, logEntry.LogDate, logEntry, myChannel, wert, myUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER ACSpannungMean: {0}", ex.Message));
                throw;
            }
        }

        private void Kanal_ACSpannungL1(LogEntry logEntry, WR_IGPlus_3Phasig_Rohdaten Rohdaten)
        {

            try
            {
                // Channels 501 to 503 hold the three phase voltages and differ only in number,
                // property and log label.
                int kanalnr = 501;
                string device = "Wechselrichter_IGPlus_3Phasig";

                kanal myChannel = this.GetXMLChannel(device, kanalnr);
                DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

                double wert = Rohdaten.ACVoltageL1 * myUnit.ConversionFactor;

                InsertDetailChannelsCollection(((DomainObject<int>)this.m_Device).ID, myChannel.kanalID, logEntry.LogDate, logEntry, myChannel, wert, myUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER ACSpannung 1: {0}", ex.Message));
                throw;
            }
        }

        private void Kanal_ACSpannungL2(LogEntry logEntry, WR_IGPlus_3Phasig_Rohdaten Rohdaten)
        {
            try
            {
                int kanalnr = 502;
                string device = "Wechselrichter_IGPlus_3Phasig";

                kanal myChannel = this.GetXMLChannel(device, kanalnr);
                DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

                double wert = Rohdaten.ACVoltageL2 * myUnit.ConversionFactor;

                InsertDetailChannelsCollection(((DomainObject<int>)this.m_Device).ID, myChannel.kanalID, logEntry.LogDate, logEntry, myChannel, wert, myUnit.unitID, (int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER ACSpannung2: {0}", ex.Message));
                throw;
            }
        }

        private void Kanal_ACSpannungL3(LogEntry logEntry, WR_IGPlus_3Phasig_Rohdaten Rohdaten)
        {
            try
            {
                int kanalnr = 503;
                string device = "Wechselrichter_IGPlus_3Phasig";

                kanal myChannel = this.GetXMLChannel(device, kanalnr);
                DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

                double wert = Rohdaten.ACVoltageL3 * myUnit.ConversionFactor;

                InsertDetailChannelsCollection(((DomainObject<int>)this.m_Device).ID, myChannel.kanalID, logEntry.LogDate, logEntry, myChannel, wert, myUnit.unitID,(int)Rohdaten.LogDuration);
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER ACSpannung3: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Berechnet den Tagesertrag(Summe) mit den gesammelten Daten
        /// </summary>
        private void Kanal_SumEnergie(DictionaryEntry entry)
        {

            try
            {
                // Channel 0 is also the number Kanal_EnergieCollection looks up, so these day sums
                // are written under that channel.
                int kanalnr = 0;
           
                // Each m_DeviceEnergy entry maps a device id to its per-day collection; each day
                // key is turned back into a date via its string form and DateTime.Parse, so that
                // string must parse in the current culture.
                ChannelDayCollection Days = (ChannelDayCollection)entry.Value;
                AggregateContainer container;
                foreach (DictionaryEntry day in Days.Days)
                {
                    container = (AggregateContainer)day.Value;

                    // A factor of 1 and no unit argument hand the day aggregate over unscaled.
                    InsertDayChannelsCollection((int)entry.Key, kanalnr, DateTime.Parse(day.Key.ToString()), container, 1);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER SumEnergie: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Berechnet den Tagesertrag [Wh] (Summe) mit den gesammelten Daten
        /// </summary>
        private void Kanal_SumErtrag(DictionaryEntry entry)
        {
            int kanalnr = 6;
            // The lookup and factor sit outside the try, so a failure here skips the SumErtrag log
            // line and goes straight to the caller's catch.
            kanal myChannel = this.GetXMLChannel("Wechselrichter_IGPlus_3Phasig", kanalnr);
            DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);
            // For example, a YieldFactor of 800 and a conversion factor of 1 give (800 / 1000) * 1
            // = 0.8, which is passed with the unit to each day insert.
            double factor = (m_Device.PVSystem.YieldFactor / 1000d) * myUnit.ConversionFactor;
  
            if (log.IsDebugEnabled) log.Debug(string.Format("Faktor Ertrag: ({0} / 1000) * {1} = {2} ", m_Device.PVSystem.YieldFactor, myUnit.ConversionFactor, factor));
         
            ChannelDayCollection Days = (ChannelDayCollection)entry.Value;

            try
            {
                AggregateContainer container;
                foreach (DictionaryEntry day in Days.Days)
                {
                    container = (AggregateContainer)day.Value;
                    InsertDayChannelsCollection((int)entry.Key, kanalnr, DateTime.Parse(day.Key.ToString()), container, factor, myUnit.unitID);
                }
            }
                
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER SumErtrag: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Berechnet die CO2-Einsparung (Summe) mit den gesammelten Daten
        /// </summary>
        private void Kanal_SumCO2(DictionaryEntry entry)
        {
            int kanalnr = 8;
            // As in Kanal_SumErtrag, the lookup and factor are outside the try and are not logged
            // here when they fail.
            kanal myChannel = this.GetXMLChannel("Wechselrichter_IGPlus_3Phasig", kanalnr);
            DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

            ChannelDayCollection Days = (ChannelDayCollection)entry.Value;

            // For example, a conversion factor of 1000 gives 0.53, the same product the debug line
            // prints as 0.53 / 1000 times the factor.
            double factor = 0.00053 * myUnit.ConversionFactor;

            if (log.IsDebugEnabled) log.Debug(string.Format("Faktor CO2: ({0} / 1000) * {1} = {2} ", 0.53, myUnit.ConversionFactor, factor));

            try
            {
                AggregateContainer container;
                foreach (DictionaryEntry day in Days.Days)
                {
                    container = (AggregateContainer)day.Value;

                     InsertDayChannelsCollection((int)entry.Key, kanalnr, DateTime.Parse(day.Key.ToString()), container, factor, myUnit.unitID);
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER CO2: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Berechne Kanal Produktion
        /// </summary>
        private void Kanal_EnergieCollection(LogEntry logEntry, WR_IGPlus_3Phasig_Rohdaten Rohdaten)
        {
            try
            {
                // Channel 0 readings are not inserted as detail channels; valid ones are passed to
                // SetSumEnergy with the entry date and unit instead.
                int kanalnr = 0;

                //special handling channel performance
                // store values with status inside collection
                kanal myChannel = this.GetXMLChannel("Wechselrichter_IGPlus_3Phasig", kanalnr);
                DataUnit myUnit = XmlDataUnitFactory.getDataUnit(myChannel.einheitID, myChannel.einheitfaktor);

                // For example, an Energy reading of 3000 with a factor of 0.001 gives 3.
                double value = Rohdaten.Energy * myUnit.ConversionFactor;

                // The status comes from the entry and the channel definition; the debug line below
                // logs it together with the value whether or not it was summed.
                string status = GetGFD_ValidyDescriptor(logEntry, myChannel);
                //only store if true
                if (status.Equals("GFD_Valid"))
                {
                    // Only the exact status string GFD_Valid reaches this call; any other status
                    // adds nothing to the day energy.
                    SetSumEnergy(logEntry.LogDate, value, myUnit.unitID);
                }

                if (log.IsDebugEnabled) log.Debug(string.Format("Insert in DAY Collection DeviceID {0} Kanal {1} <{2}>:{3} Unit{4} - Status: {5}", ((DomainObject<int>)this.m_Device).ID, kanalnr, logEntry.LogDate, value, myUnit.unitID, status));
 
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FEHLER EnergieCollection: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Wrapper over one LogEntry; every property calls the base getVal with fixed positions, so
        /// values are read again on each access.
        /// </summary>
        public class WR_IGPlus_3Phasig_Rohdaten : BCBaseRohdaten
        {

            public WR_IGPlus_3Phasig_Rohdaten(LogEntry logEntry)
            {
                m_LogEntry = logEntry;
            }

            /// <summary>
            /// Same as the one-argument constructor but also sets m_Endian; the one-argument form
            /// leaves it at the base value.
            /// </summary>
            public WR_IGPlus_3Phasig_Rohdaten(LogEntry logEntry, bool endian)
                : this(logEntry)
            {
                //true low first, false big first
                this.m_Endian = endian;
            }

            public Int64 Energy
            {
                // Energy is read across four positions, 9 to 12, while the other readings use two
                // positions or one.
                get { return getVal(9, 10, 11, 12); }
            }

            public Int64 ACVoltageMean
            {
                // The two-position readings pass false as the flag; what the flag selects is
                // decided in getVal.
                get { return getVal(13, 14, false); }
            }

            public Int64 ACVoltageL1
            {
                get { return getVal(15, 16, false); }
            }

            public Int64 ACVoltageL2
            {
                get { return getVal(17, 18, false); }
            }

            public Int64 ACVoltageL3
            {
                get { return getVal(19, 20, false); }
            }

            public Int64 ACCurrentL1
            {
                get { return getVal(21, 22, false); }
            }

             public Int64 ACCurrentL2
            {
                get { return getVal(23, 24, false); }
            }

             public Int64 ACCurrentL3
            {
                get { return getVal(25, 26, false); }
            }

            public Int64 DCVoltage
            {
                get { return getVal(27, 28, false); }
            }

            public Int64 DCCurrent
            {
                get { return getVal(29, 30, false); }
            }

            public Int64 Temperature
            {
                // Temperature reads a single position, 31, and passes true, unlike the
                // two-position readings.
                get { return getVal(31, true); }
            }

             public Int64 LogDuration
            {
                // LogDuration comes from positions 7 and 8; Kanal_Leistung divides by it, and
                // every detail insert passes it along.
                get { return getVal(7, 8, false); }
            }

            public override string ToString()
            {
                // Formats the readings on one line for log output; each value is read again
                // through its property while formatting.
                return string.Format("Energy {0} ACVoltageL1 {1} ACVoltageL2 {2} ACCurrentL1 {3} ACCurrentL2 {4} DCVoltage {5} DCCurrent {6} Temperature {7} Duration{8}",
                                     Energy, ACVoltageL1, ACVoltageL2, ACCurrentL1, ACCurrentL2, DCVoltage, DCCurrent, Temperature, LogDuration);
            }

        }
    }
}
