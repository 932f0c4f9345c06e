/*
 * A settings dialog for the Solar Web feature: on Load it fills the check box, send-hour list and
 * receiver box from frmMain.myInstance.cModuleObject and keeps those values as a baseline in
 * solarWeb, sendTime and receiver. Edits enable Save. btnOK_Click then writes only the items that
 * differ from the baseline through ConfigDialog and updates the baseline and module object for
 * each write that succeeds. The receiver address is checked when focus leaves its box, and the
 * result gates the whole save. The test-mail button writes a trigger item and listens for a single
 * ShowMessageBox event from ConfigDialog. ConfigDialog and cInfo must be assigned after
 * construction and before the form is shown, because Load, Save, test mail and the link handler
 * all read them.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    #region class frmDaloSolarWeb
    /// <summary>
    /// Solar Web dialog
    /// </summary>
    public class frmDaloSolarWeb : System.Windows.Forms.Form
    {
        #region Variables
        #region Java windows variable
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblRegisterSolarWeb;
        private System.Windows.Forms.LinkLabel linkLblRegisterSolarWeb;
        private System.Windows.Forms.GroupBox grpBoxSolarWeb;
        private System.Windows.Forms.ComboBox cboSendTime;
        private System.Windows.Forms.Label lblSendTime;
        private System.Windows.Forms.CheckBox chkBoxSolarWeb;
        private System.Windows.Forms.Button btnTestMail;
        private System.Windows.Forms.TextBox txtBoxReceiver;
        private System.Windows.Forms.Label lblReceiver;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Read only when the registration link is clicked, to choose between the German and
        /// English page; assigned through the cInfo property.
        /// </summary>
        private System.Globalization.CultureInfo _cInfo;
        #endregion

        #region configuration item ids
        /// <summary>
        /// Item ids passed to ConfigDialog: the on/off flag and send hour are written with
        /// SetNumItemValue, and the receiver and test-mail trigger with SetStrItemValue.
        /// </summary>
        private const ushort FROID_SOLARWEB_ON = 612;
        private const ushort FROID_MAIL_RECEIVER = 620;
        private const ushort FROID_MAIL_SEND_TESTMAIL = 622;
        private const ushort FROID_SOLARWEB_SENDHOUR = 623;
        #endregion

        #region message box ids
        /// <summary>
        /// Compared against MessageBoxArgs.MsgBoxId in ConfigDialog_ShowMessageBox; each id maps to
        /// one resource text.
        /// </summary>
        private const int MSGBOX_SOLARWEB_OFF = 4108;
        private const int MSGBOX_NO_DFU_NUMBER = 4110;
        private const int MSGBOX_NO_DFU_USERNAME = 4111;
        private const int MSGBOX_NO_SMTP = 4112;
        private const int MSGBOX_NO_SENDER = 4113;
        private const int MSGBOX_NO_RECEIVER = 4114;
        #endregion

        /// <summary>
        /// Points at the open dialog: set in the constructor, cleared in OnClosing and replaced
        /// with a fresh instance by btnCancel_Click.
        /// </summary>
        public static frmDaloSolarWeb myInstance;
        private Torvavel.LocalNetV3.Plugins.ConfigModule.IConfigurationDialog _ConfigDialog;
        /// <summary>
        /// solarWeb, sendTime and receiver hold the last values loaded or successfully written;
        /// btnOK_Click compares the controls against them so that only changed items are sent.
        /// </summary>
        private bool solarWeb;
        private int sendTime;
        private string receiver;
        /// <summary>
        /// Set by txtBoxReceiver_Leave; it starts true so Save works when the receiver box was
        /// never left.
        /// </summary>
        private bool ValidMailAddress = true;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public frmDaloSolarWeb()
        {
            // Assigned before InitializeComponent, so myInstance already refers to this form while
            // its controls are being built.
            myInstance = this;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion

        #region Members
        #region Dispose(bool disposing)
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent()
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaloSolarWeb));
            this.lblRegisterSolarWeb = new System.Windows.Forms.Label();
            this.linkLblRegisterSolarWeb = new System.Windows.Forms.LinkLabel();
            this.grpBoxSolarWeb = new System.Windows.Forms.GroupBox();
            this.btnTestMail = new System.Windows.Forms.Button();
            this.txtBoxReceiver = new System.Windows.Forms.TextBox();
            this.lblReceiver = new System.Windows.Forms.Label();
            this.cboSendTime = new System.Windows.Forms.ComboBox();
            this.lblSendTime = new System.Windows.Forms.Label();
            this.chkBoxSolarWeb = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBoxSolarWeb.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRegisterSolarWeb
            // 
            resources.ApplyResources(this.lblRegisterSolarWeb, "lblRegisterSolarWeb");
            this.lblRegisterSolarWeb.Name = "lblRegisterSolarWeb";
            // 
            // linkLblRegisterSolarWeb
            // 
            resources.ApplyResources(this.linkLblRegisterSolarWeb, "linkLblRegisterSolarWeb");
            this.linkLblRegisterSolarWeb.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
            this.linkLblRegisterSolarWeb.Name = "linkLblRegisterSolarWeb";
            this.linkLblRegisterSolarWeb.TabStop = true;
            this.linkLblRegisterSolarWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblRegisterSolarWeb_LinkClicked);
            // 
            // grpBoxSolarWeb
            // 
            this.grpBoxSolarWeb.Controls.Add(this.btnTestMail);
            this.grpBoxSolarWeb.Controls.Add(this.txtBoxReceiver);
            this.grpBoxSolarWeb.Controls.Add(this.lblReceiver);
            this.grpBoxSolarWeb.Controls.Add(this.cboSendTime);
            this.grpBoxSolarWeb.Controls.Add(this.lblSendTime);
            this.grpBoxSolarWeb.Controls.Add(this.chkBoxSolarWeb);
            resources.ApplyResources(this.grpBoxSolarWeb, "grpBoxSolarWeb");
            this.grpBoxSolarWeb.Name = "grpBoxSolarWeb";
            this.grpBoxSolarWeb.TabStop = false;
            // 
            // btnTestMail
            // 
            this.btnTestMail.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnTestMail, "btnTestMail");
            this.btnTestMail.Name = "btnTestMail";
            this.btnTestMail.UseVisualStyleBackColor = false;
            this.btnTestMail.Click += new System.EventHandler(this.btnTestMail_Click);
            // 
            // txtBoxReceiver
            // 
            resources.ApplyResources(this.txtBoxReceiver, "txtBoxReceiver");
            this.txtBoxReceiver.Name = "txtBoxReceiver";
            this.txtBoxReceiver.Leave += new System.EventHandler(this.txtBoxReceiver_Leave);
            this.txtBoxReceiver.TextChanged += new System.EventHandler(this.txtBoxReceiver_TextChanged);
            // 
            // lblReceiver
            // 
            resources.ApplyResources(this.lblReceiver, "lblReceiver");
            this.lblReceiver.Name = "lblReceiver";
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
            // chkBoxSolarWeb
            // 
            resources.ApplyResources(this.chkBoxSolarWeb, "chkBoxSolarWeb");
            this.chkBoxSolarWeb.Name = "chkBoxSolarWeb";
            this.chkBoxSolarWeb.UseVisualStyleBackColor = true;
            this.chkBoxSolarWeb.CheckedChanged += new System.EventHandler(this.chkBoxSolarWeb_CheckedChanged);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmDaloSolarWeb
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpBoxSolarWeb);
            this.Controls.Add(this.linkLblRegisterSolarWeb);
            this.Controls.Add(this.lblRegisterSolarWeb);
            this.Name = "frmDaloSolarWeb";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmDaloSolarWeb_Load);
            this.grpBoxSolarWeb.ResumeLayout(false);
            this.grpBoxSolarWeb.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region property ConfigDialog
        /// <summary>
        /// Get/Set the configuration dialog
        /// </summary>
        public Torvavel.LocalNetV3.Plugins.ConfigModule.IConfigurationDialog ConfigDialog
        {
            get
            {
                return _ConfigDialog;
            }
            set
            {
                _ConfigDialog = value;
            }
        }
        #endregion

        #region property cInfo
        /// <summary>
        /// Get/Set the culture information
        /// </summary>
        public System.Globalization.CultureInfo cInfo
        {
            get
            {
                return _cInfo;
            }
            set
            {
                _cInfo = value;
            }
        }
        #endregion

        #region protected override OnClosing(System.ComponentModel.CancelEventArgs e)
        /// <summary>
        /// OnClosing event handler. Clear the reference to this object from the static member "myInstance".
        /// </summary>
        /// <param name="e">CancelEventArgs instance with all information about the event.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cleared before the base handler runs, so other code reading myInstance sees no open
            // dialog from this point on.
            myInstance = null;
            base.OnClosing(e);
        }
        #endregion

        #region private void linkLblRegisterSolarWeb_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        /// <summary>
        /// Open with environment the registration link in German if the system language is German,
        /// else in English
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">a link is clicked</param>
        private void linkLblRegisterSolarWeb_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Only the two-letter code "de" selects the German page; any other culture, for
            // example "fr", gets the English one.
            if (this.cInfo.TwoLetterISOLanguageName.Equals("de"))
            {
                // Exceptions from launching the shell are swallowed, so a failed launch shows no
                // message and leaves the dialog open.
                try
                {
                    frmMain.StartWithShell("http://www.inverter-portal.example/register.html?lang=de");
                }
                catch (Exception)
                {
                }
            }
            else
            {
                try
                {
                    frmMain.StartWithShell("http://www.inverter-portal.example/register.html?lang=en");
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region private void SelectSendTime(int hour)
        /// <summary>
        /// Selected Send time to SolarWeb is shown on SolarWeb dialog after requested from Dalo in form_load,
        /// first send time is disconnected, 
        /// after selection send time and member 'sendTime' is  changed and send time is connected again
        /// </summary>
        /// <param name="hour">Select send time</param>
        private void SelectSendTime(int hour)
        {
            // The handler is detached so this programmatic selection does not enable Save; it is
            // attached again after the baseline is stored.
            cboSendTime.SelectedIndexChanged -= new System.EventHandler(this.cboSendTime_SelectedIndexChanged);
            // The list has 24 entries, so hour 14 selects index 14; a value below -1 or above 23
            // makes the SelectedIndex setter throw ArgumentOutOfRangeException.
            cboSendTime.SelectedIndex = hour;
            // Read back from the control rather than from hour, so the baseline always equals what
            // the list shows.
            sendTime = cboSendTime.SelectedIndex;
            cboSendTime.SelectedIndexChanged += new System.EventHandler(this.cboSendTime_SelectedIndexChanged);
        }
        #endregion

        #region private void chkBoxSolarWeb_CheckedChanged(object sender, System.EventArgs e)
        /// <summary>
        /// content of SolarWeb changed is shown on SolarWeb Dialog,
        /// dependent on state of checkBox, textBox receiver, combobox send time, button mailtest an label are enable or disable,
        /// save button is enable
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event hander</param>
        private void chkBoxSolarWeb_CheckedChanged(object sender, System.EventArgs e)
        {
            txtBoxReceiver.Enabled = chkBoxSolarWeb.Checked;
            cboSendTime.Enabled = chkBoxSolarWeb.Checked;
            btnTestMail.Enabled = chkBoxSolarWeb.Checked;
            lblSendTime.Enabled = chkBoxSolarWeb.Checked;
            lblReceiver.Enabled = chkBoxSolarWeb.Checked;

            // Save is enabled even when the box is toggled back to its loaded state; btnOK_Click
            // then finds nothing different and still reports ChangesAssumed.
            btnSave.Enabled = true;
        }
        #endregion

        #region private void cboSendTime_SelectedIndexChanged(object sender, System.EventArgs e)
        /// <summary>
        /// selected item of send time is changed, save button is enable
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event hander</param>
        private void cboSendTime_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnSave.Enabled = true;
        }
        #endregion

        #region private void txtBoxReceiver_TextChanged(object sender, System.EventArgs e)
        /// <summary>
        /// content of TextBox receiver is changed, save button is enable
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event hander</param>
        private void txtBoxReceiver_TextChanged(object sender, System.EventArgs e)
        {
            btnSave.Enabled = true;
        }
        #endregion

        #region private void btnCancel_Click(object sender, System.EventArgs e)
        /// <summary>
        /// cancel button is clicked, close and open the SolarWeb Dialog,
        /// data of Dalo are requested again
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event hander</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel discards edits by replacing the form: Close runs OnClosing, which nulls
            // myInstance, and only then is myInstance reassigned, so the new instance is not
            // cleared.
            Close();
            myInstance = new frmDaloSolarWeb();
            // Both values are copied before Show, because the new instance's Load, Save and link
            // handlers read them; the new Load reloads the cached values from cModuleObject.
            myInstance.ConfigDialog = ConfigDialog;
            myInstance.cInfo = cInfo;
            myInstance.MdiParent = frmMain.myInstance;
            myInstance.Show();
        }

        #endregion

        #region private static void ShowMessageBox(string text)
        /// <summary>
        /// Show message box
        /// </summary>
        private static void ShowMessageBox(string text)
        {
            // Every informational box from this form uses the same resource text as its title.
            MessageBox.Show(text, ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region private void btnOK_Click(object sender, System.EventArgs e)

        /// <summary>
        /// Save button is clicked
        /// Checkbox Activate solarweb is changed?
        /// action send time is changed?
        /// receiver is changed?
        /// if any value is changed, message box 'value changed'
        /// else message box 'value is not changed'
        /// save button is disable
        /// if mail string is not valid, no action and 'return'
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event hander</param>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Resources are initialised before any GetString call in this handler.
            ResourceText.InitializeResources();
            
            // Save is disabled before the address check, so an invalid address leaves it disabled
            // until the next edit enables it again.
            btnSave.Enabled = false;
            
            // An invalid address blocks the whole save, including a pending change to the check
            // box or send hour.
            if (ValidMailAddress == false)
            {
                return;
            }

            if (frmMain.myInstance.IsConnected(true))
            {
                // isChanged starts true and only a failed write sets it false; each item is
                // written independently, so one failure does not stop the others from being sent.
                bool isChanged = true;
                if (solarWeb != chkBoxSolarWeb.Checked)
                {
                    // Convert.ToUInt16(bool) writes 1 for checked and 0 for unchecked.
                    if (!this.ConfigDialog.SetNumItemValue(FROID_SOLARWEB_ON, Convert.ToUInt16(chkBoxSolarWeb.Checked)))
                    {
                        isChanged = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("SolarWebNotSet"));
                    }
                    else
                    {
                        // The module cache and baseline are updated only on success, so a failed
                        // item still differs on the next Save and is sent again.
                        frmMain.myInstance.cModuleObject.SolarWebOn = chkBoxSolarWeb.Checked;
                        solarWeb = chkBoxSolarWeb.Checked;
                    }
                }
                if (sendTime != cboSendTime.SelectedIndex)
                {
                    // The selected index is written as the hour, so index 7 is sent as 7;
                    // Convert.ToUInt16 throws OverflowException for -1, the value SelectedIndex
                    // has when nothing is selected.
                    if (!this.ConfigDialog.SetNumItemValue(FROID_SOLARWEB_SENDHOUR, Convert.ToUInt16(cboSendTime.SelectedIndex)))
                    {
                        isChanged = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("SolarWebTimeNotSet"));
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.SolarWebSendHour = cboSendTime.SelectedIndex;
                        sendTime = cboSendTime.SelectedIndex;
                    }
                }
                // string.Equals is ordinal and case-sensitive, so changing only the letter case of
                // the address counts as a change and is written.
                if (receiver.Equals(txtBoxReceiver.Text) == false)
                {
                    if (!this.ConfigDialog.SetStrItemValue(FROID_MAIL_RECEIVER, txtBoxReceiver.Text))
                    {
                        isChanged = false;	
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" +  ResourceText.GetString("MailNotSet"));
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.SolarWebReceiver = txtBoxReceiver.Text;
                        receiver = txtBoxReceiver.Text;
                    }
                }

                // Reports ChangesAssumed also when no item differed, because isChanged only turns
                // false on a failed write.
                if (isChanged)
                {
                    MessageBox.Show(ResourceText.GetString("ChangesAssumed"),
                        ResourceText.GetString("Torvavel.SolarAccess"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"),
                        ResourceText.GetString("Torvavel.SolarAccess"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
            }
        }
        #endregion
        #region private void txtBoxReceiver_Leave(object sender, System.EventArgs e)
        /// <summary>
        /// Validation of Mail Address is done here,
        /// if mail address is not valid, clear TextBox txtBoxReceiver,
        /// set focus to TextBox mail receiver and return,
        /// Valid Flag is reset
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event handler</param>
        private void txtBoxReceiver_Leave(object sender, System.EventArgs e)
        {
            // Empty text is not checked and leaves ValidMailAddress as it was.
            if (!String.IsNullOrEmpty(txtBoxReceiver.Text))
            {
                // Only the Success flag of the returned Regex Match is used.
                Match match = GeneralMethod.ValidateEmailAddress(txtBoxReceiver.Text);
                
                if (!match.Success)
                {
                    // Clearing the text raises txtBoxReceiver_TextChanged, which enables Save.
                    txtBoxReceiver.Text = "";
                    // Focus returns to the box so the user can re-enter the address.
                    txtBoxReceiver.Focus();
                    ValidMailAddress = false;
                    MessageBox.Show(ResourceText.GetString("MailAdressInvalid"), ResourceText.GetString("Torvavel.SolarAccess"));
                    return;
                }
                ValidMailAddress = true;
            }
        }
        #endregion

        #region private void frmDaloSolarWeb_Load(object sender, System.EventArgs e)
        /// <summary>
        /// Form SolarWeb Dialog is load, checkBox, textBox and comboBox is properly from DALO,
        /// controls checkBox, comboBox and textBox are enable or disable
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event handler</param>
        private void frmDaloSolarWeb_Load(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // Values come from the cached module object, not from a new request through
                // ConfigDialog.
                this.chkBoxSolarWeb.Checked = frmMain.myInstance.cModuleObject.SolarWebOn;
                this.solarWeb = chkBoxSolarWeb.Checked;
                // Setting Checked above raises chkBoxSolarWeb_CheckedChanged when the loaded value
                // is true, which also enables Save; unlike the list and text box handlers, that
                // handler is not detached here. These lines set the enabled state for the
                // unchecked case, where no event fires.
                this.txtBoxReceiver.Enabled = chkBoxSolarWeb.Checked;
                this.cboSendTime.Enabled = chkBoxSolarWeb.Checked;
                this.btnTestMail.Enabled = chkBoxSolarWeb.Checked;
                this.lblSendTime.Enabled = chkBoxSolarWeb.Checked;
                this.lblReceiver.Enabled = chkBoxSolarWeb.Checked;
                // Applies the cached send hour without enabling Save and stores it as the sendTime
                // baseline.
                SelectSendTime(frmMain.myInstance.cModuleObject.SolarWebSendHour);
                // Detached so loading the stored address does not enable Save.
                this.txtBoxReceiver.TextChanged -= new System.EventHandler(this.txtBoxReceiver_TextChanged);
                this.txtBoxReceiver.Text = frmMain.myInstance.cModuleObject.SolarWebReceiver;
                // The baseline is taken from Text after the assignment; a TextBox returns an empty
                // string after being assigned null, so receiver is never null when btnOK_Click
                // compares it.
                receiver = this.txtBoxReceiver.Text;
                this.txtBoxReceiver.TextChanged += new System.EventHandler(this.txtBoxReceiver_TextChanged);
            }
            finally
            {
                // The finally block restores the default cursor even if reading the cached values
                // throws.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }
        #endregion
        #region ConfigDialog_ShowMessageBox(object sender, EventArgs args)
        /// <summary>
        /// handles ShowMessageBox events from plugin module. It's propagated as
        /// an event to the UI where we can show the message box to the user.
        /// </summary>
        /// <param name="sender">object that sends this event</param>
        /// <param name="args">event arguments</param>
        private void ConfigDialog_ShowMessageBox(object sender, System.EventArgs args)
        {
            // The cast goes through object; it throws InvalidCastException if args is not a
            // MessageBoxArgs.
            Torvavel.LocalNetV3.Plugins.ConfigModule.MessageBoxArgs eventArgs = (Torvavel.LocalNetV3.Plugins.ConfigModule.MessageBoxArgs)(object)args;

            // An id not in the list below shows nothing, but the handler still unsubscribes.
            if (eventArgs.MsgBoxId == MSGBOX_SOLARWEB_OFF)
            {
                ShowMessageBox(ResourceText.GetString("SolarWebOff"));
            }
            else if (eventArgs.MsgBoxId == MSGBOX_NO_DFU_NUMBER)
            {
                ShowMessageBox(ResourceText.GetString("DFUNumberNoEntry"));
            }
            else if (eventArgs.MsgBoxId == MSGBOX_NO_DFU_USERNAME)
            {
                ShowMessageBox(ResourceText.GetString("DFUUserNameNoEntry"));
            }
            else if (eventArgs.MsgBoxId == MSGBOX_NO_SMTP)
            {
                ShowMessageBox(ResourceText.GetString("NoSMTPServer"));
            }
            else if (eventArgs.MsgBoxId == MSGBOX_NO_SENDER)
            {
                ShowMessageBox(ResourceText.GetString("NoSendAddressAtDalo"));
            }
            else if (eventArgs.MsgBoxId == MSGBOX_NO_RECEIVER)
            {
                ShowMessageBox(ResourceText.GetString("NoReceiverAddressAtDalo"));
            }
            // After the first event the handler unsubscribes; a new delegate instance removes it
            // because delegates compare equal by target and method.
            this.ConfigDialog.ShowMessageBox -= new Torvavel.LocalNetV3.Shared.Remoting.RemotingEventHandler(ConfigDialog_ShowMessageBox);
        }
        #endregion
        #region private void btnTestMail_Click(object sender, EventArgs e)
        /// <summary>
        /// Test Mail button is clicked, 
        /// if connection is established, 'message box to send email' and FROID_MAIL_SEND_TESTMAIL is set to Dalo,
        /// else message box 'no connection to Dalo'
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event handler</param>
        private void btnTestMail_Click(object sender, System.EventArgs e)
        {
            // Resources are initialised before the messages below are looked up.
            ResourceText.InitializeResources();			
            if (frmMain.myInstance.IsConnected(true))
            {
                // The send notice is shown before the trigger is written; when the connection is a
                // modem, an extra busy notice is shown as well.
                ShowMessageBox(ResourceText.GetString("ModemSendMessage"));
                if(frmMain.myInstance.IsAModemconnection( ) == true)
                    ShowMessageBox(ResourceText.GetString("TestSMSModemBusy"));

                // Writing "1" to the test-mail item triggers the send; the return value is not
                // checked.
                this.ConfigDialog.SetStrItemValue(FROID_MAIL_SEND_TESTMAIL, "1");
                // Each click adds one subscription, and the first event removes one. Two clicks
                // before any event leave two subscriptions, so the next event shows its message
                // twice and removes both.
                this.ConfigDialog.ShowMessageBox += new Torvavel.LocalNetV3.Shared.Remoting.RemotingEventHandler(ConfigDialog_ShowMessageBox);
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
