/*
 * Converts one inverter device's log records into channel values. Each entry point filters records
 * by date and node type and sorts them by the status value at Values[4] into data, error or
 * unusable records. For data records it decodes the raw bytes once through
 * WR_IGPlus_1Phasig_Rohdaten and writes energy, AC voltage, DC voltage and power. After the record
 * loop, per-day energy, yield and CO2 values are written for every entry in m_DeviceEnergy.
 * CalculateValues reads LogEntry messages from a keyed collection and raises EventThreadEnde when
 * done; CalculateValuesDS reads LogFileDataset rows and raises no event.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Runtime.CompilerServices;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.Converter;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Channel list for the device group "Wechselrichter_IGPlus_1Phasig"; channel numbers and units
    /// are looked up in the XML configuration under that same device type string.
    /// </summary>
    public class BCWRIGPlus1Phasig : BCBaseChannel , IBCChannelList
    {
        #region EventHandling
        /// <summary>
        /// Subscribers of EventThreadEnde; they are invoked from the finally block of
        /// CalculateValues.
        /// </summary>
        private ThreadHandler threadEnde;
        /// <summary>
        /// Payload for EventThreadEnde, built from m_Datavalues before the record loop and built
        /// again after summation; if the run throws, subscribers get the instance from the start.
        /// </summary>
        private EventArguments eventArguments;
        /// <summary>
        /// Declared with new, so it hides the base class event: handlers added through a
        /// BCBaseChannel-typed reference go to the base event and are not called by
        /// CalculateValues.
        /// </summary>
        new public event ThreadHandler EventThreadEnde {
            // Synchronized locks this instance for each add and remove, so concurrent
            // subscriptions are serialized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { threadEnde += value; } 
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { threadEnde -= value; }
        }
        #endregion

        /// <summary>
        /// Selects the device type key that the channel configuration factory uses, before any
        /// channel lookup runs.
        /// </summary>
        public BCWRIGPlus1Phasig () {
            m_XmlChannelCongigurationFactory.XmlDeviceTyp = "Wechselrichter_IGPlus_1Phasig";
        }

        /// <summary>
        /// Converts the records in _message, writes the per-day sums and always raises
        /// EventThreadEnde at the end, whether the run succeeds or throws.
        /// </summary>
        public void CalculateValues ()
        {
            #region Daten Zählen

            // i counts every record that passes the date test, including those of other node
            // types, while the other three counters only cover the matching node type, so i can
            // exceed their sum.
            int i = 0;
            int valuesCount = 0;
            int errorCount = 0;
            int skipCount = 0;

            #endregion

			#region Logausgabe

            if ( log.IsInfoEnabled ) log.Info (string.Format ("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++", m_Device.DeviceGroup, m_Device.ID, m_Device.NodeType, m_Device.DeviceType));

			#endregion
			
			eventArguments = new EventArguments(m_Datavalues);
			
			try{
            foreach(DictionaryEntry message in _message) {

                // ReadOldLogs is parsed only when IsNewData is false, because of short-circuit
                // evaluation; a missing or non-boolean setting throws, and the outer catch logs
                // and rethrows it.
                if (IsNewData ((DateTime)message.Key) || bool.Parse(ConfigurationManager.AppSettings["ReadOldLogs"])) {
                    i++;
                    LogEntry logEntry = (LogEntry)message.Value;

                    // Records of another node type are dropped without being counted as skipped.
                    if (logEntry.NodeType.Equals(m_Device.NodeType)) {

                        #region Log Ausgabe

                        if ( log.IsDebugEnabled ) 
					        log.Debug (string.Format ("Zeile Verarbeiten: {0}", logEntry.ToString()));

				        #endregion

                        #region Werte für  
                        //Energy: Adresse 9-12 (Integer-32,LittleEndian,klappt Endian nicht!)
                        //ACVoltage: Adresse 13-14 (Integer-16)
                        //DCVoltage: Adresse 15-16 (Integer-16)
                        //DCCurrent: Adresse 17-18 (Signed-Integer-16)
                        //Temperature: Adresse 19 (Signed-Integer-8)
                        #endregion

                        if (ChannelUtility.IsDaten (logEntry.Values[4])) {
						
						        #region Log Ausgabe 

						        if ( log.IsDebugEnabled ) 
							        log.Debug (string.Format ("START Daten"));

						        #endregion
						
						        // Created once per record and shared by the four channel writers;
						        // its properties read the bytes again on every access.
						        WR_IGPlus_1Phasig_Rohdaten Rohdaten = new WR_IGPlus_1Phasig_Rohdaten(logEntry);

						        // Energy goes into the running sums, not into a detail channel. It
						        // runs first, so if it throws for a valid record that has no unit,
						        // the other three writers are not reached and the whole run
						        // aborts.
						        Kanal_EnergieCollection(logEntry, Rohdaten);
						        Kanal_ACSpannung(logEntry, Rohdaten);
						        Kanal_DCSpannung(logEntry, Rohdaten);
						        Kanal_Leistung(logEntry, Rohdaten);
						
						        valuesCount ++;
						
						        #region Log Ausgabe

						        if ( log.IsDebugEnabled ) 
							        log.Debug (string.Format ("ENDE Daten\r\n"));

						        #endregion

					        }
					        else if (ChannelUtility.IsError (logEntry.Values[4])) {
						        // Error records go to the error channels with the whole entry;
						        // their bytes are not decoded.
						        InsertErrorChannelsCollection(m_Device, logEntry);
						
						        #region Log Ausgabe

						        if ( log.IsDebugEnabled ) 
							        log.Debug (string.Format ("Fehlerdatensatz\r\n"));

						        #endregion
						
						        errorCount ++;
					        }
					        else {
						        #region Log Ausgabe

						        // Logged at warning level whatever the debug setting is.
						        log.Warn (string.Format ("Keine verwertbaren Daten\r\n"));

						        #endregion
						
						        skipCount ++;
					        }

                    }
                }
            }
            #region Summierung durchführen
            // Sums are written only after every record has been processed; each entry's key is
            // cast to int and its value to ChannelDayCollection.
            foreach(DictionaryEntry entry in m_DeviceEnergy) {
                Kanal_SumEnergie(entry);
                Kanal_SumErtrag(entry);
                Kanal_SumCO2(entry);
            }
            #endregion

            #region Log Ausgabe 

            if ( log.IsDebugEnabled ) 
                log.Debug (string.Format ("Total: {0} Values:{1} Errors:{2} Skip:{3}", i, valuesCount, errorCount,skipCount));

			#endregion
			
			#region Log Ausgabe

            if ( log.IsInfoEnabled ) log.Info (string.Format ("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));
            // Built again so the event carries arguments created from m_Datavalues after the sums
            // were written.
            eventArguments = new EventArguments(m_Datavalues);
            #endregion
            }
            catch(Exception ex) {
            	// Only the message is logged; throw; rethrows with the original stack trace, and
            	// the finally block still raises the event.
            	log.Error(ex.Message);
            	throw;
            }
            finally
            {
            	// Raised on success and on failure alike, after any rethrow from the catch.
            	if (threadEnde != null) threadEnde(this, eventArguments);
            }
        }

        /// <summary>
        /// Same processing as CalculateValues, but over LogFileDataset rows; it raises no
        /// EventThreadEnde, so callers must not wait on that event here.
        /// </summary>
        public void CalculateValuesDS ()
        {
            #region Daten Zählen

            int i = 0;
            int valuesCount = 0;
            int errorCount = 0;
            int skipCount = 0;

            #endregion
            #region Logausgabe

            if ( log.IsInfoEnabled ) log.Info (string.Format ("++++++ START Convert {0} (ID {1}) - NT: {2} DT:{3} ++++++", m_Device.DeviceGroup, m_Device.ID, m_Device.NodeType, m_Device.DeviceType));

			#endregion

            try {
            foreach(DataRow row in m_MessageDS) {
                // Each row must be a LogEntryRow; any other DataRow type throws
                // InvalidCastException.
                LogFileDataset.LogEntryRow logentryrow = (LogFileDataset.LogEntryRow)row;
                // The date test uses the row's Date column, while the channel values below are
                // stamped with LogDate.
                if (IsNewData (logentryrow.Date) || bool.Parse(ConfigurationManager.AppSettings["ReadOldLogs"])) {
                    i++;
                    LogEntry logEntry = new LogEntry();
                    logEntry.DeviceType = logentryrow.DeviceType;
                    logEntry.NodeType = logentryrow.NodeType;
                    logEntry.FilePosition = logentryrow.FilePosition;
                    logEntry.Values = logentryrow.Values;
                    logEntry.LogDate = logentryrow.LogDate;
                    // Row is set to an empty string because the dataset supplies no raw text line.
                    logEntry.Row = "";

                    if (logEntry.NodeType.Equals(m_Device.NodeType)) {

                        #region Log Ausgabe

                        if ( log.IsDebugEnabled ) 
					        log.Debug (string.Format ("Zeile Verarbeiten: {0}", logEntry.ToString()));

				        #endregion

                        #region Werte für  
                        //Energy: Adresse 9-12 (Integer-32,LittleEndian,klappt Endian nicht!)
                        //ACVoltage: Adresse 13-14 (Integer-16)
                        //DCVoltage: Adresse 15-16 (Integer-16)
                        //DCCurrent: Adresse 17-18 (Signed-Integer-16)
                        //Temperature: Adresse 19 (Signed-Integer-8)
                        #endregion

                        if (ChannelUtility.IsDaten (logEntry.Values[4])) {
						
						        #region Log Ausgabe 

						        if ( log.IsDebugEnabled ) 
							        log.Debug (string.Format ("START Daten"));

						        #endregion
						
						        WR_IGPlus_1Phasig_Rohdaten Rohdaten = new WR_IGPlus_1Phasig_Rohdaten(logEntry);

						        Kanal_EnergieCollection(logEntry, Rohdaten);
						        Kanal_ACSpannung(logEntry, Rohdaten);
						        Kanal_DCSpannung(logEntry, Rohdaten);
						        Kanal_Leistung(logEntry, Rohdaten);
						
						        valuesCount ++;
						
						        #region Log Ausgabe

						        if ( log.IsDebugEnabled ) 
							        log.Debug (string.Format ("ENDE Daten\r\n"));

						        #endregion

					        }
					        else if (ChannelUtility.IsError (logEntry.Values[4])) {
						        InsertErrorChannelsCollection(m_Device, logEntry);
						
						        #region Log Ausgabe

						        if ( log.IsDebugEnabled ) 
							        log.Debug (string.Format ("Fehlerdatensatz\r\n"));

						        #endregion
						
						        errorCount ++;
					        }
					        else {
						        #region Log Ausgabe

						        log.Warn (string.Format ("Keine verwertbaren Daten\r\n"));

						        #endregion
						
						        skipCount ++;
					        }

                    }
                }
            }
            #region Summierung durchführen
            foreach(DictionaryEntry entry in m_DeviceEnergy) {
                Kanal_SumEnergie(entry);
                Kanal_SumErtrag(entry);
                Kanal_SumCO2(entry);
            }
            #endregion

            #region Log Ausgabe 

            if ( log.IsDebugEnabled ) 
                log.Debug (string.Format ("Total: {0} Values:{1} Errors:{2} Skip:{3}", i, valuesCount, errorCount,skipCount));

			#endregion
			
			#region Log Ausgabe

            if ( log.IsInfoEnabled ) log.Info (string.Format ("++++++ ENDE Convert {0} - NT: {1} DT:{2} +++++++\r\n", m_Device.DeviceGroup, m_Device.NodeType, m_Device.DeviceType));

            #endregion
            }
            catch(Exception ex) {
            	log.Error(ex.Message);
            	throw;
            }
        }

        #region Kanal_ACSpannung
        /// <summary>
        /// AC voltage from bytes 13-14, scaled by the conversion factor of XML channel 1 and stored
        /// as a detail value together with the record's duration.
        /// </summary>
        private void Kanal_ACSpannung(LogEntry logEntry, WR_IGPlus_1Phasig_Rohdaten Rohdaten) {
        	try{
            int INo_XML = 1;

            kanal m_xmlkanal = GetXMLChannel("Wechselrichter_IGPlus_1Phasig",INo_XML);
            DataUnit m_xmldataunit = XmlDataUnitFactory.getDataUnit(m_xmlkanal.einheitID, m_xmlkanal.einheitfaktor);

			double SQLValue = Rohdaten.ACVoltage * m_xmldataunit.ConversionFactor;
			
			InsertDetailChannelsCollection(m_Device.ID, m_xmlkanal.kanalID, logEntry.LogDate, logEntry, m_xmlkanal, SQLValue, m_xmldataunit.unitID, (int)Rohdaten.LogDuration);

			}
        	catch(Exception ex) {
        		// Logs with a channel prefix and rethrows; the caller's catch then logs the same
        		// message a second time.
        		log.Error(string.Format("FEHLER ACSpannung: {0}", ex.Message));
        		throw;
        	}
            }
        #endregion

        #region Kanal_DCSpannung
        /// <summary>
        /// Same pattern as Kanal_ACSpannung, using DC voltage from bytes 15-16 and XML channel 2.
        /// </summary>
        private void Kanal_DCSpannung(LogEntry logEntry, WR_IGPlus_1Phasig_Rohdaten Rohdaten) {
        	try{
        	int INo_XML = 2;
            kanal m_xmlkanal = GetXMLChannel("Wechselrichter_IGPlus_1Phasig",INo_XML);
            DataUnit m_xmldataunit = XmlDataUnitFactory.getDataUnit(m_xmlkanal.einheitID, m_xmlkanal.einheitfaktor);

			double SQLValue = Rohdaten.DCVoltage * m_xmldataunit.ConversionFactor;

			InsertDetailChannelsCollection(m_Device.ID, m_xmlkanal.kanalID, logEntry.LogDate, logEntry, m_xmlkanal, SQLValue, m_xmldataunit.unitID, (int)Rohdaten.LogDuration);

            }
        	catch(Exception ex) {
        	log.Error(string.Format("FEHLER DCSpannung: {0}", ex.Message));
        		throw;
        	}
            }
        #endregion

        #region Kanal_Leistung
        /// <summary>
        /// Average power over the record interval: Energy divided by LogDuration, for example 600 /
        /// 300 = 2.0, then multiplied by the conversion factor of channel 5.
        /// </summary>
        private void Kanal_Leistung(LogEntry logEntry, WR_IGPlus_1Phasig_Rohdaten Rohdaten) {
        	try{
        	int INo_XML = 5;
            kanal m_xmlkanal = GetXMLChannel("Wechselrichter_IGPlus_1Phasig",INo_XML);
            DataUnit m_xmldataunit = XmlDataUnitFactory.getDataUnit(m_xmlkanal.einheitID, m_xmlkanal.einheitfaktor);

            // A zero duration writes no power value; without this check the double division would
            // give Infinity or NaN.
            if (Rohdaten.LogDuration == 0)
                return;

			double Value = (double)Rohdaten.Energy / (double)Rohdaten.LogDuration;
			double SQLValue = Value * m_xmldataunit.ConversionFactor;

			InsertDetailChannelsCollection(m_Device.ID, m_xmlkanal.kanalID, logEntry.LogDate, logEntry, m_xmlkanal, SQLValue, m_xmldataunit.unitID,(int) Rohdaten.LogDuration);
            }
        	catch(Exception ex) {
        	log.Error(string.Format("FEHLER Leistung: {0}", ex.Message));
        		throw;
        	}
            }
        #endregion

        #region Kanal_SumEnergie
        /// <summary>
        /// Writes each day's energy aggregate for one device entry to channel 0 with factor 1 and
        /// no unit argument; unlike the other sums, it looks up no XML channel.
        /// </summary>
        private void Kanal_SumEnergie(DictionaryEntry entry) {
            int INo_XML = 0;
            ChannelDayCollection days = (ChannelDayCollection)entry.Value;

        	try{
            foreach(DictionaryEntry days_entry in days.Days) {
            AggregateContainer aggregate = (AggregateContainer)days_entry.Value;
					
			// Day keys become DateTime values by parsing their string form, so that text must
			// parse under the current culture.
			InsertDayChannelsCollection((int)entry.Key, INo_XML, DateTime.Parse(days_entry.Key.ToString()), aggregate, 1d);
            }

            }
        	catch(Exception ex) {
        	log.Error(string.Format("FEHLER Summe Energie: {0}", ex.Message));
        		throw;
        	}
            }
        #endregion

        #region Kanal_SumErtrag
        /// <summary>
        /// Yield per day uses factor = YieldFactor / 1000 × conversion factor; for example,
        /// YieldFactor 850 and conversion factor 1 give 0.85, applied to each day aggregate of
        /// channel 6.
        /// </summary>
        private void Kanal_SumErtrag(DictionaryEntry entry) {
            int INo_XML = 6;
            // The channel lookup sits outside the try, so a failure here skips the prefixed log
            // line and goes straight to the caller's catch.
            kanal m_xmlkanal = GetXMLChannel("Wechselrichter_IGPlus_1Phasig",INo_XML);
            DataUnit m_xmldataunit = XmlDataUnitFactory.getDataUnit(m_xmlkanal.einheitID, m_xmlkanal.einheitfaktor);

            // Requires PVSystem to be set on the device; the factor is computed once and reused
            // for all days.
            double factor = (m_Device.PVSystem.YieldFactor / 1000d) * m_xmldataunit.ConversionFactor;

            ChannelDayCollection days = (ChannelDayCollection)entry.Value;

        	try{
            foreach(DictionaryEntry days_entry in days.Days) {
            AggregateContainer aggregate = (AggregateContainer)days_entry.Value;
            
            InsertDayChannelsCollection((int)entry.Key, INo_XML, DateTime.Parse(days_entry.Key.ToString()), aggregate, factor,m_xmldataunit.unitID);
            }

            }
        	catch(Exception ex) {
        	log.Error(string.Format("FEHLER Summe Ertrag: {0}", ex.Message));
        		throw;
        	}
            }
         #endregion

        #region Kanal_SumCO2
        /// <summary>
        /// CO2 per day uses the fixed multiplier 0.00053 times the conversion factor; for example,
        /// conversion factor 1000 gives 0.53, applied to each day aggregate of channel 8.
        /// </summary>
        private void Kanal_SumCO2(DictionaryEntry entry) {
        	int INo_XML = 8;
            kanal m_xmlkanal = GetXMLChannel("Wechselrichter_IGPlus_1Phasig",INo_XML);
            DataUnit m_xmldataunit = XmlDataUnitFactory.getDataUnit(m_xmlkanal.einheitID, m_xmlkanal.einheitfaktor);
            ChannelDayCollection days = (ChannelDayCollection)entry.Value;
			double factor = 0.00053 * m_xmldataunit.ConversionFactor;

        	try{
            foreach(DictionaryEntry days_entry in days.Days) {
            AggregateContainer aggregate = (AggregateContainer)days_entry.Value;
            InsertDayChannelsCollection((int)entry.Key, INo_XML, DateTime.Parse(days_entry.Key.ToString()), aggregate, factor,m_xmldataunit.unitID);
            	}
            }
        	catch(Exception ex) {
        	log.Error(string.Format("FEHLER Summe CO2: {0}", ex.Message));
        		throw;
        	}
            }
        #endregion

        #region Kanal_EnergieCollection
        /// <summary>
        /// Adds this record's energy, scaled by the channel 0 conversion factor, to the running
        /// sums through SetSumEnergy, keyed by LogDate; no value is written per record here.
        /// </summary>
        private void Kanal_EnergieCollection(LogEntry logEntry, WR_IGPlus_1Phasig_Rohdaten Rohdaten) {
        	int INo_XML = 0;
        	try {            
        	    kanal m_xmlkanal = GetXMLChannel("Wechselrichter_IGPlus_1Phasig",INo_XML);
            	DataUnit m_xmldataunit = XmlDataUnitFactory.getDataUnit(m_xmlkanal.einheitID, m_xmlkanal.einheitfaktor);

				double SQLValue = Rohdaten.Energy * m_xmldataunit.ConversionFactor;
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Energie Kanal Detailwert eintragen! DeviceID:{0} <{1}> UnitID: {2} Werte: {3}", m_Device.ID, logEntry.LogDate, m_xmldataunit.unitID, logEntry.ToString()));
                }	

				// A record judged "GFD_Valid" must have a unit; records judged otherwise pass even
				// with an empty unitID.
				if ((GetGFD_ValidyDescriptor(logEntry, m_xmlkanal).Equals("GFD_Valid"))&&(string.IsNullOrEmpty (m_xmldataunit.unitID)))
					throw new Exception (string.Format ("Sum Energy : Keine Unit vorhanden bei: {0}", logEntry.ToString()));

				SetSumEnergy(logEntry.LogDate, SQLValue, m_xmldataunit.unitID);
                    }
        	catch(Exception ex) {
        	log.Error(string.Format("FEHLER EnergieCollection: {0}", ex.Message));
        		throw;
        	}
           }
        #endregion
    }
}
