/*
 * Shows two group boxes, one for the user password and one for the admin password, each with old,
 * new and repeated-new text boxes and its own save button. On load the form reads the stored user
 * password from the shared main-form instance. Each save handler then checks the connection,
 * compares the two new entries, verifies the old password through MyNode when one applies, and
 * writes the new value through ConfigDialog. MyNode and ConfigDialog must be set by the caller
 * before a save button is clicked, since the handlers use them directly. Editing any text box in a
 * group re-enables that group's save button.
 */
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
 
namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public class frmDaloPassword : Form
    {
        private IContainer components;
        private Label lblOldPassword;
        private Label lblNewPassword;
        private Label lblRepeatNewPassword;
        private TextBox txtBoxOldPassword;
        private TextBox txtBoxNewPassword;
        private TextBox txtBoxRepeatNewPassword;
        private TextBox txtBoxRepeatNewpasswordAdmin;
        private TextBox txtBoxNewPasswordAdmin;
        private TextBox txtBoxOldPasswordAdmin;
        private Label lblRepeatNewPasswordAdmin;
        private Label lblNewPasswordAdmin;
        private Label lblOldPasswordAdmin;
        private Button btnSaveUserPassword;
        private Button btnSaveAdminPassword;
        private GroupBox grpBoxAdminpassword;
        private GroupBox gBoxUserpassword;

        /// <summary>
        /// Copy of the module object's user password taken at load. A null or empty value means the
        /// old-password box is not checked before a user-password write.
        /// </summary>
        private string userPasswordOldDalo;

        /// <summary>
        /// Target of the item writes for both passwords. It is set from outside through
        /// ConfigDialog.
        /// </summary>
        private IConfigurationDialog _ConfigDialog;

        /// <summary>
        /// Used to verify the old user and admin passwords and to ask whether the admin password is
        /// active.
        /// </summary>
        private ISolarAccessPlugin _MyNode;

        public IConfigurationDialog ConfigDialog
        {
            get { return _ConfigDialog; }
            set { _ConfigDialog = value; }
        }

        public ISolarAccessPlugin MyNode
        {
            get { return _MyNode; }
            set { _MyNode = value; }
        }

        public frmDaloPassword() 
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and takes their texts and layout from the form's resources. It wires
        /// each text box's TextChanged to re-enable its own group's save button. The form is shown
        /// maximized, without a control box or taskbar entry.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDaloPassword));
            lblOldPassword = new Label();
            lblNewPassword = new Label();
            lblRepeatNewPassword = new Label();
            txtBoxOldPassword = new TextBox();
            txtBoxNewPassword = new TextBox();
            txtBoxRepeatNewPassword = new TextBox();
            txtBoxRepeatNewpasswordAdmin = new TextBox();
            txtBoxNewPasswordAdmin = new TextBox();
            txtBoxOldPasswordAdmin = new TextBox();
            lblRepeatNewPasswordAdmin = new Label();
            lblNewPasswordAdmin = new Label();
            lblOldPasswordAdmin = new Label();
            btnSaveUserPassword = new Button();
            btnSaveAdminPassword = new Button();
            grpBoxAdminpassword = new GroupBox();
            gBoxUserpassword = new GroupBox();
            grpBoxAdminpassword.SuspendLayout();
            gBoxUserpassword.SuspendLayout();
            SuspendLayout();
            // 
            // lblOldPassword
            // 
            resources.ApplyResources(lblOldPassword, "lblOldPassword");
            lblOldPassword.Name = "lblOldPassword";
            // 
            // lblNewPassword
            // 
            resources.ApplyResources(lblNewPassword, "lblNewPassword");
            lblNewPassword.Name = "lblNewPassword";
            // 
            // lblRepeatNewPassword
            // 
            resources.ApplyResources(lblRepeatNewPassword, "lblRepeatNewPassword");
            lblRepeatNewPassword.Name = "lblRepeatNewPassword";
            // 
            // txtBoxOldPassword
            // 
            resources.ApplyResources(txtBoxOldPassword, "txtBoxOldPassword");
            txtBoxOldPassword.Name = "txtBoxOldPassword";
            txtBoxOldPassword.TextChanged += new EventHandler(txtBoxOldPassword_TextChanged);
            // 
            // txtBoxNewPassword
            // 
            resources.ApplyResources(txtBoxNewPassword, "txtBoxNewPassword");
            txtBoxNewPassword.Name = "txtBoxNewPassword";
            txtBoxNewPassword.TextChanged += new EventHandler(txtBoxNewPassword_TextChanged);
            // 
            // txtBoxRepeatNewPassword
            // 
            resources.ApplyResources(txtBoxRepeatNewPassword, "txtBoxRepeatNewPassword");
            txtBoxRepeatNewPassword.Name = "txtBoxRepeatNewPassword";
            txtBoxRepeatNewPassword.TextChanged += new EventHandler(txtBoxRepeatNewPassword_TextChanged);
            // 
            // txtBoxRepeatNewpasswordAdmin
            // 
            resources.ApplyResources(txtBoxRepeatNewpasswordAdmin, "txtBoxRepeatNewpasswordAdmin");
            txtBoxRepeatNewpasswordAdmin.Name = "txtBoxRepeatNewpasswordAdmin";
            txtBoxRepeatNewpasswordAdmin.TextChanged += new EventHandler(txtBoxRepeatNewpasswordAdmin_TextChanged);
            // 
            // txtBoxNewPasswordAdmin
            // 
            resources.ApplyResources(txtBoxNewPasswordAdmin, "txtBoxNewPasswordAdmin");
            txtBoxNewPasswordAdmin.Name = "txtBoxNewPasswordAdmin";
            txtBoxNewPasswordAdmin.TextChanged += new EventHandler(txtBoxNewPasswordAdmin_TextChanged);
            // 
            // txtBoxOldPasswordAdmin
            // 
            resources.ApplyResources(txtBoxOldPasswordAdmin, "txtBoxOldPasswordAdmin");
            txtBoxOldPasswordAdmin.Name = "txtBoxOldPasswordAdmin";
            txtBoxOldPasswordAdmin.TextChanged += new EventHandler(txtBoxOldPasswordAdmin_TextChanged);
            // 
            // lblRepeatNewPasswordAdmin
            // 
            resources.ApplyResources(lblRepeatNewPasswordAdmin, "lblRepeatNewPasswordAdmin");
            lblRepeatNewPasswordAdmin.Name = "lblRepeatNewPasswordAdmin";
            // 
            // lblNewPasswordAdmin
            // 
            resources.ApplyResources(lblNewPasswordAdmin, "lblNewPasswordAdmin");
            lblNewPasswordAdmin.Name = "lblNewPasswordAdmin";
            // 
            // lblOldPasswordAdmin
            // 
            resources.ApplyResources(lblOldPasswordAdmin, "lblOldPasswordAdmin");
            lblOldPasswordAdmin.Name = "lblOldPasswordAdmin";
            // 
            // btnSaveUserPassword
            // 
            btnSaveUserPassword.BackColor = SystemColors.Control;
            resources.ApplyResources(btnSaveUserPassword, "btnSaveUserPassword");
            btnSaveUserPassword.Name = "btnSaveUserPassword";
            btnSaveUserPassword.UseVisualStyleBackColor = false;
            btnSaveUserPassword.Click += new EventHandler(btnSaveUserPassword_Click);
            // 
            // btnSaveAdminPassword
            // 
            btnSaveAdminPassword.BackColor = SystemColors.Control;
            resources.ApplyResources(btnSaveAdminPassword, "btnSaveAdminPassword");
            btnSaveAdminPassword.Name = "btnSaveAdminPassword";
            btnSaveAdminPassword.UseVisualStyleBackColor = false;
            btnSaveAdminPassword.Click += new EventHandler(btnSaveAdminPassword_Click);
            // 
            // grpBoxAdminpassword
            // 
            grpBoxAdminpassword.Controls.Add(btnSaveAdminPassword);
            grpBoxAdminpassword.Controls.Add(txtBoxRepeatNewpasswordAdmin);
            grpBoxAdminpassword.Controls.Add(txtBoxNewPasswordAdmin);
            grpBoxAdminpassword.Controls.Add(txtBoxOldPasswordAdmin);
            grpBoxAdminpassword.Controls.Add(lblRepeatNewPasswordAdmin);
            grpBoxAdminpassword.Controls.Add(lblNewPasswordAdmin);
            grpBoxAdminpassword.Controls.Add(lblOldPasswordAdmin);
            resources.ApplyResources(grpBoxAdminpassword, "grpBoxAdminpassword");
            grpBoxAdminpassword.Name = "grpBoxAdminpassword";
            grpBoxAdminpassword.TabStop = false;
            // 
            // gBoxUserpassword
            // 
            gBoxUserpassword.Controls.Add(btnSaveUserPassword);
            gBoxUserpassword.Controls.Add(txtBoxRepeatNewPassword);
            gBoxUserpassword.Controls.Add(txtBoxNewPassword);
            gBoxUserpassword.Controls.Add(txtBoxOldPassword);
            gBoxUserpassword.Controls.Add(lblRepeatNewPassword);
            gBoxUserpassword.Controls.Add(lblNewPassword);
            gBoxUserpassword.Controls.Add(lblOldPassword);
            resources.ApplyResources(gBoxUserpassword, "gBoxUserpassword");
            gBoxUserpassword.Name = "gBoxUserpassword";
            gBoxUserpassword.TabStop = false;
            // 
            // frmDaloPassword
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.White;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(gBoxUserpassword);
            Controls.Add(grpBoxAdminpassword);
            Name = "frmDaloPassword";
            ShowIcon = false;
            ShowInTaskbar = false;
            WindowState = FormWindowState.Maximized;
            Load += new EventHandler(frmDaloPassword_Load);
            grpBoxAdminpassword.ResumeLayout(false);
            grpBoxAdminpassword.PerformLayout();
            gBoxUserpassword.ResumeLayout(false);
            gBoxUserpassword.PerformLayout();
            ResumeLayout(false);
        }

        #region method

        private static void ShowMessageBox(string text)
        {
            // Every message uses the resource string "Torvavel.SolarAccess" as its caption and
            // shows an information icon.
            MessageBox.Show(text, ResourceText.GetString("Torvavel.SolarAccess"),MessageBoxButtons.OK,MessageBoxIcon.Asterisk );
        }

        #endregion

        #region Eventhandling

        private void btnSaveUserPassword_Click(object sender, EventArgs e)
        {
            // The button is disabled first, so further clicks do nothing until a user text box
            // changes again. Every early return below leaves it disabled.
            btnSaveUserPassword.Enabled = false;

            // The whole save is gated by the main instance's connection check. Without a
            // connection, only a message is shown and nothing is written.
            if (frmMain.myInstance.IsConnected(true))
            {
                //Passwort identisch
                if (!txtBoxNewPassword.Text.Equals(txtBoxRepeatNewPassword.Text))
                {
                    ShowMessageBox(ResourceText.GetString("PasswordsDoesntMatch"));
                    txtBoxNewPassword.Focus();
                    return;
                }

                //altes Passwort vorhanden
                if (!(string.IsNullOrEmpty(userPasswordOldDalo)))
                 {
                     //passwort vorhanden
                     if (MyNode.DaLoPassword(txtBoxOldPassword.Text) != 6)
                     {
                         ShowMessageBox(ResourceText.GetString("PasswordIsWrong"));
                         txtBoxOldPassword.Focus();
                         return;
                     }

                     //Passwort Überschreiben
                     if (!ConfigDialog.SetStrItemValue(201,txtBoxNewPassword.Text))
                     {
                         ShowMessageBox(ResourceText.GetString("NetworkError")+"\n"+ResourceText.GetString("PasswordNotSet"));
                         return;
                     }
                     //Passwort im Modulobjekt merken
                     frmMain.myInstance.cModuleObject.DaloUserPassword = txtBoxNewPassword.Text;
                     MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                 else
                 {
                     //Passwort Überschreiben
                     if (!ConfigDialog.SetStrItemValue(201, txtBoxNewPassword.Text))
                     {
                         ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("PasswordNotSet"));
                         return;
                     }
                     
                     //Passwort im Modulobjekt merken
                     frmMain.myInstance.cModuleObject.DaloUserPassword = txtBoxNewPassword.Text;
                     MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                 }
            }
            else   //!frmMain.myInstance.IsConnected
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
            }
        }

        private void btnSaveAdminPassword_Click(object sender, EventArgs e)
        {
            // Disabled the same way as the user button; only editing an admin text box re-enables
            // it.
            btnSaveAdminPassword.Enabled = false;

            if (frmMain.myInstance.IsConnected(true))
            {
                //Passwort identisch
                if (!txtBoxNewPasswordAdmin.Text.Equals(txtBoxRepeatNewpasswordAdmin.Text))
                {
                    ShowMessageBox(ResourceText.GetString("PasswordsDoesntMatch"));
                    txtBoxNewPasswordAdmin.Focus();
                    return;
                }

                //Prüfung alte Passwort, wenn admin aktiv
                if (MyNode.DaLoMasterPasswordActiv())
                {
                    // As with the user password, any result other than 6 counts as a wrong old
                    // password.
                    if (MyNode.DaLoMasterPassword(txtBoxOldPasswordAdmin.Text) != 6 )
                    {
                        ShowMessageBox(ResourceText.GetString("PasswordIsWrong"));
                        txtBoxOldPasswordAdmin.Focus();
                        return;
                    }

                    //Passwort Überschreiben
                    if ( !ConfigDialog.SetStrItemValue(510,txtBoxNewPasswordAdmin.Text))
                    {
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("PasswordNotSet"));
                        return;
                    }

                    MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);  
                }

                 else  //admin aus
                {
                    //Passwort Überschreiben
                    if (!ConfigDialog.SetStrItemValue(510, txtBoxNewPasswordAdmin.Text))
                     {
                         ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("PasswordNotSet"));
                         return;
                     }
                    
                     MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                 }
            }
             else //!frmMain.myInstance.IsConnected
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
            }
        }

        #endregion 
        
        /// <summary>
        /// ResourceText is initialized here, before any handler looks up strings. The stored user
        /// password is read only once, so a change made elsewhere after load is not seen by this
        /// form.
        /// </summary>
        private void frmDaloPassword_Load(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();
            userPasswordOldDalo = frmMain.myInstance.cModuleObject.DaloUserPassword;
        }

        #region enable btnSave (true) at TextChanged

        /// <summary>
        /// Any edit in an admin box re-enables the admin save button, even one that clears the box.
        /// </summary>
        private void txtBoxNewPasswordAdmin_TextChanged(object sender, EventArgs e)
        {
            btnSaveAdminPassword.Enabled = true;
        }

        private void txtBoxOldPassword_TextChanged(object sender, EventArgs e)
        {
            // Each of the three user boxes re-enables the user save button on any change.
            btnSaveUserPassword.Enabled = true;
        }

        private void txtBoxNewPassword_TextChanged(object sender, EventArgs e)
        {
            btnSaveUserPassword.Enabled = true;
        }

        private void txtBoxRepeatNewPassword_TextChanged(object sender, EventArgs e)
        {
            btnSaveUserPassword.Enabled = true;
        }

        private void txtBoxOldPasswordAdmin_TextChanged(object sender, EventArgs e)
        {
            btnSaveAdminPassword.Enabled = true;
        }

        private void txtBoxRepeatNewpasswordAdmin_TextChanged(object sender, EventArgs e)
        {
            btnSaveAdminPassword.Enabled = true;
        }

        #endregion
    }
}
