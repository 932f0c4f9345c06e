using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Shows the state of a modem connection (lntapi) while frmMain dials the datalogger; frmMain
	/// passes each connect state of the net on (net_ConnectStateChanged) and closes the window when
	/// it disconnects.
	/// </summary>
	public class frmDial : Form
	{
		private Label lblState;

		public frmDial()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the connect state of the modem net.
		/// </summary>
		public void ShowConnectionStatus(ConnectState state)
		{
			switch (state)
			{
				case ConnectState.Connecting:
					lblState.Text = ResourceText.GetString("DialConnecting");
					break;
				case ConnectState.Connected:
					lblState.Text = ResourceText.GetString("DialConnected");
					break;
				default:
					lblState.Text = ResourceText.GetString("DialDisconnected");
					break;
			}
		}

		private void InitializeComponent()
		{
			this.lblState = new Label();
			this.SuspendLayout();
			// 
			// lblState
			// 
			this.lblState.Location = new Point(12, 12);
			this.lblState.Name = "lblState";
			this.lblState.Size = new Size(296, 40);
			this.lblState.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// frmDial
			// 
			this.ClientSize = new Size(320, 64);
			this.Controls.Add(this.lblState);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDial";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = ResourceText.GetString("DaloModem");
			this.ResumeLayout(false);
		}
	}
}
