using System;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Konkrete Implementierung des Schlüssels für das Domain-Objekt LogError
    /// </summary>
    [Serializable]
    public class DBLogErrorID
    {
        #region private attributes

        private int m_ErrorID;
        private int m_DeviceID;
        /// <summary>
        /// Starts at 1 Jan 1900 rather than DateTime.MinValue until a log date is assigned. Key
        /// equality and hashing see this value for unset dates.
        /// </summary>
        private DateTime m_LogDate = new DateTime(1900, 1, 1);
		private string m_ErrorSubdevice;
		/// <summary>
		/// Stays -1 until a sub-node type is set. It is part of the key, so all entries left unset
		/// share -1.
		/// </summary>
		private int m_StringControlSubNodeType = -1;

        #endregion

        #region public attributes

        /// <summary>
        /// Anwenderspezifische ID des Errors
        /// </summary>
        public int ErrorID
        {
            get { return m_ErrorID; }
            set { m_ErrorID = value; }
        }
        /// <summary>
        /// ID des Device, welchem der Fehler zugeordnet ist
        /// </summary>
        public int DeviceID
        {
            get { return m_DeviceID; }
            set { m_DeviceID = value; }
        }
        /// <summary>
        /// Zeitstempel der, des Fehlers
        /// </summary>
        public DateTime LogDate
        {
            get { return m_LogDate; }
            set { m_LogDate = value; }
        }
        /// <summary>
        /// Name des im Gerät (Device) angesprochene Subdevice (z. B. RSCSN)
        /// </summary>
        public string ErrorSubdevice
        {
            get { return m_ErrorSubdevice; }
            set { m_ErrorSubdevice = value; }
        }
        /// <summary>
        /// String Control, Lüfter, usw.
        /// </summary>
        public int StringControlSubNodeType
        {
            get { return m_StringControlSubNodeType; }
            set { m_StringControlSubNodeType = value; }
        }

        #endregion

        /// <summary>
        /// Überprüft alle Attribute des DBLogErrorID Objekts ob sie gleich sind.
        /// </summary>
        /// <param name="obj">Object mit dem dieses Objekt verglichen wird.</param>
        /// <returns>true wenn alle Attribute gleich sind, sonst false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            DBLogErrorID dblog = obj as DBLogErrorID;
            if (dblog == null) return false;

            // A key matches only when all five parts match, including StringControlSubNodeType and
            // ErrorSubdevice. The same error on the same device at the same time is therefore a
            // separate entry per sub-device. The string comparison is ordinal and case-sensitive,
            // and two null sub-device names count as equal. DateTime == compares ticks only and
            // ignores Kind.
            return (
                m_ErrorID == dblog.m_ErrorID
                && m_DeviceID == dblog.m_DeviceID
                && m_LogDate == dblog.m_LogDate
                && m_StringControlSubNodeType == dblog.m_StringControlSubNodeType
                && m_ErrorSubdevice == dblog.m_ErrorSubdevice
                );
        }
        public override int GetHashCode()
        {
            // The parts are joined without separators, so ErrorID 12 with DeviceID 3 gives the
            // same text prefix "123" as ErrorID 1 with DeviceID 23. Such keys share a hash but
            // still differ under Equals. A null ErrorSubdevice adds nothing to the string. LogDate
            // is formatted with the current culture, so hash values are only comparable within one
            // culture setting.
            string strGetHashCode = m_ErrorID.ToString()
                + m_DeviceID.ToString()
                + m_LogDate.ToString()
                + m_StringControlSubNodeType.ToString()
                + m_ErrorSubdevice;
            return strGetHashCode.GetHashCode();
        }
    }

    /// <summary>
    /// Konkrete Implementierung des Domain-Objekts LogError
    /// </summary>
    [Serializable]
    public class DBLogError :  DomainObject<DBLogErrorID>, IDBLogEntry
    {
        #region private attributes

        private long m_ChannelID;
        private long m_ErrorType;
        /// <summary>
        /// Each timestamp starts at 1 Jan 1900 until it is set, so an unsent message or an
        /// unwritten audit field reads as that date, not as null.
        /// </summary>
        private DateTime m_ErrorMessageSentDate = new DateTime(1900, 1, 1);
        private DateTime m_InsertTimestamp = new DateTime(1900, 1, 1);
        private DateTime m_UpdateTimestamp = new DateTime(1900, 1, 1);
        private string m_ErrorDeviceType;
        private long m_SendErrorMessage;
        private long m_UpdateUser;
        private string m_ErrorAdditionalInfo;
        private string m_DataloggerID;
        private long m_ErrorVariety;
        private string m_ErrorAdditionalInfoType;
		private int m_ErrorMessageEX;
		private string m_LogFilePosition;

        #endregion

        #region public attributes

        /// <summary>
        /// Artikelnummer eines Sensorkanals (Channel) dem der Fehler zugeordnet ist
        /// </summary>
        public long ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }
        /// <summary>
        /// Typ des Fehlers (1 - RS485, 2 - Line, 3 - Field, 4 - Config)
        /// </summary>
        public long ErrorType
        {
            get { return m_ErrorType; }
            set { m_ErrorType = value; }
        }
        /// <summary>
        /// Typ des Geräts (Device)
        /// </summary>
        public string ErrorDeviceType
        {
            get { return m_ErrorDeviceType; }
            set { m_ErrorDeviceType = value; }
        }
        /// <summary>
        /// Flag ob Fehlernachricht versendet wird (1 - versendet, 0 - nicht versendet)
        /// </summary>
        public long SendErrorMessage
        {
            get { return m_SendErrorMessage; }
            set { m_SendErrorMessage = value; }
        }
        /// <summary>
        /// Zeitstempel des letztverschicktn Fehlernachricht
        /// </summary>
        public DateTime ErrorMessageSentDate
        {
            get { return m_ErrorMessageSentDate; }
            set { m_ErrorMessageSentDate = value; }
        }
        /// <summary>
        /// Zeitstempel des Ersterstellung des Logger-Fehlers
        /// </summary>
        public DateTime InsertTimestamp
        {
            get { return m_InsertTimestamp; }
            set { m_InsertTimestamp = value; }
        }
        /// <summary>
        /// Zeitstempel der letzten Änderung des Logger-Eintrags
        /// </summary>
        public DateTime UpdateTimestamp
        {
            get { return m_UpdateTimestamp; }
            set { m_UpdateTimestamp = value; }
        }
        /// <summary>
        /// Benutzer, der den Logger-Eintrag geändert hat
        /// </summary>
        public long UpdateUser
        {
            get { return m_UpdateUser; }
            set { m_UpdateUser = value; }
        }
        /// <summary>
        /// bei verschiedenen Fehlervarietäten kann es auch noch eine zusätzliche Info geben
        /// z.B. bei ACY Fehler bei ACX wird noch die Einstellungsvarietät mitgeschickt
        /// </summary>
        public string ErrorAdditionalInfo
        {
            get { return m_ErrorAdditionalInfo; }
            set { m_ErrorAdditionalInfo = value; }
        }
        /// <summary>
        ///  ID des Dataloggers bei Onlineverbindung zum Torvavel Solar.Web
        /// </summary>
        public string DataloggerID
        {
            get { return m_DataloggerID; }
            set { m_DataloggerID = value; }
        }
        /// <summary>
        /// wird aus dem Gerät ausgelesen, Kommunikationsparameter fehlt noch
        /// </summary>
        public long ErrorVariety
        {
            get { return m_ErrorVariety; }
            set { m_ErrorVariety = value; }
        }
        /// <summary>
        /// wird zu jedem Fehler geschickt
        /// </summary>
        public string ErrorAdditionalInfoType
        {
            get { return m_ErrorAdditionalInfoType; }
            set { m_ErrorAdditionalInfoType = value; }
        }
		/// <summary>
		/// Fehlersatzidentifikation
		/// </summary>
		public int ErrorMessageEX
		{
			get { return m_ErrorMessageEX; }
			set { m_ErrorMessageEX = value; }
		}
		/// <summary>
		/// Position in Logdateien f. Prozessorboard
		/// </summary>
		public string LogFilePosition
		{
			get { return m_LogFilePosition; }
			set { m_LogFilePosition = value; }
		}


		#endregion

		/// <summary>
		/// Returns the composite key held by the base class, typed as object for the IDBLogEntry
		/// contract.
		/// </summary>
		public object getID()
		{
			return ID;
		}

        /// <summary>
        /// Überprüft alle Attribute des Domainobjekts LogError ob sie gleich sind.
        /// </summary>
        /// <param name="obj">Object mit dem dieses Objekt verglichen wird.</param>
        /// <returns>true wenn alle Attribute gleich sind, sonst false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            DBLogError dblog = obj as DBLogError;
            if (dblog == null) return false;

            // Two entries count as equal when their key, ErrorVariety and ErrorDeviceType match,
            // regardless of the other fields. Take this into account before using entries in
            // sets, dictionaries or collection lookups.
            return (
                object.Equals(ID, dblog.ID)
                && dblog.m_ErrorVariety == m_ErrorVariety 
                && dblog.ErrorDeviceType == ErrorDeviceType
                );
        }
        public override int GetHashCode()
        {
            // The hash comes from the key, which Equals also compares.
            return ID == null ? 0 : ID.GetHashCode();
        }

	}
}
