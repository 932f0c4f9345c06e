/*
 * Lets the user pick PV systems read from the database, optionally a date range, and a zip file
 * path, then runs an ExportSystem and shows its progress. Load fills the grid with one row per
 * system and stores the DBPVSystem in the row's Tag. The Export button collects the ticked rows
 * that are not read-only, builds the ExportSystem and subscribes to its three events before
 * starting it. The event handlers move to the UI thread and update the progress bar, labels and
 * Status column by system name. Closing the form unsubscribes, cancels a still-running export and
 * restarts the main form's auto-download timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.ImportExport.Classes;
using Torvavel.Solar.DatCom.Resource;
using System.Reflection;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Summary description for frmExportSolarAccess.
    /// </summary>
    public class frmExportSolarAccess : System.Windows.Forms.Form
    {
        #region Logger
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region private Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.DateTimePicker dateTimePickerEnd;
        private System.Windows.Forms.DateTimePicker dateTimePickerBegin;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.DataGridView dataGridViewAllSystems;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblTill;
        private System.Windows.Forms.ProgressBar prgressBarExportSolarAccess;
        private System.Windows.Forms.Label lblExpSystem;
        private System.Windows.Forms.SaveFileDialog saveFileDialogZipFile;
        private System.Windows.Forms.RadioButton rdBrnAll;
        private System.Windows.Forms.RadioButton rdBtnPaticularPeriod;
        private System.Windows.Forms.Label lblPercantage;
        private System.Windows.Forms.DataGridViewCheckBoxColumn import;
        private System.Windows.Forms.DataGridViewTextBoxColumn SystemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        /// <summary>
        /// Used only in Load to read the list of systems.
        /// </summary>
        private readonly NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
        /// <summary>
        /// The export in progress; null until Export is clicked and set back to null in OnClosing,
        /// and both btnCancel_Click and OnClosing check it first.
        /// </summary>
        private ExportSystem exp;
        /// <summary>
        /// Set only when the user confirms the abort; it suppresses the failure message and keeps
        /// OnClosing from cancelling a second time.
        /// </summary>
        private bool UserClickedCancel;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportSolarAccess));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnExport = new System.Windows.Forms.Button();
            this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerBegin = new System.Windows.Forms.DateTimePicker();
            this.lblFrom = new System.Windows.Forms.Label();
            this.dataGridViewAllSystems = new System.Windows.Forms.DataGridView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblTill = new System.Windows.Forms.Label();
            this.prgressBarExportSolarAccess = new System.Windows.Forms.ProgressBar();
            this.lblExpSystem = new System.Windows.Forms.Label();
            this.saveFileDialogZipFile = new System.Windows.Forms.SaveFileDialog();
            this.rdBrnAll = new System.Windows.Forms.RadioButton();
            this.rdBtnPaticularPeriod = new System.Windows.Forms.RadioButton();
            this.lblPercantage = new System.Windows.Forms.Label();
            this.import = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.SystemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAllSystems)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.button1_Click);
            // 
            // dateTimePickerEnd
            // 
            this.dateTimePickerEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimePickerEnd, "dateTimePickerEnd");
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            this.dateTimePickerEnd.ValueChanged += new System.EventHandler(this.dateTimePickerEnd_ValueChanged);
            // 
            // dateTimePickerBegin
            // 
            this.dateTimePickerBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimePickerBegin, "dateTimePickerBegin");
            this.dateTimePickerBegin.Name = "dateTimePickerBegin";
            this.dateTimePickerBegin.ValueChanged += new System.EventHandler(this.dateTimePickerBegin_ValueChanged);
            // 
            // lblFrom
            // 
            resources.ApplyResources(this.lblFrom, "lblFrom");
            this.lblFrom.Name = "lblFrom";
            // 
            // dataGridViewAllSystems
            // 
            this.dataGridViewAllSystems.AllowUserToAddRows = false;
            this.dataGridViewAllSystems.AllowUserToDeleteRows = false;
            this.dataGridViewAllSystems.AllowUserToResizeColumns = false;
            this.dataGridViewAllSystems.AllowUserToResizeRows = false;
            this.dataGridViewAllSystems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewAllSystems.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewAllSystems.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(208)))), ((int)(((byte)(224)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewAllSystems.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewAllSystems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewAllSystems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.import,
            this.SystemName,
            this.Status});
            resources.ApplyResources(this.dataGridViewAllSystems, "dataGridViewAllSystems");
            this.dataGridViewAllSystems.MultiSelect = false;
            this.dataGridViewAllSystems.Name = "dataGridViewAllSystems";
            this.dataGridViewAllSystems.RowHeadersVisible = false;
            this.dataGridViewAllSystems.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(240)))));
            this.dataGridViewAllSystems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewAllSystems.ShowEditingIcon = false;
            this.dataGridViewAllSystems.StandardTab = true;
            this.dataGridViewAllSystems.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewAllSystems_CurrentCellDirtyStateChanged);
            this.dataGridViewAllSystems.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewAllSystems_DataError);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblTill
            // 
            resources.ApplyResources(this.lblTill, "lblTill");
            this.lblTill.Name = "lblTill";
            // 
            // prgressBarExportSolarAccess
            // 
            resources.ApplyResources(this.prgressBarExportSolarAccess, "prgressBarExportSolarAccess");
            this.prgressBarExportSolarAccess.Name = "prgressBarExportSolarAccess";
            // 
            // lblExpSystem
            // 
            resources.ApplyResources(this.lblExpSystem, "lblExpSystem");
            this.lblExpSystem.Name = "lblExpSystem";
            // 
            // rdBrnAll
            // 
            resources.ApplyResources(this.rdBrnAll, "rdBrnAll");
            this.rdBrnAll.Name = "rdBrnAll";
            this.rdBrnAll.UseVisualStyleBackColor = true;
            this.rdBrnAll.CheckedChanged += new System.EventHandler(this.rdBrnAll_CheckedChanged);
            // 
            // rdBtnPaticularPeriod
            // 
            resources.ApplyResources(this.rdBtnPaticularPeriod, "rdBtnPaticularPeriod");
            this.rdBtnPaticularPeriod.Checked = true;
            this.rdBtnPaticularPeriod.Name = "rdBtnPaticularPeriod";
            this.rdBtnPaticularPeriod.TabStop = true;
            this.rdBtnPaticularPeriod.UseVisualStyleBackColor = true;
            this.rdBtnPaticularPeriod.CheckedChanged += new System.EventHandler(this.rdBtnPaticularPeriod_CheckedChanged);
            // 
            // lblPercantage
            // 
            resources.ApplyResources(this.lblPercantage, "lblPercantage");
            this.lblPercantage.Name = "lblPercantage";
            // 
            // import
            // 
            this.import.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.import, "import");
            this.import.Name = "import";
            // 
            // SystemName
            // 
            this.SystemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.SystemName, "SystemName");
            this.SystemName.Name = "SystemName";
            this.SystemName.ReadOnly = true;
            this.SystemName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Status
            // 
            this.Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Status, "Status");
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            // 
            // frmExportSolarAccess
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPercantage);
            this.Controls.Add(this.rdBtnPaticularPeriod);
            this.Controls.Add(this.rdBrnAll);
            this.Controls.Add(this.lblExpSystem);
            this.Controls.Add(this.prgressBarExportSolarAccess);
            this.Controls.Add(this.lblTill);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dataGridViewAllSystems);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.dateTimePickerBegin);
            this.Controls.Add(this.dateTimePickerEnd);
            this.Controls.Add(this.btnExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExportSolarAccess";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmExportSolarAccess_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAllSystems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Constructor and Loading
        public frmExportSolarAccess()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the Default Date (since firstDay current Month till Today)
        /// </summary>
        private void SetDefautlDates()
        {
            // If today is 15 March at 14:30, begin becomes 1 March 00:00 and end 15 March 14:30.
            this.dateTimePickerBegin.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            this.dateTimePickerEnd.Value = DateTime.Now;
        }

        private void frmExportSolarAccess_Load(object sender, System.EventArgs e)
        {
            // Every user-visible string below comes from ResourceText, so it is initialized first.
            ResourceText.InitializeResources();

            //Initialize DataGridView
            DataGridViewCellStyle bgColor = new DataGridViewCellStyle();
            bgColor.BackColor = Color.White;

            // Rows are appended in order to an empty grid, so i is both the counter and the index
            // of the row just added.
            int i = 0;

            //Disables the event 
            dataGridViewAllSystems.CellValueChanged -= dataGridViewAllSystems_CellValueChanged;
            //Get all Systems from the database and sets them into the Datagrid view
            List<DBPVSystem> sysList = daoFactory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending);
            foreach (DBPVSystem sys in sysList)
            {
                // The one value lands in the first column, import, and is replaced by false two
                // lines later.
                dataGridViewAllSystems.Rows.Add(new object[] {i.ToString()});
                dataGridViewAllSystems.Rows[i].Tag = sys;
                dataGridViewAllSystems.Rows[i].Cells["import"].Value = false;
                dataGridViewAllSystems.Rows[i].Cells["import"].Tag = false;
                dataGridViewAllSystems.Rows[i].Cells["SystemName"].Value = sys.Name;
                //change the style of every other row
                if ((i % 2 == 0))
                {
                    dataGridViewAllSystems.Rows[i].DefaultCellStyle = bgColor;
                }
                i++;
            }

            //bracke the Events for the ValueChanged of the datetime pickers (to avoid wrong datetimes)
            dateTimePickerBegin.ValueChanged -= dateTimePickerBegin_ValueChanged;
            // Setting the defaults would otherwise fire the handlers, and one could shift the
            // other picker, for example when the new begin is later than the end picker's current
            // value.
            dateTimePickerEnd.ValueChanged -= dateTimePickerEnd_ValueChanged;
            SetDefautlDates();
            dateTimePickerBegin.ValueChanged += dateTimePickerBegin_ValueChanged;
            dateTimePickerEnd.ValueChanged += dateTimePickerEnd_ValueChanged;
            //add the eventHender for checking if there is a system chosen
            dataGridViewAllSystems.CellValueChanged += dataGridViewAllSystems_CellValueChanged;
        }

        #endregion

        //Events from the export
        //this event gets happens if there was one step done in export solaraccess
        private void exportSolarAccess_Progress(object sender, ExportSolarAccessProgressEventArgs e)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread without blocking the export thread;
                // there InvokeRequired is false and the handler runs through.
                this.BeginInvoke(new ExportSystem.ExportProgressHandler(exportSolarAccess_Progress), new object[] {sender, e});
                return;
            }
            // Maximum is set before Value because ProgressBar rejects a Value above the current
            // Maximum.
            prgressBarExportSolarAccess.Maximum = e.maxProgress;
            prgressBarExportSolarAccess.Value = e.progress;
            lblPercantage.Text = CalculatePercentagOfProgress(e.maxProgress, e.progress);
            //if exportSolarAccess is not in the preparotyStage -> normal export is started
            if (!e.preparatoryStage)
            {
                lblExpSystem.Text = String.Format(ResourceText.GetString("SystemWillBeExported"), e.sysName);
                //Change Status to working for the processing system in the datagridview
                foreach (DataGridViewRow row in dataGridViewAllSystems.Rows)
                {
                    DBPVSystem system = (DBPVSystem) row.Tag;
                    // Rows are matched by name, so every row with that name is marked; each row's
                    // Tag must be a DBPVSystem or the cast throws.
                    if ((system.Name.Equals(e.sysName)))
                    {
                        row.Cells["Status"].Value = ResourceText.GetString("working");
                    }
                }
            }
            //the Zip export ist starting
            else
            {
                lblExpSystem.Text = String.Format(ResourceText.GetString("ExportPrepares"), e.sysName);
            }
        }
        //calculates the percentage of the progress for the label
        private string CalculatePercentagOfProgress(int maxProgress, int curProgress)
        {
            // The multiplication is done in double, so there is no int overflow. For example, 37
            // of 120 gives 30.83, which rounds to 31. Math.Round uses banker's rounding, so 2.5
            // gives 2. A maxProgress of 0 yields NaN or Infinity rather than an exception.
            return string.Format(ResourceText.GetString("Percentage"), Math.Round(Convert.ToDouble(curProgress * Convert.ToDouble(100) / Convert.ToDouble(maxProgress))));
        }

        //this event happens when the export is finished for one system
        //shows the process is finished in the datagridview
        private void exportSolarAccess_OneSystemFinished(object sender, ExportSolarAccessOneSystemFinishedEventArgs e)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                // Same marshalling to the UI thread as in the progress handler.
                this.BeginInvoke(new ExportSystem.ExportOfOneSystemFinishedHandler(exportSolarAccess_OneSystemFinished), new object[] {sender, e});
                return;
            }
            DataGridViewCellStyle bgColor = new DataGridViewCellStyle();
            bgColor.BackColor = Color.LightGray;
            //Change Status to finished in the datagridview
            foreach (DataGridViewRow row in dataGridViewAllSystems.Rows)
            {
                DBPVSystem system = (DBPVSystem) row.Tag;
                if ((system.Name.Equals(e.sysName)))
                {
                    row.Cells["Status"].Value = ResourceText.GetString("ExportFinished");
                    // button1_Click skips read-only rows, so a finished system cannot be exported
                    // again while this form is open; gray marks it as done.
                    row.ReadOnly = true;
                    row.DefaultCellStyle = bgColor;
                }
            }
            //go to next system to export
            this.prgressBarExportSolarAccess.Value = 0;
        }

        //Button click from the export starts
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Prevents a second start; it is re-enabled on each early return below and in
            // exportSolarAccess_Ended.
            this.btnExport.Enabled = false;

            List<DBPVSystem> exportSystems = new List<DBPVSystem>();
            exportSystems.Clear();
            //collect the systems for the export (what are chosen in the datagridview)
            foreach (DataGridViewRow row in dataGridViewAllSystems.Rows)
            {
                // The cast is valid because Load set each import cell to false and the check box
                // commits a bool.
                if (((bool) row.Cells["import"].Value) && (!row.ReadOnly))
                {
                    try
                    {
                        // If the Tag cast fails, the message is logged and the row is skipped.
                        exportSystems.Add((DBPVSystem) row.Tag);
                    }
                    catch (Exception es)
                    {
                        log.Info(es.Message);
                    }
                }
            }
            if (exportSystems.Count == 0)
            {
                MessageBox.Show(ResourceText.GetString("SelectASystemToExport"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.btnExport.Enabled = true;
                return;
            }

            //Open a save dialog to let the user choose the path for the zip file (SolaraAccess)
            saveFileDialogZipFile.Filter = ResourceText.GetString("ZipFile");
            saveFileDialogZipFile.InitialDirectory =
              Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
              @"\Torvavel Austria\Solar.access";

            saveFileDialogZipFile.FileName = "export.zip";
            string filename;
            // If the save dialog is cancelled, nothing is started and the button is re-enabled.
            if (saveFileDialogZipFile.ShowDialog() == DialogResult.OK)
            {
                filename = saveFileDialogZipFile.FileName;
            }
            else
            {
                this.btnExport.Enabled = true;
                return;
            }

            if (rdBtnPaticularPeriod.Checked)
            {
                // Both bounds are cut to midnight, so an end value of 15 March 14:30 becomes 15
                // March 00:00.
                exp = new ExportSystem(new DateTime(dateTimePickerBegin.Value.Year, dateTimePickerBegin.Value.Month, dateTimePickerBegin.Value.Day, 0, 0, 0),
                    new DateTime(dateTimePickerEnd.Value.Year, dateTimePickerEnd.Value.Month, dateTimePickerEnd.Value.Day, 0, 0, 0), exportSystems, filename);
            }
            else
            {
                // For the "all" option, both bounds are DateTime's default value (year 1,
                // midnight).
                exp = new ExportSystem(new DateTime(), new DateTime(), exportSystems, filename);
            }

            // All handlers are attached before the start, so no event raised by
            // startSolarAccessExport is missed.
            exp.ExportProgressEvent += new ExportSystem.ExportProgressHandler(exportSolarAccess_Progress);
            exp.ExportOneSystemFinishedEvent += new ExportSystem.ExportOfOneSystemFinishedHandler(exportSolarAccess_OneSystemFinished);
            exp.ExportEndedEvent += new ExportSystem.ExportEndedHandler(exportSolarAccess_Ended);
            exp.startSolarAccessExport();
        }

        //is called if the SolarAccess export is ended
        private void exportSolarAccess_Ended(object sender, ExportSolarAccessEndedEventArgs e)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                // Same marshalling to the UI thread as in the other handlers.
                this.BeginInvoke(new ExportSystem.ExportEndedHandler(exportSolarAccess_Ended), new object[] {sender, e});
                return;
            }

            //reset all controls
            this.prgressBarExportSolarAccess.Value = 0;
            this.lblExpSystem.Text = "";
            this.lblPercantage.Text = "";
            this.btnExport.Enabled = true;

            if (!e.success)
            {
                // Clearing each tick raises CellValueChanged, which also empties the Status cell.
                foreach (DataGridViewRow row in dataGridViewAllSystems.Rows)
                {
                    row.Cells["import"].Value = false;
                }
                // The error message appears only for failures the user did not cause; the form
                // closes in both cases.
                if (UserClickedCancel == false)
                {
                    MessageBox.Show(ResourceText.GetString("ExportFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                }
                else 
                {
                    this.Close();
                }
                   
                return;
            }
            // On success the user is told before the form closes.
            MessageBox.Show(ResourceText.GetString("ExportSuccessfull"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }

        //happens if from solar.Ccess the window will be closed
        protected override void OnClosing(CancelEventArgs e)
        {
            // Runs on every close, whatever the export's state, through the static frmMain
            // instance.
            frmMain.myInstance.EnableAndStartTimerAutoDownload();

            if (exp != null)
            {
                // Removing a freshly created delegate works because delegate equality compares the
                // target and the method.
                exp.ExportProgressEvent -= new ExportSystem.ExportProgressHandler(exportSolarAccess_Progress);
                exp.ExportOneSystemFinishedEvent -= new ExportSystem.ExportOfOneSystemFinishedHandler(exportSolarAccess_OneSystemFinished);
                exp.ExportEndedEvent -= new ExportSystem.ExportEndedHandler(exportSolarAccess_Ended);
                // A cancel already sent from btnCancel_Click is not sent twice.
                if (!UserClickedCancel && exp.ExportIsRunning())
                {
                    exp.cancelExport();
                }
                exp = null;
            }

            base.OnClosing(e);
        }

        //cancel the solaraccess export
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // With no export object, the dialog simply closes.
            if (exp != null)
            {
                if (exp.ExportIsRunning())
                {
                    // Only Yes aborts and closes; No and Cancel leave the form open and the export
                    // running.
                    DialogResult result = MessageBox.Show(string.Format(ResourceText.GetString("messageExportAbort")), string.Format(ResourceText.GetString("messageExportStop")), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        btnCancel.Enabled = false;
                        UserClickedCancel = true;
                        exp.cancelExport();
                        Close();
                    }
                    return;
                }
                else
                {
                    // The export has finished or failed, so there is nothing to cancel.
                    Close();
                    return;
                }
            }

            Close();
        }

        //changes the status in the grid view if a system is chosen for export or not
        private void dataGridViewAllSystems_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Column 0 is the import check box column, the first one added in InitializeComponent.
            if (e.ColumnIndex == 0)
            {
                if ((bool)dataGridViewAllSystems.Rows[e.RowIndex].Cells["import"].Value)
                {
                    dataGridViewAllSystems.Rows[e.RowIndex].Cells["Status"].Value = ResourceText.GetString("ExportChosen");
                    return;
                }
                else
                {
                    dataGridViewAllSystems.Rows[e.RowIndex].Cells["Status"].Value = "";
                }
            }

        }

        /// <summary>
        /// A check box cell normally commits only when the cell loses focus; committing while it is
        /// dirty makes CellValueChanged fire on the click itself.
        /// </summary>
        private void dataGridViewAllSystems_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridViewAllSystems.IsCurrentCellDirty)
            {
                dataGridViewAllSystems.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Disallow to set the begin date later than end datetime
        /// </summary>
        private void dateTimePickerBegin_ValueChanged(object sender, EventArgs e)
        {
            // The comparison includes the time of day. Assigning the end value fires the end
            // picker's handler, whose condition is then false, so the two handlers do not loop.
            if (dateTimePickerBegin.Value > dateTimePickerEnd.Value)
            {
                dateTimePickerEnd.Value = dateTimePickerBegin.Value;
            }
        }

        /// <summary>
        /// Disattow to set the end date before begin date
        /// </summary>
        private void dateTimePickerEnd_ValueChanged(object sender, EventArgs e)
        {
            // Mirror of the begin check; the assignment makes the begin handler's condition false.
            if (dateTimePickerBegin.Value > dateTimePickerEnd.Value)
            {
                dateTimePickerBegin.Value = dateTimePickerEnd.Value;
            }
        }

        /// <summary>
        /// Event wird ausgelöst wenn der Button für einen bestimmten Zeitraum ausgewählt wird
        /// Richtet die Textboxen für den Zeitraum ein.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void rdBtnPaticularPeriod_CheckedChanged(object sender, EventArgs e)
        {
            // Turns the range labels and pickers back on so a period can be chosen.
            lblFrom.Enabled = true;
            lblTill.Enabled = true;
            dateTimePickerBegin.Enabled = true;
            dateTimePickerEnd.Enabled = true;
        }

        /// <summary>
        /// Event wird ausgelöst wenn der Button für einen bestimmten Zeitraum deaktiviert wird
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void rdBrnAll_CheckedChanged(object sender, EventArgs e)
        {
            //Deactivate Timebox
            lblFrom.Enabled = false;
            // With the "all" option, the range is not used, so the pickers are disabled.
            lblTill.Enabled = false;
            dateTimePickerBegin.Enabled = false;
            dateTimePickerEnd.Enabled = false;
        }

        private void dataGridViewAllSystems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Because this handler exists, DataGridView shows no error dialog of its own; the
            // exception is only logged.
            log.Error(String.Format(@"Error beim dataGridViewAllsystems (class frmExportSolarAccess):{0}", e.Exception));

        }

    }
}
