/*
 * Shows one plant's stored profile as name/value rows under a title with the plant's name.
 * PvSystem has to be set before the form loads; the load handler then adds each row through AddRow
 * and reads the last download from the database.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// The start page of a plant (the tree's plant entry): its profile — address, datalogger,
	/// modules, peak power — and its last download.
	/// </summary>
	public class frmStartsitePVSystem : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(frmStartsitePVSystem));

		private Label lblTitle;
		private ListView listViewProfile;
		private ColumnHeader columnName;
		private ColumnHeader columnValue;

		private DBPVSystem pvSystem;

		public frmStartsitePVSystem()
		{
			InitializeComponent();
			Load += new EventHandler(frmStartsitePVSystem_Load);
		}

		public DBPVSystem PvSystem
		{
			get { return pvSystem; }
			set { pvSystem = value; }
		}

		/// <summary>
		/// The key goes through ResourceText for the label, and a null value becomes an empty cell
		/// instead of failing on ToString.
		/// </summary>
		private void AddRow(string key, object value)
		{
			ListViewItem item = new ListViewItem(ResourceText.GetString(key));
			item.SubItems.Add(value == null ? "" : value.ToString());
			listViewProfile.Items.Add(item);
		}

		private void frmStartsitePVSystem_Load(object sender, EventArgs e)
		{
			// Without a plant the page stays empty, title included.
			if (pvSystem == null)
				return;

			lblTitle.Text = pvSystem.Name;
			Text = pvSystem.Name;

			AddRow("Carrier", pvSystem.Carrier);
			AddRow("Street", pvSystem.Street);
			// A null Zip or City formats as empty text, leaving just the other part and a space.
			AddRow("City", string.Format("{0} {1}", pvSystem.Zip, pvSystem.City));
			// Country, TotalWp and the last download each sit in their own try, so a failure there
			// only logs and drops that row while the rest still shows.
			try
			{
				AddRow("Country", pvSystem.Country == null ? "" : pvSystem.Country.Name);
			}
			catch (Exception ex)
			{
				log.Error("Country of " + pvSystem.Name + ": " + ex.Message);
			}
			AddRow("IDNumber", pvSystem.DataloggerID);
			AddRow("ActivationDate", pvSystem.ActivationDate.ToShortDateString());
			AddRow("ModuleProducer", pvSystem.ModuleProducer);
			AddRow("ModuleType", pvSystem.ModuleType);
			AddRow("ModuleAngle", pvSystem.ModuleAngle);
			AddRow("ModuleAdjustment", pvSystem.ModuleAdjustment);
			try
			{
				AddRow("TotalWp", pvSystem.TotalWp);
			}
			catch (Exception ex)
			{
				log.Error("TotalWp of " + pvSystem.Name + ": " + ex.Message);
			}

			try
			{
				DBImport lastImport = new NHibernateDaoFactory().GetPVSystemDao().GetLastDownload(pvSystem.ID);
				// A plant with no import yet shows the translated no-data text instead of a time.
				AddRow("LastDownload", lastImport == null ? ResourceText.GetString("NoDataAvailable") : lastImport.ImportStartTime.ToString());
			}
			catch (Exception ex)
			{
				log.Error("Last download of " + pvSystem.Name + ": " + ex.Message);
			}
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.listViewProfile = new ListView();
			this.columnName = new ColumnHeader();
			this.columnValue = new ColumnHeader();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = DockStyle.Top;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new Padding(12, 12, 0, 0);
			this.lblTitle.Size = new Size(600, 44);
			// 
			// columnName
			// 
			this.columnName.Width = 200;
			// 
			// columnValue
			// 
			this.columnValue.Width = 300;
			// 
			// listViewProfile
			// 
			this.listViewProfile.Columns.AddRange(new ColumnHeader[] { this.columnName, this.columnValue });
			this.listViewProfile.Dock = DockStyle.Fill;
			this.listViewProfile.FullRowSelect = true;
			this.listViewProfile.HeaderStyle = ColumnHeaderStyle.None;
			this.listViewProfile.Name = "listViewProfile";
			this.listViewProfile.View = View.Details;
			// 
			// frmStartsitePVSystem
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.listViewProfile);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmStartsitePVSystem";
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
