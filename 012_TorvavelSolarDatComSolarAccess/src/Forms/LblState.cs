namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// The view of frmToolsInverter1 whose values are loaded: the tab handler sets SETUPMENU,
    /// SERVICEMENU, ENS, ERRORCNT and MASTERMPPT, and a change of inverter reloads NONE (setup),
    /// SERVICE, ENS, ERRCNT and MANUAL_MASTER; the pairs name the same view.
    /// </summary>
    public enum LblState
    {
        NONE,
        SERVICE,
        ENS,
        ERRCNT,
        MANUAL_MASTER,
        SETUPMENU = NONE,
        SERVICEMENU = SERVICE,
        ERRORCNT = ERRCNT,
        MASTERMPPT = MANUAL_MASTER
    }
}
