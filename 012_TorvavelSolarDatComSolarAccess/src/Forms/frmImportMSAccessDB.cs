/*
 * Lets the user pick systems from an Access database, import them, and follow each system's status
 * and progress. On load it builds a ReadAccessDatabase from FileName and DirectoryName, adds one
 * grid row per system name, and subscribes to the import's progress, finished and ended events.
 * Ticking a row's import box can open frmChooseImportAction to pick an existing PV system with a
 * matching datalogger ID, whose ID is stored in the SystemName cell's Tag. The import button turns
 * ticked, editable rows into AppendSystem entries and starts the import. The event handlers
 * marshal to the UI thread with BeginInvoke before they touch controls or the main form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.ImpIgAccess;
using Torvavel.Solar.DatCom.Resource;
using System.Drawing;
using System.ComponentModel;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmImportMSAccessDB : Form
    {
        #region Variables
        /// <summary>
        /// Created in the Load handler and used by every later handler, so nothing here may run
        /// before the form has loaded.
        /// </summary>
        public  ReadAccessDatabase accessDatabase;

        private string _FileName;
        private string _DirectoryName;
        #endregion

        #region properties
        /// <summary>
        /// Read only in the Load handler, so it and DirectoryName must be set before the form is
        /// first shown.
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        public string DirectoryName
        {
            get { return _DirectoryName; }
            set { _DirectoryName = value; }
        }
        #endregion

        #region constructor
        public frmImportMSAccessDB()
        {
            InitializeComponent();
        }
        #endregion

        #region events
        private void frmImportMSAccessDB_Load(object sender, EventArgs e)
        {
            DataGridViewCellStyle cellStyle2 = new DataGridViewCellStyle();
            cellStyle2.BackColor = Color.White;

            // Both paths go straight into the reader, so empty or null values reach it unchanged.
            accessDatabase = new ReadAccessDatabase(FileName, DirectoryName);

            List<String> systems = accessDatabase.GetAllSystemsFromAnlagenDat();

            int rowcount = 0;
            
            //Eventhandler für CheckBox wird erst nach Befüllung der DataGridView hinzugefügt
            dataGridViewAllSystems.CellValueChanged -= dataGridViewAllSystems_CellValueChanged;

            // The grid starts empty and cannot add rows itself, so Rows[rowcount] is always the
            // row just added. The index text passed to Add lands in the first cell, which is
            // overwritten with false right after.
            foreach (string sys in systems) {
                dataGridViewAllSystems.Rows.Add(rowcount.ToString());
                // The row Tag keeps the system name, and the import event handlers match rows by
                // it.
                dataGridViewAllSystems.Rows[rowcount].Tag = sys;
                dataGridViewAllSystems.Rows[rowcount].Cells["import"].Value = false;
                // The SystemName cell Tag is not set here. It stays null until the user picks an
                // existing system to append to.
                dataGridViewAllSystems.Rows[rowcount].Cells["import"].Tag = false;
                dataGridViewAllSystems.Rows[rowcount].Cells["SystemName"].Value = sys;

                // Only even rows get white, so rows 0, 2 and 4 are white and rows 1, 3 and 5 keep
                // the designer's row template colour.
                if (rowcount % 2 == 0)
                {
                    dataGridViewAllSystems.Rows[rowcount].DefaultCellStyle = cellStyle2;
                }
                                
                rowcount++;
            }

            //Eventhandler hinzufügen
            dataGridViewAllSystems.CellValueChanged += dataGridViewAllSystems_CellValueChanged;

            // These events can be raised off the UI thread, so each handler checks InvokeRequired
            // first.
            accessDatabase.ImportProgressEvent += (accessDatabase_ImportProgress);
            accessDatabase.ImportFinishedEvent += (accessDatabase_ImportFinished);
            accessDatabase.ImportEndedEvent += (accessDatabase_ImportEnded);
            
        }

        private void button2_Click(object sender, EventArgs e)
        {
            //Prüfen ob IgAccess-Datenbank nicht mehr geöffnet ist
            Process[] IGAccessProc = Process.GetProcessesByName("IG.Access");
            // Stops the import if any process named "IG.Access" is running.
            if (IGAccessProc.Length > 0) {
                MessageBox.Show(string.Format(ResourceText.GetString("CloseIgAccess")), ResourceText.GetString("CloseIgAccessCaption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            DialogResult dauerhaft = MessageBox.Show(string.Format(ResourceText.GetString("LongTimeRunningImport")), string.Format(ResourceText.GetString("LongTimeRunningImportCaption")), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Only Yes goes on; No and Cancel both leave without starting.
            if (dauerhaft != DialogResult.Yes) return;

            btnCancel.Text = ResourceText.GetString("Stop");
            btnImport.Enabled = false;

            //DataGridView abfragen nach anzukreuzenden Anlagen
            int selected = 0;
            List<AppendSystem> systems = new List<AppendSystem>();
            bool append = false;
            int dbPvSystemID;

            foreach (DataGridViewRow row in this.dataGridViewAllSystems.Rows)
            {
                // Rows that a finished import made read-only are skipped, so a system is not sent
                // twice even if its box is still ticked.
                if ((bool)row.Cells["import"].Value && !row.ReadOnly)
                {
                    selected++;

                    try {
                        // The Tag is either null or an int system ID. A null Tag makes the
                        // unboxing throw, so the catch marks the entry as a new system with ID 0
                        // and no append.
                        dbPvSystemID = (int)row.Cells["SystemName"].Tag;
                        append = true;
                    }
                    catch (System.Exception ) {
                        dbPvSystemID = 0;
                        append = false;
                    }

                    systems.Add(new AppendSystem((row.Cells["SystemName"].Value.ToString()), append, dbPvSystemID));
                }
            }
            if (selected == 0)
            {
                MessageBox.Show(ResourceText.GetString("SelectASystem"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //Import wird gestartet
            accessDatabase.startDataImport(systems);
  
        }

        /// <summary>
        /// Runs when the whole import stops. It always re-enables import and restores the Cancel
        /// caption, and it only unticks rows and reports e.path on failure.
        /// </summary>
        private void accessDatabase_ImportEnded(object sender, ImportEndedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ReadAccessDatabase.ImportEndedHandler(this.accessDatabase_ImportEnded), new object[] { sender, e });
                return;
            }
            else
            {
                btnImport.Enabled = true;
                btnCancel.Text = ResourceText.GetString("Cancel");

                //Abbruch bei fehlgeschlagenem Import
                if (!e.success)
                {
                    // Each untick raises CellValueChanged, which clears that row's status text.
                    foreach (DataGridViewRow row in dataGridViewAllSystems.Rows)
                    {
                        row.Cells["import"].Value = false;
                    }
                    MessageBox.Show(string.Format(ResourceText.GetString("PathNotFound"),e.path), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs once per imported system. It loads that system from the database by e.systemID and
        /// adds it to the main form unless a system with the same name is already listed.
        /// </summary>
        private void accessDatabase_ImportFinished(object sender, ImportFinishedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ReadAccessDatabase.ImportFinishedHandler(this.accessDatabase_ImportFinished), new object[] { sender, e });
                return;
            }
            else
            {
                DataGridViewCellStyle cellStyle2 = new DataGridViewCellStyle();
                cellStyle2.BackColor = Color.LightGray;

                //frmMain
                frmMain frmM = frmMain.myInstance;

                //DAO
                NHibernateDaoFactory factory = new NHibernateDaoFactory();

                //neue Anlage hinzufügen
                DBPVSystem pvSystemNew = factory.GetPVSystemDao().GetById(e.systemID, false);
                if (!frmM.IsSystemAlreadyIn(pvSystemNew.Name))
                {
                    frmM.InsertDBPVSystem(pvSystemNew);
                    frmM.SortSystemAlphabetically();
                }

                foreach (DataGridViewRow row in dataGridViewAllSystems.Rows)
                {
                    // Rows are matched by the system name kept in the row Tag. Status 0 shows
                    // working, 1 shows finished, and any other value leaves the status text as it
                    // was.
                    if (row.Tag.Equals(e.sysName))
                    {
                        if (e.status == 0) {
                            row.Cells["Status"].Value = ResourceText.GetString("working");
                        }
                        else if (e.status == 1) {
                            row.Cells["Status"].Value = ResourceText.GetString("finished");
                        }
                        
                        // The read-only flag is what makes the import button skip this row from
                        // now on; the grey style marks it.
                        row.ReadOnly = true;
                        row.DefaultCellStyle = cellStyle2;
                        
                    }
                }
                // The progress bar and labels are cleared between systems until the next progress
                // event fills them again.
                progressBar1.Value = 0;
                lblDevice.Text = "";
                lblYear.Text = "";
                lblChannel.Text = "";
            }
        }

        private void accessDatabase_ImportProgress(object sender, ImportProgressEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ReadAccessDatabase.ImportProgressHandler(this.accessDatabase_ImportProgress), new object[] { sender, e });
                return;
            }
            else
            {
                lblDevice.Text = string.Format(ResourceText.GetString("ImportSystem"), e.sysName);
                // Maximum is set before Value so that a value above the old maximum is accepted.
                progressBar1.Maximum = e.maxProgress;
                progressBar1.Value = e.progress;

                foreach (DataGridViewRow row in dataGridViewAllSystems.Rows)
                {
                    if (row.Tag.Equals(e.sysName))
                    {
                        if (e.status == 0)
                        {
                            row.Cells["Status"].Value = ResourceText.GetString("working");
                        }
                        else if (e.status == 1) {
                            row.Cells["Status"].Value = ResourceText.GetString("finished");
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Closing always restarts the main form's auto-download timer, whether or not an import is
        /// running.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            frmMain.myInstance.EnableAndStartTimerAutoDownload();

            if (import != null)
            {
                import.Dispose();
                import = null;
            }
            base.OnClosing(e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // When an import is running, only Yes closes the form; otherwise it closes straight
            // away.
            if (accessDatabase.ImportIsRunning())
            {
                DialogResult dialogResult = MessageBox.Show(string.Format(ResourceText.GetString("messageImportAbort")), string.Format(ResourceText.GetString("messageImportStop")), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    this.Close();
                }
            }
            else this.Close();
        }

        /// <summary>
        /// Column 0 is the import checkbox, the first column added in the designer. The box is
        /// committed as soon as it is clicked, so this runs right after each tick or untick.
        /// </summary>
        private void dataGridViewAllSystems_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                string filename = (string)dataGridViewAllSystems.Rows[e.RowIndex].Cells["SystemName"].Value;
                string datalogger = accessDatabase.GetDaloIdFromSystemName(filename);
                // The datalogger ID is prefixed with "252" and a dot to build the key that each
                // DBPVSystem.DataloggerID is compared to.
                datalogger = datalogger = "252" + "." + datalogger;

                NHibernateDaoFactory factory = new NHibernateDaoFactory();
                List<DBPVSystem> myPVSystems = factory.GetPVSystemDao().GetAll();
                List<DBPVSystem> displayablePVSystems = new List<DBPVSystem>();

                foreach (DBPVSystem MyPVSystem in myPVSystems)
                {
                    if (datalogger.Equals(MyPVSystem.DataloggerID))
                    {
                        displayablePVSystems.Add(MyPVSystem);
                    }
                }

                // The choice dialog opens only when the box is now ticked and at least one stored
                // system has that datalogger key.
                if (displayablePVSystems.Count != 0 &&
                    (bool)dataGridViewAllSystems.Rows[e.RowIndex].Cells["import"].Value)
                {
                    frmChooseImportAction frmAction = new frmChooseImportAction();
                    frmAction.ChoosableSystems = displayablePVSystems;
                    if (frmAction.ShowDialog(this) == DialogResult.OK)
                    {
                        if (frmAction.Append)
                        {
                            // The chosen system's ID is the value that the import button unboxes
                            // into dbPvSystemID with append set to true.
                            dataGridViewAllSystems.Rows[e.RowIndex].Cells["SystemName"].Tag = frmAction.ChosenSystem.ID;
                        }
                        else
                        {
                            // A null Tag makes the import button treat this system as new.
                            dataGridViewAllSystems.Rows[e.RowIndex].Cells["SystemName"].Tag = null;
                        }
                    }
                    else
                    {
                        // If the dialog is not confirmed, CellEndEdit is hooked only for this
                        // EndEdit call, and its handler unticks the box. The check below then sees
                        // false and clears the status.
                        dataGridViewAllSystems.CellEndEdit += new DataGridViewCellEventHandler(dataGridViewAllSystems_CellEndEdit);
                        dataGridViewAllSystems.EndEdit();
                        dataGridViewAllSystems.CellEndEdit -= new DataGridViewCellEventHandler(dataGridViewAllSystems_CellEndEdit);
                    }
                }
                if ((bool)dataGridViewAllSystems.Rows[e.RowIndex].Cells["import"].Value)
                {
                    dataGridViewAllSystems.Rows[e.RowIndex].Cells["Status"].Value = ResourceText.GetString("ImportChosen");
                }
                else
                {
                    dataGridViewAllSystems.Rows[e.RowIndex].Cells["Status"].Value = "";
                }
            }
        }
        private void dataGridViewAllSystems_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            // Commits a checkbox click at once, so CellValueChanged fires on the click instead of
            // when the cell loses focus.
            if (dataGridViewAllSystems.IsCurrentCellDirty)
            {
                dataGridViewAllSystems.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        private void dataGridViewAllSystems_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Both handlers are detached while the box is set to false, so the untick does not
            // re-enter CellValueChanged and repeat the lookup or reopen the dialog. They are
            // reattached in reverse order afterwards.
            dataGridViewAllSystems.CurrentCellDirtyStateChanged -= new System.EventHandler(this.dataGridViewAllSystems_CurrentCellDirtyStateChanged);
            dataGridViewAllSystems.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewAllSystems_CellValueChanged);

            dataGridViewAllSystems.Rows[e.RowIndex].Cells["import"].Value = false;

            dataGridViewAllSystems.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewAllSystems_CellValueChanged);
            dataGridViewAllSystems.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewAllSystems_CurrentCellDirtyStateChanged);
        }
        #endregion
    }
}
