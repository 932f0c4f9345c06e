using System;
using System.Collections;
using System.Data;

using log4net;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Converter.Common;
using Torvavel.Solar.DatCom.ConverterUtils;


using Torvavel.Solar.DatCom.Resource;


namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Basisklasse für das Bearbeiten/Speichern der Kanaldaten
    /// </summary>
    public class BCBaseChannel: IDisposable
    {
        protected static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Klasse für den Prozess der Datenbank zu übergeben
        /// </summary>
        protected DataValues m_Datavalues = new DataValues();


        #region XML Konfigurationshnalte

        /// <summary>
        /// DeviceFactory 
        /// </summary>
        protected DeviceFactory XmlDeviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));

        /// <summary>
        /// DataUnitFactory
        /// </summary>
        protected DataUnitFactory XmlDataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));

        /// <summary>
        /// die Kanal XML-Konfiguration
        /// </summary>
        protected XML_Kanal_Konfiguration m_XmlChannelCongigurationFactory = XML_Kanal_Konfiguration.Instanz(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.kanaele.xml"));

        #endregion


        public BCBaseChannel()
        {

        }


        #region IDisposable

        public void Dispose()
        {
            // After Dispose the Message property returns null until a new list is assigned.
            _message = null;
            m_Datavalues.Clear();
            m_DeviceEnergy.Clear();
        }

        #endregion


        #region Poperties

        /// <summary>
        /// Die zu bearbeitenden Daten
        /// Key = Zeit (DateTime), Value = LogEntry
        /// </summary>
        public SortedList Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Key = Zeit (DateTime), Value = logEntry
        /// </summary>
        protected SortedList _message = new SortedList();
        #endregion


        /// <summary>
        /// Get/Set Analysedaten
        /// </summary>
        public DataValues DatavaluesDS
        {
            get { return m_Datavalues; }
            set { m_Datavalues = value; }
        }

        public DataRow[] MessageDS
        {
            get { return m_MessageDS; }
            set { m_MessageDS = value; }
        }

        protected DataRow[] m_MessageDS;

        /// <summary>
        /// Das aktuelle Device
        /// </summary>
        public DBDevice Device
        {
            get { return m_Device; }
            set
            {
                // A device row is added once per ID the first time a device is assigned, so later
                // detail, day and error rows have a parent device row; the null check keeps
                // repeated assignments from adding it twice.
                if (m_Datavalues.Device.FindByDeviceID(value.ID) == null)
                {
                    // einfuegen
                    m_Datavalues.Device.AddDeviceRow(value.ID);
                }

                m_Device = value;

            }
        }

        /// <summary>
        /// Die Liste mit den datensaetze
        /// zum Durchlaufen für Foreach
        /// </summary>
        /// <see cref="IRegister.Werte"/>
        public ArrayList Werte
        {
            get { return _Datensaetze; }
        }


        /// <summary>
        /// der letzte Download Datum/Zeit.
        /// </summary>
        /// <remarks>
        /// zum vermeiden von doppelten Datensätzen,
        ///  wird vorher auf true geprüft
        /// </remarks>
        public DateTime LastDownload
        {
            set { m_LastDownload = value; }
        }


        /// <summary>
        /// Prueft ob eine Zeit neu ist
        /// </summary>
        /// <param name="currentDateTime"></param>
        /// <returns></returns>
        protected bool IsNewData(DateTime currentDateTime)
        {
            // A record stamped exactly at the last download counts as new, so a boundary record
            // may be read again; the duplicate-key handling on insert absorbs it.
            return (currentDateTime >= m_LastDownload);
        }


        /// <summary>
        /// Channel Informationen vom xml-Selbstgemachte XML Datei
        /// </summary>
        /// <param name="DeviceTyp"></param>
        /// <param name="KanalID"></param>
        /// <returns></returns>
        /// <remarks>
        /// Speziel fuer Sensorkarte etc.
        /// Nicht in DataChannels in DB gespeichert
        /// </remarks>
        protected kanal GetXMLChannel(string DeviceTyp, int KanalID)
        {
            // Sets the device type on the shared configuration before the lookup, so the returned
            // channel always belongs to the type passed here.
            m_XmlChannelCongigurationFactory.XmlDeviceTyp = DeviceTyp;

            return m_XmlChannelCongigurationFactory.getKanal(KanalID);
        }


        /// <summary>
        /// Summiert die taglichen Verbrauch und Ertragswerte (Energie)
        /// für continuirliche Daten
        /// </summary>
        /// <param name="date"></param>
        /// <param name="value"></param>
        /// <param name="UnitID"></param>
        protected void SetSumEnergy(DateTime date, Double value, String UnitID)
        {
            // One day collection per device ID, created the first time energy is summed for that
            // device.
            if (!m_DeviceEnergy.ContainsKey(m_Device.ID))
            {
                ChannelDayCollection Days = new ChannelDayCollection();
                m_DeviceEnergy.Add(m_Device.ID, Days);
            }

            //Tageswert für Energie-Kanal add
            ((ChannelDayCollection)m_DeviceEnergy[m_Device.ID]).Add(date, value, UnitID);

        }

        #region  Methoden GFD Status


        /// <summary>
        /// Gibt den GFD-Status zurück (nach Byte 5 LogEntry)
        /// </summary>
        /// <param name="logEntry"></param>
        /// <param name="xmlChannel"></param>
        /// <returns></returns>
        protected string GetGFD_ValidyDescriptor(LogEntry logEntry, kanal xmlChannel)
        {
            // Any code other than 0x01, 0x0A or 0x0B yields an empty string, which callers then
            // store as the status.
            string statusDescriptor = "";

            // Only the low six bits of byte 5 pick the status; the top two bits are masked off, so
            // 0x41 reads as 0x01. Values[5] must parse as hex, or Convert throws.
            int channelValidyByte = Convert.ToByte(logEntry.Values[5].ToString(), 16) & 0x3F;

            switch (channelValidyByte)
            {
                case 0x01: statusDescriptor = "GFD_Valid"; break;
                // The standby and startup strings come from the channel XML, so their text depends
                // on that file, not on this code.
                case 0x0A: statusDescriptor = xmlChannel.manualStandby; break;
                case 0x0B: statusDescriptor = xmlChannel.IGStartup; break;
            }

            return statusDescriptor;
        }


        #endregion


        #region AddChannelsToCollection

        /// <summary>
        /// Hinzufügt der Kanal DetailCollection
        /// </summary>
        /// <param name="deviceID">Solar.Net Device ID</param>
        /// <param name="channelID"></param>
        /// <param name="date"></param>
        /// <param name="logEntry"></param>
        /// <param name="xmlChannel">giebt die informationen über den Kanal</param>
        /// <param name="value"></param>
        /// <param name="Duration"></param>
        public void InsertDetailChannelsCollection(int deviceID, int channelID, DateTime date, LogEntry logEntry, kanal xmlChannel, double value, string unitID, int Duration)
        {
            this.InsertDetailChannelsCollection(deviceID, channelID, date, logEntry, xmlChannel, value, unitID, Duration, null);
        }


        /// <summary>
        /// Hinzufügt der Kanal DetailCollection
        /// </summary>
        /// <param name="deviceID">Solar.Net Device ID</param>
        /// <param name="channelID"></param>
        /// <param name="date"></param>
        /// <param name="logEntry">wird gebraucht für GFD und LogInterval ermittlung</param>
        /// <param name="xmlChannel">wird gebraucht für get ManualStandbyDescriptor und IGStartUbDescriptor die nicht standard GFD_Status sind.</param>
        /// <param name="value"></param>
        /// <param name="Duration"></param>
        /// <param name="GFDStatus"></param>
        public void InsertDetailChannelsCollection(int deviceID, int channelID, DateTime date, LogEntry logEntry, kanal xmlChannel, double value, string unitID,  int Duration,string GFDStatus)
        {

            DataValues.DetailValuesRow detailRow = null;

            try
            {
                // The add throws when a row with the same device, channel and date already exists;
                // the catch below turns that into a skipped duplicate, so a second reading for the
                // same time is dropped and the first one kept.
                detailRow = m_Datavalues.DetailValues.AddDetailValuesRow(deviceID, channelID, date);

                detailRow.LogDuration = ChannelUtility.GetLogDauer(Duration);
                // Byte 4 of the log entry supplies the expected polling interval; the same byte is
                // used elsewhere to tell data records from error records.
                detailRow.LogInterval = ChannelUtility.GetSollAbfrageZeit(logEntry.Values[4].ToString());
                detailRow.LogFilePosition = logEntry.FilePosition;

                if (GFDStatus == null)
                {
                    String Valdidydescriptor = GetGFD_ValidyDescriptor(logEntry, xmlChannel);

                    // Both branches end with the status set to the descriptor (the "GFD_Valid"
                    // assignment is overwritten); the only lasting effect of a match is that the
                    // stored value becomes 0.
                    if (Valdidydescriptor.Equals("GFD_Valid_0")
                        || Valdidydescriptor.Equals("GFD_ManStandby")
                       )
                    {
                        detailRow.Status = "GFD_Valid";
                        value = 0;
                    }

                    detailRow.Status = Valdidydescriptor;

                }
                else
                {
                    detailRow.Status = GFDStatus;
                }


                detailRow.Value = value;
                detailRow.UnitID = unitID;


                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Insert in Collection DeviceID {0} Kanal {1} <{2}>:{3} Unit{4} - Status: {5}", deviceID, channelID, date, value, unitID, detailRow.Status));
                }

            }
            catch (Exception ex)
            {
                if (detailRow != null)
                {
                    m_Datavalues.DetailValues.Rows.Remove(detailRow);
                    log.Warn(String.Format("Ungültiger Wert bei Detail Collection: DeviceID:{0} KanalID:{1}, <{2}> Row: {3}", deviceID, channelID, date, logEntry.ToString()), ex);
                }
                else if (log.IsDebugEnabled)
                {
                    log.Warn(String.Format("Doppelter Wert bei Detail Collection: DeviceID:{0} KanalID:{1}, <{2}> Row: {3}", deviceID, channelID, date, logEntry.ToString()));
                }

            }
        }


        /// <summary>
        /// Hinzufügt der Kanal Day Collection
        /// </summary>
        /// <param name="deviceID">Solar.Net Device ID</param>
        /// <param name="channelID">Kanalzahle, nummer</param>
        /// <param name="date"></param>
        /// <param name="values">Tageswerte des Kanals</param>
        /// <param name="factor">Faktor fuer Counterkanaele </param>
        public void InsertDayChannelsCollection(int deviceID, int channelID, DateTime date, AggregateContainer values, double factor, string unitID)
        {
            try
            {
                // Same duplicate rule as for detail rows: an existing device, channel and date row
                // makes this throw and the day aggregate is skipped.
                DataValues.DayValuesRow dayRow = m_Datavalues.DayValues.AddDayValuesRow(deviceID, channelID, date);

                // The factor scales all four aggregates the same way; callers in this code pass 1,
                // so stored day values equal the collected ones.
                dayRow.MaxValue = values.MaxValue * factor;
                dayRow.MinValue = values.MinValue * factor;
                dayRow.SumValue = values.SumValue * factor;
                dayRow.AvgValue = values.AvgValue * factor;
                dayRow.UnitID = unitID;

                if (log.IsDebugEnabled)
                {
                    log.Debug(String.Format("Insert in DAY Collection DeviceID {0} Kanal {1} <{2}>: {3}", deviceID, channelID, date, values.ToString()));
                }

            }
            catch (Exception)
            {
                if (log.IsDebugEnabled)
                {
                    log.Warn(String.Format("Doppelter Wert bei Day Collection: DeviceID:{0} KanalID:{1}, <{2}> Row: {3}", deviceID, channelID, date, values.ToString()));
                }
            }
        }

        /// <summary>
        /// Hinzufügt der Kanal Day Collection
        /// </summary>
        /// <param name="deviceID">Solar.Net Device ID</param>
        /// <param name="channelID">Kanalzahle, nummer</param>
        /// <param name="date"></param>
        /// <param name="values">Tageswerte des Kanals</param>
        /// <param name="factor">Faktor zum multiplizieren (normale Energiekanale = 1</param>
        public void InsertDayChannelsCollection(int deviceID, int channelID, DateTime date, AggregateContainer values, double factor)
        {

            this.InsertDayChannelsCollection(deviceID, channelID, date, values, factor, values.UnitID);
        }

        /// <summary>
        /// InsertErrorChannelsCollection
        /// </summary>
        /// <param name="currentDevice"></param>
        /// <param name="logEntry"></param>
        public void InsertErrorChannelsCollection(DBDevice currentDevice, LogEntry logEntry)
        {
            // Records that LogError marks as not to be stored return before anything is added, not
            // even the device row.
            LogError logError = new LogError(logEntry);

            ErrorMessage errorMessage = logError.Message;

            if (!logError.MustStoreInDB)
                return;

            try
            {
                // The device row must exist before the error row is added for the same device.
                if (m_Datavalues.Device.FindByDeviceID(currentDevice.ID) == null)
                {
                    // einfuegen
                    m_Datavalues.Device.AddDeviceRow(currentDevice.ID);
                }

                DataValues.ErrorValuesRow errorRow = m_Datavalues.ErrorValues.AddErrorValuesRow(
                        currentDevice.ID,
                         errorMessage.Fehlernummer,
                        logEntry.LogDate,
                        errorMessage.SubDevice.ToString(),
                        errorMessage.SubNT_Stringcontrol);

                errorRow.InsertTimestamp = DateTime.Now;

                errorRow.ErrorMessageEX = errorMessage.ErrorMessageEx;
                errorRow.LogFilePosition = logEntry.FilePosition;

                errorRow.ErrorVariety = errorMessage.FehlerArt;
                errorRow.ErrorType = errorMessage.FehlerTyp;
                errorRow.SendErrorMessage = errorMessage.MSGSenden;

                errorRow.ErrorDeviceType = errorMessage.DeviceGroup;
                errorRow.ErrorAdditionalInfoType = errorMessage.WRSpezialMSG.ToString();

                errorRow.ErrorAdditionalInfo = errorMessage.WRSpezialMSGZusatzInfo;
                errorRow.StringControl_SubNT = errorMessage.SubNT_Stringcontrol;

                // The datalogger ID comes from the current device field, which may differ from the
                // currentDevice argument.
                if (m_Device != null)
                {
                    errorRow.DataloggerID = m_Device.PVSystem.DataloggerID;
                }
                else
                {
                    errorRow.DataloggerID = "not defined!";
                }

            }
            catch (Exception)
            {
                if (log.IsDebugEnabled)
                {
                    log.Warn(String.Format("Doppelter Wert bei Error Collection: DeviceID:{0} <{1}> Row: {2}", currentDevice, logEntry.LogDate, logEntry.ToString()));
                }
            }
        }


        #endregion

        #region members

        /// <summary>
        /// Die aktuelle Device
        /// </summary>
        protected DBDevice m_Device = new DBDevice();
        /// <summary>
        /// der letzte Download Datum/Zeit.
        /// </summary>
        private DateTime m_LastDownload;
        /// <summary>
        /// Key = Zeit (DateTime), Value = logEntry
        /// </summary>
        protected ArrayList _Datensaetze = new ArrayList();

        /// <summary>
        /// Tageswerte für Energythings (Sonnendose!!)
        /// fuer Energymodul etc.
        /// </summary>
        protected Hashtable m_DeviceEnergy = new Hashtable();
        #endregion
    }


    /// <summary>
    /// BCBaseRohdaten
    /// </summary>
    /// <remarks>
    /// Hilfs-Klasse fuer Speichern von Werte von LogEntry
    /// </remarks>
    public class BCBaseRohdaten
    {
        public LogEntry m_LogEntry;

        public bool m_Endian = true;

        #region Hilfsmethoden


        /// <summary>
        /// Umwandeln von Hex nach dez. In einem Byte
        /// </summary>
        /// <param name="signed"></param>
        /// <returns></returns>
        internal Int64 getVal(int B0, bool signed)
        {
            Int64 ret = 0;
            Hex2Dez hd = new Hex2Dez();
            hd.Byte0 = m_LogEntry.Values[B0];
            // Signed reads take the byte as two's complement, so 0xFF gives -1 rather than 255.
            if (signed) ret = hd.toSigned8();
            else ret = hd.toInt();
            return ret;
        }

        /// <summary>
        /// Umwandeln von Hex nach dez. In zwei Bytes
        /// </summary>
        /// <param name="signed"></param>
        /// <returns></returns>
        internal Int64 getVal(int B0, int B1, bool signed)
        {
            Int64 ret = 0;
            Hex2Dez hd = new Hex2Dez();
            hd.Byte0 = m_LogEntry.Values[B0];
            hd.Byte1 = m_LogEntry.Values[B1];
            // The byte order for multi-byte values comes from m_Endian, which defaults to big
            // endian; the one-byte overload has no order to set.
            hd.BigEndian = m_Endian;
            if (signed) ret = hd.toSigned16();
            else ret = hd.toInt();
            return ret;
        }


        /// <summary>
        /// Umwandeln von Hex nach dez. Für vier Bytes e.g. Energy-Kanalel
        /// </summary>
        /// <returns></returns>
        internal Int64 getVal(int B0, int B1, int B2, int B3)
        {
            Hex2Dez hd = new Hex2Dez();
            hd.Byte0 = m_LogEntry.Values[B0];
            hd.Byte1 = m_LogEntry.Values[B1];
            hd.Byte2 = m_LogEntry.Values[B2];
            hd.Byte3 = m_LogEntry.Values[B3];
            hd.BigEndian = m_Endian;
            return hd.toInt();
        }

        #endregion    
    }
}
