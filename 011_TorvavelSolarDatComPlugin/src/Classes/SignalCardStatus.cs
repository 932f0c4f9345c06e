using System;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// SignalCardStatus description
    /// </summary>
    [Serializable]
    public class SignalCardStatus
    {
        #region constants
        /// <summary>
        /// according to Protocol specification LNconfig.doc Paragraph 4.10.1
        /// </summary>
        private const byte sigCardInstalled = 0x01;
        /// <summary>
        /// according to Protocol specification LNconfig.doc Paragraph 4.10.1
        /// </summary>
        private const byte jumperTempErrors = 0x02;
        /// <summary>
        /// according to Protocol specification LNconfig.doc Paragraph 4.10.1
        /// </summary>
        private const byte alarmOn = 0x04;
        #endregion

        #region properties
        /// <summary>
        /// indecates that the SignalCard was found.
        /// </summary>
        private bool statusSigCardInstalled;

        /// <summary>
        /// True - After a reset of the signalcard there were temperaturerange errors.
        /// </summary>
        private bool statusJumperTempErrors;

        /// <summary>
        /// Signal from I/O from SignalCard.
        /// </summary>
        private bool statusAlarmOn;

        /// <summary>
        /// original signlacardstatus.
        /// </summary>
        private readonly byte stat;
        #endregion
        #region "constructor and destructor "

        /// <summary>
        /// Wraps the flag that setAll() derives from bit 0x01 of the received status byte. It stays
        /// false until setAll() is called.
        /// </summary>
        public bool StatusSigCardInstalled
        {
            get
            {
                return statusSigCardInstalled;
            }
            set
            {
                statusSigCardInstalled = value;
            }
        }

        public bool StatusJumperTempErrors
        {
            get
            {
                return statusJumperTempErrors;
            }
            set
            {
                statusJumperTempErrors = value;
            }
        }

        public bool StatusAlarmOn
        {
            get
            {
                return statusAlarmOn;
            }
            set
            {
                statusAlarmOn = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalCardStatus"/> class.
        /// </summary>
        /// <param name="status">Received status.</param>
        public SignalCardStatus(byte status)
        {
            // Only the raw byte is kept here. The three flags are cleared and filled in later by
            // setAll(), so a new instance reports everything as false until then.
            stat = status;
            StatusAlarmOn = false;
            StatusJumperTempErrors = false;
            statusSigCardInstalled = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// true if the signalcard is fitted.
        /// </summary>
        /// <returns></returns>
        private bool SigCardInstalled()
        {
            // Bit test against the mask. For example, a status of 0x05 has bits 0x01 and 0x04 set,
            // so the card is installed and the alarm is on, with no jumper temperature errors.
            return (Convert.ToByte(stat) & sigCardInstalled) == sigCardInstalled;
        }
        /// <summary>
        /// to set sigCardInstalled to 1.
        /// </summary>
        private void setSigCardInstalled()
        {
            // The flag is only ever raised here, never cleared. A second setAll() on the same byte
            // gives the same result.
            if (SigCardInstalled())
                StatusSigCardInstalled = true;
        }

        /// <summary>
        /// true, if the I/O from the signalcard is on
        /// </summary>
        /// <returns></returns>
        private bool AlarmOn()
        {
            return (Convert.ToByte(stat) & alarmOn) == alarmOn;
        }
        /// <summary>
        /// to set the statusAlarmOn true 
        /// </summary>
        private void setAlamrOn()
        {
            if (AlarmOn())
            {
                StatusAlarmOn = true;
            }
        }

        /// <summary>
        /// there were Jumper Temperature errors, if the inverter was restarted.
        /// </summary>
        /// <returns></returns>
        private bool JumperTempErrors()
        {
            return (Convert.ToByte(stat) & jumperTempErrors) == jumperTempErrors;
        }

        /// <summary>
        /// to set statusJumperTempErrors true
        /// </summary>
        private void setJumperTempErrors()
        {
            if (JumperTempErrors())
                StatusJumperTempErrors = true;
        }

        /// <summary>
        /// sets all status.
        /// </summary>
        public void setAll()
        {
            // The order of these three calls does not matter, because each reads a different bit
            // of the same stored byte.
            setSigCardInstalled();
            setJumperTempErrors();
            setAlamrOn();
        }
        #endregion


    }
}
