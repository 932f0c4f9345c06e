/*
 * A toolbar page whose five buttons each open one administration window by calling the matching
 * Show method on frmMain.myInstance; the page keeps no state of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// The administration page (toolbar "Administration"): its buttons open the administration windows of frmMain.
	/// </summary>
	public class frmAdministartionOverview : Form
	{
		private Label lblTitle;
		private FlowLayoutPanel panelButtons;
		private Button btnInstall;
		private Button btnModify;
		private Button btnDelete;
		private Button btnMailConfig;
		private Button btnStartsite;

		public frmAdministartionOverview()
		{
			InitializeComponent();
		}

		private void btnInstall_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ShowSystemInstall();
		}

		private void btnModify_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ShowSystemModify();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ShowSystemDelete();
		}

		private void btnMailConfig_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ShowMailConfig();
		}

		private void btnStartsite_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ShowStartsiteModify();
		}

		/// <summary>
		/// The button panel is added before the title, so the top-docked title claims its strip
		/// first and the fill-docked panel takes the rest. The panel stacks the buttons top-down in
		/// the order they are added.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.panelButtons = new FlowLayoutPanel();
			this.btnInstall = new Button();
			this.btnModify = new Button();
			this.btnDelete = new Button();
			this.btnMailConfig = new Button();
			this.btnStartsite = new Button();
			this.panelButtons.SuspendLayout();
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
			this.lblTitle.Text = ResourceText.GetString("Administration");
			// 
			// panelButtons
			// 
			this.panelButtons.Dock = DockStyle.Fill;
			this.panelButtons.FlowDirection = FlowDirection.TopDown;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Padding = new Padding(12);
			this.panelButtons.Controls.Add(this.btnInstall);
			this.panelButtons.Controls.Add(this.btnModify);
			this.panelButtons.Controls.Add(this.btnDelete);
			this.panelButtons.Controls.Add(this.btnMailConfig);
			this.panelButtons.Controls.Add(this.btnStartsite);
			// 
			// btnInstall
			// 
			this.btnInstall.Name = "btnInstall";
			this.btnInstall.Size = new Size(220, 30);
			this.btnInstall.Text = ResourceText.GetString("PVSystemInstall");
			this.btnInstall.Click += new EventHandler(this.btnInstall_Click);
			// 
			// btnModify
			// 
			this.btnModify.Name = "btnModify";
			this.btnModify.Size = new Size(220, 30);
			this.btnModify.Text = ResourceText.GetString("PVSystemEdit");
			this.btnModify.Click += new EventHandler(this.btnModify_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(220, 30);
			this.btnDelete.Text = ResourceText.GetString("PVSystemDelete");
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			// 
			// btnMailConfig
			// 
			this.btnMailConfig.Name = "btnMailConfig";
			this.btnMailConfig.Size = new Size(220, 30);
			this.btnMailConfig.Text = ResourceText.GetString("MailConfig");
			this.btnMailConfig.Click += new EventHandler(this.btnMailConfig_Click);
			// 
			// btnStartsite
			// 
			this.btnStartsite.Name = "btnStartsite";
			this.btnStartsite.Size = new Size(220, 30);
			this.btnStartsite.Text = ResourceText.GetString("StartsiteEdit");
			this.btnStartsite.Click += new EventHandler(this.btnStartsite_Click);
			// 
			// frmAdministartionOverview
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmAdministartionOverview";
			this.Text = ResourceText.GetString("Administration");
			this.WindowState = FormWindowState.Maximized;
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
