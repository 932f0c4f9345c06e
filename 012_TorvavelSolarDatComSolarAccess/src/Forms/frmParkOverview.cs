/*
 * A page with a title and two buttons stacked top to bottom; each button only calls the main
 * window's shared instance, frmMain.myInstance, which opens the park's total view or the plant
 * comparison.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// The park page (toolbar "Park"): its buttons open the park's total view and the comparison of the plants.
	/// </summary>
	public class frmParkOverview : Form
	{
		private Label lblTitle;
		private FlowLayoutPanel panelButtons;
		private Button btnTotalView;
		private Button btnCompare;

		public frmParkOverview()
		{
			InitializeComponent();
		}

		private void btnTotalView_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ShowParkTotalView();
		}

		private void btnCompare_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ShowParkCompare();
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.panelButtons = new FlowLayoutPanel();
			this.btnTotalView = new Button();
			this.btnCompare = new Button();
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
			this.lblTitle.Text = ResourceText.GetString("Park");
			// 
			// panelButtons
			// 
			this.panelButtons.Dock = DockStyle.Fill;
			this.panelButtons.FlowDirection = FlowDirection.TopDown;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Padding = new Padding(12);
			this.panelButtons.Controls.Add(this.btnTotalView);
			this.panelButtons.Controls.Add(this.btnCompare);
			// 
			// btnTotalView
			// 
			this.btnTotalView.Name = "btnTotalView";
			this.btnTotalView.Size = new Size(220, 30);
			this.btnTotalView.Text = ResourceText.GetString("totalView");
			this.btnTotalView.Click += new EventHandler(this.btnTotalView_Click);
			// 
			// btnCompare
			// 
			this.btnCompare.Name = "btnCompare";
			this.btnCompare.Size = new Size(220, 30);
			this.btnCompare.Text = ResourceText.GetString("CompareView");
			this.btnCompare.Click += new EventHandler(this.btnCompare_Click);
			// 
			// frmParkOverview
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmParkOverview";
			this.Text = ResourceText.GetString("Park");
			this.WindowState = FormWindowState.Maximized;
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
