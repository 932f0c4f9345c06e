/*
 * Edits the monitoring settings of one PV system on a maximized form with three pages: general
 * yield and energy-balance values, the automatic download schedule, and service mail and Solarweb
 * e-mail options. The caller sets PvSystem and shows the form. Load rereads the system from the
 * database and fills each control with its change handler detached, so Save starts disabled and
 * user edits enable it. btnSave_Click validates the schedule, copies the controls onto a fresh
 * database copy, commits it in several transactions and hands it to frmMain. The two test buttons
 * send SMTP test mails from the stored mail configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.BLDataImport;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Forms;
using Torvavel.Solar.DatCom.Resource;
using System.Data.Odbc;
using System.Text.RegularExpressions;
using Torvavel.Solar.DatCom.Pop3;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmSystemMonitoring : System.Windows.Forms.Form
    {
        #region Members

        #region MAX
        /// <summary>
        /// Scale between the two units offered by cboBoxEnergyOffset. At save time an offset typed
        /// in the unit at index 1 is multiplied by this, so 5 becomes 5000. The unit-switch handler
        /// uses a literal 1000 for the same conversion, so both must change together.
        /// </summary>
        private const Int32 thousand = 1000;
        #endregion

        /// <summary>
        /// Backing field of PvSystem. Load replaces it with a freshly loaded copy, and it is
        /// replaced again after the yield-compare dialog returns OK.
        /// </summary>
        private DBPVSystem m_pvSystem;
        /// <summary>
        /// Static handle on the open form. The constructor sets it, OnClosing clears it and
        /// btnCancel_Click replaces it with a new instance, so within this class a null value means
        /// no instance is open.
        /// </summary>
        public static frmSystemMonitoring myInnstance;
        /// <summary>
        /// Static so that the static SendCompletedCallback can reach it to unhook itself. Each
        /// test-mail click replaces it with a newly configured SmtpClient.
        /// </summary>
        private static SmtpClient emailClient;
        /// <summary>
        /// Number format of the current thread culture, captured in Load. The decimal text boxes
        /// are parsed with it, so a value such as 0,3 or 0.3 is read according to the user's
        /// locale.
        /// </summary>
        private System.Globalization.NumberFormatInfo ni;
        /// <summary>
        /// Unit index cboBoxEnergyOffset had when its handler last ran. It starts at -1 because
        /// Load sets the first index with the handler detached. The handler converts the offset
        /// text only when the index really differs from this value.
        /// </summary>
        private int oldSelectedIndex = -1;
        #endregion

        #region Properties
        /// <summary>
        /// The system whose settings are shown. It must be set before the form loads, because Load
        /// reads PvSystem.ID to fetch the stored copy that the form then works on.
        /// </summary>
        public DBPVSystem PvSystem
		{
			get
			{
				return this.m_pvSystem;
			}
			set
			{
                this.m_pvSystem = value;
			}
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Registers the new form as the static instance before InitializeComponent builds the
        /// controls. The designer code wires the Load event, and that handler does the actual data
        /// loading.
        /// </summary>
        public frmSystemMonitoring()
        {
            myInnstance = this;
            InitializeComponent();
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Shows the e-mail page at the general page's position and moves Save and Cancel to y =
        /// 320, the height also used for the general page. Load and chkAutoDownload_CheckedChanged
        /// disable this link whenever automatic download is off, so the page is reachable only with
        /// auto download enabled.
        /// </summary>
        private void linkLblEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            grpAutoDownload.Visible = false;
            grpBoxGeneral.Visible = false;
            grpEmail.Visible = true;
            grpEmail.Location = grpBoxGeneral.Location;
            btnSave.Location = new Point(btnSave.Location.X, 320);
            btnCancel.Location = new Point(btnCancel.Location.X, 320); 
        }
		#endregion

		#region Methods

        /// <summary>
        /// Checks the weekday boxes whose flags are set on the stored schedule entry. It only ever
        /// sets boxes to checked and never clears them, so it relies on the boxes starting
        /// unchecked. Load calls it while the shared checkbox handler is detached, so this does not
        /// enable Save.
        /// </summary>
        private void SetDailyCheckBoxes(DBAutoDownload dbAutoDownload)
        {
            if (dbAutoDownload.Monday)
            {
                checkBoxMonday.Checked = true;
            }
            if (dbAutoDownload.Tuesday)
            {
                checkBoxTuesday.Checked = true;
            }
            if (dbAutoDownload.Wednesday)
            {
                checkBoxWednesday.Checked = true;
            }
            if (dbAutoDownload.Thursday)
            {
                checkBoxThursday.Checked = true;
            }
            if (dbAutoDownload.Friday)
            {
                checkBoxFriday.Checked = true;
            }
            if (dbAutoDownload.Saturday)
            {
                checkBoxSaturday.Checked = true;
            }
            if (dbAutoDownload.Sunday)
            {
                checkBoxSunday.Checked = true;
            }
        }

        /// <summary>
        /// Checks checkBox00 to checkBox23 for the hours flagged on the stored entry, midnight
        /// through the eleventh evening hour in order. Like SetDailyCheckBoxes it never unchecks a
        /// box, and it runs before the checkbox handlers are registered.
        /// </summary>
        private void SetHourlyCheckBoxes(DBAutoDownload dbAutoDownload)
        {
            if (dbAutoDownload.Midnight)
            {
                checkBox00.Checked = true;
            }
            if (dbAutoDownload.OneOClockAM)
            {
                checkBox01.Checked = true;
            }
            if (dbAutoDownload.TwoOClockAM)
            {
                checkBox02.Checked = true;
            }
            if (dbAutoDownload.ThreeClockAM)
            {
                checkBox03.Checked = true;
            }
            if (dbAutoDownload.FourClockAM)
            {
                checkBox04.Checked = true;
            }
            if (dbAutoDownload.FiveOClockAM)
            {
                checkBox05.Checked = true;
            }
            if (dbAutoDownload.SixOClockAM)
            {
                checkBox06.Checked = true;
            }
            if (dbAutoDownload.SevenOClockAM)
            {
                checkBox07.Checked = true;
            }
            if (dbAutoDownload.EightOClockAM)
            {
                checkBox08.Checked = true;
            }
            if (dbAutoDownload.NineOClockAM)
            {
                checkBox09.Checked = true;
            }
            if (dbAutoDownload.TenOClockAM)
            {
                checkBox10.Checked = true;
            }
            if (dbAutoDownload.ElevenOClockAM)
            {
                checkBox11.Checked = true;
            }
            if (dbAutoDownload.Noon)
            {
                checkBox12.Checked = true;
            }
            if (dbAutoDownload.OneOClockPM)
            {
                checkBox13.Checked = true;
            }
            if (dbAutoDownload.TwoOClockPM)
            {
                checkBox14.Checked = true;
            }
            if (dbAutoDownload.ThreeOClockPM)
            {
                checkBox15.Checked = true;
            }
            if (dbAutoDownload.FourOClockPM)
            {
                checkBox16.Checked = true;
            }
            if (dbAutoDownload.FiveOClockPM)
            {
                checkBox17.Checked = true;
            }
            if (dbAutoDownload.SixOClockPM)
            {
                checkBox18.Checked = true;
            }
            if (dbAutoDownload.SevenOClockPM)
            {
                checkBox19.Checked = true;
            }
            if (dbAutoDownload.EightOClockPM)
            {
                checkBox20.Checked = true;
            }
            if (dbAutoDownload.NineOClockPM)
            {
                checkBox21.Checked = true;
            }
            if (dbAutoDownload.TenOClockPM)
            {
                checkBox22.Checked = true;
            }
            if (dbAutoDownload.ElevenOClockPM)
            {
                checkBox23.Checked = true;
            }
        }

		/// <summary>
		/// Fills the e-mail page from PvSystem, detaching each control's change handler around its
		/// assignment so that loading does not enable Save. The three Enable calls run in a fixed
		/// order, and the last one, EnableServiceMailControls, settles the shared recipient
		/// controls. The recipient text is filled only after these calls, because two of them empty
		/// the recipient box when their option is off.
		/// </summary>
		private void LoadEmailSettings()
        {
            chkServiceMail.CheckedChanged -= new EventHandler(chkServiceMail_CheckedChanged);
            // Only the service mail flag is applied here. Its Enable call comes later, once the
            // other two checkboxes also hold their stored state.
            chkServiceMail.Checked = PvSystem.IsServiceMailActive;
            chkServiceMail.CheckedChanged += new EventHandler(chkServiceMail_CheckedChanged);
			
			chkSolarweb.CheckedChanged -= new EventHandler(chkSolarweb_CheckedChanged);
            chkSolarweb.Checked = PvSystem.IsSolarwebActive;
            // EnableSolarwebControls runs before chkEnergyReport is loaded, so its all-options-off
            // test sees the report box's previous state. The later EnableServiceMailControls call
            // corrects the recipient controls.
            EnableSolarwebControls();
			chkSolarweb.CheckedChanged += new EventHandler(chkSolarweb_CheckedChanged);

            chkEnergyReport.CheckedChanged -= new EventHandler(chkEnergyReport_CheckedChanged);
            // A null EnergyReportStatus means no energy report. Any other value turns the option
            // on and is mapped to a combo index below.
            if (PvSystem.EnergyReportStatus == null)
            {
                chkEnergyReport.Checked = false;
            }
            else
            {
                chkEnergyReport.Checked = true;
            }
            EnableEnergyReportControls();
            EnableServiceMailControls();
            chkEnergyReport.CheckedChanged += new EventHandler(chkEnergyReport_CheckedChanged);
            
            txtBoxSolarweb.TextChanged -= new EventHandler(txtBoxSolarweb_TextChanged);
            txtBoxSolarweb.Text = PvSystem.SolarwebAddress.TrimEnd(' ');
			txtBoxSolarweb.TextChanged += new EventHandler(txtBoxSolarweb_TextChanged);
			
            if (chkEnergyReport.Checked)
            {
                cboEnergyReport.SelectedIndexChanged -= new EventHandler(cboEnergyReport_SelectedIndexChanged);
                // Maps the stored value to the positions FillComboBox created: Day is 0 and Week
                // is 1, and Month or any other non-null value falls to 2. FillComboBox must
                // therefore have run first, or index 2 would not exist.
                if (PvSystem.EnergyReportStatus.Equals("Day"))
                {
                    cboEnergyReport.SelectedIndex = 0;
                }
                else if (PvSystem.EnergyReportStatus.Equals("Week"))
                {
                    cboEnergyReport.SelectedIndex = 1;
                }
                else
                {
                    cboEnergyReport.SelectedIndex = 2;
                }
                cboEnergyReport.SelectedIndexChanged += new EventHandler(cboEnergyReport_SelectedIndexChanged);
            }
            else
            {
                cboEnergyReport.SelectedIndexChanged -= new EventHandler(cboEnergyReport_SelectedIndexChanged);
                // With the report off, the combo is preset to index 2. Save would store that entry
                // if the option is later switched on without another choice.
                cboEnergyReport.SelectedIndex = 2;
                cboEnergyReport.SelectedIndexChanged += new EventHandler(cboEnergyReport_SelectedIndexChanged);
            }

            // Builds the recipient text as a semicolon-terminated list: two stored mails give
            // name1;name2; and btnSave_Click later splits on ';' and skips the empty trailing
            // part. Any exception, for example from a null collection, is swallowed. The box then
            // keeps whatever text was built up to that point.
            try
            {
                if (PvSystem.ServiceMails.Count > 0)
                {
                    txtBoxRecipient.TextChanged -= new EventHandler(txtBoxRecipient_TextChanged);
                    foreach (DBServiceMails mail in PvSystem.ServiceMails)
                    {
                        // Each mail entity is passed to the session manager's Lock before its Name
                        // is read. An exception here leaves the loop through the empty catch
                        // below.
                        NHibernateSessionManager.Instance.Lock(mail);
                        txtBoxRecipient.Text += String.Format("{0}{1}", mail.Name, ";");
                    }
                    txtBoxRecipient.TextChanged += new EventHandler(txtBoxRecipient_TextChanged);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the three report intervals at indices 0, 1 and 2, each pairing localized display
        /// text with the value stored in EnergyReportStatus: Day, Week and Month. Load calls this
        /// before LoadEmailSettings, which relies on these positions. The item list is not cleared
        /// first, so a second call would duplicate the entries.
        /// </summary>
        private void FillComboBox()
        {
            EnergyReport energyReport = new EnergyReport(ResourceText.GetString("Daily"), "Day");
            cboEnergyReport.Items.Add(energyReport);
            energyReport = new EnergyReport(ResourceText.GetString("EveryMonday"), "Week");
            cboEnergyReport.Items.Add(energyReport);
            energyReport = new EnergyReport(ResourceText.GetString("FirstDayOfTheMonth"), "Month");
            cboEnergyReport.Items.Add(energyReport);
            cboEnergyReport.SelectedIndexChanged -= new EventHandler(cboEnergyReport_SelectedIndexChanged);
            cboEnergyReport.DisplayMember = "text";
            cboEnergyReport.ValueMember = "eReport.val";
            cboEnergyReport.SelectedIndexChanged += new EventHandler(cboEnergyReport_SelectedIndexChanged);
        }

        /// <summary>
        /// Clears the static instance before the form closes. After a close, myInnstance is null
        /// unless btnCancel_Click assigns a new form right afterwards.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            myInnstance = null;
            base.OnClosing(e);
        }

        /// <summary>
        /// Load order: capture the culture format, reread PvSystem by ID, disable Save, detach the
        /// schedule checkbox handler, then fill each control with its own handler detached.
        /// CheckEnableControls and RegisterCheckBoxChangedEvent must stay last. Registering earlier
        /// would let SetDailyCheckBoxes and SetHourlyCheckBoxes enable Save before the user changed
        /// anything.
        /// </summary>
        private void frmSystemMonitoring_Load(object sender, System.EventArgs e)
        {
            ni = Thread.CurrentThread.CurrentCulture.NumberFormat;

            NHibernateDaoFactory nDao = new NHibernateDaoFactory();
            // Replaces the caller's object with the copy stored under the same ID, so the form
            // shows what is currently in the database.
            PvSystem = nDao.GetPVSystemDao().GetById(PvSystem.ID, false);

            btnSave.Enabled = false;

            // Removing a handler that is not attached has no effect. This makes the single attach
            // at the end of Load the only one, even if the handler had been attached before.
            UnregisterCheckBoxChangedEvent();

            NHibernateDaoFactory dao = new NHibernateDaoFactory();
            FillComboBox();

            // Currencies are added one by one, and the system's own currency is selected when its
            // ID matches. If PvSystem.Currency is null the comparison throws, and the catch leaves
            // the combo with no selection. The combo uses the default editable drop-down style, so
            // the user can then type a code instead.
            IList<DBCurrency> currencys = dao.GetCurrencyDao().GetAll();
            cboCurrency.TextChanged -= new EventHandler(cboCurrency_TextChanged);
            cboCurrency.SelectedIndexChanged -= new EventHandler(cboCurrency_SelectedIndexChanged);
            // Set before an item is selected: Mono's ComboBox keeps the text of the selection.
            cboCurrency.DisplayMember = "Code";
            foreach (DBCurrency c in currencys)
            {
                cboCurrency.Items.Add(c);
                try
                {
                    if (PvSystem != null && PvSystem.Currency.ID == c.ID)
                    {
                        cboCurrency.SelectedItem = c;
                    }
                }
                catch (Exception)
                {
                    cboCurrency.SelectedIndex = -1;
                }
            }
            cboCurrency.SelectedIndexChanged += new EventHandler(cboCurrency_SelectedIndexChanged);
            cboCurrency.TextChanged += new EventHandler(cboCurrency_TextChanged);
			txtBoxYield.TextChanged -= new EventHandler(txtBoxYield_TextChanged);
            // YieldFactor is shown with the current culture's default formatting, which matches
            // the ni format used to parse it back on save.
            txtBoxYield.Text = PvSystem.YieldFactor.ToString();
			txtBoxYield.TextChanged += new EventHandler(txtBoxYield_TextChanged);
            
            // The items are the strings 1 to 100, so index i stands for a deviance of i + 1. Load
            // subtracts 1 from the stored value and Save adds it back.
            for (int i = 1; i <= 100; i++)
            {
                cboBoxYieldDeviance.Items.Add(i.ToString());
            }
            if (PvSystem.IsYieldServiceActive == true)
            {
                cboBoxYieldDeviance.SelectedIndexChanged -= new EventHandler(cboBoxYieldDeviance_SelectedIndexChanged);
                // A stored deviance of 10 selects index 9. The selection is made with the handler
                // detached, so it does not enable Save.
                cboBoxYieldDeviance.SelectedIndex = Convert.ToInt32(PvSystem.YieldDeviance) - 1;
                cboBoxYieldDeviance.SelectedIndexChanged += new EventHandler(cboBoxYieldDeviance_SelectedIndexChanged);

                txtBoxThreshold.TextChanged -= new EventHandler(txtBoxThreshold_TextChanged);
				txtBoxThreshold.Text = PvSystem.ThresHold.ToString();
				txtBoxThreshold.TextChanged += new EventHandler(txtBoxThreshold_TextChanged);
				
                // With the comparison active, its controls are enabled here directly rather than
                // through chkBoxYieldCompare_CheckedChanged, because that handler is detached
                // while the box is checked.
                chkBoxYieldCompare.CheckedChanged -= new EventHandler(chkBoxYieldCompare_CheckedChanged);
				chkBoxYieldCompare.Checked = true;
                linkLblIG.Enabled = true;
				lblMaxYieldDeviance.Enabled = true;
				cboBoxYieldDeviance.Enabled = true;
				lblPercent.Enabled = true;
				txtBoxYield.Enabled = true;
                txtBoxThreshold.Enabled = true;
                lblThreshold.Enabled = true;
                lblkwHKwp.Enabled = true;
				PvSystem.IsYieldServiceActive = true;
                chkBoxYieldCompare.CheckedChanged += new EventHandler(chkBoxYieldCompare_CheckedChanged);
            }
            else
            {
                cboBoxYieldDeviance.SelectedIndexChanged -= new EventHandler(cboBoxYieldDeviance_SelectedIndexChanged);
                // Defaults shown when the comparison is off: index 9, a deviance of 10, and a
                // threshold of 0.3 formatted for the current culture. Save does not store either
                // value while the comparison stays off.
                cboBoxYieldDeviance.SelectedIndex = 9;
                cboBoxYieldDeviance.SelectedIndexChanged += new EventHandler(cboBoxYieldDeviance_SelectedIndexChanged);

                txtBoxThreshold.TextChanged -= new EventHandler(txtBoxThreshold_TextChanged);
                txtBoxThreshold.Text = (0.3).ToString();
                txtBoxThreshold.TextChanged += new EventHandler(txtBoxThreshold_TextChanged);
            }

            cboBoxEnergyOffset.SelectedIndexChanged -= new EventHandler(cboBoxEnergyOffset_SelectedIndexChanged);
            // The offset always opens in the unit at index 0, where PvSystem.Offset is shown
            // unchanged. Save multiplies only for index 1.
            cboBoxEnergyOffset.SelectedIndex = 0;
            cboBoxEnergyOffset.SelectedIndexChanged += new EventHandler(cboBoxEnergyOffset_SelectedIndexChanged);
			txtBoxEnergyOffset.TextChanged -= new EventHandler(txtBoxEnergyOffset_TextChanged);		
			txtBoxEnergyOffset.Text = PvSystem.Offset.ToString();
			txtBoxEnergyOffset.TextChanged += new EventHandler(txtBoxEnergyOffset_TextChanged);
			
            txtBoxCorrectionFactor.TextChanged -= new EventHandler(txtBoxCorrectionFactor_TextChanged);
            // The multiplicator is shown with default culture formatting. Save reads it back with
            // ni and rounds it to four decimals.
            txtBoxCorrectionFactor.Text = PvSystem.Multiplicator.ToString();
			txtBoxCorrectionFactor.TextChanged += new EventHandler(txtBoxCorrectionFactor_TextChanged);
			
            cboBoxWeekday.SelectedIndexChanged -= new EventHandler(cboBoxWeekday_SelectedIndexChanged);
            // Preselects the first weekday, so VerifyWeeklyAutoDownload passes even when no weekly
            // schedule is stored. The loop below overrides this for a weekly entry.
            cboBoxWeekday.SelectedIndex = 0;
            cboBoxWeekday.SelectedIndexChanged += new EventHandler(cboBoxWeekday_SelectedIndexChanged);

            // The schedule controls are filled only when AutoDownload is set. Otherwise the e-mail
            // link is disabled, which also keeps the e-mail page out of navigation.
            if (PvSystem.AutoDownload)
            {
                try
                {
                    // If Masterpassword is null, TrimEnd throws after the handler has been
                    // removed. The catch then clears the box and re-attaches the handler, so both
                    // paths end with exactly one handler attached.
                    txtBoxPassword.TextChanged -= new EventHandler(txtBoxPassword_TextChanged);
                    txtBoxPassword.Text = PvSystem.Masterpassword.TrimEnd(' ');
                    txtBoxPassword.TextChanged += new EventHandler(txtBoxPassword_TextChanged);
                }
                catch
                {
                    txtBoxPassword.Text = "";
                    txtBoxPassword.TextChanged += new EventHandler(txtBoxPassword_TextChanged);
                }
                chkAutoDownload.CheckedChanged -= new EventHandler(chkAutoDownload_CheckedChanged);
                chkAutoDownload.Checked = true;
                chkAutoDownload.CheckedChanged += new EventHandler(chkAutoDownload_CheckedChanged);

                // Each stored entry's DownloadInterval picks the page: 0 is weekly with a weekday
                // index and time, 1 is daily with a time and weekday flags, and 2 is hourly with
                // hour flags. With several entries, each one checks its own radio. Save only
                // writes back the first entry.
                foreach (DBAutoDownload dbAutoDownload in PvSystem.AutoDownloadDetails)
                {
                    if (dbAutoDownload.DownloadInterval == 0)
                    {
                        radioBtnWeekly.CheckedChanged -= new EventHandler(radioBtnWeekly_CheckedChanged);
                        radioBtnWeekly.Checked = true;
                        radioBtnWeekly.CheckedChanged += new EventHandler(radioBtnWeekly_CheckedChanged);

                        cboBoxWeekday.SelectedIndexChanged -= new EventHandler(cboBoxWeekday_SelectedIndexChanged);
                        // Weekly holds the combo index of the weekday. This is the same value Save
                        // writes from cboBoxWeekday.SelectedIndex.
                        cboBoxWeekday.SelectedIndex = dbAutoDownload.Weekly;
                        cboBoxWeekday.SelectedIndexChanged += new EventHandler(cboBoxWeekday_SelectedIndexChanged);

                        dateTimePickerAutoDownload.ValueChanged -= new EventHandler(dateTimePickerAutoDownload_ValueChanged);
                        dateTimePickerAutoDownload.Value = dbAutoDownload.DownloadTime;
                        dateTimePickerAutoDownload.ValueChanged += new EventHandler(dateTimePickerAutoDownload_ValueChanged);
                    }
                    else if (dbAutoDownload.DownloadInterval == 1)
                    {
                        radioBtnDaily.CheckedChanged -= new EventHandler(radioBtnDaily_CheckedChanged);
                        radioBtnDaily.Checked = true;
                        radioBtnDaily.CheckedChanged += new EventHandler(radioBtnDaily_CheckedChanged);

                        dateTimePicker1.ValueChanged -= new EventHandler(dateTimePicker1_ValueChanged);
                        dateTimePicker1.Value = dbAutoDownload.DownloadTime;
                        dateTimePicker1.ValueChanged += new EventHandler(dateTimePicker1_ValueChanged);
                        // Daily entries restore the time and the per-day flags. SetDailyCheckBoxes
                        // reads the entry's weekday properties, not the Daily bitmask that Save
                        // writes.
                        SetDailyCheckBoxes(dbAutoDownload);
                    }
                    else if (dbAutoDownload.DownloadInterval == 2)
                    {
                        radioButtonHourly.CheckedChanged -= new EventHandler(radioButtonHourly_CheckedChanged);
                        radioButtonHourly.Checked = true;
                        radioButtonHourly.CheckedChanged += new EventHandler(radioButtonHourly_CheckedChanged);
                        // Hourly entries restore only the hour flags. SetHourlyCheckBoxes reads
                        // the entry's per-hour properties, not the Hourly bitmask that Save
                        // writes.
                        SetHourlyCheckBoxes(dbAutoDownload);
                    }
                }
            }
            else
            {
                linkLblEmail.Enabled = false;
            }

			// Runs independently of the auto-download block, so the e-mail settings are filled
			// even when the e-mail link is disabled.
			LoadEmailSettings();
			
            // CheckEnableControls only switches controls on for the stored interval and never
            // switches anything off. Every other control keeps the Enabled state it already has.
            CheckEnableControls();
            RegisterCheckBoxChangedEvent();
        }

        /// <summary>
        /// Attaches the one shared handler to all 24 hour boxes and the 7 weekday boxes; that
        /// handler only enables Save. Load calls this once at its very end, after the stored
        /// schedule has been applied.
        /// </summary>
        private void RegisterCheckBoxChangedEvent()
        {
            checkBox00.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox01.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox02.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox03.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox04.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox05.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox06.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox07.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox08.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox09.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox10.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox11.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox12.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox13.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox14.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox15.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox16.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox17.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox18.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox19.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox20.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox21.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox22.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBox23.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBoxMonday.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBoxTuesday.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBoxWednesday.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBoxThursday.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBoxFriday.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBoxSaturday.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
            checkBoxSunday.CheckedChanged += new EventHandler(Checkbox_CheckedChanged);
        }

        /// <summary>
        /// Counterpart of RegisterCheckBoxChangedEvent for the same 31 boxes. Load calls it first
        /// so that the schedule can be restored without enabling Save.
        /// </summary>
        private void UnregisterCheckBoxChangedEvent()
        {
            checkBox00.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox01.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox02.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox03.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox04.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox05.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox06.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox07.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox08.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox09.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox10.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox11.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox12.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox13.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox14.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox15.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox16.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox17.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox18.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox19.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox20.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox21.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox22.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBox23.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBoxMonday.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBoxTuesday.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBoxWednesday.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBoxThursday.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBoxFriday.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBoxSaturday.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
            checkBoxSunday.CheckedChanged -= new EventHandler(Checkbox_CheckedChanged);
        }

         /// <summary>
         /// Shared by the 31 schedule boxes. Checks made by the select-all buttons and unchecks
         /// made by DisableHourlyCheckBoxes or the radio handlers also pass through it and enable
         /// Save.
         /// </summary>
         private void Checkbox_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
        /// <summary>
        /// Turning auto download on enables only the three interval radios, the password controls
        /// and the e-mail link. Each interval's detail controls wait until a radio handler enables
        /// them. Turning it off disables the radios, labels, all 31 schedule boxes, both time
        /// pickers, the weekday combo and the password controls, but leaves check states alone.
        /// Save discards them anyway by clearing AutoDownloadDetails.
        /// </summary>
        private void chkAutoDownload_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkAutoDownload.Checked == true)
            {
                radioBtnWeekly.Enabled = true;
                radioBtnDaily.Enabled = true;
                radioButtonHourly.Enabled = true;
                txtBoxPassword.Enabled = true;
                lblPassword.Enabled = true;
                linkLblEmail.Enabled = true;
            }
            else
            {
                radioBtnWeekly.Enabled = false;
                radioBtnDaily.Enabled = false;
                radioButtonHourly.Enabled = false;
                label1.Enabled = false;
                label2.Enabled = false;
                label3.Enabled = false;
                label4.Enabled = false;
                label5.Enabled = false;
                checkBox00.Enabled = false;
                checkBox01.Enabled = false;
                checkBox02.Enabled = false;
                checkBox03.Enabled = false;
                checkBox04.Enabled = false;
                checkBox05.Enabled = false;
                checkBox06.Enabled = false;
                checkBox07.Enabled = false;
                checkBox08.Enabled = false;
                checkBox09.Enabled = false;
                checkBox10.Enabled = false;
                checkBox11.Enabled = false;
                checkBox12.Enabled = false;
                checkBox13.Enabled = false;
                checkBox14.Enabled = false;
                checkBox15.Enabled = false;
                checkBox16.Enabled = false;
                checkBox17.Enabled = false;
                checkBox18.Enabled = false;
                checkBox19.Enabled = false;
                checkBox20.Enabled = false;
                checkBox21.Enabled = false;
                checkBox22.Enabled = false;
                checkBox23.Enabled = false;
                checkBoxMonday.Enabled = false;
                checkBoxTuesday.Enabled = false;
                checkBoxWednesday.Enabled = false;
                checkBoxThursday.Enabled = false;
                checkBoxFriday.Enabled = false;
                checkBoxSaturday.Enabled = false;
                checkBoxSunday.Enabled = false;
                dateTimePickerAutoDownload.Enabled = false;
                dateTimePicker1.Enabled = false;
                cboBoxWeekday.Enabled = false;
                lblPassword.Enabled = false;
                txtBoxPassword.Enabled = false;
                linkLblEmail.Enabled = false;
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Shows the auto-download page at the general page's position. Save and Cancel move to y =
        /// 450, lower than on the other two pages.
        /// </summary>
        private void linkLblAutoDownload_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            grpEmail.Visible = false;
            grpBoxGeneral.Visible = false;
            grpAutoDownload.Visible = true;
            grpAutoDownload.Location = grpBoxGeneral.Location;
            btnSave.Location = new Point(btnSave.Location.X, 450);
            btnCancel.Location = new Point(btnCancel.Location.X, 450); 
        }

        /// <summary>
        /// The general page keeps its own position, which the other two pages copy, so only the
        /// other pages are hidden. The buttons return to y = 320.
        /// </summary>
        private void linkLblGeneral_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            grpAutoDownload.Visible = false;
			grpEmail.Visible = false;
			grpBoxGeneral.Visible = true;
            btnSave.Location = new Point(btnSave.Location.X, 320);
            btnCancel.Location = new Point(btnCancel.Location.X, 320); 
        }

        /// <summary>
        /// Switches the yield comparison controls together with the yield box itself, so
        /// txtBoxYield is editable only while the comparison is on. Load enables the yield box only
        /// in its active-comparison branch.
        /// </summary>
        private void chkBoxYieldCompare_CheckedChanged(object sender, System.EventArgs e)
        {
            ResourceText.InitializeResources();

			linkLblIG.Enabled = chkBoxYieldCompare.Checked;
            lblMaxYieldDeviance.Enabled = chkBoxYieldCompare.Checked;
			cboBoxYieldDeviance.Enabled = chkBoxYieldCompare.Checked;
            lblPercent.Enabled = chkBoxYieldCompare.Checked;
			txtBoxYield.Enabled = chkBoxYieldCompare.Checked;
            txtBoxThreshold.Enabled = chkBoxYieldCompare.Checked;
            lblThreshold.Enabled = chkBoxYieldCompare.Checked;
            lblkwHKwp.Enabled = chkBoxYieldCompare.Checked;
            btnSave.Enabled = true;
        }

        private void txtBoxEnergyOffset_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsNumeric(e.KeyChar))
            {
                e.Handled = false;
            }
        }

        private void txtBoxCorrectionFactor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal(e.KeyChar))
            {
                e.Handled = false;
            }
        }

        private void txtBoxThreshold_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal(e.KeyChar))
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Opens the yield-compare dialog only when the system has at least one inverter. A null or
        /// failing InverterDevices collection ends the click without a message. On OK, the dialog's
        /// system replaces PvSystem and is committed at once in its own transaction, independent of
        /// the Save button, and a message box reports success or failure.
        /// </summary>
        private void linkLblIG_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (PvSystem.InverterDevices.Count == 0)
                {
                    MessageBox.Show(ResourceText.GetString("NoInverters"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
            

            frmYieldCompare frm = new frmYieldCompare();

            frm.PvSystem = PvSystem;
            frm.ActiveNecessary = true;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    PvSystem = frm.PvSystem;

                    NHibernateDaoFactory dao = new NHibernateDaoFactory();
                    NHibernateSessionManager.Instance.BeginTransaction();
                    dao.GetPVSystemDao().SaveOrUpdate(PvSystem);
                    dao.GetPVSystemDao().CommitChanges();
                    NHibernateSessionManager.Instance.CommitTransaction();
                    MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
               
            }
        }

        /// <summary>
        /// Discards unsaved edits by closing this form and opening a new instance for the same
        /// PvSystem inside frmMain. The new form's Load rereads the system from the database, so
        /// the controls show the stored values again. Close runs OnClosing, which nulls
        /// myInnstance, before the new instance is assigned.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();

            myInnstance = new frmSystemMonitoring();
            myInnstance.PvSystem = PvSystem;
            myInnstance.MdiParent = frmMain.myInstance;
            myInnstance.Show();
        }

        /// <summary>
        /// Save is disabled first. The four schedule checks then run in order, and the first
        /// failure shows its message and returns, leaving Save disabled until another edit
        /// re-enables it. Values go onto a fresh database copy, and each write commits its own
        /// transaction. An exception partway through therefore leaves earlier commits in place and
        /// only shows ChangesNotAssumed.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            btnSave.Enabled = false;
            if (!VerifyGeneralDownload())
            {
                MessageBox.Show(ResourceText.GetString("ChooseDownload"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!VerifyDailyAutoDownload())
            {
                MessageBox.Show(ResourceText.GetString("ChooseDays"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!VerifyHourlyAutoDownload())
            {
                MessageBox.Show(ResourceText.GetString("ChooseHours"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!VerifyWeeklyAutoDownload())
            {
                MessageBox.Show(ResourceText.GetString("ChooseWeekday"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                NHibernateDaoFactory dao = new NHibernateDaoFactory();
                // tempPvSystem, not PvSystem, is the object committed below and handed to frmMain.
                DBPVSystem tempPvSystem = dao.GetPVSystemDao().GetById(PvSystem.ID, false);

                // Parsed with the captured culture format and rounded to two decimals, so 0.456
                // becomes 0.46. Empty or non-numeric text throws and lands in the outer catch.
                tempPvSystem.YieldFactor = Convert.ToDouble(txtBoxYield.Text, ni);
                tempPvSystem.YieldFactor = Math.Round(tempPvSystem.YieldFactor, 2);
                tempPvSystem.Currency = (DBCurrency)cboCurrency.SelectedItem;
                // SelectedItem is null when the user typed a code that matches no list entry. A
                // new currency with that code and the name Default is then saved in its own
                // transaction first, so the system can reference it.
                if (tempPvSystem.Currency == null)
                {
                    DBCurrency tmpCurrency = new DBCurrency();
                    tmpCurrency.Code = cboCurrency.Text;
                    tmpCurrency.Name = "Default";
                    NHibernateSessionManager.Instance.BeginTransaction();
                    dao.GetCurrencyDao().Save(tmpCurrency);
                    dao.GetPVSystemDao().CommitChanges();
                    NHibernateSessionManager.Instance.CommitTransaction();
                    tempPvSystem.Currency = tmpCurrency;
                }

                // Parsed and rounded to four decimals, so 1.23456 becomes 1.2346. Its Leave
                // handler keeps the value in the range above 0 up to 2.
                tempPvSystem.Multiplicator = Convert.ToDouble(txtBoxCorrectionFactor.Text, ni);
                tempPvSystem.Multiplicator = Math.Round(tempPvSystem.Multiplicator, 4);

                // Threshold and deviance are written only while the comparison is on; otherwise
                // the stored values stay. A threshold that fails to parse is stored as 0, and
                // combo index 9 is stored as 10.
                tempPvSystem.IsYieldServiceActive = chkBoxYieldCompare.Checked;
                if (tempPvSystem.IsYieldServiceActive == true)
                {
					try
					{
                        tempPvSystem.ThresHold = Convert.ToDouble(txtBoxThreshold.Text, ni);
					}
					catch (Exception)
					{
						tempPvSystem.ThresHold = 0;
					}
                    tempPvSystem.YieldDeviance = cboBoxYieldDeviance.SelectedIndex + 1;
                    
                }
                
                tempPvSystem.AutoDownload = chkAutoDownload.Checked;
                // An empty password box keeps the stored master password instead of clearing it.
                if (!txtBoxPassword.Text.Equals(""))
                {
                    tempPvSystem.Masterpassword = txtBoxPassword.Text;
                }

                // Index 1 means the typed offset is in the larger unit: 5 is stored as 5000, while
                // index 0 stores 5 unchanged. Convert.ToInt32 reads the text as a whole number, so
                // a decimal part makes it throw and the outer catch reports ChangesNotAssumed.
                int offset;
                if (cboBoxEnergyOffset.SelectedIndex == 1)
                {
                    offset = Convert.ToInt32(txtBoxEnergyOffset.Text) * thousand;
                }
                else
                {
                    offset = Convert.ToInt32(txtBoxEnergyOffset.Text);
                }
                
                tempPvSystem.Offset = offset;

                tempPvSystem.IsServiceMailActive = chkServiceMail.Checked;

                // The selected EnergyReport's val, Day, Week or Month, is stored. Unchecking the
                // option stores null, which LoadEmailSettings reads back as off.
                if (chkEnergyReport.Checked)
                {
                    EnergyReport selectedEnergyReport = (EnergyReport)cboEnergyReport.SelectedItem;
                    tempPvSystem.EnergyReportStatus = selectedEnergyReport.val;
                }
                else
                {
                    tempPvSystem.EnergyReportStatus = null;
                }
                // Recipients are rebuilt on the form's PvSystem collection. The collection is
                // cleared, then each non-empty, trimmed part becomes a DBServiceMails linked to
                // the system and is saved in its own transaction. For "name1; name2;" the split
                // gives name1, " name2" and an empty last part, so two mails named name1 and name2
                // are saved.
                if (String.IsNullOrEmpty(txtBoxRecipient.Text))
                {
                    if (PvSystem.ServiceMails != null)
                    {
                        PvSystem.ServiceMails.Clear();
                    }
                }
                else
                {
                    PvSystem.ServiceMails.Clear();
                    String[] recipients = txtBoxRecipient.Text.Split(';');
                    foreach (string recipient in recipients)
                    {
                        if (!String.IsNullOrEmpty(recipient))
                        {
                            DBServiceMails serviceMail = new DBServiceMails();
                            string name = recipient.Trim();
                            serviceMail.Name = name;

                            serviceMail.PVSystem = PvSystem;
                            PvSystem.ServiceMails.Add(serviceMail);

                            NHibernateSessionManager.Instance.BeginTransaction();
                            dao.GetServiceMailsDao().SaveOrUpdate(serviceMail);
                            dao.GetServiceMailsDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();
                        }
                    }
                }

                // When Solarweb is off, a fixed default address is written to the form's PvSystem.
                // When it is on, a non-empty box replaces the address and an empty box leaves it
                // unchanged.
                tempPvSystem.IsSolarwebActive = chkSolarweb.Checked;
                if (!tempPvSystem.IsSolarwebActive)
                {
                    PvSystem.SolarwebAddress = "upload@portal.example";
                }
                else if (!String.IsNullOrEmpty(txtBoxSolarweb.Text))
                {
                    PvSystem.SolarwebAddress = txtBoxSolarweb.Text;
                }

                // With auto download off, every stored schedule entry is removed. With it on, the
                // first entry is reused or a new linked entry is added.
                if (!tempPvSystem.AutoDownload)
                {
                    tempPvSystem.AutoDownloadDetails.Clear();
                }
                else
                {
                    DBAutoDownload abd;
                    // Indexing an empty list throws, and the catch then creates the entry, links
                    // it to the system and adds it to the list.
                    try
                    {
                        abd = (DBAutoDownload)tempPvSystem.AutoDownloadDetails[0];
                    }
                    catch (Exception)
                    {
                        abd = new DBAutoDownload();
                        abd.PVSystem = PvSystem;
                        tempPvSystem.AutoDownloadDetails.Add(abd);
                    }  

                    // The interval codes match Load. 0 stores the weekday index and the weekly
                    // picker's time, 1 stores the daily time and the weekday bitmask, and 2 stores
                    // the hour bitmask.
                    if (radioBtnWeekly.Checked)
                    {
                        abd.DownloadInterval = 0;
                        abd.Weekly = cboBoxWeekday.SelectedIndex;
                        abd.DownloadTime = dateTimePickerAutoDownload.Value;
                    }
                    else if(radioBtnDaily.Checked)
                    {
                        abd.DownloadInterval = 1;
                        abd.DownloadTime = dateTimePicker1.Value;
                        abd.Daily = ComputeDailyDownloads(); 
                    }
                    else if(radioButtonHourly.Checked)
                    {
                        abd.DownloadInterval = 2;
                        abd.DownloadTime = dateTimePicker1.Value;
                        abd.Hourly = ComputeHourlyDownloads(); 
                    }

                    NHibernateDaoFactory tmpDao = new NHibernateDaoFactory();
                    NHibernateSessionManager.Instance.BeginTransaction();
                    // A separate DAO factory saves the schedule entry. It is committed before the
                    // system itself.
                    tmpDao.GetAutoDownloadDao().SaveOrUpdate(abd);
                    tmpDao.GetAutoDownloadDao().CommitChanges();
                    NHibernateSessionManager.Instance.CommitTransaction();
                }

                NHibernateSessionManager.Instance.BeginTransaction();
                // Final commit of the system copy with all the values copied above.
                dao.GetPVSystemDao().SaveOrUpdate(tempPvSystem);
                dao.GetPVSystemDao().CommitChanges();
                NHibernateSessionManager.Instance.CommitTransaction();

                // The main form receives the committed object both through ModifyDBPVSystem and as
                // its current PvSystem.
                frmMain.myInstance.ModifyDBPVSystem(tempPvSystem); 

                frmMain.myInstance.PvSystem = tempPvSystem;

                MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// With auto download on, one of the three interval radios must be checked. With it off,
        /// nothing is required here.
        /// </summary>
        private bool VerifyGeneralDownload()
        {
            if (chkAutoDownload.Checked)
            {
                if (!radioBtnDaily.Checked && !radioButtonHourly.Checked && !radioBtnWeekly.Checked)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        
        /// <summary>
        /// Applies only to the daily interval. At least one weekday must be checked; otherwise
        /// ComputeDailyDownloads would return 0.
        /// </summary>
        private bool VerifyDailyAutoDownload()
        {
            if (!radioBtnDaily.Checked)
            {
                return true;
            }
            if (checkBoxMonday.Checked || checkBoxTuesday.Checked || checkBoxWednesday.Checked
                || checkBoxThursday.Checked || checkBoxFriday.Checked || checkBoxSaturday.Checked
                || checkBoxSunday.Checked)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Hourly counterpart: at least one of the 24 hour boxes must be checked, so
        /// ComputeHourlyDownloads returns a non-zero mask.
        /// </summary>
        private bool VerifyHourlyAutoDownload()
        {
            if (!radioButtonHourly.Checked)
            {
                return true;
            }
            if (checkBox00.Checked || checkBox01.Checked || checkBox02.Checked || checkBox03.Checked
                || checkBox04.Checked || checkBox05.Checked || checkBox06.Checked || checkBox07.Checked
                || checkBox08.Checked || checkBox09.Checked || checkBox10.Checked || checkBox11.Checked
                || checkBox12.Checked || checkBox13.Checked || checkBox14.Checked || checkBox15.Checked
                || checkBox16.Checked || checkBox17.Checked || checkBox18.Checked || checkBox19.Checked
                || checkBox20.Checked || checkBox21.Checked || checkBox22.Checked || checkBox23.Checked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Weekly needs a selected weekday. Load preselects index 0 and the combo is a drop-down
        /// list, so the user cannot clear the selection.
        /// </summary>
        private bool VerifyWeeklyAutoDownload()
        {
            if (!radioBtnWeekly.Checked) 
            {
                return true;
            }
            if (cboBoxWeekday.SelectedIndex != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Packs the 24 hour boxes into a bitmask with bit n for box n. Hours 0, 8 and 17 give 1 +
        /// 256 + 131072 = 131329. All 24 give 16777215, which is 2^24 − 1 and well within Int32.
        /// </summary>
        private int ComputeHourlyDownloads()
        {
            int hourly = 0;
            if (checkBox00.Checked)
            {
                hourly += 1;
            }
            if (checkBox01.Checked)
            {
                hourly += 2;
            }
            if (checkBox02.Checked)
            {
                hourly += 4;
            }
            if (checkBox03.Checked)
            {
                hourly += 8;
            }
            if (checkBox04.Checked)
            {
                hourly += 16;
            }
            if (checkBox05.Checked)
            {
                hourly += 32;
            }
            if (checkBox06.Checked)
            {
                hourly += 64;
            }
            if (checkBox07.Checked)
            {
                hourly += 128;
            }
            if (checkBox08.Checked)
            {
                hourly += 256;
            }
            if (checkBox09.Checked)
            {
                hourly += 512;
            }
            if (checkBox10.Checked)
            {
                hourly += 1024;
            }
            if (checkBox11.Checked)
            {
                hourly += 2048;
            }
            if (checkBox12.Checked)
            {
                hourly += 4096;
            }
            if (checkBox13.Checked)
            {
                hourly += 8192;
            }
            if (checkBox14.Checked)
            {
                hourly += 16384;
            }
            if (checkBox15.Checked)
            {
                hourly += 32768;
            }
            if (checkBox16.Checked)
            {
                hourly += 65536;
            }
            if (checkBox17.Checked)
            {
                hourly += 131072;
            }
            if (checkBox18.Checked)
            {
                hourly += 262144;
            }
            if (checkBox19.Checked)
            {
                hourly += 524288;
            }
            if (checkBox20.Checked)
            {
                hourly += 1048576;
            }
            if (checkBox21.Checked)
            {
                hourly += 2097152;
            }
            if (checkBox22.Checked)
            {
                hourly += 4194304;
            }
            if (checkBox23.Checked)
            {
                hourly += 8388608;
            }
            return hourly;
        }

        /// <summary>
        /// Packs the weekdays into a bitmask from Monday in bit 0 to Sunday in bit 6. Monday and
        /// Friday give 1 + 16 = 17, and all seven give 127.
        /// </summary>
        private int ComputeDailyDownloads()
        {
            int daily = 0;
            if (checkBoxMonday.Checked)
            {
                daily += 1;
            }
            if (checkBoxTuesday.Checked)
            {
                daily += 2;
            }
            if (checkBoxWednesday.Checked)
            {
                daily += 4;
            }
            if (checkBoxThursday.Checked)
            {
                daily += 8;
            }
            if (checkBoxFriday.Checked)
            {
                daily += 16;
            }
            if (checkBoxSaturday.Checked)
            {
                daily += 32;
            }
            if (checkBoxSunday.Checked)
            {
                daily += 64;
            }
            return daily;
        }

        /// <summary>
        /// Writes the chosen deviance straight into the form's PvSystem as index + 1, so index 4
        /// stores 5. Save reads the combo again for the copy it commits.
        /// </summary>
        private void cboBoxYieldDeviance_SelectedIndexChanged(object sender, EventArgs e)
        {
            PvSystem.YieldDeviance = cboBoxYieldDeviance.SelectedIndex + 1;
            btnSave.Enabled = true;
        }
        
        /// <summary>
        /// Mirrors the threshold into the form's PvSystem on each text change. Text that does not
        /// parse under the captured culture stores 0.30 and does not enable Save, while Save parses
        /// the box itself and uses 0 in that case.
        /// </summary>
        private void txtBoxThreshold_TextChanged(object sender, EventArgs e)
        {
            try
            {
                PvSystem.ThresHold = Convert.ToDouble(txtBoxThreshold.Text, ni);
                btnSave.Enabled = true;
                
            }
            catch
            {
                PvSystem.ThresHold = 0.30;
            }
        }

        /// <summary>
        /// Converts the shown offset when the unit changes, so the stored amount stays the same.
        /// Switching to index 0 multiplies by 1000, turning 5 into 5000; switching to index 1
        /// divides, turning 5000 into 5. The value is rounded to a whole number first. Nothing is
        /// converted for zero or negative text, with no selection, or when the index equals
        /// oldSelectedIndex.
        /// </summary>
        private void cboBoxEnergyOffset_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Convert.ToDouble(txtBoxEnergyOffset.Text, ni) > 0 && cboBoxEnergyOffset.SelectedIndex != -1 && oldSelectedIndex != cboBoxEnergyOffset.SelectedIndex)
            {
                double _value = Double.Parse(txtBoxEnergyOffset.Text, Thread.CurrentThread.CurrentCulture.NumberFormat);
                _value = Math.Round(_value, 0);

                if (cboBoxEnergyOffset.SelectedIndex == 0)
                {
                    _value = _value * 1000;
                }
                else
                {
                    _value = _value / 1000;
                } 
                // Writing Text raises txtBoxEnergyOffset_TextChanged, which applies the cap for
                // the newly selected unit.
                txtBoxEnergyOffset.Text = _value.ToString();
            }
            

            // Recorded even when nothing was converted, so reselecting the same unit later does
            // not convert a second time.
            oldSelectedIndex = cboBoxEnergyOffset.SelectedIndex;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Caps the offset as it is typed: 10,000,000 in the index 0 unit and 10,000 in the index 1
        /// unit, which Save turns into 10,000,000. Text that is not a whole number, including an
        /// empty box, becomes 0. Replacing Text raises this handler once more, and the new value
        /// then passes.
        /// </summary>
        private void txtBoxEnergyOffset_TextChanged(object sender, EventArgs e)
        {
            if (cboBoxEnergyOffset.SelectedIndex == 0)
            {
                try
                {
                    if (Convert.ToInt32(txtBoxEnergyOffset.Text) > 10000000)
                    {
                        txtBoxEnergyOffset.Text = 10000000.ToString();
                    }
                }
                catch (Exception)
                {
                    txtBoxEnergyOffset.Text = "0";
                }
            }
            else
            {
                try
                {
                    if (Convert.ToInt32(txtBoxEnergyOffset.Text, ni) > 10000)
                    {
                        txtBoxEnergyOffset.Text = 10000.ToString();
                    }
                }
                catch (Exception)
                {
                    txtBoxEnergyOffset.Text = "0";
                }
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Enables the interval radios, plus the detail controls of whichever interval is checked.
        /// Nothing is disabled here, so with auto download off every control keeps its current
        /// state.
        /// </summary>
        private void CheckEnableControls()
        {
            if (chkAutoDownload.Checked == true)
            {
                radioBtnWeekly.Enabled = true;
                radioBtnDaily.Enabled = true;
                radioButtonHourly.Enabled = true;
                if (radioBtnWeekly.Checked)
                {
                    cboBoxWeekday.Enabled = true;
                    dateTimePickerAutoDownload.Enabled = true;
                    label1.Enabled = true;
                    label2.Enabled = true;
                    label3.Enabled = true;
                }
                if (radioBtnDaily.Checked)
                {
                    btnDaily.Enabled = true;
                    checkBoxMonday.Enabled = true;
                    checkBoxTuesday.Enabled = true;
                    checkBoxWednesday.Enabled = true;
                    checkBoxThursday.Enabled = true;
                    checkBoxFriday.Enabled = true;
                    checkBoxSaturday.Enabled = true;
                    checkBoxSunday.Enabled = true;
                    dateTimePicker1.Enabled = true;
                    label4.Enabled = true;
                    label5.Enabled = true;
                }
                if (radioButtonHourly.Checked)
                {
                    EnableHourlyCheckBoxes();
                }
            }
        }

        /// <summary>
        /// The three interval radios sit in different group boxes, and WinForms makes radio buttons
        /// mutually exclusive only within one container. Each radio handler therefore unchecks the
        /// other two itself, with their handlers detached so only this one runs. The daily or
        /// hourly controls are disabled and their boxes unchecked here, which discards that
        /// selection when switching to weekly.
        /// </summary>
        private void radioBtnWeekly_CheckedChanged(object sender, EventArgs e)
        {
            if (radioBtnWeekly.Checked)
            {
                if (radioBtnDaily.Checked)
                {
                    radioBtnDaily.CheckedChanged -= new System.EventHandler(radioBtnDaily_CheckedChanged);
                    radioBtnDaily.Checked = false;
                    radioBtnDaily.CheckedChanged += new System.EventHandler(radioBtnDaily_CheckedChanged);
                    checkBoxMonday.Enabled = false;
                    checkBoxMonday.Checked = false;
                    checkBoxTuesday.Enabled = false;
                    checkBoxTuesday.Checked = false;
                    checkBoxWednesday.Enabled = false;
                    checkBoxWednesday.Checked = false;
                    checkBoxThursday.Enabled = false;
                    checkBoxThursday.Checked = false;
                    checkBoxFriday.Enabled = false;
                    checkBoxFriday.Checked = false;
                    checkBoxSaturday.Enabled = false;
                    checkBoxSaturday.Checked = false;
                    checkBoxSunday.Enabled = false;
                    checkBoxSunday.Checked = false;
                    label4.Enabled = false;
                    label5.Enabled = false;
                    dateTimePicker1.Enabled = false;
                    btnDaily.Enabled = false;
                }
                if (radioButtonHourly.Checked)
                {
                    radioButtonHourly.CheckedChanged -= new System.EventHandler(radioButtonHourly_CheckedChanged);
                    radioButtonHourly.Checked = false;
                    radioButtonHourly.CheckedChanged += new System.EventHandler(radioButtonHourly_CheckedChanged);
                    DisableHourlyCheckBoxes();
                }
                cboBoxWeekday.Enabled = true;
                label1.Enabled = true;
                label2.Enabled = true;
                label3.Enabled = true;
                dateTimePickerAutoDownload.Enabled = true;
            }
            btnSave.Enabled = true;
        }
        
        /// <summary>
        /// Daily counterpart of radioBtnWeekly_CheckedChanged. It clears the weekly and hourly
        /// selections and enables the weekday boxes, the select-all button and the daily time
        /// picker. The weekly weekday and time are only disabled, not reset.
        /// </summary>
        private void radioBtnDaily_CheckedChanged(object sender, EventArgs e)
        {
            if (radioBtnDaily.Checked)
            {
                if (radioBtnWeekly.Checked)
                {
                    radioBtnWeekly.CheckedChanged -= new System.EventHandler(radioBtnWeekly_CheckedChanged);
                    radioBtnWeekly.Checked = false;
                    radioBtnWeekly.CheckedChanged += new System.EventHandler(radioBtnWeekly_CheckedChanged);
                    cboBoxWeekday.Enabled = false;
                    label1.Enabled = false;
                    label2.Enabled = false;
                    label3.Enabled = false;
                    dateTimePickerAutoDownload.Enabled = false;
                }
                if (radioButtonHourly.Checked)
                {
                    radioButtonHourly.CheckedChanged -= new System.EventHandler(radioButtonHourly_CheckedChanged);
                    radioButtonHourly.Checked = false;
                    radioButtonHourly.CheckedChanged += new System.EventHandler(radioButtonHourly_CheckedChanged);
                    DisableHourlyCheckBoxes();
                }
                checkBoxMonday.Enabled = true;
                checkBoxTuesday.Enabled = true;
                checkBoxWednesday.Enabled = true;
                checkBoxThursday.Enabled = true;
                checkBoxFriday.Enabled = true;
                checkBoxSaturday.Enabled = true;
                checkBoxSunday.Enabled = true;
                label4.Enabled = true;
                label5.Enabled = true;
                dateTimePicker1.Enabled = true;
                btnDaily.Enabled = true;
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Disables the 24 hour boxes and the select-all button, then unchecks all of them, so a
        /// later switch back to hourly starts with no hours. Once the boxes are registered, each
        /// uncheck raises Checkbox_CheckedChanged.
        /// </summary>
        private void DisableHourlyCheckBoxes()
        {
            checkBox00.Enabled = false;
            checkBox01.Enabled = false;
            checkBox02.Enabled = false;
            checkBox03.Enabled = false;
            checkBox04.Enabled = false;
            checkBox05.Enabled = false;
            checkBox06.Enabled = false;
            checkBox07.Enabled = false;
            checkBox08.Enabled = false;
            checkBox09.Enabled = false;
            checkBox10.Enabled = false;
            checkBox11.Enabled = false;
            checkBox12.Enabled = false;
            checkBox13.Enabled = false;
            checkBox14.Enabled = false;
            checkBox15.Enabled = false;
            checkBox16.Enabled = false;
            checkBox17.Enabled = false;
            checkBox18.Enabled = false;
            checkBox19.Enabled = false;
            checkBox20.Enabled = false;
            checkBox21.Enabled = false;
            checkBox22.Enabled = false;
            checkBox23.Enabled = false;
            btnHourly.Enabled = false;

            checkBox00.Checked = false;
            checkBox01.Checked = false;
            checkBox02.Checked = false;
            checkBox03.Checked = false;
            checkBox04.Checked = false;
            checkBox05.Checked = false;
            checkBox06.Checked = false;
            checkBox07.Checked = false;
            checkBox08.Checked = false;
            checkBox09.Checked = false;
            checkBox10.Checked = false;
            checkBox11.Checked = false;
            checkBox12.Checked = false;
            checkBox13.Checked = false;
            checkBox14.Checked = false;
            checkBox15.Checked = false;
            checkBox16.Checked = false;
            checkBox17.Checked = false;
            checkBox18.Checked = false;
            checkBox19.Checked = false;
            checkBox20.Checked = false;
            checkBox21.Checked = false;
            checkBox22.Checked = false;
            checkBox23.Checked = false;
        }

        /// <summary>
        /// Enables the hour boxes and the select-all button without touching their check state.
        /// </summary>
        private void EnableHourlyCheckBoxes()
        {
            checkBox00.Enabled = true;
            checkBox01.Enabled = true;
            checkBox02.Enabled = true;
            checkBox03.Enabled = true;
            checkBox04.Enabled = true;
            checkBox05.Enabled = true;
            checkBox06.Enabled = true;
            checkBox07.Enabled = true;
            checkBox08.Enabled = true;
            checkBox09.Enabled = true;
            checkBox10.Enabled = true;
            checkBox11.Enabled = true;
            checkBox12.Enabled = true;
            checkBox13.Enabled = true;
            checkBox14.Enabled = true;
            checkBox15.Enabled = true;
            checkBox16.Enabled = true;
            checkBox17.Enabled = true;
            checkBox18.Enabled = true;
            checkBox19.Enabled = true;
            checkBox20.Enabled = true;
            checkBox21.Enabled = true;
            checkBox22.Enabled = true;
            checkBox23.Enabled = true;
            btnHourly.Enabled = true;
        }

        /// <summary>
        /// Hourly counterpart of the other two radio handlers. It clears weekly and daily, unchecks
        /// and disables the weekdays, then enables the hour boxes.
        /// </summary>
        private void radioButtonHourly_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonHourly.Checked)
            {
                if (radioBtnWeekly.Checked)
                {
                    radioBtnWeekly.CheckedChanged -= new System.EventHandler(radioBtnWeekly_CheckedChanged);
                    radioBtnWeekly.Checked = false;
                    radioBtnWeekly.CheckedChanged += new System.EventHandler(radioBtnWeekly_CheckedChanged);
                    cboBoxWeekday.Enabled = false;
                    label1.Enabled = false;
                    label2.Enabled = false;
                    label3.Enabled = false;
                    dateTimePickerAutoDownload.Enabled = false;
                }
                if (radioBtnDaily.Checked)
                {
                    radioBtnDaily.CheckedChanged -= new System.EventHandler(radioBtnDaily_CheckedChanged);
                    radioBtnDaily.Checked = false;
                    radioBtnDaily.CheckedChanged += new System.EventHandler(radioBtnDaily_CheckedChanged);
                    checkBoxMonday.Enabled = false;
                    checkBoxMonday.Checked = false;
                    checkBoxTuesday.Enabled = false;
                    checkBoxTuesday.Checked = false;
                    checkBoxWednesday.Enabled = false;
                    checkBoxWednesday.Checked = false;
                    checkBoxThursday.Enabled = false;
                    checkBoxThursday.Checked = false;
                    checkBoxFriday.Enabled = false;
                    checkBoxFriday.Checked = false;
                    checkBoxSaturday.Enabled = false;
                    checkBoxSaturday.Checked = false;
                    checkBoxSunday.Enabled = false;
                    checkBoxSunday.Checked = false;
                    label4.Enabled = false;
                    label5.Enabled = false;
                    dateTimePicker1.Enabled = false;
                    btnDaily.Enabled = false;
                }
                EnableHourlyCheckBoxes();
            }
            btnSave.Enabled = true;
        }


		/// <summary>
		/// When focus leaves a non-empty Solarweb box, the text must match
		/// GeneralMethod.ValidateEmailAddress. Otherwise the box is cleared, focus returns to it
		/// and a message is shown. An empty box passes here, and Save then keeps the previous
		/// address.
		/// </summary>
		private void txtBoxSolarweb_Leave(object sender, EventArgs e)
		{
			if (!String.IsNullOrEmpty(txtBoxSolarweb.Text))
            {
                Match match = GeneralMethod.ValidateEmailAddress(txtBoxSolarweb.Text);
                if (!match.Success)
                {
                    txtBoxSolarweb.Text = "";
                    txtBoxSolarweb.Focus();
                    MessageBox.Show(ResourceText.GetString("MailAdressInvalid"), ResourceText.GetString("Torvavel.SolarAccess"));
                }
               
            }
		}

		private void txtBoxYield_TextChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		/// <summary>
		/// Setting Handled discards each character that GeneralMethod.IsDecimal rejects, so only
		/// accepted characters reach the yield box.
		/// </summary>
		private void txtBoxYield_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!GeneralMethod.IsDecimal(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void txtBoxCorrectionFactor_TextChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void txtBoxPassword_TextChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void cboBoxWeekday_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void dateTimePickerAutoDownload_ValueChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        /// <summary>
        /// The recipient box serves both service mails and the energy report, so it stays enabled
        /// while either option is on. With both off, it is disabled and emptied with its handler
        /// detached, and the test-mail button is disabled; if Solarweb is off too, its controls are
        /// disabled as well. The report interval combo follows only the energy report option.
        /// </summary>
        private void EnableServiceMailControls()
        {
            if (!chkServiceMail.Checked && !chkEnergyReport.Checked)
            {
                lblRecipient.Enabled = chkServiceMail.Checked;
                txtBoxRecipient.Enabled = chkServiceMail.Checked;
                if (!chkServiceMail.Checked)
                {
                    txtBoxRecipient.TextChanged -= new EventHandler(txtBoxRecipient_TextChanged);
                    txtBoxRecipient.Text = "";
                    txtBoxRecipient.TextChanged += new EventHandler(txtBoxRecipient_TextChanged);
                }
                btnTestMail.Enabled = chkEnergyReport.Checked;
                if (!chkSolarweb.Checked && !chkEnergyReport.Checked && !chkServiceMail.Checked)
                {
                    txtBoxRecipient.Enabled = false;
                    lblRecipient.Enabled = false;
                    btnTestMail.Enabled = false;
                    lblSolarweb.Enabled = false;
                    txtBoxSolarweb.Enabled = false;
                    btnTestSolarweb.Enabled = false;
                }
            }
            else
            {
                lblRecipient.Enabled = true;
                txtBoxRecipient.Enabled = true;
                btnTestMail.Enabled = true;
            }
            if (!chkEnergyReport.Checked)
            {
                cboEnergyReport.Enabled = false;
            }
            else
            {
                cboEnergyReport.Enabled = true;
            }
        }

        private void chkServiceMail_CheckedChanged(object sender, EventArgs e)
        {
            EnableServiceMailControls();
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Solarweb's label, box and test button follow its checkbox. When all three options are
        /// off, the recipient controls are disabled too, but their text is kept.
        /// </summary>
        private void EnableSolarwebControls()
        {
            lblSolarweb.Enabled = chkSolarweb.Checked;
            txtBoxSolarweb.Enabled = chkSolarweb.Checked;
            btnTestSolarweb.Enabled = chkSolarweb.Checked;

            if (!chkSolarweb.Checked && !chkEnergyReport.Checked && !chkServiceMail.Checked)
            {
                txtBoxRecipient.Enabled = false;
                lblRecipient.Enabled = false;
                btnTestMail.Enabled = false;
                lblSolarweb.Enabled = false;
                txtBoxSolarweb.Enabled = false;
                btnTestSolarweb.Enabled = false;
            }
        }


        private void chkSolarweb_CheckedChanged(object sender, EventArgs e)
        {
            EnableSolarwebControls();
            btnSave.Enabled = true;
		}

        /// <summary>
        /// Called only from LoadEmailSettings, where EnableServiceMailControls runs right
        /// afterwards and settles the recipient controls for both options. When the report is off,
        /// it empties the recipient box with its handler detached.
        /// </summary>
        private void EnableEnergyReportControls()
        {
            lblRecipient.Enabled = chkEnergyReport.Checked;
            txtBoxRecipient.Enabled = chkEnergyReport.Checked;
            cboEnergyReport.Enabled = chkEnergyReport.Checked;
            if (!chkEnergyReport.Checked)
            {
                txtBoxRecipient.TextChanged -= new EventHandler(txtBoxRecipient_TextChanged);
                txtBoxRecipient.Text = "";
                txtBoxRecipient.TextChanged += new EventHandler(txtBoxRecipient_TextChanged);
            }
            btnTestMail.Enabled = chkEnergyReport.Checked;

            if (!chkSolarweb.Checked && !chkEnergyReport.Checked && !chkServiceMail.Checked)
            {
                txtBoxRecipient.Enabled = false;
                lblRecipient.Enabled = false;
                btnTestMail.Enabled = false;
                lblSolarweb.Enabled = false;
                txtBoxSolarweb.Enabled = false;
                btnTestSolarweb.Enabled = false;
            }
        }
		
		/// <summary>
		/// Runs EnableServiceMailControls rather than EnableEnergyReportControls, so the recipient
		/// box stays enabled and filled while service mails remain on.
		/// </summary>
		private void chkEnergyReport_CheckedChanged(object sender, EventArgs e)
        {
            EnableServiceMailControls();
            btnSave.Enabled = true;
        }
		
		private void cboEnergyReport_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
		
		private void txtBoxRecipient_TextChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void txtBoxSolarweb_TextChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

        private void cboCurrency_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

        /// <summary>
        /// Checks all seven weekdays. Each check raises Checkbox_CheckedChanged, which enables
        /// Save.
        /// </summary>
        private void btnDaily_Click(object sender, EventArgs e)
        {
            checkBoxMonday.Checked = true;
            checkBoxTuesday.Checked = true;
            checkBoxWednesday.Checked = true;
            checkBoxThursday.Checked = true;
            checkBoxFriday.Checked = true;
            checkBoxSaturday.Checked = true;
            checkBoxSunday.Checked = true;
        }

        /// <summary>
        /// Checks all 24 hour boxes; ComputeHourlyDownloads turns that selection into 16777215.
        /// </summary>
        private void btnHourly_Click(object sender, EventArgs e)
        {
            checkBox00.Checked = true; 
            checkBox01.Checked = true;
            checkBox02.Checked = true;
            checkBox03.Checked = true;
            checkBox04.Checked = true;
            checkBox05.Checked = true;
            checkBox06.Checked = true;
            checkBox07.Checked = true;
            checkBox08.Checked = true;
            checkBox09.Checked = true;
            checkBox10.Checked = true;
            checkBox11.Checked = true;
            checkBox12.Checked = true;
            checkBox13.Checked = true;
            checkBox14.Checked = true;
            checkBox15.Checked = true;
            checkBox16.Checked = true;
            checkBox17.Checked = true;
            checkBox18.Checked = true;
            checkBox19.Checked = true;
            checkBox20.Checked = true;
            checkBox21.Checked = true;
            checkBox22.Checked = true;
            checkBox23.Checked = true;
        }

        /// <summary>
        /// When focus leaves, empty or non-decimal threshold text becomes 0, with the check made
        /// under the captured culture.
        /// </summary>
        private void txtBoxThreshold_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtBoxThreshold.Text))
            {
                txtBoxThreshold.Text = "0";
                return;
            }
            if (!GeneralMethod.IsStringDecimal(txtBoxThreshold.Text, ni))
            {
                txtBoxThreshold.Text = "0";
            }
        }

        /// <summary>
        /// Keeps the correction factor above 0 and at most 2. Values such as 0, a negative number
        /// or 2.5 show a message, reset to 1 and take focus back. Text that does not parse and an
        /// empty box also become 1, but without a message.
        /// </summary>
        private void txtBoxCorrectionFactor_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBoxCorrectionFactor.Text))
            {
                try
                {
                    if (Convert.ToDouble(txtBoxCorrectionFactor.Text, ni) > 2 || Convert.ToDouble(txtBoxCorrectionFactor.Text, ni) <= 0)
                    {
                        MessageBox.Show(ResourceText.GetString("MultiplicatorOutOfRange"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        txtBoxCorrectionFactor.Text = "1";
                        txtBoxCorrectionFactor.Focus();
                    }
                }
                catch (Exception)
                {
                    txtBoxCorrectionFactor.Text = "1";
                }
                
            }
            else
            {
                txtBoxCorrectionFactor.Text = "1";
            }
        }

        /// <summary>
        /// When focus leaves, the offset is capped at 10,000,000 whatever unit is selected. Text
        /// that is not a whole number and an empty box become 0.
        /// </summary>
        private void txtBoxEnergyOffset_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBoxEnergyOffset.Text))
            {
                try
                {
                    if (Convert.ToInt32(txtBoxEnergyOffset.Text, ni) > 10000000)
                    {
                        txtBoxEnergyOffset.Text = 10000000.ToString();
                    }
                }
                catch (Exception)
                {
                    txtBoxEnergyOffset.Text = "0";
                }
            }
            else
            {
                txtBoxEnergyOffset.Text = "0";
            }

        }

        /// <summary>
        /// Leaving the combo with text in it also enables Save, which covers a typed code that
        /// matches no list entry.
        /// </summary>
        private void cboCurrency_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cboCurrency.Text))
            {
                btnSave.Enabled = true;
            }
        }
		
		/// <summary>
		/// Static so it can read the static emailClient. It reports the test mail's success or
		/// failure and then detaches itself from that client.
		/// </summary>
		private static void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(ResourceText.GetString("EmailSentFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                MessageBox.Show(ResourceText.GetString("EmailSentSuccesfull"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            emailClient.SendCompleted -= new SendCompletedEventHandler(SendCompletedCallback);
        }
		
		/// <summary>
		/// Sends a test mail to the recipient box using the stored MailConfig. With DFUE off, it
		/// goes straight to the SMTP server. With DFUE on, it first calls Dialer.Connect with
		/// DFUEName, and only when SMTPLogin or POP3Login is set; with neither set, nothing is sent
		/// and no message appears. SendCompletedCallback reports the result later.
		/// </summary>
		private void btnTestMail_Click(object sender, EventArgs e)
        {
            // An empty recipient box stops the click before any configuration is read.
            if (string.IsNullOrEmpty(txtBoxRecipient.Text))
            {
                MessageBox.Show(ResourceText.GetString("NoRecipient"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
			MailAddress from;
            // Mail settings come from the application Settings. A missing Mail entry stops the
            // click with NoMailConfigIsDone.
            Torvavel.Solar.DatCom.SolarAccess.Properties.Settings settings = new Torvavel.Solar.DatCom.SolarAccess.Properties.Settings();
            MailConfig mailConfig = settings.Mail;
            
            if (mailConfig == null)
            {
                MessageBox.Show(ResourceText.GetString("NoMailConfigIsDone"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!mailConfig.DFUE)
            {
                if (string.IsNullOrEmpty(mailConfig.MailServer))
                {
                    MessageBox.Show(ResourceText.GetString("NoMailserver"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (string.IsNullOrEmpty(mailConfig.SenderAddress))
                {
                    MessageBox.Show(ResourceText.GetString("NoSendAddress"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // Credentials are set only with SMTPLogin, and only then is a port other than 25
                // applied. Without SMTP login, the client keeps the port its constructor chose.
                emailClient = new SmtpClient(mailConfig.MailServer);
				emailClient.EnableSsl = mailConfig.SSL;
				if (mailConfig.SMTPLogin)
				{
					emailClient.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
					if (mailConfig.SMTPPort != 25)
					{
						emailClient.Port = mailConfig.SMTPPort;
					}
				}
				if (String.IsNullOrEmpty(mailConfig.ShownName))
				{
					// ShownName, when set, becomes the sender's display name.
					from = new MailAddress(mailConfig.SenderAddress);  
				}
				else
				{
					from = new MailAddress(mailConfig.SenderAddress, mailConfig.ShownName);
				}
				
				// Every part of the split is tried, and parts that make To.Add throw are skipped
				// by the empty catch. A list ending in ';' therefore adds all its entries and
				// drops the empty last part.
				String[] recipients = this.txtBoxRecipient.Text.Split(';');
                
                // .NET gives an unset Body as ""; Mono keeps null, which its SmtpClient cannot send.
                MailMessage message = new MailMessage() { Body = String.Empty };
                message.From = from;
                foreach (string recipient in recipients)
                {
					try
					{
                    	message.To.Add(recipient);
					}
					catch (Exception)
					{
					}
                }
                message.Subject = String.Format("{0} - {1}", ResourceText.GetString("Testmail"), PvSystem.Name);
                // UTF-8 subject encoding keeps non-ASCII characters in the system name intact.
                message.SubjectEncoding = System.Text.Encoding.UTF8;

                emailClient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
                // The user token is not read by SendCompletedCallback. The outcome is shown from
                // that callback, not here.
                emailClient.SendAsync(message, "testMessage");
				}
            else
            {
                // With DFUE on, the same server and sender checks run before any dialing.
                if (String.IsNullOrEmpty(mailConfig.MailServer))
                {
                    MessageBox.Show(ResourceText.GetString("NoMailserver"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (String.IsNullOrEmpty(mailConfig.SenderAddress))
                {
                    MessageBox.Show(ResourceText.GetString("NoSendAddress"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                emailClient = new SmtpClient(mailConfig.MailServer);
				emailClient.EnableSsl = mailConfig.SSL;
				if (mailConfig.SMTPLogin)
				{
					emailClient.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
					if (mailConfig.SMTPPort != 25)
					{
						emailClient.Port = mailConfig.SMTPPort;
					}
                    // Dialing happens only after the SMTP client is configured. If Connect fails,
                    // DialFailed is shown and nothing is sent. In this path, empty recipient parts
                    // are skipped by a check instead of a try/catch.
                    Dialer dialer = new Dialer();
                    if (dialer.Connect(mailConfig.DFUEName))
                    {
                        if (String.IsNullOrEmpty(mailConfig.ShownName))
                        {
                            from = new MailAddress(mailConfig.SenderAddress);
                        }
                        else
                        {
                            from = new MailAddress(mailConfig.SenderAddress, mailConfig.ShownName);
                        }

                        String[] recipients = this.txtBoxRecipient.Text.Split(';');

                        MailMessage message = new MailMessage() { Body = String.Empty };
                        message.From = from;
                        foreach (string recipient in recipients)
                        {
                            if (!string.IsNullOrEmpty(recipient))
                            {
                                message.To.Add(recipient);
                            }
                        }
                        message.Subject = String.Format("{0} - {1}", ResourceText.GetString("Testmail"), PvSystem.Name);
                        message.SubjectEncoding = System.Text.Encoding.UTF8;

                        emailClient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
                        emailClient.SendAsync(message, "testMessage");  
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("DialFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
				}
                else if (mailConfig.POP3Login)
				{
					// POP3Login without SMTPLogin still gives the SMTP client the same credentials
					// and the same port rule.
					emailClient.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
					if (mailConfig.SMTPPort != 25)
					{
						emailClient.Port = mailConfig.SMTPPort;
					}
                    Dialer dialer = new Dialer();
                    if (dialer.Connect(mailConfig.DFUEName))
                    {
                        if (String.IsNullOrEmpty(mailConfig.ShownName))
                        {
                            from = new MailAddress(mailConfig.SenderAddress);
                        }
                        else
                        {
                            from = new MailAddress(mailConfig.SenderAddress, mailConfig.ShownName);
                        }

                        String[] recipients = this.txtBoxRecipient.Text.Split(';');

                        MailMessage message = new MailMessage() { Body = String.Empty };
                        message.From = from;
                        foreach (string recipient in recipients)
                        {
                            if (!string.IsNullOrEmpty(recipient))
                            {
                                message.To.Add(recipient);
                            }
                        }
                        // popClient holds an object before the try, so the catch can call
                        // CloseConnection even when the real constructor throws. Opening the inbox
                        // with the configured user must succeed before the mail is sent. On
                        // failure, EmailSentFailed is shown and the method returns.
                        Pop3Client popClient = new Pop3Client("", "", "");
                        try
                        {
                            popClient = new Pop3Client(mailConfig.UserName, mailConfig.UserPassword, mailConfig.POP3Server);
                            popClient.OpenInbox();
                        }
                        catch (Exception)
                        {
                            popClient.CloseConnection();
                            MessageBox.Show(ResourceText.GetString("EmailSentFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        message.Subject = String.Format("{0} - {1}", ResourceText.GetString("Testmail"), PvSystem.Name);
                        message.SubjectEncoding = System.Text.Encoding.UTF8;

                        emailClient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
                        emailClient.SendAsync(message, "testMessage");

                        // The POP3 connection is closed right after SendAsync returns, and any
                        // error while closing is ignored.
                        try
                        {
                            popClient.CloseConnection();
                        }
                        catch(Exception)
                        {
                        }
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("DialFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
				}
            }
        }
        
        /// <summary>
        /// Same flow as btnTestMail_Click, but addressed to the Solarweb box and using the
        /// Testmail_Fr_PC subject text. In the direct and SMTPLogin paths every part of the split
        /// is added without a check; only the POP3Login path skips empty parts.
        /// </summary>
        private void btnTestSolarweb_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtBoxSolarweb.Text))
            {
                MessageBox.Show(ResourceText.GetString("NoRecipient"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            MailAddress from;
            Torvavel.Solar.DatCom.SolarAccess.Properties.Settings settings = new Torvavel.Solar.DatCom.SolarAccess.Properties.Settings();
            MailConfig mailConfig = settings.Mail;

            if (mailConfig == null)
            {
                MessageBox.Show(ResourceText.GetString("NoMailConfigIsDone"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!mailConfig.DFUE)
            {
                if (string.IsNullOrEmpty(mailConfig.MailServer))
                {
                    MessageBox.Show(ResourceText.GetString("NoMailserver"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (string.IsNullOrEmpty(mailConfig.SenderAddress))
                {
                    MessageBox.Show(ResourceText.GetString("NoSendAddress"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                emailClient = new SmtpClient(mailConfig.MailServer);
                emailClient.EnableSsl = mailConfig.SSL;
                if (mailConfig.SMTPLogin)
                {
                    emailClient.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
                    if (mailConfig.SMTPPort != 25)
                    {
                        emailClient.Port = mailConfig.SMTPPort;
                    }
                }
                if (String.IsNullOrEmpty(mailConfig.ShownName))
                {
                    from = new MailAddress(mailConfig.SenderAddress);
                }
                else
                {
                    from = new MailAddress(mailConfig.SenderAddress, mailConfig.ShownName);
                }

                String[] recipients = this.txtBoxSolarweb.Text.Split(';');

                MailMessage message = new MailMessage() { Body = String.Empty };
                message.From = from;
                foreach (string recipient in recipients)
                {
                    message.To.Add(recipient);
                }
                message.Subject = String.Format("{0} - {1}", ResourceText.GetString("Testmail_Fr_PC"), PvSystem.Name);
                message.SubjectEncoding = System.Text.Encoding.UTF8;

                emailClient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
                emailClient.SendAsync(message, "testMessage");
            }
            else
            {
                if (String.IsNullOrEmpty(mailConfig.MailServer))
                {
                    MessageBox.Show(ResourceText.GetString("NoMailserver"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (String.IsNullOrEmpty(mailConfig.SenderAddress))
                {
                    MessageBox.Show(ResourceText.GetString("NoSendAddress"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                emailClient = new SmtpClient(mailConfig.MailServer);
                emailClient.EnableSsl = mailConfig.SSL;
                if (mailConfig.SMTPLogin)
                {
                    emailClient.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
                    if (mailConfig.SMTPPort != 25)
                    {
                        emailClient.Port = mailConfig.SMTPPort;
                    }
                    Dialer dialer = new Dialer();
                    if (dialer.Connect(mailConfig.DFUEName))
                    {
                        if (String.IsNullOrEmpty(mailConfig.ShownName))
                        {
                            from = new MailAddress(mailConfig.SenderAddress);
                        }
                        else
                        {
                            from = new MailAddress(mailConfig.SenderAddress, mailConfig.ShownName);
                        }

                        String[] recipients = this.txtBoxSolarweb.Text.Split(';');

                        MailMessage message = new MailMessage() { Body = String.Empty };
                        message.From = from;
                        foreach (string recipient in recipients)
                        {
                            message.To.Add(recipient);
                        }
                        message.Subject = String.Format("{0} - {1}", ResourceText.GetString("Testmail_Fr_PC"), PvSystem.Name);
                        message.SubjectEncoding = System.Text.Encoding.UTF8;

                        emailClient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
                        emailClient.SendAsync(message, "testMessage");
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("DialFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else if (mailConfig.POP3Login)
                {
                    emailClient.Credentials = new System.Net.NetworkCredential(mailConfig.UserName, mailConfig.UserPassword);
                    if (mailConfig.SMTPPort != 25)
                    {
                        emailClient.Port = mailConfig.SMTPPort;
                    }
                    Dialer dialer = new Dialer();
                    if (dialer.Connect(mailConfig.DFUEName))
                    {
                        if (String.IsNullOrEmpty(mailConfig.ShownName))
                        {
                            from = new MailAddress(mailConfig.SenderAddress);
                        }
                        else
                        {
                            from = new MailAddress(mailConfig.SenderAddress, mailConfig.ShownName);
                        }

                        String[] recipients = this.txtBoxSolarweb.Text.Split(';');

                        MailMessage message = new MailMessage() { Body = String.Empty };
                        message.From = from;
                        foreach (string recipient in recipients)
                        {
                            if (!string.IsNullOrEmpty(recipient))
                            {
                                message.To.Add(recipient);
                            }
                        }
                        // As in btnTestMail_Click, the POP3 inbox is opened before sending and
                        // closed right after SendAsync returns.
                        Pop3Client popClient = new Pop3Client("", "", "");
                        try
                        {
                            popClient = new Pop3Client(mailConfig.UserName, mailConfig.UserPassword, mailConfig.POP3Server);
                            popClient.OpenInbox();
                        }
                        catch (Exception)
                        {
                            popClient.CloseConnection();
                            MessageBox.Show(ResourceText.GetString("EmailSentFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        message.Subject = String.Format("{0} - {1}", ResourceText.GetString("Testmail_Fr_PC"), PvSystem.Name);
                        message.SubjectEncoding = System.Text.Encoding.UTF8;

                        emailClient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
                        emailClient.SendAsync(message, "testMessage");

                        try
                        {
                            popClient.CloseConnection();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("DialFailed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        private void cboCurrency_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

		/// <summary>
		/// Non-empty yield text that is not a decimal under the captured culture is cleared and
		/// focus returns to the box. An empty box is left as it is.
		/// </summary>
		private void txtBoxYield_Leave(object sender, EventArgs e)
		{
            if (!String.IsNullOrEmpty(txtBoxYield.Text))
            {
                if (!GeneralMethod.IsStringDecimal(txtBoxYield.Text, ni))
                {
                    txtBoxYield.Text = "";
                    txtBoxYield.Focus();
                }
            }
		}
		#endregion
	}
}
