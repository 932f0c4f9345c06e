/*
 * Fills a maximized form with one centered bold label whose text, like the window title, comes
 * from the NoDataAvailable resource string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Shown in place of an archive chart when the plant has no downloaded data yet.
	/// </summary>
	public class frmNoDownloadAvailable : Form
	{
		private Label lblNoData;

		public frmNoDownloadAvailable()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblNoData = new Label();
			this.SuspendLayout();
			// 
			// lblNoData
			// 
			this.lblNoData.Dock = DockStyle.Fill;
			this.lblNoData.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblNoData.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblNoData.Name = "lblNoData";
			this.lblNoData.Text = ResourceText.GetString("NoDataAvailable");
			this.lblNoData.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// frmNoDownloadAvailable
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblNoData);
			this.Name = "frmNoDownloadAvailable";
			this.Text = ResourceText.GetString("NoDataAvailable");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
