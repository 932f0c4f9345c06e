namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Opened by the tree's "Sensor" settings entry: tells that each sensor card's settings are reached through the entries below it.
	/// </summary>
	public class frmSensorenOverview : SettingsGroupOverview
	{
		public frmSensorenOverview()
			: base("frmSensorenOverview", "frmMain.Sensor", "SensorOverviewHint")
		{
		}
	}
}
