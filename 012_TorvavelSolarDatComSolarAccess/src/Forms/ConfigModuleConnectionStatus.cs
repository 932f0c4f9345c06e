namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// The answer frmDaloModem sends back for MessageBoxType.ConnectionModified
    /// (ConfigDialog.SendMessageBoxResult): Deleted (the user pressed OK, the result the logger
    /// gets for an OK elsewhere, see frmDaloServiceMessages) lets the logger drop the connection,
    /// Undefined leaves it.
    /// </summary>
    public enum ConfigModuleConnectionStatus : ushort
    {
        Undefined = 0,
        Deleted = 1
    }
}
