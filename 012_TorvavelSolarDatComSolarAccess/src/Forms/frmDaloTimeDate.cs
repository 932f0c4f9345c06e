/*
 * A page that shows the datalogger's clock next to the PC clock and sets the logger's clock. The
 * logger is read once on load and again after each set. Only the difference to the PC clock is
 * stored, and a one-second timer adds it to the PC time, so the display keeps running without
 * further requests. The caller sets MyNode before the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Date and time of the connected datalogger: shows the logger's clock beside the PC's and
	/// sets the logger's clock to the PC time or to a chosen time.
	/// </summary>
	public class frmDaloTimeDate : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(frmDaloTimeDate));

		private Label lblTitle;
		private Label lblDaloTimeText;
		private Label lblDaloTime;
		private Label lblPcTimeText;
		private Label lblPcTime;
		private DateTimePicker dateTimePickerNew;
		private Button btnSetPcTime;
		private Button btnSetTime;
		private Timer timerClock;

		private ISolarAccessPlugin myNode;
		/// <summary>
		/// Logger time minus PC time at the last read. For example, a logger showing 12:00:05 read
		/// at 12:00:00 PC time gives +5 s, and a tick at 12:03:00 then shows 12:03:05.
		/// </summary>
		private TimeSpan daloOffset;
		private bool daloTimeKnown;

		public frmDaloTimeDate()
		{
			InitializeComponent();
			Load += new EventHandler(frmDaloTimeDate_Load);
		}

		/// <summary>
		/// The plugin node of the connected datalogger.
		/// </summary>
		public ISolarAccessPlugin MyNode
		{
			get { return myNode; }
			set { myNode = value; }
		}

		private void frmDaloTimeDate_Load(object sender, EventArgs e)
		{
			ReadDaloTime();
			dateTimePickerNew.Value = DateTime.Now;
			ShowTimes();
			timerClock.Start();
		}

		/// <summary>
		/// Reads the logger's clock; its difference to the PC clock is kept, so the display runs on.
		/// </summary>
		private void ReadDaloTime()
		{
			// Cleared first so that a failed or non-OK read shows Unknown rather than an old
			// offset.
			daloTimeKnown = false;
			try
			{
				ReturnValue<DateTime> rtc = myNode.DaLoGetRtcTime();
				if (rtc.ReturnCode == ReturnCode.OK)
				{
					daloOffset = rtc.Value - DateTime.Now;
					daloTimeKnown = true;
				}
			}
			catch (Exception ex)
			{
				log.Error("DaLoGetRtcTime: " + ex.Message);
			}
		}

		private void ShowTimes()
		{
			lblPcTime.Text = DateTime.Now.ToString();
			lblDaloTime.Text = daloTimeKnown ? (DateTime.Now + daloOffset).ToString() : ResourceText.GetString("Unknown");
		}

		private void SetDaloTime(DateTime time)
		{
			try
			{
				myNode.DaloSetRtcTime(time);
				MessageBox.Show(ResourceText.GetString("DaLoTimeDateSet"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				log.Error("DaloSetRtcTime: " + ex.Message);
				MessageBox.Show(ResourceText.GetString("NetworkError"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// The clock is read again even after a failed set, so the display shows what the
			// logger now holds.
			ReadDaloTime();
			ShowTimes();
		}

		private void btnSetPcTime_Click(object sender, EventArgs e)
		{
			SetDaloTime(DateTime.Now);
		}

		private void btnSetTime_Click(object sender, EventArgs e)
		{
			SetDaloTime(dateTimePickerNew.Value);
		}

		private void timerClock_Tick(object sender, EventArgs e)
		{
			ShowTimes();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The timer belongs to no container, so it is stopped and disposed here rather than
			// along with the form's controls.
			timerClock.Stop();
			timerClock.Dispose();
			base.OnFormClosed(e);
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblDaloTimeText = new Label();
			this.lblDaloTime = new Label();
			this.lblPcTimeText = new Label();
			this.lblPcTime = new Label();
			this.dateTimePickerNew = new DateTimePicker();
			this.btnSetPcTime = new Button();
			this.btnSetTime = new Button();
			this.timerClock = new Timer();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(400, 28);
			this.lblTitle.Text = ResourceText.GetString("DaloTimeDate");
			// 
			// lblDaloTimeText
			// 
			this.lblDaloTimeText.Location = new Point(12, 52);
			this.lblDaloTimeText.Name = "lblDaloTimeText";
			this.lblDaloTimeText.Size = new Size(160, 20);
			this.lblDaloTimeText.Text = ResourceText.GetString("Datalogger");
			// 
			// lblDaloTime
			// 
			this.lblDaloTime.Location = new Point(180, 52);
			this.lblDaloTime.Name = "lblDaloTime";
			this.lblDaloTime.Size = new Size(200, 20);
			// 
			// lblPcTimeText
			// 
			this.lblPcTimeText.Location = new Point(12, 80);
			this.lblPcTimeText.Name = "lblPcTimeText";
			this.lblPcTimeText.Size = new Size(160, 20);
			this.lblPcTimeText.Text = "PC";
			// 
			// lblPcTime
			// 
			this.lblPcTime.Location = new Point(180, 80);
			this.lblPcTime.Name = "lblPcTime";
			this.lblPcTime.Size = new Size(200, 20);
			// 
			// btnSetPcTime
			// 
			this.btnSetPcTime.Location = new Point(12, 116);
			this.btnSetPcTime.Name = "btnSetPcTime";
			this.btnSetPcTime.Size = new Size(200, 26);
			this.btnSetPcTime.Text = ResourceText.GetString("DaLoTimeSetPcTime");
			this.btnSetPcTime.Click += new EventHandler(this.btnSetPcTime_Click);
			// 
			// dateTimePickerNew
			// 
			this.dateTimePickerNew.CustomFormat = "dd.MM.yyyy HH:mm:ss";
			this.dateTimePickerNew.Format = DateTimePickerFormat.Custom;
			this.dateTimePickerNew.Location = new Point(12, 156);
			this.dateTimePickerNew.Name = "dateTimePickerNew";
			this.dateTimePickerNew.Size = new Size(200, 20);
			// 
			// btnSetTime
			// 
			this.btnSetTime.Location = new Point(220, 154);
			this.btnSetTime.Name = "btnSetTime";
			this.btnSetTime.Size = new Size(160, 26);
			this.btnSetTime.Text = ResourceText.GetString("DaLoTimeSetChosen");
			this.btnSetTime.Click += new EventHandler(this.btnSetTime_Click);
			// 
			// timerClock
			// 
			this.timerClock.Interval = 1000;
			this.timerClock.Tick += new EventHandler(this.timerClock_Tick);
			// 
			// frmDaloTimeDate
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblDaloTimeText);
			this.Controls.Add(this.lblDaloTime);
			this.Controls.Add(this.lblPcTimeText);
			this.Controls.Add(this.lblPcTime);
			this.Controls.Add(this.btnSetPcTime);
			this.Controls.Add(this.dateTimePickerNew);
			this.Controls.Add(this.btnSetTime);
			this.Name = "frmDaloTimeDate";
			this.Text = ResourceText.GetString("DaloTimeDate");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
