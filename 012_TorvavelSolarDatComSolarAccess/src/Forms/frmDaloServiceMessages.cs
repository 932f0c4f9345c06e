/*
 * Lets the user view and change the service-message, time-zone, system identity, SMS, fax, mail
 * and service LED settings cached in frmMain.myInstance.cModuleObject, and pushes them to the
 * remote side through ConfigDialog, where each setting is a numbered item written with
 * SetNumItemValue or SetStrItemValue. frmDaloServiceMessages_Load fills the controls from the
 * cache with their change handlers detached and records each value in a baseline field; any later
 * edit re-enables btnSave. btnSave_Click writes the service LED item every time and the other
 * items only when they differ from the baseline, updating cache and baseline per item only when
 * that write succeeds. The test buttons write single trigger items, and only the SMS test listens
 * for one remote message box reply. The caller must set LedAvailable, MessageModem, ConfigDialog
 * and DaloVersion_ before the form loads, because Load and the buttons read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using System.Text.RegularExpressions;
using Torvavel.LocalNetV3.Plugins.ConfigModule;


using Torvavel.Solar.DatCom.Resource;



namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmDaloServiceMessages : Form
    {
        /// <summary>
        /// Set by txtBoxMailReceiver_Leave; while false, btnSave_Click returns before writing
        /// anything. Only a later Leave with a valid non-empty address sets it back to true,
        /// because leaving the box empty does not touch it.
        /// </summary>
        private bool ValidMailAddress = true;
        /// <summary>
        /// Channel used for every item write and for the ShowMessageBox event; it must be assigned
        /// before any save or test button is used.
        /// </summary>
        private IConfigurationDialog _ConfigDialog;
        /// <summary>
        /// When true, Load shows linkLblServiceLed so the user can switch to the service LED panel,
        /// and may relabel that panel.
        /// </summary>
        private bool _LedAvailable;
        /// <summary>
        /// When false, Load disables the fax and mail sections.
        /// </summary>
        private bool _MessageModem;
        /// <summary>
        /// These fields hold the values as loaded in frmDaloServiceMessages_Load or last written by Save. Save compares the
        /// controls against them and writes only the items that differ.
        /// </summary>
        private int serviceOnOff;
        private int sendTime;
        private int timeZone;        
        private string sysID;
        private bool sms;
        private string smsReceiver;
        private bool fax;
        private string faxReceiver;
        private bool mail;
        private string mailReceiver;
        private string DaloVersion;

        /// <summary>
        /// Read by ChangeStringsServiceLED; a value starting with "6" switches the LED panel texts,
        /// and null leaves them as loaded from the resources.
        /// </summary>
        public string DaloVersion_
        {
            get { return DaloVersion; }
            set { DaloVersion = value; }
        }

        public bool LedAvailable
        {
            get { return _LedAvailable; }
            set { _LedAvailable = value; }
        }

        public bool MessageModem
        {
            get { return _MessageModem; }
            set { _MessageModem = value; }
        }
        public IConfigurationDialog ConfigDialog
        {
            get { return _ConfigDialog; }
            set { _ConfigDialog = value; }
        }       
        /// <summary>
        /// Registers itself in myInstance before InitializeComponent, so the static reference is
        /// set as soon as the form exists.
        /// </summary>
        public frmDaloServiceMessages()
        {
            myInstance = this;
            InitializeComponent();
        }
        /// <summary>
        /// The singleton instance of the frmDaloServiceMessages class
        /// </summary>
        public static frmDaloServiceMessages myInstance;
        /// <summary>
        /// This is an override of the OnClosing because it requires
        /// 1) set the myInstance variale to NULL so it recreates it
        /// 2) base.OnClosing to actually close the form
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            myInstance = null;
            base.OnClosing(e);
        }
        /// <summary>
        /// Appends every DBSWTimeZone from the database to cboTimeZone in the order GetAll returns
        /// them, and DisplayMember makes the combo show their Name property. The list position is
        /// both what Load selects from DaloTimeZone and what Save writes to item 102, so a
        /// different query order changes which zone an index means. Each call appends again, so it
        /// is meant to run once per form instance.
        /// </summary>
        private void FillTimezones()
        {
            NHibernateDaoFactory nhReadData = new NHibernateDaoFactory();
            IList<DBSWTimeZone> timeZone;

            timeZone = nhReadData.GetSWTimeZoneDao().GetAll();

            foreach (DBSWTimeZone getTimeZone in timeZone)
            {
                cboTimeZone.Items.Add(getTimeZone);
            }

            cboTimeZone.DisplayMember = "Name";
        }
        /// <summary>
        /// Shows the text with the localized application caption and only an OK button.
        /// </summary>
        private static void ShowMessageBox(string text, MessageBoxIcon icon)
        {
            MessageBox.Show(text, ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, icon);
        }
        /// <summary>
        /// Handles a ShowMessageBox event raised through ConfigDialog after an SMS test. Id 4096 is
        /// answered straight back with result 1 without showing anything, each other listed id
        /// shows its localized warning, and any other id shows nothing. In every case the handler
        /// then unsubscribes itself, so each subscription made in btnTestSMS_Click handles only the
        /// first message that arrives.
        /// </summary>
        private void ConfigDialog_ShowMessageBox(object sender, EventArgs args)
        {
            MessageBoxArgs messageBoxArgs = (MessageBoxArgs)args;

            if (messageBoxArgs.MsgBoxId == 4096)
            {
                ConfigDialog.SendMessageBoxResult(4096, 1);
            }
            else if (messageBoxArgs.MsgBoxId == 4097)
            {
                ShowMessageBox(ResourceText.GetString("NoPhoneNumberSMSCenter"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4098)
            {
                ShowMessageBox(ResourceText.GetString("NoPhoneNumberSMSReceiver"), MessageBoxIcon.Exclamation);
            }            
            else if (messageBoxArgs.MsgBoxId == 4105)
            {
                ShowMessageBox(ResourceText.GetString("SMSOff"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4109)
            {
                ShowMessageBox(ResourceText.GetString("TypeInFaxnumber"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4106)
            {
                ShowMessageBox(ResourceText.GetString("FaxOff"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4107)
            {
                ShowMessageBox(ResourceText.GetString("ServiceMailOff"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4110)
            {
                ShowMessageBox(ResourceText.GetString("DFUNumberNoEntry"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4111)
            {
                ShowMessageBox(ResourceText.GetString("DFUUserNameNoEntry"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4112)
            {
                ShowMessageBox(ResourceText.GetString("NoSMTPServer"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4113)
            {
                ShowMessageBox(ResourceText.GetString("NoSendAddressAtDalo"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4114)
            {
                ShowMessageBox(ResourceText.GetString("NoReceiverAddressAtDalo"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4117)
            {
                ShowMessageBox(ResourceText.GetString("ServiceIsOff"), MessageBoxIcon.Exclamation);
            }
            else if (messageBoxArgs.MsgBoxId == 4121)
            {
                ShowMessageBox(ResourceText.GetString("ServiceLedOff"), MessageBoxIcon.Exclamation);
            }

            // Removing with a new delegate works because delegates compare equal by target and
            // method; without this, each SMS test would add another subscription and later
            // messages would be shown repeatedly.
            ConfigDialog.ShowMessageBox -= new Torvavel.LocalNetV3.Shared.Remoting.RemotingEventHandler(ConfigDialog_ShowMessageBox);
        }
        /// <summary>
        /// Both notices are modal, so the trigger item 140 is only written after the user has
        /// closed them; the modem notice appears only when IsAModemconnection reports a modem link.
        /// The event subscription is made before the write so that a reply raised during or after
        /// it reaches ConfigDialog_ShowMessageBox.
        /// </summary>
        private void btnTestSMS_Click(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();
         
            if (frmMain.myInstance.IsConnected(true))
            {
                ShowMessageBox(ResourceText.GetString("TestSMSAvowal"), MessageBoxIcon.Asterisk);

                if (frmMain.myInstance.IsAModemconnection())
                {
                    ShowMessageBox(ResourceText.GetString("TestSMSModemBusy"), MessageBoxIcon.Asterisk);
                }

                ConfigDialog.ShowMessageBox += new Torvavel.LocalNetV3.Shared.Remoting.RemotingEventHandler(ConfigDialog_ShowMessageBox);

                // Item 140 gets "1" followed by a NUL character, while the other trigger items in
                // this form get a plain "1".
                ConfigDialog.SetStrItemValue(140, "1" + "\0");
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"), MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Same confirm-then-trigger flow as the SMS test but writes item 603 and does not
        /// subscribe to ShowMessageBox, so remote message boxes raised by this test are not shown
        /// by this form.
        /// </summary>
        private void btnTestFax_Click(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();
            
            if (frmMain.myInstance.IsConnected(true))
            {
                ShowMessageBox(ResourceText.GetString("TestFaxAvowal"), MessageBoxIcon.Asterisk);

                if (frmMain.myInstance.IsAModemconnection())
                {
                    ShowMessageBox(ResourceText.GetString("TestSMSModemBusy"), MessageBoxIcon.Asterisk);
                }

                ConfigDialog.SetStrItemValue(603, "1");
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"), MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Disables btnSave first so a second click does nothing until a change handler enables it
        /// again; the early returns leave it disabled. Validation runs before any write. With a
        /// connection, each failed item clears everythingOK but the remaining items are still
        /// tried, and one summary box follows any per-item error boxes.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            this.btnSave.Enabled = false;

            if (!ValidMailAddress) return;

            // Index 0 means service messages off; any other choice requires a send time and a
            // non-empty system identity before anything is written.
            if (cboServiceMessage.SelectedIndex > 0)
            {
                if (cboSendTime.SelectedIndex == -1)
                {
                    ShowMessageBox(ResourceText.GetString("NoSendTime"), MessageBoxIcon.Exclamation);
                    return;
                }
                if (string.IsNullOrEmpty(txtBoxSystemIdentity.Text))
                {
                    ShowMessageBox(ResourceText.GetString("NoSysIdentity"), MessageBoxIcon.Exclamation);
                    return;
                }
            }
            
            ResourceText.InitializeResources();

            bool everythingOK = true;

            if (frmMain.myInstance.IsConnected(true))
            {
                // The LED item 521 is written on every save, changed or not, as 1 or 0 from the
                // check box. A failure only clears everythingOK, with no item-specific message.
                // Test and reset are re-enabled only when the box is checked; unchecking has
                // already disabled them in chkBoxServiceLed_CheckedChanged.
                if (ConfigDialog.SetNumItemValue(521, Convert.ToUInt16(chkBoxServiceLed.Checked)) == true)
                {
                    if (chkBoxServiceLed.Checked == true)
                    {
                        btnLedTest.Enabled = true;
                        btnLedReset.Enabled = true;
                    }

                    frmMain.myInstance.cModuleObject.DaloServiceLedOn = chkBoxServiceLed.Checked;
                }
                else
                {
                    everythingOK = false;
                }

                // Both combo boxes share item 101, so a change to either one rewrites both values.
                if (serviceOnOff != cboServiceMessage.SelectedIndex || sendTime != cboSendTime.SelectedIndex)
                {
                    // The message index fills the low three bits and the send time index times 8
                    // fills bits 3 to 7. Example: message index 1 and send time index 5 give 1 +
                    // 40 = 41, which Load splits back as 41 & 7 = 1 and (41 & 248) / 8 = 5. With
                    // 24 send-time entries the largest value is 2 + 23 * 8 = 186, which stays
                    // inside the 248 mask.
                    ushort setValue = Convert.ToUInt16(cboServiceMessage.SelectedIndex);
                    setValue = (ushort)(setValue + Convert.ToUInt16(cboSendTime.SelectedIndex * 8));

                    if (ConfigDialog.SetNumItemValue(101, setValue) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("ServiceMessageNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Cache and baseline move only after a successful write, so a failed item
                        // still differs from the baseline and is tried again on the next save.
                        frmMain.myInstance.cModuleObject.DaloServiceOnOffTime = setValue;
                        serviceOnOff = cboServiceMessage.SelectedIndex;
                        sendTime = cboSendTime.SelectedIndex;
                    }
                }

                // The time zone goes out as the list index from FillTimezones, not as a value
                // taken from the entity.
                if (timeZone != cboTimeZone.SelectedIndex)
                {
                    if (ConfigDialog.SetNumItemValue(102, Convert.ToUInt16(cboTimeZone.SelectedIndex)) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("TimeZoneNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloTimeZone = Convert.ToUInt16(cboTimeZone.SelectedIndex);
                        timeZone = cboTimeZone.SelectedIndex;
                    }
                }
                // sysID was read from TextBox.Text in Load, and TextBox.Text returns an empty
                // string rather than null, so there is always a string to call Equals on; the same
                // holds for smsReceiver, faxReceiver and mailReceiver below.
                if (!sysID.Equals(txtBoxSystemIdentity.Text))
                {
                    if (ConfigDialog.SetStrItemValue(150, txtBoxSystemIdentity.Text) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("SysIDNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloSystemIdentity = txtBoxSystemIdentity.Text;
                        sysID = txtBoxSystemIdentity.Text;
                    }
                }
                // Check boxes go out as 1 or 0 through Convert.ToUInt16; SMS on/off is item 100
                // and its failure reuses the ServiceMessageNotSet text.
                if (sms != chkBoxSMS.Checked)
                {
                    if (ConfigDialog.SetNumItemValue(100, Convert.ToUInt16(chkBoxSMS.Checked)) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("ServiceMessageNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloServiceSMSOn = chkBoxSMS.Checked;
                        sms = chkBoxSMS.Checked;
                    }
                }
                // Item 120 takes the receiver text as typed, including any ';' characters the key
                // filter lets through.
                if (!smsReceiver.Equals(txtBoxSMSReceiver.Text))
                {
                    if (ConfigDialog.SetStrItemValue(120, txtBoxSMSReceiver.Text) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("HandyNoNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloServiceSMSNumber = txtBoxSMSReceiver.Text;
                        smsReceiver = txtBoxSMSReceiver.Text;
                    }
                }
                // Fax on/off is item 601 and the fax number is item 602.
                if (fax != chkBoxFax.Checked)
                {
                    if (ConfigDialog.SetNumItemValue(601, Convert.ToUInt16(chkBoxFax.Checked)) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("ServiceFaxNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloServiceFaxOn = chkBoxFax.Checked;
                        fax = chkBoxFax.Checked;
                    }
                }
                if (!faxReceiver.Equals(txtBoxFaxReceiver.Text))
                {
                    if (ConfigDialog.SetStrItemValue(602, txtBoxFaxReceiver.Text) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("FaxNumberNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloServiceFaxNumber = txtBoxFaxReceiver.Text;
                        faxReceiver = txtBoxFaxReceiver.Text;
                    }
                }
                // Mail on/off is item 611 and the receiver address item 619; the address format
                // was checked when the text box lost focus, not here.
                if (mail != chkBoxEMail.Checked)
                {
                    if (ConfigDialog.SetNumItemValue(611, Convert.ToUInt16(chkBoxEMail.Checked)) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("ServiceMailNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloServiceMailOn = chkBoxEMail.Checked;
                        mail = chkBoxEMail.Checked;
                    }
                }
                if (!mailReceiver.Equals(txtBoxMailReceiver.Text))
                {
                    if (ConfigDialog.SetStrItemValue(619, txtBoxMailReceiver.Text) == false)
                    {
                        everythingOK = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError") + "\n" + ResourceText.GetString("MailNotSet"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.DaloServiceMailReceiver = txtBoxMailReceiver.Text;
                        mailReceiver = txtBoxMailReceiver.Text;
                    }
                }

                // The summary box is shown only when there was a connection, after any per-item
                // error boxes.
                if (everythingOK)
                {
                    MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"), MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same confirm-then-trigger flow as the fax test, writing item 621; it shows the same
        /// modem busy text as the SMS test.
        /// </summary>
        private void btnTestEmail_Click(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();
            
            if (frmMain.myInstance.IsConnected(true))
            {
                ShowMessageBox(ResourceText.GetString("TestMailAvowal"), MessageBoxIcon.Asterisk);

                if (frmMain.myInstance.IsAModemconnection())
                {
                    ShowMessageBox(ResourceText.GetString("TestSMSModemBusy"), MessageBoxIcon.Asterisk);
                }

                ConfigDialog.SetStrItemValue(621, "1");
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"), MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Discards edits by replacing this form with a fresh instance, whose Load reads the cached
        /// values again. Close must come first: OnClosing sets myInstance to null, and running it
        /// after the new instance exists would clear the new reference. The four settings are
        /// copied because Load and the buttons of the new form depend on them.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();

            myInstance = new frmDaloServiceMessages();
            myInstance.LedAvailable = this.LedAvailable;
            myInstance.ConfigDialog = this.ConfigDialog;
            myInstance.MessageModem = this.MessageModem;
            myInstance.DaloVersion_ = DaloVersion_;
            myInstance.MdiParent = frmMain.myInstance;
            myInstance.Show();
        }
        /// <summary>
        /// Each edit handler only re-enables btnSave; Load detaches them while it fills the
        /// controls so that loading alone leaves the button as it was.
        /// </summary>
        private void cboServiceMessage_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        private void cboSendTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        private void txtBoxSystemIdentity_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        private void cboTimeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        /// <summary>
        /// Enables or disables the receiver label, text box and test button together; the check box
        /// that drives them stays usable.
        /// </summary>
        private void EnableSMSConfiguration(bool smsConfig)
        {
            lblReceiver.Enabled = smsConfig;
            txtBoxSMSReceiver.Enabled = smsConfig;
            btnTestSMS.Enabled = smsConfig;
        }
        /// <summary>
        /// Same pattern as EnableSMSConfiguration for the fax section.
        /// </summary>
        private void EnableFaxConfiguration(bool faxConfig)
        {
            lblFaxReceiver.Enabled = faxConfig;
            txtBoxFaxReceiver.Enabled = faxConfig;
            btnTestFax.Enabled = faxConfig;
        }
        private void EnableMailConfiguration(bool mailConfig)
        {
            lblMailReceiver.Enabled = mailConfig;
            txtBoxMailReceiver.Enabled = mailConfig;
            btnTestEmail.Enabled = mailConfig;
        }
        /// <summary>
        /// Toggling the switch updates the dependent controls and marks the form as changed.
        /// </summary>
        private void chkBoxSMS_CheckedChanged(object sender, EventArgs e)
        {
            EnableSMSConfiguration(chkBoxSMS.Checked);

            btnSave.Enabled = true;
        }
        private void txtBoxSMSReceiver_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        private void chkBoxFax_CheckedChanged(object sender, EventArgs e)
        {
            EnableFaxConfiguration(chkBoxFax.Checked);

            btnSave.Enabled = true;
        }
        private void txtBoxFaxReceiver_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        private void chkBoxEMail_CheckedChanged(object sender, EventArgs e)
        {
            EnableMailConfiguration(chkBoxEMail.Checked);

            btnSave.Enabled = true;
        }
        private void txtBoxMailReceiver_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        /// <summary>
        /// Keys for which GeneralMethod.IsNumeric returns false are swallowed by setting Handled,
        /// so they never reach the text.
        /// </summary>
        private void txtBoxFaxReceiver_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (GeneralMethod.IsNumeric(e.KeyChar) == false)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Like the fax filter, but ';' is also let through.
        /// </summary>
        private void txtBoxSMSReceiver_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (GeneralMethod.IsNumeric(e.KeyChar) == false && e.KeyChar.Equals(';') == false)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Validates the address when focus leaves the box. On a failed match it clears the text,
        /// which raises TextChanged and re-enables btnSave, pulls focus back and blocks saving
        /// through ValidMailAddress. An empty box is accepted without changing the flag.
        /// </summary>
        private void txtBoxMailReceiver_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBoxMailReceiver.Text))
            {
                Match mailCheck = GeneralMethod.ValidateEmailAddress(txtBoxMailReceiver.Text);

                if (!mailCheck.Success)
                {
                    txtBoxMailReceiver.Text = "";
                    txtBoxMailReceiver.Focus();
                    ValidMailAddress = false;
                    MessageBox.Show(ResourceText.GetString("MailAdressInvalid"), ResourceText.GetString("Torvavel.SolarAccess"));
                }
                else
                {
                    ValidMailAddress = true;
                }
            }
        }      
        /// <summary>
        /// Disables both the check boxes and their group boxes, so nothing in the fax and mail
        /// sections can be changed or tested.
        /// </summary>
        private void DisableFaxAndMail()
        {
            chkBoxFax.Enabled = false;
            grpBoxFax.Enabled = false;
            chkBoxEMail.Enabled = false;
            grpBoxMail.Enabled = false;
        }
        /// <summary>
        /// Replaces the LED panel texts with the RelaisAndBuzzer resource strings when DaloVersion_
        /// starts with "6"; otherwise the texts from the resources stay.
        /// </summary>
        private void ChangeStringsServiceLED()
        {
            if (DaloVersion_ != null && DaloVersion_.StartsWith("6"))
            {
                chkBoxServiceLed.Text = ResourceText.GetString("RelaisAndBuzzerOnOff");
                btnLedTest.Text = ResourceText.GetString("RelaisAndBuzzerTest");
                btnLedReset.Text = ResourceText.GetString("RelaisAndBuzzerReset");
            }
        }
        /// <summary>
        /// Runs with a wait cursor that the finally block restores even if reading the cache
        /// throws. Each control is set with its change handler detached and reattached afterwards,
        /// and the baseline field is read back from the control, so the baseline matches exactly
        /// what the control holds.
        /// </summary>
        private void frmDaloServiceMessages_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (LedAvailable)
                {
                    this.linkLblServiceLed.Visible = true;
                    ChangeStringsServiceLED();
                }
                if (!MessageModem)
                {
                    DisableFaxAndMail();
                }

                # region Service Led
                this.chkBoxServiceLed.CheckedChanged -= new System.EventHandler(this.chkBoxServiceLed_CheckedChanged);

                // LED test and reset follow the loaded switch state.
                this.chkBoxServiceLed.Checked = frmMain.myInstance.cModuleObject.DaloServiceLedOn;
                this.btnLedTest.Enabled = chkBoxServiceLed.Checked;
                this.btnLedReset.Enabled = chkBoxServiceLed.Checked;

                this.chkBoxServiceLed.CheckedChanged += new System.EventHandler(this.chkBoxServiceLed_CheckedChanged);
                #endregion

                // The time zones must be in the list before cboTimeZone.SelectedIndex is set from
                // DaloTimeZone below.
                FillTimezones();

                #region ServiceMessagen
                // The low three bits pick the service message entry: 1 and 2 select that entry,
                // and any other value, 0 or 3 to 7, selects entry 0. Example: 42 & 7 = 2 selects
                // entry 2.
                if ((frmMain.myInstance.cModuleObject.DaloServiceOnOffTime & 7) == 2)
                {
                    this.cboServiceMessage.SelectedIndexChanged -= new System.EventHandler(this.cboServiceMessage_SelectedIndexChanged);
                    cboServiceMessage.SelectedIndex = 2;
                    serviceOnOff = cboServiceMessage.SelectedIndex;
                    this.cboServiceMessage.SelectedIndexChanged += new System.EventHandler(this.cboServiceMessage_SelectedIndexChanged);
                }
                else if ((frmMain.myInstance.cModuleObject.DaloServiceOnOffTime & 7) == 1)
                {
                    this.cboServiceMessage.SelectedIndexChanged -= new System.EventHandler(this.cboServiceMessage_SelectedIndexChanged);
                    cboServiceMessage.SelectedIndex = 1;
                    serviceOnOff = cboServiceMessage.SelectedIndex;
                    this.cboServiceMessage.SelectedIndexChanged += new System.EventHandler(this.cboServiceMessage_SelectedIndexChanged);
                }
                else
                {
                    this.cboServiceMessage.SelectedIndexChanged -= new System.EventHandler(this.cboServiceMessage_SelectedIndexChanged);
                    cboServiceMessage.SelectedIndex = 0;
                    serviceOnOff = cboServiceMessage.SelectedIndex;
                    this.cboServiceMessage.SelectedIndexChanged += new System.EventHandler(this.cboServiceMessage_SelectedIndexChanged);
                }
                this.cboSendTime.SelectedIndexChanged -= new System.EventHandler(this.cboSendTime_SelectedIndexChanged);
                // Bits 3 to 7 give the send time index. Example: 186 & 248 = 184, and 184 / 8 =
                // 23, the last of the 24 entries.
                cboSendTime.SelectedIndex = ((frmMain.myInstance.cModuleObject.DaloServiceOnOffTime & 248) / 8);
                sendTime = cboSendTime.SelectedIndex;
                this.cboSendTime.SelectedIndexChanged += new System.EventHandler(this.cboSendTime_SelectedIndexChanged);
                this.cboTimeZone.SelectedIndexChanged -= new System.EventHandler(this.cboTimeZone_SelectedIndexChanged);
                // DaloTimeZone is used directly as an index into the items added by FillTimezones.
                cboTimeZone.SelectedIndex = frmMain.myInstance.cModuleObject.DaloTimeZone;
                timeZone = cboTimeZone.SelectedIndex;
                this.cboTimeZone.SelectedIndexChanged += new System.EventHandler(this.cboTimeZone_SelectedIndexChanged);
                this.txtBoxSystemIdentity.TextChanged -= new System.EventHandler(this.txtBoxSystemIdentity_TextChanged);
                txtBoxSystemIdentity.Text = frmMain.myInstance.cModuleObject.DaloSystemIdentity;
                sysID = txtBoxSystemIdentity.Text;
                this.txtBoxSystemIdentity.TextChanged += new System.EventHandler(this.txtBoxSystemIdentity_TextChanged);
                this.chkBoxSMS.CheckedChanged -= new System.EventHandler(this.chkBoxSMS_CheckedChanged);
                chkBoxSMS.Checked = (frmMain.myInstance.cModuleObject.DaloServiceSMSOn);
                sms = chkBoxSMS.Checked;
                // EnableSMSConfiguration is called by hand because the detached CheckedChanged
                // handler would otherwise have done it; the same applies to fax and mail below.
                EnableSMSConfiguration(chkBoxSMS.Checked);
                this.chkBoxSMS.CheckedChanged += new System.EventHandler(this.chkBoxSMS_CheckedChanged);
                this.txtBoxSMSReceiver.TextChanged -= new System.EventHandler(this.txtBoxSMSReceiver_TextChanged);
                txtBoxSMSReceiver.Text = frmMain.myInstance.cModuleObject.DaloServiceSMSNumber;
                smsReceiver = txtBoxSMSReceiver.Text;
                this.txtBoxSMSReceiver.TextChanged += new System.EventHandler(this.txtBoxSMSReceiver_TextChanged);
                this.chkBoxFax.CheckedChanged -= new System.EventHandler(this.chkBoxFax_CheckedChanged);
                chkBoxFax.Checked = (frmMain.myInstance.cModuleObject.DaloServiceFaxOn);
                fax = chkBoxFax.Checked;
                EnableFaxConfiguration(chkBoxFax.Checked);
                this.chkBoxFax.CheckedChanged += new System.EventHandler(this.chkBoxFax_CheckedChanged);
                this.txtBoxFaxReceiver.TextChanged -= new System.EventHandler(this.txtBoxFaxReceiver_TextChanged);
                txtBoxFaxReceiver.Text = frmMain.myInstance.cModuleObject.DaloServiceFaxNumber;
                faxReceiver = txtBoxFaxReceiver.Text;
                this.txtBoxFaxReceiver.TextChanged += new System.EventHandler(this.txtBoxFaxReceiver_TextChanged);
                this.chkBoxEMail.CheckedChanged -= new System.EventHandler(this.chkBoxEMail_CheckedChanged);
                chkBoxEMail.Checked = (frmMain.myInstance.cModuleObject.DaloServiceMailOn);
                mail = chkBoxEMail.Checked;
                EnableMailConfiguration(chkBoxEMail.Checked);
                this.chkBoxEMail.CheckedChanged += new System.EventHandler(this.chkBoxEMail_CheckedChanged);
                this.txtBoxMailReceiver.TextChanged -= new System.EventHandler(this.txtBoxMailReceiver_TextChanged);
                txtBoxMailReceiver.Text = frmMain.myInstance.cModuleObject.DaloServiceMailReceiver;
                mailReceiver = txtBoxMailReceiver.Text;
                this.txtBoxMailReceiver.TextChanged += new System.EventHandler(this.txtBoxMailReceiver_TextChanged); 
                #endregion
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Rechecks the whole fax text when focus leaves; if
        /// GeneralMethod.IsEveryCharInStringNumeric rejects it, the text is cleared and focus kept.
        /// An empty box is left alone.
        /// </summary>
        private void txtBoxFaxReceiver_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBoxFaxReceiver.Text))
            {
                if (GeneralMethod.IsEveryCharInStringNumeric(txtBoxFaxReceiver.Text) == false)
                {
                    txtBoxFaxReceiver.Text = "";
                    txtBoxFaxReceiver.Focus();
                }
            }
        }
        /// <summary>
        /// Same as the fax check but removes ';' before testing, so the separators allowed by the
        /// key filter pass.
        /// </summary>
        private void txtBoxSMSReceiver_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBoxSMSReceiver.Text))
            {
                if (GeneralMethod.IsEveryCharInStringNumeric(txtBoxSMSReceiver.Text.Replace(";", "")) == false)
                {
                    txtBoxSMSReceiver.Text = "";
                    txtBoxSMSReceiver.Focus();
                }
            }
        }
        #region Service LED
        /// <summary>
        /// Unchecking disables test and reset at once; checking does not re-enable them, which
        /// happens only after a successful save writes item 521.
        /// </summary>
        private void chkBoxServiceLed_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;

            if (chkBoxServiceLed.Checked == false)
            {
                btnLedReset.Enabled = false;
                btnLedTest.Enabled = false;
            }
        }
        /// <summary>
        /// Writes trigger item 523 without a confirmation box; the return value is not checked.
        /// </summary>
        private void btnLedTest_Click(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();

            if (frmMain.myInstance.IsConnected(true))
            {
                ConfigDialog.SetStrItemValue(523, "1");
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"), MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Like the LED test, but triggers item 522.
        /// </summary>
        private void btnLedReset_Click(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();

            if (frmMain.myInstance.IsConnected(true))
            {
                ConfigDialog.SetStrItemValue(522, "1");
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"), MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Swaps the visible panel to the LED group at the service group's position and moves Save
        /// and Cancel to y 100, keeping their x.
        /// </summary>
        private void linkLblServiceLed_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            grpBoxServiceMessages.Visible = false;

            this.grpBoxServieLed.Location = grpBoxServiceMessages.Location;

            this.grpBoxServieLed.Visible = true;
            this.btnSave.Location = new Point(this.btnSave.Location.X, 100);
            this.btnCancel.Location = new Point(this.btnCancel.Location.X, 100);
        }
        #endregion

        /// <summary>
        /// Reverses linkLblServiceLed_LinkClicked, putting Save and Cancel back at y 423.
        /// </summary>
        private void linkLblServiceMessages_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            grpBoxServieLed.Visible = false;

            grpBoxServiceMessages.Visible = true;
            btnSave.Location = new Point(this.btnSave.Location.X, 423);
            btnCancel.Location = new Point(this.btnCancel.Location.X, 423);
        }
    }
}
