/*
 * Unpacks a zip archive of .soa binary files into a folder, then loads one or more solar plant
 * systems from those files into the database, either as a new system or added onto a system that
 * already exists. Both jobs run on thread-pool threads through delegate BeginInvoke and report
 * progress and completion through events. The non-null delegate fields act as "running" flags that
 * the worker loops poll, so clearing startImportDelegate makes the next poll throw a plain
 * Exception that unwinds the import. For each system the import reads Dates.soa and System.soa,
 * then devices, channels and log errors, then detail and day values per channel, then rebuilds
 * month and year aggregates, the three-day table and the min/max values. The current system, data
 * tables, id maps and progress counters live in instance fields that each import overwrites.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Torvavel.Solar.DatCom.ImportExport.DataSets;
using Torvavel.Solar.DatCom.ImportExport.DataSets.ChannelDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.DeviceDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDsTableAdapters;
using Torvavel.Solar.DatCom.ImportExport.DataSets.LogErrorDsTableAdapters;
using Torvavel.Solar.DatCom.Resource;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using NHibernate;
using NHibernate.Criterion;
using ICriterion=NHibernate.Criterion.ICriterion;
using Torvavel.Solar.DatCom.Utils;
using System.Collections;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.BLDataImport;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    /// <summary>
    /// This class imports a .bin-file.
    /// </summary>
    public class ImportSystem
    {
        /// <summary>
        /// Class-wide log4net logger; the import and unzip paths write errors, progress notes and
        /// debug traces through it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Used to look up the stored devices of the current system; its PVSystem property is set
        /// to the current system right before GetSavedDevice or GetDevice is called.
        /// </summary>
        private readonly PVSystemFactory m_PVSystemFactory = new PVSystemFactory();
        /// <summary>
        /// Counts log error rows handled for the current system. Every 100th row advances
        /// impProgress by one step. StartImport resets it to 0 before each system.
        /// </summary>
        private int logErrorPgrogress;
        /// <summary>
        /// Filled only on the append path by ReadDevicesBin. The key is the database ID of a stored
        /// device and the value is that device's ID as read from Devices.soa.
        /// SaveLogErrorsToAnExistingSystem uses the value to pick the device's rows out of ledt.
        /// </summary>
        private Hashtable relationshipOldDevIdsToNewDevIds = new Hashtable();
        /// <summary>
        /// Filled only on the append path by ReadDevicesBin. The key is a stored channel
        /// description ID and the value is the matching channel ID from Channels.soa. The day and
        /// detail value savers build the DayValsChannel{value}.soa and DetailValsChannel{value}.soa
        /// file names from it. A missing key yields null, which Convert.ToInt32 turns into 0.
        /// </summary>
        private Hashtable relationshipOldChIdsToNewChIds = new Hashtable();

        #region Delegates für die Behandlung von Events

        /// <summary>
        /// Signature of StartImport, so it can be run asynchronously through BeginInvoke.
        /// </summary>
        public delegate void startImport(List<ExtendedAppendSystem> systems);
        /// <summary>
        /// Raised each time impProgress advances without passing maxProgress. It is invoked without
        /// a null check, so a handler must be attached before an import starts.
        /// </summary>
        public event ImportProgressHandler ImportProgressEvent;
        /// <summary>
        /// Raised after each system in the list has been fully imported, carrying that system's
        /// grid row index.
        /// </summary>
        public event ImportOfOneSystemFinishedHandler ImportOneSystemFinishedEvent;
        /// <summary>
        /// Raised once per import run: with success and the imported system IDs, or with false and
        /// the exception message when a system fails.
        /// </summary>
        public event ImportFinishedHandler ImportFinishedEvent;

        /// <summary>
        /// Signature of StartUnzip, so it can be run asynchronously through BeginInvoke.
        /// </summary>
        public delegate void startUnzipFiles(string password, bool extract, string pathToZip);
        /// <summary>
        /// Raised once with the entry total and progress 0, then once per archive entry. The same
        /// args object is reused and its progress is incremented each time.
        /// </summary>
        public event UnzipProgressHandler UnzipProgressEvent;
        /// <summary>
        /// Raised with true by UnZipFiles when it finishes, or with false when an entry name or
        /// path is rejected or an exception escapes the unzip.
        /// </summary>
        public event UnzipFinishedHandler UnzipFinishedEvent;

        public delegate void UnzipProgressHandler(object sender, UnzipFilesProgressEventArgs e);
        public delegate void UnzipFinishedHandler(object sender, UnzipFilesFinishedEventArgs e);

        public delegate void ImportProgressHandler(object sender, ImportSolarAccessProgressEventArgs e);
        public delegate void ImportOfOneSystemFinishedHandler(object sender, ImportSolarAccessOneSystemFinishedEvendtArgs e);
        public delegate void ImportFinishedHandler(object sender, ImportSolarAccessFinishedEventArgs e);

        #endregion

        #region Konstruktor und Getter/Setter

        /// <summary>
        /// Only stores the three settings and does no I/O. StartImport later replaces the output
        /// folder with each system's own folder.
        /// </summary>
        public ImportSystem(string _zipPathAndFile, string _outputFolder, bool _deleteZipFile)
        {
            this._zipPathAndFile = _zipPathAndFile;
            this._outputFolder = _outputFolder;
            this._deleteZipFile = _deleteZipFile;
        }

        /// All Systemids that are imported right now
        private List<int> AllSystemIDs;
        /// System that's devices and values are beeing imported
        private DBPVSystem system;
        /// List of new imported ChannelIds (from  Excessdatasystem)       
        private List<int> listOfNewChannelIds;
        /// DataTable with Detail Values
        private LogDetailValuesDs.LOG_DETAIL_VALUESDataTable detailDT;
        /// DataTable with Log Errors
        private LogErrorDs.LOG_ERRORDataTable ledt;
        /// DataTable containing channel information 
        private ChannelDs.CHANNELSDataTable channelDT;
        /// List of Channelids in imported system
        private List<int> ListOfOldChannelIds;
        /// Current import/unzipping progress
        private int progress;

        /// Thread that unzips the zipfile
        private startUnzipFiles startUnzipDelegate;
        /// Threads that import one or more systems into the database
        private startImport startImportDelegate;
        /// saves the filenames in the unzip folder
        private List<string> zipFiles;
        /// path to zipfile
        private string _zipPathAndFile;
        /// path to output folder
        private string _outputFolder;
        /// True deletes the zipfile after extracting it
        private bool _deleteZipFile;
        /// Minimum DateTime in the excess data system
        private DateTime MinDate;
        /// Maximum DateTime in the excess data system
        private DateTime MaxDate;
        /// Object containing all necessary information for a System progress step
        private ImportSolarAccessProgressEventArgs impProgress;

        /// <summary>
        /// Null until UnZipFiles runs with extraction enabled. After that it holds one folder path
        /// per archive entry, built from the output folder and the entry name cut at ".zip".
        /// </summary>
        public List<string> ZipFiles
        {
            get { return zipFiles; }
            set { zipFiles = value; }
        }

        public string zipPathAndFile
        {
            get { return _zipPathAndFile; }
            set { _zipPathAndFile = value; }
        }

        /// <summary>
        /// Both the target of UnZipFiles and the folder every .soa file is read from. Callback
        /// deletes its files and then the folder itself after an import.
        /// </summary>
        public string outputFolder
        {
            get { return _outputFolder; }
            set { _outputFolder = value; }
        }

        /// <summary>
        /// When true, UnZipFiles deletes the archive at the given path, but only after every entry
        /// has been written.
        /// </summary>
        public bool deleteZipFile
        {
            get { return _deleteZipFile; }
            set { _deleteZipFile = value; }
        }

        #endregion

        #region Thread-Methods

        /// <summary>
        /// True from the moment starUnzipFiles assigns the delegate until CallbackUnzip clears it
        /// after the worker ends.
        /// </summary>
        public bool UnzipIsRunning()
        {
            if (startUnzipDelegate == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts a thread unzips a zipfile that contains excessdata.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="extract"></param>
        /// <param name="pathToZip"></param>
        public void starUnzipFiles(string password, bool extract, string pathToZip)
        {
            // The field is set before BeginInvoke so that UnzipIsRunning already reports true
            // while the worker thread is being scheduled.
            startUnzipDelegate = StartUnzip;
            // Runs StartUnzip on a thread-pool thread; CallbackUnzip is called on completion,
            // whether UnZipFiles returned or threw.
            startUnzipDelegate.BeginInvoke(password, extract, pathToZip, CallbackUnzip, null);
        }

        /// <summary>
        /// Adapter whose signature matches the startUnzipFiles delegate; all the work is done in
        /// UnZipFiles.
        /// </summary>
        private void StartUnzip(string password, bool extract, string pathToZip)
        {
            UnZipFiles(password, extract, pathToZip);
        }

        /// <summary>
        /// Completion handler for the unzip worker. A successful unzip has already raised its own
        /// finished event, so this method only reports failures and resets the running flag.
        /// </summary>
        private void CallbackUnzip(IAsyncResult ar)
        {
            // EndInvoke rethrows any exception that escaped UnZipFiles on the worker thread. Here
            // it is logged and turned into a failed UnzipFinishedEvent.
            try
            {
                ((startUnzipFiles)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
            }
            catch (Exception e)
            {
                log.Error("Unzip aborted:" + e.Message);
                UnzipFinishedEvent(this, new UnzipFilesFinishedEventArgs(false));
            }
            // Clearing the field makes UnzipIsRunning return false, so a new unzip can be started.
            if (startUnzipDelegate != null)
            {
                startUnzipDelegate = null;
            }
        }

        /// <summary>
        /// True from startSolarAccessImport until Callback clears the field, or until cancelImport
        /// clears it early.
        /// </summary>
        public bool ImportIsRunning()
        {
            if (startImportDelegate == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts a thread that imports one or more systems into the database.
        /// </summary>
        /// <param name="systems"></param>
        public void startSolarAccessImport(List<ExtendedAppendSystem> systems)
        {
            // The field doubles as the continue flag that every import loop polls. It must be set
            // before BeginInvoke, or the first poll would see null and abort the import at once.
            startImportDelegate = StartImport;
            // Runs StartImport on a thread-pool thread. Callback runs after StartImport returns,
            // which it always does because it catches its own exceptions.
            startImportDelegate.BeginInvoke(systems, Callback, null);
        }

        /// <summary>
        /// Starts the import for one system
        /// Saves all systems in one bin-file into the datebase
        /// </summary>
        /// <param name="systems"></param>
        private void StartImport(List<ExtendedAppendSystem> systems)
        {
            // Collects the database IDs of the systems imported in this run; the success event
            // passes them on as an array.
            AllSystemIDs = new List<int>();
            // Systems are imported one after another. The first exception logs the error, raises a
            // failed ImportFinishedEvent and returns, so the remaining systems are skipped. Data
            // already committed for earlier systems stays in the database.
            foreach (ExtendedAppendSystem es in systems)
            {
                try
                {
                    // Resets the per-system row counters so the every-1000 detail rows and
                    // every-100 error rows thresholds start fresh for each system.
                    if (progress != 0)
                    {
                        progress = 0;
                    }
                    if (logErrorPgrogress != 0)
                    {
                        logErrorPgrogress = 0;
                    }

                    // Switches the shared output folder to this system's extracted files; every
                    // .soa read that follows uses this path.
                    outputFolder = es.PathToTheBinFiles;
                    // es.Append selects between adding data to the existing system es.SysID and
                    // creating a new system from System.soa.
                    ReadSystemBin(es.Append, es.SysID, es.DataGridRowIndex);
                    ImportOneSystemFinishedEvent(this, new ImportSolarAccessOneSystemFinishedEvendtArgs(es.DataGridRowIndex));
                }
                catch (Exception e)
                {
                    log.Error("Import aborted:" + e.Message);
                    ImportFinishedEvent(this, new ImportSolarAccessFinishedEventArgs(false, e.Message));
                    return;
                }
            }

            // Reached only when every system was imported without an exception.
            ImportSolarAccessFinishedEventArgs esa = new ImportSolarAccessFinishedEventArgs(true);
            esa.systemIDs = AllSystemIDs.ToArray();
            ImportFinishedEvent(this, esa);
        }

        /// <summary>
        /// Runs after StartImport ends. It clears the running flag, releases the data tables left
        /// from the last imported system and removes the extracted files. Deletion failures are
        /// only logged.
        /// </summary>
        private void Callback(IAsyncResult ar)
        {
            if (startImportDelegate != null)
            {
                startImportDelegate = null;
            }

            // These tables hold rows from the most recently imported system only, because each
            // system recreates them.
            if (detailDT != null)
            {
                detailDT.Dispose();
            }

            if (channelDT != null)
            {
                channelDT.Dispose();
            }

            if (ledt != null)
            {
                ledt.Dispose();
            }

            // DeleteFiles removes only the top-level files. It runs first because DeleteDirectory
            // deletes the folder non-recursively, which fails while the folder still holds files
            // or subfolders.
            try
            {
                DeleteFiles();
            }
            catch (Exception)
            {
                log.Info("Daten können nicht gelöscht werden!");
            }

            try
            {
                DeleteDirectory();
            }
            catch (Exception)
            {
                log.Info("Directory kann nicht gelöscht werden!");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method Unzips the .bin-file into the outputfolder.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="extractZipFile"></param>
        /// <param name="path"></param>
        private void UnZipFiles(string password, bool extractZipFile, string path)
        {
            // The first pass only counts the entries so the progress total is known. The stream is
            // closed and reopened afterwards because ZipInputStream can only move forward.
            ZipInputStream s = new ZipInputStream(File.OpenRead(path));
            // A password is applied only when it is non-empty; otherwise the archive is read as
            // unencrypted. The second opening repeats this.
            if ((password != null) && (password != String.Empty))
            {
                s.Password = password;
            }

            int nrOfFiles = 0;
            while (s.GetNextEntry() != null)
            {
                nrOfFiles++;
            }
            s.Close();

            // The initial event carries the total and progress 0. The same args object is updated
            // and raised again for every entry.
            UnzipFilesProgressEventArgs ufpea = new UnzipFilesProgressEventArgs(nrOfFiles, 0);
            UnzipProgressEvent(this, ufpea);

            s = new ZipInputStream(File.OpenRead(path));
            if ((password != null) && (password != String.Empty))
            {
                s.Password = password;
            }

            // In extract mode each entry is expected to be a file named like "X.zip" that gets its
            // own subfolder. zipFiles is rebuilt from scratch so it lists only this archive's
            // entries.
            if (extractZipFile)
            {
                zipFiles = new List<string>();
            }

            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                // location is the entry name without any directory part; it is empty for directory
                // entries.
                string extractPath = outputFolder;
                string location = Path.GetFileName(theEntry.Name);
                if (extractZipFile)
                {
                    try
                    {
                        // Example: output folder C:\out with entry "PlantA.zip" adds
                        // C:\out\PlantA. A name without ".zip", including an empty directory-entry
                        // name, makes IndexOf return -1. Substring then throws, and the unzip ends
                        // with a failed finished event.
                        zipFiles.Add(String.Format("{0}\\{1}", extractPath, location.Substring(0, location.IndexOf(".zip"))));
                    }
                    catch (Exception)
                    {
                        UnzipFinishedEvent(this, new UnzipFilesFinishedEventArgs(false));
                        return;
                    }
                }

                // Directory.CreateDirectory does nothing when the folder already exists. An empty
                // output folder skips creation altogether.
                if (extractPath != "")
                {
                    if (extractZipFile)
                    {
                        Directory.CreateDirectory(String.Format("{0}\\{1}", extractPath, location.Substring(0, location.IndexOf(".zip"))));
                    }
                    else
                    {
                        Directory.CreateDirectory(extractPath);
                    }
                }

                // Directory entries (empty location) and any entry whose full name contains ".ini"
                // are not written, but they still count toward progress below.
                if ((location != String.Empty) && (theEntry.Name.IndexOf(".ini") < 0))
                {
                    string target;
                    string targetFolder;
                    if (extractZipFile)
                    {
                        targetFolder = string.Format("{0}\\{1}", extractPath, location.Substring(0, location.IndexOf(".zip")));
                    }
                    else
                    {
                        targetFolder = extractPath;
                    }
                    // The full entry name, including any subpath, is appended to the target folder
                    // with a backslash.
                    target = targetFolder + @"\" + theEntry.Name;

                    // Removes a space right after a backslash, for example "C:\out\ a.soa" becomes
                    // "C:\out\a.soa". The base folder gets the same replacement so both paths are
                    // compared in the same form.
                    target = target.Replace(@"\ ", @"\");
                    // If the resolved target lands outside the target folder, for example through
                    // ".." segments in the entry name, the whole unzip stops with a failed event.
                    // Files written for earlier entries remain.
                    if (!IsInsideFolder(targetFolder.Replace(@"\ ", @"\"), target))
                    {
                        s.Close();
                        UnzipFinishedEvent(this, new UnzipFilesFinishedEventArgs(false));
                        return;
                    }
                    // Creates any subfolders implied by the entry name before the file is opened.
                    String directoryName = Path.GetDirectoryName(target);
                    if (!Directory.Exists(directoryName))
                        Directory.CreateDirectory(directoryName);
                    // File.Create replaces an existing file of the same name.
                    FileStream streamWriter = File.Create(target);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    // Copies only the current entry's decompressed bytes in 2048-byte chunks. Read
                    // returns 0 at the end of this entry, not at the end of the archive.
                    while (true)
                    {
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    streamWriter.Close();
                }

                // Counts every entry, including skipped ones, so progress ends equal to the total
                // from the first pass.
                ufpea.progress += 1;
                UnzipProgressEvent(this, ufpea);
            }
            s.Close();

            // Deletion happens only after all entries were processed without an early return or
            // exception.
            if (deleteZipFile)
            {
                File.Delete(path);
            }

            // The success event is raised from the worker itself. CallbackUnzip raises only the
            // failure event, and only when an exception escaped.
            UnzipFinishedEvent(this, new UnzipFilesFinishedEventArgs(true));
        }

        /// <summary>
        /// Checks whether the target path lies within the given folder.
        /// </summary>
        private static bool IsInsideFolder(string folder, string target)
        {
            // The trailing backslash keeps a sibling such as C:\outside from matching the base
            // C:\out. GetFullPath resolves ".." and "." segments so escapes are seen. The
            // comparison is case-insensitive, as Windows paths are.
            string basePath = Path.GetFullPath(folder + @"\");
            string fullTarget = Path.GetFullPath(target);
            return fullTarget.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Deletes the output directory.
        /// </summary>
        private void DeleteDirectory()
        {
            try
            {
                // Directory.Delete without the recursive flag throws when the folder is not empty.
                // The exception goes back to Callback, which logs it.
                if (Directory.Exists(outputFolder))
                {
                    Directory.Delete(outputFolder);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Deletes all files in the outputfolder.
        /// </summary>
        private void DeleteFiles()
        {
            // GetFiles lists only the top level of the folder. It throws if the folder does not
            // exist; Callback catches and logs that.
            DirectoryInfo di = new DirectoryInfo(outputFolder);
            FileInfo[] rgFiles = di.GetFiles("*.*");

            try
            {
                foreach (FileInfo fi in rgFiles)
                {
                    // Existence is checked again because a file may have been removed between
                    // listing and deletion.
                    if (File.Exists(fi.FullName))
                    {
                        File.Delete(fi.FullName);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Clearing the delegate is the cancel signal. The next poll in any import loop throws a
        /// plain Exception, which ends the run through StartImport's catch. Rows committed before
        /// that poll stay in the database, and ImportIsRunning reports false at once.
        /// </summary>
        public void cancelImport()
        {
            startImportDelegate = null;
        }

        /// <summary>
        /// Gets the DataLoggerId from the System.soa file.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string GetDataloggerIdFromSystemBin(string path)
        {
            // System.soa starts with an Int32, which is skipped, followed by a length-prefixed
            // string. That string is the same value SaveDatasToANewSystem stores as the system's
            // DataloggerID.
            try
            {
                BinaryReader br = new BinaryReader(File.OpenRead(path + @"\System.soa"));
                br.ReadInt32();
                string dataloggerid = br.ReadString();

                br.Close();
                return dataloggerid;
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file, is rethrown as a plain Exception that keeps
                // the message and wraps the original.
                throw new Exception(e.Message, e);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the saved connectiondetails from the file Connection.soa and adds it to the system
        /// (only necessary under a new system)
        /// </summary>
        /// <returns>DBConnection</returns>
        private DBConnection AddConnectionToSystem()
        {
            // Each Connection.soa record holds: Int32 (skipped), Int32 connection type stored as
            // its decimal string, string connection object, Int32 (skipped), string comment. Every
            // record writes into the same object, so the last one wins. An empty file yields a
            // DBConnection with default values.
            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + @"\Connection.soa"));
            DBConnection connection = new DBConnection();

            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                br.ReadInt32();
                connection.ConnectionType = Convert.ToString(br.ReadInt32());
                connection.ConnectionObject = br.ReadString();
                br.ReadInt32();
                connection.Comment = br.ReadString();
            }
            br.Close();
            return connection;
        }

        /// <summary>
        /// AddAutoDownloadDetailsToSystem
        /// </summary>
        /// <returns></returns>
        private DBAutoDownload AddAutoDownloadDetailsToSystem()
        {
            // Each AutoDownload.soa record holds: Int32 (skipped), OLE-date double download time,
            // Int32 (skipped), then four Int32 values for interval, weekly, daily and hourly. The
            // last record wins, and r counts records so an empty file returns null.
            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + @"\AutoDownload.soa"));
            DBAutoDownload autoDownloadDetail = new DBAutoDownload();
            int r = 0;

            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                br.ReadInt32();
                // FromOADate reads the double as days since 30 December 1899, so 1.5 is noon on 31
                // December 1899.
                autoDownloadDetail.DownloadTime = DateTime.FromOADate(br.ReadDouble());
                br.ReadInt32();
                autoDownloadDetail.DownloadInterval = br.ReadInt32();
                autoDownloadDetail.Weekly = br.ReadInt32();
                autoDownloadDetail.Daily = br.ReadInt32();
                autoDownloadDetail.Hourly = br.ReadInt32();
                r++;
            }
            br.Close();

            // Null tells SaveDatasToANewSystem to attach no auto-download details.
            if (r > 0)
            {
                return autoDownloadDetail;
            }
            return null;

        }

        /// <summary>
        /// Reads the System.soa-file to save the system details.
        /// </summary>
        /// <param name="append"></param>
        /// <param name="systemID"></param>
        /// <param name="rowIndex"></param>
        private void ReadSystemBin(bool append, int systemID, int rowIndex)
        {
            // A fresh progress object is created for each system, with maxProgress taken from
            // Vals.soa and progress starting at 0. The row index lets the progress handler
            // identify the system's grid row.
            impProgress = new ImportSolarAccessProgressEventArgs(CalculateMaxProgress(), 0, outputFolder, rowIndex);
            // Dates.soa holds pairs of OLE-date doubles, and the last pair sets MinDate and
            // MaxDate. They bound the month and year aggregation, date the placeholder import
            // record, and are passed to device lookup. An empty file leaves the values from the
            // previous system.
            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + @"\Dates.soa"));
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                MinDate = DateTime.FromOADate(br.ReadDouble());
                MaxDate = DateTime.FromOADate(br.ReadDouble());
            }
            br.Close();

            // Opened for both branches, though only the new-system branch reads it. It is closed
            // here on both the error path and the normal path.
            BinaryReader br2 = new BinaryReader(File.OpenRead(outputFolder + @"\System.soa"));
            if (append)
            {
                try
                {
                    // The existing-system path takes its target ID from the caller's selection
                    // instead of System.soa.
                    SaveDatasToAnExistingSystem(systemID, append);
                }
                catch (Exception e)
                {
                    br2.Close();
                    throw e;
                }
            }
            else
            {
                try
                {
                    // The reader is handed over so the new system's fields can be read from it,
                    // record by record.
                    SaveDatasToANewSystem(br2, append);
                }
                catch (Exception e)
                {
                    br2.Close();
                    throw e;
                }
            }
            br2.Close();
        }

        /// <summary>
        /// The order of steps matters. ReadDevicesBin builds channelDT, ledt and both id maps that
        /// the next three steps rely on. Detail values fill detailDT, which SaveLogMinMaxVals
        /// computes from. Day values must be stored before SaveMonthAndYearValues aggregates them.
        /// Each step's exception is rethrown so the system's import stops.
        /// </summary>
        private void SaveDatasToAnExistingSystem(int systemID, bool append)
        {
            AllSystemIDs.Add(systemID);
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
            // Loads the stored system. Its Devices and their ChannelDescriptions are what the
            // later steps iterate over.
            system = daoFactory.GetPVSystemDao().GetById(systemID, false);

            try
            {
                // With append true, the file's devices and channels are matched to this system's
                // stored ones instead of being created.
                ReadDevicesBin(append, system.ID); // ReadLogErrorBin auch
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                SaveLogErrorsToAnExistingSystem();
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                SaveDetailValuesToAnExistingSystem(system.ID);
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                SaveDayValuesToAnExistingSystem();
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                SaveMonthAndYearValues();
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                UpdateThreeDaysTable();
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                SaveLogMinMaxVals();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reads System.soa in a fixed field order. Reordering, adding or removing any read shifts
        /// every following field. Each record overwrites the same new DBPVSystem, so the last
        /// record wins.
        /// </summary>
        private void SaveDatasToANewSystem(BinaryReader br, bool append)
        {
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();

            system = new DBPVSystem();
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                // The leading Int32 is skipped; the new system receives its own ID when it is
                // first saved.
                br.ReadInt32();
                system.DataloggerID = br.ReadString();
                system.Name = br.ReadString();
                system.Street = br.ReadString();
                system.City = br.ReadString();

                int stateId = br.ReadInt32();
                // -1 means no state; the entity's State stays unset.
                if (stateId != -1)
                {
                    system.State = daoFactory.GetStatesDao().GetById(stateId, false);
                }

                int countryId = br.ReadInt32();
                // The country is always looked up, with no sentinel value.
                system.Country = daoFactory.GetCountryDao().GetById(countryId, false);

                system.ActivationDate = DateTime.FromOADate(br.ReadDouble());
                // FromOADate throws for a value outside the OLE date range, and DBNULL is stored
                // instead. The eight bytes have already been consumed, so the next reads stay
                // aligned.
                try
                {
                    system.UpdateDate = (DateTime.FromOADate(br.ReadDouble()));
                }
                catch (Exception)
                {
                    system.UpdateDate = Globals.DBNULL;
                }
                // The Int32 skipped here is not stored anywhere.
                br.ReadInt32();
                system.YieldFactor = br.ReadDouble(); // REVENUE

                // The optional strings below are assigned only when non-empty, so empty values
                // leave the entity's defaults in place.
                string modProd = br.ReadString(); //MODULE_PRODUCER
                if (!String.IsNullOrEmpty(modProd))
                {
                    system.ModuleProducer = modProd;
                }

                string modType = br.ReadString();//MODULE_TYPE
                if (!String.IsNullOrEmpty(modType))
                {
                    system.ModuleType = modType;
                }
                system.ModuleAngle = br.ReadInt32();

                string modAdj = br.ReadString();
                if (!String.IsNullOrEmpty(modAdj))// Model_Adjusted
                {
                    system.ModuleAdjustment = modAdj;
                }

                system.TelephoneNumber = br.ReadString();
                system.Carrier = br.ReadString();
                system.EMail = br.ReadString().TrimEnd(' ');
                // -1 means no time zone; the TimeZone property stays unset.
                int timeZoneId = br.ReadInt32();
                if (timeZoneId != -1)
                {
                    system.TimeZone = daoFactory.GetSWTimeZoneDao().GetById(timeZoneId, false);
                }
                system.ImagePath = br.ReadString();
                system.IsYieldServiceActive = br.ReadBoolean();
                system.IsServiceMailActive = br.ReadBoolean();

                string energyReportStatus = br.ReadString();
                if (!String.IsNullOrEmpty(energyReportStatus))
                {
                    system.EnergyReportStatus = energyReportStatus;
                }

                string serviceSMS = br.ReadString();
                if (!String.IsNullOrEmpty(serviceSMS))
                {
                    system.ServiceSMS = serviceSMS;
                }

                string serviceFax = br.ReadString();
                if (!String.IsNullOrEmpty(serviceFax))
                {
                    system.ServiceFax = serviceFax;
                }

                system.YieldDeviance = br.ReadInt32();
                system.ThresHold = br.ReadDouble();

                // If the currency lookup throws, the first stored currency is used. If there are
                // none, a new empty DBCurrency is used.
                int currencyId = br.ReadInt32();
                try
                {
                    system.Currency = daoFactory.GetCurrencyDao().GetById(currencyId, false);
                }
                catch (Exception)
                {
                    List<DBCurrency> currencies = daoFactory.GetCurrencyDao().GetAll();
                    if (currencies.Count > 0)
                    {
                        system.Currency = currencies[0];
                    }
                    else
                    {
                        system.Currency = new DBCurrency();
                    }

                }

                string telAreaCode = br.ReadString(); // AreaCode
                if (!String.IsNullOrEmpty(telAreaCode))
                {
                    system.TelephoneAreaCode = telAreaCode;
                }

                string telCountryCode = br.ReadString(); // CountryCode
                if (!String.IsNullOrEmpty(telCountryCode))
                {
                    system.TelephoneCountryCode = telCountryCode;
                }

                string faxAreaCode = br.ReadString();// AreaCode FAX
                if (!String.IsNullOrEmpty(faxAreaCode))
                {
                    system.ServiceFaxAreaCode = faxAreaCode;
                }

                string faxCountryCode = br.ReadString();// CountryCode FAX
                if (!String.IsNullOrEmpty(faxCountryCode))
                {
                    system.ServiceFaxCountryCode = faxCountryCode;
                }

                string smsAreaCode = br.ReadString();// AreaCode SMS
                if (!String.IsNullOrEmpty(smsAreaCode))
                {
                    system.ServiceSMSAreaCode = smsAreaCode;
                }

                string smsCountryCode = br.ReadString();// CountryCode SMS
                if (!String.IsNullOrEmpty(smsCountryCode))
                {
                    system.ServiceSMSCountryCode = smsCountryCode;
                }

                br.ReadInt32(); // feed_in_energy

                system.Multiplicator = br.ReadDouble(); // Multiplikator und Offset
                system.Offset = br.ReadInt32();

                system.Zip = br.ReadString();
                system.IsDeleted = br.ReadBoolean();
                // Unlike UpdateDate, this OLE date has no fallback, so an out-of-range value
                // aborts the system's import.
                system.DeleteDate = DateTime.FromOADate(br.ReadDouble());

                string masterpassword = br.ReadString(); // Masterpassword
                if (!String.IsNullOrEmpty(masterpassword))
                {
                    system.Masterpassword = masterpassword.TrimEnd(' ');
                }

                string settingspassword = br.ReadString(); // Settingspassword
                if (!String.IsNullOrEmpty(settingspassword))
                {
                    system.Settingspassword = settingspassword.TrimEnd(' ');
                }

                // The system's AutoDownload flag comes from System.soa; the detail records come
                // separately from AutoDownload.soa below.
                system.AutoDownload = br.ReadBoolean();

                system.IsSolarwebActive = br.ReadBoolean();
                system.SolarwebAddress = br.ReadString().TrimEnd(' ');

                string data = br.ReadString();
                if (!String.IsNullOrEmpty(data)) { system.Text = data; }
            }

            // Both sides of the relation are set so the connection belongs to the system when the
            // system is saved.
            DBConnection connection = AddConnectionToSystem();
            connection.PVSystem = this.system;
            system.ConnectionStrings.Add(connection);

            // feste Einfügung in die Importtabelle
            // damit varID > 0 ist!

            DBImport import = new DBImport();
            import.FileName = "Test.log";
            import.ImportStartTime = MaxDate;
            import.ImportEndTime = MaxDate;
            import.LogRangeStartTime = MaxDate;
            import.LogRangeEndTime = MaxDate;
            import.Report = "report";
            import.PVSystem = this.system;
            // The single import record attached here uses MaxDate from Dates.soa for all four of
            // its time fields.
            this.system.ImportLog = new List<DBImport>();
            this.system.ImportLog.Add(import);

            // add AutoDownload
            DBAutoDownload autoDownload = AddAutoDownloadDetailsToSystem();
            // Added only when AutoDownload.soa contains at least one record.
            if (autoDownload != null)
            {
                autoDownload.PVSystem = this.system;
                system.AutoDownloadDetails.Add(autoDownload);
            }


            // Save / Update End

            NHibernateSessionManager.Instance.BeginTransaction();
            // This first save gives the system its database ID. ReadDevicesBin uses that ID as the
            // devices' foreign key, and AllSystemIDs records it.
            daoFactory.GetPVSystemDao().SaveOrUpdate(system);
            daoFactory.GetPVSystemDao().CommitChanges();
            NHibernateSessionManager.Instance.CommitTransaction();

            AllSystemIDs.Add((system).ID);

            try
            {
                // With append false this creates a device per Devices.soa record, inserts its log
                // errors and channels, and fills ListOfOldChannelIds in file order.
                ReadDevicesBin(append, system.ID); // ReadLogErrorBin auch
            }
            catch (Exception e)
            {
                br.Close();
                throw e;
            }

            // Saved again so the devices added to system.Devices during ReadDevicesBin are
            // persisted with the system.
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory.GetPVSystemDao().SaveOrUpdate(system);
            daoFactory.GetPVSystemDao().CommitChanges();
            NHibernateSessionManager.Instance.CommitTransaction();

            try
            {
                // Detail values run first: they fill detailDT, which SaveLogMinMaxVals reads at
                // the end.
                SaveDetailValuesToANewSystem(system.ID);
            }
            catch (Exception e)
            {
                br.Close();
                throw e;
            }

            try
            {
                // Day values must be stored before SaveMonthAndYearValues aggregates them.
                SaveDayValuesToANewSystem(system.ID);
            }
            catch (Exception e)
            {
                br.Close();
                throw e;
            }

            // CalculateMonthyearvalues

            try
            {
                // Rebuilds the month and year tables from the day values just inserted.
                SaveMonthAndYearValues();
            }
            catch (Exception e)
            {
                br.Close();
                throw e;
            }

            try
            {
                // Rebuilds the system's three-day rows from the newly stored detail data.
                UpdateThreeDaysTable();
            }
            catch (Exception e)
            {
                br.Close();
                throw e;
            }

            try
            {
                // Uses the rows collected in detailDT by SaveDetailValuesToANewSystem.
                SaveLogMinMaxVals();
            }
            catch (Exception e)
            {
                br.Close();
                throw e;
            }

            br.Close();
        }

        /// <summary>
        /// Replaces the system's three-day rows with fresh sums for a window from midnight two days
        /// before today up to, but not including, midnight tomorrow. If today is day D, that covers
        /// D-2, D-1 and D. Any failure, including a cancel poll, is logged and rolled back but not
        /// rethrown, so the import carries on.
        /// </summary>
        private void UpdateThreeDaysTable()
        {
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
            ILogDetailValuesDao detailValuesDao = daoFactory.GetLogDetailValuesDao();
            IThreeDaysDetailDao threeDaysDao = daoFactory.GetThreeDaysDetailDao();

            DateTime todayDate = (DateTime.Now);
            // Midnight tomorrow, taken from the local clock, is the exclusive end of the window.
            DateTime endDate = new DateTime(todayDate.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(1);
            DateTime startDate = endDate.AddDays(-3);

            log.Info(string.Format("++++++ START Tageswerte Update ++++++"));
            try
            {
                // Deleting the old rows and saving the new ones share one transaction, so a
                // failure leaves the previous rows in place.
                NHibernateSessionManager.Instance.BeginTransaction();

                //ThreDaysTabelle für die Anlage löschen
                List<DBThreeDaysDetail> threeDaysDBData = (threeDaysDao.GetByConstraint
                            (new QueryParameter("PVSystem.ID", system.ID, QueryParameterType.Equals)));

                // Every existing three-day row of this system is deleted before the rows are
                // rebuilt.
                foreach (DBThreeDaysDetail dbTdd in threeDaysDBData)
                {
                    threeDaysDao.Delete(dbTdd);
                }

                // Each returned element is a DBParkDetailValues with a log date and a summed
                // value; each becomes one three-day row.
                IList sumdatas = detailValuesDao.QueryParkDetailValues(system.ID, 5, startDate, endDate);

                foreach (DBParkDetailValues val in sumdatas)
                {
                    // Cancel poll. The throw is caught below, so it only stops this table update,
                    // not the import.
                    if (startImportDelegate == null)
                    {
                        throw new Exception();
                    }

                    DBThreeDaysDetail dbThreedays = new DBThreeDaysDetail();
                    dbThreedays.LogDate = val.LogDate;
                    dbThreedays.SumValue = val.SumValue;
                    dbThreedays.PVSystem = system;
                    threeDaysDao.Save(dbThreedays);
                }

                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception ex)
            {
                // Only the inner exception is logged; for the bare cancel exception it is null.
                log.Error(string.Format("FEHLER bei Tageswerte Update : {0} ", ex.InnerException));
                NHibernateSessionManager.Instance.RollbackTransaction();
            }
            finally
            {
                // The session is closed whether the update committed or rolled back.
                NHibernateSessionManager.Instance.CloseSession();
            }

            log.Info(string.Format("++++++ ENDE Tageswerte Update ++++++\r\n"));

        }

        /// <summary>
        /// Device rows are read through the table adapter by system ID. Each is resolved to its
        /// stored device by node type, device type and datalogger ID. For every "sum"-level channel
        /// of that device, UpdateSumTables rebuilds the month and year rows between MinDate and
        /// MaxDate.
        /// </summary>
        private void SaveMonthAndYearValues()
        {

            DeviceDs.DEVICEDataTable deviceDataTable = new DeviceDs.DEVICEDataTable();
            DEVICETableAdapter deviceAdapter = new DEVICETableAdapter();
            deviceDataTable = deviceAdapter.GetDevicesBySystemId(system.ID);
            m_PVSystemFactory.PVSystem = system;
            foreach (DeviceDs.DEVICERow row in deviceDataTable.Rows)
            {
                DBDevice device = m_PVSystemFactory.GetSavedDevice(row.NODETYPE, row.DEVICETYPE, system.DataloggerID);
                IList<DBChannelDescription> channelDescriptions = device.GetChannelDescriptionsByLevel("sum");
                foreach (DBChannelDescription cd in channelDescriptions)
                {
                    // Cancel poll, once per channel, before its aggregation starts.
                    if (startImportDelegate == null)
                    {
                        throw new Exception();
                    }
                    try
                    {
                        UpdateSumTables(cd, MinDate, MaxDate);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }

            }
        }

        /// <summary>
        /// Reads the Channels.soa-file to get the imported channel details or renews some channeldetails.
        /// </summary>
        /// <param name="append"></param>
        private void ReadChannelsBin(bool append)
        {
            // Each Channels.soa record holds: Int32 channel ID, Int32 device ID, Int32 channel
            // number, strings name, level and unit, an OLE-date double, a bool, then strings
            // resource ID, image path and text. channelDT is recreated on every call.
            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + @"\Channels.soa"));
            channelDT = new ChannelDs.CHANNELSDataTable();

            // For append, the file's channel ID is kept in row.ID so ReadDevicesBin can map it to
            // a stored channel.
            if (append)
            {
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    ChannelDs.CHANNELSRow row = channelDT.NewCHANNELSRow();
                    row.ID = br.ReadInt32();
                    row.FK_DEVICE_ID = br.ReadInt32();
                    row.CHANNEL_ID = br.ReadInt32();
                    row.NAME = br.ReadString();
                    row.CHANNEL_LEVEL = br.ReadString();
                    row.UNIT_ID = br.ReadString();
                    row.DATE_CHANGED = DateTime.FromOADate(br.ReadDouble());
                    // The bool is stored as 1 or 0 in the integer column.
                    row.HAS_CHANGED = Convert.ToInt32(br.ReadBoolean());
                    row.RES_ID = br.ReadString();
                    row.IMAGE_PATH = br.ReadString();
                    row.TEXT = br.ReadString();
                    channelDT.Rows.Add(row);
                }
            }
            else
            {
                // For a new system, the file's channel IDs go into ListOfOldChannelIds in file
                // order instead of row.ID. That order is later paired by position with the newly
                // created channel IDs.
                ListOfOldChannelIds = new List<int>();
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    ChannelDs.CHANNELSRow row = channelDT.NewCHANNELSRow();
                    ListOfOldChannelIds.Add(br.ReadInt32());
                    row.FK_DEVICE_ID = br.ReadInt32();
                    row.CHANNEL_ID = br.ReadInt32();
                    row.NAME = br.ReadString();
                    row.CHANNEL_LEVEL = br.ReadString();
                    row.UNIT_ID = br.ReadString();
                    row.DATE_CHANGED = DateTime.FromOADate(br.ReadDouble());
                    row.HAS_CHANGED = Convert.ToInt32(br.ReadBoolean());
                    row.RES_ID = br.ReadString();
                    row.IMAGE_PATH = br.ReadString();
                    row.TEXT = br.ReadString();
                    channelDT.Rows.Add(row);
                }
            }
            br.Close();
        }

        /// <summary>
        /// Saves the Day Values to the system. Updates the existing values.
        /// </summary>
        private void SaveDayValuesToAnExistingSystem()
        {
            // For each "sum"-level channel of the stored system, day records are read from
            // DayValsChannel{old id}.soa and inserted. When an insert fails, the row is treated as
            // already present and is updated only if its channel's calculation mode says the new
            // values are better.
            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
            LOG_DAY_VALUESTableAdapter logDayValuesAdapter = new LOG_DAY_VALUESTableAdapter();
            LogDayValuesDs.LOG_DAY_VALUESDataTable logDayValues = new LogDayValuesDs.LOG_DAY_VALUESDataTable();
            foreach (DBDevice device in system.Devices)
            {
                foreach (DBChannelDescription cd in device.ChannelDescriptions)
                {
                    if (cd.ChannelLevel.Equals("sum"))
                    {
                        try
                        {
                            // The old channel ID comes from the channel map, and a missing entry
                            // gives 0. A missing file throws FileNotFoundException, which the
                            // outer catch swallows, so that channel is skipped.
                            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + "\\DayValsChannel" + Convert.ToInt32(relationshipOldChIdsToNewChIds[cd.ID]) + ".soa"));
                            while (br.BaseStream.Position < br.BaseStream.Length)
                            {
                                // Cancel poll per record. The plain Exception passes through the
                                // outer catch and stops the import.
                                if (startImportDelegate == null)
                                {
                                    br.Close();
                                    logDayValuesAdapter.Dispose();
                                    logDayValues.Dispose();
                                    throw new Exception();
                                }
                                LogDayValuesDs.LOG_DAY_VALUESRow row = logDayValues.NewLOG_DAY_VALUESRow();
                                // Each record holds: OLE-date double, Int32 (skipped), then four
                                // doubles for sum, average, minimum and maximum. Casting a NaN or
                                // out-of-range double to decimal throws, and the rest of that
                                // channel's file is skipped.
                                row.LOG_DATE = DateTime.FromOADate(br.ReadDouble());
                                br.ReadInt32(); //ID
                                row.FK_CHANNEL_ID = cd.ID;
                                row.VALUE_SUM = (decimal)(br.ReadDouble());
                                row.VALUE_AVG = (decimal)(br.ReadDouble());
                                row.VALUE_MIN = (decimal)(br.ReadDouble());
                                row.VALUE_MAX = (decimal)(br.ReadDouble());

                                try
                                {
                                    // The insert is attempted first; any failure falls through to
                                    // the compare-and-update path.
                                    logDayValuesAdapter.Insert(row.LOG_DATE, row.FK_CHANNEL_ID, row.VALUE_SUM, row.VALUE_AVG, row.VALUE_MIN, row.VALUE_MAX);
                                }
                                catch (Exception)
                                {
                                    // Day rows are keyed by log date plus channel ID, so this
                                    // loads the stored row for the same day.
                                    DBLogDayValuesID key = new DBLogDayValuesID();
                                    key.LogDate = (row.LOG_DATE);
                                    key.ChannelID = Convert.ToInt32(row.FK_CHANNEL_ID);
                                    DBLogDayValues val = daoFactory.GetLogDayValuesDao().GetById(key, false);

                                    DataUnitFactory duf = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                                    DataUnit du = duf.getDataUnit(cd.UnitID, "4"); // Um anzugeben in welcher Spalte des XML - File CalculationMode steht

                                    // For "sum" and "detail" the row is updated only when the new
                                    // sum is larger; stored 12.5 and new 13.0 updates, new 12.0
                                    // keeps 12.5. For "avg" it is updated when the new maximum is
                                    // at least the stored one, the new minimum is at most the
                                    // stored one, or the average differs. Other modes log an empty
                                    // error and leave the row.
                                    switch (du.DisplayValue)

                                    {
                                        case "sum":
                                        case "detail":
                                            if (val.SumValue < Convert.ToDouble(row.VALUE_SUM))
                                            {
                                                logDayValuesAdapter.Update(row);
                                            }
                                            break;
                                        case "avg":

                                            if ((Convert.ToDouble(row.VALUE_MAX) >= val.MaxValue) ||
                                                (Convert.ToDouble(row.VALUE_MIN) <= val.MinValue) ||
                                                (Convert.ToDouble(row.VALUE_AVG) != val.AvgValue))
                                            {
                                                logDayValuesAdapter.Update(row);
                                            }
                                            break;
                                        default:
                                            log.Error("");
                                            break;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Only an exception of exactly type Exception, such as the cancel
                            // signal, propagates. Derived types like file or database errors only
                            // end the current channel.
                            if (e.GetType().Name.Equals("Exception"))
                            {
                                throw e;
                            }
                        }
                    }
                }
            }
            logDayValuesAdapter.Dispose();
            logDayValues.Dispose();
            // The whole day-value pass counts as one progress step. The event is raised only while
            // progress has not passed maxProgress.
            impProgress.progress += 1;
            if (impProgress.progress <= impProgress.maxProgress)
            {
                ImportProgressEvent(this, impProgress);
            }
        }

        /// <summary>
        /// Saves the day values to a new system.
        /// </summary>
        /// <param name="systemID"></param>
        private void SaveDayValuesToANewSystem(int systemID)
        {
            // Builds listOfNewChannelIds by walking the system's devices and their channels in the
            // order the adapters return them. The list is paired by position with
            // ListOfOldChannelIds from Channels.soa, so the pairing holds only if both orders
            // match. Example: old [17, 18, 25] and new [301, 302, 303] means DayValsChannel18.soa
            // is stored under channel 302.
            DeviceDs.DEVICEDataTable deviceDataTable = new DeviceDs.DEVICEDataTable();
            DEVICETableAdapter deviceAdapter = new DEVICETableAdapter();
            deviceDataTable = deviceAdapter.GetDevicesBySystemId(systemID);

            ChannelDs.CHANNELSDataTable temporaryChannelDataTable = new ChannelDs.CHANNELSDataTable();
            CHANNELSTableAdapter temporaryChannelTableAdapter = new CHANNELSTableAdapter();
            listOfNewChannelIds = new List<int>();

            foreach (DeviceDs.DEVICERow row in deviceDataTable.Rows)
            {
                temporaryChannelDataTable.Clear();
                // The adapter returns a new table that replaces the cleared one.
                temporaryChannelDataTable = temporaryChannelTableAdapter.GetChannelsByDeviceId(row.ID);
                foreach (ChannelDs.CHANNELSRow cRow in temporaryChannelDataTable.Rows)
                {
                    listOfNewChannelIds.Add(Convert.ToInt32(cRow.ID));
                }
            }

            using (LOG_DAY_VALUESTableAdapter logDayValuesAdapter = new LOG_DAY_VALUESTableAdapter())
            {
                using (LogDayValuesDs.LOG_DAY_VALUESDataTable logDayValues = new LogDayValuesDs.LOG_DAY_VALUESDataTable())
                {
                    int r = 0;
                    // r is the position in listOfNewChannelIds. It advances both after a file is
                    // read and after a file is skipped, so the pairing stays aligned.
                    foreach (int channelIdToRead in ListOfOldChannelIds)
                    {
                        try
                        {
                            // A missing file throws FileNotFoundException, which is caught below,
                            // so that channel is skipped.
                            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + "\\DayValsChannel" + channelIdToRead + ".soa"));
                            logDayValues.Clear();
                            while (br.BaseStream.Position < br.BaseStream.Length)
                            {
                                // Cancel poll per record; the plain Exception passes through the
                                // catch below.
                                if (startImportDelegate == null)
                                {
                                    br.Close();
                                    logDayValuesAdapter.Dispose();
                                    logDayValues.Dispose();
                                    throw new Exception();
                                }
                                LogDayValuesDs.LOG_DAY_VALUESRow row = logDayValues.NewLOG_DAY_VALUESRow();
                                row.LOG_DATE = DateTime.FromOADate(br.ReadDouble());
                                br.ReadInt32(); //ID
                                row.FK_CHANNEL_ID = listOfNewChannelIds[r];
                                row.VALUE_SUM = (decimal)(br.ReadDouble());
                                row.VALUE_AVG = (decimal)(br.ReadDouble());
                                row.VALUE_MIN = (decimal)(br.ReadDouble());
                                row.VALUE_MAX = (decimal)(br.ReadDouble());
                                // No conflict handling here. A failed insert throws a derived
                                // exception that ends this channel's file, and the loop moves on
                                // to the next channel.
                                logDayValuesAdapter.Insert(row.LOG_DATE, row.FK_CHANNEL_ID, row.VALUE_SUM, row.VALUE_AVG, row.VALUE_MIN, row.VALUE_MAX);
                            }
                            br.Close();
                        }
                        catch (Exception e)
                        {
                            // Only an exception of exactly type Exception, such as the cancel
                            // signal, propagates; other failures skip the channel.
                            if (e.GetType().Name.Equals("Exception"))
                            {
                                throw e;
                            }
                            r++;
                            continue;
                        }
                        r++;
                    }
                    logDayValuesAdapter.Dispose();
                    logDayValues.Dispose();

                    // As in the existing-system variant, the whole day pass counts as one progress
                    // step.
                    impProgress.progress += 1;
                    if (impProgress.progress <= impProgress.maxProgress)
                    {
                        ImportProgressEvent(this, impProgress);
                    }
                }
            }
        }


        /// <summary>
        /// Vals.soa holds Int32 values, and only the last one is kept. maxProgress is that value
        /// plus 2; a last value of 40 gives 42. An empty file gives 2.
        /// </summary>
        private int CalculateMaxProgress()
        {
            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + @"\Vals.soa"));
            int valueCount = 0;

            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                valueCount = br.ReadInt32();
            }
            br.Close();
            int maxProgress = valueCount + 2;
            return maxProgress;
        }

        /// <summary>
        /// Saves the detail values to an existing system. New Values are added.
        /// </summary>
        /// <param name="systemID"></param>
        private void SaveDetailValuesToAnExistingSystem(int systemID)
        {
            // For each "detail"-level channel of the stored system, rows are read from
            // DetailValsChannel{old id}.soa, which the channel map resolves. Each row is added to
            // detailDT as well as inserted, so SaveLogMinMaxVals can compute from this import's
            // values, including rows whose insert was rejected.
            LOG_DETAIL_VALUESTableAdapter logDetailValuesAdapter = new LOG_DETAIL_VALUESTableAdapter();
            detailDT = new LogDetailValuesDs.LOG_DETAIL_VALUESDataTable();
            foreach (DBDevice device in system.Devices)
            {
                foreach (DBChannelDescription cd in device.ChannelDescriptions)
                {
                    if (cd.ChannelLevel.Equals("detail"))
                    {
                        try
                        {
                            // A missing mapping gives 0. A missing file throws
                            // FileNotFoundException, which the outer catch swallows, so that
                            // channel is skipped.
                            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + "\\DetailValsChannel" + Convert.ToInt32(relationshipOldChIdsToNewChIds[cd.ID]) + ".soa"));
                            while (br.BaseStream.Position < br.BaseStream.Length)
                            {
                                // Cancel poll per record; the plain Exception passes through the
                                // outer catch.
                                if (startImportDelegate == null)
                                {
                                    br.Close();

                                    logDetailValuesAdapter.Dispose();
                                    throw new Exception();
                                }
                                LogDetailValuesDs.LOG_DETAIL_VALUESRow row = detailDT.NewLOG_DETAIL_VALUESRow();
                                // Each record holds: OLE-date double, Int32 (skipped), Int32
                                // interval, double value, string status, OLE-date insert time,
                                // Int32 duration, string logfile position, Int32 (skipped), Int32
                                // XML channel ID.
                                row.LOG_DATE = DateTime.FromOADate(br.ReadDouble());
                                br.ReadInt32();
                                row.FK_CHANNEL_ID = cd.ID;
                                row.LOG_INTERVAL = br.ReadInt32();
                                row.LOG_VALUE = (decimal)br.ReadDouble();
                                row.LOG_STATUS = br.ReadString();
                                row.INSERT_TIMESTAMP = DateTime.FromOADate(br.ReadDouble());
                                row.LOG_DURATION = br.ReadInt32();
                                row.LOGFILE_POSITION = br.ReadString();
                                row.FK_PVSYSTEM_ID = systemID;
                                br.ReadInt32();
                                row.XML_CHANNEL_ID = br.ReadInt32();

                                detailDT.Rows.Add(row);

                                try
                                {
                                    // A rejected insert, taken here to be a duplicate, is logged
                                    // as a warning and only that row is skipped; reading
                                    // continues.
                                    logDetailValuesAdapter.Insert(row.LOG_DATE, row.FK_CHANNEL_ID, row.LOG_INTERVAL, row.LOG_VALUE, row.LOG_STATUS, (row.INSERT_TIMESTAMP), row.LOG_DURATION, row.LOGFILE_POSITION, row.FK_PVSYSTEM_ID, row.XML_CHANNEL_ID);
                                }
                                catch (Exception)
                                {
                                    log.Warn("value is already in the database");
                                }

                                // progress counts detail rows across all channels of the system.
                                // Every 1000th row advances impProgress by one, so 2500 rows give
                                // 2 steps.
                                progress++;
                                if (progress % 1000 == 0)
                                {
                                    impProgress.progress += 1;
                                    if (impProgress.progress <= impProgress.maxProgress)
                                    {
                                        ImportProgressEvent(this, impProgress);
                                    }
                                }
                            }
                            br.Close();
                        }
                        catch (Exception e)
                        {
                            // Only an exception of exactly type Exception, such as the cancel
                            // signal, propagates; other failures end the current channel only.
                            Type t = e.GetType();
                            if (t.Name.Equals("Exception"))
                            {
                                throw e;
                            }
                        }
                    }
                }
            }
            logDetailValuesAdapter.Dispose();
        }

        /// <summary>
        /// Saves the detail values to a new system.
        /// </summary>
        /// <param name="systemID"></param>
        private void SaveDetailValuesToANewSystem(int systemID)
        {
            // Uses the same positional pairing as SaveDayValuesToANewSystem. Old channel i in
            // ListOfOldChannelIds reads DetailValsChannel{old}.soa, and its rows are stored under
            // new channel i from listOfNewChannelIds.
            DeviceDs.DEVICEDataTable deviceDataTable = new DeviceDs.DEVICEDataTable();
            DEVICETableAdapter deviceAdapter = new DEVICETableAdapter();
            deviceDataTable = deviceAdapter.GetDevicesBySystemId(systemID);

            ChannelDs.CHANNELSDataTable temporaryChannelDataTable = new ChannelDs.CHANNELSDataTable();
            CHANNELSTableAdapter temporaryChannelTableAdapter = new CHANNELSTableAdapter();
            listOfNewChannelIds = new List<int>();

            foreach (DeviceDs.DEVICERow row in deviceDataTable.Rows)
            {
                temporaryChannelDataTable.Clear();
                temporaryChannelDataTable = temporaryChannelTableAdapter.GetChannelsByDeviceId(row.ID);
                foreach (ChannelDs.CHANNELSRow cRow in temporaryChannelDataTable.Rows)
                {
                    listOfNewChannelIds.Add(Convert.ToInt32(cRow.ID));
                }
            }

            using (LOG_DETAIL_VALUESTableAdapter logDetailValuesAdapter = new LOG_DETAIL_VALUESTableAdapter())
            {
                // detailDT is recreated so SaveLogMinMaxVals sees only this system's rows.
                detailDT = new LogDetailValuesDs.LOG_DETAIL_VALUESDataTable();
                int r = 0;
                foreach (int oldchannelId in ListOfOldChannelIds)
                {
                    try
                    {
                        BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + "\\DetailValsChannel" + oldchannelId + ".soa"));
                        while (br.BaseStream.Position < br.BaseStream.Length)
                        {
                            // Cancel poll per record; the plain Exception passes through the catch
                            // below.
                            if (startImportDelegate == null)
                            {
                                logDetailValuesAdapter.Dispose();
                                br.Close();
                                throw new Exception();
                            }

                            LogDetailValuesDs.LOG_DETAIL_VALUESRow row = detailDT.NewLOG_DETAIL_VALUESRow();

                            row.LOG_DATE = DateTime.FromOADate(br.ReadDouble());
                            br.ReadInt32();
                            row.FK_CHANNEL_ID = listOfNewChannelIds[r];
                            row.LOG_INTERVAL = br.ReadInt32();
                            row.LOG_VALUE = (decimal)br.ReadDouble();
                            row.LOG_STATUS = br.ReadString();
                            row.INSERT_TIMESTAMP = DateTime.FromOADate(br.ReadDouble());
                            row.LOG_DURATION = br.ReadInt32();
                            row.LOGFILE_POSITION = br.ReadString();
                            row.FK_PVSYSTEM_ID = systemID;
                            br.ReadInt32();
                            row.XML_CHANNEL_ID = br.ReadInt32();

                            // The row stays in detailDT even if the insert below fails, so it
                            // still counts toward the min/max values.
                            detailDT.Rows.Add(row);
                            try
                            {
                                // A failed insert is logged with date and channel and only that
                                // row is skipped.
                                logDetailValuesAdapter.Insert(row.LOG_DATE, row.FK_CHANNEL_ID, row.LOG_INTERVAL, row.LOG_VALUE, row.LOG_STATUS, (row.INSERT_TIMESTAMP), row.LOG_DURATION, row.LOGFILE_POSITION, row.FK_PVSYSTEM_ID, row.XML_CHANNEL_ID);
                            }
                            catch (Exception)
                            {
                                log.Info(string.Format("Error while inserting data to the database: {0}, {1} ", row.LOG_DATE, row.FK_CHANNEL_ID));
                            }

                            // Same every-1000-rows progress step as in the existing-system
                            // variant.
                            progress++;
                            if (progress % 1000 == 0)
                            {
                                impProgress.progress += 1;
                                if (impProgress.progress <= impProgress.maxProgress)
                                {
                                    ImportProgressEvent(this, impProgress);
                                }
                            }
                        }
                        br.Close();
                    }
                    catch (Exception e)
                    {
                        // Only an exception of exactly type Exception propagates. Other failures
                        // skip the channel, and r still advances to keep the pairing aligned.
                        if (e.GetType().Name.Equals("Exception"))
                        {
                            throw e;
                        }
                        r++;
                        continue;
                    }
                    r++;
                }
                logDetailValuesAdapter.Dispose();
            }
        }

        /// <summary>
        /// Save the log errors to an existing system.
        /// </summary>
        private void SaveLogErrorsToAnExistingSystem()
        {
            // For every stored device, the old device ID is taken from the device map, where a
            // missing entry gives 0. The ledt rows with that old ID are inserted under the stored
            // device's ID.
            LOG_ERRORTableAdapter logErrorAdapter = new LOG_ERRORTableAdapter();

            foreach (DBDevice dbDevice in system.Devices)
            {
                int tempOldDeviceId = Convert.ToInt32(relationshipOldDevIdsToNewDevIds[dbDevice.ID]);
                string queryStr = string.Format("FK_DEVICE_ID ={0}", tempOldDeviceId);
                // DataTable.Select filters in memory on the foreign key column, for example
                // "FK_DEVICE_ID =12".
                DataRow[] selectRow = ledt.Select(queryStr);
                foreach (DataRow dataRow in selectRow)
                {
                    // Cancel poll per error row.
                    if (startImportDelegate == null)
                    {
                        logErrorAdapter.Dispose();
                        throw new Exception();
                    }

                    LogErrorDs.LOG_ERRORRow row = (LogErrorDs.LOG_ERRORRow)dataRow;

                    try
                    {
                        // Every column is copied from the file row except the device key, which is
                        // replaced by the stored device ID.
                        logErrorAdapter.Insert(
                            (dbDevice.ID)
                            , (row.LOG_DATUM)
                            , (row.FEHLER_NUMMER)
                            , (row.KANAL_ID)
                            , (row.LOG_JAHR)
                            , (row.LOG_MONAT)
                            , (row.LOG_TAG)
                            , (row.FEHLER_TYP)
                            , (row.FEHLER_GERAETE_TYP)
                            , (row.FEHLER_SUBDEVICE)
                            , (row.FEHLER_MSG_SENDEN)
                            , (row.FEHLER_MSG_SENDEDATUM)
                            , (row.INSERT_TIMESTAMP)
                            , (row.UPDATE_TIMESTAMP)
                            , (row.UPDATE_USERID)
                            , (row.FEHLER_ZUSATZINFO)
                            , (row.DATALOGGER_ID)
                            , (row.FEHLER_ART)
                            , (row.FEHLER_ZUSATZINFO_TYP)
                            , (row.LOGFILE_POSITION)
                            , (row.RES_ID)
                            , (row.STRINGCONTROL_SUBNT)
                            , (row.FEHLER_ERRORMESSAGE_EX)
                            );
                    }
                    catch (Exception)
                    {
                        // A failed insert is logged and that row is skipped.
                        log.Info(string.Format("Error while inserting data to the database: {0}, {1} {2}", row.LOG_DATUM, row.FK_DEVICE_ID, row.FEHLER_NUMMER));
                    }

                    // Every 100th error row advances impProgress by one step.
                    logErrorPgrogress++;
                    if (logErrorPgrogress % 100 == 0)
                    {
                        impProgress.progress += 1;
                        if (impProgress.progress <= impProgress.maxProgress)
                        {
                            ImportProgressEvent(this, impProgress);
                        }
                    }
                }
            }

            logErrorAdapter.Dispose();
        }

        /// <summary>
        /// Save the Log errors to a new system
        /// </summary>
        /// <param name="oldDeviceId"></param>
        /// <param name="deviceID"></param>
        private void SaveLogErrorsToANewSystem(int oldDeviceId, int deviceID)
        {
            // Called for each new device right after the device is saved, so deviceID is already
            // its database ID. The rows are picked from ledt by the device's ID in the file.
            LOG_ERRORTableAdapter logErrorAdapter = new LOG_ERRORTableAdapter();

            string queryStr = string.Format("FK_DEVICE_ID ={0}", oldDeviceId);
            DataRow[] selectRow = ledt.Select(queryStr);
            foreach (DataRow dataRow in selectRow)
            {
                // Cancel poll per error row.
                if (startImportDelegate == null)
                {
                    logErrorAdapter.Dispose();
                    throw new Exception();
                }

                LogErrorDs.LOG_ERRORRow row = (LogErrorDs.LOG_ERRORRow)dataRow;

                try
                {
                    // Copies the row with the file's device ID replaced by the new device ID.
                    logErrorAdapter.Insert(
                        deviceID
                        , (row.LOG_DATUM)
                        , (row.FEHLER_NUMMER)
                        , (row.KANAL_ID)
                        , (row.LOG_JAHR)
                        , (row.LOG_MONAT)
                        , (row.LOG_TAG)
                        , (row.FEHLER_TYP)
                        , (row.FEHLER_GERAETE_TYP)
                        , (row.FEHLER_SUBDEVICE)
                        , (row.FEHLER_MSG_SENDEN)
                        , (row.FEHLER_MSG_SENDEDATUM)
                        , (row.INSERT_TIMESTAMP)
                        , (row.UPDATE_TIMESTAMP)
                        , (row.UPDATE_USERID)
                        , (row.FEHLER_ZUSATZINFO)
                        , (row.DATALOGGER_ID)
                        , (row.FEHLER_ART)
                        , (row.FEHLER_ZUSATZINFO_TYP)
                        , (row.LOGFILE_POSITION)
                        , (row.RES_ID)
                        , (row.STRINGCONTROL_SUBNT)
                        , (row.FEHLER_ERRORMESSAGE_EX)
                        );
                }
                catch (Exception)
                {
                    log.Info(string.Format("Error while inserting data to the database: {0}, {1} {2}", row.LOG_DATUM, row.FK_DEVICE_ID, row.FEHLER_NUMMER));
                }

                // Shares the every-100-rows progress counter with the existing-system variant.
                logErrorPgrogress++;
                if (logErrorPgrogress % 100 == 0)
                {
                    impProgress.progress += 1;
                    if (impProgress.progress <= impProgress.maxProgress)
                    {
                        ImportProgressEvent(this, impProgress);
                    }
                }
            }

            logErrorAdapter.Dispose();
        }

        /// <summary>
        /// Save the channels for one device.
        /// </summary>
        /// <param name="oldDeviceid"></param>
        /// <param name="device"></param>
        private void SaveChannels(int oldDeviceid, DBDevice device)
        {
            // Each Channels.soa row of the old device becomes a channel description of the new
            // device. Every channel causes three separate transactions: the channel, then the
            // device, then the system. N channels therefore mean 3N commits.
            string queryStr = string.Format("FK_DEVICE_ID ={0}", oldDeviceid);
            DataRow[] selectRow = channelDT.Select(queryStr);
            foreach (DataRow dataRow in selectRow)
            {
                ChannelDs.CHANNELSRow row = (ChannelDs.CHANNELSRow)dataRow;

                //save the channel description
                DBChannelDescription cd = new DBChannelDescription();
                cd.ChannelLevel = row.CHANNEL_LEVEL;
                cd.ChannelID = Convert.ToInt32(row.CHANNEL_ID);
                cd.DateChanged = row.DATE_CHANGED;
                // HAS_CHANGED is 0 or 1; Convert.ToBoolean maps any non-zero value to true.
                cd.HasChanged = Convert.ToBoolean(row.HAS_CHANGED);
                cd.ImagePath = row.IMAGE_PATH;
                cd.Name = row.NAME;
                cd.ResID = row.RES_ID;
                cd.Text = row.TEXT;
                cd.UnitID = row.UNIT_ID;
                cd.Device = device;
                // The channel is added to the device's collection before saving, so the device
                // save that follows includes it.
                device.ChannelDescriptions.Add(cd);

                NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
                NHibernateSessionManager.Instance.BeginTransaction();
                daoFactory.GetChannelDescriptionDao().SaveOrUpdate(cd);
                daoFactory.GetChannelDescriptionDao().CommitChanges();
                NHibernateSessionManager.Instance.CommitTransaction();

                NHibernateSessionManager.Instance.BeginTransaction();
                daoFactory.GetDeviceDao().SaveOrUpdate(device);
                daoFactory.GetDeviceDao().CommitChanges();
                NHibernateSessionManager.Instance.CommitTransaction();

                NHibernateSessionManager.Instance.BeginTransaction();
                daoFactory.GetPVSystemDao().SaveOrUpdate(system);
                daoFactory.GetPVSystemDao().CommitChanges();
                NHibernateSessionManager.Instance.CommitTransaction();
            }
        }

        /// <summary>
        /// For each "detail"-level channel of the system, takes the maximum and minimum LOG_VALUE
        /// among detailDT rows of that channel with status "GFD_Valid". The stored min/max row is
        /// then created or widened. It uses a separate session from GetNewSession instead of the
        /// shared session manager.
        /// </summary>
        private void SaveLogMinMaxVals()
        {
            double max;
            double min;
            object lockObject = new object();
            ISession session = NHibernateSessionManager.Instance.GetNewSession();

            //Kanaele eines NodeTyps durchgehen
            foreach (DBDevice dbDevice in system.Devices)
            {
                foreach (DBChannelDescription channel in dbDevice.ChannelDescriptions)
                {

                    // Cancel poll per channel, including channels of other levels.
                    if (startImportDelegate == null)
                    {
                        throw new Exception();
                    }

                    if (channel.ChannelLevel.Equals("detail"))
                    {
                        // Builds a DataTable filter expression, for example FK_CHANNEL_ID =540 AND
                        // LOG_STATUS='GFD_Valid'.
                        string queryStr = string.Format("FK_CHANNEL_ID ={0} AND LOG_STATUS='{1}'", channel.ID, "GFD_Valid");

                        try
                        {
                            max = Convert.ToDouble(detailDT.Compute("max(LOG_VALUE)", queryStr));
                        }
                        catch (Exception)
                        {
                            max = 0;
                        }

                        try
                        {
                            min = Convert.ToDouble(detailDT.Compute("min(LOG_VALUE)", queryStr));
                        }
                        catch (Exception)
                        {
                            min = 0;
                        }

                        //Problem da mehrere gleichzeitig auf diesen Block zugreifen
                        session.Transaction.Begin();
                        lock (lockObject)
                        {
                            //Eindeutigen Value aus DB lesen
                            ICriteria crit = session.CreateCriteria(typeof(DBLogMinMaxValues));
                            // At most one row is fetched for the channel.
                            crit.Add(Expression.Eq("ChannelID", channel.ID));
                            crit.SetMaxResults(1);
                            IList loglist = crit.List();

                            List<DBLogMinMaxValues> dblogMinMaxVal = new List<DBLogMinMaxValues>();
                            foreach (object val in loglist)
                                dblogMinMaxVal.Add((DBLogMinMaxValues)val);

                            // Wenn kein Wert in der DB zurueckgeliefert wird
                            if (dblogMinMaxVal.Count == 0)
                            {
                                // The first row for a channel stores this import's min and max
                                // directly.
                                DBLogMinMaxValues newMinMax = new DBLogMinMaxValues();
                                newMinMax.ChannelID = channel.ID;
                                newMinMax.MaxValue = max;
                                newMinMax.MinValue = min;
                                session.Save(newMinMax);
                                session.Transaction.Commit();
                                if (log.IsDebugEnabled)
                                    log.Debug(string.Format("Create MinMax Werte: min {0} max  {1}", min, max));
                            }
                            else if (dblogMinMaxVal.Count == 1)
                            {
                                // Wenn die Werte in der DB niedriger oder hoeher sind als die aktuellen Werte
                                if (dblogMinMaxVal[0].MaxValue < max)
                                    dblogMinMaxVal[0].MaxValue = max;
                                // Values only widen. Stored min 2 and max 9 with import min 0 and
                                // max 7 become min 0 and max 9. The 0 used for channels without
                                // valid rows also lowers a positive stored minimum to 0.
                                if (dblogMinMaxVal[0].MinValue > min)
                                    dblogMinMaxVal[0].MinValue = min;

                                session.Update(dblogMinMaxVal[0]);
                                session.Transaction.Commit();
                                if (log.IsDebugEnabled)
                                    log.Debug(string.Format("Update MinMax Werte: min alt {0} min neu {1} max alt {2} max neu {3}", dblogMinMaxVal[0].MinValue, min, dblogMinMaxVal[0].MaxValue, max));
                            }
                            else // (dblogMinMaxVal.Count > 1)
                            {
                                // The rollback happens before throwing, so the open transaction is
                                // not left pending.
                                session.Transaction.Rollback();
                                throw new Exception(string.Format("MinMax Value für Kanal {0} hat keinen Eindeutigen Wert geliefert:", channel.ChannelID));
                            }
                        }
                    }
                }
            }

            // The whole min/max pass counts as one progress step.
            impProgress.progress += 1;
            if (impProgress.progress <= impProgress.maxProgress)
            {
                ImportProgressEvent(this, impProgress);
            }
        }

        /// <summary>
        /// Channels.soa and LogErrors.soa are read first because both branches need channelDT and
        /// ledt. For a new system, each device record is saved at once, followed by its log errors
        /// and channels. For an existing system, all records are read first, then matched to stored
        /// devices to fill the two id maps.
        /// </summary>
        private void ReadDevicesBin(bool append, int systemID)
        {
            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + @"\Devices.soa"));
            DeviceDs.DEVICEDataTable deviceDataTable = new DeviceDs.DEVICEDataTable();

            NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();

            ReadChannelsBin(append);
            try
            {
                // Fills ledt from LogErrors.soa; its rows are filtered per device later.
                ReadLogErrorBin(); // ReadDeviceBin->LogError auch
            }
            catch (Exception e)
            {
                throw e;
            }


            // für neue Anlage
            if (!append)
            {
                // Each Devices.soa record holds: Int32 device ID, Int32 (skipped), strings node
                // type and device type, Int32 peak power, string resource ID, bool monitored,
                // Int32 name index, string device group, two bools for comparison flags, string
                // text.
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    DeviceDs.DEVICERow row = deviceDataTable.NewDEVICERow();
                    row.FK_ANLAGE_ID = systemID;
                    // The file's device ID is kept to select this device's rows in ledt and
                    // channelDT.
                    int deviceId = br.ReadInt32();

                    br.ReadInt32(); // Anlagen ID
                    row.FK_ANLAGE_ID = systemID;
                    row.NODETYPE = br.ReadString();
                    row.DEVICETYPE = br.ReadString();
                    row.PEAKLEISTUNG = br.ReadInt32();
                    row.RES_ID = br.ReadString();
                    row.WIRD_UEBERWACHT = Convert.ToInt32(br.ReadBoolean());
                    row.NAME_INDEX = br.ReadInt32();
                    row.DEVICEGROUP = br.ReadString();
                    row.WIRD_VERGLICHEN = Convert.ToInt32(br.ReadBoolean());
                    row.AKTUELL_VERGLEICH = Convert.ToInt32(br.ReadBoolean());
                    row.TEXT = br.ReadString();

                    DBDevice device = new DBDevice();
                    device.NodeType = row.NODETYPE;
                    device.DeviceType = row.DEVICETYPE;
                    device.DeviceGroup = row.DEVICEGROUP;
                    device.KWPeak = Convert.ToInt32(row.PEAKLEISTUNG);
                    device.IsMonitored = Convert.ToBoolean(row.WIRD_UEBERWACHT);
                    device.IsComparable = Convert.ToBoolean(row.WIRD_VERGLICHEN);
                    device.NameIndex = Convert.ToInt32(row.NAME_INDEX);
                    device.NowComparable = Convert.ToBoolean(row.AKTUELL_VERGLEICH);
                    device.Text = row.TEXT;
                    device.PVSystem = this.system;

                    // Linked on both sides so the system save below includes the new device.
                    system.Devices.Add(device);

                    // Saving the device first gives it the ID that its log errors and channels are
                    // stored under.
                    NHibernateSessionManager.Instance.BeginTransaction();
                    daoFactory.GetDeviceDao().SaveOrUpdate(device);
                    daoFactory.GetDeviceDao().CommitChanges();
                    NHibernateSessionManager.Instance.CommitTransaction();

                    NHibernateSessionManager.Instance.BeginTransaction();
                    daoFactory.GetPVSystemDao().SaveOrUpdate(system);
                    daoFactory.GetPVSystemDao().CommitChanges();
                    NHibernateSessionManager.Instance.CommitTransaction();

                    try
                    {
                        // Any exception here closes the reader and stops the device loop, so no
                        // further devices are created.
                        SaveLogErrorsToANewSystem(deviceId, device.ID);
                    }
                    catch (Exception e)
                    {
                        br.Close();
                        throw e;
                    }
                    // Creates the device's channel descriptions from channelDT rows that carry the
                    // old device ID.
                    SaveChannels(deviceId, device);
                }
                br.Close();
                // Returning here skips the matching code for existing systems below.
                return;
            }

            //für bestehende Anlage
            m_PVSystemFactory.PVSystem = system;
            // The record layout is the same as above; the file's device ID goes into row.ID for
            // matching.
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                DeviceDs.DEVICERow row = deviceDataTable.NewDEVICERow();
                row.FK_ANLAGE_ID = systemID;
                row.ID = br.ReadInt32();
                br.ReadInt32(); // Anlagen ID

                row.NODETYPE = br.ReadString();
                row.DEVICETYPE = br.ReadString();
                row.PEAKLEISTUNG = br.ReadInt32();
                row.RES_ID = br.ReadString();
                row.WIRD_UEBERWACHT = Convert.ToInt32(br.ReadBoolean());
                row.NAME_INDEX = br.ReadInt32();
                row.DEVICEGROUP = br.ReadString();
                row.WIRD_VERGLICHEN = Convert.ToInt32(br.ReadBoolean());
                row.AKTUELL_VERGLEICH = Convert.ToInt32(br.ReadBoolean());
                row.TEXT = br.ReadString();
                deviceDataTable.Rows.Add(row);
            }

            br.Close();
            foreach (DeviceDs.DEVICERow row in deviceDataTable.Rows)
            {
                // Resolves the stored device by node type, device type, MinDate and datalogger ID.
                // Its ID becomes the key in the device map, with the file's device ID as the
                // value.
                DBDevice device = m_PVSystemFactory.GetDevice(row.NODETYPE, row.DEVICETYPE, MinDate, system.DataloggerID);
                // Hashtable.Add throws if the key is already present, for example when two file
                // devices resolve to the same stored device.
                relationshipOldDevIdsToNewDevIds.Add(device.ID, row.ID);
                foreach (DBChannelDescription cd in device.ChannelDescriptions)
                {
                    string tempString = string.Format("FK_DEVICE_ID ={0}", row.ID);
                    DataRow[] selectRow = channelDT.Select(tempString);
                    foreach (DataRow dataRow in selectRow)
                    {
                        ChannelDs.CHANNELSRow tempRow = (ChannelDs.CHANNELSRow)dataRow;
                        // A stored channel matches a file channel when both the channel number and
                        // the level agree. Example: stored channel 540 with number 3 "sum" and
                        // file row 77 with number 3 "sum" map 540 to 77, so DayValsChannel77.soa
                        // is read for channel 540.
                        if ((decimal)cd.ChannelID == tempRow.CHANNEL_ID && cd.ChannelLevel.Equals(tempRow.CHANNEL_LEVEL))
                        {
                            relationshipOldChIdsToNewChIds.Add(cd.ID, tempRow.ID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads every LogErrors.soa record into a fresh ledt, keeping the file's device ID in
        /// FK_DEVICE_ID for later filtering. Dates are OLE-date doubles and bools are stored as 0
        /// or 1.
        /// </summary>
        private void ReadLogErrorBin()
        {
            BinaryReader br = new BinaryReader(File.OpenRead(outputFolder + @"\LogErrors.soa"));
            ledt = new LogErrorDs.LOG_ERRORDataTable();
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                // Cancel poll per record; the plain Exception propagates through ReadDevicesBin.
                if (startImportDelegate == null)
                {
                    br.Close();
                    throw new Exception();
                }
                LogErrorDs.LOG_ERRORRow row = ledt.NewLOG_ERRORRow();
                row.FK_DEVICE_ID = br.ReadInt32();
                row.LOG_DATUM = DateTime.FromOADate(br.ReadDouble());
                row.FEHLER_NUMMER = br.ReadInt32();
                row.KANAL_ID = br.ReadInt32();
                row.LOG_JAHR = br.ReadInt32();
                row.LOG_MONAT = br.ReadInt32();
                row.LOG_TAG = br.ReadInt32();
                row.FEHLER_TYP = br.ReadInt32();
                row.FEHLER_GERAETE_TYP = br.ReadString();
                row.FEHLER_SUBDEVICE = br.ReadString();
                row.FEHLER_MSG_SENDEN = Convert.ToInt32(br.ReadBoolean());
                row.FEHLER_MSG_SENDEDATUM = DateTime.FromOADate(br.ReadDouble());
                row.INSERT_TIMESTAMP = DateTime.FromOADate(br.ReadDouble());
                row.UPDATE_TIMESTAMP = DateTime.FromOADate(br.ReadDouble());
                row.UPDATE_USERID = br.ReadInt32();
                row.FEHLER_ZUSATZINFO = br.ReadString();
                row.DATALOGGER_ID = br.ReadString();
                row.FEHLER_ART = br.ReadInt32();
                row.FEHLER_ZUSATZINFO_TYP = br.ReadString();
                row.LOGFILE_POSITION = br.ReadString();
                row.RES_ID = br.ReadString();
                row.STRINGCONTROL_SUBNT = br.ReadInt32();
                row.FEHLER_ERRORMESSAGE_EX = br.ReadInt32();
                ledt.Rows.Add(row);
            }
            br.Close();
        }

        /// <summary>
        /// UpdateSumTables
        /// </summary>
        private void UpdateSumTables(DBChannelDescription currentChannelDescription, DateTime minDate, DateTime maxDate)
        {
            // One transaction covers both the month pass and the year pass and is committed only
            // after the year pass. Month errors are logged and swallowed. Year errors roll back
            // both passes and are rethrown. The session is closed in every case.
            NHibernateSessionManager.Instance.GetSession();
            NHibernateDaoFactory daoFactory;
            ILogDayValuesDao logDayValuesDao;
            ILogMonthValuesDao logMonthValuesDao;
            ILogYearValuesDao logYearValuesDao;
            try
            {
                NHibernateSessionManager.Instance.GetSession();
                daoFactory = new NHibernateDaoFactory();
                logDayValuesDao = daoFactory.GetLogDayValuesDao();
                logMonthValuesDao = daoFactory.GetLogMonthValuesDao();
                logYearValuesDao = daoFactory.GetLogYearValuesDao();
                // The transaction begun here stays open across both passes below.
                NHibernateSessionManager.Instance.BeginTransaction();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                throw e;
            }

            DateTime currDate, endDate;

            int devID = (currentChannelDescription.Device).ID;
            int chID = (currentChannelDescription).ID;

            if (log.IsInfoEnabled)
            {
                log.Info(string.Format(@"++++++ Aggregattabellen aktualisieren Start DeviceID:{0} ChannelID{1} ++++++", devID, chID));
            }

            try
            {
                // Months are walked from the first of MinDate's month to the first of MaxDate's
                // month, inclusive. With MinDate on the 20th of month 3 and MaxDate on the 5th of
                // month 5 of the same year, months 3, 4 and 5 are rebuilt.
                currDate = new DateTime(minDate.Year, minDate.Month, 1);
                endDate = new DateTime(maxDate.Year, maxDate.Month, 1);

                for (; currDate <= endDate; currDate = currDate.AddMonths(1))
                {

                    if (log.IsInfoEnabled)
                    {
                        log.Info(string.Format("--- Monat {0} updaten ({1}) ---", currDate.Month, currDate.Year));
                    }

                    // The month report aggregates the channel's stored day values for the month
                    // starting at currDate.
                    MonthValuesReport monthVals = logDayValuesDao.QueryMonthReport(chID, currDate);
                    DBLogMonthValuesID monthID = new DBLogMonthValuesID();
                    monthID.ChannelID = chID;
                    monthID.LogDate = new DateTime(currDate.Year, currDate.Month, 1);
                    DBLogMonthValues pvmv = new DBLogMonthValues();
                    pvmv.ID = monthID;

                    try
                    {
                        // GetById throws NotFoundException when no row exists, which selects the
                        // insert branch. Values are rounded to 4 decimals, so 12.345678 becomes
                        // 12.3457.
                        pvmv = logMonthValuesDao.GetById(monthID, false);
                        pvmv.SumValue = Math.Round(monthVals.Sum, 4);
                        pvmv.MinValue = Math.Round(monthVals.Min, 4);
                        pvmv.MaxValue = Math.Round(monthVals.Max, 4);
                        pvmv.AvgValue = Math.Round(monthVals.Avg, 4);

                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("UPDATE Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", currDate.Month, monthVals.Sum, monthVals.Min, monthVals.Max, monthVals.Avg));
                        }

                        logMonthValuesDao.Update(pvmv);
                    }

                    catch (NotFoundException)
                    {
                        // The insert reuses pvmv, whose key was set before the lookup.
                        pvmv.SumValue = Math.Round(monthVals.Sum, 4);
                        pvmv.MinValue = Math.Round(monthVals.Min, 4);
                        pvmv.MaxValue = Math.Round(monthVals.Max, 4);
                        pvmv.AvgValue = Math.Round(monthVals.Avg, 4);

                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("INSERT Monat {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", currDate.Month, monthVals.Sum, monthVals.Min, monthVals.Max, monthVals.Avg));
                        }

                        logMonthValuesDao.Save(pvmv);
                    }
                }
            }
            catch (Exception em)
            {
                // A month failure ends the month loop early, but the year pass still runs within
                // the same transaction.
                log.Error(string.Format("Fehler Monatswerte: {0}", em.Message));
            }

            try
            {
                // Years are walked from MinDate's year to MaxDate's year, inclusive. The year
                // report aggregates month values, so the month pass above must come first.
                currDate = new DateTime(minDate.Year, 1, 1);
                endDate = new DateTime(maxDate.Year, 1, 1);

                for (; currDate <= endDate; currDate = currDate.AddYears(1))
                {

                    if (log.IsInfoEnabled)
                    {
                        log.Info(string.Format("--- Jahr {0} updaten ---", currDate.Year));
                    }
                    // Cancel poll, only in the year loop. The throw rolls back this channel's
                    // month and year changes, because both share the transaction.
                    if (startImportDelegate == null)
                    {
                        throw new Exception();
                    }

                    // Same lookup-then-update or insert pattern as the month loop, rounding to 4
                    // decimals.
                    YearValuesReport yearVals = logMonthValuesDao.QueryYearReport(chID, currDate);
                    DBLogYearValuesID yearID = new DBLogYearValuesID();
                    yearID.ChannelID = chID;
                    yearID.LogDate = new DateTime(currDate.Year, 1, 1);
                    DBLogYearValues pvyv = new DBLogYearValues();
                    pvyv.ID = yearID;

                    try
                    {
                        pvyv = logYearValuesDao.GetById(yearID, false);
                        pvyv.SumValue = Math.Round(yearVals.Sum, 4);
                        pvyv.MinValue = Math.Round(yearVals.Min, 4);
                        pvyv.MaxValue = Math.Round(yearVals.Max, 4);
                        pvyv.AvgValue = Math.Round(yearVals.Avg, 4);

                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("UPDATE Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", currDate.Year, yearVals.Sum, yearVals.Min, yearVals.Max, yearVals.Avg));
                        }

                        logYearValuesDao.Update(pvyv);
                    }
                    catch (NotFoundException)
                    {
                        pvyv.SumValue = Math.Round(yearVals.Sum, 4);
                        pvyv.MinValue = Math.Round(yearVals.Min, 4);
                        pvyv.MaxValue = Math.Round(yearVals.Max, 4);
                        pvyv.AvgValue = Math.Round(yearVals.Avg, 4);

                        if (log.IsInfoEnabled)
                        {
                            log.Info(string.Format("INSERT Jahr {0} Werte: Sum {1} Min {2} Max {3} Avg {4}", currDate.Year, yearVals.Sum, yearVals.Min, yearVals.Max, yearVals.Avg));
                        }

                        logYearValuesDao.Save(pvyv);
                    }
                }
                // The single commit for both passes of this channel.
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception ej)
            {
                log.Error(string.Format("FEHLER beim Speichern der Jahrestabelle: {0}", ej.Message));
                NHibernateSessionManager.Instance.RollbackTransaction();
                // Rethrowing lets SaveMonthAndYearValues and the import stop on a year-table
                // failure.
                throw ej;
            }
            finally
            {
                // Runs after both commit and rollback, so every call ends with the session closed.
                NHibernateSessionManager.Instance.CloseSession();
            }
            log.Info(string.Format("++++++ Aggregattabellen aktualisieren Ende ++++++\r\n"));
        }
        #endregion
    }
}
