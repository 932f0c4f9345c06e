/*
 * Edits a plant's profile and its first connection, for a new plant when SysID is 0 or for the
 * stored plant with that ID otherwise. Load fills the country, time zone, currency and connection
 * type lists, then copies in the stored plant, or for a new one the DBConnect connection if given.
 * Save checks the name and connection text, writes the plant and then its connection in two
 * transactions, and updates the main window's plant list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Installs a PV system, or edits one (SysID, from frmSystemModify): the plant's profile and
	/// its connection (URL such as lnusb://..., lntapi://number, lntcp://host:port, or the IP
	/// address of a datalogger reached by IP). A new plant is saved with its connection and added
	/// to the main window's plant list; DBConnect pre-fills the connection (a datalogger that
	/// answered under another plant's connection).
	/// </summary>
	public class frmSystemInstall : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(frmSystemInstall));

		/// <summary>
		/// Connection types as stored in CONNECTION: 2 serial (lncom), 3 modem (lntapi), 4 USB
		/// (lnusb), 5 for a net over TCP or a datalogger reached by IP (numbers, as the plant
		/// export writes them).
		/// </summary>
		private static readonly string[] ConnectionTypes = new string[] { "4", "2", "3", "5" };
		/// <summary>
		/// Parallel to ConnectionTypes: combo entry i shows key i and stores code i, so index 0 is
		/// USB with code "4"; both arrays need the same length and order.
		/// </summary>
		private static readonly string[] ConnectionTypeKeys = new string[] { "ConnectionUSB", "ConnectionCOM", "ConnectionModem", "ConnectionTCP" };

		private readonly NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();

		private Label lblTitle;
		private Label lbltxtBoxName;
		private TextBox txtBoxName;
		private Label lbltxtBoxCarrier;
		private TextBox txtBoxCarrier;
		private Label lbltxtBoxStreet;
		private TextBox txtBoxStreet;
		private Label lbltxtBoxZip;
		private TextBox txtBoxZip;
		private Label lbltxtBoxCity;
		private TextBox txtBoxCity;
		private Label lblcboCountry;
		private ComboBox cboCountry;
		private Label lblcboTimeZone;
		private ComboBox cboTimeZone;
		private Label lblcboCurrency;
		private ComboBox cboCurrency;
		private Label lbldtpActivationDate;
		private DateTimePicker dtpActivationDate;
		private Label lbltxtBoxModuleProducer;
		private TextBox txtBoxModuleProducer;
		private Label lbltxtBoxModuleType;
		private TextBox txtBoxModuleType;
		private Label lblnumModuleAngle;
		private NumericUpDown numModuleAngle;
		private Label lbltxtBoxModuleAdjustment;
		private TextBox txtBoxModuleAdjustment;
		private Label lblcboConnectionType;
		private ComboBox cboConnectionType;
		private Label lbltxtBoxConnection;
		private TextBox txtBoxConnection;
		private Label lbltxtBoxComment;
		private TextBox txtBoxComment;
		private Button btnSave;

		/// <summary>
		/// Only read when SysID is 0; editing a plant ignores it.
		/// </summary>
		private DBConnection dbConnect;
		private int sysID;

		public frmSystemInstall()
		{
			InitializeComponent();
			Load += new EventHandler(frmSystemInstall_Load);
		}

		/// <summary>
		/// A connection whose settings the new plant takes over.
		/// </summary>
		public DBConnection DBConnect
		{
			get { return dbConnect; }
			set { dbConnect = value; }
		}

		/// <summary>
		/// The ID of the plant to edit; 0 installs a new one.
		/// </summary>
		public int SysID
		{
			get { return sysID; }
			set { sysID = value; }
		}

		private void frmSystemInstall_Load(object sender, EventArgs e)
		{
			foreach (DBCountry country in daoFactory.GetCountryDao().GetAll())
				cboCountry.Items.Add(country);
			foreach (DBSWTimeZone timeZone in daoFactory.GetSWTimeZoneDao().GetAll())
				cboTimeZone.Items.Add(timeZone);
			foreach (DBCurrency currency in daoFactory.GetCurrencyDao().GetAll())
				cboCurrency.Items.Add(currency);
			foreach (string key in ConnectionTypeKeys)
				cboConnectionType.Items.Add(ResourceText.GetString(key));
			cboConnectionType.SelectedIndex = 0;
			dtpActivationDate.Value = DateTime.Now;

			// Edit mode reloads the plant by ID and copies each field; a null Country, TimeZone or
			// Currency is looked up as ID 0, which leaves the combo unselected unless an item has
			// that ID.
			if (sysID != 0)
			{
				DBPVSystem system = daoFactory.GetPVSystemDao().GetById(sysID, false);
				lblTitle.Text = ResourceText.GetString("PVSystemEdit");
				Text = lblTitle.Text;
				txtBoxName.Text = system.Name;
				txtBoxCarrier.Text = system.Carrier;
				txtBoxStreet.Text = system.Street;
				txtBoxZip.Text = system.Zip;
				txtBoxCity.Text = system.City;
				SelectById(cboCountry, system.Country == null ? 0 : system.Country.ID);
				SelectById(cboTimeZone, system.TimeZone == null ? 0 : system.TimeZone.ID);
				SelectById(cboCurrency, system.Currency == null ? 0 : system.Currency.ID);
				// DateTimePicker throws on a Value outside MinDate and MaxDate, so a stored date
				// at or below MinDate, such as an unset DateTime, leaves today's date.
				if (system.ActivationDate > dtpActivationDate.MinDate)
					dtpActivationDate.Value = system.ActivationDate;
				txtBoxModuleProducer.Text = system.ModuleProducer;
				txtBoxModuleType.Text = system.ModuleType;
				// Clamped to the control's 0 to 90 range, since NumericUpDown throws on a value
				// outside it: 95 shows as 90, -5 as 0.
				numModuleAngle.Value = Math.Max(0, Math.Min(90, system.ModuleAngle));
				txtBoxModuleAdjustment.Text = system.ModuleAdjustment;
				// Only the first stored connection is shown, and Save writes back into that same
				// one.
				if (system.ConnectionStrings.Count > 0)
					ShowConnection((DBConnection)system.ConnectionStrings[0]);
			}
			else if (dbConnect != null)
			{
				ShowConnection(dbConnect);
			}
		}

		private static void SelectById(ComboBox combo, int id)
		{
			// The first item whose ID matches wins; items that are not DomainObject<int> are
			// skipped, and with no match the selection is left as it was.
			for (int i = 0; i < combo.Items.Count; i++)
			{
				DomainObject<int> item = combo.Items[i] as DomainObject<int>;
				if (item != null && item.ID == id)
				{
					combo.SelectedIndex = i;
					return;
				}
			}
		}

		private void ShowConnection(DBConnection connection)
		{
			// Maps the stored code back to its combo index, e.g. "3" gives index 2; an unknown
			// code keeps the current selection, index 0 after load.
			int index = Array.IndexOf(ConnectionTypes, connection.ConnectionType);
			if (index >= 0)
				cboConnectionType.SelectedIndex = index;
			txtBoxConnection.Text = connection.ConnectionObject;
			txtBoxComment.Text = connection.Comment;
		}

		private bool CheckEntry(Control control, string messageKey)
		{
			// Text made only of spaces counts as empty; the message names the missing entry and
			// focus moves to that control. The connection is checked only once the name passes.
			if (control.Text.Trim().Length > 0)
				return true;
			MessageBox.Show(ResourceText.GetString(messageKey), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			control.Focus();
			return false;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			if (!CheckEntry(txtBoxName, "PVSystemNameNoEntry") || !CheckEntry(txtBoxConnection, "ConnectionNoEntry"))
				return;

			string name = txtBoxName.Text.Trim();
			DBPVSystem system;
			if (sysID != 0)
			{
				system = daoFactory.GetPVSystemDao().GetById(sysID, false);
			}
			else
			{
				// Duplicate names are checked against the main window only for a new plant; an
				// edit keeps whatever name is typed.
				if (frmMain.myInstance.IsSystemAlreadyIn(name))
				{
					MessageBox.Show(ResourceText.GetString("PVSystemNameExists"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				// A new plant starts with its flags off, Multiplicator 1.00, Offset 0 and an empty
				// DataloggerID.
				system = new DBPVSystem();
				system.IsDeleted = false;
				system.AutoDownload = false;
				system.IsServiceMailActive = false;
				system.IsSolarwebActive = false;
				system.IsYieldServiceActive = false;
				system.Multiplicator = 1.00;
				system.Offset = 0;
				system.DataloggerID = "";
			}

			system.Name = name;
			system.Carrier = txtBoxCarrier.Text;
			system.Street = txtBoxStreet.Text;
			system.Zip = txtBoxZip.Text;
			system.City = txtBoxCity.Text;
			// The combos are drop-down lists, so SelectedItem is a list entry or null, and as
			// turns a missing choice into null.
			system.Country = cboCountry.SelectedItem as DBCountry;
			system.TimeZone = cboTimeZone.SelectedItem as DBSWTimeZone;
			system.Currency = cboCurrency.SelectedItem as DBCurrency;
			system.ActivationDate = dtpActivationDate.Value;
			system.ModuleProducer = txtBoxModuleProducer.Text;
			system.ModuleType = txtBoxModuleType.Text;
			system.ModuleAngle = (int)numModuleAngle.Value;
			system.ModuleAdjustment = txtBoxModuleAdjustment.Text;

			try
			{
				// isNew is read before SaveOrUpdate, which can give a new plant its ID and would
				// make the test read false.
				bool isNew = system.ID == 0;
				NHibernateSessionManager.Instance.BeginTransaction();
				daoFactory.GetPVSystemDao().SaveOrUpdate(system);
				daoFactory.GetPVSystemDao().CommitChanges();
				NHibernateSessionManager.Instance.CommitTransaction();

				// The plant is committed first; the connection then points to it through PVSystem
				// and is added to its ConnectionStrings before the second transaction saves both.
				DBConnection connection;
				if (system.ConnectionStrings.Count > 0)
					connection = (DBConnection)system.ConnectionStrings[0];
				else
				{
					connection = new DBConnection();
					connection.PVSystem = system;
					system.ConnectionStrings.Add(connection);
				}
				// Math.Max turns an unselected combo (-1) into index 0, which stores code "4".
				connection.ConnectionType = ConnectionTypes[Math.Max(0, cboConnectionType.SelectedIndex)];
				connection.ConnectionObject = txtBoxConnection.Text.Trim();
				connection.Comment = txtBoxComment.Text;

				NHibernateSessionManager.Instance.BeginTransaction();
				daoFactory.GetConnectionDao().SaveOrUpdate(connection);
				daoFactory.GetPVSystemDao().SaveOrUpdate(system);
				daoFactory.GetPVSystemDao().CommitChanges();
				NHibernateSessionManager.Instance.CommitTransaction();

				// A new plant is inserted into the main window's list and the list resorted; an
				// edit updates the existing entry.
				if (isNew)
				{
					frmMain.myInstance.InsertDBPVSystem(system);
					frmMain.myInstance.SortSystemAlphabetically();
					MessageBox.Show(ResourceText.GetString("SystemInserted"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					frmMain.myInstance.ModifyDBPVSystem(system);
					MessageBox.Show(ResourceText.GetString("SystemModified"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				Close();
			}
			catch (Exception ex)
			{
				log.Error("Saving " + name + " failed: " + ex.Message, ex);
				// The rollback is guarded so a failure there is only logged and the error message
				// still appears; the form stays open with the entries kept.
				try
				{
					NHibernateSessionManager.Instance.RollbackTransaction();
				}
				catch (Exception)
				{
					log.Info("Rollback failed");
				}
				MessageBox.Show(ResourceText.GetString("SystenCouldNotBeSaved"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Labels sit at x 12 and inputs at x 200, one row every 28 pixels; AutoScroll lets the
		/// form scroll when the window is smaller than the fields' extent.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lbltxtBoxName = new Label();
			this.txtBoxName = new TextBox();
			this.lbltxtBoxCarrier = new Label();
			this.txtBoxCarrier = new TextBox();
			this.lbltxtBoxStreet = new Label();
			this.txtBoxStreet = new TextBox();
			this.lbltxtBoxZip = new Label();
			this.txtBoxZip = new TextBox();
			this.lbltxtBoxCity = new Label();
			this.txtBoxCity = new TextBox();
			this.lblcboCountry = new Label();
			this.cboCountry = new ComboBox();
			this.lblcboTimeZone = new Label();
			this.cboTimeZone = new ComboBox();
			this.lblcboCurrency = new Label();
			this.cboCurrency = new ComboBox();
			this.lbldtpActivationDate = new Label();
			this.dtpActivationDate = new DateTimePicker();
			this.lbltxtBoxModuleProducer = new Label();
			this.txtBoxModuleProducer = new TextBox();
			this.lbltxtBoxModuleType = new Label();
			this.txtBoxModuleType = new TextBox();
			this.lblnumModuleAngle = new Label();
			this.numModuleAngle = new NumericUpDown();
			this.lbltxtBoxModuleAdjustment = new Label();
			this.txtBoxModuleAdjustment = new TextBox();
			this.lblcboConnectionType = new Label();
			this.cboConnectionType = new ComboBox();
			this.lbltxtBoxConnection = new Label();
			this.txtBoxConnection = new TextBox();
			this.lbltxtBoxComment = new Label();
			this.txtBoxComment = new TextBox();
			this.btnSave = new Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(448, 28);
			this.lblTitle.Text = ResourceText.GetString("PVSystemInstall");
			this.Controls.Add(this.lblTitle);
			// 
			// lbltxtBoxName
			// 
			this.lbltxtBoxName.Location = new Point(12, 50);
			this.lbltxtBoxName.Name = "lbltxtBoxName";
			this.lbltxtBoxName.Size = new Size(180, 20);
			this.lbltxtBoxName.Text = ResourceText.GetString("PVSystemName");
			// 
			// txtBoxName
			// 
			this.txtBoxName.Location = new Point(200, 48);
			this.txtBoxName.Name = "txtBoxName";
			this.txtBoxName.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxName);
			this.Controls.Add(this.txtBoxName);
			// 
			// lbltxtBoxCarrier
			// 
			this.lbltxtBoxCarrier.Location = new Point(12, 78);
			this.lbltxtBoxCarrier.Name = "lbltxtBoxCarrier";
			this.lbltxtBoxCarrier.Size = new Size(180, 20);
			this.lbltxtBoxCarrier.Text = ResourceText.GetString("Carrier");
			// 
			// txtBoxCarrier
			// 
			this.txtBoxCarrier.Location = new Point(200, 76);
			this.txtBoxCarrier.Name = "txtBoxCarrier";
			this.txtBoxCarrier.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxCarrier);
			this.Controls.Add(this.txtBoxCarrier);
			// 
			// lbltxtBoxStreet
			// 
			this.lbltxtBoxStreet.Location = new Point(12, 106);
			this.lbltxtBoxStreet.Name = "lbltxtBoxStreet";
			this.lbltxtBoxStreet.Size = new Size(180, 20);
			this.lbltxtBoxStreet.Text = ResourceText.GetString("Street");
			// 
			// txtBoxStreet
			// 
			this.txtBoxStreet.Location = new Point(200, 104);
			this.txtBoxStreet.Name = "txtBoxStreet";
			this.txtBoxStreet.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxStreet);
			this.Controls.Add(this.txtBoxStreet);
			// 
			// lbltxtBoxZip
			// 
			this.lbltxtBoxZip.Location = new Point(12, 134);
			this.lbltxtBoxZip.Name = "lbltxtBoxZip";
			this.lbltxtBoxZip.Size = new Size(180, 20);
			this.lbltxtBoxZip.Text = ResourceText.GetString("Zip");
			// 
			// txtBoxZip
			// 
			this.txtBoxZip.Location = new Point(200, 132);
			this.txtBoxZip.Name = "txtBoxZip";
			this.txtBoxZip.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxZip);
			this.Controls.Add(this.txtBoxZip);
			// 
			// lbltxtBoxCity
			// 
			this.lbltxtBoxCity.Location = new Point(12, 162);
			this.lbltxtBoxCity.Name = "lbltxtBoxCity";
			this.lbltxtBoxCity.Size = new Size(180, 20);
			this.lbltxtBoxCity.Text = ResourceText.GetString("City");
			// 
			// txtBoxCity
			// 
			this.txtBoxCity.Location = new Point(200, 160);
			this.txtBoxCity.Name = "txtBoxCity";
			this.txtBoxCity.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxCity);
			this.Controls.Add(this.txtBoxCity);
			// 
			// lblcboCountry
			// 
			this.lblcboCountry.Location = new Point(12, 190);
			this.lblcboCountry.Name = "lblcboCountry";
			this.lblcboCountry.Size = new Size(180, 20);
			this.lblcboCountry.Text = ResourceText.GetString("Country");
			// 
			// cboCountry
			// 
			this.cboCountry.Location = new Point(200, 188);
			this.cboCountry.Name = "cboCountry";
			this.cboCountry.Size = new Size(260, 20);
			this.cboCountry.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Controls.Add(this.lblcboCountry);
			this.Controls.Add(this.cboCountry);
			// 
			// lblcboTimeZone
			// 
			this.lblcboTimeZone.Location = new Point(12, 218);
			this.lblcboTimeZone.Name = "lblcboTimeZone";
			this.lblcboTimeZone.Size = new Size(180, 20);
			this.lblcboTimeZone.Text = ResourceText.GetString("TimeZone");
			// 
			// cboTimeZone
			// 
			this.cboTimeZone.Location = new Point(200, 216);
			this.cboTimeZone.Name = "cboTimeZone";
			this.cboTimeZone.Size = new Size(260, 20);
			this.cboTimeZone.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Controls.Add(this.lblcboTimeZone);
			this.Controls.Add(this.cboTimeZone);
			// 
			// lblcboCurrency
			// 
			this.lblcboCurrency.Location = new Point(12, 246);
			this.lblcboCurrency.Name = "lblcboCurrency";
			this.lblcboCurrency.Size = new Size(180, 20);
			this.lblcboCurrency.Text = ResourceText.GetString("Currency");
			// 
			// cboCurrency
			// 
			this.cboCurrency.Location = new Point(200, 244);
			this.cboCurrency.Name = "cboCurrency";
			this.cboCurrency.Size = new Size(260, 20);
			this.cboCurrency.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Controls.Add(this.lblcboCurrency);
			this.Controls.Add(this.cboCurrency);
			// 
			// lbldtpActivationDate
			// 
			this.lbldtpActivationDate.Location = new Point(12, 274);
			this.lbldtpActivationDate.Name = "lbldtpActivationDate";
			this.lbldtpActivationDate.Size = new Size(180, 20);
			this.lbldtpActivationDate.Text = ResourceText.GetString("ActivationDate");
			// 
			// dtpActivationDate
			// 
			this.dtpActivationDate.Location = new Point(200, 272);
			this.dtpActivationDate.Name = "dtpActivationDate";
			this.dtpActivationDate.Size = new Size(260, 20);
			this.Controls.Add(this.lbldtpActivationDate);
			this.Controls.Add(this.dtpActivationDate);
			// 
			// lbltxtBoxModuleProducer
			// 
			this.lbltxtBoxModuleProducer.Location = new Point(12, 302);
			this.lbltxtBoxModuleProducer.Name = "lbltxtBoxModuleProducer";
			this.lbltxtBoxModuleProducer.Size = new Size(180, 20);
			this.lbltxtBoxModuleProducer.Text = ResourceText.GetString("ModuleProducer");
			// 
			// txtBoxModuleProducer
			// 
			this.txtBoxModuleProducer.Location = new Point(200, 300);
			this.txtBoxModuleProducer.Name = "txtBoxModuleProducer";
			this.txtBoxModuleProducer.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxModuleProducer);
			this.Controls.Add(this.txtBoxModuleProducer);
			// 
			// lbltxtBoxModuleType
			// 
			this.lbltxtBoxModuleType.Location = new Point(12, 330);
			this.lbltxtBoxModuleType.Name = "lbltxtBoxModuleType";
			this.lbltxtBoxModuleType.Size = new Size(180, 20);
			this.lbltxtBoxModuleType.Text = ResourceText.GetString("ModuleType");
			// 
			// txtBoxModuleType
			// 
			this.txtBoxModuleType.Location = new Point(200, 328);
			this.txtBoxModuleType.Name = "txtBoxModuleType";
			this.txtBoxModuleType.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxModuleType);
			this.Controls.Add(this.txtBoxModuleType);
			// 
			// lblnumModuleAngle
			// 
			this.lblnumModuleAngle.Location = new Point(12, 358);
			this.lblnumModuleAngle.Name = "lblnumModuleAngle";
			this.lblnumModuleAngle.Size = new Size(180, 20);
			this.lblnumModuleAngle.Text = ResourceText.GetString("ModuleAngle");
			// 
			// numModuleAngle
			// 
			this.numModuleAngle.Location = new Point(200, 356);
			this.numModuleAngle.Name = "numModuleAngle";
			this.numModuleAngle.Size = new Size(260, 20);
			this.numModuleAngle.Maximum = new decimal(90);
			this.Controls.Add(this.lblnumModuleAngle);
			this.Controls.Add(this.numModuleAngle);
			// 
			// lbltxtBoxModuleAdjustment
			// 
			this.lbltxtBoxModuleAdjustment.Location = new Point(12, 386);
			this.lbltxtBoxModuleAdjustment.Name = "lbltxtBoxModuleAdjustment";
			this.lbltxtBoxModuleAdjustment.Size = new Size(180, 20);
			this.lbltxtBoxModuleAdjustment.Text = ResourceText.GetString("ModuleAdjustment");
			// 
			// txtBoxModuleAdjustment
			// 
			this.txtBoxModuleAdjustment.Location = new Point(200, 384);
			this.txtBoxModuleAdjustment.Name = "txtBoxModuleAdjustment";
			this.txtBoxModuleAdjustment.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxModuleAdjustment);
			this.Controls.Add(this.txtBoxModuleAdjustment);
			// 
			// lblcboConnectionType
			// 
			this.lblcboConnectionType.Location = new Point(12, 414);
			this.lblcboConnectionType.Name = "lblcboConnectionType";
			this.lblcboConnectionType.Size = new Size(180, 20);
			this.lblcboConnectionType.Text = ResourceText.GetString("ConnectionType");
			// 
			// cboConnectionType
			// 
			this.cboConnectionType.Location = new Point(200, 412);
			this.cboConnectionType.Name = "cboConnectionType";
			this.cboConnectionType.Size = new Size(260, 20);
			this.cboConnectionType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Controls.Add(this.lblcboConnectionType);
			this.Controls.Add(this.cboConnectionType);
			// 
			// lbltxtBoxConnection
			// 
			this.lbltxtBoxConnection.Location = new Point(12, 442);
			this.lbltxtBoxConnection.Name = "lbltxtBoxConnection";
			this.lbltxtBoxConnection.Size = new Size(180, 20);
			this.lbltxtBoxConnection.Text = ResourceText.GetString("ConnectionObject");
			// 
			// txtBoxConnection
			// 
			this.txtBoxConnection.Location = new Point(200, 440);
			this.txtBoxConnection.Name = "txtBoxConnection";
			this.txtBoxConnection.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxConnection);
			this.Controls.Add(this.txtBoxConnection);
			// 
			// lbltxtBoxComment
			// 
			this.lbltxtBoxComment.Location = new Point(12, 470);
			this.lbltxtBoxComment.Name = "lbltxtBoxComment";
			this.lbltxtBoxComment.Size = new Size(180, 20);
			this.lbltxtBoxComment.Text = ResourceText.GetString("ConnectionComment");
			// 
			// txtBoxComment
			// 
			this.txtBoxComment.Location = new Point(200, 468);
			this.txtBoxComment.Name = "txtBoxComment";
			this.txtBoxComment.Size = new Size(260, 20);
			this.Controls.Add(this.lbltxtBoxComment);
			this.Controls.Add(this.txtBoxComment);
			this.cboCountry.DisplayMember = "Name";
			this.cboTimeZone.DisplayMember = "Name";
			this.cboCurrency.DisplayMember = "Name";
			this.dtpActivationDate.Format = DateTimePickerFormat.Short;
			// 
			// btnSave
			// 
			this.btnSave.Location = new Point(360, 504);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(100, 26);
			this.btnSave.Text = ResourceText.GetString("Save");
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.Controls.Add(this.btnSave);
			// 
			// frmSystemInstall
			// 
			this.AutoScroll = true;
			this.ClientSize = new Size(600, 560);
			this.Name = "frmSystemInstall";
			this.Text = ResourceText.GetString("PVSystemInstall");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
