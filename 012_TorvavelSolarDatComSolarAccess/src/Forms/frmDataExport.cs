/*
 * Shows a dialog where the user picks a stored system, a date range and one of four export kinds,
 * then passes that range to the chart layer's DataExport and writes the workbooks it returns as
 * XLS or CSV files. On load, the system list is filled and a system and range are preselected,
 * taken from the main window or the archive window when they have one. The two picker handlers
 * keep From no later than To. OK asks for a target file and stores its path and format in fields.
 * It then starts the export and subscribes to its progress, file-count and finished events. The
 * finished handler runs on the UI thread, saves the workbooks from those stored fields, opens a
 * single-file result and closes the form.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Converter;
using DBImpIgAccess = Torvavel.Solar.DatCom.Database;
using log4net;
using GemBox.Spreadsheet;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Modal tool window with no icon and no taskbar entry; Escape triggers btnCancel through
    /// CancelButton.
    /// </summary>
    public class frmDataExport : Form
    {
        /// <summary>
        /// Shared logger keyed to this form's type; it is used only for warnings and for failures
        /// while saving or opening files.
        /// </summary>
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private DateTimePicker dateTimePickerFrom;
        private Label lblFrom;
        private Label lblTo;
        private DateTimePicker dateTimePickerTo;

        /// <summary>
        /// System taken from the combo box when OK is pressed; only its ID and Name go to the
        /// export.
        /// </summary>
        private DBPVSystem pvSystem;
        /// <summary>
        /// Target path chosen in the save dialog; export_DataExportFinished reads it later, so it
        /// must be set before the export runs.
        /// </summary>
        private string filePath;

        /// <summary>
        /// Replaced by the workbook list in the finished event; a single-file export uses only
        /// element 0.
        /// </summary>
        private List<GemBox.Spreadsheet.ExcelFile> excelFiles = new List<GemBox.Spreadsheet.ExcelFile>();
        /// <summary>
        /// Used by GetAllDBDevicesForQueryVals to reload a system before its devices are read.
        /// </summary>
        private readonly NHibernateDaoFactory daoFact = new NHibernateDaoFactory();

        private IContainer components;
        private Button btnOK;
        private Label lblSystem;
        private ComboBox cboSystem;
        private GroupBox grpDates;
        private GroupBox grpDatas;

        private RadioButton rdBtnServiceReport;
        private RadioButton rdBtnDetailValsOneFile;
        private RadioButton rdBtnDetailValsMoreFiles;
        private RadioButton rdBtnDayVals;
        /// <summary>
        /// True when the user picked the first save-dialog filter, which is built from the
        /// "ExcelFiles" resource, so results are saved as XLS; otherwise as comma-separated CSV.
        /// </summary>
        private bool excel;
        private ProgressBar prgBarDataExport;
        private Label lblNumOfFiles;
        private SaveFileDialog saveFileDialogExcel;
        private Button btnCancel;
        private Label lblPercent;

        /// <summary>
        /// Disposes the designer component container when disposing, then lets Form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: the controls take their text and positions from the form's
        /// resources. The pickers, combo box and both buttons are wired to the handlers below, and
        /// Load runs frmDataExport_Load.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDataExport));
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.lblFrom = new Label();
            this.lblTo = new Label();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.btnOK = new Button();
            this.lblSystem = new Label();
            this.cboSystem = new ComboBox();
            this.grpDates = new System.Windows.Forms.GroupBox();
            this.grpDatas = new GroupBox();
            this.rdBtnServiceReport = new RadioButton();
            this.rdBtnDetailValsOneFile = new RadioButton();
            this.rdBtnDetailValsMoreFiles = new RadioButton();
            this.rdBtnDayVals = new RadioButton();
            this.prgBarDataExport = new ProgressBar();
            this.lblNumOfFiles = new Label();
            this.saveFileDialogExcel = new SaveFileDialog();
            this.btnCancel = new Button();
            this.lblPercent = new Label();
            this.grpDates.SuspendLayout();
            this.grpDatas.SuspendLayout();
            this.SuspendLayout();
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;

            resources.ApplyResources(this.dateTimePickerFrom, "dateTimePickerFrom");
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";

            this.dateTimePickerFrom.ValueChanged += new EventHandler(this.dateTimePickerFrom_ValueChanged);
            // 
            // lblFrom
            // 
            resources.ApplyResources(this.lblFrom, "lblFrom");
            this.lblFrom.Name = "lblFrom";
            // 
            // lblTo
            // 
            resources.ApplyResources(this.lblTo, "lblTo");
            this.lblTo.Name = "lblTo";
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;

            resources.ApplyResources(this.dateTimePickerTo, "dateTimePickerTo");
            this.dateTimePickerTo.Name = "dateTimePickerTo";

            this.dateTimePickerTo.ValueChanged += new EventHandler(this.dateTimePickerTo_ValueChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblSystem
            // 
            resources.ApplyResources(this.lblSystem, "lblSystem");
            this.lblSystem.Name = "lblSystem";
            // 
            // cboSystem
            // 
            this.cboSystem.FormattingEnabled = true;
            resources.ApplyResources(this.cboSystem, "cboSystem");
            this.cboSystem.Name = "cboSystem";
            this.cboSystem.SelectedIndexChanged += new EventHandler(this.cboSystem_SelectedIndexChanged);

            // 
            // grpDates
            // 
            this.grpDates.Controls.Add(this.dateTimePickerTo);
            this.grpDates.Controls.Add(this.lblTo);
            this.grpDates.Controls.Add(this.dateTimePickerFrom);
            this.grpDates.Controls.Add(this.lblFrom);
            resources.ApplyResources(this.grpDates, "grpDates");
            this.grpDates.Name = "grpDates";
            this.grpDates.TabStop = false;
            // 
            // grpDatas
            // 
            this.grpDatas.Controls.Add(this.rdBtnServiceReport);
            this.grpDatas.Controls.Add(this.rdBtnDetailValsOneFile);
            this.grpDatas.Controls.Add(this.rdBtnDetailValsMoreFiles);
            this.grpDatas.Controls.Add(this.rdBtnDayVals);

            resources.ApplyResources(this.grpDatas, "grpDatas");
            this.grpDatas.Name = "grpDatas";
            this.grpDatas.TabStop = false;
            // 
            // rdBtnServiceReport
            // 
            resources.ApplyResources(this.rdBtnServiceReport, "rdBtnServiceReport");
            this.rdBtnServiceReport.Name = "rdBtnServiceReport";
            this.rdBtnServiceReport.TabStop = true;
            this.rdBtnServiceReport.UseVisualStyleBackColor = true;
            // 
            // rdBtnDetailValsOneFile
            // 
            resources.ApplyResources(this.rdBtnDetailValsOneFile, "rdBtnDetailValsOneFile");
            this.rdBtnDetailValsOneFile.Name = "rdBtnDetailValsOneFile";
            this.rdBtnDetailValsOneFile.TabStop = true;
            this.rdBtnDetailValsOneFile.UseVisualStyleBackColor = true;
            // 
            // rdBtnDetailValsMoreFiles
            // 
            resources.ApplyResources(this.rdBtnDetailValsMoreFiles, "rdBtnDetailValsMoreFiles");
            this.rdBtnDetailValsMoreFiles.Name = "rdBtnDetailValsMoreFiles";
            this.rdBtnDetailValsMoreFiles.TabStop = true;
            this.rdBtnDetailValsMoreFiles.UseVisualStyleBackColor = true;
            // 
            // rdBtnDayVals
            // 
            resources.ApplyResources(this.rdBtnDayVals, "rdBtnDayVals");
            this.rdBtnDayVals.Name = "rdBtnDayVals";
            this.rdBtnDayVals.TabStop = true;
            this.rdBtnDayVals.UseVisualStyleBackColor = true;
            // 
            // prgBarDataExport
            // 
            resources.ApplyResources(this.prgBarDataExport, "prgBarDataExport");
            this.prgBarDataExport.Name = "prgBarDataExport";
            // 
            // lblNumOfFiles
            // 
            resources.ApplyResources(this.lblNumOfFiles, "lblNumOfFiles");
            this.lblNumOfFiles.Name = "lblNumOfFiles";
            // 
            // saveFileDialogExcel
            // 
            resources.ApplyResources(this.saveFileDialogExcel, "saveFileDialogExcel");
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblPercent
            // 
            resources.ApplyResources(this.lblPercent, "lblPercent");
            this.lblPercent.Name = "lblPercent";
            // 
            // frmDataExport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblPercent);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblNumOfFiles);
            this.Controls.Add(this.prgBarDataExport);
            this.Controls.Add(this.grpDatas);
            this.Controls.Add(this.grpDates);
            this.Controls.Add(this.cboSystem);
            this.Controls.Add(this.lblSystem);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDataExport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmDataExport_Load);
            this.grpDates.ResumeLayout(false);
            this.grpDates.PerformLayout();
            this.grpDatas.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public frmDataExport()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Despite the file-style parameter, this checks for a directory; any exception from the
        /// check counts as "not there".
        /// </summary>
        private static bool FileExists(String sPathName)
        {
            try
            {
                // Returns false for an existing file path as well as a missing path.
                return Directory.Exists(sPathName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Exportieren der Messdaten (übergibt die Tage aus den DateTimePickern an die Methode - beim Tag Monat Ende muss [also der letzte Tag des 
        /// Monats] kann nur der 1. des Folgemonats genommen werden (falls in komlette Monat exportieren will) darf aber nicht gesetzt werden, da sondt die
        /// Daten vom 1. des Folgemonats auch dazugenommen werden - deshalb nimmt man 23:55 des Monats)).
        /// </summary>
        ///
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The cast yields null when nothing is selected, which the next check catches.
            this.pvSystem = (DBPVSystem)cboSystem.SelectedItem;
            // Disabled for the whole export and re-enabled on every early return and at the end of
            // the finished handler, so a second export cannot start while one runs.
            btnOK.Enabled = false;

            if (this.pvSystem == null)
            {
                MessageBox.Show(Resource.ResourceText.GetString("NoSystemChosen"),
                    Resource.ResourceText.GetString("Torvavel.SolarAccess"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                cboSystem.Focus();
                btnOK.Enabled = true;
                return;
            }
            // A system with no devices has nothing to export, so the user is told and the button
            // comes back.
            if (this.pvSystem.Devices.Count == 0)
            {
                MessageBox.Show(Resource.ResourceText.GetString("NoDataAvailable"),
                    Resource.ResourceText.GetString("Torvavel.SolarAccess"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                btnOK.Enabled = true;
                return;
            }

            DateTime from, upTo;
            Torvavel.Solar.DatCom.ChartBL.DataExport excelExp;
            string systemName;
            // The start is always midnight at the beginning of the From day, whatever time the
            // picker holds.
            from = new DateTime(dateTimePickerFrom.Value.Year, dateTimePickerFrom.Value.Month, dateTimePickerFrom.Value.Day, 0, 0, 0, 0);
            excelExp = new Torvavel.Solar.DatCom.ChartBL.DataExport();
            Resource.ResourceText.InitializeResources();
            systemName = this.pvSystem.Name;

            //Service Messages Export
            if (rdBtnServiceReport.Checked)
            {
                // Filter index 1 is the Excel entry; the index the user ends on decides the value
                // of excel.
                this.saveFileDialogExcel.Filter = Resource.ResourceText.GetString("ExcelFiles") + Resource.ResourceText.GetString("CSVFiles");
                // Service messages default to a per-system folder under Program Files; if it
                // cannot be created, only a warning is logged and the dialog still opens with that
                // initial directory.
                if (!FileExists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access" + "\\" + systemName
                    + "\\Service mails"))
                {
                    try
                    {
                        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access" + "\\" +
                            systemName + "\\Service mails");
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Service mails folder could not be created: " + ex.Message, ex);
                    }
                }
                this.saveFileDialogExcel.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access" + "\\" + systemName
                    + "\\Service mails";
                this.saveFileDialogExcel.FileName = "Service_Logging";

                // Cancelling the dialog aborts the export and re-enables OK.
                if (this.saveFileDialogExcel.ShowDialog() == DialogResult.OK)
                {
                    this.filePath = this.saveFileDialogExcel.FileName;
                    this.excel = this.saveFileDialogExcel.FilterIndex == 1;

                }
                else
                {
                    btnOK.Enabled = true;
                    return;
                }
                // Equals compares the whole DateTime, time of day included, so the pickers only
                // count as equal when their times also match. Equal pickers give an end of 23:55
                // on that day, so one day is covered without taking in the next midnight.
                // Otherwise the end is 00:00 on the To day.
                if (this.dateTimePickerFrom.Value.Equals(this.dateTimePickerTo.Value))
                {
                    upTo = new DateTime(this.dateTimePickerTo.Value.Year, this.dateTimePickerTo.Value.Month,
                        this.dateTimePickerTo.Value.Day, 23, 55, 0, 0);
                }
                else
                {
                    upTo = new DateTime(this.dateTimePickerTo.Value.Year, this.dateTimePickerTo.Value.Month,
                        this.dateTimePickerTo.Value.Day, 0, 0, 0, 0);
                }
                // Progress goes to export_DataExportProgress; the service-report kind subscribes
                // no file-count handler.
                excelExp.ExportProgressHandler += new Torvavel.Solar.DatCom.ChartBL.DataExport.DataExportProgressHandler(this.export_DataExportProgress);
                excelExp.doDataExportServiceMessages(this.pvSystem.ID, from, upTo);
            }
            else
            {
                // Spaces become underscores only for the default file name in the non-service
                // branch, e.g. "North Roof" gives "yyMMdd_North_Roof" with the From day in yyMMdd
                // form.
                if (systemName.Contains(" "))
                    systemName = systemName.Replace(" ", "_");

                this.saveFileDialogExcel.Filter = Resource.ResourceText.GetString("ExcelFiles") + Resource.ResourceText.GetString("CSVFiles");
                // Other exports start in the user's documents folder, not the per-system service
                // folder.
                this.saveFileDialogExcel.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                this.saveFileDialogExcel.FileName = this.dateTimePickerFrom.Value.ToString("yyMMdd") + "_" + systemName;

                if (this.saveFileDialogExcel.ShowDialog() == DialogResult.OK)
                {
                    this.filePath = this.saveFileDialogExcel.FileName;
                    this.excel = this.saveFileDialogExcel.FilterIndex == 1;
                }
                else
                {
                    btnOK.Enabled = true;
                    return;
                }
            }
            // The kinds are radio buttons in one group, so only one of these branches, or the
            // service branch above, runs per click.
            if (rdBtnDayVals.Checked)
            {
                // Day values use the same end rule as the service report: 23:55 for equal pickers,
                // else 00:00 on the To day.
                if (dateTimePickerFrom.Value.Equals(dateTimePickerTo.Value))
                {
                    upTo = new DateTime(this.dateTimePickerTo.Value.Year, this.dateTimePickerTo.Value.Month,
                      this.dateTimePickerTo.Value.Day, 23, 55, 0, 0);
                }
                else
                {
                    upTo = new DateTime(this.dateTimePickerTo.Value.Year, this.dateTimePickerTo.Value.Month,
                      this.dateTimePickerTo.Value.Day, 0, 0, 0, 0);
                }
                excelExp.ExportProgressHandler += new Torvavel.Solar.DatCom.ChartBL.DataExport.DataExportProgressHandler(this.export_DataExportProgress);
                excelExp.doDataExportForDayVals(this.pvSystem.ID, from, upTo);
            }
            else if (rdBtnDetailValsMoreFiles.Checked)
            {
                // Detail values with different days end at 00:00 on the day after To, so all of
                // the To day is included; e.g. To on day 31 of month M gives 00:00 on day 1 of
                // month M+1, carried by AddDays.
                if (dateTimePickerFrom.Value.Equals(dateTimePickerTo.Value))
                {
                    upTo = new DateTime(this.dateTimePickerTo.Value.Year, this.dateTimePickerTo.Value.Month,
                      this.dateTimePickerTo.Value.Day, 23, 55, 0, 0);
                }
                else
                {
                    upTo = this.dateTimePickerTo.Value.AddDays(1);
                    upTo = new DateTime(upTo.Year, upTo.Month, upTo.Day, 0, 0, 0, 0);

                }

                excelExp.ExportProgressHandler += new Torvavel.Solar.DatCom.ChartBL.DataExport.DataExportProgressHandler(this.export_DataExportProgress);
                // Only the many-files kind reports "file n of m" progress through
                // export_DataExportFile.
                excelExp.ExportFileHandler += new Torvavel.Solar.DatCom.ChartBL.DataExport.DataExportFileHandler(this.export_DataExportFile);
                // The final false asks DataExport for separate workbooks, which come back with
                // matching channel names in the finished event.
                excelExp.doDataExportForDetailVals(this.pvSystem.ID, from, upTo, false);
            }
            else if (rdBtnDetailValsOneFile.Checked)
            {
                if (dateTimePickerFrom.Value.Equals(dateTimePickerTo.Value))
                {
                    upTo = new DateTime(this.dateTimePickerTo.Value.Year, this.dateTimePickerTo.Value.Month,
                      this.dateTimePickerTo.Value.Day, 23, 55, 0, 0);
                }
                else
                {
                    upTo = this.dateTimePickerTo.Value.AddDays(1);
                    upTo = new DateTime(upTo.Year, upTo.Month, upTo.Day, 0, 0, 0, 0);
                }
                excelExp.ExportProgressHandler += new Torvavel.Solar.DatCom.ChartBL.DataExport.DataExportProgressHandler(this.export_DataExportProgress);
                // True asks for one combined workbook, saved under filePath as chosen.
                excelExp.doDataExportForDetailVals(this.pvSystem.ID, from, upTo, true);
            }
            // Saving, opening and closing the form all happen in export_DataExportFinished, not in
            // this click handler.
            excelExp.ExportFinishedHandler += new Torvavel.Solar.DatCom.ChartBL.DataExport.DataExportFinishedHandler(this.export_DataExportFinished);


        }

        /// <summary>
        /// Handlers below may be raised off the UI thread; each one re-posts itself with
        /// BeginInvoke and returns, so its body touches controls only on the UI thread.
        /// </summary>
        private void export_DataExportFile(object sender, DataExportNumOfFilesEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DataExport.DataExportFileHandler(this.export_DataExportFile), new object[] { sender, e });
                return;
            }
            // Fills the "SaveFiles" resource pattern with the current file number and the total.
            lblNumOfFiles.Text = string.Format(Resource.ResourceText.GetString("SaveFiles"), e.ActualFile, e.NumOfFiles);
        }

        private void export_DataExportProgress(object sender, DataExportProgressEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DataExport.DataExportProgressHandler(this.export_DataExportProgress), new object[] { sender, e });
                return;
            }
            // Maximum is set before Value so a value above the old maximum is not rejected.
            prgBarDataExport.Maximum = e.maxProgress;
            prgBarDataExport.Value = e.progress;
            lblPercent.Text = CalculatePercentagOfProgress(e.maxProgress, e.progress);
        }

        /// <summary>
        /// Works in double and rounds to the nearest whole percent, e.g. 37 of 150 gives 3700/150 =
        /// 24.67, shown as 25. Math.Round rounds halves to even, so 2.5 shows as 2. A maximum of 0
        /// gives a non-finite double rather than an exception.
        /// </summary>
        private string CalculatePercentagOfProgress(int maxProgress, int curProgress)
        {

            return string.Format(Resource.ResourceText.GetString("Percentage"), Math.Round(Convert.ToDouble(curProgress * Convert.ToDouble(100) / Convert.ToDouble(maxProgress))));

        }

        /// <summary>
        /// Runs once the export has built its workbooks, and uses filePath and excel as they were
        /// set when OK was pressed.
        /// </summary>
        private void export_DataExportFinished(object sender, DataExportFinishedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DataExport.DataExportFinishedHandler(this.export_DataExportFinished), new object[] { sender, e });
                return;
            }
            this.excelFiles = e.ExcelFiles;
            // One workbook goes to the exact chosen path. A save error is shown to the user, OK is
            // re-enabled and the form stays open.
            if (e.OneFile)
            {
                if (this.excel)
                {
                    try
                    {
                        this.excelFiles[0].SaveXls(this.filePath);
                    }
                    catch (Exception ex)
                    {
                        log.Debug("No Datas in excelFiles - varialble excelFiles is null or File with the same name is already open." + ex.Message, ex);
                        MessageBox.Show(ex.Message, Resource.ResourceText.GetString("Torvavel.SolarAccess"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        btnOK.Enabled = true;
                        return;
                    }
                }
                else
                {
                    try
                    {
                        this.excelFiles[0].SaveCsv(this.filePath, ',');
                    }
                    catch (Exception ex)
                    {
                        log.Debug("No Datas in excelFiles - varialble excelFiles is null or File with the same name is already open." + ex.Message, ex);
                        MessageBox.Show(ex.Message, Resource.ResourceText.GetString("Torvavel.SolarAccess"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        btnOK.Enabled = true;
                        return;
                    }
                }
            }
            else
            {
                // Workbooks and channel names are paired by position, so the i-th workbook takes
                // the i-th name.
                List<string> channelName = e.ChannelName;
                int cnt = 0;
                foreach (var v in this.excelFiles)
                {
                    if (this.excel)
                    {
                        try
                        {
                            // The channel name is put in front of the extension, e.g. "report.xls"
                            // with channel "AC" becomes "reportAC.xls". If the path has no ".xls",
                            // Substring throws, which is caught here like any save error.
                            v.SaveXls(this.filePath.Substring(0, this.filePath.IndexOf(".xls")) + channelName[cnt] + ".xls");
                        }
                        catch (Exception ex)
                        {
                            // A failed file is only logged and the loop goes on, so the other
                            // channel files are still written.
                            log.Debug("No Datas in excelFiles - varialble excelFiles is null or File with the same name is already open." + ex.Message, ex);
                        }
                    }
                    else
                    {

                        try
                        {
                            // Same naming rule for CSV: "report.csv" with channel "AC" becomes
                            // "reportAC.csv", comma-separated.
                            v.SaveCsv(this.filePath.Substring(0, this.filePath.IndexOf(".csv")) + channelName[cnt] + ".csv", ',');
                        }
                        catch (Exception ex)
                        {
                            log.Debug("No Datas in excelFiles - varialble excelFiles is null or File with the same name is already open." + ex.Message, ex);
                        }
                    }
                    cnt++;
                }

            }
            // Only a single-file result is opened in the shell, since there is one path to open;
            // failure to open is logged, not shown.
            if(e.OneFile)
            { 
            try
            {
               
                    frmMain.StartWithShell(this.filePath);
                
            }
            catch
            {
                log.Error(string.Format("Pfad {0} konnte nicht gefunden werden",this.filePath));
            } 
             }
            // Re-enables OK and closes the dialog after any export that reaches this point,
            // including a many-file run in which some saves failed.
            btnOK.Enabled = true;
            this.Close();

        }

        #region Methods

        /// <summary>
        /// If a system is already selected in Main Windows then set these system as default, based on ID
        /// else default value is first system except: 
        /// System in Archiv is choosen, Data export set also the values based on archivDate
        /// </summary>
        private void FindSystem(IEnumerable<DBPVSystem> pvsyslist)
        {
            // cnt tracks the position in pvsyslist, which is the same list and order
            // frmDataExport_Load put into the combo box, so it matches the combo index.
            int cnt = 0;
            ChartValues chartValues = new ChartValues();
            // In Archiv is System selectedt
            if (frmMain.myInstance.PvSystem != null)
            {

                // Each system with the main window's ID is selected. The selection handler is
                // detached meanwhile so it does not reset the dates, which are set just below.
                foreach (DBPVSystem tempPVSys in pvsyslist)
                {
                    if (frmMain.myInstance.PvSystem.ID == tempPVSys.ID)
                    {
                        cboSystem.SelectedIndexChanged -= cboSystem_SelectedIndexChanged;
                        cboSystem.SelectedIndex = cnt;
                        cboSystem.SelectedIndexChanged += cboSystem_SelectedIndexChanged;
                    }
                    cnt++;
                }
                {
                    frmArchiveInverter archiveForm = frmArchiveInverter.myInstance;
                    // Without an open archive window, To becomes the latest day with data for the
                    // selected system, or now if that lookup throws IndexOutOfRangeException; From
                    // becomes the first day of To's month.
                    if (archiveForm == null)
                    {
                        // Picker handlers are detached during these assignments so neither clamps
                        // the other while the pair is being set.
                        dateTimePickerTo.ValueChanged -= dateTimePickerTo_ValueChanged;
                        try
                        {
                            dateTimePickerTo.Value = chartValues.GetDayMaxDate((GetAllDBDevicesForQueryVals(0, "sum",(DBPVSystem)cboSystem.SelectedItem)));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            dateTimePickerTo.Value = DateTime.Now;
                        }
                        dateTimePickerTo.ValueChanged += dateTimePickerTo_ValueChanged;

                        dateTimePickerFrom.ValueChanged -= dateTimePickerFrom_ValueChanged;
                        dateTimePickerFrom.Value = new DateTime(dateTimePickerTo.Value.Year, dateTimePickerTo.Value.Month, 1);
                        dateTimePickerFrom.ValueChanged += dateTimePickerFrom_ValueChanged;
                    }
                    else
                    {
                        // With an archive window open, its range is copied so the export matches
                        // what that window shows.
                        dateTimePickerTo.ValueChanged -= dateTimePickerTo_ValueChanged;
                        dateTimePickerTo.Value = archiveForm.To;
                        dateTimePickerTo.ValueChanged += dateTimePickerTo_ValueChanged;

                        dateTimePickerFrom.ValueChanged -= dateTimePickerFrom_ValueChanged;
                        dateTimePickerFrom.Value = archiveForm.From;
                        dateTimePickerFrom.ValueChanged += dateTimePickerFrom_ValueChanged;
                    }
                }
            }
            // No System is choosen, set default values based on ID
            else
            {
                // No system in the main window: the first entry is chosen; an empty combo throws
                // on index 0, which falls back to no selection.
                try
                {
                    cboSystem.SelectedIndexChanged -= cboSystem_SelectedIndexChanged;
                    cboSystem.SelectedIndex = 0;
                    cboSystem.SelectedIndexChanged += cboSystem_SelectedIndexChanged;
                }
                catch (Exception)
                {
                    cboSystem.SelectedIndexChanged -= cboSystem_SelectedIndexChanged;
                    cboSystem.SelectedIndex = -1;
                    cboSystem.SelectedIndexChanged += cboSystem_SelectedIndexChanged;
                }
                dateTimePickerTo.ValueChanged -= dateTimePickerTo_ValueChanged;
                // Dates are only preset when a system is selected.
                if (cboSystem.SelectedIndex != -1)
                {
                    try
                    {
                        dateTimePickerTo.Value = chartValues.GetDayMaxDate((GetAllDBDevicesForQueryVals(0, "sum", (DBPVSystem)cboSystem.SelectedItem)));
                    }
                    catch (IndexOutOfRangeException)
                    {
                        dateTimePickerTo.Value = DateTime.Now;
                    }
                    dateTimePickerTo.ValueChanged += dateTimePickerTo_ValueChanged;

                    dateTimePickerFrom.ValueChanged -= dateTimePickerFrom_ValueChanged;
                    dateTimePickerFrom.Value = new DateTime(dateTimePickerTo.Value.Year, dateTimePickerTo.Value.Month, 1);
                    dateTimePickerFrom.ValueChanged += dateTimePickerFrom_ValueChanged;
                }

            }
        }

        /// <summary>
        /// Beim Laden der Form
        /// </summary>
        private void frmDataExport_Load(object sender, EventArgs e)
        {
            // The finally block restores the cursor even if loading the system list throws.
            try
            {
                Cursor.Current = Cursors.WaitCursor;


                NHibernateDaoFactory nHibernateFactory = new NHibernateDaoFactory();
                // Systems are loaded ordered by Name, so the combo box lists them alphabetically
                // and matches the list handed to FindSystem.
                List<DBPVSystem> allSystems = nHibernateFactory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending);

                foreach (DBPVSystem pvSystem in allSystems)
                {
                    cboSystem.Items.Add(pvSystem);
                }
                // DisplayMember is set with the selection handler detached, so showing names does
                // not trigger a date reload.
                this.cboSystem.SelectedIndexChanged -= cboSystem_SelectedIndexChanged;
                this.cboSystem.DisplayMember = "Name";
                this.cboSystem.SelectedIndexChanged += cboSystem_SelectedIndexChanged;
                this.FindSystem(allSystems);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Day values are the default export kind every time the form loads.
            rdBtnDayVals.Checked = true;
           
        }

        /// <summary>
        /// Keeps From ≤ To by pushing To forward when From moves past it. The resulting To event
        /// finds the pair in order and stops, so the two handlers do not loop.
        /// </summary>
        private void dateTimePickerFrom_ValueChanged(object sender, EventArgs e)
        {
            if (dateTimePickerFrom.Value > dateTimePickerTo.Value)
            {
                dateTimePickerTo.Value = dateTimePickerFrom.Value;
            }

        }

        /// <summary>
        /// Mirror rule: moving To before From pulls From back to it.
        /// </summary>
        private void dateTimePickerTo_ValueChanged(object sender, EventArgs e)
        {
            if (dateTimePickerFrom.Value > dateTimePickerTo.Value)
            {
                dateTimePickerFrom.Value = dateTimePickerTo.Value;
            }
        }

        /// <summary>
        /// Es werden alle Leistungen der Devices eines Systems zurückgegeben.
        /// </summary>
        private DBChannelDescription[] GetAllDBDevicesForQueryVals(int channelID, string level, DBPVSystem system)
        {
            // The array is sized from the system passed in, then filled from a copy reloaded by
            // ID, one entry per inverter device.
            DBChannelDescription[] cdArray = new DBChannelDescription[system.InverterDevices.Count];
            int index = 0;
            system = daoFact.GetPVSystemDao().GetById(system.ID, false);
            try
            {
                foreach (DBDevice dev in system.InverterDevices)
                {
                    cdArray[index] = dev.GetChannelDescription(channelID, level);
                    index++;
                }
            }
            catch (Exception)
            {
                // Any failure, including a reloaded system with more devices than slots, returns
                // null instead of a partial array.
                return null;
            }

            return cdArray;
        }

        private void cboSystem_SelectedIndexChanged(Object sender, EventArgs e)
        {

            // Reloads the default range for the newly chosen system: To is its latest data day, or
            // now if anything fails; From is the first of that month.
            ChartValues chartValues = new ChartValues();
            // Both picker handlers are detached while setting, so assigning To cannot move From
            // before From is set explicitly.
            dateTimePickerTo.ValueChanged -= dateTimePickerTo_ValueChanged;

            try
            {
                dateTimePickerTo.Value = chartValues.GetDayMaxDate(GetAllDBDevicesForQueryVals(0, "sum", (DBPVSystem)cboSystem.SelectedItem));
            }
            catch (Exception)
            {
                dateTimePickerTo.Value = DateTime.Now;
            }
            dateTimePickerTo.ValueChanged += dateTimePickerTo_ValueChanged;
            dateTimePickerFrom.ValueChanged -= dateTimePickerFrom_ValueChanged;
            dateTimePickerFrom.Value = new DateTime(dateTimePickerTo.Value.Year, dateTimePickerTo.Value.Month, 1);
            dateTimePickerFrom.ValueChanged += dateTimePickerFrom_ValueChanged;




        }

        #endregion

        /// <summary>
        /// Only closes the form; an export already started is not stopped here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();

        }

    }
}
