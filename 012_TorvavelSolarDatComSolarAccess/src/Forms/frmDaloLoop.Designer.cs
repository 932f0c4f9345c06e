namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmDaloLoop
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblLoopInverter;
        private System.Windows.Forms.ComboBox cboLoopInverters;
        private System.Windows.Forms.Label lblLoopSensorcards;
        private System.Windows.Forms.ComboBox cboLoopSensors;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.Button btnDaloDelete;
        private System.Windows.Forms.CheckBox chkBoxEventlog;

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaloLoop));
            this.lblLoopInverter = new System.Windows.Forms.Label();
            this.cboLoopInverters = new System.Windows.Forms.ComboBox();
            this.lblLoopSensorcards = new System.Windows.Forms.Label();
            this.cboLoopSensors = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnDaloDelete = new System.Windows.Forms.Button();
            this.chkBoxEventlog = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblLoopInverter
            // 
            resources.ApplyResources(this.lblLoopInverter, "lblLoopInverter");
            this.lblLoopInverter.Name = "lblLoopInverter";
            // 
            // cboLoopInverters
            // 
            this.cboLoopInverters.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboLoopInverters.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboLoopInverters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLoopInverters.FormattingEnabled = true;
            this.cboLoopInverters.Items.AddRange(new object[] {
                resources.GetString("cboLoopInverters.Items"),
                resources.GetString("cboLoopInverters.Items1"),
                resources.GetString("cboLoopInverters.Items2"),
                resources.GetString("cboLoopInverters.Items3"),
                resources.GetString("cboLoopInverters.Items4")});
            resources.ApplyResources(this.cboLoopInverters, "cboLoopInverters");
            this.cboLoopInverters.Name = "cboLoopInverters";
            this.cboLoopInverters.SelectedIndexChanged += new System.EventHandler(this.cboLoopInverters_SelectedIndexChanged);
            // 
            // lblLoopSensorcards
            // 
            resources.ApplyResources(this.lblLoopSensorcards, "lblLoopSensorcards");
            this.lblLoopSensorcards.Name = "lblLoopSensorcards";
            // 
            // cboLoopSensors
            // 
            this.cboLoopSensors.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboLoopSensors.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboLoopSensors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLoopSensors.FormattingEnabled = true;
            this.cboLoopSensors.Items.AddRange(new object[] {
                resources.GetString("cboLoopSensors.Items"),
                resources.GetString("cboLoopSensors.Items1"),
                resources.GetString("cboLoopSensors.Items2"),
                resources.GetString("cboLoopSensors.Items3"),
                resources.GetString("cboLoopSensors.Items4")});
            resources.ApplyResources(this.cboLoopSensors, "cboLoopSensors");
            this.cboLoopSensors.Name = "cboLoopSensors";
            this.cboLoopSensors.SelectedIndexChanged += new System.EventHandler(this.cboLoopSensors_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnAccept, "btnAccept");
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.UseVisualStyleBackColor = false;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnDaloDelete
            // 
            this.btnDaloDelete.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnDaloDelete, "btnDaloDelete");
            this.btnDaloDelete.Name = "btnDaloDelete";
            this.btnDaloDelete.UseVisualStyleBackColor = false;
            this.btnDaloDelete.Click += new System.EventHandler(this.btnDaloDelete_Click);
            // 
            // chkBoxEventlog
            // 
            resources.ApplyResources(this.chkBoxEventlog, "chkBoxEventlog");
            this.chkBoxEventlog.Name = "chkBoxEventlog";
            this.chkBoxEventlog.UseVisualStyleBackColor = true;
            this.chkBoxEventlog.CheckedChanged += new System.EventHandler(this.chkBoxEventlog_CheckedChanged);
            // 
            // frmDaloLoop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.chkBoxEventlog);
            this.Controls.Add(this.btnDaloDelete);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cboLoopSensors);
            this.Controls.Add(this.lblLoopSensorcards);
            this.Controls.Add(this.cboLoopInverters);
            this.Controls.Add(this.lblLoopInverter);
            this.KeyPreview = true;
            this.Name = "frmDaloLoop";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDaloLoop_KeyDown);
            this.Load += new System.EventHandler(this.frmDaloLoop_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
