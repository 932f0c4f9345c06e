/*
 * A settings page for the datalogger's SMS centre number, password and dial mode. Load copies the
 * values frmMain holds in cModuleObject into fields and controls. Save compares each control with
 * its field and writes only the changed values through ConfigDialog; after a successful write it
 * updates both the field and cModuleObject. The fields thus hold the last known logger state, and
 * one message reports whether every attempted write succeeded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// SMS settings of the datalogger (config module items 110 SMS centre number, 130 SMS centre
	/// password, 223/224 tone or pulse dialling), shown from the values frmMain read from the
	/// config module (cModuleObject) and written to the logger through ConfigDialog; only the
	/// changed items are sent.
	/// </summary>
	public class frmDaloSMSConfig : Form
	{
		/// <summary>
		/// Item numbers of the config module, addressed by SetStrItemValue and SetNumItemValue.
		/// </summary>
		private const ushort ItemSmsCenterNumber = 110;
		private const ushort ItemSmsCenterPassword = 130;
		private const ushort ItemToneDialing = 223;
		private const ushort ItemPulseDialing = 224;

		private Label lblTitle;
		private Label lblNumber;
		private TextBox txtBoxNumber;
		private Label lblPassword;
		private TextBox txtBoxPassword;
		private RadioButton rdoTone;
		private RadioButton rdoPulse;
		private Button btnSave;

		private IConfigurationDialog configDialog;
		private string number = "";
		private string password = "";
		/// <summary>
		/// Defaults to tone when cModuleObject is absent at load.
		/// </summary>
		private Globals.DialType dialType = Globals.DialType.Tone;

		public frmDaloSMSConfig()
		{
			InitializeComponent();
			Load += new EventHandler(frmDaloSMSConfig_Load);
		}

		/// <summary>
		/// The config module's dialog of the connected datalogger.
		/// </summary>
		public IConfigurationDialog ConfigDialog
		{
			get { return configDialog; }
			set { configDialog = value; }
		}

		private void frmDaloSMSConfig_Load(object sender, EventArgs e)
		{
			if (frmMain.myInstance.cModuleObject != null)
			{
				// Null values become empty strings so the Equals comparisons in btnSave_Click
				// work.
				number = frmMain.myInstance.cModuleObject.SMSCenterNumber ?? "";
				password = frmMain.myInstance.cModuleObject.SMSCenterPassword ?? "";
				dialType = frmMain.myInstance.cModuleObject.SMSCenterDialType;
			}
			txtBoxNumber.Text = number;
			txtBoxPassword.Text = password;
			// For a dial type that is neither tone nor pulse, both radio buttons stay unchecked,
			// and Save then treats the choice as tone.
			rdoTone.Checked = dialType == Globals.DialType.Tone;
			rdoPulse.Checked = dialType == Globals.DialType.Pulse;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Without a dialog or an active connection, nothing is written and the fields keep
			// their values.
			if (configDialog == null || !frmMain.myInstance.IsConnected(true))
			{
				MessageBox.Show(ResourceText.GetString("Offline"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			bool changesOK = true;
			// A failed write leaves the field unchanged, so the next Save sends the same value
			// again.
			if (!number.Equals(txtBoxNumber.Text))
			{
				if (configDialog.SetStrItemValue(ItemSmsCenterNumber, txtBoxNumber.Text))
				{
					number = txtBoxNumber.Text;
					frmMain.myInstance.cModuleObject.SMSCenterNumber = number;
				}
				else
					changesOK = false;
			}
			if (!password.Equals(txtBoxPassword.Text))
			{
				if (configDialog.SetStrItemValue(ItemSmsCenterPassword, txtBoxPassword.Text))
				{
					password = txtBoxPassword.Text;
					frmMain.myInstance.cModuleObject.SMSCenterPassword = password;
				}
				else
					changesOK = false;
			}
			Globals.DialType newDialType = rdoPulse.Checked ? Globals.DialType.Pulse : Globals.DialType.Tone;
			if (newDialType != dialType)
			{
				bool tone = newDialType == Globals.DialType.Tone;
				// Tone and pulse are two separate items set to opposite flags; for example, tone
				// gives 223=1 and 224=0. If either write fails, the field keeps the old mode and
				// the next Save sends both items again.
				if (configDialog.SetNumItemValue(ItemToneDialing, (ushort)(tone ? 1 : 0))
					&& configDialog.SetNumItemValue(ItemPulseDialing, (ushort)(tone ? 0 : 1)))
				{
					dialType = newDialType;
					frmMain.myInstance.cModuleObject.SMSCenterDialType = dialType;
				}
				else
					changesOK = false;
			}

			if (changesOK)
				MessageBox.Show(ResourceText.GetString("ChangesSaved"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
				MessageBox.Show(ResourceText.GetString("NetworkError"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblNumber = new Label();
			this.txtBoxNumber = new TextBox();
			this.lblPassword = new Label();
			this.txtBoxPassword = new TextBox();
			this.rdoTone = new RadioButton();
			this.rdoPulse = new RadioButton();
			this.btnSave = new Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(400, 28);
			this.lblTitle.Text = ResourceText.GetString("DaloSMS");
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new Point(12, 54);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new Size(180, 20);
			this.lblNumber.Text = ResourceText.GetString("SMSCenterNumber");
			// 
			// txtBoxNumber
			// 
			this.txtBoxNumber.Location = new Point(200, 52);
			this.txtBoxNumber.Name = "txtBoxNumber";
			this.txtBoxNumber.Size = new Size(200, 20);
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new Point(12, 82);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new Size(180, 20);
			this.lblPassword.Text = ResourceText.GetString("SMSCenterPassword");
			// 
			// txtBoxPassword
			// 
			this.txtBoxPassword.Location = new Point(200, 80);
			this.txtBoxPassword.Name = "txtBoxPassword";
			this.txtBoxPassword.PasswordChar = '*';
			this.txtBoxPassword.Size = new Size(200, 20);
			// 
			// rdoTone
			// 
			this.rdoTone.Location = new Point(200, 110);
			this.rdoTone.Name = "rdoTone";
			this.rdoTone.Size = new Size(200, 20);
			this.rdoTone.Text = ResourceText.GetString("ToneDialing");
			// 
			// rdoPulse
			// 
			this.rdoPulse.Location = new Point(200, 134);
			this.rdoPulse.Name = "rdoPulse";
			this.rdoPulse.Size = new Size(200, 20);
			this.rdoPulse.Text = ResourceText.GetString("PulseDialing");
			// 
			// btnSave
			// 
			this.btnSave.Location = new Point(300, 170);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(100, 26);
			this.btnSave.Text = ResourceText.GetString("Save");
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			// 
			// frmDaloSMSConfig
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.txtBoxNumber);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtBoxPassword);
			this.Controls.Add(this.rdoTone);
			this.Controls.Add(this.rdoPulse);
			this.Controls.Add(this.btnSave);
			this.Name = "frmDaloSMSConfig";
			this.Text = ResourceText.GetString("DaloSMS");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
