/*
 * Lets the user choose which inverters of one PV system take part in the now comparison, edit each
 * inverter's kWp value, and write both back through NHibernate. On load, the system is read again
 * by ID. Each inverter device goes into the chosen list if its NowComparable flag is set, or into
 * the other list if not, and each device also gets one grid row in device order. Each list box
 * keeps a parallel ArrayList of LnNodeInfo in its Tag, and the add and remove handlers move
 * entries and Tag items together; a null Tag stands for an empty list. Saving maps the two Tag
 * lists back onto the devices by node type, copies grid values onto the devices by row index, and
 * commits in one transaction.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Converter;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Form for choosing the inverters in the now comparison and setting their PV power
    /// </summary>
    public class frmToolsInvOffline : Form
    {
        #region Designer Fields

        private IContainer components;
        private GroupBox grpBoxNowCompare;
        private ListBox lstChoose;
        private ListBox lstChoice;
        private Button btnRemoveAll;
        private Button btnRemove;
        private Button btnAddAll;
        private Button btnAdd;
        private GroupBox grpBoxPVPower;
        private DataGridView dataGridViewInverters;
        private LinkLabel linkLblAccecpt;
        private TextBox txtBoxPvPower;
        private Label lblPvPower;
        private Button btnSave;
        private Button btnCancel;
        private DataGridViewTextBoxColumn InverterColumn;
        private DataGridViewTextBoxColumn EnergyColumn;
        private LinkLabel linklblNowCompare;
        private LinkLabel linkLblPVPower;

        #endregion

        #region Internal Properties
        
        /// <summary>
        /// Supplies the PV system DAO, used both to read the system again on load and to save it.
        /// </summary>
        private readonly NHibernateDaoFactory NHibDaoFact = new NHibernateDaoFactory();
        #endregion


        #region Instance Fields
        
        /// <summary>
        /// Backing field of PvSystem; on load it is replaced by the object the DAO returns for the
        /// same ID, and the save methods change that object's devices.
        /// </summary>
        private DBPVSystem _PvSystem;
        /// <summary>
        /// Despite its name, filled at load only with inverters whose NowComparable flag is false;
        /// it becomes the Tag of lstChoose.
        /// </summary>
        private ArrayList AllInverters;
        /// <summary>
        /// Inverters with NowComparable set at load; it becomes the Tag of lstChoice.
        /// </summary>
        private ArrayList SelectedInverters;
        /// <summary>
        /// Number format of the current culture, captured at load and used to parse the kWp cells
        /// on save.
        /// </summary>
        private NumberFormatInfo ni;
        

        /// <summary>
        /// Holds the most recently constructed form until OnClosing clears it; btnCancel_Click sets
        /// it to the replacement form.
        /// </summary>
        public static frmToolsInvOffline myInstance = null;

        #endregion

        #region Constructor

        public frmToolsInvOffline()
        {
            myInstance = this;
            InitializeComponent();
        }
        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmToolsInvOffline));
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            grpBoxNowCompare = new GroupBox();
            btnRemoveAll = new Button();
            btnRemove = new Button();
            btnAddAll = new Button();
            btnAdd = new Button();
            lstChoice = new ListBox();
            lstChoose = new ListBox();
            grpBoxPVPower = new GroupBox();
            linkLblAccecpt = new LinkLabel();
            txtBoxPvPower = new TextBox();
            lblPvPower = new Label();
            dataGridViewInverters = new DataGridView();
            InverterColumn = new DataGridViewTextBoxColumn();
            EnergyColumn = new DataGridViewTextBoxColumn();
            btnSave = new Button();
            btnCancel = new Button();
            linklblNowCompare = new LinkLabel();
            linkLblPVPower = new LinkLabel();
            grpBoxNowCompare.SuspendLayout();
            grpBoxPVPower.SuspendLayout();
            ((ISupportInitialize)dataGridViewInverters).BeginInit();
            SuspendLayout();
            // 
            // grpBoxNowCompare
            // 
            grpBoxNowCompare.Controls.Add(btnRemoveAll);
            grpBoxNowCompare.Controls.Add(btnRemove);
            grpBoxNowCompare.Controls.Add(btnAddAll);
            grpBoxNowCompare.Controls.Add(btnAdd);
            grpBoxNowCompare.Controls.Add(lstChoice);
            grpBoxNowCompare.Controls.Add(lstChoose);
            resources.ApplyResources(grpBoxNowCompare, "grpBoxNowCompare");
            grpBoxNowCompare.Name = "grpBoxNowCompare";
            grpBoxNowCompare.TabStop = false;
            // 
            // btnRemoveAll
            // 
            btnRemoveAll.BackColor = SystemColors.Control;
            resources.ApplyResources(btnRemoveAll, "btnRemoveAll");
            btnRemoveAll.Name = "btnRemoveAll";
            btnRemoveAll.Tag = "cv";
            btnRemoveAll.UseVisualStyleBackColor = false;
            btnRemoveAll.Click += new EventHandler(btnRemoveAll_Click);
            // 
            // btnRemove
            // 
            btnRemove.BackColor = SystemColors.Control;
            resources.ApplyResources(btnRemove, "btnRemove");
            btnRemove.Name = "btnRemove";
            btnRemove.Tag = "cv";
            btnRemove.UseVisualStyleBackColor = false;
            btnRemove.Click += new EventHandler(btnRemove_Click);
            // 
            // btnAddAll
            // 
            btnAddAll.BackColor = SystemColors.Control;
            resources.ApplyResources(btnAddAll, "btnAddAll");
            btnAddAll.Name = "btnAddAll";
            btnAddAll.Tag = "cv";
            btnAddAll.UseVisualStyleBackColor = false;
            btnAddAll.Click += new EventHandler(btnAddAll_Click);
            // 
            // btnAdd
            // 
            btnAdd.BackColor = SystemColors.Control;
            resources.ApplyResources(btnAdd, "btnAdd");
            btnAdd.Name = "btnAdd";
            btnAdd.Tag = "cv";
            btnAdd.UseVisualStyleBackColor = false;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // lstChoice
            // 
            lstChoice.FormattingEnabled = true;
            resources.ApplyResources(lstChoice, "lstChoice");
            lstChoice.Name = "lstChoice";
            lstChoice.SelectionMode = SelectionMode.MultiSimple;
            // 
            // lstChoose
            // 
            lstChoose.FormattingEnabled = true;
            resources.ApplyResources(lstChoose, "lstChoose");
            lstChoose.Name = "lstChoose";
            lstChoose.SelectionMode = SelectionMode.MultiSimple;
            // 
            // grpBoxPVPower
            // 
            grpBoxPVPower.Controls.Add(linkLblAccecpt);
            grpBoxPVPower.Controls.Add(txtBoxPvPower);
            grpBoxPVPower.Controls.Add(lblPvPower);
            grpBoxPVPower.Controls.Add(dataGridViewInverters);
            resources.ApplyResources(grpBoxPVPower, "grpBoxPVPower");
            grpBoxPVPower.Name = "grpBoxPVPower";
            grpBoxPVPower.TabStop = false;
            // 
            // linkLblAccecpt
            // 
            resources.ApplyResources(linkLblAccecpt, "linkLblAccecpt");
            linkLblAccecpt.LinkColor = Color.FromArgb(64, 128, 192);
            linkLblAccecpt.Name = "linkLblAccecpt";
            linkLblAccecpt.TabStop = true;
            linkLblAccecpt.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLblAccecpt_LinkClicked);
            // 
            // txtBoxPvPower
            // 
            resources.ApplyResources(txtBoxPvPower, "txtBoxPvPower");
            txtBoxPvPower.Name = "txtBoxPvPower";
            txtBoxPvPower.Leave += new EventHandler(txtBoxPvPower_Leave);
            txtBoxPvPower.KeyPress += new KeyPressEventHandler(txtBoxPvPower_KeyPress);
            // 
            // lblPvPower
            // 
            resources.ApplyResources(lblPvPower, "lblPvPower");
            lblPvPower.Name = "lblPvPower";
            // 
            // dataGridViewInverters
            // 
            dataGridViewInverters.AllowUserToAddRows = false;
            dataGridViewInverters.AllowUserToDeleteRows = false;
            dataGridViewInverters.AllowUserToResizeColumns = false;
            dataGridViewInverters.AllowUserToResizeRows = false;
            dataGridViewInverters.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewInverters.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridViewInverters.BackgroundColor = Color.White;
            dataGridViewInverters.CellBorderStyle = DataGridViewCellBorderStyle.None;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = Color.FromArgb(192, 208, 224);
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            dataGridViewInverters.ColumnHeadersDefaultCellStyle = headerStyle;
            dataGridViewInverters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewInverters.Columns.AddRange(new DataGridViewColumn[] { InverterColumn, EnergyColumn });
            resources.ApplyResources(dataGridViewInverters, "dataGridViewInverters");
            dataGridViewInverters.Name = "dataGridViewInverters";
            dataGridViewInverters.RowHeadersVisible = false;
            dataGridViewInverters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewInverters.ShowEditingIcon = false;
            dataGridViewInverters.StandardTab = true;
            dataGridViewInverters.CellClick += new DataGridViewCellEventHandler(dataGridViewInverters_CellClick);
            dataGridViewInverters.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewInverters_CurrentCellDirtyStateChanged);
            dataGridViewInverters.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridViewInverters_EditingControlShowing_1);
            // 
            // InverterColumn
            // 
            InverterColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(InverterColumn, "InverterColumn");
            InverterColumn.Name = "InverterColumn";
            InverterColumn.ReadOnly = true;
            // 
            // EnergyColumn
            // 
            EnergyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(EnergyColumn, "EnergyColumn");
            EnergyColumn.Name = "EnergyColumn";
            // 
            // btnSave
            // 
            btnSave.BackColor = SystemColors.Control;
            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Name = "btnSave";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // btnCancel
            // 
            btnCancel.BackColor = SystemColors.Control;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // linklblNowCompare
            // 
            resources.ApplyResources(linklblNowCompare, "linklblNowCompare");
            linklblNowCompare.LinkColor = Color.FromArgb(64, 128, 192);
            linklblNowCompare.Name = "linklblNowCompare";
            linklblNowCompare.TabStop = true;
            linklblNowCompare.LinkClicked += new LinkLabelLinkClickedEventHandler(linklblNowCompare_LinkClicked);
            // 
            // linkLblPVPower
            // 
            resources.ApplyResources(linkLblPVPower, "linkLblPVPower");
            linkLblPVPower.LinkColor = Color.FromArgb(64, 128, 192);
            linkLblPVPower.Name = "linkLblPVPower";
            linkLblPVPower.TabStop = true;
            linkLblPVPower.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLblPVPower_LinkClicked);
            // 
            // frmToolsInvOffline
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.White;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(linkLblPVPower);
            Controls.Add(linklblNowCompare);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(grpBoxPVPower);
            Controls.Add(grpBoxNowCompare);
            Name = "frmToolsInvOffline";
            ShowIcon = false;
            WindowState = FormWindowState.Maximized;
            Load += new EventHandler(frmToolsInvOffline_Load);
            grpBoxNowCompare.ResumeLayout(false);
            grpBoxPVPower.ResumeLayout(false);
            grpBoxPVPower.PerformLayout();
            ((ISupportInitialize)dataGridViewInverters).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Accessor Methods

        /// <summary>
        /// Must be set before the form loads, because the Load handler reads its ID and then
        /// replaces it with the object fetched by that ID.
        /// </summary>
        public DBPVSystem PvSystem
        {
            get { return _PvSystem; }
            set { _PvSystem = value; }
        }
        #endregion

        #region Event Methods

        //Event method for load form 
        private void frmToolsInvOffline_Load(object sender, EventArgs e)
        {
            // Read once on load, on the thread that also formats the grid text below.
            ni = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;

            // Saving stays off until a list move, a grid edit or the accept link changes
            // something.
            btnSave.Enabled = false;
           
            AllInverters = new ArrayList();
            SelectedInverters = new ArrayList();

            // Row index into the grid; it grows with each device, so row n shows device n of
            // InverterDevices, the order SetValuesForPVPower relies on.
            Int32 n = 0;
            // An unset PvSystem throws here, outside the try; a lookup that yields null fails
            // inside the try instead and ends the load.
            PvSystem = NHibDaoFact.GetPVSystemDao().GetById(PvSystem.ID, false);
            try
            {
                Byte nodetype;
                Byte devicetype;

                foreach (DBDevice db in PvSystem.InverterDevices)
                {
                    // Node and device types are stored as base strings; BaseToDecimal converts
                    // them, and Convert.ToByte throws for a value above 255, which ends the loop
                    // through the catch below.
                    nodetype = Convert.ToByte(GeneralMethod.BaseToDecimal(db.NodeType));
                    devicetype = Convert.ToByte(GeneralMethod.BaseToDecimal(db.DeviceType));

                    //chosen InvertersInTest
                    if (db.NowComparable)
                    {
                        // Only the two types are kept, so the link to the device object is lost;
                        // saving finds devices again by node type.
                        SelectedInverters.Add(new LnNodeInfo(nodetype, devicetype));
                    }
                    else  //all Inverters
                    {
                        AllInverters.Add(new LnNodeInfo(nodetype, devicetype));
                    }

                    //add Inverters to dataGridViewInverters

                    dataGridViewInverters.Rows.Add();
                    // Rows[n] is the row just added, since rows are only added here. Example: name
                    // index 3 and description D give the resource word, a space, 3, then D in
                    // parentheses.
                    dataGridViewInverters.Rows[n].Cells["InverterColumn"].Value = string.Format("{0} {1} ({2})", ResourceText.GetString("frmMain.Inverter"), db.NameIndex, db.DeviceDescription);
                    // Formatted with the current culture, so 2.5 reads as "2,5" under a culture
                    // with a comma separator.
                    dataGridViewInverters.Rows[n].Cells["EnergyColumn"].Value = db.KWPeak.ToString();
                    n++;
                }
            }
            catch (Exception)
            {
               // Any failure stops the load here: grid rows added so far stay, the list boxes are
               // not filled, and their Tags stay null.
               return;
            }
            // Runs only after every device was put into one of the two lists.
            LoadLoclNetInverters();
        }

        //Form closing
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Drops the static reference so the closed form can no longer be reached through
            // myInstance.
            myInstance = null;
            base.OnClosing(e);
        }



        private void LoadLoclNetInverters()
        {
            // From here on, each Tag list holds one LnNodeInfo per list entry at the same index,
            // and every move handler keeps that pairing.
            lstChoose.Tag = AllInverters;
            lstChoice.Tag = SelectedInverters;

            // Text resources are set up before the format strings below are read.
            Torvavel.Solar.DatCom.Resource.ResourceText.InitializeResources();
            DeviceFactory df;
            try
            {
                Torvavel.Solar.DatCom.Resource.ResourceXML.InitializeResources();
                // The device catalogue comes from an embedded XML resource, looked up by name.
                df = DeviceFactory.Instance(Torvavel.Solar.DatCom.Resource.ResourceXML.GetXML(
                    "Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
            }
            catch (Exception exp)
            {
                df = null;
                // With no device factory every lookup is skipped, and the entries show no device name.
                log.Warn("File Torvavel.Solar.DatCom.Resource.XML.Devices.xml not found" + exp.Message, exp);
            }
            // Declared outside both loops; with df null it is never assigned and stays null for
            // every inverter.
            Device device = null;


            // Entries go into lstChoose in the same order as AllInverters, which keeps entry k
            // paired with Tag item k.
            foreach (LnNodeInfo nodeInfo in AllInverters)
            {
                try
                {
                    if (df != null) device = df.getDevice(nodeInfo.NodeType, nodeInfo.DeviceType);
                }
                catch (Exception exp)
                {
                    device = null;
                    log.Warn("Device not fount: NodeType= " + nodeInfo.NodeType + "+ DeviceType=" + nodeInfo.DeviceType + exp.Message, exp);
                }

                try
                {
                    if (device != null)
                    {
                        // Inverters whose device can't be resolved get an entry without a device
                        // name, so list entries and the Tag list stay aligned.
                        lstChoose.Items.Add(string.Format(ResourceText.GetString("Inverter"), nodeInfo.NodeType - 0x60,
                                                  device.Name));
                    }
                    else
                    {
                        // The Inverter resource is used as a format string: node type minus 0x60
                        // fills the first slot, so node type 0x62 shows as 2, and the device name,
                        // here empty, fills the second.
                        lstChoose.Items.Add(string.Format(ResourceText.GetString("Inverter"), nodeInfo.NodeType - 0x60,
                                                  string.Empty));
                    }
                }
                catch (Exception exp)
                {
                    // A failing format is logged at debug level, and the loop goes on with the
                    // next inverter.
                    log.Debug(exp.Message);
                }
            }

            // Same steps for the chosen list, pairing lstChoice entries with SelectedInverters.
            foreach (LnNodeInfo nodeInfo in SelectedInverters)
            {
                try
                {
                    if (df != null) device = df.getDevice(nodeInfo.NodeType, nodeInfo.DeviceType);
                }
                catch (Exception exp)
                {
                    device = null;
                    log.Warn("File Torvavel.Solar.DatCom.Resource.XML.Devices.xml not found" + exp.Message, exp);
                }
                try
                {
                    if (device != null)
                    {
                        lstChoice.Items.Add(string.Format(ResourceText.GetString("Inverter"), nodeInfo.NodeType - 0x60,
                                                  device.Name));
                    }
                    else
                    {
                        lstChoice.Items.Add(string.Format(ResourceText.GetString("Inverter"), nodeInfo.NodeType - 0x60,
                                                  string.Empty));
                    }
                }
                catch (Exception exp)
                {
                    log.Debug(exp.Message);
                }
            }
        }

        /// <summary>
        /// Event method for add all inverters to the right list of the listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddAll_Click(object sender, EventArgs e)
        {
            // Both Tags are read before lstChoose.Tag is cleared; after the move lstChoose is
            // empty and its Tag stays null, which the other handlers treat as an empty list.
            ArrayList selInv = (ArrayList)lstChoice.Tag;//selected
            ArrayList notSelInv = (ArrayList)lstChoose.Tag;//all
            lstChoose.Tag = null;
            // Entries are copied before the try, so they reach lstChoice even if the Tag update
            // below fails.
            lstChoice.Items.AddRange(lstChoose.Items);
            try
            {
                // Throws when lstChoice.Tag is null, as after Remove All; the catch then starts a
                // new list and repeats the steps.
                selInv.AddRange(notSelInv);
                lstChoose.Items.Clear();
                lstChoice.Tag = selInv;
                // Sorting reorders entries and Tag items together, so the pairing survives.
                SortWithTags(lstChoice, selInv);
            }
            catch (Exception)
            {
                selInv = new ArrayList();
                
                try
                {
                    selInv.AddRange(notSelInv);
                    lstChoose.Items.Clear();
                    lstChoice.Tag = selInv;
                    SortWithTags(lstChoice, selInv);
                }
                catch (Exception exp)
                {
                    log.Debug(exp.Message);
                }
            }
            btnSave.Enabled = true;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            ArrayList selInv = (ArrayList) lstChoice.Tag;
            ArrayList notSelInv = (ArrayList) lstChoose.Tag;
            // SelectedIndices is copied to an array first, because removing entries below changes
            // the live collection.
            ListBox.SelectedIndexCollection c = lstChoice.SelectedIndices;
            Int32[] iArray = new Int32[c.Count];
            c.CopyTo(iArray, 0);
            // Indices come in ascending order, and each removal shifts later entries down by one,
            // so the i-th index is reduced by i. Example: with 1 and 3 selected, pass 0 removes
            // index 1, and the old index 3 then sits at 2, which is 3 - 1.
            for (Int32 i = 0; i < iArray.Length; i++)
            {
                try
                {
                    // A null lstChoose.Tag, as left by Add All, throws here; the catch starts a
                    // new list.
                    notSelInv.Add(selInv[iArray[i] - i]);
                }
                catch (Exception)
                {
                    notSelInv = new ArrayList();
                    notSelInv.Add(selInv[iArray[i] - i]);
                }
                lstChoose.Items.Add(lstChoice.Items[iArray[i] - i]);
                // The Tag item and the entry are removed at the same index, keeping the two lists
                // paired.
                selInv.RemoveAt(iArray[i] - i);
                lstChoice.Items.RemoveAt(iArray[i] - i);
            }
            // Moved entries were appended at the end, so both lists are sorted together before the
            // Tag is stored back.
            SortWithTags(lstChoose, notSelInv);
            lstChoose.Tag = notSelInv;
            lstChoice.Tag = selInv;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Event method for applying the PV power to the selected inverters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLblAccecpt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With full row selection, a selected row also selects its kWp cell, so every selected
            // row takes the text.
            foreach (DataGridViewRow row in dataGridViewInverters.Rows)
            {
                if (row.Cells["EnergyColumn"].Selected)
                {
                    // The text is stored as typed; it may be empty, because txtBoxPvPower keeps
                    // empty text when it loses focus.
                    row.Cells["EnergyColumn"].Value = txtBoxPvPower.Text;
                }
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Event method for textbox TextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // Mirrors the grid's editing text into txtBoxPvPower on every change.
            if (txtBox != null) txtBoxPvPower.Text = txtBox.Text ;
        }

        /// <summary>
        /// Event method for textbox when the control loses focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBox_Leave(object sender, EventArgs e)
        {
            var txtBox = sender as TextBox;
            // GeneralMethod.IsStringNumeric decides; text it rejects is cleared, and focus returns
            // to the editing box.
            if (!GeneralMethod.IsStringNumeric(txtBox.Text))
            {
                txtBox.Text = "";
                txtBox.Focus();
            }
        }

        /// <summary>
        /// Event method for textbox KeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled drops each key that GeneralMethod.IsNumeric rejects, so the key
            // never reaches the text.
            if ((!GeneralMethod.IsNumeric(e.KeyChar)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event method for EditingControlShowingDataGrid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewInverters_EditingControlShowing_1(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Both grid columns are text box columns and InverterColumn is read-only, so the
            // editing control here is a TextBox for the kWp column.
            TextBox tb = e.Control as TextBox;
            // Hooks key filtering, text mirroring and the focus-loss check onto the editing box
            // each time an edit starts.
            tb.KeyPress += new KeyPressEventHandler(txtBox_KeyPress);
            tb.TextChanged += new EventHandler(textBox_TextChanged);
            tb.Leave += new EventHandler(txtBox_Leave);
            // Starting an edit already counts as a change for the Save button.
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Event method for dataGridViewInverters clicked in a unit cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewInverters_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a click on the column header.
            if (e.RowIndex == -1) return;
            DataGridViewRow row = dataGridViewInverters.Rows[e.RowIndex];
            // Shows the clicked row's kWp text in the text box, ready to be applied to other
            // selected rows with the accept link.
            txtBoxPvPower.Text = (string)row.Cells["EnergyColumn"].Value;
        }

        /// <summary>
        /// Event method for txtBoxPvPower KeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxPvPower_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same key filter as the one used for the grid's editing box.
            if ((!GeneralMethod.IsNumeric(e.KeyChar)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event method for dataGridViewInverters when the current cell becomes dirty
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewInverters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridViewInverters.IsCurrentCellDirty)
            {
                // Committing on each dirty change writes the typed text into the cell's Value at
                // once, so a row click, the accept link or Save read the current text.
                dataGridViewInverters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Event method for add inverters from the right list of the listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The reverse of btnRemove_Click: selected lstChoose entries move to lstChoice
            // together with their Tag items.
            ArrayList selInv = (ArrayList)lstChoice.Tag;
            ArrayList notSelInv = (ArrayList)lstChoose.Tag;
            ListBox.SelectedIndexCollection c = lstChoose.SelectedIndices;
            Int32[] iArray = new Int32[c.Count];
            c.CopyTo(iArray, 0);
            for (Int32 i = 0; i < iArray.Length; i++)
            {
                
                try
                {
                    // A null lstChoice.Tag, as left by Remove All, throws here; the catch starts a
                    // new list.
                    selInv.Add(notSelInv[iArray[i] - i]);
                }
                catch (Exception)
                {
                    selInv = new ArrayList();
                    selInv.Add(notSelInv[iArray[i] - i]);
                }
                lstChoice.Items.Add(lstChoose.Items[iArray[i] - i]);
                notSelInv.RemoveAt(iArray[i] - i);
                lstChoose.Items.RemoveAt(iArray[i] - i);
            }
            SortWithTags(lstChoice, selInv);
            lstChoice.Tag = selInv;
            lstChoose.Tag = notSelInv;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Event method for remove all inverters from right list of the listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            ArrayList selInv = (ArrayList)lstChoice.Tag;
            ArrayList notSelInv = (ArrayList)lstChoose.Tag;
            // The reverse of btnAddAll_Click: afterwards lstChoice is empty and its Tag stays
            // null.
            lstChoice.Tag = null;
            lstChoose.Items.AddRange(lstChoice.Items);
            try
            {
                // Throws when lstChoose.Tag is null, as after Add All; the catch retries with a
                // new list.
                notSelInv.AddRange(selInv);
                lstChoice.Items.Clear();
                lstChoose.Tag = notSelInv;
                SortWithTags(lstChoose, notSelInv);
            }
            catch (Exception)
            {
                notSelInv = new ArrayList();
                try
                {
                    notSelInv.AddRange(selInv);
                    lstChoice.Items.Clear();
                    lstChoose.Tag = notSelInv;
                    SortWithTags(lstChoose, notSelInv);
                }
                catch (Exception exp)
                {
                    log.Debug(exp.Message);
                }
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Event method for save the values in the database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Disabled first; after success or failure it stays off until another change enables
            // it.
            btnSave.Enabled = false;
            try
            {
                // Either Tag may be null after Add All or Remove All; SetNewValuesForNowCompare
                // skips a null list.
                SetNewValuesForNowCompare((ArrayList)lstChoice.Tag, (ArrayList)lstChoose.Tag);
                // Runs after the flags are set; if a kWp cell can't be parsed, the transaction is
                // skipped and the failure message shows, while the flags already set stay on the
                // loaded device objects.
                SetValuesForPVPower();

                
                // Begins a transaction, saves the PV system fetched again by ID, then commits
                // through the DAO and the session manager in that order.
                NHibernateSessionManager.Instance.BeginTransaction();
                NHibDaoFact.GetPVSystemDao().SaveOrUpdate(NHibDaoFact.GetPVSystemDao().GetById(PvSystem.ID, false));
                NHibDaoFact.GetPVSystemDao().CommitChanges();
                NHibernateSessionManager.Instance.CommitTransaction();
                MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                // Any exception from the steps above lands here, and the Save button stays
                // disabled.
                MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Set values for dataGridViewInverters
        /// </summary>
        private void SetValuesForPVPower()
        {
             try
            {
                {
                    // Row i is written to InverterDevices[i], matching the order in which Load
                    // added one row per device.
                    for (Int32 i = 0; i < dataGridViewInverters.Rows.Count; i++)
                    {
                        DBDevice db = PvSystem.InverterDevices[i];                        
                        // The cell text is parsed with the culture captured at load, the same
                        // culture KWPeak.ToString() used to fill it, so a comma decimal separator
                        // survives the round trip. A null cell gives 0, but an empty or
                        // non-numeric text throws. The catch then rethrows, which stops the loop
                        // and the save.
                        db.KWPeak = Convert.ToDouble(dataGridViewInverters.Rows[i].Cells["EnergyColumn"].Value, ni);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Set values for inverters in the listboxes
        /// </summary>
        /// <param name="selectedInverters">Inverters in NowCompare</param>
        /// <param name="notSelectedInverters">Inverters not in NowCompare</param>
        private void SetNewValuesForNowCompare(ArrayList selectedInverters, ArrayList notSelectedInverters)
        {
            // A null list, left by Add All or Remove All, stands for no inverters and is skipped.
            if (selectedInverters != null)
            {
                foreach (LnNodeInfo inverter in selectedInverters)
                {
                    // An exception for one inverter skips only that inverter's matching.
                    try
                    {
                        foreach (DBDevice db in PvSystem.InverterDevices)
                        {
                            // DecimalToBase turns the byte node type back into the stored string
                            // form, so it can be compared with NodeType; every device with a
                            // matching node type gets the flag.
                            if (db.NodeType.Equals(GeneralMethod.DecimalToBase(inverter.NodeType)))
                            {
                                db.NowComparable = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Runs after the selected pass, so a node type found in both lists ends up with the
            // flag set to false.
            if (notSelectedInverters != null)
            {
                foreach (LnNodeInfo inverter in notSelectedInverters)
                {
                    try
                    {
                        foreach (DBDevice db in PvSystem.InverterDevices)
                        {
                            if (db.NodeType.Equals(GeneralMethod.DecimalToBase(inverter.NodeType)))
                            {
                                db.NowComparable = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the list entries and their Tag list together by entry text
        /// </summary>
        private static void SortWithTags(ListBox list, ArrayList tags)
        {
            // A null list, or one whose count differs from the entries, is left unsorted, since
            // the two couldn't be reordered together.
            if (tags == null || tags.Count != list.Items.Count) return;
            object[] items = new object[list.Items.Count];
            list.Items.CopyTo(items, 0);
            object[] tagArray = tags.ToArray();
            // Array.Sort with two arrays reorders tagArray in step with items, comparing entry
            // texts by the current culture. Example: entries B, A with tags x, y become A, B with
            // y, x.
            Array.Sort(items, tagArray, StringComparer.CurrentCulture);
            list.Items.Clear();
            list.Items.AddRange(items);
            // The same ArrayList is refilled rather than replaced, so a reference to it held in a
            // Tag stays valid.
            tags.Clear();
            tags.AddRange(tagArray);
        }

        /// <summary>
        /// Event method for cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close runs first, and with it OnClosing, which clears myInstance; assigning the new
            // form afterwards keeps it from being cleared.
            Close();
            myInstance = new frmToolsInvOffline();
            myInstance.MdiParent = frmMain.myInstance;
            // The replacement form loads the same PV system again by ID, so unsaved edits are
            // dropped.
            myInstance.PvSystem = PvSystem;
            myInstance.Show();
        }

        /// <summary>
        /// Event method for clicked the linkLabel nowCompare
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linklblNowCompare_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            grpBoxPVPower.Visible = false;
            grpBoxNowCompare.Visible = true;
        }

        /// <summary>
        /// Event method for clicked the linkLabel LinkLabelPVPower
        /// </summary>
        private void linkLblPVPower_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Moves the PV power box onto the spot of the now compare box, so either panel shows
            // in the same place.
            grpBoxPVPower.Location = grpBoxNowCompare.Location;
            grpBoxNowCompare.Visible = false;
            grpBoxPVPower.Visible = true;    
        }

        /// <summary>
        /// Event method for textBoxPVPower when the control loses focus
        /// </summary>
        private void txtBoxPvPower_Leave(object sender, EventArgs e)
        {
            // Unlike the check for the grid's editing box, empty text is allowed here; only
            // non-empty, non-numeric text is cleared and focus returned.
            if (!string.IsNullOrEmpty(txtBoxPvPower.Text) && !GeneralMethod.IsStringNumeric(txtBoxPvPower.Text))
            {
                txtBoxPvPower.Text = "";
                txtBoxPvPower.Focus();
            }
        }

        #endregion

        /// <summary>
        /// One logger for the class, named after this type, used by the list loading and the move
        /// handlers.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
          System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    }
}
