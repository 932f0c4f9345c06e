namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Opened by the tree's string control settings entry: tells that each string control's settings are reached through the entries below it.
	/// </summary>
	public class frmStrctrlOverview : SettingsGroupOverview
	{
		public frmStrctrlOverview()
			: base("frmStrctrlOverview", "frmMain.Strctrl", "StrctrlOverviewHint")
		{
		}
	}
}
