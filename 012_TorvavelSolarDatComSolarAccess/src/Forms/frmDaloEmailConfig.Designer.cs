#pragma warning disable 1591

namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
    partial class frmDaloEmailConfig {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaloEmailConfig));
            this.lblDFUDialNumber = new System.Windows.Forms.Label();
            this.txtBoxDFUDialNumber = new System.Windows.Forms.TextBox();
            this.txtBoxlDFUUsername = new System.Windows.Forms.TextBox();
            this.lblDFUUsername = new System.Windows.Forms.Label();
            this.txtBoxDFUPassword = new System.Windows.Forms.TextBox();
            this.lblDFUPassword = new System.Windows.Forms.Label();
            this.txtBoxSMTPServer = new System.Windows.Forms.TextBox();
            this.lblSMTPServer = new System.Windows.Forms.Label();
            this.txtBoxSendAddress = new System.Windows.Forms.TextBox();
            this.lblSendAddress = new System.Windows.Forms.Label();
            this.cboLogin = new System.Windows.Forms.ComboBox();
            this.lblLogin = new System.Windows.Forms.Label();
            this.txtBoxPOP3Server = new System.Windows.Forms.TextBox();
            this.lblPOP3Server = new System.Windows.Forms.Label();
            this.txtBoxServerUsername = new System.Windows.Forms.TextBox();
            this.lblServerUsername = new System.Windows.Forms.Label();
            this.txtBoxServerPassword = new System.Windows.Forms.TextBox();
            this.lblServerPassword = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDFUDialNumber
            // 
            resources.ApplyResources(this.lblDFUDialNumber, "lblDFUDialNumber");
            this.lblDFUDialNumber.Name = "lblDFUDialNumber";
            // 
            // txtBoxDFUDialNumber
            // 
            resources.ApplyResources(this.txtBoxDFUDialNumber, "txtBoxDFUDialNumber");
            this.txtBoxDFUDialNumber.Name = "txtBoxDFUDialNumber";
            this.txtBoxDFUDialNumber.Leave += new System.EventHandler(this.txtBoxDFUDialNumber_Leave);
            this.txtBoxDFUDialNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxDFUDialNumber_KeyPress);
            this.txtBoxDFUDialNumber.TextChanged += new System.EventHandler(this.txtBoxDFUDialNumber_TextChanged);
            // 
            // txtBoxlDFUUsername
            // 
            this.txtBoxlDFUUsername.AcceptsReturn = true;
            resources.ApplyResources(this.txtBoxlDFUUsername, "txtBoxlDFUUsername");
            this.txtBoxlDFUUsername.Name = "txtBoxlDFUUsername";
            this.txtBoxlDFUUsername.TextChanged += new System.EventHandler(this.txtBoxlDFUUsername_TextChanged);
            // 
            // lblDFUUsername
            // 
            resources.ApplyResources(this.lblDFUUsername, "lblDFUUsername");
            this.lblDFUUsername.Name = "lblDFUUsername";
            // 
            // txtBoxDFUPassword
            // 
            this.txtBoxDFUPassword.AcceptsReturn = true;
            resources.ApplyResources(this.txtBoxDFUPassword, "txtBoxDFUPassword");
            this.txtBoxDFUPassword.Name = "txtBoxDFUPassword";
            this.txtBoxDFUPassword.TextChanged += new System.EventHandler(this.txtBoxDFUPassword_TextChanged);
            // 
            // lblDFUPassword
            // 
            resources.ApplyResources(this.lblDFUPassword, "lblDFUPassword");
            this.lblDFUPassword.Name = "lblDFUPassword";
            // 
            // txtBoxSMTPServer
            // 
            resources.ApplyResources(this.txtBoxSMTPServer, "txtBoxSMTPServer");
            this.txtBoxSMTPServer.Name = "txtBoxSMTPServer";
            this.txtBoxSMTPServer.TextChanged += new System.EventHandler(this.txtBoxSMTPServer_TextChanged);
            // 
            // lblSMTPServer
            // 
            resources.ApplyResources(this.lblSMTPServer, "lblSMTPServer");
            this.lblSMTPServer.Name = "lblSMTPServer";
            // 
            // txtBoxSendAddress
            // 
            resources.ApplyResources(this.txtBoxSendAddress, "txtBoxSendAddress");
            this.txtBoxSendAddress.Name = "txtBoxSendAddress";
            this.txtBoxSendAddress.Leave += new System.EventHandler(this.txtBoxSendAddress_Leave);
            this.txtBoxSendAddress.TextChanged += new System.EventHandler(this.txtBoxSendAddress_TextChanged);
            // 
            // lblSendAddress
            // 
            resources.ApplyResources(this.lblSendAddress, "lblSendAddress");
            this.lblSendAddress.Name = "lblSendAddress";
            // 
            // cboLogin
            // 
            this.cboLogin.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboLogin.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboLogin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLogin.FormattingEnabled = true;
            this.cboLogin.Items.AddRange(new object[] {
            resources.GetString("cboLogin.Items"),
            resources.GetString("cboLogin.Items1"),
            resources.GetString("cboLogin.Items2")});
            resources.ApplyResources(this.cboLogin, "cboLogin");
            this.cboLogin.Name = "cboLogin";
            this.cboLogin.SelectedIndexChanged += new System.EventHandler(this.cboLogin_SelectedIndexChanged);
            // 
            // lblLogin
            // 
            resources.ApplyResources(this.lblLogin, "lblLogin");
            this.lblLogin.Name = "lblLogin";
            // 
            // txtBoxPOP3Server
            // 
            resources.ApplyResources(this.txtBoxPOP3Server, "txtBoxPOP3Server");
            this.txtBoxPOP3Server.Name = "txtBoxPOP3Server";
            this.txtBoxPOP3Server.TextChanged += new System.EventHandler(this.txtBoxPOP3Server_TextChanged);
            // 
            // lblPOP3Server
            // 
            resources.ApplyResources(this.lblPOP3Server, "lblPOP3Server");
            this.lblPOP3Server.Name = "lblPOP3Server";
            // 
            // txtBoxServerUsername
            // 
            resources.ApplyResources(this.txtBoxServerUsername, "txtBoxServerUsername");
            this.txtBoxServerUsername.Name = "txtBoxServerUsername";
            this.txtBoxServerUsername.TextChanged += new System.EventHandler(this.txtBoxServerUsername_TextChanged);
            // 
            // lblServerUsername
            // 
            resources.ApplyResources(this.lblServerUsername, "lblServerUsername");
            this.lblServerUsername.Name = "lblServerUsername";
            // 
            // txtBoxServerPassword
            // 
            resources.ApplyResources(this.txtBoxServerPassword, "txtBoxServerPassword");
            this.txtBoxServerPassword.Name = "txtBoxServerPassword";
            this.txtBoxServerPassword.TextChanged += new System.EventHandler(this.txtBoxServerPassword_TextChanged);
            // 
            // lblServerPassword
            // 
            resources.ApplyResources(this.lblServerPassword, "lblServerPassword");
            this.lblServerPassword.Name = "lblServerPassword";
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
            // frmDaloEmailConfig
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtBoxServerPassword);
            this.Controls.Add(this.lblServerPassword);
            this.Controls.Add(this.txtBoxServerUsername);
            this.Controls.Add(this.lblServerUsername);
            this.Controls.Add(this.txtBoxPOP3Server);
            this.Controls.Add(this.lblPOP3Server);
            this.Controls.Add(this.lblLogin);
            this.Controls.Add(this.cboLogin);
            this.Controls.Add(this.txtBoxSendAddress);
            this.Controls.Add(this.lblSendAddress);
            this.Controls.Add(this.txtBoxSMTPServer);
            this.Controls.Add(this.lblSMTPServer);
            this.Controls.Add(this.txtBoxDFUPassword);
            this.Controls.Add(this.lblDFUPassword);
            this.Controls.Add(this.txtBoxlDFUUsername);
            this.Controls.Add(this.lblDFUUsername);
            this.Controls.Add(this.txtBoxDFUDialNumber);
            this.Controls.Add(this.lblDFUDialNumber);
            this.Name = "frmDaloEmailConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmDaloEmailConfig_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDFUDialNumber;
        private System.Windows.Forms.TextBox txtBoxDFUDialNumber;
        private System.Windows.Forms.TextBox txtBoxlDFUUsername;
        private System.Windows.Forms.Label lblDFUUsername;
        private System.Windows.Forms.TextBox txtBoxDFUPassword;
        private System.Windows.Forms.Label lblDFUPassword;
        private System.Windows.Forms.TextBox txtBoxSMTPServer;
        private System.Windows.Forms.Label lblSMTPServer;
        private System.Windows.Forms.TextBox txtBoxSendAddress;
        private System.Windows.Forms.Label lblSendAddress;
        private System.Windows.Forms.ComboBox cboLogin;
        private System.Windows.Forms.Label lblLogin;
        private System.Windows.Forms.TextBox txtBoxPOP3Server;
        private System.Windows.Forms.Label lblPOP3Server;
        private System.Windows.Forms.TextBox txtBoxServerUsername;
        private System.Windows.Forms.Label lblServerUsername;
        private System.Windows.Forms.TextBox txtBoxServerPassword;
        private System.Windows.Forms.Label lblServerPassword;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
