/*
 * A page that shows the plant's last download and lets the user pick a start date. The caller sets
 * Import before showing the form, and Load fills the labels and the date picker from it once. OK
 * only stores the picked date in frmMain for the next manual download; nothing is downloaded here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// The datalogger's download page: shows the plant's last download (Import; null when there
	/// was none) and lets the user choose from which date the next manual download (toolbar
	/// "Download") reads the log (frmMain.ManualDownlodDate_).
	/// </summary>
	public class frmDaloDownload : Form
	{
		private Label lblTitle;
		private Label lblLastDownloadText;
		private Label lblLastDownload;
		private Label lblLogRangeText;
		private Label lblLogRange;
		private Label lblStartDateText;
		private DateTimePicker dateTimePickerStart;
		private Button btnApply;

		private DBImport import;

		public frmDaloDownload()
		{
			InitializeComponent();
			Load += new EventHandler(frmDaloDownload_Load);
		}

		/// <summary>
		/// The plant's last download, or null.
		/// </summary>
		public DBImport Import
		{
			get { return import; }
			set { import = value; }
		}

		private void frmDaloDownload_Load(object sender, EventArgs e)
		{
			if (import != null)
			{
				lblLastDownload.Text = import.ImportStartTime.ToString();
				lblLogRange.Text = string.Format("{0} - {1}", import.LogRangeStartTime, import.LogRangeEndTime);
				// Starting the picker at the last download's start time means the next download
				// begins from there if the date is applied unchanged.
				dateTimePickerStart.Value = import.ImportStartTime;
			}
			else
			{
				lblLastDownload.Text = ResourceText.GetString("NoDataAvailable");
				lblLogRange.Text = "";
				// With no previous download, the picker starts at a fixed early date.
				dateTimePickerStart.Value = new DateTime(2000, 1, 1);
			}
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			frmMain.myInstance.ManualDownlodDate_ = dateTimePickerStart.Value;
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblLastDownloadText = new Label();
			this.lblLastDownload = new Label();
			this.lblLogRangeText = new Label();
			this.lblLogRange = new Label();
			this.lblStartDateText = new Label();
			this.dateTimePickerStart = new DateTimePicker();
			this.btnApply = new Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(400, 28);
			this.lblTitle.Text = ResourceText.GetString("Datalogger");
			// 
			// lblLastDownloadText
			// 
			this.lblLastDownloadText.Location = new Point(12, 52);
			this.lblLastDownloadText.Name = "lblLastDownloadText";
			this.lblLastDownloadText.Size = new Size(180, 20);
			this.lblLastDownloadText.Text = ResourceText.GetString("LastDownload");
			// 
			// lblLastDownload
			// 
			this.lblLastDownload.Location = new Point(200, 52);
			this.lblLastDownload.Name = "lblLastDownload";
			this.lblLastDownload.Size = new Size(300, 20);
			// 
			// lblLogRangeText
			// 
			this.lblLogRangeText.Location = new Point(12, 80);
			this.lblLogRangeText.Name = "lblLogRangeText";
			this.lblLogRangeText.Size = new Size(180, 20);
			this.lblLogRangeText.Text = ResourceText.GetString("LogRange");
			// 
			// lblLogRange
			// 
			this.lblLogRange.Location = new Point(200, 80);
			this.lblLogRange.Name = "lblLogRange";
			this.lblLogRange.Size = new Size(300, 20);
			// 
			// lblStartDateText
			// 
			this.lblStartDateText.Location = new Point(12, 120);
			this.lblStartDateText.Name = "lblStartDateText";
			this.lblStartDateText.Size = new Size(180, 20);
			this.lblStartDateText.Text = ResourceText.GetString("DownloadFrom");
			// 
			// dateTimePickerStart
			// 
			this.dateTimePickerStart.Location = new Point(200, 118);
			this.dateTimePickerStart.Name = "dateTimePickerStart";
			this.dateTimePickerStart.Size = new Size(200, 20);
			// 
			// btnApply
			// 
			this.btnApply.Location = new Point(410, 116);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size(90, 24);
			this.btnApply.Text = "OK";
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			// 
			// frmDaloDownload
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblLastDownloadText);
			this.Controls.Add(this.lblLastDownload);
			this.Controls.Add(this.lblLogRangeText);
			this.Controls.Add(this.lblLogRange);
			this.Controls.Add(this.lblStartDateText);
			this.Controls.Add(this.dateTimePickerStart);
			this.Controls.Add(this.btnApply);
			this.Name = "frmDaloDownload";
			this.Text = ResourceText.GetString("Datalogger");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
