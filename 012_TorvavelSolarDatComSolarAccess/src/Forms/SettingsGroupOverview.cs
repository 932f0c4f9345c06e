using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// The overview forms of the settings tree's group entries (frmSettingsOverview, frmSensorenOverview,
	/// frmStrctrlOverview): a title and a hint that the settings are reached through the entries below.
	/// </summary>
	public class SettingsGroupOverview : Form
	{
		private Label lblTitle;
		private Label lblHint;

		protected SettingsGroupOverview(string name, string titleKey, string hintKey)
		{
			InitializeComponent(name, titleKey, hintKey);
		}

		private void InitializeComponent(string name, string titleKey, string hintKey)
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
			this.lblTitle.Text = ResourceText.GetString(titleKey);
			// 
			// lblHint
			// 
			this.lblHint.Dock = DockStyle.Fill;
			this.lblHint.Name = "lblHint";
			this.lblHint.Padding = new Padding(12, 12, 12, 0);
			this.lblHint.Text = ResourceText.GetString(hintKey);
			// 
			// the form
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.lblTitle);
			this.Name = name;
			this.Text = ResourceText.GetString(titleKey);
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
