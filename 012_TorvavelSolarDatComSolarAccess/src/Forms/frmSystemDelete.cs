/*
 * Lists all plants ordered by name and deletes the selected one after a yes/no question. The
 * database is cleared first; only when that succeeds is the plant removed from the main window and
 * the list rebuilt, so a failed delete leaves both lists as they were.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Database.Utils;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Administration > delete PV system: lists the plants; the chosen plant is deleted from the
	/// database with its devices, channels and logs (ClearDatabase.ClearPVSystem) after the user
	/// confirms, and taken out of the main window's plant list.
	/// </summary>
	public class frmSystemDelete : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(frmSystemDelete));

		private readonly NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();

		private Label lblTitle;
		private ListBox listBoxSystems;
		private Button btnDelete;

		public frmSystemDelete()
		{
			InitializeComponent();
			Load += new EventHandler(frmSystemDelete_Load);
		}

		private void frmSystemDelete_Load(object sender, EventArgs e)
		{
			FillSystems();
		}

		private void FillSystems()
		{
			// Cleared first so the refill after a delete shows no leftover or doubled entries.
			listBoxSystems.Items.Clear();
			List<DBPVSystem> systems = daoFactory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending);
			foreach (DBPVSystem system in systems)
				listBoxSystems.Items.Add(system);
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// The items are the plant objects themselves, shown through DisplayMember Name; with
			// no selection the click does nothing.
			DBPVSystem system = listBoxSystems.SelectedItem as DBPVSystem;
			if (system == null)
				return;

			if (MessageBox.Show(string.Format("{0}\n{1}", ResourceText.GetString("PVSystemDeleteQuestion"), system.Name), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			try
			{
				new ClearDatabase().ClearPVSystem(system);
			}
			catch (Exception ex)
			{
				// On failure the error is logged with its exception and shown, and the method
				// returns before the main window's list is touched.
				log.Error("Deleting " + system.Name + " failed: " + ex.Message, ex);
				MessageBox.Show(ResourceText.GetString("DeleteFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			frmMain.myInstance.DelteDBPVSystem(system);
			FillSystems();
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.listBoxSystems = new ListBox();
			this.btnDelete = new Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(400, 28);
			this.lblTitle.Text = ResourceText.GetString("PVSystemDelete");
			// 
			// listBoxSystems
			// 
			this.listBoxSystems.DisplayMember = "Name";
			this.listBoxSystems.Location = new Point(12, 48);
			this.listBoxSystems.Name = "listBoxSystems";
			this.listBoxSystems.Size = new Size(300, 250);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new Point(322, 48);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(120, 26);
			this.btnDelete.Text = ResourceText.GetString("Delete");
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			// 
			// frmSystemDelete
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.listBoxSystems);
			this.Controls.Add(this.btnDelete);
			this.Name = "frmSystemDelete";
			this.Text = ResourceText.GetString("PVSystemDelete");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
