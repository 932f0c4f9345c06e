namespace Torvavel.Solar.DatCom.ImportExport.Properties
{
    /// <summary>
    /// Settings of the export/import library. AdoDBConnection is the connection string of the
    /// TableAdapters (DataSets): the one entry the program's start (frmMain) writes into the exe
    /// config's connectionStrings, under the name
    /// "Torvavel.Solar.DatCom.BLDataImport.Properties.Settings.AdoDBConnection", which the import
    /// library's TableAdapters use too; it is read as the import library reads it.
    /// </summary>
    internal sealed class Settings
    {
        private static readonly Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public string AdoDBConnection
        {
            get { return BLDataImport.Properties.Settings.Default.AdoDBConnection; }
        }
    }
}
