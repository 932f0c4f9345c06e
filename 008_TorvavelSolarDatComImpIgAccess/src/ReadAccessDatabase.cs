using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;
using System.Data.OleDb;
using Microsoft.Win32;
using SqlConnection = MySqlConnector.MySqlConnection;
using SqlDataAdapter = MySqlConnector.MySqlDataAdapter;
using SqlCommandBuilder = MySqlConnector.MySqlCommandBuilder;
using System.IO;


namespace Torvavel.Solar.DatCom.ImpIgAccess
{
    /// <summary>
    /// One instance serves one systems database and one parent directory. The fields below carry
    /// the state of the current import and are overwritten for each system and each channel, so the
    /// methods that read them work only inside a run of ReadTableAnlagenDat.
    /// </summary>
    public class ReadAccessDatabase
    {

        //Delegate for async reading
        public delegate void startImport(List<AppendSystem> name);
        /// <summary>
        /// Holds the delegate between startDataImport and Callback. It is non-null while an
        /// asynchronous import is in flight and is set back to null in Callback whether the import
        /// finished or threw; ImportIsRunning reports exactly that state.
        /// </summary>
        private startImport startImportDelegate;

        //delegates for async operation
        public delegate void ImportProgressHandler(object sender, ImportProgressEventArgs e);
        /// <summary>
        /// ImportFinishedEvent is raised once per system, after its devices and values are written.
        /// It carries the elapsed time, a system ID and the running record count.
        /// </summary>
        public delegate void ImportFinishedHandler(object sender, ImportFinishedEventArgs e);
        /// <summary>
        /// ImportEndedEvent closes a whole run. It reports true after every listed system was
        /// processed, and false when a system's .fig file cannot be opened (the system's folder
        /// path is passed as well) or when Callback catches an exception from the import.
        /// </summary>
        public delegate void ImportEndedHandler(object sender, ImportEndedEventArgs e);


        //Events for import
        public event ImportProgressHandler ImportProgressEvent;
        /// <summary>
        /// ReadTableAnlagenDat, ProcessDataset and CreateDBLogDetailValue raise ImportProgressEvent
        /// and ImportFinishedEvent without testing for null, so a handler must be attached to both
        /// before an import starts.
        /// </summary>
        public event ImportFinishedHandler ImportFinishedEvent;
        /// <summary>
        /// ReadTableAnlagenDat also raises ImportEndedEvent directly, at the end of a run and when
        /// a .fig file cannot be opened, so a handler is needed here too. Callback is the one place
        /// that checks it for null.
        /// </summary>
        public event ImportEndedHandler ImportEndedEvent;

        //Access Connections
        OleDbConnection myAccessConnectionSystems;
        /// <summary>
        /// Connection to the current system's .fig file. AddDevices and the append branch of
        /// ReadTableAnlagenDat create and open it. The channel queries and the sum-value readers
        /// CreateDBLogYearValue, CreateDBLogMonthValue and CreateDBLogDayValue run their queries on
        /// it and rely on it being open.
        /// </summary>
        OleDbConnection myAccessConnectionDevices;
        /// <summary>
        /// Replaced by a new connection for each .igr file in CreateDBLogDetailValue. It is opened
        /// only for the Fill of that one file and closed right after.
        /// </summary>
        OleDbConnection myAccessConnectionDetailValues;
        /// <summary>
        /// Used only by CalculateMaxProgress, which opens it on the .fig file to count devices and
        /// channels and closes it before returning a count.
        /// </summary>
        OleDbConnection myAccessCountChannels;

        //path to Access databes
        string path;

        //Import Infomartions
        private uint importedDataRecords = 0;
        /// <summary>
        /// Name of the system being imported. ReadTableAnlagenDat sets it at the start of each loop
        /// pass, before CalculateMaxProgress runs. It forms both the folder path\name and the file
        /// name name.fig, and CreateDBLogDetailValue looks in that folder for the .igr files.
        /// </summary>
        private string accessDatabaseSystemName;

        //Protokol File
        private StreamWriter importLog;

        //import args
        ImportProgressEventArgs impArgs;

        
        //SQL Server for Access database Channeldata
        private readonly string sqlServer;


        //current dataset

        private DataSet dSet;


        #region internal constatnts
        /// <summary>
        /// These six values equal the KanalNr numbers 0 to 5 that CreateChannelDescription and
        /// AppendToChannelDescription test for a sensor card, where they become the channels named
        /// Temperatur 1, Temperatur 2, Einstrahlung, Digital 1, Digital 2 and Strom.
        /// </summary>
        private const int IGACCESS_TEMPERATURE1 = 0;
        private const int IGACCESS_TEMPERATURE2 = 1;
        private const int IGACCESS_IRRADIATION = 2;
        private const int IGACCESS_DIGITAL1 = 3;
        private const int IGACCESS_DIGITAL2 = 4;
        private const int IGACCESS_CURRENT = 5;
        #endregion

        /// <summary>
        /// Is an import function running?
        /// </summary>
        /// <returns></returns>
        public bool ImportIsRunning()
        {
            // True from startDataImport until Callback has run. It does not tell whether the run
            // succeeded; ImportEndedEvent carries that.
            return (startImportDelegate != null);
        }
        
        /// <summary>
        /// Start an asyncron reading operation
        /// </summary>
        public void startDataImport(List<AppendSystem> names)
        {
            // The delegate is kept in the field so that Callback can call EndInvoke on the same
            // instance and ImportIsRunning can see the run.
            startImportDelegate =
            new startImport(StartImport);
            // BeginInvoke runs StartImport, and through it ReadTableAnlagenDat, on a thread-pool
            // thread, so every import event is raised on that thread and not on the caller's.
            // Callback is invoked when the call returns or throws; no state object is passed.
            startImportDelegate.BeginInvoke(names,
            new AsyncCallback(Callback),
            null);

        }
        /// <summary>
        /// calls the read function
        /// </summary>
        private void StartImport( List<AppendSystem> names)
        {
            //Import for all systems that will importet.
            ReadTableAnlagenDat(names);
        }


        /// <summary>
        /// Constructor for read Access Database
        /// </summary>
        /// <param name="pathToDatabaseFile">path to Access Database</param>
        /// <param name="directoryName">path wher Access database is saved</param>
        public ReadAccessDatabase(string pathToDatabaseFile, string directoryName)
        {
            // The connection string only points at the systems database. The connection is opened
            // and closed around each query by GetAllSystemsFromAnlagenDat, GetDaloIdFromSystemName
            // and the new-system branch of ReadTableAnlagenDat, so constructing the object does
            // not touch the file.
            myAccessConnectionSystems = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + pathToDatabaseFile);
            // directoryName must contain one subfolder per system, each holding name.fig and the
            // .igr value files, because the import builds paths as directoryName\name\name.fig and
            // scans directoryName\name for *.igr.
            this.path = directoryName;
            //Get the SQL Server and database for the Channel data
            RegistryKey registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Torvavel\SolarAccess");
            String[] registryValueNames = registry.GetValueNames();
            // i counts the value names and j records the index of the name SqlServer; for the
            // names Database, SqlServer, j ends as 1. If SqlServer is absent, j stays 0 and the
            // first value is read instead. A key with no values at all makes the lookup below
            // throw IndexOutOfRangeException.
            int i = 0;
            int j = 0 ;
            foreach(string name in registryValueNames)
            {
                if (name.Equals("SqlServer"))
                {
                    j = i;
                }
                i++;
            }
            // The cast requires a string value. sqlServer becomes the Data Source of every MySQL
            // connection opened by ProcessDataset, CreateDBLogDetailValue and the two min/max
            // queries.
            sqlServer = (String)registry.GetValue(registryValueNames[j]);
            // Replace is case-sensitive and changes every occurrence, so (local)\INST becomes
            // LOCALHOST\INST while (LOCAL) stays as it is.
            sqlServer = sqlServer.Replace("(local)", "LOCALHOST");
        }

        /// <summary>
        /// resets the running import after the asynchronous call has finished
        /// </summary>
        /// <param name="ar"></param>
        private void Callback(IAsyncResult ar)
        {
            // The check skips the work if the field was already cleared. EndInvoke is called on
            // the delegate that started the call, to collect the outcome of BeginInvoke.
            if (startImportDelegate != null)
            {
                try
                {
                    // EndInvoke rethrows any exception that escaped ReadTableAnlagenDat on the
                    // worker thread. Such a run never reaches its own final
                    // ImportEndedEvent(true), so the catch below reports the end with false
                    // instead.
                    startImportDelegate.EndInvoke(ar);
                }
                catch (Exception)
                {
                    if (ImportEndedEvent != null)
                    {
                        ImportEndedEvent(this, new ImportEndedEventArgs(false));
                    }
                }
                // The field is cleared on both paths, so ImportIsRunning turns false and a new
                // import can be started.
                startImportDelegate = null;
            }
        }

        /// <summary>
        /// gets all PV systems from database
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllSystemsFromAnlagenDat()
        {
            // Names come back sorted by AnlagenName. A NULL name is returned as an empty string,
            // because DBNull.ToString gives one.
            string sql = "SELECT AnlagenName FROM tblAnlagen order by AnlagenName";
            OleDbCommand command = new OleDbCommand(sql, myAccessConnectionSystems);
            // Open throws InvalidOperationException if the connection is already open, so each
            // method that uses it closes it again through CloseConnectionSystems before returning.
            myAccessConnectionSystems.Open();
            OleDbDataReader reader = command.ExecuteReader();
            List<string> systemList = new List<string>();
            while (reader.Read())
            {
                systemList.Add(reader["AnlagenName"].ToString());
            }
            CloseConnectionSystems();
            // An empty table gives an empty list, not null.
            return systemList;
        }

        /// <summary>
        /// Returns, as text, the BusMasterID of the tblAnlagen row with the given name. If names
        /// repeat, the last matching row wins. An empty string comes back when no row matches or
        /// the value is NULL.
        /// </summary>
        public string GetDaloIdFromSystemName(string systemName)
        {
            // OLE DB binds ? placeholders by position, so the name @AnlagenName given below is
            // only a label; the value fills the single placeholder.
            string sql = "SELECT BusMasterID FROM tblAnlagen where AnlagenName = ?";
            OleDbCommand command = new OleDbCommand(sql, myAccessConnectionSystems);
            // A null name is passed as DBNull. In SQL the comparison = NULL matches no row, so the
            // method then returns an empty string.
            command.Parameters.AddWithValue("@AnlagenName", (object)systemName ?? DBNull.Value);
            myAccessConnectionSystems.Open();
            OleDbDataReader reader = command.ExecuteReader();
            String daloId = "";
            while (reader.Read())
            {
                daloId = reader["BusMasterID"].ToString();
            }
            CloseConnectionSystems();
            return daloId;
        }
        /// <summary>
        /// Imports all selected PV systems
        /// </summary>
        /// <param name="systems">List of PV systems with a Append flag</param>
        public void ReadTableAnlagenDat(List<AppendSystem> systems)
        {
            //delete old log file if exists
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\importLog.txt"))
            {
                // The log from the previous run is removed, so the file holds only the current
                // run. The path is importLog.txt under the Program Files folder; its directory
                // must already exist, or CreateText throws.
                File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\importLog.txt");
            }

            // importLog stays open for the whole run. The Add* helpers, CreateChannelDescription,
            // CreateDBLogDetailValue and AddDevices all write to it, so none of them may run
            // before this line or after the Close at the end.
            importLog = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\importLog.txt");
            
            //for all systems
            foreach (AppendSystem app in systems)
            {
                // Each system's section of the log is framed by a line of asterisks and by start
                // and end time stamps.
                importLog.WriteLine("****************************************************");
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Start impoprt " + app.SysName);
                // Must be set before CalculateMaxProgress, which builds the .fig path from it, and
                // before any channel import, which uses it to find the .igr files.
                accessDatabaseSystemName = app.SysName;
                //detect maximum progress value
                int maxProgress = CalculateMaxProgress();
                // On -1 the whole run stops at this system. Later systems in the list are not
                // imported, ImportEndedEvent reports false with the system's folder path, and
                // importLog is closed before returning.
                if(maxProgress == -1)
                {
                    ImportEndedEvent(this,new ImportEndedEventArgs(false,path+"\\"+accessDatabaseSystemName));
                    importLog.Close();
                    return;
                }
                // impArgs is shared with ProcessDataset and CreateDBLogDetailValue, which add one
                // to its progress field for every finished sum channel and every .igr file written
                // successfully. CalculateMaxProgress opens and counts the .fig file again for the
                // first argument, and one is added. For one Wechselrichter and two .igr files it
                // returns 3 + 3 * 2 = 9, so 10 is passed.
                impArgs = new ImportProgressEventArgs(CalculateMaxProgress()+1, 1, 0, accessDatabaseSystemName);
                // The first progress event is raised before any data is touched, so a listener can
                // set up its display range.
                ImportProgressEvent(this, impArgs);
               //if system doesn't exists allready 
                if (!app.Append)
                {
                    // Every row with this name is imported: a name that occurs twice creates two
                    // systems, and a name with no row creates none.
                    string sql = "SELECT * FROM tblAnlagen WHERE AnlagenName = ?";
                    OleDbCommand command = new OleDbCommand(sql, myAccessConnectionSystems);
                    command.Parameters.AddWithValue("@AnlagenName", (object)app.SysName ?? DBNull.Value);
                    myAccessConnectionSystems.Open();
                    OleDbDataReader reader = command.ExecuteReader();
                    //import start date
                    DateTime start = System.DateTime.Now;
                    // If no row matches, the finished event reports this unsaved placeholder with
                    // its default ID.
                    DBPVSystem sys= new DBPVSystem();
                    //read PV system informatios from Access database
                    while (reader.Read())
                    {
                        // Each matching row gets its own factory and transaction. The system is
                        // built from the row and saved with CommitChanges before AddDevices runs,
                        // so devices and channel descriptions are attached to a system that has
                        // already been saved. The outer CommitTransaction runs after all devices.
                        NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                        NHibernateSessionManager.Instance.BeginTransaction();
                        sys = CreateNewPVSystem(reader);
                        daoFactory.GetPVSystemDao().Save(sys);
                        daoFactory.GetPVSystemDao().CommitChanges();
                        // importedDataRecords is never reset in this class, so the count passed in
                        // ImportFinishedEventArgs keeps growing across every system this instance
                        // imports.
                        importedDataRecords++;
                        // AddDevices opens myAccessConnectionDevices on this system's .fig file
                        // and closes it when done.
                        AddDevices(sys);
                        NHibernateSessionManager.Instance.CommitTransaction();    
                    }
                    //End of system 
                    NHibernateSessionManager.Instance.CloseSession();
                    // CloseSession follows the last row. The systems connection is closed only
                    // now, because the reader on it stayed open through every AddDevices call.
                    CloseConnectionSystems();
                    //End of import
                    ImportFinishedEventArgs e = new ImportFinishedEventArgs(System.DateTime.Now - start, sys.ID, importedDataRecords, 1,accessDatabaseSystemName);
                    // Reports the time elapsed since the query started, the ID of the last system
                    // built, the cumulative record count, the fixed value 1 and the system name.
                    ImportFinishedEvent(this, e);
                    importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": End impoprt " + app.SysName);
                    importLog.WriteLine("****************************************************");
                }
                else
                {
                    // In append mode the system already exists, so it is loaded by app.SysID
                    // instead of being read from tblAnlagen. Its Devices collection is what the
                    // device rows are matched against.
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    DBPVSystem sys = daoFactory.GetPVSystemDao().GetById(app.SysID, false);


                    // With path C:\data and SysName Roof this opens C:\data\Roof\Roof.fig. The
                    // connection stays open through the loop, because the nested channel queries
                    // and the sum-value readers use it.
                    myAccessConnectionDevices = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + "\\" + app.SysName + "\\" + app.SysName + ".fig");
           
                    string sql = "SELECT * FROM tblGeraete";
                    OleDbCommand command = new OleDbCommand(sql, myAccessConnectionDevices);
                    myAccessConnectionDevices.Open();
                    OleDbDataReader reader = command.ExecuteReader();
                    // newDevice is set true when sys already has a device with this row's NT, and
                    // tempDevice then holds that device.
                    bool newDevice = false;
                    DBDevice tempDevice = null;
                    // Timing for the finished event starts after the device query, not before the
                    // system was loaded.
                    DateTime start = System.DateTime.Now;
                    while (reader.Read())
                    {
                        // Only rows whose NT lies in 96 to 195 or 51 to 60, inclusive, are
                        // handled; AddDevices applies the same filter. NT 100 passes and NT 61
                        // does not. A NULL NT makes Convert.ToInt32 throw InvalidCastException,
                        // which ends the run.
                        if (((Convert.ToInt32(reader["NT"]) >= 96) && (Convert.ToInt32(reader["NT"]) <= 195)) || ((Convert.ToInt32(reader["NT"]) >= 51) && (Convert.ToInt32(reader["NT"]) <= 60)))
                        {
                            newDevice = false;
                            int nodeType = Convert.ToInt32(reader["NT"]);
                            // The loop does not stop at a match, so if several stored devices
                            // share the node type, the last one in the collection is used.
                            // CreateDevice stores NodeType as DecimalToBase of NT, so NodeType
                            // goes through BaseToDecimal before the comparison.
                            foreach (DBDevice dev in sys.Devices)
                            {
                                if (nodeType == GeneralMethod.BaseToDecimal(dev.NodeType))
                                {
                                    newDevice = true;
                                    tempDevice = dev;
                                }
                            }
                            if (!newDevice)
                            {
                                DBDevice dbDevice;
                                // CreateDevice throws when the device factory cannot resolve NT
                                // and DT, or when the Name column gives no number after '>'. Such
                                // a device is skipped without a log entry.
                                try
                                {
                                    dbDevice = CreateDevice(sys, reader);
                                }
                                catch (Exception)
                                {
                                    dbDevice = null;
                                }
                                if (dbDevice != null)
                                {
                                    // The device is first added to the in-memory collection, then
                                    // saved in its own transaction; next its channels are created,
                                    // and finally the system is written with SaveOrUpdate so the
                                    // collection change is stored as well.
                                    sys.Devices.Add(dbDevice);
                                    NHibernateDaoFactory daoFactory2 = new NHibernateDaoFactory();
                                    NHibernateSessionManager.Instance.BeginTransaction();
                                    daoFactory2.GetDeviceDao().Save(dbDevice);
                                    daoFactory2.GetDeviceDao().CommitChanges();
                                    importedDataRecords++;
                                    NHibernateSessionManager.Instance.CommitTransaction();
                                    //add all Channeldescription
                                    AddChannelDescription(dbDevice, reader);
                                    // This transaction stores the system after
                                    // AddChannelDescription, which runs its own transactions for
                                    // each channel description and its values.
                                    NHibernateSessionManager.Instance.BeginTransaction();
                                    daoFactory2.GetPVSystemDao().SaveOrUpdate(sys);
                                    daoFactory2.GetPVSystemDao().CommitChanges();
                                    NHibernateSessionManager.Instance.CommitTransaction();
                                }
                            }
                            else
                            {
                                // For a known device only its Status 2 channels are visited, and
                                // their values go into the matching existing channel descriptions.
                                // The device row's ID is put into the SQL text. This second reader
                                // runs on the same open connection while the device reader is
                                // still positioned on its row.
                                string sql2 = "SELECT * FROM tblKanalNr where GeraeteID=" + reader["ID"].ToString();
                                OleDbCommand command2 = new OleDbCommand(sql2, myAccessConnectionDevices);
                                OleDbDataReader reader2 = command2.ExecuteReader();
                                while (reader2.Read())
                                {
                                    // Channels with any other Status are ignored, as in
                                    // AddChannelDescription and CalculateMaxProgress.
                                    if (Convert.ToInt32(reader2["Status"]) == 2)
                                    {
                                        AppendToChannelDescription(tempDevice, reader2);
                                       // One record is counted per active channel, whether or not
                                       // AppendToChannelDescription found a channel description to
                                       // fill.
                                       importedDataRecords++;
                                    }
                                }
                            }
                        }
                    }
                    ImportFinishedEventArgs e = new ImportFinishedEventArgs(System.DateTime.Now - start, sys.ID, importedDataRecords, 1, accessDatabaseSystemName);
                    // Both branches raise one finished event per system.
                    ImportFinishedEvent(this, e);
                    importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": End impoprt " + app.SysName);
                    importLog.WriteLine("****************************************************");
                }
            }
            // The log is closed and the success event raised only after the last system. An
            // exception in any system means this point is never reached, and Callback reports the
            // end instead.
            importLog.Close();
            ImportEndedEvent(this,new ImportEndedEventArgs(true));
        }

        /// <summary>
        /// close connection to Access Database
        /// </summary>
        private void CloseConnectionSystems()
        {
            myAccessConnectionSystems.Close();
        }

        /// <summary>
        /// close connection to Access Database
        /// </summary>
        private void CloseConnectionDevices()
        {
            myAccessConnectionDevices.Close();
        }

        /// <summary>
        /// add Access PV system name
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddName(DBPVSystem sys, OleDbDataReader reader)
        {
            // A NULL AnlagenName becomes an empty name. Nothing is caught here, so a missing
            // column would throw out of CreateNewPVSystem.
            sys.Name = reader["AnlagenName"].ToString();
        }

        /// <summary>
        /// Add Access date to installed systems
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddActivationDate(DBPVSystem sys, OleDbDataReader reader)
        {
            try
            {
                // A NULL or unparsable InstallDatum makes Convert.ToDateTime throw. The catch
                // leaves ActivationDate at its previous value and logs the failure.
                sys.ActivationDate = Convert.ToDateTime(reader["InstallDatum"]);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Aktivierungsdatum anlegen erfolgreich abgeschlossen");
            }
            catch (Exception)
            {
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Aktivierungsdatum anlegen fehlgeschlagen");
            }
        }

        /// <summary>
        /// Add datalgger id to PV system
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddDataloggerID(DBPVSystem sys, OleDbDataReader reader)
        {
            try
            {
                // The ID is the fixed prefix 252, a dot and BusMasterID, so BusMasterID 7 gives
                // 252.7. string.Format prints a NULL BusMasterID as nothing, which gives 252.
                // without reaching the catch.
                sys.DataloggerID = string.Format("{0}.{1}", 252, reader["BusMasterID"]);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": DataloggerID anlegen erfolgreich abgeschlossen");
            }
            catch (Exception)
            {
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": DataloggerID anlegen fehlgeschlagen");
            }
        }

        /// <summary>
        /// Add energy offset
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddEnergiyOffset(DBPVSystem sys, OleDbDataReader reader)
        {
            try
            {
                // Convert.ToInt32 accepts numeric values and numeric text; a NULL Offset throws
                // and falls to the catch.
                sys.Offset = Convert.ToInt32(reader["Offset"]);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Offset anlegen erfolgreich abgeschlossen");
            }
            catch (Exception)
            {
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Offset anlegen erfolgreich abgeschlossen");
                // Offset falls back to 0 when the column cannot be converted.
                sys.Offset = 0;
            }
        }

        /// <summary>
        /// add multiplicator
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddMultiplicator(DBPVSystem sys, OleDbDataReader reader)
        {
            try
            {
                // A NULL or non-numeric Multiplikator is replaced by 1.00 in the catch, so
                // Multiplicator holds a value after every call.
                sys.Multiplicator = Convert.ToDouble(reader["Multiplikator"]);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Multiplikator anlegen erfolgreich abgeschlossen");
            }
            catch (Exception)
            {
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Multiplikator anlegen fehlgeschlagen");     
                sys.Multiplicator = 1.00;                
            }
        }

        /// <summary>
        /// add yield factor
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddYieldFactor(DBPVSystem sys, OleDbDataReader reader)
        {
            try
            {
                // Unlike offset and multiplicator there is no fallback here: on failure
                // YieldFactor keeps whatever value DBPVSystem already had.
                sys.YieldFactor = System.Convert.ToDouble(reader["ErtragProKiloWattStunde"]);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Ertragsfaktor anlegen erfolgreich abgeschlossen");
            }
            catch (Exception)
            {
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Ertragsfaktor anlegen fehlgeschlagen");

            }
        }

        /// <summary>
        /// add Access currency
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddCurrency(DBPVSystem sys, OleDbDataReader reader)
        {
            // The factory is created up front because each matched branch loads a currency record
            // by ID.
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
            // WaehrungsName is compared in lower case with five names, each mapped to a fixed
            // currency ID: euro 1, dollar 2, franken 8, pound 3 and won 9, so EURO gives ID 1. Any
            // other text, including an empty or NULL name, leaves Currency unset and logs a
            // failure.
            if (reader["WaehrungsName"].ToString().ToLower().Equals("euro"))
            {
                sys.Currency = daoFactory.GetCurrencyDao().GetById(1, false);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Währung anlegen erfolgreich abgeschlossen");
            }
            else if (reader["WaehrungsName"].ToString().ToLower().Equals("dollar"))
            {
                sys.Currency = daoFactory.GetCurrencyDao().GetById(2, false);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Währung anlegen erfolgreich abgeschlossen");
            }
            else if (reader["WaehrungsName"].ToString().ToLower().Equals("franken"))
            {
                sys.Currency = daoFactory.GetCurrencyDao().GetById(8, false);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Währung anlegen erfolgreich abgeschlossen");
            }
            else if (reader["WaehrungsName"].ToString().ToLower().Equals("pound"))
            {
                sys.Currency = daoFactory.GetCurrencyDao().GetById(3, false);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Währung anlegen erfolgreich abgeschlossen");
            }
            else if (reader["WaehrungsName"].ToString().ToLower().Equals("won"))
            {
                sys.Currency = daoFactory.GetCurrencyDao().GetById(9, false);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Währung anlegen erfolgreich abgeschlossen");
            }
            else
            {
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Währung anlegen fehlgeschlagen");
            }
        }

        /// <summary>
        /// add master password
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddMasterpassword(DBPVSystem sys, OleDbDataReader reader)
        {
            // Both an empty text and NULL, which ToString turns into an empty string, leave
            // Masterpassword untouched and write no log line.
            if (!reader["Passwort"].ToString().Equals(""))
            {
                sys.Masterpassword = reader["Passwort"].ToString();
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Masterpasswort anlegen erfolgreich abgeschlossen");
            }
        }

        /// <summary>
        /// add settings passowrd
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddSettingspasswort(DBPVSystem sys, OleDbDataReader reader)
        {
            // The settings password is read from the column named Field1. An empty or NULL value
            // leaves Settingspassword unset and writes no log line.
            if (!reader["Field1"].ToString().Equals(""))
            {
                sys.Settingspassword = reader["Field1"].ToString();
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Einstellungspasswort anlegen erfolgreich abgeschlossen");
            }
        }

        /// <summary>
        /// add autodownload settings
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddAutoDownload(DBPVSystem sys, OleDbDataReader reader)
        {
            // Convert.ToBoolean runs outside any try, so a NULL AD_OnOff throws
            // InvalidCastException and ends CreateNewPVSystem. When the flag is true, AD_Day and
            // AD_Time are read the same way, without a catch.
            if (Convert.ToBoolean(reader["AD_OnOff"]))
            {
                sys.AutoDownload = true;
                DBAutoDownload ad = new DBAutoDownload();
                ad.PVSystem = sys;
                // The interval is fixed at 1; only the day and the time come from the Access row.
                ad.DownloadInterval = 1;
                ad.Daily = Convert.ToInt32(reader["AD_Day"]);
                ad.DownloadTime = Convert.ToDateTime(reader["AD_Time"]);
                // The detail refers back to sys through PVSystem and is added to
                // sys.AutoDownloadDetails.
                sys.AutoDownloadDetails.Add(ad);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": AutoDownload successfully imported.");
            }
            else
            {
                // When AD_OnOff is false only the flag is cleared, and no DBAutoDownload is
                // created.
                sys.AutoDownload = false;
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": AutoDownload successfully imported.");
            }
        }

        /// <summary>
        /// add importlog entry 
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddImportLogEntry(DBPVSystem sys, OleDbDataReader reader)
        {
            try
            {
                // All four time stamps of the single DBImport take the same LetzteAbfrage value,
                // and FileName and Report are fixed texts. If LetzteAbfrage cannot be converted,
                // no entry is created and ImportLog keeps its previous value.
                DBImport import = new DBImport();
                import.PVSystem = sys;
                import.FileName = "Test.log";
                import.ImportEndTime = Convert.ToDateTime(reader["LetzteAbfrage"]);
                import.ImportStartTime = Convert.ToDateTime(reader["LetzteAbfrage"]);
                import.LogRangeEndTime = Convert.ToDateTime(reader["LetzteAbfrage"]);
                import.LogRangeStartTime = Convert.ToDateTime(reader["LetzteAbfrage"]);
                import.Report = "report";
                // A new list replaces any import log the system already had, so after this call it
                // holds exactly this one entry.
                sys.ImportLog = new List<DBImport>();
                sys.ImportLog.Add(import);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": ImportLogEintrag anlegen erfolgreich abgeschlossen");
            }
            catch (Exception)
            {
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": ImportLogEintrag anlegen fehlgeschlagen");
            }

        }

        /// <summary>
        /// add yield compare settings
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddYieldCompare(DBPVSystem sys, OleDbDataReader reader)
        {
            // Only the exact value -1 switches the yield service on; 0, 1 or any other number
            // leaves it off. The Convert.ToInt16 call sits outside the try blocks, so a NULL
            // EV_OnOff ends CreateNewPVSystem with an exception.
            if (Convert.ToInt16(reader["EV_OnOff"]) == -1)
            {
                sys.IsYieldServiceActive = true;
                try{
                    // If EV_Abweichung converts but EV_Schwellwert does not, YieldDeviance is
                    // already set while ThresHold keeps its old value, and one failure line is
                    // logged.
                    sys.YieldDeviance = Convert.ToInt32(reader["EV_Abweichung"]); 
                    sys.ThresHold = Convert.ToInt32(reader["EV_Schwellwert"]);
                    importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Ertragsabweichung und/oder Schwellwert anlegen erfolgreich abgeschlossen");
                }
                catch(Exception)
                {
                    importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Ertragsabweichung und/oder Schwellwert anlegen fehlgeschlagen");
                }
            }
            else
            {
                // With the service off, deviance and threshold are still copied, exactly as in the
                // branch above.
                sys.IsYieldServiceActive = false;
                try{                    
                    sys.YieldDeviance = Convert.ToInt32(reader["EV_Abweichung"]); 
                    sys.ThresHold = Convert.ToInt32(reader["EV_Schwellwert"]);
                    importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Ertragsabweichung und/oder Schwellwert anlegen erfolgreich abgeschlossen");
                }
                catch(Exception)
                {
                    importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Ertragsabweichung und/oder Schwellwert anlegen fehlgeschlagen");
                }
                
            }
        }

        /// <summary>
        /// add system connection
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="reader"></param>
        private void AddConnection(DBPVSystem sys, OleDbDataReader reader)
        {
            
            
            // The connection type is chosen from the text of Netz, tested in this order: a COM
            // prefix (case-sensitive), then modem anywhere in any case, then a Datalogger prefix.
            // A DBConnection is added to sys.ConnectionStrings only when one of them matches.
            DBConnection dbConn = new DBConnection();
            dbConn.PVSystem = sys;
            if (reader["Netz"].ToString().StartsWith("COM"))
            {
                dbConn.ConnectionType = "2";
                dbConn.ConnectionObject = string.Format("{0}{1}", "lncom://", reader["Netz"].ToString());
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Verbindung anlgen erfolgreichen abgeschlossen");
            }
            else if (reader["Netz"].ToString().ToLower().Contains("modem"))
            {
                dbConn.ConnectionType = "3";
                string phoneNumber = reader["sTelefonnummer"].ToString();
                if (phoneNumber.Contains(" "))
                {
                    phoneNumber = phoneNumber.Replace(" ", "");
                }

                dbConn.ConnectionObject = string.Format("{0}{1}", "lntapi://", phoneNumber);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Verbindung anlgen erfolgreichen abgeschlossen");
            }
            else if (reader["Netz"].ToString().StartsWith("Datalogger"))
            {

                dbConn.ConnectionType = "4";

                String helpStr = reader["Netz"].ToString();
                // Without a '(' IndexOf returns -1, so Substring keeps the whole text and the next
                // line still drops its last character.
                helpStr=helpStr.Substring(helpStr.IndexOf('(') + 1);
                // Remove cuts exactly one character from the end, which is the closing parenthesis
                // when the text ends with one.
                helpStr = helpStr.Remove(helpStr.Length-1);
                dbConn.ConnectionObject = string.Format("{0}{1}","lnusb://",helpStr);
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Verbindung anlgen erfolgreichen abgeschlossen");
            }
            else
            {
                // With no match the failure is logged and the method returns before the
                // DBConnection is added, so the system gets no connection entry.
                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Verbindung anlgen ist fehlgeschlagen");
                return;
            }
            sys.ConnectionStrings.Add(dbConn);


        }


        /// <summary>
        /// append channeldescription
        /// </summary>
        /// <param name="dbDevice"></param>
        /// <param name="channelReader"></param>
        private void AppendToChannelDescription(DBDevice dbDevice, OleDbDataReader channelReader)
        {
            // Used for devices that already exist. It maps KanalNr to a ChannelID and hands the
            // channel row to the value importers for each existing description with that ID. No
            // description is created here, so a channel that was never created receives no values.
            // A DeviceGroup with any other name, such as the empty string CreateDevice sets on
            // failure, imports nothing.
            if (dbDevice.DeviceGroup.Equals("Sensorkarte"))
            {
                // On a sensor card, KanalNr 0 to 5 map to ChannelID 340 to 345; KanalNr 2, for
                // example, looks for ID 342. Each of these channels has a detail and a sum
                // description, and each gets its own importer: detail values from the .igr files,
                // sum values from the year, month and day tables.
                if (Convert.ToInt32(channelReader["KanalNr"]) == 0)
                {
                    // The loop visits every description of the device and passes over those with
                    // another ChannelID.
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if ((channel.ChannelID == 340) && (channel.ChannelLevel.Equals("detail")))
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                        else if ((channel.ChannelID == 340) && (channel.ChannelLevel.Equals("sum")))
                        {
                            CreateDBLogYearValue(channel,channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 1)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if ((channel.ChannelID == 341) && (channel.ChannelLevel.Equals("detail")))
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                        else if ((channel.ChannelID == 341) && (channel.ChannelLevel.Equals("sum")))
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 2)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if ((channel.ChannelID == 342) && (channel.ChannelLevel.Equals("detail")))
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                        else if ((channel.ChannelID == 342) && (channel.ChannelLevel.Equals("sum")))
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 3)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if ((channel.ChannelID == 343) && (channel.ChannelLevel.Equals("detail")))
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                        else if ((channel.ChannelID == 343) && (channel.ChannelLevel.Equals("sum")))
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 4)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if ((channel.ChannelID == 344) && (channel.ChannelLevel.Equals("detail")))
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                        else if ((channel.ChannelID == 344) && (channel.ChannelLevel.Equals("sum")))
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 5)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if ((channel.ChannelID == 345) && (channel.ChannelLevel.Equals("detail")))
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                        else if ((channel.ChannelID == 345) && (channel.ChannelLevel.Equals("sum")))
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
            }
            else if (dbDevice.DeviceGroup.Equals("Wechselrichter") || dbDevice.DeviceGroup.Equals("ZentralWechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
            {
                // For the inverter groups, KanalNr 0 maps to ChannelID 0 and KanalNr 1 to
                // ChannelID 6, both sum values. KanalNr 2 to 5, 3 to 1 or 500, and 5 to 2 are
                // detail values, and KanalNr 8 maps to 8 as a sum. Any other KanalNr matches
                // nothing in this chain.
                if (Convert.ToInt32(channelReader["KanalNr"]) == 0)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        // In this branch KanalNr is 0, so only the description with ChannelID 0 is
                        // fed.
                        if (channel.ChannelID == Convert.ToInt32(channelReader["KanalNr"]))
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 1)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if (channel.ChannelID == 6)
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 2)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if (channel.ChannelID == 5)
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 3)
                {
                    // Wechselrichter, Wechselrichter_IGPlus_1Phasig and
                    // Wechselrichter_IGPlus_2Phasig look for ChannelID 1; ZentralWechselrichter
                    // and Wechselrichter_IGPlus_3Phasig look for 500.
                    if (dbDevice.DeviceGroup.Equals("Wechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig"))
                    {
                        foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                        {
                            if (channel.ChannelID == Convert.ToInt32(1))
                            {
                                CreateDBLogDetailValue(channel, channelReader);
                            }
                        }
                    }
                    else
                    {
                       
                        foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                        {
                            if (channel.ChannelID == Convert.ToInt32(500))
                            {
                                CreateDBLogDetailValue(channel, channelReader);
                            }
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 5)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        if (channel.ChannelID == 2)
                        {
                            CreateDBLogDetailValue(channel, channelReader);
                        }
                    }
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 8)
                {
                    foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                    {
                        // KanalNr is 8 here, so this matches ChannelID 8.
                        if (channel.ChannelID == Convert.ToInt32(channelReader["KanalNr"]))
                        {
                            CreateDBLogYearValue(channel, channelReader);
                        }
                    }
                }
                // This is a separate if, not part of the chain above. For ZentralWechselrichter,
                // Wechselrichter_IGPlus_2Phasig and Wechselrichter_IGPlus_3Phasig, KanalNr 10, 11,
                // 12 and 16 map to detail channels 501, 502, 503 and 508; for the other two
                // inverter groups these numbers import nothing.
                if(dbDevice.DeviceGroup.Equals("ZentralWechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                {
                    if (Convert.ToInt32(channelReader["KanalNr"]) == 10)
                    {
                        foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                        {
                            if (channel.ChannelID == Convert.ToInt32(501))
                            {
                                CreateDBLogDetailValue(channel, channelReader);
                            }
                        }
                    }
                    else if (Convert.ToInt32(channelReader["KanalNr"]) == 11)
                    {
                        foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                        {
                            if (channel.ChannelID == Convert.ToInt32(502))
                            {
                                CreateDBLogDetailValue(channel, channelReader);
                            }
                        }
                    }
                    else if (Convert.ToInt32(channelReader["KanalNr"]) == 12)
                    {
                        foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                        {
                            if (channel.ChannelID == Convert.ToInt32(503))
                            {
                                CreateDBLogDetailValue(channel, channelReader);
                            }
                        }
                    }
                    else if (Convert.ToInt32(channelReader["KanalNr"]) == 16)
                    {
                        foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                        {
                            if (channel.ChannelID == Convert.ToInt32(508))
                            {
                                CreateDBLogDetailValue(channel, channelReader);
                            }
                        }
                    }
                }
            }
                 
        }

        /// <summary>
        /// Create ChannelDescription
        /// </summary>
        /// <param name="dbDevice"></param>
        /// <param name="channelReader"></param>
        private void CreateChannelDescription(DBDevice dbDevice, OleDbDataReader channelReader)
        {
            // Both descriptions are created up front. A sensor card channel uses both, an inverter
            // channel only the one for its level, and the unused object is dropped without being
            // saved.
            DBChannelDescription chanDetail = new DBChannelDescription();
            DBChannelDescription chanSum = new DBChannelDescription();
            // Sensor card channels become a detail and a sum description with ChannelID 340 plus
            // KanalNr. Every branch runs the same sequence: save detail, import detail values, add
            // both to the device, save sum, import sum values. KanalNr values above 5 create
            // nothing.
            if (dbDevice.DeviceGroup.Equals("Sensorkarte"))
            {
                // Device must be set before any import runs, because CreateDBLogDetailValue reads
                // channelDetail.Device for the group and for the system ID.
                chanDetail.Device = dbDevice;
                chanSum.Device = dbDevice;
                if (Convert.ToInt32(channelReader["KanalNr"]) == 0)
                {
                    chanDetail.ChannelID = 340;
                    chanDetail.Name = "Temperatur 1";
                    chanDetail.ChannelLevel = "detail";
                    // The Einheit number is turned into the UnitID text with DecimalToBase.
                    // ProcessDataset later resolves that text to a DataUnit, which decides how sum
                    // values are stored.
                    chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    chanDetail.ResID = "Temperatur 1";

                    //Channel detail i.b. temperature
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    // A failed save is only logged; the value import below still runs with
                    // whatever ID the description has.
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                     importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen fehlgeschlagen");
                    }

                    // Detail values are imported right after the detail description is saved, and
                    // its ID is used as fk_channel_id for the MySQL rows.
                    CreateDBLogDetailValue(chanDetail, channelReader);
                    

                    //create sum channel
                    chanSum.ChannelID = 340;
                    chanSum.Name = "Temperatur 1";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged = System.DateTime.Now;
                    chanSum.ResID = "Temperatur 1";
                    // Both descriptions join the device's collection only after the detail import.
                    // AppendToChannelDescription later finds them there by ChannelID and level.
                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    dbDevice.ChannelDescriptions.Add(chanSum);

                    //channel sum i.b. temperature
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen fehlgeschlagen");
                    }

                    // The sum import rebuilds the shared dSet from tblTotalWerte for this channel
                    // row and writes year, month and day rows under chanSum.ID.
                    CreateDBLogYearValue(chanSum, channelReader);

                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 1)
                {
                    chanDetail.ChannelID = 341;
                    chanDetail.Name = "Temperatur 2";
                    chanDetail.ChannelLevel = "detail";
                    chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    chanDetail.ResID = "Temperatur 2";
                    //Channel detail i.b. temperature
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen fehlgeschlagen");
                    }
                    CreateDBLogDetailValue(chanDetail, channelReader);
                    //create sum channel
                    chanSum.ChannelID = 341; 
                    chanSum.Name = "Temperatur 2";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged = System.DateTime.Now;
                    chanSum.ResID = "Temperatur 2";


                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    //channel sum i.b. temperature
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen fehlgeschlagen");
                    }
                    CreateDBLogYearValue(chanSum, channelReader);

                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 2)
                {
                    chanDetail.ChannelID = 342;
                    chanDetail.Name = "Einstrahlung";
                    chanDetail.ChannelLevel = "detail";
                    chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    chanDetail.ResID = "Einstrahlung";
                    //Channel detail
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen fehlgeschlagen");
                    }
                    CreateDBLogDetailValue(chanDetail, channelReader);
                    //create sum channel
                    chanSum.ChannelID = 342;
                    chanSum.Name = "Einstrahlung";
                    chanSum.ChannelLevel = "sum";
                    // The sum level of this channel uses the fixed unit text 5C instead of the
                    // Einheit column, while its detail level follows Einheit.
                    chanSum.UnitID = "5C";
                    chanSum.HasChanged = false;
                    chanSum.DateChanged = System.DateTime.Now;
                    chanSum.ResID = "Einstrahlung";

                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    //channel sum
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen fehlgeschlagen");
                    }
                    CreateDBLogYearValue(chanSum, channelReader);

                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 3)
                {
                    chanDetail.ChannelID = 343;
                    chanDetail.Name = "Digital 1";
                    chanDetail.ChannelLevel = "detail";
                    // For Digital 1 and Digital 2, a converted unit of 1 is stored as E on the
                    // detail level. CreateDBLogDetailValue treats a sensor card channel with unit
                    // E as a counter and stores scaled differences instead of raw readings. The
                    // sum level keeps the converted unit.
                    if (GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"])).Equals("1"))
                    {
                        chanDetail.UnitID = "E";
                    }
                    else
                    {
                        chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    }
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    chanDetail.ResID = "Digital 1";
                    //Channel detail
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen fehlgeschlagen");
                    }
                    CreateDBLogDetailValue(chanDetail, channelReader);
                    //create sum channel
                    chanSum.ChannelID = 343;
                    chanSum.Name = "Digital 1";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged = System.DateTime.Now;
                    chanSum.ResID = "Digital 1";

                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    //channel sum
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen fehlgeschlagen");
                    }
                    CreateDBLogYearValue(chanSum, channelReader);
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 4)
                {
                    chanDetail.ChannelID = 344;
                    chanDetail.Name = "Digital 2";
                    chanDetail.ChannelLevel = "detail";
                    if (GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"])).Equals("1"))
                    {
                        chanDetail.UnitID = "E";
                    }
                    else
                    {
                        chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    }
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    chanDetail.ResID = "Digital 2";
                    //Channel detail
                    NHibernateSessionManager.Instance.BeginTransaction();
                    // The factory created here is reused for the sum save below.
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                    daoFactory.GetChannelDescriptionDao().CommitChanges();

                    NHibernateSessionManager.Instance.CommitTransaction();
                    CreateDBLogDetailValue(chanDetail, channelReader);
                    //create sum channel
                    chanSum.ChannelID = 344;
                    chanSum.Name = "Digital 2";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged = System.DateTime.Now;
                    chanSum.ResID = "Digital 2";

                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    //channel sum
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen fehlgeschlagen");
                    }
                    CreateDBLogYearValue(chanSum, channelReader);

                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 5)
                {
                    chanDetail.ChannelID = 345;
                    chanDetail.Name = "Strom";
                    chanDetail.ChannelLevel = "detail";
                    chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    chanDetail.ResID = "Strom";
                    //Channel detail
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanDetail.Name + " anlegen fehlgeschlagen");
                    }

                    CreateDBLogDetailValue(chanDetail, channelReader);
                    //create sum channel
                    chanSum.ChannelID = 345;
                    chanSum.Name = "Strom";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged = System.DateTime.Now;
                    chanSum.ResID = "Strom";
                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    //channel sum
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen erfolgreich abgeschlossen");
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Kanal " + chanSum.Name + " anlegen fehlgeschlagen");
                    }

                    CreateDBLogYearValue(chanSum, channelReader);

                }
            }
            else if (dbDevice.DeviceGroup.Equals("Wechselrichter") || dbDevice.DeviceGroup.Equals("ZentralWechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
            
            {
                // Each inverter channel gets one description: a sum for KanalNr 0, 1 and 8, a
                // detail for the others. The Device link is set on both objects, although only the
                // one used is saved.
                chanDetail.Device = dbDevice;
                chanSum.Device = dbDevice;
                if (Convert.ToInt32(channelReader["KanalNr"]) == 0)
                {
                    // KanalNr 0 keeps its own number, giving a sum description with ChannelID 0.
                    chanSum.ChannelID = Convert.ToInt32(channelReader["KanalNr"]);
                    chanSum.Name = "Energieertrag";
                    chanSum.ResID = "Energieertrag";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged =  System.DateTime.Now;
                    // Unlike the sensor card branch, the description is added to the device before
                    // it is saved, so it stays in the collection even if the save fails.
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        // This WriteLine overload fills {0} with the time and {1} with the channel
                        // name.
                        importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanSum.Name);
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanSum.Name);
                    }
                    CreateDBLogYearValue(chanSum, channelReader);
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 1 )
                {
                    // KanalNr 1 is stored as ChannelID 6, a sum channel.
                    chanSum.ChannelID = 6;
                    chanSum.Name = "Ertrag";
                    chanSum.ResID = "Ertrag";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged =  System.DateTime.Now;
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanSum.Name);
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanSum.Name);
                    }
                    CreateDBLogYearValue(chanSum, channelReader);
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 2)
                {
                    // KanalNr 2 is stored as ChannelID 5, a detail channel.
                    chanDetail.ChannelID = 5;
                    chanDetail.Name = "Leistung";
                    chanDetail.ResID = "Leistung";
                    chanDetail.ChannelLevel = "detail";
                    chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                    }
                    CreateDBLogDetailValue(chanDetail, channelReader);
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 3)
                {
                    
                    // KanalNr 3 becomes ChannelID 1 for Wechselrichter and
                    // Wechselrichter_IGPlus_1Phasig, and ChannelID 500 for the other three
                    // inverter groups.
                    if(dbDevice.DeviceGroup.Equals("Wechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig"))
                    {
                     chanDetail.ChannelID = 1;
                     chanDetail.Name = "AC Spannung";
                     chanDetail.ResID = "AC Spannung";
                     chanDetail.ChannelLevel = "detail";
                     chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                     chanDetail.HasChanged = false;
                     chanDetail.DateChanged = System.DateTime.Now;    
                    }
                    else
                    {
                     chanDetail.ChannelID = 500;
                     chanDetail.Name = "AC Spannung Mean";
                     chanDetail.ResID = "AC Spannung Mean";
                     chanDetail.ChannelLevel = "detail";
                     chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                     chanDetail.HasChanged = false;
                     chanDetail.DateChanged = System.DateTime.Now;
                    }
                    
                    
                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                    }
                    CreateDBLogDetailValue(chanDetail, channelReader);
                }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 5)
                {
                    // KanalNr 5 is stored as ChannelID 2, a detail channel. KanalNr 4, 6, 7, 9 and
                    // other unlisted numbers get no description unless the block below handles
                    // them.
                    chanDetail.ChannelID = 2;
                    chanDetail.Name = "DC Spannung";
                    chanDetail.ResID = "DC Spannung";
                    chanDetail.ChannelLevel = "detail";
                    chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanDetail.HasChanged = false;
                    chanDetail.DateChanged = System.DateTime.Now;
                    dbDevice.ChannelDescriptions.Add(chanDetail);
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                    }
                    CreateDBLogDetailValue(chanDetail, channelReader);
                 }
                else if (Convert.ToInt32(channelReader["KanalNr"]) == 8)
                {
                    // KanalNr 8 keeps its number as ChannelID 8, a sum channel.
                    chanSum.ChannelID = 8;
                    chanSum.Name = "CO2Reduktion";
                    chanSum.ResID = "CO2Reduktion";
                    chanSum.ChannelLevel = "sum";
                    chanSum.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                    chanSum.HasChanged = false;
                    chanSum.DateChanged = System.DateTime.Now;
                    dbDevice.ChannelDescriptions.Add(chanSum);
                    NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                    try
                    {
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFactory.GetChannelDescriptionDao().Save(chanSum);
                        daoFactory.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanSum.Name);
                    }
                    catch (Exception)
                    {
                        importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanSum.Name);
                    }
                    CreateDBLogYearValue(chanSum,channelReader);
                }
                // This runs after the chain above for the same row. KanalNr 10, 11, 12 and 16
                // become detail channels 501, 502, 503 and 508, but only for
                // ZentralWechselrichter, Wechselrichter_IGPlus_2Phasig and
                // Wechselrichter_IGPlus_3Phasig.
                if (dbDevice.DeviceGroup.Equals("ZentralWechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                {
                    if (Convert.ToInt32(channelReader["KanalNr"]) == 10)
                    {
                        chanDetail.ChannelID = 501;
                        chanDetail.Name = "AC Spannung L1";
                        chanDetail.ResID = "AC Spannung L1";
                        chanDetail.ChannelLevel = "detail";
                        chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                        chanDetail.HasChanged = false;
                        chanDetail.DateChanged = System.DateTime.Now;
                        dbDevice.ChannelDescriptions.Add(chanDetail);
                        NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                        try
                        {
                            NHibernateSessionManager.Instance.BeginTransaction();
                            daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                            daoFactory.GetChannelDescriptionDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();
                            importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        catch (Exception)
                        {
                            importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        CreateDBLogDetailValue(chanDetail, channelReader);
                    }
                    else if (Convert.ToInt32(channelReader["KanalNr"]) == 11)
                    {
                        chanDetail.ChannelID = 502;
                        chanDetail.Name = "AC Spannung L2";
                        chanDetail.ResID = "AC Spannung L2";
                        chanDetail.ChannelLevel = "detail";
                        chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                        chanDetail.HasChanged = false;
                        chanDetail.DateChanged = System.DateTime.Now;
                        dbDevice.ChannelDescriptions.Add(chanDetail);
                        NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                        try
                        {
                            NHibernateSessionManager.Instance.BeginTransaction();
                            daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                            daoFactory.GetChannelDescriptionDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();
                            importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        catch (Exception)
                        {
                            importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        CreateDBLogDetailValue(chanDetail, channelReader);
                    }
                    else if (Convert.ToInt32(channelReader["KanalNr"]) == 12)
                    {
                        chanDetail.ChannelID = 503;
                        chanDetail.Name = "AC Spannung L3";
                        chanDetail.ResID = "AC Spannung L3";
                        chanDetail.ChannelLevel = "detail";
                        chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                        chanDetail.HasChanged = false;
                        chanDetail.DateChanged = System.DateTime.Now;
                        dbDevice.ChannelDescriptions.Add(chanDetail);
                        NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                        try
                        {
                            NHibernateSessionManager.Instance.BeginTransaction();
                            daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                            daoFactory.GetChannelDescriptionDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();
                            importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        catch (Exception)
                        {
                            importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        CreateDBLogDetailValue(chanDetail, channelReader);
                    }
                    else if (Convert.ToInt32(channelReader["KanalNr"]) == 16)
                    {
                        chanDetail.ChannelID = 508;
                        chanDetail.Name = "Temperatur Schrank";
                        chanDetail.ResID = "Temperatur Schrank";
                        chanDetail.ChannelLevel = "detail";
                        chanDetail.UnitID = GeneralMethod.DecimalToBase(Convert.ToInt32(channelReader["Einheit"]));
                        chanDetail.HasChanged = false;
                        chanDetail.DateChanged = System.DateTime.Now;
                        dbDevice.ChannelDescriptions.Add(chanDetail);
                        NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                        try
                        {
                            NHibernateSessionManager.Instance.BeginTransaction();
                            daoFactory.GetChannelDescriptionDao().Save(chanDetail);
                            daoFactory.GetChannelDescriptionDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();
                            importLog.WriteLine("{0}: Kanal {1} anlegen erfolgreich abgeschlossen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        catch (Exception)
                        {
                            importLog.WriteLine("{0}: Kanal {1} anlegen fehlgeschlagen", DateTime.Now.ToShortTimeString(), chanDetail.Name);
                        }
                        CreateDBLogDetailValue(chanDetail, channelReader);
                    }

                }
                
                
                
            }     
        }
        /// <summary>
        /// Lists the *.igr files directly inside the folder, without subfolders. A missing folder
        /// makes Directory.GetFiles throw DirectoryNotFoundException.
        /// </summary>
        private string[] GetIgrFiles(string pathToDatabase)
        {
            return Directory.GetFiles(pathToDatabase,"*.igr");
        }

        /// <summary>
        /// count Access indivudal Access databases
        /// </summary>
        /// <param name="pathToDatabase"></param>
        /// <returns></returns>
        private int CountIgrFiles(string pathToDatabase)
        {
            // Runs the same search as GetIgrFiles but returns only the count, which
            // CalculateMaxProgress uses to scale the per-file progress steps. With no .igr files
            // it returns 0.
            return Directory.GetFiles(pathToDatabase,"*.igr").Length;
        }

        /// <summary>
        /// Import all yearly, monthly and daily values
        /// </summary>
        /// <param name="channel"></param>
        private void ProcessDataset(DBChannelDescription channel)
        {
            
            // The tables of dSet are visited in the order CreateDBLogYearValue and its helpers
            // added them, normally years, months, days. Each table is written to its own MySQL
            // table for this channel, on a fresh connection.
            foreach (DataTable table in dSet.Tables)
            {
                // permission and currentPermission are rebuilt for every table from the DataUnits
                // resource, using the channel's UnitID and the fixed argument 4. Their
                // DisplayValue decides the column layout of each row written.
                DataUnitFactory permission;
                DataUnit currentPermission;
                // Initilize Resource
                ResourceXML.InitializeResources();
                // Initialize DataUnits
                permission = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                // Parse DataUnit
                currentPermission = permission.getDataUnit(channel.UnitID, "4");

                // Any table other than years and months is handled by the last branch as day
                // values.
                if (table.TableName.Equals("years"))
                {
                    // create SQL Server connection for the Channel dataase
                    SqlConnection myConnectionDetailValues = new SqlConnection("User ID=solaccess;" + "Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;" + "Data Source=" + sqlServer);
                    // A new MySQL connection on sqlServer is opened for this table and closed at
                    // the end of the branch.
                    myConnectionDetailValues.Open();
                    // take channels dataset
                    string sss = " select * from LOG_YEAR_VALUES where fk_channel_ID =" + Convert.ToInt32(channel.ID);
                    // Loading the channel's existing rows gives the adapter the table's columns,
                    // so the command builder can derive its insert and update commands from this
                    // select.
                    SqlDataAdapter myCommand = new SqlDataAdapter(sss, myConnectionDetailValues);
                    // fixture receives the existing rows and serves as the template for new ones.
                    // Rows are addressed by position, so the code depends on the column order of
                    // the MySQL table.
                    DataTable fixture = new DataTable();
                    myCommand.Fill(fixture);

                    SqlCommandBuilder builder = new SqlCommandBuilder(myCommand);
                    myCommand.InsertCommand = builder.GetInsertCommand();
                    myCommand.UpdateCommand = builder.GetUpdateCommand();
                    //add and update all columns
                    foreach (DataRow row in table.Rows)
                    {
                        DataRow newRow = fixture.NewRow();
                        // Column 0 takes the first of January of the year in Jahr; column 1 is the
                        // channel description's ID.
                        newRow[0] = new DateTime(Convert.ToInt32(row["Jahr"]), 1, 1);
                        newRow[1] = channel.ID;
                        // For a DataUnit whose DisplayValue is sum, AVG_Wert goes into column 2
                        // and columns 3 to 5 are 0. Otherwise column 2 is 0, and AVG_Wert,
                        // Min_Wert and Max_Wert fill columns 3, 4 and 5.
                        if(currentPermission.DisplayValue.Equals("sum"))
                        {
                            newRow[2] = Convert.ToDouble(row["AVG_Wert"]);
                            newRow[3] = 0;
                            newRow[4] = 0;
                            newRow[5] = 0;
                        }
                        else
                        {
                            newRow[2] = 0;
                            newRow[3] = Convert.ToDouble(row["AVG_Wert"]);
                            newRow[4] = Convert.ToDouble(row["Min_Wert"]);
                            newRow[5] = Convert.ToDouble(row["Max_Wert"]);
                        }
                        
                        fixture.Rows.Add(newRow);
                            
                        try
                        {
                            // Each row is written on its own, so one rejected row (for example one
                            // that already exists) skips only that row. After a failed write the
                            // row is taken out of the table, so it is not sent again with the next Update.
                            myCommand.Update(fixture);
                        }
                        catch (Exception)
                        {
                            fixture.Rows.Remove(newRow);
                            continue;
                        }
                        
                        fixture.Rows.Remove(newRow);
                    }
                    fixture.Clear();
                    fixture.Dispose();
                    myCommand.Dispose();
                    myConnectionDetailValues.Close();
                    myConnectionDetailValues.Dispose();

                }
                else if (table.TableName.Equals("months"))
                {
                    // create SQL Server connection for the Channel dataase
                    SqlConnection myConnectionDetailValues = new SqlConnection("User ID=solaccess;" + "Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;" + "Data Source=" + sqlServer);
                    myConnectionDetailValues.Open();
                    // take channels dataset
                    string sss = " select * from LOG_MONTH_VALUES where fk_channel_ID =" + Convert.ToInt32(channel.ID);
                    SqlDataAdapter myCommand = new SqlDataAdapter(sss, myConnectionDetailValues);
                    DataTable fixture = new DataTable();
                    myCommand.Fill(fixture);

                    SqlCommandBuilder builder = new SqlCommandBuilder(myCommand);
                    myCommand.InsertCommand = builder.GetInsertCommand();
                    myCommand.UpdateCommand = builder.GetUpdateCommand();
                    //add and update all columns
                    foreach (DataRow row in table.Rows)
                    {
                        DataRow newRow = fixture.NewRow();
                        // A month row stores only JahresID, so its year is looked up in the years
                        // table of dSet. The loop keeps the last match; when there is none, column
                        // 0 stays unset.
                        DataRow[] year = dSet.Tables["years"].Select("ID = " + row["JahresID"]);
                        foreach (DataRow rowYear in year)
                        {
                            // Monat 3 of the year found becomes the first day of that month.
                            newRow[0] = new DateTime(Convert.ToInt32(rowYear["Jahr"]), Convert.ToInt32(row["Monat"]), 1);
                        }
                        newRow[1] = channel.ID;
                        if(currentPermission.DisplayValue.Equals("sum"))
                        {
                            // A month whose AVG_Wert cannot be converted is skipped. newRow has
                            // not been added yet, so nothing needs removing.
                            try
                            {
                                newRow[2] = Convert.ToDouble(row["AVG_Wert"]);
                            }
                            catch (Exception)
                            {
                                
                                continue;
                            }
                            
                            newRow[3] = 0;
                            newRow[4] = 0;
                            newRow[5] = 0;
                        }
                        else
                        {
                            newRow[2] = 0;
                            newRow[3] = Convert.ToDouble(row["AVG_Wert"]);
                            newRow[4] = Convert.ToDouble(row["Min_Wert"]);
                            newRow[5] = Convert.ToDouble(row["Max_Wert"]);                         
                        }
                        
                        fixture.Rows.Add(newRow);
                        try
                        {
                            myCommand.Update(fixture);
                        }
                        catch (Exception)
                        {

                            fixture.Rows.Remove(newRow);
                            continue;
                        }
                        fixture.Rows.Remove(newRow);
                        // Month rows are the only sum rows counted in importedDataRecords, and
                        // only once they are written.
                        importedDataRecords++;
                    }
                    fixture.Clear();
                    fixture.Dispose();
                    myCommand.Dispose();
                    myConnectionDetailValues.Close();
                    myConnectionDetailValues.Dispose();
                }
                else
                {
                    // create SQL Server connection for the Channel dataase
                    SqlConnection myConnectionDetailValues = new SqlConnection("User ID=solaccess;" + "Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;" + "Data Source=" + sqlServer);
                    myConnectionDetailValues.Open();
                    // take channels dataset
                    string sss = " select * from LOG_DAY_VALUES where fk_channel_ID =" + Convert.ToInt32(channel.ID);
                    SqlDataAdapter myCommand = new SqlDataAdapter(sss, myConnectionDetailValues);
                    DataTable fixture = new DataTable();
                    myCommand.Fill(fixture);

                    SqlCommandBuilder builder = new SqlCommandBuilder(myCommand);
                    myCommand.InsertCommand = builder.GetInsertCommand();
                    myCommand.UpdateCommand = builder.GetUpdateCommand();
                    //add and update all columns
                    foreach (DataRow row in table.Rows)
                    {
                        DataRow newRow = fixture.NewRow();
                        // A day row stores MonatsID, so its month is found in the months table and
                        // that month's year in the years table. Monat 3 and Tag 14 give day 14 of
                        // month 3 of that year.
                        DataRow[] month = dSet.Tables["months"].Select("ID = " + row["MonatsID"]);
                        foreach (DataRow rowMonth in month)
                        {
                            DataRow[] year = dSet.Tables["years"].Select("ID = " + rowMonth["JahresID"]);
                            foreach (DataRow rowYear in year)
                            {
                                // An impossible date, such as Tag 31 in Monat 4, makes the
                                // DateTime constructor throw ArgumentOutOfRangeException, which is
                                // not caught here.
                                newRow[0] = new DateTime(Convert.ToInt32(rowYear["Jahr"]), Convert.ToInt32(rowMonth["Monat"]), Convert.ToInt32(row["Tag"]));
                            }
                        }
                        newRow[1] = channel.ID;
                        if(currentPermission.DisplayValue.Equals("sum"))
                        {
                            newRow[2] = Convert.ToDouble(row["AVG_Wert"]);
                            newRow[3] = 0;
                            newRow[4] = 0;
                            newRow[5] = 0;
                        }
                        else
                        {
                            newRow[2] = 0;
                            newRow[3] = Convert.ToDouble(row["AVG_Wert"]);
                            newRow[4] = Convert.ToDouble(row["Min_Wert"]);
                            newRow[5] = Convert.ToDouble(row["Max_Wert"]);
                        }
                        fixture.Rows.Add(newRow);
                        try
                        {
                            myCommand.Update(fixture);
                        }
                        catch (Exception)
                        {

                            fixture.Rows.Remove(newRow);
                            continue;
                        }
                        fixture.Rows.Remove(newRow);
                    }
                    fixture.Clear();
                    fixture.Dispose();
                    myCommand.Dispose();
                    myConnectionDetailValues.Close();
                    myConnectionDetailValues.Dispose();
                }   
            }
            // One progress step per sum channel, taken after all three tables. impArgs must
            // already exist; ReadTableAnlagenDat creates it before any channel is imported.
            impArgs.progress++;
            ImportProgressEvent(this, impArgs);
        }

        /// <summary>
        /// create yealy sum value
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="channelReader"></param>
        private void CreateDBLogYearValue(DBChannelDescription channel, OleDbDataReader channelReader)
        {
            
            // KanalID links tblTotalWerte to the ID of the tblKanalNr row, not to the ChannelID
            // given to the description.
            string cmdText = "SELECT * FROM tblTotalWerte WHERE KanalID=" + Convert.ToInt32(channelReader["ID"]);
            OleDbDataAdapter myCommand = new OleDbDataAdapter(cmdText, myAccessConnectionDevices);
            // A new DataSet for each sum channel discards the tables of the previous channel.
            // ProcessDataset reads this field, so both calls must follow each other with no other
            // channel in between.
            dSet = new DataSet();
            // Fill names the table years; the month and day readers then add months and days to
            // the same set.
            myCommand.Fill(dSet, "years");
            DataTable table = dSet.Tables["years"];
            foreach (DataRow row in table.Rows)
            {
                // Each year row loads its months, and each month its days, before ProcessDataset
                // writes anything.
                CreateDBLogMonthValue(new MSAccessYearValue(Convert.ToInt32(row["ID"]),Convert.ToInt32(row["Jahr"])));
            }

            //now get the data from the channel datsbase          
            ProcessDataset(channel);

        }

        /// <summary>
        /// Creates all monthly sum values
        /// </summary>
        /// <param name="yearReader"></param>
        private void CreateDBLogMonthValue(MSAccessYearValue yearReader)
        {
            
            string cmdText = string.Format("SELECT * FROM tblMonatsWerte WHERE JahresID={0}", yearReader.Id);
            OleDbDataAdapter myCommand = new OleDbDataAdapter(cmdText, myAccessConnectionDevices);
            // Fill appends to the months table, which already holds the months of this channel's
            // earlier years, so the Select below narrows to this year. With year IDs 4 and 5, the
            // second call sees the months of both years and keeps those with JahresID 5.
            myCommand.Fill(dSet, "months");
            DataRow[] currentRow = dSet.Tables["months"].Select("JahresID = " + yearReader.Id);
            foreach (DataRow row in currentRow)
            {
                // The month object carries year and month, but CreateDBLogDayValue uses only its
                // Id.
                CreateDBLogDayValue(new MSAccessMonthValue(Convert.ToInt32(row["ID"]), yearReader.Year, Convert.ToInt32(row["Monat"])));
            }           

        }

        /// <summary>
        /// creates all daily values
        /// </summary>
        /// <param name="monthReader"></param>
        private void CreateDBLogDayValue(MSAccessMonthValue monthReader)
        {         
            string cmdText = string.Format("SELECT * FROM tblTagesWerte WHERE MonatsID={0}", monthReader.Id);
            OleDbDataAdapter myCommand = new OleDbDataAdapter(cmdText, myAccessConnectionDevices);
            // Day rows of every month collect in one days table; ProcessDataset finds each day's
            // month through MonatsID.
            myCommand.Fill(dSet, "days");
        }

        /// <summary>
        /// creates all detail values from channel database
        /// </summary>
        /// <param name="channelDetail"></param>
        /// <param name="channelReader"></param>
        private void CreateDBLogDetailValue(DBChannelDescription channelDetail, OleDbDataReader channelReader)
        {
            //connect to channel database
            SqlConnection myConnectionDetailValues = new SqlConnection("User ID=solaccess;" + "Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;" + "Data Source=" + sqlServer);
            // All existing detail rows of the channel are loaded first. Together with the primary
            // key set below, they let duplicates be rejected in memory before anything is sent to
            // MySQL.
            myConnectionDetailValues.Open();
            //get the channel dataset to make updates
            string sss = " select * from LOG_DETAIL_VALUES where fk_channel_id =" + Convert.ToInt32(channelDetail.ID);           
            SqlDataAdapter myCommand = new SqlDataAdapter(sss, myConnectionDetailValues);
            // int.MaxValue seconds removes any practical time limit on the select, which can
            // return every stored reading of the channel.
            myCommand.SelectCommand.CommandTimeout = int.MaxValue;

            DataTable dt = new DataTable();
            myCommand.Fill(dt);
            //define primary key
            DataColumn[] pk = new DataColumn[2];
            // The key is columns 0 and 1, the time stamp and the channel ID. Adding a reading
            // whose time already exists for this channel therefore throws ConstraintException, and
            // the catches below skip such rows, whether the earlier copy came from MySQL or from
            // an earlier .igr file.
            pk[0] = dt.Columns[0];
            pk[1] = dt.Columns[1];
            dt.PrimaryKey = pk;
            // The builder derives insert and update commands from the select above; Update sends
            // only the rows added since the last successful Update.
            SqlCommandBuilder builder = new SqlCommandBuilder(myCommand);
            myCommand.InsertCommand = builder.GetInsertCommand();
            myCommand.UpdateCommand = builder.GetUpdateCommand();
            //open all igr files
            string[] databaseFiles = GetIgrFiles(path + "\\" + accessDatabaseSystemName);
            
            //Get Min and max Values from each channel
            DBLogMinMaxValues mmValue = new DBLogMinMaxValues();
            // mmValue starts at 0 and 0; after all files it is compared with the channel's stored
            // minimum and maximum.
            double maxValue = 0.0;
            double minValue = 0.0;
            
            mmValue.ChannelID= channelDetail.ID;
            mmValue.MaxValue = maxValue;
            mmValue.MinValue = minValue;     
            
            //read from every *.igr file
            foreach (string database in databaseFiles)
            {
                //database file
                myAccessConnectionDetailValues = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + database);
                // Readings are ordered by LogDatumZeit because the counter case below subtracts
                // each reading from the one before it.
                string cmdText = "SELECT * FROM tblWerte WHERE KanalID=" + Convert.ToInt32(channelReader["ID"])+ " ORDER BY LogDatumZeit";
                myAccessConnectionDetailValues.Open();
                OleDbDataAdapter myCommandDetailValues = new OleDbDataAdapter(cmdText, myAccessConnectionDetailValues);
                DataTable tableCha = new DataTable();
                myCommandDetailValues.Fill(tableCha);
                // The Access file is closed right after Fill; the readings are processed from the
                // in-memory table.
                myAccessConnectionDetailValues.Close();
                // This event repeats the current progress without adding a step.
                ImportProgressEvent(this, impArgs);
                //Import log  for each channel
                int count = 0;
                //special case Senorcard channel Digital 1 and Digital 2
                if ((channelDetail.Device.DeviceGroup.Equals("Sensorkarte"))
                    && (channelDetail.UnitID.Equals("E")))
                {
                    // Counter case for a sensor card detail channel with unit E: each stored value
                    // is the rise since the previous reading, times 60 / LogInterval. A reading of
                    // 135 after 120 with LogInterval 15 gives (135 - 120) * 4 = 60. At a time
                    // stamp of exactly midnight the previous value is reset to 0, so that reading
                    // is stored as 135 * 4 = 540. A LogInterval of 0 gives an infinite or NaN
                    // value.
                    double lastValue = 0;
                    foreach (DataRow row in tableCha.Rows)
                    {
                        DateTime helpMidnight = Convert.ToDateTime(row["LogDatumZeit"]);
                        if (helpMidnight.TimeOfDay.TotalSeconds == 0)
                        {
                            lastValue = 0;
                        }
                        double currentValue = Convert.ToDouble(row["Wert"]);
                        // count and importedDataRecords go up before the add, so rows rejected as
                        // duplicates are counted too.
                        count++;
                        importedDataRecords++;
                        double interval = Convert.ToDouble(row["LogInterval"]);
                        // Row layout by position: 0 time stamp, 1 description ID, 2 and 6
                        // LogInterval, 3 value, 4 the text GFD_Valid, 5 the import time, 7 empty
                        // text, 8 the system ID, 9 the ChannelID.
                        DataRow newRow = dt.NewRow();
                        newRow[0] = Convert.ToDateTime(row["LogDatumZeit"]);
                        newRow[1] = channelDetail.ID;
                        newRow[2] = Convert.ToInt32(row["LogInterval"]);
                        newRow[3] = (currentValue - lastValue) * (60 / interval);
                        newRow[4] = "GFD_Valid";
                        newRow[5] = DateTime.Now;
                        newRow[6] = Convert.ToInt32(row["LogInterval"]);
                        newRow[7] = "";
                        newRow[8] = channelDetail.Device.PVSystem.ID;
                        newRow[9] = channelDetail.ChannelID;
                        try
                        {
                            dt.Rows.Add(newRow);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        // lastValue moves on only after a successful add, so after a rejected
                        // duplicate the next reading is measured against the last accepted one.
                        lastValue = currentValue;
                   }
                }
                else
                {
                    foreach (DataRow row in tableCha.Rows)
                    {
                        
                        count++;
                        importedDataRecords++;
                        DataRow newRow = dt.NewRow();
                        newRow[0] = Convert.ToDateTime(row["LogDatumZeit"]);
                        newRow[1] = channelDetail.ID;
                        newRow[2] = Convert.ToInt32(row["LogInterval"]);
                        newRow[3] = Convert.ToDouble(row["Wert"]);
                        newRow[4] = "GFD_Valid";
                        newRow[5] = DateTime.Now;
                        newRow[6] = Convert.ToInt32(row["LogInterval"]);
                        newRow[7] = "";
                        newRow[8] = channelDetail.Device.PVSystem.ID;
                        newRow[9] = channelDetail.ChannelID;
                        try
                        {
                            dt.Rows.Add(newRow);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
                try
                {
                    // After Update the sent rows count as unchanged, so the next file's Update
                    // sends only its own new rows. The logged number is dt.Rows.Count, which also
                    // includes the rows loaded from MySQL and those of earlier files.
                    myCommand.Update(dt);
                    importLog.WriteLine("{0}: {1} Detaildaten importiert", DateTime.Now.ToShortTimeString(), dt.Rows.Count);
                    // One progress step per .igr file written successfully.
                    impArgs.progress++;
                    ImportProgressEvent(this, impArgs);
                }
                catch (Exception)
                {
                    // The adapter marks the row it could not write with an error, and those rows
                    // are removed so the next file's Update does not send them again. Rows after
                    // the failed one stay pending and go out with the next Update. This file adds
                    // no progress step.
                    foreach (DataRow failedRow in dt.GetErrors())
                    {
                        dt.Rows.Remove(failedRow);
                    }
                    importLog.WriteLine("{0}: Import von {1} Detaildaten fehlgeschlagen", DateTime.Now.ToShortTimeString(),count);
                }
            }
            myConnectionDetailValues.Close();
            myConnectionDetailValues.Dispose();
            myCommand.Dispose();
            dt.Dispose();
            //Channel end

            //read min and max values

            minValue = GetMinValueForTheChannel(channelDetail.ID);
            // The stored minimum is taken only when it is below zero, because mmValue.MinValue
            // starts at 0. A minimum of -3.5 gives -3.5; a minimum of 12 leaves 0.
            if(minValue < 0)
            {
                if(minValue<mmValue.MinValue)
                {
                    mmValue.MinValue = minValue;
                }
            }
            
            // Likewise, the maximum replaces 0 only when it is positive, so a channel with only
            // negative readings keeps a maximum of 0.
            maxValue = GetMaxValueForTheChannel(channelDetail.ID);
            if(maxValue>mmValue.MaxValue)
            {
                mmValue.MaxValue = maxValue;
            }


            //save Min and Max values for chanel
            NHibernateSessionManager.Instance.BeginTransaction();
            // A new DBLogMinMaxValues object is saved for this channel description on every call.
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
            daoFactory.GetLogMinMaxValuesDao().Save(mmValue);
            daoFactory.GetLogMinMaxValuesDao().CommitChanges();
            NHibernateSessionManager.Instance.CommitTransaction();

        }

        private double GetMinValueForTheChannel(int id)
        {
            //get detail channel
           SqlConnection myConnectionDetailValues = new SqlConnection("User ID=solaccess;" + "Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;" + "Data Source=" + sqlServer);
            myConnectionDetailValues.Open();
            string sss = " select log_value from LOG_DETAIL_VALUES where fk_channel_ID =" + id;           
            SqlDataAdapter myCommand = new SqlDataAdapter(sss, myConnectionDetailValues);
            myCommand.SelectCommand.CommandTimeout = int.MaxValue;
            DataTable dt = new DataTable();
            myCommand.Fill(dt);
            double result;
            try
            {
                result = Convert.ToDouble(dt.Compute("Min(log_value)", ""));
            }
            catch(Exception)
            {
                result = 0;
            }
            myConnectionDetailValues.Close();
            myConnectionDetailValues.Dispose();
            myCommand.Dispose();
            return result;
            
        }
        /// <summary>
        /// Runs the same query as GetMinValueForTheChannel but computes the maximum; a channel with
        /// no rows also yields 0.
        /// </summary>
        private double GetMaxValueForTheChannel(int id)
        {
            //get detail channel
           SqlConnection myConnectionDetailValues = new SqlConnection("User ID=solaccess;" + "Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;" + "Data Source=" + sqlServer);
            myConnectionDetailValues.Open();
            string sss = " select log_value from LOG_DETAIL_VALUES where fk_channel_ID =" + id;           
            SqlDataAdapter myCommand = new SqlDataAdapter(sss, myConnectionDetailValues);
            myCommand.SelectCommand.CommandTimeout = int.MaxValue;
            DataTable dt = new DataTable();
            myCommand.Fill(dt);
            double result;
            try
            {
                result = Convert.ToDouble(dt.Compute("Max(log_value)", ""));
            }
            catch(Exception)
            {
                result = 0;
            }
            myConnectionDetailValues.Close();
            myConnectionDetailValues.Dispose();
            myCommand.Dispose();
            return result;
            
        }


        /// <summary>
        /// create a new device
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="deviceReader"></param>
        /// <returns></returns>
        private DBDevice CreateDevice(DBPVSystem sys, OleDbDataReader deviceReader)
        {
            // Initilize Resource
            ResourceXML.InitializeResources();
            // Reads the device's node type, device type, group, name index and peak power from a
            // tblGeraete row. It either returns a new, unsaved DBDevice linked to sys, or it
            // throws.
            string tempNodeType;
            // The device factory is built from the Devices resource on every call. It maps a
            // NodeType and DeviceType pair to a Device, whose Group is copied into DeviceGroup.
            DeviceFactory df = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
            DBDevice dbDevice = new DBDevice();
            dbDevice.PVSystem = sys;
            try
            {
                // NT and DT are stored in their DecimalToBase form. If either cannot be converted,
                // both become empty strings and the lookup below decides what happens.
                dbDevice.NodeType = GeneralMethod.DecimalToBase(Convert.ToInt32(deviceReader["NT"]));
                dbDevice.DeviceType = GeneralMethod.DecimalToBase(Convert.ToInt32(deviceReader["DT"]));
            }
            catch (Exception)
            {
                dbDevice.NodeType = "";
                dbDevice.DeviceType = "";
            }
            Device currentDev;
            try
            {
                // A lookup exception is passed on to the caller: AddDevices then skips the row,
                // and ReadTableAnlagenDat treats the device as null.
                currentDev = df.getDevice(dbDevice.NodeType, dbDevice.DeviceType);
            }
            catch (Exception e)
            {
                throw e;
            }
            tempNodeType = deviceReader["Name"].ToString();
            // NameIndex is the number that follows '>' and one more character, so a Name like Unit
            // > 12 gives 12. Without '>' IndexOf is -1 and parsing starts at the text's second
            // character. Any text that is not a number makes Convert.ToInt32 throw
            // FormatException, which is not caught here.
            int helpwrd = tempNodeType.IndexOf('>');
            dbDevice.NameIndex = Convert.ToInt32(tempNodeType.Substring(helpwrd + 2));
            try
            {
                // A null device from the factory makes Group throw. The catch sets an empty
                // DeviceGroup, which matches none of the group names the channel code checks, so
                // such a device gets no channel descriptions.
                dbDevice.DeviceGroup = currentDev.Group;
            }
            catch (Exception)
            {
                dbDevice.DeviceGroup = "";
            }
            try
            {
                // EV_DCPower becomes KWPeak; a NULL or non-numeric value gives 0.
                dbDevice.KWPeak = Convert.ToDouble(deviceReader["EV_DCPower"]);
            }
            catch (Exception )
            {
                dbDevice.KWPeak = 0;
            }
            
            return dbDevice;
        }

        /// <summary>
        /// Import all Devices into PV System
        /// </summary>
        /// <param name="sys">PV system</param>
        private void AddDevices(DBPVSystem sys)
        {
            // The .fig file is found by the system name just read from tblAnlagen:
            // path\Name\Name.fig. The connection stays open through AddChannelDescription and
            // every value import started from it, and is closed at the end.
            myAccessConnectionDevices = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + "\\" + sys.Name + "\\" + sys.Name + ".fig");
            string sql = "SELECT * FROM tblGeraete";
            OleDbCommand command = new OleDbCommand(sql, myAccessConnectionDevices);
            myAccessConnectionDevices.Open();
            OleDbDataReader reader2 = command.ExecuteReader();
            
            // While this reader is open, the channel reader and the sum-value adapters started
            // inside AddChannelDescription run on the same connection.
            while (reader2.Read())
            {
                if (((Convert.ToInt32(reader2["NT"]) >= 96) && (Convert.ToInt32(reader2["NT"]) <= 195)) || ((Convert.ToInt32(reader2["NT"]) >= 51) && (Convert.ToInt32(reader2["NT"]) <= 60)))
                {
                    DBDevice dbDevice;
                    try
                    {
                        dbDevice = CreateDevice(sys, reader2);
                    }
                    catch (Exception)
                    {
                        // A device the factory cannot build is skipped without a log line.
                        continue;
                    }
                    if (dbDevice != null)
                    {
                        // The device is added to the collection before the save, so it stays there
                        // even if the save fails.
                        sys.Devices.Add(dbDevice);
                        try
                        {
                            NHibernateDaoFactory daoFactory2 = new NHibernateDaoFactory();
                            NHibernateSessionManager.Instance.BeginTransaction();
                            daoFactory2.GetDeviceDao().Save(dbDevice);
                            daoFactory2.GetDeviceDao().CommitChanges();
                            importedDataRecords++;
                            NHibernateSessionManager.Instance.CommitTransaction();
                            // The log label depends on the group: the Inverter text for the five
                            // inverter groups, the Sensorcard text for everything else, both taken
                            // from ResourceText.
                            if (dbDevice.DeviceGroup.Equals("Wechselrichter") || dbDevice.DeviceGroup.Equals("ZentralWechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                            {
                                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": " + string.Format("{0} {1}", ResourceText.GetString("frmMain.Inverter"), dbDevice.NameIndex) + " ---okay---");
                            }
                            else
                            {
                                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": " + string.Format("{0} {1}", ResourceText.GetString("frmMain.Sensorcard"), dbDevice.NameIndex) + " ---okay---");
                            }
                        }
                        catch (Exception)
                        {
                            // A failed save is only logged; channel descriptions are still created
                            // for the device after the catch.
                            if (dbDevice.DeviceGroup.Equals("Wechselrichter") || dbDevice.DeviceGroup.Equals("ZentralWechselrichter") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") || dbDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                            {
                                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": " + string.Format("{0} {1}", ResourceText.GetString("frmMain.Inverter"), dbDevice.NameIndex) + " ---fehlgeschlagen---");
                            }
                            else
                            {
                                importLog.WriteLine(DateTime.Now.ToShortTimeString() + ": " + string.Format("{0} {1}", ResourceText.GetString("frmMain.Sensorcard"), dbDevice.NameIndex) + " ---fehlgeschlagen---");
                            }
                        }
                        //add all Channeldescription
                        AddChannelDescription(dbDevice, reader2);
                    }
                }
            }

            // Closed only after all devices and channels, because every channel query and the sum
            // readers use this connection.
            CloseConnectionDevices();
        }

        /// <summary>
        /// add all channeldescriptions for a device
        /// </summary>
        /// <param name="dbDevice"></param>
        /// <param name="deviceReader"></param>
        private void AddChannelDescription(DBDevice dbDevice, OleDbDataReader deviceReader)
        {
            // The device row's ID selects its channels in tblKanalNr. The query runs on
            // myAccessConnectionDevices, which the caller must have opened on the same .fig file.
            string cmdText = "SELECT * FROM tblKanalNr where GeraeteID=" + deviceReader["ID"].ToString();
            OleDbCommand command = new OleDbCommand(cmdText, myAccessConnectionDevices);
            OleDbDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // Only channels with Status 2 get descriptions and values; CalculateMaxProgress
                // counts the same channels.
                if (Convert.ToInt32(reader["Status"]) == 2)
                {
                    CreateChannelDescription(dbDevice, reader);
                    // One record is counted per active channel, even when its KanalNr produces no
                    // description.
                    importedDataRecords++;
                }
            }

        }

        /// <summary>
        /// create a new PV system
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private DBPVSystem CreateNewPVSystem(OleDbDataReader reader)
        {
            // Builds an unsaved system from one tblAnlagen row by calling the helpers in turn.
            // Some helpers catch conversion failures and only log them. Others, such as AddName,
            // AddCurrency, the on/off read in AddYieldCompare, AddConnection and AddAutoDownload,
            // can throw, and an exception from them ends the whole run.
            DBPVSystem sys = new DBPVSystem();
            AddName(sys, reader);
            AddActivationDate(sys, reader);
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
            // Every new system gets the country record with the fixed ID 46.
            sys.Country = daoFactory.GetCountryDao().GetById(46, false);
            AddDataloggerID(sys, reader);
            AddYieldFactor(sys, reader);
            AddCurrency(sys, reader);
            AddMasterpassword(sys, reader);
            AddSettingspasswort(sys, reader);
            AddYieldCompare(sys, reader);
            AddImportLogEntry(sys, reader);
            AddConnection(sys, reader);
            AddMultiplicator(sys, reader);
            AddEnergiyOffset(sys, reader);
            AddAutoDownload(sys, reader);
            return sys;
        }

        /// <summary>
        /// detect maximum progress value
        /// </summary>
        /// <returns></returns>
        private int CalculateMaxProgress()
        {
            // Counts the progress steps that importing the current system will take, from the
            // device rows of its .fig file; -1 means the file could not be opened.
            myAccessCountChannels = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + "\\" + accessDatabaseSystemName + "\\" + accessDatabaseSystemName + ".fig");
            string sql = "SELECT * FROM tblGeraete";
            OleDbCommand command = new OleDbCommand(sql, myAccessCountChannels);
            try
            {
                // Only an OleDbException from Open turns into -1, which makes ReadTableAnlagenDat
                // stop the run.
                myAccessCountChannels.Open();
            }
            catch(OleDbException)
            {
                myAccessCountChannels.Close();
                return -1;
            }
            OleDbDataReader reader = command.ExecuteReader();
            // Initilize Resource
            ResourceXML.InitializeResources();
            DeviceFactory df;
            try
            {
                ResourceXML.InitializeResources();
                // Initialize Device permissions
                df = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
            }
            catch (Exception)
            {
                // Without a factory no device can be classified, so nothing is counted and the
                // method returns 0.
                df = null;
            }
            
            // currentDev is not reset for each row. Each row either assigns it through a lookup or
            // sets it to null in the catch; when df is null it stays null throughout.
            Device currentDev = null;
            // ret[0] collects steps counted once per system; ret[1] collects steps repeated for
            // every .igr file.
            int[] ret = {0, 0};
            while (reader.Read())
            {
                try
                {
                    if (df != null)
                    {
                        // Here NT and DT are passed as bytes, so a value above 255 throws
                        // OverflowException and the device counts as unknown.
                        currentDev = df.getDevice(Convert.ToByte(reader["NT"]), Convert.ToByte(reader["DT"]));
                    }
                }
                catch (Exception)
                {
                    currentDev = null;
                }
                if (currentDev != null)
                {
                    // Per device: ZentralWechselrichter adds 3 and 7; Wechselrichter and
                    // Wechselrichter_IGPlus_1Phasig add 3 and 3; Wechselrichter_IGPlus_2Phasig
                    // adds 3 and 5; Wechselrichter_IGPlus_3Phasig adds 3 and 6. Any group other
                    // than these and the sensor card adds nothing.
                    if (currentDev.Group.Equals("ZentralWechselrichter"))
                    {
                        ret[0] += 3;
                        ret[1] += 7;
                    }
                    else if (currentDev.Group.Equals("Wechselrichter"))
                    {
                        ret[0] += 3;
                        ret[1] += 3;
                    }
                    else if (currentDev.Group.Equals("Wechselrichter_IGPlus_1Phasig"))
                    {
                        ret[0] += 3;
                        ret[1] += 3;
                    }
                    else if (currentDev.Group.Equals("Wechselrichter_IGPlus_2Phasig"))
                    {
                        ret[0] += 3;
                        ret[1] += 5;
                    }
                    else if (currentDev.Group.Equals("Wechselrichter_IGPlus_3Phasig"))
                    {
                        ret[0] += 3;
                        ret[1] += 6;
                    }
                    else if (currentDev.Group.Equals("Sensorkarte"))
                    {
                        // A sensor card adds 1 to both counters for each of its channels with
                        // Status 2.
                        string sql2 = string.Format("SELECT * FROM tblKanalNr where GeraeteID={0}",reader["ID"]);
                        OleDbCommand command2 = new OleDbCommand(sql2, myAccessCountChannels);
                        OleDbDataReader reader2 = command2.ExecuteReader();
                        while (reader2.Read())
                        {
                            if (Convert.ToInt32(reader2["Status"]) == 2)
                            {
                                ret[0]++;
                                ret[1]++;
                            }
                        }
                    }
                }
            }
            myAccessCountChannels.Close();
            // The per-file part is multiplied by the number of .igr files. One
            // ZentralWechselrichter and one sensor card with 4 active channels, with 3 files, give
            // 3 + 4 = 7 and (7 + 4) * 3 = 33, so 40 in total.
            ret[1] = ret[1]*CountIgrFiles(path + "\\" + accessDatabaseSystemName);
            return ret[0] + ret[1];
        }
    }
}
