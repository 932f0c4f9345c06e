namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmMailConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMailConfiguration));
            this.linkLabelGeneralSettings = new System.Windows.Forms.LinkLabel();
            this.linkLabelExtendedSettings = new System.Windows.Forms.LinkLabel();
            this.radioBtnLAN = new System.Windows.Forms.RadioButton();
            this.radioBtnRas = new System.Windows.Forms.RadioButton();
            this.grpBoxRas = new System.Windows.Forms.GroupBox();
            this.cboRasEntries = new System.Windows.Forms.ComboBox();
            this.txtBoxSender = new System.Windows.Forms.TextBox();
            this.lblSender = new System.Windows.Forms.Label();
            this.txtBoxSmtpServer = new System.Windows.Forms.TextBox();
            this.lblSmtpServer = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.grpBoxGeneralSettings = new System.Windows.Forms.GroupBox();
            this.grpBoxExtendedSettings = new System.Windows.Forms.GroupBox();
            this.chkBoxSSL = new System.Windows.Forms.CheckBox();
            this.lblSSL = new System.Windows.Forms.Label();
            this.btnDefault = new System.Windows.Forms.Button();
            this.txtBoxSMTPPort = new System.Windows.Forms.TextBox();
            this.lblSMTPPort = new System.Windows.Forms.Label();
            this.txtBoxPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtBoxUserName = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtBoxPOP3Server = new System.Windows.Forms.TextBox();
            this.txtBoxShownName = new System.Windows.Forms.TextBox();
            this.lblPOP3Server = new System.Windows.Forms.Label();
            this.chkBoxPOP3Login = new System.Windows.Forms.CheckBox();
            this.chkBoxSMTPLogin = new System.Windows.Forms.CheckBox();
            this.lblShownName = new System.Windows.Forms.Label();
            this.chkBoxLogEmail = new System.Windows.Forms.CheckBox();
            this.cboCheckServer = new System.Windows.Forms.ComboBox();
            this.lblCheckServer = new System.Windows.Forms.Label();
            this.cboCheckAddress = new System.Windows.Forms.ComboBox();
            this.lblCheckAddress = new System.Windows.Forms.Label();
            this.cboEncoding = new System.Windows.Forms.ComboBox();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.lblSeconds1 = new System.Windows.Forms.Label();
            this.txtBoxMessageTimeout = new System.Windows.Forms.TextBox();
            this.lblMessageTimeout = new System.Windows.Forms.Label();
            this.txtBoxConnectionTrials = new System.Windows.Forms.TextBox();
            this.lblConnectionTrials = new System.Windows.Forms.Label();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.txtBoxConnectionTimeout = new System.Windows.Forms.TextBox();
            this.lblConnectionTimeot = new System.Windows.Forms.Label();
            this.grpBoxRas.SuspendLayout();
            this.grpBoxGeneralSettings.SuspendLayout();
            this.grpBoxExtendedSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkLabelGeneralSettings
            // 
            resources.ApplyResources(this.linkLabelGeneralSettings, "linkLabelGeneralSettings");
            this.linkLabelGeneralSettings.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
            this.linkLabelGeneralSettings.Name = "linkLabelGeneralSettings";
            this.linkLabelGeneralSettings.TabStop = true;
            this.linkLabelGeneralSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGeneralSettings_LinkClicked);
            // 
            // linkLabelExtendedSettings
            // 
            resources.ApplyResources(this.linkLabelExtendedSettings, "linkLabelExtendedSettings");
            this.linkLabelExtendedSettings.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
            this.linkLabelExtendedSettings.Name = "linkLabelExtendedSettings";
            this.linkLabelExtendedSettings.TabStop = true;
            this.linkLabelExtendedSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelExtendedSettings_LinkClicked);
            // 
            // radioBtnLAN
            // 
            resources.ApplyResources(this.radioBtnLAN, "radioBtnLAN");
            this.radioBtnLAN.Name = "radioBtnLAN";
            this.radioBtnLAN.TabStop = true;
            this.radioBtnLAN.UseVisualStyleBackColor = true;
            this.radioBtnLAN.CheckedChanged += new System.EventHandler(this.radioBtnLAN_CheckedChanged);
            // 
            // radioBtnRas
            // 
            resources.ApplyResources(this.radioBtnRas, "radioBtnRas");
            this.radioBtnRas.Checked = true;
            this.radioBtnRas.Name = "radioBtnRas";
            this.radioBtnRas.TabStop = true;
            this.radioBtnRas.UseVisualStyleBackColor = true;
            this.radioBtnRas.CheckedChanged += new System.EventHandler(this.radioBtnRas_CheckedChanged);
            // 
            // grpBoxRas
            // 
            this.grpBoxRas.Controls.Add(this.cboRasEntries);
            resources.ApplyResources(this.grpBoxRas, "grpBoxRas");
            this.grpBoxRas.Name = "grpBoxRas";
            this.grpBoxRas.TabStop = false;
            // 
            // cboRasEntries
            // 
            this.cboRasEntries.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboRasEntries.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboRasEntries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRasEntries.FormattingEnabled = true;
            resources.ApplyResources(this.cboRasEntries, "cboRasEntries");
            this.cboRasEntries.Name = "cboRasEntries";
            this.cboRasEntries.SelectedIndexChanged += new System.EventHandler(this.cboRasEntries_SelectedIndexChanged);
            // 
            // txtBoxSender
            // 
            this.txtBoxSender.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtBoxSender, "txtBoxSender");
            this.txtBoxSender.Name = "txtBoxSender";
            this.txtBoxSender.Leave += new System.EventHandler(this.txtBoxSender_Leave);
            this.txtBoxSender.TextChanged += new System.EventHandler(this.txtBoxSender_TextChanged);
            // 
            // lblSender
            // 
            resources.ApplyResources(this.lblSender, "lblSender");
            this.lblSender.Name = "lblSender";
            // 
            // txtBoxSmtpServer
            // 
            this.txtBoxSmtpServer.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtBoxSmtpServer, "txtBoxSmtpServer");
            this.txtBoxSmtpServer.Name = "txtBoxSmtpServer";
            this.txtBoxSmtpServer.TextChanged += new System.EventHandler(this.txtBoxSmtpServer_TextChanged);
            // 
            // lblSmtpServer
            // 
            resources.ApplyResources(this.lblSmtpServer, "lblSmtpServer");
            this.lblSmtpServer.Name = "lblSmtpServer";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // grpBoxGeneralSettings
            // 
            this.grpBoxGeneralSettings.Controls.Add(this.txtBoxSender);
            this.grpBoxGeneralSettings.Controls.Add(this.radioBtnRas);
            this.grpBoxGeneralSettings.Controls.Add(this.lblSender);
            this.grpBoxGeneralSettings.Controls.Add(this.txtBoxSmtpServer);
            this.grpBoxGeneralSettings.Controls.Add(this.lblSmtpServer);
            this.grpBoxGeneralSettings.Controls.Add(this.grpBoxRas);
            this.grpBoxGeneralSettings.Controls.Add(this.radioBtnLAN);
            resources.ApplyResources(this.grpBoxGeneralSettings, "grpBoxGeneralSettings");
            this.grpBoxGeneralSettings.Name = "grpBoxGeneralSettings";
            this.grpBoxGeneralSettings.TabStop = false;
            // 
            // grpBoxExtendedSettings
            // 
            this.grpBoxExtendedSettings.Controls.Add(this.chkBoxSSL);
            this.grpBoxExtendedSettings.Controls.Add(this.lblSSL);
            this.grpBoxExtendedSettings.Controls.Add(this.btnDefault);
            this.grpBoxExtendedSettings.Controls.Add(this.txtBoxSMTPPort);
            this.grpBoxExtendedSettings.Controls.Add(this.lblSMTPPort);
            this.grpBoxExtendedSettings.Controls.Add(this.txtBoxPassword);
            this.grpBoxExtendedSettings.Controls.Add(this.lblPassword);
            this.grpBoxExtendedSettings.Controls.Add(this.txtBoxUserName);
            this.grpBoxExtendedSettings.Controls.Add(this.lblUserName);
            this.grpBoxExtendedSettings.Controls.Add(this.txtBoxPOP3Server);
            this.grpBoxExtendedSettings.Controls.Add(this.txtBoxShownName);
            this.grpBoxExtendedSettings.Controls.Add(this.lblPOP3Server);
            this.grpBoxExtendedSettings.Controls.Add(this.chkBoxPOP3Login);
            this.grpBoxExtendedSettings.Controls.Add(this.chkBoxSMTPLogin);
            this.grpBoxExtendedSettings.Controls.Add(this.lblShownName);
            resources.ApplyResources(this.grpBoxExtendedSettings, "grpBoxExtendedSettings");
            this.grpBoxExtendedSettings.Name = "grpBoxExtendedSettings";
            this.grpBoxExtendedSettings.TabStop = false;
            // 
            // chkBoxSSL
            // 
            resources.ApplyResources(this.chkBoxSSL, "chkBoxSSL");
            this.chkBoxSSL.Name = "chkBoxSSL";
            this.chkBoxSSL.UseVisualStyleBackColor = true;
            this.chkBoxSSL.CheckedChanged += new System.EventHandler(this.chkBoxSSL_CheckedChanged);
            // 
            // lblSSL
            // 
            resources.ApplyResources(this.lblSSL, "lblSSL");
            this.lblSSL.Name = "lblSSL";
            // 
            // btnDefault
            // 
            this.btnDefault.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = false;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // txtBoxSMTPPort
            // 
            resources.ApplyResources(this.txtBoxSMTPPort, "txtBoxSMTPPort");
            this.txtBoxSMTPPort.Name = "txtBoxSMTPPort";
            this.txtBoxSMTPPort.Leave += new System.EventHandler(this.txtBoxSMTPPort_Leave);
            this.txtBoxSMTPPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxSMTPPort_KeyPress);
            this.txtBoxSMTPPort.TextChanged += new System.EventHandler(this.txtBoxSMTPPort_TextChanged);
            // 
            // lblSMTPPort
            // 
            resources.ApplyResources(this.lblSMTPPort, "lblSMTPPort");
            this.lblSMTPPort.Name = "lblSMTPPort";
            // 
            // txtBoxPassword
            // 
            resources.ApplyResources(this.txtBoxPassword, "txtBoxPassword");
            this.txtBoxPassword.Name = "txtBoxPassword";
            this.txtBoxPassword.TextChanged += new System.EventHandler(this.txtBoxPassword_TextChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtBoxUserName
            // 
            resources.ApplyResources(this.txtBoxUserName, "txtBoxUserName");
            this.txtBoxUserName.Name = "txtBoxUserName";
            this.txtBoxUserName.TextChanged += new System.EventHandler(this.txtBoxUserName_TextChanged);
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // txtBoxPOP3Server
            // 
            resources.ApplyResources(this.txtBoxPOP3Server, "txtBoxPOP3Server");
            this.txtBoxPOP3Server.Name = "txtBoxPOP3Server";
            this.txtBoxPOP3Server.TextChanged += new System.EventHandler(this.txtBoxPOP3Server_TextChanged);
            // 
            // txtBoxShownName
            // 
            resources.ApplyResources(this.txtBoxShownName, "txtBoxShownName");
            this.txtBoxShownName.Name = "txtBoxShownName";
            this.txtBoxShownName.TextChanged += new System.EventHandler(this.txtBoxShownName_TextChanged);
            // 
            // lblPOP3Server
            // 
            resources.ApplyResources(this.lblPOP3Server, "lblPOP3Server");
            this.lblPOP3Server.Name = "lblPOP3Server";
            // 
            // chkBoxPOP3Login
            // 
            resources.ApplyResources(this.chkBoxPOP3Login, "chkBoxPOP3Login");
            this.chkBoxPOP3Login.Name = "chkBoxPOP3Login";
            this.chkBoxPOP3Login.UseVisualStyleBackColor = true;
            this.chkBoxPOP3Login.CheckedChanged += new System.EventHandler(this.chkBoxPOP3Login_CheckedChanged);
            // 
            // chkBoxSMTPLogin
            // 
            resources.ApplyResources(this.chkBoxSMTPLogin, "chkBoxSMTPLogin");
            this.chkBoxSMTPLogin.Name = "chkBoxSMTPLogin";
            this.chkBoxSMTPLogin.UseVisualStyleBackColor = true;
            this.chkBoxSMTPLogin.CheckedChanged += new System.EventHandler(this.chkBoxSMTPLogin_CheckedChanged);
            // 
            // lblShownName
            // 
            resources.ApplyResources(this.lblShownName, "lblShownName");
            this.lblShownName.Name = "lblShownName";
            // 
            // chkBoxLogEmail
            // 
            resources.ApplyResources(this.chkBoxLogEmail, "chkBoxLogEmail");
            this.chkBoxLogEmail.Name = "chkBoxLogEmail";
            this.chkBoxLogEmail.UseVisualStyleBackColor = true;
            // 
            // cboCheckServer
            // 
            this.cboCheckServer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboCheckServer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboCheckServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCheckServer.FormattingEnabled = true;
            this.cboCheckServer.Items.AddRange(new object[] {
            resources.GetString("cboCheckServer.Items"),
            resources.GetString("cboCheckServer.Items1"),
            resources.GetString("cboCheckServer.Items2"),
            resources.GetString("cboCheckServer.Items3")});
            resources.ApplyResources(this.cboCheckServer, "cboCheckServer");
            this.cboCheckServer.Name = "cboCheckServer";
            // 
            // lblCheckServer
            // 
            resources.ApplyResources(this.lblCheckServer, "lblCheckServer");
            this.lblCheckServer.Name = "lblCheckServer";
            // 
            // cboCheckAddress
            // 
            this.cboCheckAddress.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboCheckAddress.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboCheckAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCheckAddress.FormattingEnabled = true;
            this.cboCheckAddress.Items.AddRange(new object[] {
            resources.GetString("cboCheckAddress.Items"),
            resources.GetString("cboCheckAddress.Items1")});
            resources.ApplyResources(this.cboCheckAddress, "cboCheckAddress");
            this.cboCheckAddress.Name = "cboCheckAddress";
            // 
            // lblCheckAddress
            // 
            resources.ApplyResources(this.lblCheckAddress, "lblCheckAddress");
            this.lblCheckAddress.Name = "lblCheckAddress";
            // 
            // cboEncoding
            // 
            this.cboEncoding.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboEncoding.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEncoding.FormattingEnabled = true;
            this.cboEncoding.Items.AddRange(new object[] {
            resources.GetString("cboEncoding.Items"),
            resources.GetString("cboEncoding.Items1")});
            resources.ApplyResources(this.cboEncoding, "cboEncoding");
            this.cboEncoding.Name = "cboEncoding";
            // 
            // lblEncoding
            // 
            resources.ApplyResources(this.lblEncoding, "lblEncoding");
            this.lblEncoding.Name = "lblEncoding";
            // 
            // lblSeconds1
            // 
            resources.ApplyResources(this.lblSeconds1, "lblSeconds1");
            this.lblSeconds1.Name = "lblSeconds1";
            // 
            // txtBoxMessageTimeout
            // 
            resources.ApplyResources(this.txtBoxMessageTimeout, "txtBoxMessageTimeout");
            this.txtBoxMessageTimeout.Name = "txtBoxMessageTimeout";
            this.txtBoxMessageTimeout.Leave += new System.EventHandler(this.txtBoxMessageTimeout_Leave);
            this.txtBoxMessageTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxMessageTimeout_KeyPress);
            this.txtBoxMessageTimeout.TextChanged += new System.EventHandler(this.txtBoxMessageTimeout_TextChanged);
            // 
            // lblMessageTimeout
            // 
            resources.ApplyResources(this.lblMessageTimeout, "lblMessageTimeout");
            this.lblMessageTimeout.Name = "lblMessageTimeout";
            // 
            // txtBoxConnectionTrials
            // 
            resources.ApplyResources(this.txtBoxConnectionTrials, "txtBoxConnectionTrials");
            this.txtBoxConnectionTrials.Name = "txtBoxConnectionTrials";
            this.txtBoxConnectionTrials.Leave += new System.EventHandler(this.txtBoxConnectionTrials_Leave);
            this.txtBoxConnectionTrials.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxConnectionTrials_KeyPress);
            this.txtBoxConnectionTrials.TextChanged += new System.EventHandler(this.txtBoxConnectionTrials_TextChanged);
            // 
            // lblConnectionTrials
            // 
            resources.ApplyResources(this.lblConnectionTrials, "lblConnectionTrials");
            this.lblConnectionTrials.Name = "lblConnectionTrials";
            // 
            // lblSeconds
            // 
            resources.ApplyResources(this.lblSeconds, "lblSeconds");
            this.lblSeconds.Name = "lblSeconds";
            // 
            // txtBoxConnectionTimeout
            // 
            resources.ApplyResources(this.txtBoxConnectionTimeout, "txtBoxConnectionTimeout");
            this.txtBoxConnectionTimeout.Name = "txtBoxConnectionTimeout";
            this.txtBoxConnectionTimeout.Leave += new System.EventHandler(this.txtBoxConnectionTimeout_Leave);
            this.txtBoxConnectionTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxConnectionTimeout_KeyPress);
            // 
            // lblConnectionTimeot
            // 
            resources.ApplyResources(this.lblConnectionTimeot, "lblConnectionTimeot");
            this.lblConnectionTimeot.Name = "lblConnectionTimeot";
            // 
            // frmMailConfiguration
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxExtendedSettings);
            this.Controls.Add(this.grpBoxGeneralSettings);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblEncoding);
            this.Controls.Add(this.chkBoxLogEmail);
            this.Controls.Add(this.linkLabelExtendedSettings);
            this.Controls.Add(this.cboCheckServer);
            this.Controls.Add(this.linkLabelGeneralSettings);
            this.Controls.Add(this.lblCheckServer);
            this.Controls.Add(this.lblConnectionTimeot);
            this.Controls.Add(this.cboCheckAddress);
            this.Controls.Add(this.txtBoxConnectionTimeout);
            this.Controls.Add(this.lblCheckAddress);
            this.Controls.Add(this.cboEncoding);
            this.Controls.Add(this.lblSeconds);
            this.Controls.Add(this.lblConnectionTrials);
            this.Controls.Add(this.txtBoxConnectionTrials);
            this.Controls.Add(this.lblSeconds1);
            this.Controls.Add(this.lblMessageTimeout);
            this.Controls.Add(this.txtBoxMessageTimeout);
            this.Name = "frmMailConfiguration";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmMailConfiguration_Load);
            this.grpBoxRas.ResumeLayout(false);
            this.grpBoxGeneralSettings.ResumeLayout(false);
            this.grpBoxGeneralSettings.PerformLayout();
            this.grpBoxExtendedSettings.ResumeLayout(false);
            this.grpBoxExtendedSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.LinkLabel linkLabelGeneralSettings;
        private System.Windows.Forms.LinkLabel linkLabelExtendedSettings;
        private System.Windows.Forms.RadioButton radioBtnLAN;
        private System.Windows.Forms.RadioButton radioBtnRas;
        private System.Windows.Forms.GroupBox grpBoxRas;
        private System.Windows.Forms.ComboBox cboRasEntries;
        private System.Windows.Forms.TextBox txtBoxSender;
        private System.Windows.Forms.Label lblSender;
        private System.Windows.Forms.TextBox txtBoxSmtpServer;
        private System.Windows.Forms.Label lblSmtpServer;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox grpBoxGeneralSettings;
        private System.Windows.Forms.GroupBox grpBoxExtendedSettings;
        private System.Windows.Forms.CheckBox chkBoxPOP3Login;
        private System.Windows.Forms.CheckBox chkBoxSMTPLogin;
        private System.Windows.Forms.Label lblShownName;
        private System.Windows.Forms.Label lblPOP3Server;
        private System.Windows.Forms.TextBox txtBoxPOP3Server;
        private System.Windows.Forms.TextBox txtBoxShownName;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtBoxUserName;
        private System.Windows.Forms.Label lblMessageTimeout;
        private System.Windows.Forms.TextBox txtBoxConnectionTrials;
        private System.Windows.Forms.Label lblConnectionTrials;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.TextBox txtBoxConnectionTimeout;
        private System.Windows.Forms.Label lblConnectionTimeot;
        private System.Windows.Forms.TextBox txtBoxPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtBoxSMTPPort;
        private System.Windows.Forms.Label lblSMTPPort;
        private System.Windows.Forms.Label lblSeconds1;
        private System.Windows.Forms.TextBox txtBoxMessageTimeout;
        private System.Windows.Forms.ComboBox cboCheckAddress;
        private System.Windows.Forms.Label lblCheckAddress;
        private System.Windows.Forms.ComboBox cboEncoding;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.ComboBox cboCheckServer;
        private System.Windows.Forms.Label lblCheckServer;
        private System.Windows.Forms.CheckBox chkBoxLogEmail;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Label lblSSL;
        private System.Windows.Forms.CheckBox chkBoxSSL;
    }
}
