/*
 * Runs one data transfer for a PV system as a chain of stages in a small progress window: a
 * download from the plugin node, a stream conversion, and an import into the database. On load the
 * form either starts a node download (Logfile null) or skips straight to importing the given log
 * file. Each stage's finished handler unsubscribes itself and starts the next stage, and a failure
 * report from any stage closes the form. Node, converter and import events may arrive on other
 * threads, so every handler re-posts itself to the UI thread before touching controls. After a
 * successful import the form stores a DBImport row, sends the configured mails (auto download) or
 * saves a service spreadsheet (manual), reopens the archive in the main window and closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.BLDataImport;
using Torvavel.Solar.DatCom.BLDataImport.Args;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.MessageFactory;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Pop3;

using log4net;

using GemBox.Spreadsheet;

using System.Net.Mail;

using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Properties;

// ReSharper disable once CheckNamespace
namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
	public class frmDownload : Form {
		
		/// <summary>
		/// Logger named after this form's type; errors from writing the log file, saving the import
		/// record, mailing and showing the archive are only logged here.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		/// <summary>
		/// Maximum number of rate samples kept in bpsAvgQueue; the 11th sample pushes out the
		/// oldest.
		/// </summary>
		private const int numOfRecords = 10;

		/// <summary>
		/// Plugin node that performs the download and raises DownloadProgress and DownloadFinished;
		/// Load needs it set before the form is shown unless Logfile is used.
		/// </summary>
		private ISolarAccessPlugin node;

		/// <summary>
		/// Sliding window of transfer-rate samples; null until Load starts a download and set back
		/// to null after a failed download, which stops sampling in node_DownloadProgress.
		/// </summary>
		private Queue bpsAvgQueue;

		/// <summary>
		/// Moment the download was started; both the rate samples and the final statistics line
		/// measure elapsed time from it.
		/// </summary>
		private DateTime startTime;

		/// <summary>
		/// Importer shared by both entry paths; its events are wired once per run and removed in
		/// import_importFinished.
		/// </summary>
		private readonly BCImportDataLoggerMultiThread import = new BCImportDataLoggerMultiThread();
		
		/// <summary>
		/// PV system being transferred; showArchive replaces it with a freshly loaded instance
		/// after the import.
		/// </summary>
		private DBPVSystem pvSys;

		/// <summary>
		/// When set before Load, the form skips the node download and the conversion and imports
		/// this file directly.
		/// </summary>
		private System.IO.FileInfo _Logfile;

		/// <summary>
		/// Set by the cancel button so the failure handlers that follow a cancellation close
		/// quietly instead of showing an error box, and so OnClosing does not cancel a second time.
		/// </summary>
		private bool UserClickedCancel;

		/// <summary>
		/// Language record used for mails and service messages; it is only looked up on the
		/// download path of Load.
		/// </summary>
		private DBLanguage userLang;

		/// <summary>
		/// Converter for the downloaded raw data, created anew for each successful download in
		/// node_DownloadFinished.
		/// </summary>
		private StreamConverter streamConverter;

		/// <summary>
		/// Delegate type used to run import.build off the UI thread.
		/// </summary>
		private delegate void doImportBuildDelegate();
		/// <summary>
		/// Non-null while a build started by StartImportBuild has not reached its completion
		/// callback.
		/// </summary>
		private doImportBuildDelegate impDelegate;

		/// <summary>
		/// True for runs started by the automatic download timer: error boxes are suppressed and
		/// mails are sent instead of offering the service spreadsheet.
		/// </summary>
		private bool _AutoDownload;

		/// <summary>
		/// Start of the requested download range; passed to StartDataDownload and used as the start
		/// of the manual service message.
		/// </summary>
		private DateTime startDate;

		private IContainer components;
		/// <summary>
		/// One bar reused for all stages; each stage resets Value to 0 and sets its own Maximum.
		/// </summary>
		private ProgressBar progrBarDownload;
		private Label lblLastDlStats;
		private Button button1;
		private PictureBox pictureBox1;
		/// <summary>
		/// Shown only on modem connections; if checked when the download finishes, the modem is
		/// hung up before the conversion starts.
		/// </summary>
		private CheckBox chkBoxDisconnectModem;
		private Label lblDownloaded;
		private Label lblState;
		private Label lblShowState;

		/// <summary>
		/// Runs on a thread-pool thread; the build reports back through ImportProgressEvent and
		/// ImportFinishedEvent.
		/// </summary>
		private void doImpBuild() {
			import.build();
		}

		/// <summary>
		/// Completion callback of the asynchronous build; clearing impDelegate tells OnClosing that
		/// no build is pending.
		/// </summary>
		private void doImpBuildCallback(IAsyncResult ar) {
			if (impDelegate != null) {
				impDelegate = null;
			}
		}

		/// <summary>
		/// Starts import.build asynchronously through the delegate's BeginInvoke so the UI stays
		/// responsive; the import's inputs and event handlers must be set before this call.
		/// </summary>
		public void StartImportBuild() {
			impDelegate = doImpBuild;
			impDelegate.BeginInvoke(doImpBuildCallback, null);
		}

		public System.IO.FileInfo Logfile {
			get { return _Logfile; }
			set { _Logfile = value; }
		}

		public bool AutoDownload {
			get { return _AutoDownload; }
			set { _AutoDownload = value; }
		}

		public DBPVSystem PvSys {
			get { return pvSys; }
			set { pvSys = value; }
		}

		public ISolarAccessPlugin Node {
			get { return node; }
			set { node = value; }
		}

		public DateTime StartDate {
			get { return startDate; }
			set { startDate = value; }
		}

		/// <summary>
		/// Builds the controls and loads the log4net settings from the application configuration.
		/// </summary>
		public frmDownload() {
			InitializeComponent();
			log4net.Config.XmlConfigurator.Configure();
		}

		/// <summary>
		/// Handles the display of the download progress.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void node_DownloadProgress(object sender, EventArgs args) {
			// Progress events come from another thread; the handler re-posts itself to the UI
			// thread with the same arguments and returns.
			if (this.InvokeRequired) {
				this.BeginInvoke(new RemotingEventHandler(node_DownloadProgress), new[] {sender, args});
				return;
			}
			// The first progress event switches the status label to the transfer text.
			if (lblShowState.Visible == false) {
				lblShowState.Text = ResourceText.GetString("TransferRunning");
				lblShowState.Visible = true;
			}
			DownloadProgressEventArgs data = (DownloadProgressEventArgs)args;
			// Maximum is set before Value so the new Value stays inside the bar's range.
			progrBarDownload.Maximum = Convert.ToInt32(data.MaxProgress);
			progrBarDownload.Value = Convert.ToInt32(data.Progress);
			// Rate sampling only runs once Load has created the queue.
			if (bpsAvgQueue != null) {
				TimeSpan ts = DateTime.Now - startTime;
				// Average since startTime, e.g. Progress 500 after 1 min 40 s gives 500 / (40 +
				// 60) = 5; the divisor adds only the seconds and minutes parts of the span.
				double kBytesPerSecond = Convert.ToDouble(data.Progress) / (ts.Seconds + (ts.Minutes * 60));
				bpsAvgQueue.Enqueue(kBytesPerSecond);
				// Keeps the window at numOfRecords samples by dropping the oldest one.
				if (bpsAvgQueue.Count > numOfRecords) {
					bpsAvgQueue.Dequeue();
				}
				double sum = 0;
				foreach (double d in bpsAvgQueue) {
					sum += d;
				}
			}
		}

		/// <summary>
		/// Item download finished handler.
		/// Handles the display of the results of the item download.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void node_DownloadFinished(object sender, EventArgs args) {
			if (this.InvokeRequired) {
				this.BeginInvoke(new RemotingEventHandler(node_DownloadFinished), new[] {sender, args});
				return;
			}
			// Once the download is over the disconnect choice can no longer be changed.
			if (chkBoxDisconnectModem.Visible) {
				chkBoxDisconnectModem.Enabled = false;
			}
			// Hangs up only on a connected modem link the user asked to drop; the node handlers
			// are removed first so nothing more is raised into this form.
			if (frmMain.myInstance.IsAModemconnection() && frmMain.myInstance.IsConnected(false) && chkBoxDisconnectModem.Checked) {
				Node.DownloadProgress -= node_DownloadProgress;
				Node.DownloadFinished -= node_DownloadFinished;
				frmMain.myInstance.DisconnectFromAway();
			}
			DownloadFinishedEventArgs data = (DownloadFinishedEventArgs)args;
			if (data.Success) {
				// Handlers are removed only while still connected; after a modem hang-up above
				// they are already gone.
				if (frmMain.myInstance.IsConnected(false)) {
					Node.DownloadProgress -= node_DownloadProgress;
				}
				if (frmMain.myInstance.IsConnected(false)) {
					Node.DownloadFinished -= node_DownloadFinished;
				}
				// The bar is reset for the conversion stage.
				progrBarDownload.Value = 0;
				lblShowState.Text = ResourceText.GetString("DataConvert");
				pictureBox1.Image = Resources.datentransfer_anime;
				// The format text depends on minutes and seconds, e.g. 307200 bytes in 2 min 30 s
				// picks DownloadStats with 300 kB, 2, 30 and 307200 / 1024 / 150 = 2 kB/s; 1 min 1
				// s picks DownloadStats3, 3 min 1 s DownloadStats2, and under one minute
				// DownloadStats4 with no minutes argument.
				TimeSpan ts = DateTime.Now - startTime;
				lblLastDlStats.Visible = true;
				if (ts.Minutes == 0) {
					lblDownloaded.Text = string.Format(ResourceText.GetString("DownloadStats4"), data.DataSize / 1024, ts.Seconds % 60, Math.Round(Convert.ToDouble(data.DataSize) / 1024.0 / (ts.Seconds + (ts.Minutes * 60)), 2));
				} else if (ts.Minutes == 1 && (ts.Seconds % 60 > 1 || ts.Seconds == 0)) {
					lblDownloaded.Text = string.Format(ResourceText.GetString("DownloadStats1"), data.DataSize / 1024, ts.Minutes, ts.Seconds % 60, Math.Round(Convert.ToDouble(data.DataSize) / 1024.0 / (ts.Seconds + (ts.Minutes * 60)), 2));
				} else if (ts.Minutes == 1 && ts.Seconds % 60 == 1) {
					lblDownloaded.Text = string.Format(ResourceText.GetString("DownloadStats3"), data.DataSize / 1024, ts.Minutes, ts.Seconds % 60, Math.Round(Convert.ToDouble(data.DataSize) / 1024.0 / (ts.Seconds + (ts.Minutes * 60)), 2));
				} else if (ts.Minutes > 1 && ts.Seconds % 60 == 1) {
					lblDownloaded.Text = string.Format(ResourceText.GetString("DownloadStats2"), data.DataSize / 1024, ts.Minutes, ts.Seconds % 60, Math.Round(Convert.ToDouble(data.DataSize) / 1024.0 / (ts.Seconds + (ts.Minutes * 60)), 2));
				} else {
					lblDownloaded.Text = string.Format(ResourceText.GetString("DownloadStats"), data.DataSize / 1024, ts.Minutes, ts.Seconds % 60, Math.Round(Convert.ToDouble(data.DataSize) / 1024.0 / (ts.Seconds + (ts.Minutes * 60)), 2));
				}
				// Handlers are wired before startDataConvert so no converter event is missed.
				streamConverter = new StreamConverter(data.Data, "");
				streamConverter.ConverterProgressEvent += convert_convertProgress;
				streamConverter.ConverterFinishedEvent += convert_convertFinished;
				streamConverter.startDataConvert();
			} else {
				// An error box appears only for an unexpected failure in a manual run; a cancel or
				// an automatic run closes silently.
				if (!UserClickedCancel && !AutoDownload) {
					MessageBox.Show(ResourceText.GetString("DownloadFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				Node.DownloadProgress -= node_DownloadProgress;
				Node.DownloadFinished -= node_DownloadFinished;
				progrBarDownload.Value = 0;
				progrBarDownload.Visible = false;
				// Dropping the queue keeps late progress events from sampling a rate.
				bpsAvgQueue = null;
				Close();
			}
		}

		/// <summary>
		/// Second stage's end: on success the converter's log text is saved to disk and its header
		/// and values are handed to the importer.
		/// </summary>
		private void convert_convertFinished(object sender, Converter.Args.StreamConverterFinishedEventArgs args) {
			if (this.InvokeRequired) {
				this.BeginInvoke(new StreamConverter.StreamConverterFinishedHandler(convert_convertFinished), new[] {sender, args});
				return;
			}
			if (args.success) {
				// Converter handlers are removed before the import starts, so a later converter
				// event cannot reach this form.
				streamConverter.ConverterProgressEvent -= convert_convertProgress;
				streamConverter.ConverterFinishedEvent -= convert_convertFinished;
				progrBarDownload.Value = 0;
				System.IO.FileStream stream;
				try {
					// Logfile.txt lives under ProgramFiles\Torvavel
					// Austria\Solar.access\<PvSys.Name>. An existing file is truncated; otherwise
					// a new one is created. HandleMessages attaches this same path to the Solarweb
					// mail.
					stream = new System.IO.FileStream(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name + "\\Logfile.txt", System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name + "\\Logfile.txt") ? System.IO.FileMode.Truncate : System.IO.FileMode.CreateNew);
				} catch (Exception) {
					// Opening fails when, among other cases, the system's folder does not exist
					// yet; the folder is then created and the file created fresh.
					System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name);
					stream = new System.IO.FileStream(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name + "\\Logfile.txt", System.IO.FileMode.CreateNew);
				}
				// The log text is written once; a write error is only logged, and both writer and
				// stream are closed either way.
				using(stream){
					using(System.IO.StreamWriter logfileWriter = new System.IO.StreamWriter(stream)){
						try {
							logfileWriter.WriteLine(args.logFile);
						} catch (Exception e) {
							log.Error(e.Message);
						}
					    logfileWriter.Flush();
					}
				}
				// The converter's log text is replaced with an empty builder once it has been
				// saved.
				args.logFile = new System.Text.StringBuilder();
				import.ImportProgressEvent += import_importProgress;
				import.ImportFinishedEvent += import_importFinished;
				import.Header = args.Header;
				import.Values = args.Values;
				import.ValuesDS = args.ValuesDataset;
				import.PVSystem = PvSys;
				import.ImportCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
				// Status text and animation switch to the saving stage before the import starts in
				// the background.
				lblShowState.Text = ResourceText.GetString("DataSave");
				pictureBox1.Image = Resources.datenspeicher_anime;
				StartImportBuild();
			} else {
				if (!UserClickedCancel && !AutoDownload) {
					MessageBox.Show(ResourceText.GetString("DownloadFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				streamConverter.ConverterProgressEvent -= convert_convertProgress;
				streamConverter.ConverterFinishedEvent -= convert_convertFinished;
				Close();
			}
		}

		/// <summary>
		/// Conversion progress drives the same bar, marshalled to the UI thread first.
		/// </summary>
		private void convert_convertProgress(object sender, Converter.Args.StreamConverterProgressEventArgs args) {
			if (this.InvokeRequired) {
				this.BeginInvoke(new StreamConverter.StreamConverterProgressHandler(convert_convertProgress), new[] {sender, args});
				return;
			}
			progrBarDownload.Maximum = args.maxProgress;
			progrBarDownload.Value = args.progress;
		}

		/// <summary>
		/// Last stage's end: on success it records the import, handles mails or the service file,
		/// opens the archive and closes.
		/// </summary>
		private void import_importFinished(object sender, ImportDataloggerFinishedEventArgs args) {
			if (this.InvokeRequired) {
				this.BeginInvoke(new BCImportDataLoggerMultiThread.ImportDataloggerFinishedHandler(import_importFinished), new[] {sender, args});
				return;
			}
			if (args.success) {
				import.ImportProgressEvent -= import_importProgress;
				import.ImportFinishedEvent -= import_importFinished;
				NHibernateDaoFactory dao = new NHibernateDaoFactory();
				DBImport imp = new DBImport();
				// Read before the new import is saved, so this is the previous download;
				// HandleMessages takes its start time as the start of the service mail range.
				DBImport lastImport = dao.GetPVSystemDao().GetLastDownload(this.PvSys.ID);
				imp.PVSystem = PvSys;
				imp.ImportStartTime = args.startDateTime;
				imp.ImportEndTime = args.endDateTime;
				imp.Report = "report";
				imp.FileName = "Test.log";
				// The stored log range is the same start and end the import reported.
				imp.LogRangeEndTime = args.endDateTime;
				imp.LogRangeStartTime = args.startDateTime;
				IImportDao importDao = dao.GetImport();
				// A failed save is logged and rolled back, but the flow still goes on to the
				// messages and the archive view.
				NHibernateSessionManager.Instance.BeginTransaction();
				try {
					importDao.Save(imp);
					importDao.CommitChanges();
					NHibernateSessionManager.Instance.CommitTransaction();
				} catch (Exception e) {
					log.Error(string.Format("Could not save imp {0}", e.Message));
					NHibernateSessionManager.Instance.RollbackTransaction();
				}
				// Mail errors are caught and logged so the form still reaches showArchive and
				// Close.
				if (AutoDownload) {
					try {
						HandleMessages(imp, lastImport);
					} catch (Exception e) {
						log.Error("Error in method HandleMessage: " + e.Message);
					}
				} else { //manual download
					// Manual runs with the yield service active build a service message from
					// StartDate to the import end; a failure while building it or its spreadsheet
					// leaves xlsFile null and skips the file without any message.
					if (pvSys.IsYieldServiceActive) {
						ServiceMessage serviceMessage;
						try {
							serviceMessage = new ServiceMessage(PvSys, startDate, imp.ImportEndTime, userLang, imp, false);
						} catch (Exception) {
							serviceMessage = null;
						}
						ExcelFile xlsFile = null;
						try {
							if (serviceMessage != null) {
								xlsFile = serviceMessage.GetExcelFileForManDownload();
							}
						} catch (Exception) {
							xlsFile = null;
						}
						if (xlsFile != null) {
							// Creates the "Service mails" subfolder on first use.
							if (!System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name + "\\Service mails")) {
								System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name + "\\Service mails");
							}
							// The name is year, month and day, then hours, minutes and seconds
							// with h, m and s suffixes; numbers are not zero-padded, so 9 seconds
							// gives 9s.
							string fileName = string.Format("{0}\\Torvavel Austria\\{1}\\{2}\\Service mails\\{3}{4}{5}_{6}h{7}m{8}s.xls", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Solar.access", pvSys.Name, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
							xlsFile.SaveXls(fileName);
							// Asks before opening the saved file through the shell.
							if (MessageBox.Show(ResourceText.GetString("OpenErrorList"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes) {
								frmMain.StartWithShell(fileName);
							}
						}
					}
				}
				// showArchive reloads the system before Close so the main window shows the newly
				// imported data.
				showArchive();
				Close();
			} else {
				// On failure an error box appears only for an unexpected manual failure; the exact
				// importer text "Logfile is not correct" gets its own message.
				if (!UserClickedCancel && !AutoDownload) {
					if (args.errorMessage.Equals("Logfile is not correct")) {
						MessageBox.Show(ResourceText.GetString("LogfileNotCorrect"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					} else {
						MessageBox.Show(ResourceText.GetString("DownloadFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				import.ImportProgressEvent -= import_importProgress;
				import.ImportFinishedEvent -= import_importFinished;
				Close();
			}
		}

		/// <summary>
		/// Sends up to three independent mails after an automatic download: an energy report, a
		/// service mail covering the range since the previous import, and a mail to the system's
		/// upload address carrying Logfile.txt. A missing mail config, server or sender address
		/// returns before anything is sent. With DFUE set each block dials first and returns if
		/// dialling fails; a failed POP3 step also returns, skipping later blocks. Exceptions from
		/// sending reach the caller, which logs them.
		/// </summary>
		private void HandleMessages(DBImport curImport, DBImport lastImport) {
			SenderProperties msgProperties = new SenderProperties();
			var set = new Settings ();
			var mailConfig = set.Mail;
			if (mailConfig == null) {
				return;
			}
			// The SSL flag is copied for the report blocks; the upload mail sets it on its own
			// SmtpClient.
			msgProperties.SSL = (bool) mailConfig.SSL;
			// Direct settings: credentials only when SMTP or POP3 login is on; without login the
			// configured port is still copied.
			if (mailConfig.DFUE == false) {
				if (string.IsNullOrEmpty(mailConfig.MailServer)){
					return;
				}
				msgProperties.ServerName = mailConfig.MailServer;
				if(string.IsNullOrEmpty(mailConfig.SenderAddress)) {
					return;
				}
				msgProperties.SenderAddress = mailConfig.SenderAddress;
				if (mailConfig.SMTPLogin || mailConfig.POP3Login) {
					msgProperties.Credential = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
					if (mailConfig.SMTPPort != 25) {
						msgProperties.Port = (int)mailConfig.SMTPPort;
					} else {
						msgProperties.Port = 25;
					}
					if(string.IsNullOrEmpty(mailConfig.ShownName)) {
						msgProperties.SenderAddress = mailConfig.SenderAddress;
					} else {
						msgProperties.SenderAddress = mailConfig.SenderAddress;
						msgProperties.SenderName = mailConfig.ShownName;
					}
				} else {
					msgProperties.Port = (int)mailConfig.SMTPPort;
					if(string.IsNullOrEmpty(mailConfig.ShownName) == false) {
						msgProperties.SenderName = mailConfig.ShownName;
					}
				}
			} else {
				// DFUE settings: same checks, but without a login no port is set on msgProperties.
				if(string.IsNullOrEmpty(mailConfig.MailServer)) {
					return;
				}
				msgProperties.ServerName = mailConfig.MailServer;
				if(string.IsNullOrEmpty(mailConfig.SenderAddress)) {
					return;
				}
				msgProperties.SenderAddress = mailConfig.SenderAddress;
				if (mailConfig.SMTPLogin || mailConfig.POP3Login) {
					msgProperties.Credential = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
					if (mailConfig.SMTPPort != 25) {
						msgProperties.Port = (int)mailConfig.SMTPPort;
					} else {
						msgProperties.Port = 25;
					}
					if(string.IsNullOrEmpty(mailConfig.ShownName)) {
						msgProperties.SenderAddress = mailConfig.SenderAddress;
					} else {
						msgProperties.SenderAddress = mailConfig.SenderAddress;
						msgProperties.SenderName = mailConfig.ShownName;
					}
				}
			}
			// One dialer is shared by all three blocks and hung up at the end.
			var dialer = new Solar.DatCom.SolarAccess.Classes.Dialer();
			IMessageFactory factory = new MessageFactory.MessageFactory();
			// The energy report block runs only when EnergyReportStatus is set.
			if (PvSys.EnergyReportStatus != null) {
				IMessageType report = factory.Create(3, PvSys, userLang);
				if (mailConfig.DFUE) {
					// With DFUE the dial-up connection must be up before sending; if dialling
					// fails the method returns and no later mail is sent.
					if (dialer.Connect(mailConfig.DFUEName)) {
						if(string.IsNullOrEmpty(mailConfig.ShownName)) {
							msgProperties.SenderAddress = mailConfig.SenderAddress;
						} else {
							msgProperties.SenderAddress = mailConfig.SenderAddress;
							msgProperties.SenderName = mailConfig.ShownName;
						}
					} else {
						return;
					}
				}
				// This empty client is replaced only when POP3 login is on; the inbox is then
				// opened before sending and closed afterwards.
				var popper = new Pop3Client("", "", "");
				if (mailConfig.POP3Login) {
					try {
						popper = new Pop3Client(mailConfig.UserName, mailConfig.UserPassword, mailConfig.POP3Server);
						popper.OpenInbox();
					} catch(Exception) {
						// A failed inbox open closes the connection, hangs up the dialer and ends
						// the method.
						popper.CloseConnection();
						if (dialer != null) {
							dialer.Disconnect();
						}
						return;
					}
				}
				// Settings are attached just before sending.
				report.Properties = msgProperties;
				report.SendEmail();
				if (mailConfig.POP3Login) {
					try {
						popper.CloseConnection();
					} catch (Exception) {
						if (dialer != null) {
							dialer.Disconnect();
						}
						return;
					}
				}
			}
			if (PvSys.IsServiceMailActive) {
				IMessageType report;
				// The range starts at the previous import's start time, or at a fixed early date
				// when no earlier import exists.
				if (lastImport != null) {
					report = factory.Create(2, PvSys, lastImport.ImportStartTime, curImport.ImportEndTime, userLang, curImport);
				} else {
					report = factory.Create(2, PvSys, new DateTime(2007, 1, 1), curImport.ImportEndTime, userLang, curImport);
				}
				if (mailConfig.DFUE) {
					if (dialer.Connect(mailConfig.DFUEName)) {
						if(string.IsNullOrEmpty(mailConfig.ShownName)) {
							msgProperties.SenderAddress = mailConfig.SenderAddress;
						} else {
							msgProperties.SenderAddress = mailConfig.SenderAddress;
							msgProperties.SenderName = mailConfig.ShownName;
						}
					} else {
						return;
					}
				}
				var popper = new Pop3Client("", "", "");
				if (mailConfig.POP3Login) {
					try {
						popper = new Pop3Client(mailConfig.UserName, mailConfig.UserPassword, mailConfig.POP3Server);
						popper.OpenInbox();
					} catch(Exception) {
						popper.CloseConnection();
						if (dialer != null) {
							dialer.Disconnect();
						}
						return;
					}
				}
				report.Properties = msgProperties;
				report.SendEmail();
				if (mailConfig.POP3Login) {
					try {
						popper.CloseConnection();
					} catch (Exception) {
						if (dialer != null) {
							dialer.Disconnect();
						}
						return;
					}
				}
			}

			// Upload block: requires the Logfile.txt written in convert_convertFinished; without
			// it the dialer is hung up and nothing is sent.
			if (PvSys.IsSolarwebActive) {
				SolarwebMail mail = new Solar.DatCom.SolarAccess.Classes.SolarwebMail();
				// The message built by CalculateCRC16 from the datalogger ID and sender address is
				// the base of the upload mail.
				MailMessage msg = mail.CalculateCRC16(PvSys.DataloggerID, mailConfig.SenderAddress);
				if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name + "\\Logfile.txt")) {
					Attachment attach =
						new Attachment(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSys.Name + "\\Logfile.txt");
					msg.Attachments.Add(attach);
				} else {
					dialer.Disconnect();
					return;
				}
				if(string.IsNullOrEmpty(mailConfig.ShownName)) {
					msg.From = new MailAddress(mailConfig.SenderAddress);
				} else {
					msg.From = new MailAddress(mailConfig.SenderAddress, mailConfig.ShownName);
				}
				// Recipient is the system's configured upload address with surrounding spaces
				// removed.
				msg.To.Add(PvSys.SolarwebAddress.Trim(' '));
				SmtpClient client;
				// Direct connection: credentials and a port other than 25 are applied only with
				// SMTP login; otherwise SmtpClient keeps its default port.
				if(mailConfig.DFUE == false) {
					client = new SmtpClient(mailConfig.MailServer);
					client.EnableSsl = (bool)mailConfig.SSL;
					if(mailConfig.SMTPLogin) {
						client.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
						if(mailConfig.SMTPPort != 25) {
							client.Port = (int)mailConfig.SMTPPort;
						}
					}
					client.Send(msg);
				} else {
					client = new SmtpClient(mailConfig.MailServer);
					client.EnableSsl = (bool)mailConfig.SSL;
					if(mailConfig.SMTPLogin) {
						client.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
						if(mailConfig.SMTPPort != 25) {
							client.Port = (int)mailConfig.SMTPPort;
						}
						if(dialer.Connect(mailConfig.DFUEName)) {
							client.Send(msg);
						} else {
							return;
						}
					} else if(mailConfig.POP3Login) {
						client.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
						if(mailConfig.SMTPPort != 25) {
							client.Port = (int)mailConfig.SMTPPort;
						}
						if(dialer.Connect(mailConfig.DFUEName)) {
							try {
								var popper = new Pop3Client(mailConfig.UserName, mailConfig.UserPassword, mailConfig.POP3Server);
								popper.OpenInbox();
								client.Send(msg);
								popper.CloseConnection();
							} catch(Exception) {
								if (dialer != null) {
									dialer.Disconnect();
								}
								return;
							}
						} else {
							return;
						}
					} else {
						if(dialer.Connect(mailConfig.DFUEName)) {
							client.Send(msg);
						} else {
							return;
						}
					}
				}
			}
		    // Reached after all enabled blocks; hangs up whatever the blocks dialled.
		    dialer.Disconnect();
		}

		/// <summary>
		/// Import progress drives the same bar, marshalled to the UI thread first.
		/// </summary>
		private void import_importProgress(object sender, ImportDataloggerProgressEventArgs args) {
			if (this.InvokeRequired) {
				this.BeginInvoke(new BCImportDataLoggerMultiThread.ImportDataloggerProgressHandler(import_importProgress), new[] {sender, args});
				return;
			}
			progrBarDownload.Maximum = args.maxProgress;
			progrBarDownload.Value = args.progress;
		}

		/// <summary>
		/// Cancels only the first stage that is running and returns, leaving the close to that
		/// stage's finished handler; only when no stage is running does the click close the form
		/// directly.
		/// </summary>
		private void button1_Click(object sender, EventArgs e) {
			// Set first so the failure handlers triggered by the cancellation show no error box.
			UserClickedCancel = true;
			if(Node != null) {
				if(Node.IsDataDownloadRunning() || Node.IsDataDownloadOldDaloRunning()) {
					Node.CancelDataDownload();
					return;
				}
			}
			if((streamConverter != null) && streamConverter.isConvertRunning()) {
				streamConverter.CancelConvert();
				return;
			}
			if((import != null) && import.IsImportRunning()) {
				import.CancelImport();
				return;
			}
			Close();
		}

		/// <summary>
		/// Reloads the PV system by ID so the main window gets the data just imported, refreshes
		/// its tree and archive, then replaces all MDI children with one view. It collects each
		/// inverter's "sum" channel at index 0; with at least one it opens the combined archive
		/// starting at the first channel's device, otherwise the system's start page.
		/// </summary>
		private void showArchive() {
			// The main window's system is cleared before the reload so it does not keep the old
			// instance.
			frmMain.myInstance.PvSystem = null;
			int id = PvSys.ID;
			PvSys = null;
			NHibernateDaoFactory dao = new NHibernateDaoFactory();
			PvSys = dao.GetPVSystemDao().GetById(id, false);
			frmMain.myInstance.PvSystem = PvSys;
			frmMain.myInstance.ModifyDBPVSystem(PvSys);
			frmMain.myInstance.PvSystem = PvSys;
			frmMain.myInstance.BtnSystemClicked_ = true;
			frmMain.myInstance.ReloadTree();
			frmMain.myInstance.OpenArchive();
			var channels = new System.Collections.Generic.List<DBChannelDescription>();
			foreach (DBDevice device in PvSys.InverterDevices) {
				if (device.GetChannelDescription(0, "sum") != null) {
					channels.Add(device.GetChannelDescription(0, "sum"));
				}
			}
		    if (channels.Count > 0) {
		        CloseAllOpenForms();
		        var frmArchiveInv = new frmArchiveInverter {
		            Alltogether = true,
		            Channels = channels,
		            CurChannelID = 0,
		            CurDevice = channels[0].Device,
		            MdiParent = frmMain.myInstance
		        };
		        // A failure to show the archive form is only logged.
		        try {
		            frmArchiveInv.Show();
		        } catch (Exception) {
		            log.Error("Err");
		        }
		    } else {
		        CloseAllOpenForms();
		        frmStartsitePVSystem startSite = new frmStartsitePVSystem { MdiParent = frmMain.myInstance, PvSystem = PvSys };
		        startSite.Show();
		    }
		}

		/// <summary>
		/// Closes every MDI child of the main window before a new view is opened.
		/// </summary>
		private static void CloseAllOpenForms() {
			var mdiChilds = frmMain.myInstance.MdiChildren;
			foreach (var child in mdiChilds) {
				child.Close();
			}
		}

		/// <summary>
		/// Runs on every close path: restarts the main window's auto-download timer, then, while
		/// connected, cancels any stage still running unless the user has already cancelled it.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			frmMain.myInstance.EnableAndStartTimerAutoDownload();
			if(node != null) {
				if(frmMain.myInstance.IsConnected(false)) {
					if (Node != null) {
						if(Node.IsDataDownloadRunning() || Node.IsDataDownloadOldDaloRunning()) {
							if(!UserClickedCancel) {
								Node.CancelDataDownload();
							}
						}
					}
					if(streamConverter != null && streamConverter.isConvertRunning()) {
						if(!UserClickedCancel) {
							streamConverter.CancelConvert();
						}
					}
					if(import != null && import.IsImportRunning()) {
						if(!UserClickedCancel) {
							import.CancelImport();
						}
					}
				}
			}
			// Only drops the reference; a running build is stopped through CancelImport above.
			if (impDelegate != null) {
				impDelegate = null;
			}
		}

		/// <summary>
		/// Two entry paths: without Logfile it picks the language record, wires the node events and
		/// starts the download; with Logfile it converts the file and starts the import at once.
		/// </summary>
		private void frmDownload_Load(object sender, EventArgs e) {
			if (Logfile == null) {
				NHibernateDaoFactory dao = new NHibernateDaoFactory();
				// Maps the UI culture's LCID to language record IDs 1 to 7; any other culture gets
				// record 2, the same as 1033.
				if(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1031) {
					userLang = dao.GetLanguageDao().GetById(1, false);
				} else if(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1033) {
					userLang = dao.GetLanguageDao().GetById(2, false);
				} else if(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1036) {
					userLang = dao.GetLanguageDao().GetById(3, false);
				} else if(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1040) {
					userLang = dao.GetLanguageDao().GetById(4, false);
				} else if(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 3082) {
					userLang = dao.GetLanguageDao().GetById(5, false);
				} else if(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1029) {
					userLang = dao.GetLanguageDao().GetById(6, false);
				} else if(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID == 1042) {
					userLang = dao.GetLanguageDao().GetById(7, false);
				} else {
					userLang = dao.GetLanguageDao().GetById(2, false);
				}
				// The disconnect checkbox is offered only on modem connections.
				if(frmMain.myInstance.IsAModemconnection()) {
					chkBoxDisconnectModem.Visible = true;
				}
				// Node events are wired only while connected; otherwise the code below returns
				// before anything starts.
				if(frmMain.myInstance.IsConnected(false)) {
					Node.DownloadProgress += node_DownloadProgress;
				}
				if(frmMain.myInstance.IsConnected(false)) {
					Node.DownloadFinished += node_DownloadFinished;
				}
				progrBarDownload.Value = 0;
				progrBarDownload.Visible = true;
				if(frmMain.myInstance.IsConnected(false)) {
					// When the stored DataloggerID is "0.0", the ID is asked from the node with
					// DaLoGetId instead.
					if(!pvSys.DataloggerID.Equals("0.0")) {
						Node.StartDataDownload(StartDate, pvSys.DataloggerID);
					} else {
						Node.StartDataDownload(StartDate, Node.DaLoGetId());
					}
				} else {
					// Not connected: the form stays open with an empty bar, and the cancel button
					// closes it.
					return;
				}
				// Rate sampling in node_DownloadProgress begins once the queue exists.
				startTime = DateTime.Now;
				bpsAvgQueue = new Queue();
				pictureBox1.Image = Resources.download;
			} else {
				// File path: no download or conversion stage; the bar and status show the saving
				// stage right away.
				progrBarDownload.Value = 0;
				progrBarDownload.Visible = true;
				pictureBox1.Image = Resources.datenspeicher_anime;
				if(lblShowState.Visible == false) {
					lblShowState.Visible = true;
				}
				lblShowState.Text = ResourceText.GetString("DataSave");
				// FileConverter supplies the header, values and dataset from the log file, feeding
				// the importer as the stream converter's output does after a download; here the
				// import culture is the UI culture.
				FileConverter cov = new FileConverter(Logfile);
				import.ImportProgressEvent += import_importProgress;
				import.ImportFinishedEvent += import_importFinished;
				import.ImportCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
				import.Header = cov.Header;
				import.Values = cov.Values;
				import.ValuesDS = cov.ValuesDataset;
				import.PVSystem = PvSys;
				StartImportBuild();
			}
		}

		/// <summary>
		/// Disposes the designer components together with the form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: texts and positions come from the form's resources; no title-bar close
		/// button is shown, so button1 is the visible way out, and button1_Click and
		/// frmDownload_Load are wired here.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDownload));
			progrBarDownload = new ProgressBar();
			lblLastDlStats = new Label();
			button1 = new Button();
			chkBoxDisconnectModem = new CheckBox();
			lblDownloaded = new Label();
			lblState = new Label();
			lblShowState = new Label();
			pictureBox1 = new PictureBox();
			((ISupportInitialize)pictureBox1).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(progrBarDownload, "progrBarDownload");
			progrBarDownload.Name = "progrBarDownload";
			resources.ApplyResources(lblLastDlStats, "lblLastDlStats");
			lblLastDlStats.Name = "lblLastDlStats";
			resources.ApplyResources(button1, "button1");
			button1.Name = "button1";
			button1.UseVisualStyleBackColor = true;
			button1.Click += button1_Click;
			resources.ApplyResources(chkBoxDisconnectModem, "chkBoxDisconnectModem");
			chkBoxDisconnectModem.Name = "chkBoxDisconnectModem";
			chkBoxDisconnectModem.UseVisualStyleBackColor = true;
			resources.ApplyResources(lblDownloaded, "lblDownloaded");
			lblDownloaded.Name = "lblDownloaded";
			resources.ApplyResources(lblState, "lblState");
			lblState.Name = "lblState";
			resources.ApplyResources(lblShowState, "lblShowState");
			lblShowState.Name = "lblShowState";
			pictureBox1.BackColor = Color.Transparent;
			pictureBox1.Image = Resources.download;
			resources.ApplyResources(pictureBox1, "pictureBox1");
			pictureBox1.InitialImage = null;
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			this.ControlBox = false;
			this.Controls.Add(lblShowState);
			this.Controls.Add(lblState);
			this.Controls.Add(lblDownloaded);
			this.Controls.Add(chkBoxDisconnectModem);
			this.Controls.Add(pictureBox1);
			this.Controls.Add(button1);
			this.Controls.Add(lblLastDlStats);
			this.Controls.Add(progrBarDownload);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDownload";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += frmDownload_Load;
			((ISupportInitialize)pictureBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
