/*
 * Lets the user view and edit the mail settings kept in the application's user settings: Load
 * copies a stored MailConfig into the controls, and btnSave_Click copies the controls back and
 * saves. Load first fills the dial-up list from Ras.RasEntry.GetEntrys, then reads
 * userSettings.Mail into mConfig and either shows each field or falls back to LoadDefaultValues.
 * Load ends by disabling btnSave, so only later edits, through the change handlers, turn it on
 * again. btnSave_Click maps combo indexes to enum values in the same order Load uses.
 * ValidMailAddress links the sender-address check to saving, and two link labels switch which
 * settings group box is visible.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using SM = Torvavel.Solar.DatCom.Resource.ResourceText;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmMailConfiguration : Form
    {
        /// <summary>
        /// Created in Load and used again by btnSave_Click, which assigns Mail and calls Save on
        /// this same instance, so Load must run before a save.
        /// </summary>
        private Torvavel.Solar.DatCom.SolarAccess.Properties.Settings userSettings;
        /// <summary>
        /// Holds the loaded configuration, or null when reading failed or nothing was stored.
        /// btnSave_Click creates a new MailConfig in that case; any field the form does not write
        /// keeps what the loaded object held.
        /// </summary>
        private Torvavel.Solar.DatCom.SolarAccess.Classes.MailConfig mConfig;
        /// <summary>
        /// Set false by txtBoxSender_Leave when a nonempty sender fails validation and true when
        /// one passes. It starts true, so a form whose sender was never edited can be saved;
        /// btnSave_Click returns early while it is false.
        /// </summary>
        private Boolean ValidMailAddress = true;

        public frmMailConfiguration()
        {
            InitializeComponent();
        }

        private void frmMailConfiguration_Load(object sender, EventArgs e)
        {
            try
            {
                // Try Ras Entries
                cboRasEntries.Items.Clear();
                Ras.RasEntry[] RasEntries = Ras.RasEntry.GetEntrys();
                foreach (Ras.RasEntry Entry in RasEntries)
                {
                    this.cboRasEntries.Items.Add(Entry.EntryName);
                }
            }
            catch
            {
                // If enumeration throws partway through, the list is emptied so no partial set of
                // entries remains, and Load carries on with an empty dial-up list.
                cboRasEntries.Items.Clear();
            }

            //Create Settings Instance
            userSettings = new Torvavel.Solar.DatCom.SolarAccess.Properties.Settings();

            //-------------------
            // Load User settings
            //-------------------

            // try read mail configuration
            try
            {
                // Any exception while reading Mail is treated like having no stored configuration:
                // mConfig becomes null and the defaults branch below runs.
                mConfig = userSettings.Mail;
            }
            catch
            {
                mConfig = null;
            }

            if (mConfig != null)
            {
                // Each TextChanged handler is detached around the assignment and re-attached right
                // after, so loading a value does not count as a user edit and the box keeps
                // exactly one subscription.
                this.txtBoxSender.TextChanged -= new System.EventHandler(this.txtBoxSender_TextChanged);
                this.txtBoxSender.Text = mConfig.SenderAddress;
                this.txtBoxSender.TextChanged += new System.EventHandler(this.txtBoxSender_TextChanged);
                this.txtBoxSmtpServer.TextChanged -= new System.EventHandler(this.txtBoxSmtpServer_TextChanged);
                this.txtBoxSmtpServer.Text = mConfig.MailServer;
                this.txtBoxSmtpServer.TextChanged += new System.EventHandler(this.txtBoxSmtpServer_TextChanged);

                // Only the selection handler is detached here; checking radioBtnRas or radioBtnLAN
                // still raises their CheckedChanged handlers, which set whether cboRasEntries is
                // enabled.
                this.cboRasEntries.SelectedIndexChanged -= new System.EventHandler(this.cboRasEntries_SelectedIndexChanged);
                if (mConfig.DFUE)
                {
                    this.radioBtnRas.Checked = true;
                    this.cboRasEntries.SelectedItem = mConfig.DFUEName;
                }
                else
                {
                    this.radioBtnLAN.Checked = true;
                }
                this.cboRasEntries.SelectedIndexChanged += new System.EventHandler(this.cboRasEntries_SelectedIndexChanged);
                this.txtBoxShownName.TextChanged -= new System.EventHandler(this.txtBoxShownName_TextChanged);
                this.txtBoxShownName.Text = mConfig.ShownName;
                this.txtBoxShownName.TextChanged += new System.EventHandler(this.txtBoxShownName_TextChanged);

                // These assignments raise the CheckedChanged handlers only when the value actually
                // changes, and those handlers set which credential and POP3 controls are enabled.
                // If both stored flags are true, setting POP3Login second makes its handler clear
                // SMTPLogin, so at most one box ends up checked.
                this.chkBoxSMTPLogin.Checked = mConfig.SMTPLogin;
                this.chkBoxPOP3Login.Checked = mConfig.POP3Login;

                this.txtBoxPOP3Server.TextChanged -= new System.EventHandler(this.txtBoxPOP3Server_TextChanged);
                this.txtBoxPOP3Server.Text = mConfig.POP3Server;
                this.txtBoxPOP3Server.TextChanged += new System.EventHandler(this.txtBoxPOP3Server_TextChanged);

                this.txtBoxUserName.Text = mConfig.UserName;
                this.txtBoxPassword.Text = mConfig.UserPassword;

                // txtBoxConnectionTimeout has no TextChanged handler and the other two have empty
                // ones, so these assignments do not touch btnSave.
                this.txtBoxConnectionTimeout.Text = mConfig.ConnectionTimeout.ToString();
                this.txtBoxConnectionTrials.Text = mConfig.ConnectionTrials.ToString();
                this.txtBoxMessageTimeout.Text = mConfig.MessageTimeout.ToString();

                this.txtBoxSMTPPort.TextChanged -= new System.EventHandler(this.txtBoxSMTPPort_TextChanged);
                this.txtBoxSMTPPort.Text = mConfig.SMTPPort.ToString();
                this.txtBoxSMTPPort.TextChanged += new System.EventHandler(this.txtBoxSMTPPort_TextChanged);
                // Select Value in Combo Encoding
                if (mConfig.myEncoding.Equals(MailConfig.MyEncoding.MIME))
                {
                    // Index 0 stands for MIME and any other stored encoding is shown as index 1,
                    // which btnSave_Click writes back as UU. The item order comes from the
                    // resource strings added to cboEncoding in InitializeComponent.
                    this.cboEncoding.SelectedIndex = 0;
                }
                else
                {
                    this.cboEncoding.SelectedIndex = 1;
                }
                // Select Value in Combo Check Address
                if (mConfig.AddressCheck.Equals(MailConfig.CheckAddress.NoCheck))
                {
                    // NoCheck shows as index 0 and any other value as index 1, which btnSave_Click
                    // saves as SyntaxCheck.
                    this.cboCheckAddress.SelectedIndex = 0;
                }
                else
                {
                    this.cboCheckAddress.SelectedIndex = 1;
                }
                // Select Value in Combo Check Server
                if (mConfig.ServerCheck.Equals(MailConfig.CheckServer.NoCheck))
                {
                    // Four-way mapping: NoCheck 0, SyntaxCheck 1, DNS 2, anything else 3, which
                    // btnSave_Click saves as Ping. Example: a stored DNS selects index 2 and is
                    // saved back as DNS.
                    this.cboCheckServer.SelectedIndex = 0;
                }
                else if (mConfig.ServerCheck.Equals(MailConfig.CheckServer.SyntaxCheck))
                {
                    this.cboCheckServer.SelectedIndex = 1;
                }
                else if (mConfig.ServerCheck.Equals(MailConfig.CheckServer.DNS))
                {
                    this.cboCheckServer.SelectedIndex = 2;
                }
                else
                {
                    this.cboCheckServer.SelectedIndex = 3;
                }
                this.chkBoxLogEmail.Checked = mConfig.LogEmail;
                this.chkBoxSSL.CheckedChanged -= new System.EventHandler(this.chkBoxSSL_CheckedChanged);
                this.chkBoxSSL.Checked = mConfig.SSL;
                this.chkBoxSSL.CheckedChanged += new System.EventHandler(this.chkBoxSSL_CheckedChanged);
            }
            else
            {
                // Defaults leave the sender, SMTP server and dial-up choice as InitializeComponent
                // set them, with radioBtnRas checked.
                LoadDefaultValues();
            }

            // Some assignments above still reached handlers that enable btnSave; disabling it last
            // means the button starts off until the user changes something.
            this.btnSave.Enabled = false;
        }
        /// <summary>
        /// Validierung von Mailadressen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxSender_Leave(object sender, EventArgs e)
        {
            // An empty sender is accepted without validation.
            if (!String.IsNullOrEmpty(this.txtBoxSender.Text))
            {
                Match match = GeneralMethod.ValidateEmailAddress(this.txtBoxSender.Text);
                if (!match.Success)
                {
                    // Clearing the text raises txtBoxSender_TextChanged and enables btnSave, but
                    // ValidMailAddress is false, so a save attempt returns before writing
                    // anything.
                    this.txtBoxSender.Text = "";
                    this.txtBoxSender.Focus();
                    ValidMailAddress = false;
                    MessageBox.Show(SM.GetString("MailAdressInvalid"), SM.GetString("Torvavel.SolarAccess"));
                }
                else
                {
                    ValidMailAddress = true;
                }
            }
        }
        /// <summary>
        /// Save mail configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // update messageBox texts if language has changed
            SM.InitializeResources();
            // The button is disabled before the validity check, so a save that is turned away
            // leaves it off until the next edit.
            this.btnSave.Enabled = false;
            if (!ValidMailAddress)
                return;

            if (mConfig == null)
            {
                mConfig = new MailConfig();
            }

            
            if (this.radioBtnRas.Checked)
            {
                mConfig.DFUE = true;
                // With no entry selected, the name is stored as null while DFUE is still true.
                mConfig.DFUEName = cboRasEntries.SelectedItem != null ? cboRasEntries.SelectedItem.ToString() : null;
            }
            else
            {
                mConfig.DFUE = false;
                mConfig.DFUEName = null;
            }

            mConfig.SenderAddress = txtBoxSender.Text;
            mConfig.MailServer = txtBoxSmtpServer.Text;
            mConfig.ShownName = txtBoxShownName.Text;

           



            mConfig.POP3Login = chkBoxPOP3Login.Checked;
            mConfig.SMTPLogin = chkBoxSMTPLogin.Checked;
            mConfig.POP3Server = txtBoxPOP3Server.Text;
            mConfig.UserName = txtBoxUserName.Text;
            mConfig.UserPassword = txtBoxPassword.Text;
            try
            {
                // One try covers all three conversions, so if any one fails, all three become 0,
                // including the ones that did convert. Example: "40", "" and "60" make
                // Convert.ToInt32("") throw, and the saved values are 0, 0, 0.
                mConfig.ConnectionTimeout = Convert.ToInt32(txtBoxConnectionTimeout.Text);
                mConfig.ConnectionTrials = Convert.ToInt32(txtBoxConnectionTrials.Text);
                mConfig.MessageTimeout = Convert.ToInt32(txtBoxMessageTimeout.Text);
            }
            catch (System.Exception)
            {
                mConfig.ConnectionTimeout = 0;
                mConfig.ConnectionTrials = 0;
                mConfig.MessageTimeout = 0;
            }
            try
            {
                // Empty or non-convertible text, such as "" or a value too large for Int32, falls
                // back to port 25.
                mConfig.SMTPPort = Convert.ToInt32(txtBoxSMTPPort.Text);
            }
            catch (System.Exception)
            {
                mConfig.SMTPPort = 25;
            }
            // Any index other than 0 maps to UU, mirroring the mapping in Load.
            if (cboEncoding.SelectedIndex == 0)
            {
                mConfig.myEncoding = MailConfig.MyEncoding.MIME;
            }
            else
            {
                mConfig.myEncoding = MailConfig.MyEncoding.UU;
            }
            if (cboCheckAddress.SelectedIndex == 0)
            {
                mConfig.AddressCheck = MailConfig.CheckAddress.NoCheck;
            }
            else
            {
                mConfig.AddressCheck = MailConfig.CheckAddress.SyntaxCheck;
            }
            // There is no default case; an index outside 0 to 3 leaves ServerCheck at its previous
            // value.
            switch (cboCheckServer.SelectedIndex)
            {
                case 0: mConfig.ServerCheck = MailConfig.CheckServer.NoCheck;
                        break;
                case 1: mConfig.ServerCheck = MailConfig.CheckServer.SyntaxCheck;
                        break;
                case 2: mConfig.ServerCheck = MailConfig.CheckServer.DNS;
                        break;
                case 3: mConfig.ServerCheck = MailConfig.CheckServer.Ping;
                        break;
            }
            mConfig.LogEmail = chkBoxLogEmail.Checked;
            mConfig.SSL = chkBoxSSL.Checked;
            // The object is assigned before Save, so userSettings.Mail holds the new values even
            // if Save then throws.
            userSettings.Mail = mConfig;
            try
            {
                //Save changes and notify
                userSettings.Save();
                // Success and failure both leave btnSave disabled; only the message shown differs.
                MessageBox.Show(SM.GetString("ChangesAssumed"), SM.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                
            }
            catch (System.Exception)
            {
                MessageBox.Show(SM.GetString("ChangesNotAssumed"), SM.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        /// <summary>
        /// Load Default Values
        /// </summary>
        private void LoadDefaultValues()
        {
            // Values are set through Text and Checked, so the change handlers fire. Through
            // btnDefault this enables btnSave; during Load the final disable overrides it.
            // Defaults: 4 trials, 40 and 60 seconds, port 25, address check index 1 (SyntaxCheck),
            // server check index 2 (DNS) and encoding index 0 (MIME).
            this.txtBoxShownName.Text = "";
            this.cboEncoding.SelectedIndex = 0;
            this.chkBoxSMTPLogin.Checked = false;
            this.chkBoxPOP3Login.Checked = false;
            this.txtBoxPOP3Server.Text = "";
            this.txtBoxUserName.Text = "";
            this.txtBoxPassword.Text = "";
            this.txtBoxConnectionTrials.Text = 4.ToString();
            this.txtBoxConnectionTimeout.Text = 40.ToString();
            this.txtBoxMessageTimeout.Text = 60.ToString();
            this.txtBoxSMTPPort.Text = 25.ToString();
            this.cboCheckAddress.SelectedIndex = 1;
            this.cboCheckServer.SelectedIndex = 2;
            this.chkBoxSSL.Checked = false;
        }
        #region Tab Control
        /// <summary>
        /// Show general settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void linkLabelGeneralSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.grpBoxGeneralSettings.Visible = true;
            this.grpBoxExtendedSettings.Visible = false;
        }
        /// <summary>
        /// Show extended settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelExtendedSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The extended box is moved onto the general box's position, so both views appear in
            // the same spot.
            this.grpBoxExtendedSettings.Location = this.grpBoxGeneralSettings.Location;
            this.grpBoxExtendedSettings.Visible = true;
            this.grpBoxGeneralSettings.Visible = false;
        }
        #endregion

        /// <summary>
        /// Default Values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            LoadDefaultValues();
        }

        private void chkBoxSMTPLogin_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
            // SMTP and POP3 login are exclusive: checking one clears the other. Clearing POP3 runs
            // its handler nested inside this one, which disables the user name, password and POP3
            // server boxes. The lines below then run afterwards and re-enable user name and
            // password, so their final state follows chkBoxSMTPLogin.
            if (this.chkBoxSMTPLogin.Checked && this.chkBoxPOP3Login.Checked)
            {
                this.chkBoxPOP3Login.Checked = false;
            }
            this.lblUserName.Enabled = this.chkBoxSMTPLogin.Checked;
            this.lblPassword.Enabled = this.chkBoxSMTPLogin.Checked;
            this.txtBoxUserName.Enabled = this.chkBoxSMTPLogin.Checked;
            this.txtBoxPassword.Enabled = this.chkBoxSMTPLogin.Checked;

        }

        private void chkBoxPOP3Login_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
            // Checking POP3 while SMTP is checked clears SMTP, whose nested handler disables the
            // credential boxes first. The lines below then enable the user name, password and POP3
            // server boxes to match chkBoxPOP3Login.
            if (this.chkBoxPOP3Login.Checked && this.chkBoxSMTPLogin.Checked)
            {
                this.chkBoxSMTPLogin.Checked = false;
            }
            this.lblUserName.Enabled = this.chkBoxSMTPLogin.Checked;
            this.lblPassword.Enabled = this.chkBoxSMTPLogin.Checked;
            this.txtBoxUserName.Enabled = this.chkBoxPOP3Login.Checked;
            this.txtBoxPassword.Enabled = this.chkBoxPOP3Login.Checked;


            this.lblPOP3Server.Enabled = this.chkBoxPOP3Login.Checked;
            this.txtBoxPOP3Server.Enabled = this.chkBoxPOP3Login.Checked;

        }
        /// <summary>
        /// Validation of numeric input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxConnectionTimeout_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Torvavel.Solar.DatCom.Utils.GeneralMethod.IsNumeric(e.KeyChar))
            {
                e.Handled = false;
            }
        }
        private void txtBoxConnectionTrials_TextChanged(object sender, EventArgs e)
        {

        }
        private void txtBoxConnectionTrials_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Torvavel.Solar.DatCom.Utils.GeneralMethod.IsNumeric(e.KeyChar))
            {
                e.Handled = false;
            }
        }
        private void txtBoxMessageTimeout_TextChanged(object sender, EventArgs e)
        {

        }
        private void txtBoxMessageTimeout_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Torvavel.Solar.DatCom.Utils.GeneralMethod.IsNumeric(e.KeyChar))
            {
                e.Handled = false;
            }
        }
        /// <summary>
        /// Unlike the two timeout boxes and the trials box, a port edit counts as a change that
        /// enables saving.
        /// </summary>
        private void txtBoxSMTPPort_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        /// <summary>
        /// Validation of numeric input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxSMTPPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Torvavel.Solar.DatCom.Utils.GeneralMethod.IsNumeric(e.KeyChar))
            {
                e.Handled = false;
            }
        }

        private void txtBoxSmtpServer_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void txtBoxSender_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void cboRasEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void txtBoxShownName_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void txtBoxPOP3Server_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void txtBoxUserName_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void txtBoxPassword_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        /// <summary>
        /// Validation of numeric input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxSMTPPort_Leave(object sender, EventArgs e)
        {
            // Nonempty text that is not numeric is cleared and focus returned. An empty box is
            // later saved as 25 by btnSave_Click's fallback.
            if (!String.IsNullOrEmpty(this.txtBoxSMTPPort.Text))
            {
                if (!GeneralMethod.IsStringNumeric(this.txtBoxSMTPPort.Text))
                {
                    this.txtBoxSMTPPort.Text = "";
                    this.txtBoxSMTPPort.Focus();
                }
            }
        }
        /// <summary>
        /// Validation of numeric input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxConnectionTimeout_Leave(object sender, EventArgs e)
        {
            // Cleared text makes the combined conversion in btnSave_Click fail, which saves all
            // three timing values as 0.
            if (!String.IsNullOrEmpty(this.txtBoxConnectionTimeout.Text))
            {
                if (!GeneralMethod.IsStringNumeric(this.txtBoxConnectionTimeout.Text))
                {
                    this.txtBoxConnectionTimeout.Text = "";
                    this.txtBoxConnectionTimeout.Focus();
                }
            }
        }
        /// <summary>
        /// Validation of numeric input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxConnectionTrials_Leave(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(this.txtBoxConnectionTrials.Text))
            {
                if (!GeneralMethod.IsStringNumeric(this.txtBoxConnectionTrials.Text))
                {
                    this.txtBoxConnectionTrials.Text = "";
                    this.txtBoxConnectionTrials.Focus();
                }
            }
        }
        /// <summary>
        /// Validation of numeric input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBoxMessageTimeout_Leave(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(this.txtBoxMessageTimeout.Text))
            {
                if (!GeneralMethod.IsStringNumeric(this.txtBoxMessageTimeout.Text))
                {
                    this.txtBoxMessageTimeout.Text = "";
                    this.txtBoxMessageTimeout.Focus();
                }
            }
        }

        private void chkBoxSSL_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Both radio buttons sit in grpBoxGeneralSettings, so checking one unchecks the other and
        /// both handlers run. Each changes cboRasEntries only when its own button becomes checked.
        /// </summary>
        private void radioBtnRas_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
            if (radioBtnRas.Checked)
            {
                this.cboRasEntries.Enabled = true;
            }
        }

        private void radioBtnLAN_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
            if (radioBtnLAN.Checked)
            {
                this.cboRasEntries.Enabled = false;
            }
        }
    }
}
