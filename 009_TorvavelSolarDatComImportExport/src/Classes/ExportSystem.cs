/*
 * Exports a list of PV systems from the database into one password-protected zip archive, normally
 * running on a background delegate. For each system, SavePVSystems settles the date range.
 * SavePVSystemToBinFIle then computes a progress maximum and writes one headerless binary .soa
 * file per table into that system's DataExchange folder: system, auto download, connection,
 * devices, log errors, channels, and day or detail values per channel. It zips those files without
 * a password and deletes them. The per-system zips collected in FilesOfUltimateZip are finally
 * packed into the archive at FilePath and removed. Cancelling nulls startExportDelegate; the write
 * loops poll it and throw, so the outer catch reports failure through ExportEndedEvent and deletes
 * the partial files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using log4net;

using Torvavel.Solar.DatCom.ImportExport;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.ImportExport.DataSets;
using Torvavel.Solar.DatCom.ImportExport.DataSets.PVSystemDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.ConnectionDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.DeviceDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.AutoDownloadDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.LogErrorDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.ChannelDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.CountDetailValsTableAdapters;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class ExportSystem
    {


        /// <summary>
        /// When the export is started through startSolarAccessExport, these events are raised from
        /// the thread-pool thread running SavePVSystems, not from the caller's thread.
        /// </summary>
        public delegate void ExportProgressHandler(object sender, ExportSolarAccessProgressEventArgs e);
        public delegate void ExportOfOneSystemFinishedHandler(object sender, ExportSolarAccessOneSystemFinishedEventArgs e);
        public delegate void ExportEndedHandler(object sender, ExportSolarAccessEndedEventArgs e);
        /// <summary>
        /// Signature used to run StartExport asynchronously; the stored instance also serves as the
        /// running and cancel flag.
        /// </summary>
        public delegate void startExport();

        public event ExportProgressHandler ExportProgressEvent;
        public event ExportOfOneSystemFinishedHandler ExportOneSystemFinishedEvent;
        public event ExportEndedHandler ExportEndedEvent;

        /// <summary>
        /// Non-null while an export runs. It is set by startSolarAccessExport and cleared by
        /// cancelExport and Callback. Every write loop treats null as a cancel request, so
        /// SavePVSystems has to run through startSolarAccessExport; a direct call sees null and
        /// stops at the first cancellation check it reaches.
        /// </summary>
        private startExport startExportDelegate;

        /// <summary>
        /// Progress arguments for the current system, shared by all write methods. Each method adds
        /// to its progress field and raises ExportProgressEvent again with the same instance.
        /// </summary>
        private ExportSolarAccessProgressEventArgs expPrgArgs;

        /// <summary>
        /// Value stored in Vals.soa: detail-value count divided by 1000 plus log-error count
        /// divided by 100. It is set by CalculateMaxProgress and reset to 0 for each system.
        /// </summary>
        private int allover = 0;
        /// <summary>
        /// Running count of detail rows plus finished channels for the current system;
        /// SaveDetailValuesToBinFile emits one progress step each time it reaches a multiple of
        /// 1000.
        /// </summary>
        private int progress = 0;
        /// <summary>
        /// Inclusive day range to export. Both at default(DateTime) means the range is derived from
        /// the system's data in SavePVSystems.
        /// </summary>
        private DateTime _begin;
        private DateTime _end;
        private List<DBPVSystem> _systems;

        /// <summary>
        /// Folder that receives the .soa files, set per system in SavePVSystemToBinFIle. Every Save
        /// method appends its file name to it.
        /// </summary>
        private string binFile;
        private string filePath;
        /// <summary>
        /// System name with spaces replaced by underscores, used only for the per-system zip file
        /// name.
        /// </summary>
        private string sysName;

        /// <summary>
        /// Set once a system needed its range derived. From then on, each following system,
        /// including those in later runs on this instance, gets its range derived from its own
        /// channels instead of reusing the previous system's dates.
        /// </summary>
        private bool DatesMustBeReseted;
                      
        /// <summary>
        /// Paths of the per-system zips. They are packed into the final archive and then deleted.
        /// </summary>
        private readonly List<string> FilesOfUltimateZip = new List<string>();
        /// <summary>
        /// Paths of the .soa files written for the current system. The list is both the zip input
        /// and the deletion list, which is why cancelled writers also add their partial file here.
        /// </summary>
        private readonly List<string> filesToZip = new List<string>();

        public string FilePath
        {
            set { filePath = value; }
            get { return filePath; }
        }
        public DateTime begin
        {
            set { _begin = value; }
            get { return _begin; }
        }
        public DateTime end
        {
            set { _end = value; }
            get { return _end; }
        }
        public List<DBPVSystem> systems
        {
            set { _systems = value; }
            get { return _systems; }
        }

        /// <summary>
        /// With this overload FilePath stays unset and must be assigned before exporting, since the
        /// final archive is written to it.
        /// </summary>
        public ExportSystem(DateTime _begin,
                          DateTime _end, List<DBPVSystem> _systems)
        {
            this._begin = _begin;
            this._end = _end;
            this._systems = _systems;
        }

        public ExportSystem(DateTime _begin,
                          DateTime _end, List<DBPVSystem> _systems, string filePath)
        {
            this._begin = _begin;
            this._end = _end;
            this._systems = _systems;
            this.filePath = filePath; 
        }


        /// <summary>
        /// True from startSolarAccessExport until Callback or cancelExport clears the delegate.
        /// </summary>
        public bool ExportIsRunning()
        {
            return !(startExportDelegate == null);
        }

        /// <summary>
        /// Only clears the flag. The background work stops at its next poll of startExportDelegate,
        /// throws, and SavePVSystems then raises ExportEndedEvent(false). Queries and zipping in
        /// progress finish before a poll is reached.
        /// </summary>
        public void cancelExport()
        {
            startExportDelegate = null;           
        }

        /// <summary>
        /// Runs StartExport on a thread-pool thread through the delegate's BeginInvoke. Callback
        /// runs when it returns, after success, failure or cancel alike, because SavePVSystems
        /// catches its own exceptions.
        /// </summary>
        public void startSolarAccessExport()
        {
            startExportDelegate = new startExport(StartExport);
            startExportDelegate.BeginInvoke(new AsyncCallback(Callback), null);

        }

        private void StartExport()
        {
            SavePVSystems();
        }

        /// <summary>
        /// Completion callback: clears the running flag and deletes any leftover .soa files and
        /// per-system zips. The final archive at FilePath is in neither list, so it is kept.
        /// </summary>
        private void Callback(IAsyncResult ar)
        {
            if (startExportDelegate != null)
            {
                startExportDelegate = null;
            }

            DeleteBinFiles();
            DeleteZipFiles();
        }

        /// <summary>
        /// Exports each system in _systems in order, then packs all per-system zips into FilePath.
        /// Any failure, including a cancel, ends the whole run with ExportEndedEvent(false); only a
        /// full pass raises it with true.
        /// </summary>
        public void SavePVSystems()
        {
                        
            try
            {
                foreach (DBPVSystem sys in _systems)
                {
                    // Counters are per system: allover is recomputed and stored in that system's
                    // Vals.soa, and progress drives the per-1000 detail steps.
                    if (progress != 0)
                    {
                        progress = 0;
                    }
                    if (allover != 0)
                    {
                        allover = 0;
                    }


                    // After one system had its range derived, the dates are cleared again so the
                    // next system gets a range from its own channels.
                    if (DatesMustBeReseted)
                    {
                        begin = new DateTime();
                        end = new DateTime();
                    }

                    // Default begin and end mean "export everything": the range is taken from the
                    // earliest and latest day values of the system's sum-level channels. If that
                    // lookup throws, the error is printed to the console and the dates stay at
                    // their defaults.
                    if (begin.Equals(new DateTime()) && end.Equals(new DateTime()))
                    {
                        DatesMustBeReseted = true;
                         ChartValues cv; 
                        cv = new ChartValues();

                        List<DBChannelDescription> dbchan = new List<DBChannelDescription>();

                        foreach (DBDevice dev in sys.Devices)
                        {
                            foreach (DBChannelDescription cd in dev.ChannelDescriptions)
                            {
                                // Sum channels are the ones exported as day values in
                                // SaveArchiveValuesToBinFile, and only they bound the derived
                                // range.
                                if (cd.ChannelLevel.Equals("sum"))
                                {
                                    dbchan.Add(cd);
                                }
                            }
                        }

                        try
                        {

                            begin = cv.GetDayMinDate(dbchan.ToArray());
                            end = cv.GetDayMaxDate(dbchan.ToArray());
                        }
                        catch (Exception ecv)
                        {
                            Console.WriteLine(ecv);
                        }
                        
                    }


                    // Underscores apply to the zip file name only; the folder path built in
                    // SavePVSystemToBinFIle keeps sys.Name unchanged.
                    sysName = sys.Name.Replace(' ', '_');

                    // A failure or cancel in one system stops the whole export. The event reports
                    // failure, partial .soa files and all zips made so far are deleted, and no
                    // final archive is written.
                    try
                    {
                        SavePVSystemToBinFIle(sys);
                    }
                    catch (Exception)
                    {
                        ExportSolarAccessEndedEventArgs expEndEx;
                        
                        expEndEx = new ExportSolarAccessEndedEventArgs(false);

                        ExportEndedEvent(this, expEndEx);

                        DeleteBinFiles();
                        DeleteZipFiles();

                        return;
                    }
                }


                // All per-system zips go into one archive at FilePath with compression level 5 and
                // a fixed password, after which the per-system zips are deleted.
                MakeAZipFile(5, FilePath, "ZIP_PASSWORD_PLACEHOLDER", FilesOfUltimateZip);
                DeleteZipFiles();
            }
            catch (Exception)
            {
                ExportSolarAccessEndedEventArgs expEndEx;
                expEndEx = new ExportSolarAccessEndedEventArgs(false);
                ExportEndedEvent(this, expEndEx);
                return;
            }


            ExportSolarAccessEndedEventArgs expEndEx1;
            expEndEx1 = new ExportSolarAccessEndedEventArgs(true);
            ExportEndedEvent(this, expEndEx1);
        }

        /// <summary>
        /// Writes all .soa files for one system, zips them to &lt;name&gt;.zip in its DataExchange
        /// folder, and deletes the .soa files. CalculateMaxProgress must run first: it sets
        /// allover, which Vals.soa stores, and the maximum that the write methods count toward.
        /// </summary>
        private void SavePVSystemToBinFIle(DBPVSystem sys)
        {
            filesToZip.Clear();

            // CalculateMaxProgress raises its own preparatory events; afterwards this fresh
            // argument object starts the write phase at 0 of the computed maximum.
            expPrgArgs = new ExportSolarAccessProgressEventArgs(CalculateMaxProgress(sys), 0, 0, sys.Name);

            ExportProgressEvent(this, expPrgArgs);
            
            ANLAGETableAdapter system = new ANLAGETableAdapter();

            // Rows of the system table for this ID; each row becomes one record in System.soa.
            PVSystemDs.ANLAGEDataTable systable = system.GetPvSystem(sys.ID);

            try
            {
                // Directory.CreateDirectory does nothing when the folder already exists, so
                // repeated exports reuse it.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "/Torvavel Austria/Solar.access/" + sys.Name + "/DataExchange");
            }
            catch (Exception) 
            {
                ExportSolarAccessEndedEventArgs expEndEx;
                expEndEx = new ExportSolarAccessEndedEventArgs(false);
                ExportEndedEvent(this, expEndEx);
            }
            

            string expSysPath = "";

            try
            {
                expSysPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "/Torvavel Austria/Solar.access/" + sys.Name + "/DataExchange";
                // This is the same folder. All export paths are written with forward slashes:
                // Windows file APIs accept both separators, Mono takes a backslash as part of a name.
                binFile = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "/Torvavel Austria/Solar.access/" + sys.Name + "/DataExchange";
            }
            catch 
            {
                ExportSolarAccessEndedEventArgs expEndEx;
                expEndEx = new ExportSolarAccessEndedEventArgs(false);
                ExportEndedEvent(this, expEndEx);
            }

            // Vals.soa holds a single Int32: allover from CalculateMaxProgress.
            BinaryWriter bw = new BinaryWriter(File.Create(binFile + "/Vals.soa"));
            bw.Write(allover);
            bw.Close();
            filesToZip.Add(binFile + "/Vals.soa");

            // Dates.soa holds begin and then end as OLE Automation doubles, i.e. the range
            // actually exported, including a derived one.
            BinaryWriter dateW = new BinaryWriter(File.Create(binFile + "/Dates.soa"));
            dateW.Write(begin.ToOADate());
            dateW.Write(end.ToOADate());
            dateW.Close();
            filesToZip.Add(binFile + "/Dates.soa");


            // System.soa has one headerless record per row, and the field order and types are the
            // format. Nullable columns are wrapped because typed-row accessors throw on DBNull;
            // the catch writes a fallback ("" for text, -1 for ids, 0 for the update date) so
            // every record keeps the same sequence. Unwrapped columns holding DBNull make the
            // system's export fail.
            BinaryWriter sysW = new BinaryWriter(File.Create(binFile + "/System.soa"
));
            foreach (PVSystemDs.ANLAGERow sysRow in systable.Rows)
            {

                sysW.Write(Convert.ToInt32(sysRow.ID));
                sysW.Write(sysRow.DATALOGGER_ID);
                sysW.Write(sysRow.NAME);
                try { sysW.Write(sysRow.STRASSE); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.ORT); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(Convert.ToInt32(sysRow.FK_STATE_ID)); }
                catch (Exception) { sysW.Write((int)-1); }
                sysW.Write(Convert.ToInt32(sysRow.FK_COUNTRY_ID));
                sysW.Write(sysRow.INBETRIEBNAHMEDATUM.ToOADate());
                try { sysW.Write(sysRow.UPDATE_DATUM.ToOADate()); }
                catch (Exception) { sysW.Write(Convert.ToDouble(0)); }
                try { sysW.Write(Convert.ToInt32(sysRow.UPDATE_USERID)); }
                catch (Exception) { sysW.Write((int)-1); }
                sysW.Write(Convert.ToDouble(sysRow.ERTRAG_FAKTOR));
                try { sysW.Write(sysRow.MODULHERSTELLER); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.MODULTYP); }
                catch (Exception) { sysW.Write(""); }
                sysW.Write(Convert.ToInt32(sysRow.MODULNEIGUNG));
                try { sysW.Write(sysRow.AUSRICHTUNG); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.TELEFONNUMMER); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.BETREIBER); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.EMAIL); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(Convert.ToInt32(sysRow.FK_ZEITZONE_ID)); }
                catch (Exception) { sysW.Write((int)-1); }
                try { sysW.Write(sysRow.BILDPFAD); }
                catch (Exception) { sysW.Write(""); }
                sysW.Write(Convert.ToBoolean(sysRow.STATUS_ERTRAGSVERGLEICH));
                sysW.Write(Convert.ToBoolean(sysRow.STATUS_SERVICEMAIL));
                try { sysW.Write(sysRow.STATUS_ENERGIEREPORT); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.SERVICE_SMS); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.SERVICE_FAX); }
                catch (Exception) { sysW.Write(""); }
                sysW.Write(Convert.ToInt32(sysRow.ERTRAGSABWEICHUNG));
                sysW.Write(Convert.ToDouble(sysRow.SCHWELLWERT));
                try { sysW.Write(Convert.ToInt32(sysRow.FK_WAEHRUNG_ID)); }
                catch (Exception) { sysW.Write((int)-1); }
                try { sysW.Write(sysRow.TELEFONNUMMER_VORWAHL); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.TELEFONNUMMER_LAND); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.SERVICE_FAX_VORWAHL); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.SERVICE_FAX_LAND); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.SERVICE_SMS_VORWAHL); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.SERVICE_SMS_LAND); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(Convert.ToInt32(sysRow.FK_SERVICE_LANGUAGE_ID)); }
                catch (Exception) { sysW.Write((int)-1); }
                sysW.Write(Convert.ToDouble(sysRow.MULTIPLIKATOR));
                sysW.Write(Convert.ToInt32(sysRow.OFFSET));
                try { sysW.Write(sysRow.PLZ); }
                catch (Exception) { sysW.Write(""); }
                sysW.Write(Convert.ToBoolean(sysRow.IS_DELETED));
                sysW.Write(sysRow.DELETEDATE.ToOADate());
                try { sysW.Write(sysRow.MASTERPASSWORD); }
                catch (Exception) { sysW.Write(""); }
                try { sysW.Write(sysRow.SETTINGSPASSWORD); }
                catch (Exception) { sysW.Write(""); }
                sysW.Write(Convert.ToBoolean(sysRow.AUTO_DOWNLOAD));
                sysW.Write(Convert.ToBoolean(sysRow.STATUS_SOLARWEB));
                sysW.Write(sysRow.SOLARWEB_MAIL);
                try { sysW.Write(sysRow.TEXT); }
                catch (Exception) { sysW.Write(""); }
            }
            sysW.Close();
            filesToZip.Add(binFile + "/System.soa");

            // The remaining tables follow in a fixed order. SaveDevicesToBinFile chains on to
            // channels and archive values, so every value file exists before the zip is built.
            SaveSystemAutoDownloadDetailsToBinFile(sys);
            SaveSystemConnectionToBinFile(sys);
            // Device, channel and value failures, including cancel exceptions, are passed on to
            // SavePVSystems, which ends the whole run.
            try
            {
                SaveDevicesToBinFile(sys);
            }
            catch (Exception e)
            {
                throw e;
            }


            try
            {
                // The per-system zip has no password; the password is set only on the outer
                // archive built in SavePVSystems.
                MakeAZipFile(5, expSysPath + "/" + sysName + ".zip", "", filesToZip);
                FilesOfUltimateZip.Add(expSysPath + "/" + sysName + ".zip");
            }
            catch (Exception)
            {
                ExportSolarAccessEndedEventArgs expEndEx;
                expEndEx = new ExportSolarAccessEndedEventArgs(false);
                ExportEndedEvent(this, expEndEx);
            }
            // The .soa files are deleted right after zipping, so each system leaves only its zip
            // behind.
            DeleteBinFiles();

            system.Dispose();


            // Raised after each system's zip is done and before the next system starts.
            ExportSolarAccessOneSystemFinishedEventArgs expOneSys = new ExportSolarAccessOneSystemFinishedEventArgs(sys.Name);

            ExportOneSystemFinishedEvent(this, expOneSys);
        }

        /// <summary>
        /// Writes the system's auto-download schedule rows to AutoDownload.soa and queues the file
        /// for zipping.
        /// </summary>
        private void SaveSystemAutoDownloadDetailsToBinFile(DBPVSystem sys)
        {
            ANLAGE_AUTODOWNLOADTableAdapter autoDownTable = new ANLAGE_AUTODOWNLOADTableAdapter();

            BinaryWriter autoDownW = new BinaryWriter(File.Create(binFile + "/AutoDownload.soa"));
            
            // The query runs once when AutoDownloadDetails has entries and writes all returned
            // rows. With zero entries the file is created empty.
            if (sys.AutoDownloadDetails.Count > 0)
            {
                AutoDownloadDs.ANLAGE_AUTODOWNLOADDataTable autoDownDataTable = new AutoDownloadDs.ANLAGE_AUTODOWNLOADDataTable();
                autoDownDataTable.Clear();
                autoDownDataTable = autoDownTable.GetAutoDownloadDetails(sys.ID);
                foreach (AutoDownloadDs.ANLAGE_AUTODOWNLOADRow autoDownRow in autoDownDataTable.Rows)
                {
                    
                    // Record layout: system FK as Int32, download time as an OLE double, then row
                    // ID, interval, weekly, daily and hourly as Int32. No field here has a DBNull
                    // fallback.
                    autoDownW.Write(Convert.ToInt32(autoDownRow.FK_ANLAGE_ID));
                    autoDownW.Write(autoDownRow.DOWNLOAD_TIME.ToOADate());
                    autoDownW.Write(Convert.ToInt32(autoDownRow.ID));
                    autoDownW.Write(Convert.ToInt32(autoDownRow.DOWNLOAD_INTERVAL));
                    autoDownW.Write(Convert.ToInt32(autoDownRow.WEEKLY));
                    autoDownW.Write(Convert.ToInt32(autoDownRow.DAILY));
                    autoDownW.Write(Convert.ToInt32(autoDownRow.HOURLY));
                }
            }

            autoDownW.Close();
            autoDownTable.Dispose();

            filesToZip.Add(binFile + "/AutoDownload.soa");
        }

        /// <summary>
        /// Writes the system's connection rows to Connection.soa. A DBNull COMMENT is written as an
        /// empty string so every record still has five fields.
        /// </summary>
        private void SaveSystemConnectionToBinFile(DBPVSystem sys)
        {
            ANLAGE_VERBINDUNGTableAdapter connTable = new ANLAGE_VERBINDUNGTableAdapter();

            BinaryWriter connW = new BinaryWriter(File.Create(binFile +"/Connection.soa"));
            // The same pattern applies here: rows are written once if ConnectionStrings has
            // entries, and with no entries the file stays empty.
            if (sys.ConnectionStrings.Count > 0)
            {
                ConnectionDs.ANLAGE_VERBINDUNGDataTable connDataTable = new ConnectionDs.ANLAGE_VERBINDUNGDataTable();
                connDataTable.Clear();
                connDataTable = connTable.GetConnection(sys.ID);
                foreach (ConnectionDs.ANLAGE_VERBINDUNGRow connRow in connDataTable.Rows)
                {
                    connW.Write(Convert.ToInt32(connRow.ID));
                    connW.Write(Convert.ToInt32(connRow.VERBINDUNGSTYP));
                    connW.Write(connRow.VERBINDUNGSOBJEKT);
                    connW.Write(Convert.ToInt32(connRow.FK_ANLAGE_ID));
                    try { connW.Write(connRow.COMMENT); }
                    catch (Exception) { connW.Write(""); }
                }
            }
            connW.Close();
            connTable.Dispose();
            filesToZip.Add(binFile +"/Connection.soa");
        }

        /// <summary>
        /// Returns the write-phase maximum: detail values / 1000, plus log errors / 10, plus one
        /// per channel, matching the steps later emitted per 1000 detail rows, per 10 errors and
        /// per channel. Example: 250,000 values, 45 errors and 12 channels give 250 + 4 + 12 = 266.
        /// It also sets allover using errors / 100 instead: 250 + 0 = 250.
        /// </summary>
        private int CalculateMaxProgress(DBPVSystem sys)
        {
            int count = 0;

            CountDetailVals.DataTable1DataTable daytable = new CountDetailVals.DataTable1DataTable();
            DataTable1TableAdapter detailTable = new DataTable1TableAdapter();

            CountDetailVals.DataTable1Row cntRow;

            int chms = 0;
            int counter = 0;

            // chms is the total channel count over all devices, used only for the preparatory
            // maximum.
            for (int i = 0; i < sys.Devices.Count; i++)
            {
                for (int j = 0; j < sys.Devices[i].ChannelDescriptions.Count; j++)
                {
                    chms++;
                }
            }

            // AddDays(1) makes end inclusive: begin and end on the same day give 1 day, so the
            // preparatory maximum is days times channels.
            TimeSpan duration = end.AddDays(1) - begin;

            expPrgArgs = new ExportSolarAccessProgressEventArgs(duration.Days * chms, 0, 0, sys.Name);
            expPrgArgs.preparatoryStage = true;


            foreach (DBDevice dev in sys.Devices)
            {               
                foreach (DBChannelDescription cd in dev.ChannelDescriptions)
                {

                    // One count query per channel per day; each query yields one preparatory step
                    // whatever it returns.
                    for (DateTime date = begin; date < end.AddDays(1); date = date.AddDays(1))
                    {

                        daytable.Clear();
                        daytable = detailTable.GetData(cd.ID, date, date.AddDays(1));

                        // A day contributes only when the query returns exactly one row, whose
                        // first column is added as the value count.
                        if (daytable.Rows.Count == 1)
                        {
                            cntRow = (CountDetailVals.DataTable1Row)daytable.Rows[0];

                            count += Convert.ToInt32(cntRow[0]);
                        }

                        expPrgArgs.progress = expPrgArgs.progress + 1;
                                     
                        ExportProgressEvent(this, expPrgArgs);
                    }
                    

                    // counter counts channels, matching the one step per channel that
                    // SaveChannelsToBinFile emits.
                    counter++;

                }
            }

            detailTable.Dispose();
            

            // Integer division drops the remainder, so 999 values add nothing.
            count = count / 1000;
            allover = count;

            LOG_ERRORTableAdapter logErrTable = new LOG_ERRORTableAdapter();

            int count2 = 0;
            // Uses the same per-device log-error query and range as SaveDevicesToBinFile, so the
            // count matches the rows that will be written.
            foreach (DBDevice dev in sys.Devices)
            {
                LogErrorDs.LOG_ERRORDataTable logErrRowsTable = new LogErrorDs.LOG_ERRORDataTable();

                logErrRowsTable.Clear();

                logErrRowsTable = logErrTable.GetLogErrors(begin, end, dev.ID);

                count2 = count2 + logErrRowsTable.Rows.Count;

                
            }

            // allover takes errors / 100 while the progress maximum below takes errors / 10; with
            // 45 errors that is 0 and 4.
            allover = allover + (count2 / 100);

            
            count2 = count2 / 10;
            logErrTable.Dispose();

            return count + count2 + counter;

        }

        /// <summary>
        /// Writes log errors and device rows for every device into LogErrors.soa and Devices.soa,
        /// then continues with SaveChannelsToBinFile. Both writers stay open across all devices, so
        /// each file holds all devices' records in device order.
        /// </summary>
        private void SaveDevicesToBinFile(DBPVSystem sys)
        {


            DEVICETableAdapter devTable = new DEVICETableAdapter();
            LOG_ERRORTableAdapter logErrTable = new LOG_ERRORTableAdapter();

            BinaryWriter logErrW = new BinaryWriter(File.Create(binFile +"/LogErrors.soa"));
            BinaryWriter devW = new BinaryWriter(File.Create(binFile + "/Devices.soa"));
            Int32 count = 0;
            
            foreach (DBDevice dev in sys.Devices)
            {

                DeviceDs.DEVICEDataTable devRowsTable = new DeviceDs.DEVICEDataTable();
                LogErrorDs.LOG_ERRORDataTable logErrRowsTable = new LogErrorDs.LOG_ERRORDataTable();

                logErrRowsTable.Clear();
                devRowsTable.Clear();

                devRowsTable = devTable.GetDevice(dev.ID);
                logErrRowsTable = logErrTable.GetLogErrors(begin, end, dev.ID);                

                // Cancel is checked before each log-error record. On cancel, both writers are
                // closed and their files queued so DeleteBinFiles removes them, and the throw
                // unwinds to SavePVSystems.
                foreach (LogErrorDs.LOG_ERRORRow logRow in logErrRowsTable.Rows)
                {
                    if (startExportDelegate == null)
                    {
                        logErrW.Close();
                        devW.Close();
                        filesToZip.Add(binFile + "/Devices.soa");
                        filesToZip.Add(binFile +"/LogErrors.soa");
                        throw new Exception();
                    }

                    logErrW.Write(Convert.ToInt32(logRow.FK_DEVICE_ID));
                    logErrW.Write(logRow.LOG_DATUM.ToOADate());
                    logErrW.Write(Convert.ToInt32(logRow.FEHLER_NUMMER));
                    logErrW.Write(Convert.ToInt32(logRow.KANAL_ID));

                    // A DBNull year, month or day is written as 1, timestamps as 0 and the update
                    // user as 0, keeping the record length fixed.
                    try { logErrW.Write(Convert.ToInt32(logRow.LOG_JAHR)); }
                    catch (Exception) { logErrW.Write((int)1); }
                    try { logErrW.Write(Convert.ToInt32(logRow.LOG_MONAT)); }
                    catch (Exception) { logErrW.Write((int)1); }
                    try { logErrW.Write(Convert.ToInt32(logRow.LOG_TAG)); }
                    catch (Exception) { logErrW.Write((int)1); }

                    logErrW.Write(Convert.ToInt32(logRow.FEHLER_TYP));
                    logErrW.Write(logRow.FEHLER_GERAETE_TYP);
                    logErrW.Write(logRow.FEHLER_SUBDEVICE);
                    logErrW.Write(Convert.ToBoolean(logRow.FEHLER_MSG_SENDEN));
                    logErrW.Write(logRow.FEHLER_MSG_SENDEDATUM.ToOADate());
                    try { logErrW.Write(logRow.INSERT_TIMESTAMP.ToOADate()); }
                    catch (Exception) { logErrW.Write(Convert.ToDouble(0)); }
                    try { logErrW.Write(logRow.UPDATE_TIMESTAMP.ToOADate()); }
                    catch (Exception) { logErrW.Write(Convert.ToDouble(0)); }
                    try { logErrW.Write(Convert.ToInt32(logRow.UPDATE_USERID)); }
                    catch (Exception) { logErrW.Write((int)0); }
                    logErrW.Write(logRow.FEHLER_ZUSATZINFO);
                    logErrW.Write(logRow.DATALOGGER_ID);
                    logErrW.Write(Convert.ToInt32(logRow.FEHLER_ART));
                    logErrW.Write(logRow.FEHLER_ZUSATZINFO_TYP);
                    logErrW.Write(logRow.LOGFILE_POSITION);
                    try { logErrW.Write(logRow.RES_ID); }
                    catch (Exception) { logErrW.Write(""); }

                    logErrW.Write(Convert.ToInt32(logRow.STRINGCONTROL_SUBNT));
                    logErrW.Write(Convert.ToInt32(logRow.FEHLER_ERRORMESSAGE_EX));

                    count++;

                    // count spans all devices of the system, so 25 errors in total give 2 steps,
                    // matching errors / 10 in CalculateMaxProgress.
                    if (count % 10 == 0)
                    {
                        expPrgArgs.progress = expPrgArgs.progress + 1;

                        ExportProgressEvent(this, expPrgArgs);
                    }
                    

                }

                foreach (DeviceDs.DEVICERow devRow in devRowsTable.Rows)
                {

                    devW.Write(Convert.ToInt32(devRow.ID));
                    devW.Write(Convert.ToInt32(devRow.FK_ANLAGE_ID));
                    devW.Write(devRow.NODETYPE);
                    devW.Write(devRow.DEVICETYPE); 
                    devW.Write(Convert.ToInt32(devRow.PEAKLEISTUNG));
                    try { devW.Write(devRow.RES_ID); }
                    catch (Exception) { devW.Write(""); }
                    devW.Write(Convert.ToBoolean(devRow.WIRD_UEBERWACHT));
                    devW.Write(Convert.ToInt32(devRow.NAME_INDEX));
                    devW.Write(devRow.DEVICEGROUP);
                    devW.Write(Convert.ToBoolean(devRow.WIRD_VERGLICHEN));
                    devW.Write(Convert.ToBoolean(devRow.AKTUELL_VERGLEICH));
                    try { devW.Write(devRow.TEXT); }
                    catch (Exception) { devW.Write(""); }
                }                

            }
            devW.Close();
            logErrW.Close();
            filesToZip.Add(binFile + "/Devices.soa");
            filesToZip.Add(binFile +"/LogErrors.soa");
  
            // Both adapters are disposed on the failure path as well before the exception moves
            // on.
            try
            {
                SaveChannelsToBinFile(sys);
            }
            catch (Exception e)
            {                
                logErrTable.Dispose();                
                devTable.Dispose();  

                throw e;
            }
            
            
            logErrTable.Dispose();
            devTable.Dispose();
        }

        /// <summary>
        /// Writes channel rows with one query per channel description into Channels.soa, then
        /// continues with the archive values.
        /// </summary>
        private void SaveChannelsToBinFile(DBPVSystem sys)
        {
            CHANNELSTableAdapter channelTable = new CHANNELSTableAdapter();

            BinaryWriter channelW = new BinaryWriter(File.Create(binFile + "/Channels.soa"));

            foreach (DBDevice dev in sys.Devices)
            {
                
                foreach (DBChannelDescription cd in dev.ChannelDescriptions)
                {

                    // Cancel is checked once per channel, before its query runs.
                    if (startExportDelegate == null)
                    {
                        channelW.Close();
                        filesToZip.Add(binFile +"/Channels.soa");
                        throw new Exception();
                    }
                    ChannelDs.CHANNELSDataTable channelRowsTable = new ChannelDs.CHANNELSDataTable();
                    channelRowsTable.Clear();
                    channelRowsTable = channelTable.GetChannel(cd.ID);
                

                    foreach (ChannelDs.CHANNELSRow channelRow in channelRowsTable.Rows)
                    {

                        channelW.Write(Convert.ToInt32(channelRow.ID));
                        channelW.Write(Convert.ToInt32(channelRow.FK_DEVICE_ID));
                        channelW.Write(Convert.ToInt32(channelRow.CHANNEL_ID));
                        channelW.Write(channelRow.NAME);
                        channelW.Write(channelRow.CHANNEL_LEVEL);
                        channelW.Write(channelRow.UNIT_ID);
                        channelW.Write(channelRow.DATE_CHANGED.ToOADate());
                        channelW.Write(Convert.ToBoolean(channelRow.HAS_CHANGED));
                        channelW.Write(channelRow.RES_ID);
                        try { channelW.Write(channelRow.IMAGE_PATH); }
                        catch (Exception) { channelW.Write(""); }
                        try { channelW.Write(channelRow.TEXT); }
                        catch (Exception) { channelW.Write(""); }

                    }

                
                        // One step per channel, matching counter in CalculateMaxProgress. progress
                        // is also the counter SaveDetailValuesToBinFile tests against 1000, so
                        // these steps are added to that count too.
                        progress++;
                        expPrgArgs.progress = expPrgArgs.progress + 1;

                        ExportProgressEvent(this, expPrgArgs);
                }
                

            }

            channelW.Close();

            filesToZip.Add(binFile +"/Channels.soa");

            try
            {

                SaveArchiveValuesToBinFile(sys);
            }
            catch (Exception e)
            {
                
                channelTable.Dispose();
                
                throw e;
            }

            channelTable.Dispose();
            
        }

        /// <summary>
        /// Sum-level channels write daily aggregates to DayValsChannel&lt;id&gt;.soa; every other
        /// channel writes raw rows to DetailValsChannel&lt;id&gt;.soa. The continue skips the
        /// detail export for sum channels, so each channel produces exactly one value file.
        /// </summary>
        private void SaveArchiveValuesToBinFile(DBPVSystem sys)
        {           

            foreach (DBDevice dv in sys.Devices)
            {
                foreach (DBChannelDescription cd in dv.ChannelDescriptions)
                {
                    if (cd.ChannelLevel.Equals("sum"))
                    {
                        try
                        {
                            SaveDayValuesToBinFile(cd.ID);                       
                            continue;
                        }
                        catch (Exception e) 
                        {                           
                            throw e;
                        }     
                    }

                    try
                    {
                        SaveDetailValuesToBinFile(cd.ID);
                    }
                    catch (Exception e) 
                    { 
                        throw e; 
                    }
                                     

                }
            }

        }

        /// <summary>
        /// Writes one channel's detail rows to its own file and queues it for zipping.
        /// </summary>
        private void SaveDetailValuesToBinFile(int channelid)
        {
            LOG_DETAIL_VALUESTableAdapter detailTable = new LOG_DETAIL_VALUESTableAdapter();
            LogDetailValuesDs.LOG_DETAIL_VALUESDataTable detailRowstable = new LogDetailValuesDs.LOG_DETAIL_VALUESDataTable();

            detailRowstable.Clear();
            // If the query fails, the exception is passed up and the export ends.
            try
            {
                // The upper bound end.AddDays(1) includes the whole last day of the range.
                detailRowstable = detailTable.GetDetailVals(channelid, begin, end.AddDays(1));
            }
            catch (Exception) 
            {                 
                throw; 
            }

            // The query result is fully loaded before the file is created, so a failing query
            // leaves no file for this channel.
            BinaryWriter detailW = new BinaryWriter(File.Create(binFile + "/DetailValsChannel" + channelid + ".soa"));


            foreach (LogDetailValuesDs.LOG_DETAIL_VALUESRow detailRow in detailRowstable.Rows)
            {

                // Cancel is checked before each record; the partial file is queued so it gets
                // deleted.
                if (startExportDelegate == null)
                {
                    detailTable.Dispose();
                    detailRowstable.Dispose();
                    detailW.Close();
                    filesToZip.Add(binFile + "/DetailValsChannel" + channelid + ".soa");

                    throw new Exception();
                }


                detailW.Write(detailRow.LOG_DATE.ToOADate());
                detailW.Write(Convert.ToInt32(detailRow.FK_CHANNEL_ID));
                detailW.Write(Convert.ToInt32(detailRow.LOG_INTERVAL));
                detailW.Write(Convert.ToDouble(detailRow.LOG_VALUE));
                detailW.Write(detailRow.LOG_STATUS);
                detailW.Write(detailRow.INSERT_TIMESTAMP.ToOADate());
                detailW.Write(Convert.ToInt32(detailRow.LOG_DURATION));
                detailW.Write(detailRow.LOGFILE_POSITION);
                detailW.Write(Convert.ToInt32(detailRow.FK_PVSYSTEM_ID));
                detailW.Write(Convert.ToInt32(detailRow.XML_CHANNEL_ID));
                // One step for each multiple of 1000 on the shared counter; 2,500 values in a row
                // give 2 steps.
                progress++;

                if (progress % 1000 == 0)
                {
                    
                    expPrgArgs.progress = expPrgArgs.progress + 1;

                    ExportProgressEvent(this, expPrgArgs);
                }



            }

            detailW.Close();
            detailTable.Dispose();
            detailRowstable.Dispose();

            filesToZip.Add(binFile + "/DetailValsChannel" + channelid + ".soa");
        }

        /// <summary>
        /// Writes one channel's daily sum, average, minimum and maximum rows to its own file and
        /// queues it for zipping. The query gets begin and end unchanged, unlike the detail query.
        /// No progress steps are raised here.
        /// </summary>
        private void SaveDayValuesToBinFile(int channelid)
        {
            LOG_DAY_VALUESTableAdapter dayTable = new LOG_DAY_VALUESTableAdapter();
            LogDayValuesDs.LOG_DAY_VALUESDataTable dayRowstable = new LogDayValuesDs.LOG_DAY_VALUESDataTable();

            dayRowstable.Clear();
            try
            {
                dayRowstable = dayTable.GetDayValues(begin, end, channelid);
            }
            catch (Exception) 
            {                 
                throw; 
            }

            BinaryWriter dayW = new BinaryWriter(File.Create(binFile +"/DayValsChannel" + channelid + ".soa"));

            foreach (LogDayValuesDs.LOG_DAY_VALUESRow detailRow in dayRowstable.Rows)
            {
                if (startExportDelegate == null)
                {
                   

                    dayTable.Dispose();
                    dayRowstable.Dispose();
                    dayW.Close();
                    filesToZip.Add(binFile +"/DayValsChannel" + channelid + ".soa");

                    throw new Exception();
                }


                dayW.Write(detailRow.LOG_DATE.ToOADate());
                dayW.Write(Convert.ToInt32(detailRow.FK_CHANNEL_ID));
                dayW.Write(Convert.ToDouble(detailRow.VALUE_SUM));
                dayW.Write(Convert.ToDouble(detailRow.VALUE_AVG));
                dayW.Write(Convert.ToDouble(detailRow.VALUE_MIN));
                dayW.Write(Convert.ToDouble(detailRow.VALUE_MAX));


            }
            dayW.Close();

            dayTable.Dispose();
            dayRowstable.Dispose();

            filesToZip.Add(binFile +"/DayValsChannel" + channelid + ".soa");

        }

        /// <summary>
        /// Builds a zip at path from the given files, each stored under its bare file name with the
        /// current time and a CRC of its content. It throws ArgumentException for a level outside
        /// 0–9, a missing target folder or any missing source file, all checked before the zip is
        /// created.
        /// </summary>
        private void MakeAZipFile(int compression, string path, string password, IList<string> files)
        {
            if (compression < 0 || compression > 9) { throw new ArgumentException("Invalid compression rate."); }
            if (!Directory.Exists(new FileInfo(path).Directory.ToString())) { throw new 
                                      ArgumentException("The Path does not exist."); }
            foreach (string f in files)
            {
                if (!(File.Exists(f)))
                {
                    throw new ArgumentException(String.Format("The File{0}does not exist!", f));
                }
            }

            Crc32 crc = new Crc32();
            ZipOutputStream zipOut = new ZipOutputStream(File.Create(path));
            zipOut.SetLevel(compression);
            zipOut.Password = password;
            

            for( int i = 0; i< files.Count; i++)
            {
                
                ZipEntry entry = new ZipEntry(Path.GetFileName(files[i]));
                entry.DateTime = DateTime.Now;
                FileStream fileStream = File.OpenRead(files[i]);
                using (fileStream)
                {
                    // Each file is read whole into memory, so size and CRC are set on the entry
                    // before PutNextEntry writes its header.
                    byte[] buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, buffer.Length);
                    entry.Size = fileStream.Length;
                    fileStream.Close();

                    crc.Reset();
                    crc.Update(buffer);
                    entry.Crc = crc.Value;
                    zipOut.PutNextEntry(entry);
                    zipOut.Write(buffer, 0, buffer.Length);
                }
            }
            // Finish writes the zip's central directory; Close then closes the underlying file.
            zipOut.Finish();
            zipOut.Close();
        }

        /// <summary>
        /// Deletes the per-system zips, skipping ones already gone, and empties the list.
        /// </summary>
        private void DeleteZipFiles()
        {
            foreach (string filePath in FilesOfUltimateZip)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            FilesOfUltimateZip.Clear();
        }

        /// <summary>
        /// Deletes the current system's .soa files, skipping ones already gone, and empties the
        /// list for the next system.
        /// </summary>
        private void DeleteBinFiles()
        {
            foreach (string filePath in filesToZip)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            filesToZip.Clear();
        }
    }
}
