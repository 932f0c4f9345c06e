namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// How the park (all plants) is drawn. The main window opens the park as TotalView or
    /// CompareView, which frmPark reads as Yearly (total view) and Positions (inverters compared
    /// per kWp); the start page draws the Month view.
    /// </summary>
    public enum ParkView
    {
        Yearly,
        Positions,
        Month,
        TotalView = Yearly,
        CompareView = Positions
    }
}
