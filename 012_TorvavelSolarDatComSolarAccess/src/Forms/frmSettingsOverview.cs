using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Opened by the tree's "Settings" entry of a connected plant: tells that the settings of each device are reached through the entries below it.
	/// </summary>
	public class frmSettingsOverview : Form
	{
		private Label lblTitle;
		private Label lblHint;

		public frmSettingsOverview()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblHint = new Label();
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
			this.lblTitle.Text = ResourceText.GetString("frmMain.Settings");
			// 
			// lblHint
			// 
			this.lblHint.Dock = DockStyle.Fill;
			this.lblHint.Name = "lblHint";
			this.lblHint.Padding = new Padding(12, 12, 12, 0);
			this.lblHint.Text = ResourceText.GetString("SettingsOverviewHint");
			// 
			// frmSettingsOverview
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmSettingsOverview";
			this.Text = ResourceText.GetString("frmMain.Settings");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
