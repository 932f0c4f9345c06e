using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.SolarAccess.Classes;

namespace Torvavel.Solar.DatCom.SolarAccess.Properties
{
	/// <summary>
	/// The user's settings of SolarAccess (per user, kept by the settings provider beside the
	/// user's profile): the language, the main window's state and size, the mail configuration
	/// and the start page's image. The defaults stand here only (see app.config).
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Set before the program restarts itself after a language change, so that the new
		/// instance is let through the single-instance check once.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool ChangedLng
		{
			get { return (bool)this["ChangedLng"]; }
			set { this["ChangedLng"] = value; }
		}

		/// <summary>
		/// The language chosen by the user; the invariant culture (the default) means none.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public CultureInfo CultureInformation
		{
			get { return (CultureInfo)this["CultureInformation"]; }
			set { this["CultureInformation"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("Normal")]
		public FormWindowState WindowState
		{
			get { return (FormWindowState)this["WindowState"]; }
			set { this["WindowState"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("1024, 768")]
		public Size WindowSize
		{
			get { return (Size)this["WindowSize"]; }
			set { this["WindowSize"] = value; }
		}

		/// <summary>
		/// The mail configuration of frmMailConfiguration; null until the user has saved one.
		/// </summary>
		[UserScopedSetting]
		[SettingsSerializeAs(SettingsSerializeAs.Xml)]
		public MailConfig Mail
		{
			get { return (MailConfig)this["Mail"]; }
			set { this["Mail"] = value; }
		}

		/// <summary>
		/// File name of the user's own start page picture; empty for the built-in one.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string StartsiteImage
		{
			get { return (string)this["StartsiteImage"]; }
			set { this["StartsiteImage"] = value; }
		}
	}
}
