using System;

namespace Torvavel.Solar.DatCom.Utils
{
    /// <summary>
    /// Values shared by all layers.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// Stands for "no date" in date columns that must not be null, e.g. a message that was
        /// never sent or a channel that was never downloaded.
        /// </summary>
        public static readonly DateTime DBNULL = new DateTime(1900, 1, 1);

        /// <summary>
        /// Modem of the datalogger. RT, V22bis, V32, GSM and UMTS follow the datalogger items 230
        /// to 234 as frmDaloModem writes them; Internal, External, Internal56k and External56k are
        /// the names the main window gives the items 230 to 233; Analog is what it tests for the
        /// modem message: the external analogue modem, for which frmDaloModem offers fax and e-mail.
        /// </summary>
        public enum ModemType
        {
            RT,
            V22bis,
            V32,
            GSM,
            UMTS,
            Internal = RT,
            External = V22bis,
            Internal56k = V32,
            External56k = GSM,
            Analog = V22bis
        }

        /// <summary>
        /// Dial method of the SMS centre (datalogger items 223 and 224).
        /// </summary>
        public enum DialType
        {
            Tone,
            Pulse
        }

        /// <summary>
        /// Login of the datalogger's mail account (datalogger item 618). NoCheck, POP3Check and
        /// SMTPAuthentification are the values 0, 1 and 2 as frmDaloEmailConfig writes and reads
        /// them; SSL, SSTLS and TLS are the names the main window gives the same values.
        /// </summary>
        public enum SecurityLevel
        {
            NoCheck,
            POP3Check,
            SMTPAuthentification,
            SSL = NoCheck,
            SSTLS = POP3Check,
            TLS = SMTPAuthentification
        }
    }
}
