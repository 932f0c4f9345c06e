/*
 * Edits the email and dial-up settings held in frmMain.myInstance.cModuleObject. Load copies each
 * stored value into its control and into a private snapshot field, with change handlers detached
 * so the Save button stays disabled. Save checks the required boxes, then, while a connection is
 * reported, writes values through ConfigDialog by numeric item id. A value is copied to
 * cModuleObject and the snapshot only when its write succeeds. The static myInstance points at the
 * open form; Cancel replaces it with a freshly loaded form.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    #pragma warning disable 1591

	public partial class frmDaloEmailConfig : Form
	{
	    /// <summary>
	    /// Reference to the network config dialog
	    /// </summary>
	    IConfigurationDialog _ConfigDialog = null;
	    
        #region Propeties

        /// <summary>
        /// The static reference is set before InitializeComponent, so it points at this form from
        /// construction on. ConfigDialog is not set here; the caller must assign it before Save,
        /// because Save calls SetStrItemValue and SetNumItemValue on it.
        /// </summary>
        public frmDaloEmailConfig()
		{
		  
            myInstance = this;
			InitializeComponent();
		}
		/// <summary>
        /// Set and Get the Configuration Dialog
        /// </summary>
		public IConfigurationDialog ConfigDialog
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

		#region Events

		#region "Save Button Data Entry/Validation and logic"
		/// <summary>
		/// The button is disabled first and stays disabled after a failed check until an edit
		/// re-enables it. Checks run in order, and the first empty box stops the save with its
		/// message and focus. The DFU password is not checked and may be empty. Mode 0 needs no
		/// server fields, mode 1 needs the POP3 server and user name, and mode 2 needs the user
		/// name.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
		    btnSave.Enabled = false;
		    ResourceText.InitializeResources();
		    if(!ValidateTextBox(txtBoxDFUDialNumber,ResourceText.GetString("DFUNumberNoEntry")))
		    {
				return;
		    }
		    
		    if(!ValidateTextBox(txtBoxlDFUUsername,ResourceText.GetString("DFUUserNameNoEntry")))
		    {
				return;
		    }
		    
		    if(!ValidateTextBox(txtBoxSMTPServer,ResourceText.GetString("SMTPServerNoEntry")))
		    {
				return;
		    }
		    
		    if(!ValidateTextBox(txtBoxSendAddress,ResourceText.GetString("SendAddressNotEntry")))
		    {
				return;
		    }
		    
		    if(cboLogin.SelectedIndex == 1 && !ValidateTextBox(txtBoxPOP3Server,ResourceText.GetString("POP3NoEntry")))
		    {
				return;
		    }
		    
		    // The test is SelectedIndex != 0, so index -1 (nothing selected) also requires the
		    // user name.
		    if(cboLogin.SelectedIndex != 0 && !ValidateTextBox(txtBoxServerUsername,ResourceText.GetString("UserNameNoEntry")))
		    {
				return;
		    }

		    // Without a connection nothing is written, only a message is shown, and the snapshot
		    // fields keep their old values.
		    if(frmMain.myInstance.IsConnected(true))
		    {
				// Each item is tried on its own: a failed write shows its own message and clears
				// this flag, but later items are still tried. Because the snapshot is updated only
				// on success, a failed item differs again on the next Save and is retried.
				bool changesOK = true;
			   // Values are compared with the ones captured in Load or last saved, so only edited fields are
			   // sent to the logger.
			   if(!dfuNumber.Equals(txtBoxDFUDialNumber.Text))
			   {
					if(!ConfigDialog.SetStrItemValue(613,txtBoxDFUDialNumber.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("DFUNumberNotSet")));
					}
					else
					{
						// cModuleObject and the snapshot are updated together, so the next Save
						// compares against the value just stored.
						frmMain.myInstance.cModuleObject.EmailDFUDialNumber = txtBoxDFUDialNumber.Text;
						dfuNumber = txtBoxDFUDialNumber.Text;
					}
			   }
			   
			   if(!dfuUserName.Equals(txtBoxlDFUUsername.Text))
			   {
					if(!ConfigDialog.SetStrItemValue(614,txtBoxlDFUUsername.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("DFUUserNotSet")));
					}
					else
					{
						frmMain.myInstance.cModuleObject.EmailDFUUsername = txtBoxlDFUUsername.Text;
						dfuUserName = txtBoxlDFUUsername.Text;
					}
			   }
			   
			   if(!dfuPassword.Equals(txtBoxDFUPassword.Text))
			   {
					if(!ConfigDialog.SetStrItemValue(615,txtBoxDFUPassword.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("DFUPasswordNotSet")));
					}
					else
					{
						frmMain.myInstance.cModuleObject.EmailDFUPassword = txtBoxDFUPassword.Text;
						dfuPassword = txtBoxDFUPassword.Text;
					}
			   }
			   
			   if(!smtpServer.Equals(txtBoxSMTPServer.Text))
			   {
					if(!ConfigDialog.SetStrItemValue(616,txtBoxSMTPServer.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("SMTPServerNotSet")));
					}
					else
					{
						frmMain.myInstance.cModuleObject.EmailSmtpServer = txtBoxSMTPServer.Text;
						smtpServer = txtBoxSMTPServer.Text;
					}
			   }
			   
			   if(!sendAddress.Equals(txtBoxSendAddress.Text))
			   {
					if(!ConfigDialog.SetStrItemValue(617,txtBoxSendAddress.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("SendAddressNotSet")));
					}
					else
					{
						frmMain.myInstance.cModuleObject.EmailSendAddress = txtBoxSendAddress.Text;
						sendAddress = txtBoxSendAddress.Text;
					}
			   }
			   
			   // The combo index itself is sent as a number, converted to UInt16. Index 0, 1 and 2
			   // map to NoCheck, POP3Check and SMTPAuthentification, the same mapping Load uses in
			   // reverse.
			   if(login != cboLogin.SelectedIndex)
			   {
					if(!ConfigDialog.SetNumItemValue(618,System.Convert.ToUInt16(cboLogin.SelectedIndex)))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("POPLoginNotSet")));
					}
					else
					{
						if(cboLogin.SelectedIndex == 0)
						{
							frmMain.myInstance.cModuleObject.EmailSecurityLevel = Globals.SecurityLevel.NoCheck;
						}
						else if(cboLogin.SelectedIndex == 1)
						{
							frmMain.myInstance.cModuleObject.EmailSecurityLevel = Globals.SecurityLevel.POP3Check;
						}
						else if(cboLogin.SelectedIndex == 2)
						{
							frmMain.myInstance.cModuleObject.EmailSecurityLevel = Globals.SecurityLevel.SMTPAuthentification;
						}
						// login records the index, not the enum, so it can be compared directly
						// with SelectedIndex.
						login = cboLogin.SelectedIndex;
					}
			   }
			   
			   // If nothing was loaded or saved for this item, it is always sent, even when the box is
			   // still empty. It is compared with the loaded value only when one exists.
			   if(!string.IsNullOrEmpty(pop3Server))
			   {
					if(!pop3Server.Equals(txtBoxPOP3Server.Text))
					{
						if(!ConfigDialog.SetStrItemValue(626,txtBoxPOP3Server.Text))
						{
							changesOK = false;
							ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("POPServerNotSet")));
						}
						else
						{
							frmMain.myInstance.cModuleObject.EmailPOP3Server = txtBoxPOP3Server.Text;
							pop3Server = txtBoxPOP3Server.Text;
						}
					}
			   }
			   else
			   {
					// Example: the loaded POP3 server was empty and the box is still empty.
					// SetStrItemValue(626, "") is then sent on every Save, and a failure reports
					// an error even though nothing was edited. These three items are sent whatever
					// the login mode, including when their boxes are disabled.
					if(!ConfigDialog.SetStrItemValue(626,txtBoxPOP3Server.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("POPServerNotSet")));
					}
					else
					{
						frmMain.myInstance.cModuleObject.EmailPOP3Server = txtBoxPOP3Server.Text;
						pop3Server = txtBoxPOP3Server.Text;
					}
			   }
			   
			   // The server user name uses the same rule as the POP3 server: it is always sent
			   // while its snapshot is null or empty.
			   if(!string.IsNullOrEmpty(serverUserName))
			   {
					if(!serverUserName.Equals(txtBoxServerUsername.Text))
					{
						if(!ConfigDialog.SetStrItemValue(624,txtBoxServerUsername.Text))
						{
							changesOK = false;
							ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("UserNameNotSet")));
						}
						else
						{
							frmMain.myInstance.cModuleObject.EmailPOP3Username = txtBoxServerUsername.Text;
							serverUserName = txtBoxServerUsername.Text;
						}
					}
			   }
			   else
			   {
					if(!ConfigDialog.SetStrItemValue(624,txtBoxServerUsername.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("UserNameNotSet")));
					}
					else
					{
						frmMain.myInstance.cModuleObject.EmailPOP3Username = txtBoxServerUsername.Text;
						serverUserName = txtBoxServerUsername.Text;
					}
			   }
			   
			   // The server password uses the same rule as well.
			   if(!string.IsNullOrEmpty(serverPassword))
			   {
					if(!serverPassword.Equals(txtBoxServerPassword.Text))
					{
						if(!ConfigDialog.SetStrItemValue(625,txtBoxServerPassword.Text))
						{
							changesOK = false;
							ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("ServerPasswordNotSet")));
						}
						else
						{
							frmMain.myInstance.cModuleObject.EmailPOP3Password = txtBoxServerPassword.Text;
							serverPassword = txtBoxServerPassword.Text;
						}
					}
			   }
			   else
			   {
					if(!ConfigDialog.SetStrItemValue(625,txtBoxServerPassword.Text))
					{
						changesOK = false;
						ShowMessageBox(string.Format("{0}\n{1}",ResourceText.GetString("NetworkError"),ResourceText.GetString("ServerPasswordNotSet")));
					}
					else
					{
						frmMain.myInstance.cModuleObject.EmailPOP3Password = txtBoxServerPassword.Text;
						serverPassword = txtBoxServerPassword.Text;
					}
			   }
			   
			   // This message also appears when no write was needed at all. That happens when
			   // nothing was edited and the last three snapshots are non-empty.
			   if(changesOK)
			   {
				   MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			    }
		    }
		    else
		    {
				ShowMessageBox(ResourceText.GetString("NoConnectionToDalo"));
		    }
		}
		
		/// <summary>
		/// Null or empty text counts as missing; text made only of spaces passes. On failure the
		/// message is shown before focus moves to the box.
		/// </summary>
		private bool ValidateTextBox(TextBox txtBox, string messageText)
		{
			if(string.IsNullOrEmpty(txtBox.Text))
			{
				ShowMessageBox(messageText);
				txtBox.Focus();
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// All messages from this form share one resource caption, an OK button and the asterisk
		/// icon.
		/// </summary>
		private void ShowMessageBox(string text)
		{
			MessageBox.Show(text, ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
		}
		#endregion
		#region "Textbox Event Logic"
		/// <summary>
		/// Each TextChanged handler here only re-enables Save. Load detaches them while it fills
		/// the boxes, so programmatic filling does not count as an edit.
		/// </summary>
		private void txtBoxDFUDialNumber_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		
		/// <summary>
		/// Marking the key as handled drops any character that GeneralMethod.IsNumeric rejects.
		/// Text entered without a key press, such as a paste from the context menu, is checked by
		/// txtBoxDFUDialNumber_Leave instead.
		/// </summary>
		private void txtBoxDFUDialNumber_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!GeneralMethod.IsNumeric((int)e.KeyChar))
			{
				e.Handled = true;
			}
		}
		
		private void txtBoxSendAddress_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		
		/// <summary>
		/// An invalid address is cleared, focus is put back, and then the message appears. Clearing
		/// raises TextChanged, which enables Save, and the empty box then fails the required-field
		/// check in Save.
		/// </summary>
		private void txtBoxSendAddress_Leave(object sender, EventArgs e)
		{
			if(!string.IsNullOrEmpty(txtBoxSendAddress.Text))
			{
				Match match = GeneralMethod.ValidateEmailAddress(txtBoxSendAddress.Text);
				if(!match.Success)
				{
					txtBoxSendAddress.Text = "";
					txtBoxSendAddress.Focus();
					MessageBox.Show(ResourceText.GetString("MailAdressInvalid"), ResourceText.GetString("Torvavel.SolarAccess"));
				}
			}
		}
		
		private void txtBoxlDFUUsername_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		
		private void txtBoxDFUPassword_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		
		private void txtBoxSMTPServer_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		
		private void txtBoxPOP3Server_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		#endregion
		#region Login Combobox Event Logic
		/// <summary>
		/// Index 0 disables all three server fields, 1 enables them all, and 2 enables only the
		/// user name and password. Any other index, such as -1, leaves their state unchanged.
		/// Disabling does not clear the text, and Save still sends these values.
		/// </summary>
		private void SetSecurityOptions(int index)
		{
			if(index == 0)
			{
				lblPOP3Server.Enabled = false;
				txtBoxPOP3Server.Enabled = false;
				lblServerUsername.Enabled = false;
				txtBoxServerUsername.Enabled = false;
				lblServerPassword.Enabled = false;
				txtBoxServerPassword.Enabled = false;
			}
			else if(index == 1)
			{
				lblPOP3Server.Enabled = true;
				txtBoxPOP3Server.Enabled = true;
				lblServerUsername.Enabled = true;
				txtBoxServerUsername.Enabled = true;
				lblServerPassword.Enabled = true;
				txtBoxServerPassword.Enabled = true;
			}
			else if(index == 2)
			{
				lblPOP3Server.Enabled = false;
				txtBoxPOP3Server.Enabled = false;
				lblServerUsername.Enabled = true;
				txtBoxServerUsername.Enabled = true;
				lblServerPassword.Enabled = true;
				txtBoxServerPassword.Enabled = true;
			}
		}
		
		/// <summary>
		/// Only a selection change made by the user reaches this handler after Load, because Load
		/// detaches it while it sets the index.
		/// </summary>
		private void cboLogin_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetSecurityOptions(cboLogin.SelectedIndex);
		    btnSave.Enabled = true;
		}
		
		private void txtBoxServerUsername_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		
		private void txtBoxServerPassword_TextChanged(object sender, EventArgs e)
		{
		    btnSave.Enabled = true;
		}
		#endregion
		/// <summary>
		/// Each box is filled with its handler detached, and the chained assignment stores the same
		/// value in the box and in its snapshot. As a result the first Save sends only edited
		/// fields, plus the three optional items whose snapshots are empty.
		/// </summary>
		private void frmDaloEmailConfig_Load(object sender, EventArgs e)
		{
		   btnSave.Enabled = false;
		   
		   try
		   {
		    	txtBoxDFUDialNumber.TextChanged-= new EventHandler(txtBoxDFUDialNumber_TextChanged);
		    	dfuNumber = txtBoxDFUDialNumber.Text = frmMain.myInstance.cModuleObject.EmailDFUDialNumber;
		    	txtBoxDFUDialNumber.TextChanged+= new EventHandler(txtBoxDFUDialNumber_TextChanged);
		    	
		    	txtBoxlDFUUsername.TextChanged-= new EventHandler(txtBoxlDFUUsername_TextChanged);
		    	dfuUserName = txtBoxlDFUUsername.Text = frmMain.myInstance.cModuleObject.EmailDFUUsername;
		    	txtBoxlDFUUsername.TextChanged+= new EventHandler(txtBoxlDFUUsername_TextChanged);
		    	
		    	txtBoxDFUPassword.TextChanged-= new EventHandler(txtBoxDFUPassword_TextChanged);
		    	dfuPassword = txtBoxDFUPassword.Text = frmMain.myInstance.cModuleObject.EmailDFUPassword;
		    	txtBoxDFUPassword.TextChanged+= new EventHandler(txtBoxDFUPassword_TextChanged);
		    	
		    	txtBoxSMTPServer.TextChanged-= new EventHandler(txtBoxSMTPServer_TextChanged);
		    	smtpServer = txtBoxSMTPServer.Text = frmMain.myInstance.cModuleObject.EmailSmtpServer;
		    	txtBoxSMTPServer.TextChanged+= new EventHandler(txtBoxSMTPServer_TextChanged);
		    	
		    	txtBoxSendAddress.TextChanged-= new EventHandler(txtBoxSendAddress_TextChanged);
		    	sendAddress = txtBoxSendAddress.Text = frmMain.myInstance.cModuleObject.EmailSendAddress;
		    	txtBoxSendAddress.TextChanged+= new EventHandler(txtBoxSendAddress_TextChanged);
		    	
		    	txtBoxPOP3Server.TextChanged-= new EventHandler(txtBoxPOP3Server_TextChanged);
		    	pop3Server = txtBoxPOP3Server.Text = frmMain.myInstance.cModuleObject.EmailPOP3Server;
		    	txtBoxPOP3Server.TextChanged+= new EventHandler(txtBoxPOP3Server_TextChanged);
		    	
		    	txtBoxServerUsername.TextChanged-= new EventHandler(txtBoxServerUsername_TextChanged);
		    	serverUserName = txtBoxServerUsername.Text = frmMain.myInstance.cModuleObject.EmailPOP3Username;
		    	txtBoxServerUsername.TextChanged+= new EventHandler(txtBoxServerUsername_TextChanged);
		    	
		    	txtBoxServerPassword.TextChanged-= new EventHandler(txtBoxServerPassword_TextChanged);
		    	serverPassword = txtBoxServerPassword.Text = frmMain.myInstance.cModuleObject.EmailPOP3Password;
		    	txtBoxServerPassword.TextChanged+= new EventHandler(txtBoxServerPassword_TextChanged);
		    	
		    	// If the stored level matches none of the three values, SelectedIndex keeps its
		    	// current value. With this DropDownList and no prior selection that value is -1,
		    	// and login records it.
		    	cboLogin.SelectedIndexChanged-= new EventHandler(cboLogin_SelectedIndexChanged);
		    	if(frmMain.myInstance.cModuleObject.EmailSecurityLevel == Globals.SecurityLevel.NoCheck)
		    	{
		    		cboLogin.SelectedIndex = 0;
		    	}
		    	else if(frmMain.myInstance.cModuleObject.EmailSecurityLevel == Globals.SecurityLevel.POP3Check)
		    	{
		    		cboLogin.SelectedIndex = 1;
		    	}
		    	else if(frmMain.myInstance.cModuleObject.EmailSecurityLevel == Globals.SecurityLevel.SMTPAuthentification)
		    	{
		    		cboLogin.SelectedIndex = 2;
		    	}
		    	// Called directly because the handler that normally applies the field states is
		    	// detached at this point.
		    	SetSecurityOptions(cboLogin.SelectedIndex);
		    	login = cboLogin.SelectedIndex;
		    	cboLogin.SelectedIndexChanged+= new EventHandler(cboLogin_SelectedIndexChanged);
		   }
		   finally
		   {
		    	// The cursor is reset whether loading finishes or throws; an exception still
		    	// propagates to the caller.
		    	Cursor.Current = Cursors.Default;
		   }
		}

		#endregion

		#region Methods

        /// <summary>
        /// The snapshot fields hold the values last loaded or successfully written. Save compares
        /// the boxes against them to choose which items to send.
        /// </summary>
        private string dfuNumber;
        private string dfuUserName;
        private string dfuPassword;
        private string smtpServer;
        private string sendAddress;
        private string pop3Server;
        private string serverUserName;
        private string serverPassword;
        private int login;
        
		//
		// Safe Singleton Pattern/Design Pattern. This Singleton Pattern doesn't need to
		// lock an object, because this is only working in synchronized context. (UI - User Interface)
		//
		public static frmDaloEmailConfig myInstance;

		/// <summary>
		/// Clearing the static reference on close means a closed form is never left as myInstance.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			myInstance = null;
			base.OnClosing(e);
		}

		#endregion
		
		#region Controls

        /// <summary>
        /// Edits are discarded by replacing the form: the new instance runs Load and reads
        /// cModuleObject again, and it keeps the same MDI parent and ConfigDialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            // The order matters: Close runs OnClosing, which sets myInstance to null, so the new
            // form must be assigned after Close. Assigning it first would leave myInstance null.
            myInstance = new frmDaloEmailConfig();
            myInstance.MdiParent = frmMain.myInstance;
            myInstance.ConfigDialog = this.ConfigDialog;
            myInstance.Show();
        }
		#endregion

		/// <summary>
		/// Non-numeric text is cleared and focus is put back without a message. An empty box is
		/// allowed here and is caught later by Save's required check.
		/// </summary>
		private void txtBoxDFUDialNumber_Leave(object sender, EventArgs e)
		{
			if(!string.IsNullOrEmpty(txtBoxDFUDialNumber.Text))
			{
				if(!GeneralMethod.IsStringNumeric(txtBoxDFUDialNumber.Text))
				{
					txtBoxDFUDialNumber.Text = "";
					txtBoxDFUDialNumber.Focus();
				}
			}
		}
    }
}

#pragma warning restore 1591
