namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Ids of the datalogger's configuration message boxes (MessageBoxArgs.MsgBoxId) that
    /// frmDaloModem answers. The other forms compare the numbers directly (4096.., see
    /// frmDaloServiceMessages and frmDaloSolarWeb); 4099 is the one the modem settings use.
    /// </summary>
    public enum MessageBoxType : ushort
    {
        /// <summary>
        /// The modem connection was changed: the logger asks whether the present connection may
        /// be dropped.
        /// </summary>
        ConnectionModified = 4099
    }
}
