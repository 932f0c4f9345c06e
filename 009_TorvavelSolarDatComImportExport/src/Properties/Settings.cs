using System.Configuration;

namespace Torvavel.Solar.DatCom.ImportExport.Properties
{
    /// <summary>
    /// Settings of the export/import library. AdoDBConnection is the connection string of the
    /// TableAdapters (DataSets): the one entry the program's start (frmMain) writes into the exe
    /// config's connectionStrings, under the name
    /// "Torvavel.Solar.DatCom.BLDataImport.Properties.Settings.AdoDBConnection", which the import
    /// library's TableAdapters use too.
    /// </summary>
    internal sealed class Settings
    {
        private const string AdoDBConnectionName = "Torvavel.Solar.DatCom.BLDataImport.Properties.Settings.AdoDBConnection";

        private static readonly Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public string AdoDBConnection
        {
            get
            {
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[AdoDBConnectionName];
                if (setting == null)
                {
                    throw new ConfigurationErrorsException("Connection string " + AdoDBConnectionName + " is not configured");
                }
                return setting.ConnectionString;
            }
        }
    }
}
