namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmDaloModem
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaloModem));
            this.lblDaloModem = new System.Windows.Forms.Label();
            this.cboDaloModem = new System.Windows.Forms.ComboBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.cboCountry = new System.Windows.Forms.ComboBox();
            this.lblInitString = new System.Windows.Forms.Label();
            this.txtBoxInitString = new System.Windows.Forms.TextBox();
            this.btnInitialize = new System.Windows.Forms.Button();
            this.lblMaxDialTime = new System.Windows.Forms.Label();
            this.cboMaxDialTime = new System.Windows.Forms.ComboBox();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtBoxMSNNummer = new System.Windows.Forms.TextBox();
            this.lblMSNNummer = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblDaloModem
            // 
            resources.ApplyResources(this.lblDaloModem, "lblDaloModem");
            this.lblDaloModem.Name = "lblDaloModem";
            // 
            // cboDaloModem
            // 
            this.cboDaloModem.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboDaloModem.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboDaloModem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDaloModem.FormattingEnabled = true;
            resources.ApplyResources(this.cboDaloModem, "cboDaloModem");
            this.cboDaloModem.Name = "cboDaloModem";
            this.cboDaloModem.SelectedIndexChanged += new System.EventHandler(this.cboDaloModem_SelectedIndexChanged);
            // 
            // lblCountry
            // 
            resources.ApplyResources(this.lblCountry, "lblCountry");
            this.lblCountry.Name = "lblCountry";
            // 
            // cboCountry
            // 
            this.cboCountry.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboCountry.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCountry.FormattingEnabled = true;
            resources.ApplyResources(this.cboCountry, "cboCountry");
            this.cboCountry.Name = "cboCountry";
            this.cboCountry.SelectedIndexChanged += new System.EventHandler(this.cboCountry_SelectedIndexChanged);
            // 
            // lblInitString
            // 
            resources.ApplyResources(this.lblInitString, "lblInitString");
            this.lblInitString.Name = "lblInitString";
            // 
            // txtBoxInitString
            // 
            resources.ApplyResources(this.txtBoxInitString, "txtBoxInitString");
            this.txtBoxInitString.Name = "txtBoxInitString";
            this.txtBoxInitString.TextChanged += new System.EventHandler(this.txtBoxInitString_TextChanged);
            // 
            // btnInitialize
            // 
            this.btnInitialize.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnInitialize, "btnInitialize");
            this.btnInitialize.Name = "btnInitialize";
            this.btnInitialize.UseVisualStyleBackColor = false;
            this.btnInitialize.Click += new System.EventHandler(this.btnInitialize_Click);
            // 
            // lblMaxDialTime
            // 
            resources.ApplyResources(this.lblMaxDialTime, "lblMaxDialTime");
            this.lblMaxDialTime.Name = "lblMaxDialTime";
            // 
            // cboMaxDialTime
            // 
            this.cboMaxDialTime.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboMaxDialTime.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboMaxDialTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMaxDialTime.FormattingEnabled = true;
            resources.ApplyResources(this.cboMaxDialTime, "cboMaxDialTime");
            this.cboMaxDialTime.Name = "cboMaxDialTime";
            this.cboMaxDialTime.SelectedIndexChanged += new System.EventHandler(this.cboMaxDialTime_SelectedIndexChanged);
            // 
            // lblSeconds
            // 
            resources.ApplyResources(this.lblSeconds, "lblSeconds");
            this.lblSeconds.Name = "lblSeconds";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtBoxMSNNummer
            // 
            resources.ApplyResources(this.txtBoxMSNNummer, "txtBoxMSNNummer");
            this.txtBoxMSNNummer.Name = "txtBoxMSNNummer";
            this.txtBoxMSNNummer.Leave += new System.EventHandler(this.txtBoxMSNNummer_Leave);
            this.txtBoxMSNNummer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxMSNNummer_KeyPress);
            this.txtBoxMSNNummer.TextChanged += new System.EventHandler(this.txtBoxMSNNummer_TextChanged);
            // 
            // lblMSNNummer
            // 
            resources.ApplyResources(this.lblMSNNummer, "lblMSNNummer");
            this.lblMSNNummer.Name = "lblMSNNummer";
            // 
            // frmDaloModem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lblMSNNummer);
            this.Controls.Add(this.txtBoxMSNNummer);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblSeconds);
            this.Controls.Add(this.cboMaxDialTime);
            this.Controls.Add(this.lblMaxDialTime);
            this.Controls.Add(this.btnInitialize);
            this.Controls.Add(this.txtBoxInitString);
            this.Controls.Add(this.lblInitString);
            this.Controls.Add(this.cboCountry);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.cboDaloModem);
            this.Controls.Add(this.lblDaloModem);
            this.Name = "frmDaloModem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmDaloModem_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblDaloModem;
        private System.Windows.Forms.ComboBox cboDaloModem;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.ComboBox cboCountry;
        private System.Windows.Forms.Label lblInitString;
        private System.Windows.Forms.TextBox txtBoxInitString;
        private System.Windows.Forms.Button btnInitialize;
        private System.Windows.Forms.Label lblMaxDialTime;
        private System.Windows.Forms.ComboBox cboMaxDialTime;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtBoxMSNNummer;
        private System.Windows.Forms.Label lblMSNNummer;
    }
}
