namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmYieldCompare
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmYieldCompare));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.linkLblAccecpt = new System.Windows.Forms.LinkLabel();
            this.txtBoxPvPower = new System.Windows.Forms.TextBox();
            this.lblPvPower = new System.Windows.Forms.Label();
            this.lblYieldCompare = new System.Windows.Forms.Label();
            this.cboActive = new System.Windows.Forms.ComboBox();
            this.linkLblAccecptActive = new System.Windows.Forms.LinkLabel();
            this.dataGridViewInverters = new System.Windows.Forms.DataGridView();
            this.InverterColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EnergyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.YieldColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInverters)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.TabStop = false;
            this.btnOK.Tag = "64; 128; 19264; 128; 192";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Tag = "64; 128; 19264; 128; 192";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // linkLblAccecpt
            // 
            resources.ApplyResources(this.linkLblAccecpt, "linkLblAccecpt");
            this.linkLblAccecpt.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
            this.linkLblAccecpt.Name = "linkLblAccecpt";
            this.linkLblAccecpt.TabStop = true;
            this.linkLblAccecpt.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblAccecpt_LinkClicked);
            // 
            // txtBoxPvPower
            // 
            resources.ApplyResources(this.txtBoxPvPower, "txtBoxPvPower");
            this.txtBoxPvPower.Name = "txtBoxPvPower";
            this.txtBoxPvPower.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxPvPower_KeyPress);
            // 
            // lblPvPower
            // 
            resources.ApplyResources(this.lblPvPower, "lblPvPower");
            this.lblPvPower.Name = "lblPvPower";
            // 
            // lblYieldCompare
            // 
            resources.ApplyResources(this.lblYieldCompare, "lblYieldCompare");
            this.lblYieldCompare.Name = "lblYieldCompare";
            // 
            // cboActive
            // 
            this.cboActive.FormattingEnabled = true;
            this.cboActive.Items.AddRange(new object[] {
            resources.GetString("cboActive.Items"),
            resources.GetString("cboActive.Items1")});
            resources.ApplyResources(this.cboActive, "cboActive");
            this.cboActive.Name = "cboActive";
            // 
            // linkLblAccecptActive
            // 
            resources.ApplyResources(this.linkLblAccecptActive, "linkLblAccecptActive");
            this.linkLblAccecptActive.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
            this.linkLblAccecptActive.Name = "linkLblAccecptActive";
            this.linkLblAccecptActive.TabStop = true;
            this.linkLblAccecptActive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblAccecptActive_LinkClicked);
            // 
            // dataGridViewInverters
            // 
            this.dataGridViewInverters.AllowUserToAddRows = false;
            this.dataGridViewInverters.AllowUserToDeleteRows = false;
            this.dataGridViewInverters.AllowUserToResizeColumns = false;
            this.dataGridViewInverters.AllowUserToResizeRows = false;
            this.dataGridViewInverters.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewInverters.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewInverters.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewInverters.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(208)))), ((int)(((byte)(224)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewInverters.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewInverters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewInverters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.InverterColumn,
            this.EnergyColumn,
            this.YieldColumn});
            resources.ApplyResources(this.dataGridViewInverters, "dataGridViewInverters");
            this.dataGridViewInverters.Name = "dataGridViewInverters";
            this.dataGridViewInverters.RowHeadersVisible = false;
            this.dataGridViewInverters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewInverters.ShowEditingIcon = false;
            this.dataGridViewInverters.StandardTab = true;
            this.dataGridViewInverters.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewInverters_CellClick_1);
            this.dataGridViewInverters.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewInverters_CurrentCellDirtyStateChanged);
            this.dataGridViewInverters.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewInverters_CellValueChanged_1);
            this.dataGridViewInverters.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewInverters_EditingControlShowing);
            // 
            // InverterColumn
            // 
            this.InverterColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.InverterColumn, "InverterColumn");
            this.InverterColumn.Name = "InverterColumn";
            this.InverterColumn.ReadOnly = true;
            // 
            // EnergyColumn
            // 
            this.EnergyColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.EnergyColumn, "EnergyColumn");
            this.EnergyColumn.Name = "EnergyColumn";
            // 
            // YieldColumn
            // 
            resources.ApplyResources(this.YieldColumn, "YieldColumn");
            this.YieldColumn.Name = "YieldColumn";
            this.YieldColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.YieldColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // frmYieldCompare
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.dataGridViewInverters);
            this.Controls.Add(this.linkLblAccecptActive);
            this.Controls.Add(this.cboActive);
            this.Controls.Add(this.lblYieldCompare);
            this.Controls.Add(this.linkLblAccecpt);
            this.Controls.Add(this.txtBoxPvPower);
            this.Controls.Add(this.lblPvPower);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmYieldCompare";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.frmYieldCompare_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInverters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.LinkLabel linkLblAccecpt;
        private System.Windows.Forms.TextBox txtBoxPvPower;
        private System.Windows.Forms.Label lblPvPower;
        private System.Windows.Forms.Label lblYieldCompare;
        private System.Windows.Forms.ComboBox cboActive;
        private System.Windows.Forms.LinkLabel linkLblAccecptActive;
        private System.Windows.Forms.DataGridView dataGridViewInverters;
        private System.Windows.Forms.DataGridViewTextBoxColumn InverterColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn EnergyColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn YieldColumn;
    }
}
