/*
 * A small fixed-size waiting dialog with a localized label and a marquee progress bar that
 * animates without any progress value; it has no logic of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Shown while frmMain connects to a datalogger (frmMain.ConnectLnServer); frmMain closes it
	/// when the datalogger answers or the connection is given up (UnloadFormConnecting).
	/// </summary>
	public class frmConnecting : Form
	{
		private Label lblConnecting;
		private ProgressBar progressBar;

		public frmConnecting()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblConnecting = new Label();
			this.progressBar = new ProgressBar();
			this.SuspendLayout();
			// 
			// lblConnecting
			// 
			this.lblConnecting.Location = new Point(12, 12);
			this.lblConnecting.Name = "lblConnecting";
			this.lblConnecting.Size = new Size(296, 20);
			this.lblConnecting.Text = ResourceText.GetString("Connecting");
			// 
			// progressBar
			// 
			this.progressBar.Location = new Point(12, 40);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(296, 18);
			this.progressBar.Style = ProgressBarStyle.Marquee;
			// 
			// frmConnecting
			// 
			this.ClientSize = new Size(320, 72);
			this.Controls.Add(this.lblConnecting);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConnecting";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = ResourceText.GetString("Torvavel.SolarAccess");
			this.ResumeLayout(false);
		}
	}
}
