/*
 * Converts sensor-card log entries of the current device into detail, day-aggregate and error rows
 * of the shared DataValues dataset. CalculateValues walks the time-keyed Message list, and
 * CalculateValuesDS walks the MessageDS rows, copying each into a LogEntry. Both keep entries
 * newer than LastDownload (or every entry when the ReadOldLogs app setting is true) whose node
 * type matches the device. They then branch on validity byte 5 and record-kind byte 4. Data
 * records pass through SCChannel for channels 340 to 345, which dispatches by unit ID. Valid
 * values collect per device, channel and day in m_DeviceAggregateList until StoreSumValues turns
 * them into day rows after the loop.
 */
using System;
using System.Collections;
using System.Configuration;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.Database;


namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Klasse Kanal-Import für Sensorkarte und so
    /// </summary>
    public class BCSCStandard : BCBaseChannel, IBCChannelList
    {
        #region Konstanten

        /// <summary>
        /// Anfang der Daten in der Datenbank
        /// </summary>
        public const byte DATEN_OFFSET = 9;

        /// <summary>
        ///  Kanallisteindex in der DatenBank
        /// </summary>
        public const byte DATEN_KANAL_LISTE = 8;

        /// <summary>
        /// Anfang der ValiditiyProblemDaten in der Datenbank
        /// </summary>
        public const byte VD_ERROR_OFFSET = 9;

        /// <summary>
        /// Byte Offset für VALIDY DESCRIPTOR (HEX Code für OK, Permanent Error usw.)
        /// StandBy, Manualen Standby etc
        /// </summary>
        public const byte VALIDY_DESCRIPTOR_BYTE = 5;

        #endregion

        #region Events

        /// <summary>
        /// Event Thread ende
        /// </summary>
        public event ThreadHandler EventThreadEnde;

        /// <summary>
        /// Created at the start of CalculateValues and rebuilt after success. It is handed to
        /// EventThreadEnde in the finally block, so subscribers receive the dataset even when
        /// conversion throws.
        /// </summary>
        private EventArguments eventArguments;

        #endregion

        #region members


        /// <summary>
        /// Schnelle Daten pro Tag für Sonnendose etc.
        /// Key: DeviceID, Value:Count(AggregateContainer)
        /// </summary>
         protected Hashtable m_DeviceAggregateList = new Hashtable();

        #endregion


        /// <summary>
        /// Default Constructor
        /// Setz die XML Kanal Datei
        /// </summary>
        public BCSCStandard()
        {
            // Sets the sensor-card device type on the shared channel configuration; GetXMLChannel
            // sets it again on every lookup.
            m_XmlChannelCongigurationFactory.XmlDeviceTyp = "Sensorkarte";
        }

        /// <summary>
        /// Start Convertieren der Kanäle
        /// </summary>
        public void CalculateValues()
        {
            // The four counters only feed the debug summary. totalRecords counts entries that pass
            // the time filter, including those later dropped for a different node type, so it can
            // exceed the sum of the other three.
            int totalRecords = 0;
            int valueCount = 0;
            int errorCount = 0;
            int skipCount = 0;

            if (log.IsInfoEnabled)
            {
                log.Info(String.Format("++++++ START Convert {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            }


            // Built before the loop so the finally block always has an argument, even if the first
            // entry throws.
            eventArguments = new EventArguments(m_Datavalues);
            try
            {

                // _message is a SortedList keyed by DateTime, so entries are converted in time
                // order.
                foreach (DictionaryEntry entryRecord in _message)
                {

                    // IsNewData accepts entries at or after LastDownload, so an equal time counts
                    // as new. The setting is read only for older entries; bool.Parse throws when
                    // the key is absent or not a boolean text, which ends the conversion through
                    // the catch below.
                    if (IsNewData((DateTime)entryRecord.Key) || bool.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    {
                        totalRecords++;

                        LogEntry logEntry = (LogEntry)entryRecord.Value;

                        // Entries of other node types are passed over without a log line or
                        // counter.
                        if (logEntry.NodeType.Equals(m_Device.NodeType))
                        {
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));
                                }


                                //Validierte Daten Prüfen
                                if (ChannelUtility.IsValidyError(logEntry.Values[VALIDY_DESCRIPTOR_BYTE]))
                                {
                                    // The validity test on byte 5 runs before the kind test on
                                    // byte 4, so a record with a validity error is skipped whether
                                    // it is a data or an error record.
                                    log.Warn(String.Format("Validyfehler\r\n"));
                                    log.Warn(String.Format("Zeile: {0}", logEntry.ToString()));
                                    skipCount++;
                                }
                                else if (ChannelUtility.IsDaten(logEntry.Values[4]))
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("START Daten"));
                                    }

                                    // Each data record fans out into six sensor-card channels.
                                    // SCChannel returns early for channels the reader reports as
                                    // unset, so unused channels add no rows.
                                    SCChannel(340, logEntry);
                                    SCChannel(341, logEntry);
                                    SCChannel(342, logEntry);
                                    SCChannel(343, logEntry);
                                    SCChannel(344, logEntry);
                                    SCChannel(345, logEntry);

                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("ENDE Daten\r\n"));
                                    }
                                    valueCount++;
                                }
                                else if (ChannelUtility.IsError(logEntry.Values[4]))
                                {
                                    // LogError may mark the entry as not to be stored, and
                                    // duplicate keys are swallowed inside the insert; errorCount
                                    // is incremented in both cases.
                                    InsertErrorChannelsCollection(m_Device, logEntry);
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("Fehlerdatensatz\r\n"));
                                    }

                                    errorCount++;
                                }
                                else
                                {
                                    // Reached when byte 4 marks the record as neither data nor
                                    // error.
                                    log.Warn(String.Format("Keine verwertbaren Daten\r\n"));
                                    skipCount++;
                                }
                            }
                        }                       
                }

                // Day rows are written only once after the loop, because each AggregateContainer
                // must hold the whole day before its min, max, sum and average are taken.
                StoreSumValues();

                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalRecords, valueCount, errorCount, skipCount));
                }

                if (log.IsInfoEnabled)
                {
                    log.Info(String.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                }


                // am ende ein neue Object senden. (normales "hello-world" Beispiel )
                eventArguments = new EventArguments(m_Datavalues);

            }
            catch (Exception ex)
            {
                BCSCStandard.log.Error(ex.Message);
                // A bare throw keeps the original stack trace, and the finally block still raises
                // the event.
                throw;
            }
            finally
            {
                // Raised after success and after failure alike.
                EventThreadEnde(this, eventArguments);

            }
        }


        /// <summary>
        /// Start Convertieren der Kanaele aus der Dataset!
        /// </summary>
        public void CalculateValuesDS()
        {
            // Same counters and meaning as in CalculateValues.
            int totalRecords = 0;
            int valueCount = 0;
            int errorCount = 0;
            int skipCount = 0;

            if (log.IsInfoEnabled)
            {
                log.Info(String.Format("++++++ START Convert {0} - NT: {1} DT:{2} ++++++", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            }

            try
            {
                // Rows are taken in array order, not re-sorted by time as the Message list is.
                foreach (LogFileDataset.LogEntryRow logEntryRow in m_MessageDS)
                {

                    // The time filter reads the row's Date column, while the rebuilt entry and
                    // every inserted row use LogDate.
                    if (IsNewData(logEntryRow.Date) || bool.Parse(ConfigurationManager.AppSettings["ReadOldLogs"]))
                    {
                        totalRecords++;

                        // Rebuilding a LogEntry lets the dataset rows share SCChannel and the base
                        // insert methods with the list-based path.
                        LogEntry logEntry = new LogEntry();
                        logEntry.DeviceType = logEntryRow.DeviceType;
                        logEntry.NodeType = logEntryRow.NodeType;
                        logEntry.FilePosition = logEntryRow.FilePosition;
                        logEntry.Values = logEntryRow.Values;
                        logEntry.LogDate = logEntryRow.LogDate;
                        logEntry.Row = "";


                        if (logEntry.NodeType.Equals(m_Device.NodeType))
                        {
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(String.Format("Zeile Verarbeiten: {0}", logEntry.ToString()));
                                }


                                //Validierte Daten Prüfen
                                if (ChannelUtility.IsValidyError(logEntry.Values[VALIDY_DESCRIPTOR_BYTE]))
                                {
                                    log.Warn(String.Format("Validyfehler\r\n"));
                                    log.Warn(String.Format("Zeile: {0}", logEntry.ToString()));
                                    skipCount++;
                                }
                                else if (ChannelUtility.IsDaten(logEntry.Values[4]))
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("START Daten"));
                                    }

                                    SCChannel(340, logEntry);
                                    SCChannel(341, logEntry);
                                    SCChannel(342, logEntry);
                                    SCChannel(343, logEntry);
                                    SCChannel(344, logEntry);
                                    SCChannel(345, logEntry);

                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("ENDE Daten\r\n"));
                                    }
                                    valueCount++;
                                }
                                else if (ChannelUtility.IsError(logEntry.Values[4]))
                                {
                                    InsertErrorChannelsCollection(m_Device, logEntry);
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug(String.Format("Fehlerdatensatz\r\n"));
                                    }

                                    errorCount++;
                                }
                                else
                                {
                                    log.Warn(String.Format("Keine verwertbaren Daten\r\n"));
                                    skipCount++;
                                }
                        }
                    }
                }

                // Unlike CalculateValues, this variant raises no EventThreadEnde.
                StoreSumValues();

                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Total: {0} Values:{1} Errors:{2} Skip:{3}", totalRecords, valueCount, errorCount, skipCount));
                }

                if (log.IsInfoEnabled)
                {
                    log.Info(String.Format("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
                }

            }
            catch (Exception ex)
            {
                BCSCStandard.log.Error(ex.Message);
                throw;
            }

        }


        /// <summary>
        /// Speichert die Return-Werte von eine SendDataCap Response (Sensorkarte, Sonnendose etc.)
        /// </summary>
        /// <param name="channelID"></param>
        /// <param name="logEntry"></param>
        /// <returns></returns>
        /// <remarks>
        /// Channel Informationen vom XML-Datei
        /// </remarks>
        public void SCChannel(int channelID, LogEntry logEntry)
        {
            // The channel definition is looked up again for every channel of every entry.
            kanal xmlChannel = GetXMLChannel("Sensorkarte", channelID);

            // SCReader decodes this channel from the entry; IsChannelSet, UnitID, Value, GFDStatus
            // and LogDuration drive everything below.
            SCReader reader = new SCReader(logEntry, xmlChannel);

            if (log.IsDebugEnabled)
            {
                log.Debug(String.Format("SC Kanal {0} Werte bei {1} <{2}>: {3}", channelID, logEntry.FilePosition,logEntry.LogDate, reader.ToString()));
            }

            // Nur weitermachen wenn KanalID gesetzt!!
            if (!reader.IsChannelSet)
                return;


            // Unit "1" is treated as energy and "1B" as irradiation; all other units are stored as
            // read.
            switch (reader.UnitID)
            {
                //Energy Kanal
                case "1":
                    setEnergy(logEntry.LogDate, channelID, reader, logEntry, xmlChannel);
                    break;
                //Irradiation
                case "1B":
                    setIradiation(logEntry.LogDate, channelID, reader, logEntry, xmlChannel);
                    break;
                // Only GFD_Valid values enter the day aggregate. The detail row is written for
                // every status, so standby periods still appear in the detail table.
                default:
                    //Andere Kanale (Momentanspanning etc.)
                    if (reader.GFDStatus.Equals("GFD_Valid"))
                        addValueToChannelDayCollection(logEntry.LogDate, channelID, reader.Value, reader.UnitID);

                    // Passing reader.GFDStatus skips the base method's own byte-5 status decoding.
                    InsertDetailChannelsCollection(m_Device.ID, channelID, logEntry.LogDate, logEntry, xmlChannel, reader.Value, reader.UnitID, reader.LogDuration,reader.GFDStatus);
                    break;
            }
        }


        /// <summary>
        /// Konvertiert und speichert am Ende, alle gesammelte Tagessummen 
        /// </summary>
        public void StoreSumValues()
        {
            //pro Device
            foreach (DictionaryEntry DeviceEntry in m_DeviceAggregateList)
            {
                // Adds the current device to the Device table if it is missing, before its day
                // rows are inserted.
                if (m_Datavalues.Device.FindByDeviceID(m_Device.ID) == null)
                {
                    // einfuegen
                    m_Datavalues.Device.AddDeviceRow(m_Device.ID);
                }

                // Keys are the int device IDs added in addValueToChannelDayCollection.
                int deviceID = (int)DeviceEntry.Key;

                Hashtable deviceChannels = (Hashtable)DeviceEntry.Value;

                //pro Channel
                foreach (DictionaryEntry kanalEntry in deviceChannels)
                {
                    int channelID = (int)kanalEntry.Key;
                    ChannelDayCollection DeviceTotalCounters = (ChannelDayCollection)kanalEntry.Value;

                    //pro Datum
                    foreach (DictionaryEntry dayEntry in DeviceTotalCounters.Days)
                    {
                        // Days is keyed by short-date text and sorted chronologically by its
                        // comparer. Each key is parsed back to a midnight DateTime, and the insert
                        // takes the unit from the container, so irradiation days carry "5C".
                        AggregateContainer aggValues = (AggregateContainer)dayEntry.Value;

                        //Kanal Werte in Collection für Datenbank store.
                        InsertDayChannelsCollection(deviceID, channelID, DateTime.Parse(dayEntry.Key.ToString()), aggValues, 1);
                    }
                }
            }
        }


        /// <summary>
        /// Errechnet und summiert Werte der Einstralung 
        /// </summary>
        /// <param name="ChannelID">Kanal ID</param>        
        private void setIradiation(DateTime Date, int ChannelID, SCReader reader, LogEntry logEntry, kanal xmlChannel  )
        {
            // *1B  kW/m² nicht zusammenrechnen
            // speicher zwar den gleiche Array wie Energy und wird so aufgeteilt
            InsertDetailChannelsCollection(this.m_Device.ID, ChannelID, Date, logEntry, xmlChannel, reader.Value, reader.UnitID, reader.LogDuration, reader.GFDStatus);

            // soll zwar nach b umgerechnet werden
            double Auswert = reader.Value * (reader.LogDuration / 60d);


            // The aggregate gets value times LogDuration/60 under unit "5C", while the detail row
            // above keeps the raw reading. For example, 600 with LogDuration 15 becomes 600 × 0.25
            // = 150.
            if (reader.GFDStatus.Equals("GFD_Valid"))
                this.addValueToChannelDayCollection(Date, ChannelID, Auswert, "5C");
        }



        /// <summary>
        /// Errechnet und summiert Werte die Energie (Sensorbox eigene Kanale Ertrag, Netzbezug etc.)
        /// </summary>
        /// <param name="ChannelID">Kanal ID</param>
        private void setEnergy(DateTime Date, int ChannelID, SCReader reader, LogEntry logEntry, kanal xmlChannel)
        {
            // eingestrahlte Energie der letzten Logperiode in Counterstand = Tageswert
            //Tageswert berechnen
            if (reader.GFDStatus.Equals("GFD_Valid"))
                addValueToChannelDayCollection(Date, ChannelID, reader.Value, reader.UnitID);

            // noch * 60 / LogDauer in Sekunden um die Leistung als Wert dazu zu speichern !! - (kW)
            double Auswert = reader.Value / (reader.LogDuration / 60d);


            // ist durch 0 geteilt.
            if (double.IsInfinity(Auswert) || double.IsNaN(Auswert)) Auswert = 0;

            // Detail rows of energy channels store value divided by LogDuration/60: 50 with
            // LogDuration 15 gives 50 / 0.25 = 200. LogDuration 0 yields infinity or NaN, which
            // the line above resets to 0. The day aggregate keeps the raw value under the reader's
            // unit.
            string unitID = "E"; // Wh

            // The reader's GFD status is passed through, so the stored status matches the one that
            // gated the aggregation above.
            InsertDetailChannelsCollection(this.m_Device.ID, ChannelID, Date, logEntry, xmlChannel, Auswert, unitID, reader.LogDuration, reader.GFDStatus);

        }


        /// <summary>
        /// Tageswerte für ein Kanal speichern (wird gesammelt und dann in Db gestored)
        /// </summary>
        /// <param name="DateKey"></param>
        /// <param name="channelID"></param>
        /// <param name="value"></param>
        /// <param name="unitID"></param>
        private void addValueToChannelDayCollection(DateTime DateKey, int channelID, double value, string unitID)
        {
            //Falls Key noch nicht vorhanden, und noch nichts da, neuer Aggregate erzeugen
            if (!m_DeviceAggregateList.ContainsKey(m_Device.ID))
            {
                // Two levels are created lazily: device ID to a Hashtable, and channel ID to a
                // ChannelDayCollection.
                m_DeviceAggregateList.Add(m_Device.ID, new Hashtable());
            }

            if (!((Hashtable) m_DeviceAggregateList[m_Device.ID]).ContainsKey(channelID))
            {
                // The collection folds every value of one calendar day into a single
                // AggregateContainer. If a later value that day brings a different unit ID, that
                // container resets and keeps only the values from then on.
                ChannelDayCollection dayValues = new ChannelDayCollection();
                ((Hashtable) m_DeviceAggregateList[m_Device.ID]).Add(channelID, dayValues);

            }

            ((ChannelDayCollection)((Hashtable)m_DeviceAggregateList[m_Device.ID])[channelID]).Add(DateKey, value, unitID);
        }
    }

    
}
