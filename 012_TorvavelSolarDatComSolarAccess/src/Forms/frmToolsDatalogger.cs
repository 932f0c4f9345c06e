using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// A settings page of a datalogger reached by IP: the logger serves its settings as web pages
	/// (e.g. settings/005-1-b.html for date and time); the page http://Ip/Link opens in the web
	/// browser.
	/// </summary>
	public class frmToolsDatalogger : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(frmToolsDatalogger));

		private Label lblTitle;
		private LinkLabel linkPage;

		private string ip;
		private string link;

		public frmToolsDatalogger()
		{
			InitializeComponent();
			Load += new EventHandler(frmToolsDatalogger_Load);
		}

		/// <summary>
		/// IP address of the datalogger.
		/// </summary>
		public string Ip
		{
			get { return ip; }
			set { ip = value; }
		}

		/// <summary>
		/// The page on the datalogger, relative to its root.
		/// </summary>
		public string Link
		{
			get { return link; }
			set { link = value; }
		}

		private string PageUrl
		{
			get { return "http://" + ip + "/" + (link ?? "").TrimStart('/'); }
		}

		private void frmToolsDatalogger_Load(object sender, EventArgs e)
		{
			linkPage.Text = PageUrl;
			OpenPage();
		}

		private void OpenPage()
		{
			try
			{
				frmMain.StartWithShell(PageUrl);
			}
			catch (Exception ex)
			{
				log.Error("Cannot open " + PageUrl + ": " + ex.Message);
			}
		}

		private void linkPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OpenPage();
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.linkPage = new LinkLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(500, 28);
			this.lblTitle.Text = ResourceText.GetString("Datalogger");
			// 
			// linkPage
			// 
			this.linkPage.Location = new Point(12, 48);
			this.linkPage.Name = "linkPage";
			this.linkPage.Size = new Size(500, 20);
			this.linkPage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkPage_LinkClicked);
			// 
			// frmToolsDatalogger
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.linkPage);
			this.Name = "frmToolsDatalogger";
			this.Text = ResourceText.GetString("Datalogger");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
