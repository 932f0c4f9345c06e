/*
 * Lets the user pick, from five fixed values, the logging interval for two channels read from and
 * written through the node, and switch an event-log flag held by the main form's module object.
 * Load reads the current channel values and the flag into the controls with their change handlers
 * unhooked, so that only a user edit enables Accept. Accept writes both combo choices and, only if
 * it changed, the flag, then reports the outcome. The form also listens for message-box requests
 * from the configuration dialog, from Load until closing, and answers request 4100 with an
 * OK/Cancel prompt.
 */
using System;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmDaloLoop : Form
    {
        /// <summary>
        /// Points at the open form; set by the constructor, cleared in OnClosing and replaced by
        /// btnCancel_Click.
        /// </summary>
        public static frmDaloLoop myInstance;
        private ISolarAccessPlugin _Node;
        private IConfigurationDialog _ConfigDialog;             // interface for parameter access
        /// <summary>
        /// Cleared by Accept when the event-log write fails, which picks the failure message.
        /// </summary>
        bool everythingOkay = true;
        /// <summary>
        /// Last event-log value known to be on the device, so Accept only writes the flag when the
        /// checkbox differs from it.
        /// </summary>
        bool eventlogOn = false;
        /// <summary>
        /// ORed into every value Accept writes; Load compares the read value with the plain
        /// numbers, without this bit.
        /// </summary>
        private const byte Bit7 = 0x80; // 1000 0000
        
        
        public frmDaloLoop()
        {
            myInstance = this;
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }
        

        /// <summary>
        /// Must be set before the form loads, because Load subscribes to its ShowMessageBox event
        /// without a null check.
        /// </summary>
        public IConfigurationDialog ConfigDialog
        {
            set
            {
                _ConfigDialog = value;
            }
            get
            {
                return (_ConfigDialog);
            }
        }
        public ISolarAccessPlugin Node
        {
            set
            {
                _Node = value;
            }
            get
            {
                return (_Node);
            }
        }

        /// <summary>
        /// Event for handling events before form is closed
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Runs before Cancel assigns a new instance, so Cancel's assignment is the one that
            // remains.
            myInstance = null;
            if (ConfigDialog != null)
            {
                ConfigDialog.ShowMessageBox -= new RemotingEventHandler(ConfigDialog_ShowMessageBox);
            }
            base.OnClosing(e);
        }

        void frmDaloLoop_Load(object sender, EventArgs e)
        {
            ConfigDialog.ShowMessageBox += new RemotingEventHandler(ConfigDialog_ShowMessageBox);
            // The combo indexes follow the read value: 5, 10, 15, 20 and 30 give 0 to 4; any other
            // value leaves the combo unselected.
            int channel = Node.DaLoGetLoggingChannel(96);
            
            // Unhooked so that setting SelectedIndex here does not enable Accept as a user change
            // would.
            cboLoopInverters.SelectedIndexChanged -= new EventHandler(cboLoopInverters_SelectedIndexChanged);
            switch (channel)
            {
                case 5: cboLoopInverters.SelectedIndex = 0;
                    break;
                case 10: cboLoopInverters.SelectedIndex = 1;
                    break;
                case 15: cboLoopInverters.SelectedIndex = 2;
                    break;
                case 20: cboLoopInverters.SelectedIndex = 3;
                    break;
                case 30: cboLoopInverters.SelectedIndex = 4;
                    break;
            }
            cboLoopInverters.SelectedIndexChanged += new EventHandler(cboLoopInverters_SelectedIndexChanged);
            
            int channel2 = Node.DaLoGetLoggingChannel(51);
            
            cboLoopSensors.SelectedIndexChanged -= new EventHandler(cboLoopSensors_SelectedIndexChanged);
            switch (channel2)
            {
                case 5: cboLoopSensors.SelectedIndex = 0;
                    break;
                case 10: cboLoopSensors.SelectedIndex = 1;
                    break;
                case 15: cboLoopSensors.SelectedIndex = 2;
                    break;
                case 20: cboLoopSensors.SelectedIndex = 3;
                    break;
                case 30: cboLoopSensors.SelectedIndex = 4;
                    break;
            }
            cboLoopSensors.SelectedIndexChanged += new EventHandler(cboLoopSensors_SelectedIndexChanged);

            chkBoxEventlog.CheckedChanged -= new EventHandler(chkBoxEventlog_CheckedChanged);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Updates the checkbox and the cached flag together; if reading the module object
                // throws, both keep their old values and the cursor is restored.
                eventlogOn = chkBoxEventlog.Checked = frmMain.myInstance.cModuleObject.EventlogOn;
            }
            catch (Exception)
            {
                Cursor.Current = Cursors.Default;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            chkBoxEventlog.CheckedChanged += new EventHandler(chkBoxEventlog_CheckedChanged);
        }

        private void ConfigDialog_ShowMessageBox(object sender, EventArgs args)
        {
            MessageBoxArgs l_Args = (MessageBoxArgs)args;
            // Only request 4100 is answered: OK sends back 2, any other choice sends 4; other ids
            // are ignored.
            if (l_Args.MsgBoxId == 4100)
            {
                if (MessageBox.Show(ResourceText.GetString("DaloDelete"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    ConfigDialog.SendMessageBoxResult(4100, 2);
                }
                else
                {
                    ConfigDialog.SendMessageBoxResult(4100, 4);
                }
            }
        }

        void btnAccept_Click(object sender, EventArgs e)
        {
            // Stays disabled until a combo or checkbox change re-enables it, so the same values
            // are not resent by a second click.
            btnAccept.Enabled = false;
            if (frmMain.myInstance.IsConnected(true))
            {
                try
                {
                    everythingOkay = true;
                    // An unselected combo (index -1) matches no case and writes nothing for that
                    // channel.
                    switch (cboLoopInverters.SelectedIndex)
                    {
                        // Bit7 | 0x05 gives 0x85; the other cases give 0x8A, 0x8F, 0x94 and 0x9E,
                        // the Load values 10, 15, 20 and 30 with the high bit set.
                        case 0: Node.DaLoSetLoggingChannel(96, 0xC3, Bit7 | 0x05);
                            break;
                        case 1: Node.DaLoSetLoggingChannel(96, 0xC3, Bit7 | 0x0A);
                            break;
                        case 2: Node.DaLoSetLoggingChannel(96, 0xC3, Bit7 | 0x0F);
                            break;
                        case 3: Node.DaLoSetLoggingChannel(96, 0xC3, Bit7 | 0x14);
                            break;
                        case 4: Node.DaLoSetLoggingChannel(96, 0xC3, Bit7 | 0x1E);
                            break;
                    }
                
                    switch (cboLoopSensors.SelectedIndex)
                    {
                        case 0: Node.DaLoSetLoggingChannel(51, 0x3C, Bit7 | 0x05);
                            break;
                        case 1: Node.DaLoSetLoggingChannel(51, 0x3C, Bit7 | 0x0A);
                            break;
                        case 2: Node.DaLoSetLoggingChannel(51, 0x3C, Bit7 | 0x0F);
                            break;
                        case 3: Node.DaLoSetLoggingChannel(51, 0x3C, Bit7 | 0x14);
                            break;
                        case 4: Node.DaLoSetLoggingChannel(51, 0x3C, Bit7 | 0x1E);
                            break;
                    }

                    if (eventlogOn != chkBoxEventlog.Checked)
                    {
                        // Sends the checkbox as 0 or 1; the module object and the cached flag are
                        // updated only when the write succeeds.
                        if (!ConfigDialog.SetNumItemValue(500, Convert.ToUInt16(chkBoxEventlog.Checked)))
                        {
                            everythingOkay = false;
                            ShowMessageBox(String.Format("{0}" + "\n" + "{1}", ResourceText.GetString("NetworkError"), ResourceText.GetString("LoggingNotSet")));
                        }
                        else
                        {
                            frmMain.myInstance.cModuleObject.EventlogOn = chkBoxEventlog.Checked;
                            eventlogOn = chkBoxEventlog.Checked;
                        }
                    }

                    if (everythingOkay)
                    {
                        MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                // Resources are reinitialised before the no-connection text is looked up.
                ResourceText.InitializeResources();
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
            }
        }
        
        /// <summary>
        /// Discards unsaved edits by closing this form and opening a fresh one with the same node
        /// and dialog, whose Load reads the values again.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
            myInstance = new frmDaloLoop();
            myInstance.MdiParent = frmMain.myInstance;
            myInstance.Node = Node;
            myInstance.ConfigDialog = ConfigDialog;
            myInstance.Show();
        }
        
        void cboLoopInverters_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnAccept.Enabled = true;
        }

        void cboLoopSensors_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Static, so it uses only resource text and no form state.
        /// </summary>
        static void ShowMessageBox(String text)
        {
            MessageBox.Show(text, ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        void btnDaloDelete_Click(object sender, EventArgs e)
        {
            if (frmMain.myInstance.IsConnected(true))
            {
                // Writes value 1 to item 310; its result is not checked and no message follows
                // here.
                ConfigDialog.SetNumItemValue(310, 1);
            }
            else
            {
                ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
            }
        }

        void frmDaloLoop_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so this sees F2 even when a child control has
            // focus; it acts only while connected.
            if (frmMain.myInstance.IsConnected(true))
            {
                // hidden eventlog function
                if (e.KeyCode == Keys.F2)
                {
                    // F2 toggles the checkbox, shown or hidden, and focuses it when it appears.
                    chkBoxEventlog.Visible = !chkBoxEventlog.Visible;
                    if (chkBoxEventlog.Visible)
                    {
                        chkBoxEventlog.Focus();
                    }

                }
            }
        }

        void chkBoxEventlog_CheckedChanged(object sender, EventArgs e)
        {
            // Shows the hint only when the box is checked, not when it is cleared; either change
            // enables Accept.
            if (chkBoxEventlog.Checked)
            {
                MessageBox.Show(ResourceText.GetString("HintPerformanceIntensive"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            btnAccept.Enabled = true;
        }
    }
}
