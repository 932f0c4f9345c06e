using System.Configuration;

namespace Torvavel.Solar.DatCom.BLDataImport.Properties
{
    /// <summary>
    /// Settings of the import library. AdoDBConnection is the connection string that the
    /// program's start (frmMain) writes into the exe config's connectionStrings under the name
    /// "Torvavel.Solar.DatCom.BLDataImport.Properties.Settings.AdoDBConnection"; the
    /// TableAdapters of DSLogDetailValues and DSErrorValues connect with it.
    /// </summary>
    public sealed class Settings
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
                // The start adds the entry and saves the file while the program runs, after the
                // configuration was first read; Mono's ConfigurationManager keeps the sections it
                // has read (RefreshSection does not reload them), so the file is opened again
                // when the entry is not among them.
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[AdoDBConnectionName];
                if (setting == null)
                {
                    setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                        .ConnectionStrings.ConnectionStrings[AdoDBConnectionName];
                }
                if (setting == null)
                {
                    throw new ConfigurationErrorsException("Connection string " + AdoDBConnectionName + " is not configured");
                }
                return setting.ConnectionString;
            }
        }
    }
}
