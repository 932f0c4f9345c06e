using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Opened by the tree's "Sensor" settings entry: tells that each sensor card's settings are reached through the entries below it.
	/// </summary>
	public class frmSensorenOverview : Form
	{
		private Label lblTitle;
		private Label lblHint;

		public frmSensorenOverview()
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
			this.lblTitle.Text = ResourceText.GetString("frmMain.Sensor");
			// 
			// lblHint
			// 
			this.lblHint.Dock = DockStyle.Fill;
			this.lblHint.Name = "lblHint";
			this.lblHint.Padding = new Padding(12, 12, 12, 0);
			this.lblHint.Text = ResourceText.GetString("SensorOverviewHint");
			// 
			// frmSensorenOverview
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmSensorenOverview";
			this.Text = ResourceText.GetString("frmMain.Sensor");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
