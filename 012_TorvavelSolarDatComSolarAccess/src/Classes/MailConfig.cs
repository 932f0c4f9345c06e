/*
 * Holds mail-sending settings: dial-up use and name, mail and POP3 servers, sender address and
 * display name, login credentials, timeouts, retry count, SMTP port, SSL and logging flags, plus
 * enum choices for address check, server check and encoding. It only stores values and does no
 * validation, lookup or sending itself. The thirteen-argument constructor sets thirteen fields.
 * AddressCheck, ServerCheck, myEncoding, SMTPLogin, POP3Login and SSL are left at their defaults
 * and can only be changed through their property setters. The parameterless constructor leaves
 * every field at its default.
 */
using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class MailConfig
    {
        /// <summary>
        /// NoCheck is the first member (value 0) and the default held in _AddressCheck.
        /// </summary>
        public enum CheckAddress
        {
            NoCheck,
            SyntaxCheck
        }
        /// <summary>
        /// Options for how much checking of the server is asked for. This class only records the
        /// choice, with NoCheck as the default.
        /// </summary>
        public enum CheckServer
        {
            NoCheck,
            SyntaxCheck,
            DNS,
            Ping
        }
        /// <summary>
        /// Encoding choice for messages. MIME is the first member and the default.
        /// </summary>
        public enum MyEncoding
        {
            MIME,
            UU
        }

        /// <summary>
        /// Until a constructor argument or setter changes them, the bools are false, the strings
        /// null and the numbers 0.
        /// </summary>
        private bool _DFUE=false;
        private string _DFUEName = null;
        private string _MailServer = null;
        private string _SenderAddress = null;
        private string _ShownName = null;
        /// <summary>
        /// Backs the SMTPLogin property. Neither constructor sets it.
        /// </summary>
        private bool _SmptLogin = false;
        private bool _POP3Login = false;
        private string _POP3Server = null;
        private string _UserName = null;
        /// <summary>
        /// Stored exactly as passed and returned unchanged by the UserPassword getter.
        /// </summary>
        private string _UserPassword = null;
        /// <summary>
        /// Units are not fixed by this class. A value of 0 is just the unset default.
        /// </summary>
        private Int32 _ConnectionTimeout = 0;
        private Int32 _MessageTimeout = 0;
        /// <summary>
        /// Number of attempts as given. Nothing here enforces a minimum, so 0 or a negative value
        /// is kept as it is.
        /// </summary>
        private Int32 _ConnectionTrials = 0;
        /// <summary>
        /// Defaults to 0, not to any standard SMTP port, so a caller must set a real port.
        /// </summary>
        private Int32 _SMTPPort = 0;
        private MyEncoding _myEncoding = MyEncoding.MIME;
        private CheckAddress _AddressCheck = CheckAddress.NoCheck;
        private CheckServer _ServerCheck = CheckServer.NoCheck;
        private bool _LogEmail = false;
        private bool _SSL = false;

        public CheckAddress AddressCheck
        {
            get { return _AddressCheck; }
            set { _AddressCheck = value; }
        }

        public bool SSL
        {
            get { return _SSL; }
            set { _SSL = value; }
        }

        /// <summary>
        /// The property name differs from its backing field _SmptLogin, and both refer to the same
        /// value.
        /// </summary>
        public bool SMTPLogin
        {
            get { return _SmptLogin; }
            set { _SmptLogin = value; }
        }

        public bool POP3Login
        {
            get { return _POP3Login; }
            set { _POP3Login = value; }
        }

        /// <summary>
        /// Exposes the MyEncoding choice. The lowercase property name matches the field rather than
        /// the enum.
        /// </summary>
        public MyEncoding myEncoding
        {
            get { return _myEncoding; }
            set { _myEncoding = value; }
        }

        public bool DFUE
        {
            get { return _DFUE; }
            set { _DFUE = value; }
        }
        public string DFUEName
        {
            get { return _DFUEName; }
            set { _DFUEName = value; }
        }

        public string MailServer
        {
            get { return _MailServer; }
            set { _MailServer = value; }
        }

        public string SenderAddress
        {
            get { return _SenderAddress; }
            set { _SenderAddress = value; }
        }

        public string ShownName
        {
            get { return _ShownName; }
            set { _ShownName = value; }
        }

        public string POP3Server
        {
            get { return _POP3Server; }
            set { _POP3Server = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public string UserPassword
        {
            get { return _UserPassword; }
            set { _UserPassword = value; }
        }

        public Int32 ConnectionTimeout
        {
            get { return _ConnectionTimeout; }
            set { _ConnectionTimeout = value; }
        }

        public Int32 MessageTimeout
        {
            get { return _MessageTimeout; }
            set { _MessageTimeout = value; }
        }

        public Int32 ConnectionTrials
        {
            get { return _ConnectionTrials; }
            set { _ConnectionTrials = value; }
        }

        public Int32 SMTPPort
        {
            get { return _SMTPPort; }
            set { _SMTPPort = value; }
        }

        public CheckServer ServerCheck
        {
            get { return _ServerCheck; }
            set { _ServerCheck = value; }
        }

        public bool LogEmail
        {
            get { return _LogEmail; }
            set { _LogEmail = value; }
        }




        /// <summary>
        /// Erzeugt eine Instanz der Mailkonfigurations Klasse
        /// </summary>
        /// <param name="_DFUE">DFÜ-Verbindung benutzen?</param>
        /// <param name="_DFUEName">DFÜ-Verbindungsname</param>
        /// <param name="_MailServer">Adresse des Mail-Servers</param>
        /// <param name="_SenderAddress">Adresse des Absenders</param>
        /// <param name="_ShownName">Angezeigter Name des Absenders</param>
        /// <param name="_POP3Server">Adresse des POP3-Servers</param>
        /// <param name="_UserName">Benutzername</param>
        /// <param name="_UserPassword">Passwort</param>
        /// <param name="_ConnectionTimeout">Verbindungstimeout</param>
        /// <param name="_MessageTimeout">Nachrichtentimeout</param>
        /// <param name="_ConnectionTrials">Anzahl der Versuche</param>
        /// <param name="_SMTPPort">SMTP-Port</param>
        /// <param name="_LogEmail">Logdatei für eMail aktivieren</param>
        public MailConfig(bool _DFUE, string _DFUEName, string _MailServer, string _SenderAddress, string _ShownName, string _POP3Server, string _UserName, string _UserPassword, Int32 _ConnectionTimeout, Int32 _MessageTimeout, Int32 _ConnectionTrials, Int32 _SMTPPort,bool _LogEmail)
        {
            // Each parameter has the same name as its field. Without the this. qualifier, the
            // assignment would only write the parameter back to itself and leave the field at its
            // default.
            this._DFUE = _DFUE;
            this._DFUEName = _DFUEName;
            this._MailServer = _MailServer;
            this._SenderAddress = _SenderAddress;
            this._ShownName = _ShownName;
            this._POP3Server = _POP3Server;
            this._UserName = _UserName;
            this._UserPassword = _UserPassword;
            this._ConnectionTimeout = _ConnectionTimeout;
            this._MessageTimeout = _MessageTimeout;
            this._ConnectionTrials = _ConnectionTrials;
            this._SMTPPort = _SMTPPort;
            this._LogEmail = _LogEmail;

        }

        /// <summary>
        /// Erzeugt eine weitere Instanz der Klasse MailConfig
        /// </summary>
        public MailConfig()
        { 
        }
    }
}
