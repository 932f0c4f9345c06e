namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// The keys frmToolsInverter1 records in changedControls for each setting the user edits;
    /// SendCommands sends one command per key. The IG Plus handlers use the numbers directly:
    /// 5 DC config, 6 AC frequency, 7 AC voltage, 8 grid monitor time, 16 master selection,
    /// 17 isolation warning, 48 reconnect time.
    /// </summary>
    public enum ChangedControlStruct : byte
    {
        SKC_PANELTEMP = 1,
        SKC_OUTSIDETEMP = 2,
        SKC_IRRADIATION = 3,
        SKC_ENERGYUSE = 4,
        DC_CFG = 5,
        AC_FRQ_CFG = 6,
        AC_VOLT_CFG = 7,
        AC_MON_TIME = 8,
        SMS = 9,
        CURENT = 10,
        CUR_RUP_ = 11,
        BL_MODE = 12,
        STATUS = 13,
        ENS_CMD = 14,
        ENS_ACFREQCFG = 15,
        MANUAL_MASTER_CTL = 16,
        WARNING_CFG = 17,
        ENS_ACVOLTCFG = 18,
        ENS_DELTSAIMP = 19,
        AC_MON_TIME_RECCONECT = 48
    }
}
