/*
 * Holds modem, e-mail, SMS-centre, Dalo, SolarWeb and event-log settings as private fields behind
 * pass-through properties, with no constructor, validation or behaviour, so a new instance holds
 * null strings, zero numbers, false flags and enum values of zero until a caller sets each
 * property.
 */
using Torvavel.Solar.DatCom.Utils;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Zusammenfassung für ConfigModuleObject.
	/// </summary>
	public class ConfigModuleObject
	{
		#region Constants

		#endregion
		
		#region Fields

		/// <summary>
		/// The enum types in this class come from Globals in the Utils namespace imported above;
		/// the properties below spell the same types out in fully qualified form, which refers to
		/// the same types.
		/// </summary>
		private Globals.ModemType _Modem;
		/// <summary>
		/// No unit or range is enforced here: any integer assigned through ModemMaxDialTime,
		/// including zero or a negative value, is stored and returned unchanged.
		/// </summary>
		private int _ModemMaxDialTime;
		private string _ModemInitializeString;
		
		/// <summary>
		/// The user names and passwords in this group and the ones below are kept exactly as the
		/// strings assigned, and an unset string stays null rather than empty, so readers of these
		/// properties need to handle null.
		/// </summary>
		private string _EmailDFUDialNumber;
		private string _EmailDFUUsername;
		private string _EmailDFUPassword;
		private string _EmailSmtpServer;
		private string _EmailSendAddress;
		private string _EmailPOP3Server;
		private string _EmailPOP3Username;
		private string _EmailPOP3Password;
		/// <summary>
		/// Until assigned, this holds the SecurityLevel value numbered zero, whether or not that
		/// number is a named member of the enum.
		/// </summary>
		private Globals.SecurityLevel _EmailSecurityLevel;
		
		/// <summary>
		/// Each Dalo On flag sits beside the number or receiver it pairs with, but nothing here
		/// ties them together, so DaloServiceSMSOn can be true while DaloServiceSMSNumber is still
		/// null.
		/// </summary>
		private string _DaloUserPassword;
		private bool _DaloServiceLedOn;
		private int _DaloServiceOnOffTime;
		/// <summary>
		/// Plain int with no range check, so a value such as 99 or -99 is kept and read back as is.
		/// </summary>
		private int _DaloTimeZone;
		private string _DaloSystemIdentity;
		private bool _DaloServiceSMSOn;
		private string _DaloServiceSMSNumber;
		private bool _DaloServiceFaxOn;
		private string _DaloServiceFaxNumber;
		private bool _DaloServiceMailOn;
		private string _DaloServiceMailReceiver;

		private string _SMSCenterNumber;
		private string _SMSCenterPassword;
		/// <summary>
		/// Until assigned, this holds the DialType value numbered zero.
		/// </summary>
		private Globals.DialType _SMSCenterDialType;

		private bool _SolarWebOn;
		/// <summary>
		/// The hour is not limited to 0 through 23 here: assigning 24 stores 24 and
		/// SolarWebSendHour returns 24.
		/// </summary>
		private int _SolarWebSendHour;
		private string _SolarWebReceiver;

		/// <summary>
		/// Starts false; its property is declared next to Modem rather than in field order, which
		/// has no effect on the stored values.
		/// </summary>
		private bool _EventlogOn;

		#endregion

		#region Events

		#endregion

		#region Properties

		/// <summary>
		/// Every property below reads and writes only its own field, with no side effects, events
		/// or change notification, so setting one never changes another.
		/// </summary>
		public Torvavel.Solar.DatCom.Utils.Globals.ModemType Modem
		{
			get { return _Modem;  }
			set { _Modem = value; }
		}
		
		public bool EventlogOn
		{
			get { return _EventlogOn;  }
			set { _EventlogOn = value; }
		}

		public int ModemMaxDialTime
		{
			get { return _ModemMaxDialTime; }
			set { _ModemMaxDialTime = value; }
		}

		public string ModemInitializeString
		{
			get { return _ModemInitializeString; }
			set { _ModemInitializeString = value; }
		}

		public string EmailDFUDialNumber
		{
			get { return _EmailDFUDialNumber; }
			set { _EmailDFUDialNumber = value; }
		}

		public string EmailDFUUsername
		{
			get { return _EmailDFUUsername; }
			set { _EmailDFUUsername = value; }
		}

		public string EmailDFUPassword
		{
			get { return _EmailDFUPassword; }
			set { _EmailDFUPassword = value; }
		}

		public string EmailSmtpServer
		{
			get { return _EmailSmtpServer; }
			set { _EmailSmtpServer = value; }
		}

		public string EmailSendAddress
		{
			get { return _EmailSendAddress; }
			set { _EmailSendAddress = value; }
		}

		public string EmailPOP3Server
		{
			get { return _EmailPOP3Server; }
			set { _EmailPOP3Server = value; }
		}

		public string EmailPOP3Username
		{
			get { return _EmailPOP3Username; }
			set { _EmailPOP3Username = value; }
		}

		public string EmailPOP3Password
		{
			get { return _EmailPOP3Password; }
			set { _EmailPOP3Password = value; }
		}

		public Torvavel.Solar.DatCom.Utils.Globals.SecurityLevel EmailSecurityLevel
		{
			get { return _EmailSecurityLevel; }
			set { _EmailSecurityLevel = value; }
		}

		public string DaloUserPassword
		{
			get { return _DaloUserPassword; }
			set { _DaloUserPassword = value; }
		}

		public bool DaloServiceLedOn
		{
			get { return _DaloServiceLedOn; }
			set { _DaloServiceLedOn = value; }
		}

		public int DaloServiceOnOffTime
		{
			get { return _DaloServiceOnOffTime; }
			set { _DaloServiceOnOffTime = value; }
		}
		
		public int DaloTimeZone
		{
			get { return _DaloTimeZone; }
			set { _DaloTimeZone = value; }
		}
		
		public string DaloSystemIdentity
		{
			get { return _DaloSystemIdentity; }
			set { _DaloSystemIdentity = value; }
		}

		public bool DaloServiceSMSOn
		{
			get { return _DaloServiceSMSOn; }
			set { _DaloServiceSMSOn = value; }
		}

		public string DaloServiceSMSNumber
		{
			get { return _DaloServiceSMSNumber; }
			set { _DaloServiceSMSNumber = value; }
		}

		public bool DaloServiceFaxOn
		{
			get { return _DaloServiceFaxOn; }
			set { _DaloServiceFaxOn = value; }
		}
		
		public string DaloServiceFaxNumber
		{
			get { return _DaloServiceFaxNumber; }
			set { _DaloServiceFaxNumber = value; }
		}

		public bool DaloServiceMailOn
		{
			get { return _DaloServiceMailOn; }
			set { _DaloServiceMailOn = value; }
		}
		
		public string DaloServiceMailReceiver
		{
			get { return _DaloServiceMailReceiver; }
			set { _DaloServiceMailReceiver = value; }
		}

		public string SMSCenterNumber
		{
			get { return _SMSCenterNumber; }
			set { _SMSCenterNumber = value; }
		}

		public string SMSCenterPassword
		{
			get { return _SMSCenterPassword; }
			set { _SMSCenterPassword = value; }
		}

		public Torvavel.Solar.DatCom.Utils.Globals.DialType SMSCenterDialType
		{
			get { return _SMSCenterDialType; }
			set { _SMSCenterDialType = value; }
		}

		public bool SolarWebOn
		{
			get { return _SolarWebOn; }
			set { _SolarWebOn = value; }
		}

		public int SolarWebSendHour
		{
			get { return _SolarWebSendHour; }
			set { _SolarWebSendHour = value; }
		}
		
		public string SolarWebReceiver
		{
			get { return _SolarWebReceiver; }
			set { _SolarWebReceiver = value; }
		}
		
		#endregion
	}
}
