namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Opened by the tree's "Settings" entry of a connected plant: tells that the settings of each device are reached through the entries below it.
	/// </summary>
	public class frmSettingsOverview : SettingsGroupOverview
	{
		public frmSettingsOverview()
			: base("frmSettingsOverview", "frmMain.Settings", "SettingsOverviewHint")
		{
		}
	}
}
