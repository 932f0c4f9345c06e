/*
 * Shows and edits the data logger's modem settings: modem type, maximum dial time, init string,
 * dial country and, for two modem types, an MSN number. The constructor fills the country list,
 * and Load (after the caller has set ConfigDialog_) fills the other lists from ConfigDialog and
 * frmMain.myInstance.cModuleObject, with change handlers detached so loading does not enable Save.
 * The fields maxDialTime, modem and initString keep the last saved values, and btnSave_Click
 * writes only the settings that differ from them through ConfigDialog. Choosing a modem type or a
 * country rewrites the init string text, and btnInitialize_Click sends that string to the logger.
 */
#region

using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Utils;
using log4net;

#endregion

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Modem Configuretion
    /// </summary>
    public partial class frmDaloModem : Form
    {
        /// <summary>
        /// One logger shared by all instances; Load uses it to record exceptions raised while
        /// loading.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set to the newest instance by the constructor and to null by OnClosing; btnCancel_Click
        /// replaces it with a fresh form.
        /// </summary>
        public static frmDaloModem myInstance;

        /// <summary>
        /// Used for every read and write of logger items; it must be assigned through ConfigDialog_
        /// before Load runs, or Load's first use of it throws and the exception is only logged.
        /// </summary>
        private IConfigurationDialog ConfigDialog;
        //Sets the ConfigurationDialog

        private int maxDialTime;
        /// <summary>
        /// Indexes of cboMaxDialTime and cboDaloModem as last loaded or saved; btnSave_Click
        /// compares them with the current selection to decide what to send.
        /// </summary>
        private int modem;
        /// <summary>
        /// Init string as last loaded or saved; compared with the text box in btnSave_Click.
        /// </summary>
        private string initString;

        // configuration items of the data logger
        private const ushort ModemDialTime = 226;
        private const ushort ModemInitString = 227;
        private const ushort SendInitString = 228;
        /// <summary>
        /// Writing 1 to one of these five items selects that modem type on the logger; FillCboModem
        /// matches the same numbers as resource keys.
        /// </summary>
        private const ushort Modem_RT = 230;
        private const ushort Modem_V22 = 231;
        private const ushort Modem_V32 = 232;
        private const ushort Modem_GDT = 233;
        private const ushort Modem_UDT = 234;

        /// <summary>
        /// The lists that depend on ConfigDialog are not filled here, because ConfigDialog is only
        /// assigned after construction; Load fills them.
        /// </summary>
        public frmDaloModem()
        {
            // A second construction overwrites this reference, so it always points at the most
            // recently created form.
            myInstance = this;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Country items exist from construction on, so loadInitializeString and
            // cboDaloModem_SelectedIndexChanged can select from them.
            UpdateUI();
        }
        /// <summary>
        /// Must be set before the form is shown, as btnCancel_Click does, because Load subscribes
        /// to and reads from this object.
        /// </summary>
        public IConfigurationDialog ConfigDialog_
        {
            get { return ConfigDialog; }
            set { ConfigDialog = value; }
        }
        //Add the max. dialout time to the combo box
        private void FillCboMaxDialTime()
        {
            // Adds 91 items, 30 through 120, so an index maps to seconds as index + 30: index 0 is
            // 30 seconds and index 90 is 120 seconds.
            for (int counter = 30; counter <= 120; counter++)
            {
                cboMaxDialTime.Items.Add(counter);
            }
        }

        // fill the country combo box with the countries and their modem country codes
        private void UpdateUI()
        {
            // Loads the localized texts before GetString is used for the country names.
            ResourceText.InitializeResources();
            // Order matters: cboCountry_SelectedIndexChanged tests positions (0, 1, 3, 11 and 26,
            // which are Germany, Austria, Italy, France and Switzerland here), and
            // cboDaloModem_SelectedIndexChanged selects position 0. Several countries share code
            // 8, so loadInitializeString, which takes the first match, maps "C10=8" to Austria at
            // position 1.
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Germany"), 2));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Austria"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Spain"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Italy"), 3));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Portugal"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("GreatBritain"), 1));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Netherlands"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Luxemburg"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Belgium"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("USA/Canada"), 0));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Australia"), 7));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("France"), 4));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Hungary"), 13));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Czech"), 11));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Poland"), 19));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Romania"), 20));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Denmark"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Finnland"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Greece"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Eire"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Island"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Israel"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Liechtenstein"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Malta"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Norway"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Sweden"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Switzerland"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Cyprus"), 8));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Russia"), 5));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Japan"), 6));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("China"), 10));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("HongKong"), 12));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Taiwan"), 23));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Singapur"), 21));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Indonesia"), 14));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Korea"), 15));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("India"), 25));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Malaysia"), 16));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Mexico"), 17));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Brazil"), 9));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("Argentina"), 24));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("NewZealand"), 18));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("SouthAfrica"), 22));
            cboCountry.Items.Add(new ModemCountries(ResourceText.GetString("OtherCountries"), 26));

            // Matches the description property name of ModemCountries, so the list shows the
            // localized country names.
            cboCountry.DisplayMember = "description";
            cboCountry.ValueMember = "ModemCountries.id";
        }



        #region Klasse

        /// <summary>
        /// Pairs a localized display name with the numeric code that CreateModemInitString writes
        /// into the init string and that loadInitializeString reads back after "C10=".
        /// </summary>
        private class ModemCountries
        {
            private readonly int _id;
            private string _description;

            public ModemCountries(string _description, int _id)
            {
                this._description = _description;
                this._id = _id;
            }

            public string description
            {
                get { return _description; }
                set { _description = value; }
            }

            public int id
            {
                get { return _id; }
            }
        }

        #endregion

        /// <summary>
        /// Clears myInstance before the base call, so it is null even if a Closing handler cancels
        /// the close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            myInstance = null;
            base.OnClosing(e);
            // The event is detached only when the form really closes, so a cancelled close keeps
            // receiving logger message requests.
            if (!e.Cancel && ConfigDialog != null)
            {
                ConfigDialog.ShowMessageBox -= ConfigDialog_ShowMessageBox;
            }
        }

        //Fill the combo box with the modem types
        private void FillCboModem(ConfigModuleResources cResources)
        {
            // With no resources, cboDaloModem stays empty and Load leaves the modem type
            // unselected.
            if (cResources == null)
            {
                return;
            }
            // Adding items does not change the selection, but the handler is detached so no
            // default init string is written while the list is being built.
            cboDaloModem.SelectedIndexChanged -= cboDaloModem_SelectedIndexChanged;

            // Items are added in the order cResources.Values yields them; the save, initialize and
            // load code assumes positions 0 to 4 hold the types for keys 230 to 234 in that order.
            // Other keys are skipped.
            foreach (var item in cResources.Values)
            {
                switch (item.Key)
                {
                    case 230: // TAPI Modem
                        cboDaloModem.Items.Add(item.Value.Name);
                        break;

                    case 231: // V.22 Modem
                        cboDaloModem.Items.Add(item.Value.Name);
                        break;

                    case 232: // V.320 Modem
                        cboDaloModem.Items.Add(item.Value.Name);
                        break;

                    case 233: // GDT Modem
                        cboDaloModem.Items.Add(item.Value.Name);
                        break;

                    case 234: // UDT Modem
                        cboDaloModem.Items.Add(item.Value.Name);
                        break;
                }
            }
            cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
        }

        /// <summary>
        /// Informational box titled with the localized application name; used for errors and
        /// notices alike.
        /// </summary>
        private static void ShowMessageBox(string text)
        {
            MessageBox.Show(text, ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Asterisk);
        }

        //Set the configuration of the Modem
        //Modem Type, max dialout time, modem Initialisery string
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Save stays disabled after a click until a change handler enables it again.
            btnSave.Enabled = false;
            // Nothing is sent without a connection; only the no-connection notice is shown.
            if (frmMain.myInstance.IsConnected(true))
            {
                bool sendToDalo = true;
                //Modem Max dial time
                if (maxDialTime != cboMaxDialTime.SelectedIndex)
                {
                    // Sends seconds, not the index: index 20 is sent as 50. A failed write clears
                    // sendToDalo but the other settings are still attempted.
                    if (!ConfigDialog.SetNumItemValue(ModemDialTime, Convert.ToUInt16(cboMaxDialTime.SelectedIndex+30)))
                    {
                        sendToDalo = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError")
                            + "\n" + ResourceText.GetString("MaxDialTimeNotSet"));
                    }
                    else
                    {
                        // Stores the index rather than the seconds, which Load later uses directly
                        // as SelectedIndex; the snapshot is updated only on success, so a failed
                        // write is retried on the next save.
                        frmMain.myInstance.cModuleObject.ModemMaxDialTime =
                            Convert.ToUInt16(cboMaxDialTime.SelectedIndex);
                        maxDialTime = cboMaxDialTime.SelectedIndex;
                    }
                }


                //Modem Type
                if (modem != cboDaloModem.SelectedIndex)
                {

                    // Each index writes 1 to its own type item; an index outside 0 to 4 sends
                    // nothing and leaves the snapshot unchanged.
                    if (cboDaloModem.SelectedIndex == 0)
                    {
                        if (!ConfigDialog.SetNumItemValue(Modem_RT, 1))
                        {
                            sendToDalo = false;
                            ShowMessageBox(ResourceText.GetString("NetworkError")
                                + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                        }
                        else
                        {
                            frmMain.myInstance.cModuleObject.Modem = Globals.ModemType.RT;
                            modem = cboDaloModem.SelectedIndex;
                            // MessagModem is set to true only for index 1 and to false for indexes
                            // 0 and 2; indexes 3 and 4 leave it as it was.
                            frmMain.myInstance.MessagModem = false;
                        }
                    }
                    else if (cboDaloModem.SelectedIndex == 1)
                    {
                        if (!ConfigDialog.SetNumItemValue(Modem_V22, 1))
                        {
                            sendToDalo = false;
                            ShowMessageBox(ResourceText.GetString("NetworkError")
                                + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                        }
                        else
                        {
                            frmMain.myInstance.cModuleObject.Modem = Globals.ModemType.V22bis;
                            modem = cboDaloModem.SelectedIndex;
                            frmMain.myInstance.MessagModem = true;
                        }
                    }
                    else if (cboDaloModem.SelectedIndex == 2)
                    {
                        if (!ConfigDialog.SetNumItemValue(Modem_V32, 1))
                        {
                            sendToDalo = false;
                            ShowMessageBox(ResourceText.GetString("NetworkError")
                                + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                        }
                        else
                        {
                            frmMain.myInstance.cModuleObject.Modem = Globals.ModemType.V32;
                            modem = cboDaloModem.SelectedIndex;
                            frmMain.myInstance.MessagModem = false;
                        }
                    }
                    else if (cboDaloModem.SelectedIndex == 3)
                    {
                        if (!ConfigDialog.SetNumItemValue(Modem_GDT, 1))
                        {
                            sendToDalo = false;
                            ShowMessageBox(ResourceText.GetString("NetworkError")
                                + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                        }
                        else
                        {
                            frmMain.myInstance.cModuleObject.Modem = Globals.ModemType.GSM;
                            modem = cboDaloModem.SelectedIndex;
                        }
                    }
                    else if (cboDaloModem.SelectedIndex == 4)
                    {
                        if (!ConfigDialog.SetNumItemValue(Modem_UDT, 1))
                        {
                            sendToDalo = false;
                            ShowMessageBox(ResourceText.GetString("NetworkError")
                                + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                        }
                        else
                        {
                            frmMain.myInstance.cModuleObject.Modem = Globals.ModemType.UMTS;
                            modem = cboDaloModem.SelectedIndex;
                        }
                    }
                }
                 //"Modem-Initialize-String"

                if (!initString.Equals(txtBoxInitString.Text))
                {
                    // Sent only when the text differs from the snapshot, so a changed type or dial
                    // time alone does not resend the string.
                    if (!ConfigDialog.SetStrItemValue(ModemInitString, txtBoxInitString.Text))
                    {
                        sendToDalo = false;
                        ShowMessageBox(ResourceText.GetString("NetworkError")
                            + "\n" + ResourceText.GetString("InitStringNotSet"));
                    }
                    else
                    {
                        frmMain.myInstance.cModuleObject.ModemInitializeString = txtBoxInitString.Text;
                        initString = txtBoxInitString.Text;
                        // Only Yes triggers the send; No and Cancel keep the saved string without
                        // applying it to the modem.
                        if (MessageBox.Show(ResourceText.GetString("ShoulInitializeModem"), ResourceText.GetString("Torvavel.SolarAccess"),
                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        {
                            if (frmMain.myInstance.IsConnected(true))
                            {
                                // The connection is checked again because the question box may
                                // stay open for some time; the result of this write is not
                                // checked.
                                ConfigDialog.SetNumItemValue(SendInitString, 1);
                            }
                            else
                            {
                                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
                            }
                        }
                    }
                }
                // One summary box for the whole save: any failed write above turns it into the
                // not-saved message, even if other items were written.
                if (sendToDalo)
                {
                    // Initialize is disabled whenever the modem type changes and re-enabled only
                    // after a save in which every write succeeded.
                    if (!btnInitialize.Enabled)
                    {
                        btnInitialize.Enabled = true;
                    }
                    MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
            }
        }


        // Sets the modem type and select the country
        private void cboDaloModem_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new type means a new default init string that is not saved yet, so Initialize
            // waits for a save.
            btnInitialize.Enabled = false;
            // normales AT Modem
            if (cboDaloModem.SelectedIndex == 0)
            {
                //Modem init String
                txtBoxInitString.Text = "ATC10=2&F1&K3X0S0=1&W";
                // Selecting country 0 after writing the default string lets
                // cboCountry_SelectedIndexChanged, when this changes the selection, show its
                // notice and put the Germany code into that new string.
                cboCountry.Visible = true;
                // Setting the text above also runs txtBoxInitString_TextChanged, which enables
                // Save.
                cboCountry.SelectedIndex = 0;
                lblCountry.Visible = true;
                lblMSNNummer.Visible = false;
                txtBoxMSNNummer.Visible = false;
            }
                // V.22 Modem
            else if (cboDaloModem.SelectedIndex == 1)
            {
                //Modem init String
                txtBoxInitString.Text = "AT&FX0S0=1&W";
                cboCountry.Visible = false;
                lblCountry.Visible = false;
                lblMSNNummer.Visible = false;
                txtBoxMSNNummer.Visible = false;
            }
                // V.320 Modem
            else if (cboDaloModem.SelectedIndex == 2)
            {
                //Modem init String
                txtBoxInitString.Text = "AT&F\\Q3S0=2&W";
                cboCountry.Visible = false;
                lblCountry.Visible = false;
                lblMSNNummer.Visible = false;
                txtBoxMSNNummer.Visible = false;
            }
                //GDT/UDT Modem  
            else if (cboDaloModem.SelectedIndex == 3)
            {
                //Modem init String 
                txtBoxInitString.Text = "AT&FX0S0=1%B7#Z=*&W";
                cboCountry.Visible = false;
                lblCountry.Visible = false;
                // The MSN controls take the place of the hidden country controls; indexes 3 and 4
                // share the same default string and layout.
                lblMSNNummer.Location = lblCountry.Location;
                txtBoxMSNNummer.Location = cboCountry.Location;
                lblMSNNummer.Visible = true;
                txtBoxMSNNummer.Visible = true;
            }
            else if (cboDaloModem.SelectedIndex == 4)
            {
                //Modem init String
                txtBoxInitString.Text = "AT&FX0S0=1%B7#Z=*&W";
                cboCountry.Visible = false;
                lblCountry.Visible = false;
                lblMSNNummer.Location = lblCountry.Location;
                txtBoxMSNNummer.Location = cboCountry.Location;
                lblMSNNummer.Visible = true;
                txtBoxMSNNummer.Visible = true;
            }
            // Runs for every index, including -1, so any selection change allows saving.
            btnSave.Enabled = true;
        }

        //the text in the modem init string is changed
        private void txtBoxInitString_TextChanged(object sender, EventArgs e)
        {
            // Any edit, including one made by code while handlers are attached, enables Save;
            // loadInitializeString detaches this handler to avoid that.
            btnSave.Enabled = true;
        }

        // the dial out time is changed
        private void cboMaxDialTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        // show the info box disconnect only when it will be delete or modified
        private void ConfigDialog_ShowMessageBox(object sender, EventArgs args)
        {
            // The cast throws if the event carries arguments of another type.
            var msgBoxArgs = (MessageBoxArgs)args;
            // Only the connection-modified request is answered; for any other id no result is sent
            // back.
            if (msgBoxArgs.MsgBoxId == (ushort)MessageBoxType.ConnectionModified)
            {
                if (MessageBox.Show(ResourceText.GetString("MsgDisconnect"),
                                    ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) ==
                    DialogResult.OK)
                {
                    // OK answers Deleted and Cancel answers Undefined.
                    ConfigDialog.SendMessageBoxResult((ushort)MessageBoxType.ConnectionModified,
                                                      (ushort)ConfigModuleConnectionStatus.Deleted);
                }
                else
                {
                    ConfigDialog.SendMessageBoxResult((ushort)MessageBoxType.ConnectionModified,
                                                      (ushort)ConfigModuleConnectionStatus.Undefined);
                }
            }
        }

        // At button initialize, send the init string to the modem
        private void btnInitialize_Click(object sender, EventArgs e)
        {
            // An empty string is never sent; the user is told and the focus moves to the text box.
            if (!string.IsNullOrEmpty(txtBoxInitString.Text))
            {
                if (frmMain.myInstance.IsConnected(true))
                {
                    // The type is sent first when the selection differs from the saved one, but
                    // neither modem nor cModuleObject is updated here, so a later save sends it
                    // again. Any index other than 0, 1, 3 and 4, including 2, takes the final
                    // branch and writes Modem_V32. A failed type write is reported but does not
                    // stop the string from being sent.
                    if (modem != cboDaloModem.SelectedIndex)
                    {
                        if (cboDaloModem.SelectedIndex == 0)
                        {
                            if (!ConfigDialog.SetNumItemValue(Modem_RT, 1))
                            {
                                ShowMessageBox(ResourceText.GetString("NetworkError")
                                    + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                            }
                        }
                        else if (cboDaloModem.SelectedIndex == 1)
                        {
                            if (!ConfigDialog.SetNumItemValue(Modem_V22, 1))
                            {
                                ShowMessageBox(ResourceText.GetString("NetworkError")
                                    + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                            }
                        }
                        else if (cboDaloModem.SelectedIndex == 3)
                        {
                            if (!ConfigDialog.SetNumItemValue(Modem_GDT, 1))
                            {
                                ShowMessageBox(ResourceText.GetString("NetworkError")
                                    + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                            }
                        }
                        else if (cboDaloModem.SelectedIndex == 4)
                        {
                            if (!ConfigDialog.SetNumItemValue(Modem_UDT, 1))
                            {
                                ShowMessageBox(ResourceText.GetString("NetworkError")
                                    + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                            }
                        }
                        else if (!ConfigDialog.SetNumItemValue(Modem_V32, 1))
                        {
                            ShowMessageBox(ResourceText.GetString("NetworkError")
                               + "\n" + ResourceText.GetString("ModemTypeNotSet"));
                        }
                    }
                    // The string is always sent, changed or not, but initString and cModuleObject
                    // are not updated; a failure stops before the send trigger.
                    if (!ConfigDialog.SetStrItemValue(ModemInitString, txtBoxInitString.Text))
                    {
                        ShowMessageBox(ResourceText.GetString("NetworkError")
                            + "\n" + ResourceText.GetString("InitStringNotSet"));
                        return;
                    }

                    // Writing 1 asks the logger to send the stored string to the modem; the result
                    // is not checked.
                    ConfigDialog.SetNumItemValue(SendInitString, 1);

                }
                else
                {
                    ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
                }
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoInitString"));
                txtBoxInitString.Focus();
            }
        }

        // look which country is selected that the init string can be create
        private void cboCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Positions 0, 1, 3, 11 and 26 are Germany, Austria, Italy, France and Switzerland in
            // the order set by UpdateUI, so reordering that list changes which countries show this
            // notice.
            if (cboCountry.SelectedIndex == 0
                || cboCountry.SelectedIndex == 1
                || cboCountry.SelectedIndex == 26
                || cboCountry.SelectedIndex == 3
                || cboCountry.SelectedIndex == 11
                )
            {
                ShowMessageBox(ResourceText.GetString("ModemGermany"));
            }
            // Throws if the selection is cleared to -1, because SelectedItem is then null.
            var item = (ModemCountries)cboCountry.SelectedItem;
            // The current text is passed in, so the country code is applied to whatever string is
            // shown; the resulting text change enables Save.
            txtBoxInitString.Text = FormSupportingClass.CreateModemInitString(txtBoxInitString.Text, item.id);
        }

        // the MSN number text is changed
        private void txtBoxMSNNummer_TextChanged(object sender, EventArgs e)
        {
        }

        // the MSN Nummer have to be numeric otherwise the textBox can't accept the sign
        private void txtBoxMSNNummer_KeyPress(object sender, KeyPressEventArgs e)
        {

            // Setting Handled stops every character GeneralMethod.IsNumeric rejects from reaching
            // the box; text that arrives without a key press is checked in txtBoxMSNNummer_Leave.
            if (!GeneralMethod.IsNumeric(e.KeyChar))
            {

                e.Handled = true;

            }


        }

        // to load the data when the form is visible
        private void frmDaloModem_Load(object sender, EventArgs e)
        {

            // Any exception stops the remaining load steps and is only logged; the finally block
            // resets the cursor on every path.
            try
            {
                ResourceText.InitializeResources();
                Cursor.Current = Cursors.WaitCursor;
                // Subscribed here and removed in OnClosing, so logger message requests reach this
                // form only while it is open.
                ConfigDialog.ShowMessageBox += ConfigDialog_ShowMessageBox;
                //Fill the combo box MODEM
                FillCboMaxDialTime();
                // The dial-time list must be filled before the saved index is selected below, or
                // the selection throws.
                FillCboModem(ConfigDialog.Resources);
                // Selecting the saved value must not enable Save, so the handler is detached for
                // the assignment.
                cboMaxDialTime.SelectedIndexChanged -= cboMaxDialTime_SelectedIndexChanged;
                // cModuleObject holds the index (see btnSave_Click): a stored 0 selects 30
                // seconds.
                cboMaxDialTime.SelectedIndex = frmMain.myInstance.cModuleObject.ModemMaxDialTime;
                maxDialTime = cboMaxDialTime.SelectedIndex;
                cboMaxDialTime.SelectedIndexChanged += cboMaxDialTime_SelectedIndexChanged;


                // Runs before the modem type is selected, with every selection below made while
                // cboDaloModem_SelectedIndexChanged is detached, so the loaded string is not
                // replaced by a default.
                loadInitializeString();

                //Select the modem type that is already saved
                if (frmMain.myInstance.cModuleObject.Modem == Globals.ModemType.RT) // Rs232 Modem
                {
                    // Each branch mirrors the control layout of cboDaloModem_SelectedIndexChanged
                    // for that index, without writing a default init string or touching the Save
                    // button.
                    cboDaloModem.SelectedIndexChanged -= cboDaloModem_SelectedIndexChanged;
                    cboDaloModem.SelectedIndex = 0;
                    modem = cboDaloModem.SelectedIndex;
                    cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
                    cboCountry.Visible = true;
                    lblCountry.Visible = true;
                    txtBoxMSNNummer.Visible = false;
                    lblMSNNummer.Visible = false;
                }
                else if (frmMain.myInstance.cModuleObject.Modem == Globals.ModemType.V22bis) // V.22 Modem
                {
                    cboDaloModem.SelectedIndexChanged -= cboDaloModem_SelectedIndexChanged;
                    cboDaloModem.SelectedIndex = 1;
                    modem = cboDaloModem.SelectedIndex;
                    cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
                    cboCountry.Visible = false;
                    lblCountry.Visible = false;
                    lblMSNNummer.Visible = false;
                    txtBoxMSNNummer.Visible = false;
                }
                else if (frmMain.myInstance.cModuleObject.Modem == Globals.ModemType.V32) // V.32 Modem
                {
                    cboDaloModem.SelectedIndexChanged -= cboDaloModem_SelectedIndexChanged;
                    cboDaloModem.SelectedIndex = 2;
                    modem = cboDaloModem.SelectedIndex;
                    cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
                    cboCountry.Visible = false;
                    lblCountry.Visible = false;
                    lblMSNNummer.Visible = false;
                    txtBoxMSNNummer.Visible = false;
                }
                else if (frmMain.myInstance.cModuleObject.Modem == Globals.ModemType.GSM) // GDT Modem
                {
                    cboDaloModem.SelectedIndexChanged -= cboDaloModem_SelectedIndexChanged;
                    // SelectedIndex throws when the list has fewer than four items, for example
                    // when the resources lack a key.
                    try
                    {
                        cboDaloModem.SelectedIndex = 3;
                    }
                    catch (Exception)
                    {
                        // Falls back to index 1 with the handler still detached, so no default
                        // string is written, and reattaches it before leaving.
                        cboDaloModem.SelectedIndex = 1;
                        cboCountry.Visible = false;
                        lblCountry.Visible = false;
                        lblMSNNummer.Visible = false;
                        txtBoxMSNNummer.Visible = false;
                        cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
                        modem = cboDaloModem.SelectedIndex;
                        // Leaves Load early; the finally block still resets the cursor.
                        return;
                    }
                    modem = cboDaloModem.SelectedIndex;
                    cboCountry.Visible = false;
                    lblCountry.Visible = false;
                    cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
                    txtBoxMSNNummer.Location = cboCountry.Location;
                    lblMSNNummer.Location = lblCountry.Location;
                    lblMSNNummer.Visible = true;
                    txtBoxMSNNummer.Visible = true;
                }
                else if (frmMain.myInstance.cModuleObject.Modem == Globals.ModemType.UMTS) // UDT Modem
                {
                    cboDaloModem.SelectedIndexChanged -= cboDaloModem_SelectedIndexChanged;
                    try
                    {
                        cboDaloModem.SelectedIndex = 4;
                    }
                    catch (Exception)
                    {
                        cboDaloModem.SelectedIndex = 1;
                        cboCountry.Visible = false;
                        lblCountry.Visible = false;
                        lblMSNNummer.Visible = false;
                        txtBoxMSNNummer.Visible = false;
                        cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
                        modem = cboDaloModem.SelectedIndex;
                        return;
                    }
                    modem = cboDaloModem.SelectedIndex;
                    cboCountry.Visible = false;
                    lblCountry.Visible = false;
                    cboDaloModem.SelectedIndexChanged += cboDaloModem_SelectedIndexChanged;
                    txtBoxMSNNummer.Location = cboCountry.Location;
                    lblMSNNummer.Location = lblCountry.Location;
                    lblMSNNummer.Visible = true;
                    txtBoxMSNNummer.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Also reached when ConfigDialog was not set or when the saved index is outside
                // the list.
                log.Error("Resources sind null " + ex.Message);
            }
            finally
            {
                // The wait cursor is reset however Load ends.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads the saved init string into the text box and, when it contains "C10=", selects the
        /// country whose code follows it, without running the text or country handlers.
        /// </summary>
        private void loadInitializeString()
        {
            // Loading must not enable Save, so the text handler is detached until the end.
            txtBoxInitString.TextChanged -= txtBoxInitString_TextChanged;
            txtBoxInitString.Text = frmMain.myInstance.cModuleObject.ModemInitializeString;
            initString = txtBoxInitString.Text;
            // Without "C10=" the country selection is left unchanged.
            if (FormSupportingClass.SearchStringInString(txtBoxInitString.Text, "C10="))
            {
                // The text after the end of "C10=" is converted to an int below; text that is not
                // a number makes Convert.ToInt32 throw.
                string temp = FormSupportingClass.GetValueAftertheSearchedString(
                               txtBoxInitString.Text,
                               FormSupportingClass.SearchEndPositionForString(txtBoxInitString.Text,
                                                                          "C10="));
                cboCountry.SelectedIndexChanged -= cboCountry_SelectedIndexChanged;
                // Linear search that stops at the first match; with "C10=8" it selects Austria,
                // the first of the countries with code 8. With no match the selection is left
                // unchanged.
                var count = 0;
                bool found = false;
                while (count < cboCountry.Items.Count && !found)
                {
                    var value = (ModemCountries)cboCountry.Items[count];
                    // Detached handler: selecting here neither shows the country notice nor
                    // rewrites the init string.
                    if (value.id == Convert.ToInt32(temp))
                    {
                        found = true;
                        cboCountry.SelectedItem = value;
                    }
                    count++;
                }
                // Reattached only after the search, so later user selections work again.
                cboCountry.SelectedIndexChanged += cboCountry_SelectedIndexChanged;

            }
            txtBoxInitString.TextChanged += txtBoxInitString_TextChanged;
        }

        /// <summary>
        /// Discards unsaved edits by replacing this form with a new one that reloads everything
        /// from cModuleObject in its Load.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close runs first because OnClosing sets myInstance to null; the new instance
            // assigned after it stays in place.
            Close();
            // The new form gets the same ConfigDialog and MDI parent before Show, so its Load can
            // use them.
            myInstance = new frmDaloModem();
            myInstance.ConfigDialog_ = this.ConfigDialog_;
            myInstance.MdiParent = frmMain.myInstance;
            myInstance.Show();
        }

        /// <summary>
        /// Clears text that contains anything GeneralMethod.IsStringNumeric rejects, catching input
        /// that bypassed the KeyPress filter; empty text is accepted.
        /// </summary>
        private void txtBoxMSNNummer_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBoxMSNNummer.Text))
            {
                if (!GeneralMethod.IsStringNumeric(txtBoxMSNNummer.Text))
                {
                    // Focus returns to the box so the user has to enter a number or leave it
                    // empty.
                    txtBoxMSNNummer.Text = "";
                    txtBoxMSNNummer.Focus();
                }
            }
        }
    }
}
