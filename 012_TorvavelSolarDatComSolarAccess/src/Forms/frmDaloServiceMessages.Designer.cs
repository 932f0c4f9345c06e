namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmDaloServiceMessages
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaloServiceMessages));
            this.cboServiceMessage = new System.Windows.Forms.ComboBox();
            this.cboSendTime = new System.Windows.Forms.ComboBox();
            this.lblSendTime = new System.Windows.Forms.Label();
            this.lblSystemId = new System.Windows.Forms.Label();
            this.txtBoxSystemIdentity = new System.Windows.Forms.TextBox();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this.cboTimeZone = new System.Windows.Forms.ComboBox();
            this.chkBoxSMS = new System.Windows.Forms.CheckBox();
            this.txtBoxSMSReceiver = new System.Windows.Forms.TextBox();
            this.grpBoxSMS = new System.Windows.Forms.GroupBox();
            this.btnTestSMS = new System.Windows.Forms.Button();
            this.lblReceiver = new System.Windows.Forms.Label();
            this.grpBoxFax = new System.Windows.Forms.GroupBox();
            this.btnTestFax = new System.Windows.Forms.Button();
            this.lblFaxReceiver = new System.Windows.Forms.Label();
            this.chkBoxFax = new System.Windows.Forms.CheckBox();
            this.txtBoxFaxReceiver = new System.Windows.Forms.TextBox();
            this.grpBoxMail = new System.Windows.Forms.GroupBox();
            this.btnTestEmail = new System.Windows.Forms.Button();
            this.lblMailReceiver = new System.Windows.Forms.Label();
            this.chkBoxEMail = new System.Windows.Forms.CheckBox();
            this.txtBoxMailReceiver = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBoxServiceMessages = new System.Windows.Forms.GroupBox();
            this.linkLblServiceMessages = new System.Windows.Forms.LinkLabel();
            this.grpBoxServieLed = new System.Windows.Forms.GroupBox();
            this.btnLedReset = new System.Windows.Forms.Button();
            this.btnLedTest = new System.Windows.Forms.Button();
            this.chkBoxServiceLed = new System.Windows.Forms.CheckBox();
            this.linkLblServiceLed = new System.Windows.Forms.LinkLabel();
            this.grpBoxSMS.SuspendLayout();
            this.grpBoxFax.SuspendLayout();
            this.grpBoxMail.SuspendLayout();
            this.grpBoxServiceMessages.SuspendLayout();
            this.grpBoxServieLed.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboServiceMessage
            // 
            this.cboServiceMessage.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboServiceMessage.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboServiceMessage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboServiceMessage.FormattingEnabled = true;
            this.cboServiceMessage.Items.AddRange(new object[] {
            resources.GetString("cboServiceMessage.Items"),
            resources.GetString("cboServiceMessage.Items1"),
            resources.GetString("cboServiceMessage.Items2")});
            resources.ApplyResources(this.cboServiceMessage, "cboServiceMessage");
            this.cboServiceMessage.Name = "cboServiceMessage";
            this.cboServiceMessage.SelectedIndexChanged += new System.EventHandler(this.cboServiceMessage_SelectedIndexChanged);
            // 
            // cboSendTime
            // 
            this.cboSendTime.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboSendTime.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboSendTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSendTime.FormattingEnabled = true;
            this.cboSendTime.Items.AddRange(new object[] {
            resources.GetString("cboSendTime.Items"),
            resources.GetString("cboSendTime.Items1"),
            resources.GetString("cboSendTime.Items2"),
            resources.GetString("cboSendTime.Items3"),
            resources.GetString("cboSendTime.Items4"),
            resources.GetString("cboSendTime.Items5"),
            resources.GetString("cboSendTime.Items6"),
            resources.GetString("cboSendTime.Items7"),
            resources.GetString("cboSendTime.Items8"),
            resources.GetString("cboSendTime.Items9"),
            resources.GetString("cboSendTime.Items10"),
            resources.GetString("cboSendTime.Items11"),
            resources.GetString("cboSendTime.Items12"),
            resources.GetString("cboSendTime.Items13"),
            resources.GetString("cboSendTime.Items14"),
            resources.GetString("cboSendTime.Items15"),
            resources.GetString("cboSendTime.Items16"),
            resources.GetString("cboSendTime.Items17"),
            resources.GetString("cboSendTime.Items18"),
            resources.GetString("cboSendTime.Items19"),
            resources.GetString("cboSendTime.Items20"),
            resources.GetString("cboSendTime.Items21"),
            resources.GetString("cboSendTime.Items22"),
            resources.GetString("cboSendTime.Items23")});
            resources.ApplyResources(this.cboSendTime, "cboSendTime");
            this.cboSendTime.Name = "cboSendTime";
            this.cboSendTime.SelectedIndexChanged += new System.EventHandler(this.cboSendTime_SelectedIndexChanged);
            // 
            // lblSendTime
            // 
            resources.ApplyResources(this.lblSendTime, "lblSendTime");
            this.lblSendTime.Name = "lblSendTime";
            // 
            // lblSystemId
            // 
            resources.ApplyResources(this.lblSystemId, "lblSystemId");
            this.lblSystemId.Name = "lblSystemId";
            // 
            // txtBoxSystemIdentity
            // 
            resources.ApplyResources(this.txtBoxSystemIdentity, "txtBoxSystemIdentity");
            this.txtBoxSystemIdentity.Name = "txtBoxSystemIdentity";
            this.txtBoxSystemIdentity.TextChanged += new System.EventHandler(this.txtBoxSystemIdentity_TextChanged);
            // 
            // lblTimeZone
            // 
            resources.ApplyResources(this.lblTimeZone, "lblTimeZone");
            this.lblTimeZone.Name = "lblTimeZone";
            // 
            // cboTimeZone
            // 
            this.cboTimeZone.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboTimeZone.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTimeZone.FormattingEnabled = true;
            resources.ApplyResources(this.cboTimeZone, "cboTimeZone");
            this.cboTimeZone.Name = "cboTimeZone";
            this.cboTimeZone.SelectedIndexChanged += new System.EventHandler(this.cboTimeZone_SelectedIndexChanged);
            // 
            // chkBoxSMS
            // 
            resources.ApplyResources(this.chkBoxSMS, "chkBoxSMS");
            this.chkBoxSMS.Name = "chkBoxSMS";
            this.chkBoxSMS.UseVisualStyleBackColor = true;
            this.chkBoxSMS.CheckedChanged += new System.EventHandler(this.chkBoxSMS_CheckedChanged);
            // 
            // txtBoxSMSReceiver
            // 
            this.txtBoxSMSReceiver.AcceptsReturn = true;
            resources.ApplyResources(this.txtBoxSMSReceiver, "txtBoxSMSReceiver");
            this.txtBoxSMSReceiver.Name = "txtBoxSMSReceiver";
            this.txtBoxSMSReceiver.Leave += new System.EventHandler(this.txtBoxSMSReceiver_Leave);
            this.txtBoxSMSReceiver.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxSMSReceiver_KeyPress);
            this.txtBoxSMSReceiver.TextChanged += new System.EventHandler(this.txtBoxSMSReceiver_TextChanged);
            // 
            // grpBoxSMS
            // 
            this.grpBoxSMS.Controls.Add(this.btnTestSMS);
            this.grpBoxSMS.Controls.Add(this.lblReceiver);
            this.grpBoxSMS.Controls.Add(this.chkBoxSMS);
            this.grpBoxSMS.Controls.Add(this.txtBoxSMSReceiver);
            resources.ApplyResources(this.grpBoxSMS, "grpBoxSMS");
            this.grpBoxSMS.Name = "grpBoxSMS";
            this.grpBoxSMS.TabStop = false;
            // 
            // btnTestSMS
            // 
            this.btnTestSMS.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnTestSMS, "btnTestSMS");
            this.btnTestSMS.Name = "btnTestSMS";
            this.btnTestSMS.UseVisualStyleBackColor = false;
            this.btnTestSMS.Click += new System.EventHandler(this.btnTestSMS_Click);
            // 
            // lblReceiver
            // 
            resources.ApplyResources(this.lblReceiver, "lblReceiver");
            this.lblReceiver.Name = "lblReceiver";
            // 
            // grpBoxFax
            // 
            this.grpBoxFax.Controls.Add(this.btnTestFax);
            this.grpBoxFax.Controls.Add(this.lblFaxReceiver);
            this.grpBoxFax.Controls.Add(this.chkBoxFax);
            this.grpBoxFax.Controls.Add(this.txtBoxFaxReceiver);
            resources.ApplyResources(this.grpBoxFax, "grpBoxFax");
            this.grpBoxFax.Name = "grpBoxFax";
            this.grpBoxFax.TabStop = false;
            // 
            // btnTestFax
            // 
            this.btnTestFax.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnTestFax, "btnTestFax");
            this.btnTestFax.Name = "btnTestFax";
            this.btnTestFax.UseVisualStyleBackColor = false;
            this.btnTestFax.Click += new System.EventHandler(this.btnTestFax_Click);
            // 
            // lblFaxReceiver
            // 
            resources.ApplyResources(this.lblFaxReceiver, "lblFaxReceiver");
            this.lblFaxReceiver.Name = "lblFaxReceiver";
            this.lblFaxReceiver.Tag = "";
            // 
            // chkBoxFax
            // 
            resources.ApplyResources(this.chkBoxFax, "chkBoxFax");
            this.chkBoxFax.Name = "chkBoxFax";
            this.chkBoxFax.UseVisualStyleBackColor = true;
            this.chkBoxFax.CheckedChanged += new System.EventHandler(this.chkBoxFax_CheckedChanged);
            // 
            // txtBoxFaxReceiver
            // 
            resources.ApplyResources(this.txtBoxFaxReceiver, "txtBoxFaxReceiver");
            this.txtBoxFaxReceiver.Name = "txtBoxFaxReceiver";
            this.txtBoxFaxReceiver.Leave += new System.EventHandler(this.txtBoxFaxReceiver_Leave);
            this.txtBoxFaxReceiver.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxFaxReceiver_KeyPress);
            this.txtBoxFaxReceiver.TextChanged += new System.EventHandler(this.txtBoxFaxReceiver_TextChanged);
            // 
            // grpBoxMail
            // 
            this.grpBoxMail.Controls.Add(this.btnTestEmail);
            this.grpBoxMail.Controls.Add(this.lblMailReceiver);
            this.grpBoxMail.Controls.Add(this.chkBoxEMail);
            this.grpBoxMail.Controls.Add(this.txtBoxMailReceiver);
            resources.ApplyResources(this.grpBoxMail, "grpBoxMail");
            this.grpBoxMail.Name = "grpBoxMail";
            this.grpBoxMail.TabStop = false;
            // 
            // btnTestEmail
            // 
            this.btnTestEmail.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnTestEmail, "btnTestEmail");
            this.btnTestEmail.Name = "btnTestEmail";
            this.btnTestEmail.UseVisualStyleBackColor = false;
            this.btnTestEmail.Click += new System.EventHandler(this.btnTestEmail_Click);
            // 
            // lblMailReceiver
            // 
            resources.ApplyResources(this.lblMailReceiver, "lblMailReceiver");
            this.lblMailReceiver.Name = "lblMailReceiver";
            this.lblMailReceiver.Tag = "";
            // 
            // chkBoxEMail
            // 
            resources.ApplyResources(this.chkBoxEMail, "chkBoxEMail");
            this.chkBoxEMail.Name = "chkBoxEMail";
            this.chkBoxEMail.UseVisualStyleBackColor = true;
            this.chkBoxEMail.CheckedChanged += new System.EventHandler(this.chkBoxEMail_CheckedChanged);
            // 
            // txtBoxMailReceiver
            // 
            resources.ApplyResources(this.txtBoxMailReceiver, "txtBoxMailReceiver");
            this.txtBoxMailReceiver.Name = "txtBoxMailReceiver";
            this.txtBoxMailReceiver.Leave += new System.EventHandler(this.txtBoxMailReceiver_Leave);
            this.txtBoxMailReceiver.TextChanged += new System.EventHandler(this.txtBoxMailReceiver_TextChanged);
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
            // grpBoxServiceMessages
            // 
            this.grpBoxServiceMessages.Controls.Add(this.cboSendTime);
            this.grpBoxServiceMessages.Controls.Add(this.cboServiceMessage);
            this.grpBoxServiceMessages.Controls.Add(this.lblSendTime);
            this.grpBoxServiceMessages.Controls.Add(this.grpBoxMail);
            this.grpBoxServiceMessages.Controls.Add(this.lblSystemId);
            this.grpBoxServiceMessages.Controls.Add(this.grpBoxFax);
            this.grpBoxServiceMessages.Controls.Add(this.txtBoxSystemIdentity);
            this.grpBoxServiceMessages.Controls.Add(this.grpBoxSMS);
            this.grpBoxServiceMessages.Controls.Add(this.lblTimeZone);
            this.grpBoxServiceMessages.Controls.Add(this.cboTimeZone);
            resources.ApplyResources(this.grpBoxServiceMessages, "grpBoxServiceMessages");
            this.grpBoxServiceMessages.Name = "grpBoxServiceMessages";
            this.grpBoxServiceMessages.TabStop = false;
            // 
            // linkLblServiceMessages
            // 
            resources.ApplyResources(this.linkLblServiceMessages, "linkLblServiceMessages");
            this.linkLblServiceMessages.LinkColor = System.Drawing.Color.FromArgb(64, 128, 192);
            this.linkLblServiceMessages.Name = "linkLblServiceMessages";
            this.linkLblServiceMessages.TabStop = true;
            this.linkLblServiceMessages.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblServiceMessages_LinkClicked);
            // 
            // grpBoxServieLed
            // 
            this.grpBoxServieLed.Controls.Add(this.btnLedReset);
            this.grpBoxServieLed.Controls.Add(this.btnLedTest);
            this.grpBoxServieLed.Controls.Add(this.chkBoxServiceLed);
            resources.ApplyResources(this.grpBoxServieLed, "grpBoxServieLed");
            this.grpBoxServieLed.Name = "grpBoxServieLed";
            this.grpBoxServieLed.TabStop = false;
            // 
            // btnLedReset
            // 
            this.btnLedReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnLedReset, "btnLedReset");
            this.btnLedReset.Name = "btnLedReset";
            this.btnLedReset.UseVisualStyleBackColor = false;
            this.btnLedReset.Click += new System.EventHandler(this.btnLedReset_Click);
            // 
            // btnLedTest
            // 
            this.btnLedTest.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnLedTest, "btnLedTest");
            this.btnLedTest.Name = "btnLedTest";
            this.btnLedTest.UseVisualStyleBackColor = false;
            this.btnLedTest.Click += new System.EventHandler(this.btnLedTest_Click);
            // 
            // chkBoxServiceLed
            // 
            resources.ApplyResources(this.chkBoxServiceLed, "chkBoxServiceLed");
            this.chkBoxServiceLed.Name = "chkBoxServiceLed";
            this.chkBoxServiceLed.UseVisualStyleBackColor = true;
            this.chkBoxServiceLed.CheckedChanged += new System.EventHandler(this.chkBoxServiceLed_CheckedChanged);
            // 
            // linkLblServiceLed
            // 
            resources.ApplyResources(this.linkLblServiceLed, "linkLblServiceLed");
            this.linkLblServiceLed.LinkColor = System.Drawing.Color.FromArgb(64, 128, 192);
            this.linkLblServiceLed.Name = "linkLblServiceLed";
            this.linkLblServiceLed.TabStop = true;
            this.linkLblServiceLed.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblServiceLed_LinkClicked);
            // 
            // frmDaloServiceMessages
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.linkLblServiceLed);
            this.Controls.Add(this.grpBoxServieLed);
            this.Controls.Add(this.linkLblServiceMessages);
            this.Controls.Add(this.grpBoxServiceMessages);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Name = "frmDaloServiceMessages";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmDaloServiceMessages_Load);
            this.grpBoxSMS.ResumeLayout(false);
            this.grpBoxSMS.PerformLayout();
            this.grpBoxFax.ResumeLayout(false);
            this.grpBoxFax.PerformLayout();
            this.grpBoxMail.ResumeLayout(false);
            this.grpBoxMail.PerformLayout();
            this.grpBoxServiceMessages.ResumeLayout(false);
            this.grpBoxServiceMessages.PerformLayout();
            this.grpBoxServieLed.ResumeLayout(false);
            this.grpBoxServieLed.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cboServiceMessage;
        private System.Windows.Forms.ComboBox cboSendTime;
        private System.Windows.Forms.Label lblSendTime;
        private System.Windows.Forms.Label lblSystemId;
        private System.Windows.Forms.TextBox txtBoxSystemIdentity;
        private System.Windows.Forms.Label lblTimeZone;
        private System.Windows.Forms.ComboBox cboTimeZone;
        private System.Windows.Forms.CheckBox chkBoxSMS;
        private System.Windows.Forms.TextBox txtBoxSMSReceiver;
        private System.Windows.Forms.GroupBox grpBoxSMS;
        private System.Windows.Forms.Label lblReceiver;
        private System.Windows.Forms.Button btnTestSMS;
        private System.Windows.Forms.GroupBox grpBoxFax;
        private System.Windows.Forms.Button btnTestFax;
        private System.Windows.Forms.Label lblFaxReceiver;
        private System.Windows.Forms.CheckBox chkBoxFax;
        private System.Windows.Forms.TextBox txtBoxFaxReceiver;
        private System.Windows.Forms.GroupBox grpBoxMail;
        private System.Windows.Forms.Button btnTestEmail;
        private System.Windows.Forms.Label lblMailReceiver;
        private System.Windows.Forms.CheckBox chkBoxEMail;
        private System.Windows.Forms.TextBox txtBoxMailReceiver;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpBoxServiceMessages;
        private System.Windows.Forms.LinkLabel linkLblServiceMessages;
        private System.Windows.Forms.GroupBox grpBoxServieLed;
        private System.Windows.Forms.Button btnLedReset;
        private System.Windows.Forms.Button btnLedTest;
        private System.Windows.Forms.CheckBox chkBoxServiceLed;
        private System.Windows.Forms.LinkLabel linkLblServiceLed;
    }
}
