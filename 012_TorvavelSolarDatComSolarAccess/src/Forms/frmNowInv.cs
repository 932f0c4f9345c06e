/*
 * Shows live and cumulative readings of one inverter, read through the Node plugin at address
 * Receiver, in labels, tooltips and a three-row grid. Load resolves the device's name and group
 * from the embedded Devices.xml, fills the grid rows, fetches both value sets once on the UI
 * thread, then starts two timers. timerNowDatas runs backgroundWorker1 for status and live values;
 * timerAntiqueData runs backgroundWorker2 for day, year and total values. Each worker builds and
 * sends an IgCurrentData request off the UI thread, and its completion handler writes the result
 * into the controls. Closing cancels both workers and sets FormCloased.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Properties;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Callers set Node, Receiver, LnDeviceType and PvSystem before the form is shown, because the
	/// Load handler and every fetch read them. PvSystem is read only by the day, year and total
	/// display, where a null value is caught and logged in each block.
	/// </summary>
	public class frmNowInv : Form
	{
		/// <summary>
		/// Converts a raw reading plus its unit and factor IDs into a displayable ValueAndUnit.
		/// Every numeric label and grid cell goes through it, except the isolation reading and the
		/// cash values, which use raw numbers.
		/// </summary>
		private readonly ChartUnits cUnit = new ChartUnits();
		/// <summary>
		/// Row indices into dataGridViewCumulative. They hold only because the Load handler adds
		/// exactly three rows, in day, year, total order, before any value is written.
		/// </summary>
		private const int day = 0;
		private const int year = 1;
		private const int total = 2;
		/// <summary>
		/// Plugin used to send requests and the confirm command. After a failed fetch it is
		/// replaced by the main form's current Node, and closing sets it to null.
		/// </summary>
		private ISolarAccessPlugin node;
		/// <summary>
		/// Bus address of the inverter. It is passed to every request and to the device lookup, and
		/// it is shown in the title minus 96.
		/// </summary>
		private byte receiver;
		private byte m_lnDeviceType;
		private DBPVSystem m_pvSystem;
		/// <summary>
		/// Device group from Devices.xml, or empty when the lookup fails. It is compared with
		/// "ZentralWechselrichter" to decide whether the extra temperature and fan values are
		/// requested and shown. It must be set in Load before the timers start, since the workers
		/// call Equals on it.
		/// </summary>
		private string group;
		/// <summary>
		/// Set by OnClosing once a worker is cancelled. Completion handlers check it so they
		/// dispose their worker instead of writing to controls of a closing form.
		/// </summary>
		private bool FormCloased;
		private IContainer components;
		private Label lblDayCashUnit;
		private Label lblDayCashValue;
		private Label lblYearCashUnit;
		private Label lblYearCashValue;
		private Label lblTotalCashUnit;
		private Label lblTotalCashValue;
		private Label lblDayEnergyUnit;
		private Label lblDayEnergyValue;
		private Label lblYearEnergyUnit;
		private Label lblYearEnergyValue;
		private Label lblTotalEnergyUnit;
		private Label lblTotalEnergyValue;
		private Label lblIsolationUnit;
		private Label lblIsolationValue;
		private Label lblImpedanzUnit;
		private Label lblImpedanzValue;
		private Label lblGridFreqUnit;
		private Label lblGridFreqValue;
		private Label lblAcCurrentUnit;
		private Label lblAcCurrentValue;
		private Label lblAcVoltageUnit;
		private Label lblAcVoltageValue;
		private Label lblAcPowerUnit;
		private Label lblAcPowerValue;
		private Label lblDcCurrentUnit;
		private Label lblDcCurrentValue;
		private Label lblDcVoltageUnit;
		private Label lblDcVoltageValue;
		private PictureBox pictBoxElectricMeter;
		private PictureBox pictBoxInverter;
		private Button btnQuitError;
		private GroupBox groupBox1;
		private DataGridView dataGridViewCumulative;
		private DataGridViewTextBoxColumn PlaceholderColumn;
		private DataGridViewTextBoxColumn EnergyColumn;
		private DataGridViewTextBoxColumn YieldColumn;
		private DataGridViewTextBoxColumn PowerColumn;
		private DataGridViewTextBoxColumn ACVoltageMaxColumn;
		private DataGridViewTextBoxColumn ACVoltageMinColumn;
		private DataGridViewTextBoxColumn DCVoltageMaxColumn;
		private DataGridViewTextBoxColumn OperationHoursColumn;
		private Label lblImpedanz;
		private Label lblState;
		private Label lblDayCash;
		private Label lblYearCash;
		private Label lblTotalCash;
		private Label lblDayEnergy;
		private Label lblYearEnergy;
		private Label lblTotalEnergy;
		private Label lblIsolation;
		private Label lblDcVoltage;
		private Label lblDcCurrent;
		private Label lblGridFreq;
		private Label lblAcVoltage;
		private Label lblAcCurrent;
		private Label lblAcPower;
		/// <summary>
		/// timerNowDatas drives backgroundWorker1: every 5 s at load, then at the interval reported
		/// in the inverter status. timerAntiqueData drives backgroundWorker2 every 60 s.
		/// timerFlashing toggles lblState every 700 ms while the status reports LedGlow false.
		/// </summary>
		private Timer timerNowDatas;
		private Timer timerAntiqueData;
		private Timer timerFlashing;
		/// <summary>
		/// backgroundWorker1 fetches the frequently changing values and backgroundWorker2 the day,
		/// year and total values; both are set to support cancellation.
		/// </summary>
		private BackgroundWorker backgroundWorker1;
		private BackgroundWorker backgroundWorker2;
		private PictureBox pictureBox1;
		private Label lblAmbientTemp;
		private Label lblRotationFL;
		private Label lblRotationFR;
		private Label lblRotationBL;
		private Label lblRotationBR;
		private Label lblAmbientTempVal;
		private Label lblAmbientTempUnit;
		private Label lblRotationFLVal;
		private Label lblRotationFRVal;
		private Label lblRotationBLVal;
		private Label lblRotationBRVal;
		private Label lblRotationFLUnit;
		private Label lblRotationFRUnit;
		private Label lblRotationBLUnit;
		private Label lblRotationBRUnit;
		private ToolTip toolTipACVoltage;
		private ToolTip toolTipACCur;
		private Label lblTitle;
        /// <summary>
        /// Designer text of lblIsolation, captured in Load. It is used as the prefix before "DC +"
        /// or "DC -", so each refresh rewrites the sign without stacking it onto earlier text.
        /// </summary>
        private string labelIsolation = "";

		public frmNowInv() {
			InitializeComponent();
		}

        /// <summary>
        /// Every caught fetch or display error below is written here and otherwise swallowed.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Device type code that, together with Receiver, selects the entry in Devices.xml and the
		/// inverter picture.
		/// </summary>
		public byte LnDeviceType {
			get { return m_lnDeviceType; }
			set { m_lnDeviceType = value; }
		}

		public DBPVSystem PvSystem {
			get { return m_pvSystem; }
			set { m_pvSystem = value; }
		}

		public ISolarAccessPlugin Node {
			get { return node; }
			set { node = value; }
		}

		public byte Receiver {
			get { return receiver; }
			set { receiver = value; }
		}

		/// <summary>
		/// Picks the picture by device type: 244, 245 or 246 give IG500, 202 to 223 give IG_Plu,
		/// and 227 to 238 give IG_US. Any other type keeps the designer picture; for example, type
		/// 230 falls in the third range.
		/// </summary>
		private void loadInverterImage() {
			if (LnDeviceType == 244 ||
				LnDeviceType == 245 ||
				LnDeviceType == 246) {
			    pictBoxInverter.Image = Resources.IG500;
			} else if (201 < LnDeviceType && LnDeviceType < 224) {
			    pictBoxInverter.Image = Resources.IG_Plu;
			} else if (226 < LnDeviceType && LnDeviceType < 239) {
			    pictBoxInverter.Image = Resources.IG_US;
			}
		}

		/// <summary>
		/// Looks up the device again in Devices.xml and returns its Group. A missing resource or
		/// device throws, and the Load handler catches that and uses an empty group instead.
		/// </summary>
		private string GetDeviceGroup() {
			// Resource initialisieren
			ResourceXML.InitializeResources();
			DeviceFactory devFac = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
		    Device dev = devFac.getDevice(receiver, LnDeviceType);
			return dev.Group;
		}

		/// <summary>
		/// Writes the day, year and total values into their labels and grid rows. Each of the three
		/// calls contains its own failures, so a bad total does not stop the day values.
		/// </summary>
		private void ShowRarelyChangeableVals(IgCurrentData curentData) {
		    loadDayValues(curentData);
		    loadYearValues(curentData);
		    loadTotalValues(curentData);
		}

        /// <summary>
        /// Fills the day row and the day labels. Each value sits in its own try block: the as cast
        /// yields null when the entry is missing or of another type, so the next member access
        /// throws. The error is logged, that cell keeps its previous text, and the other cells
        /// still update.
        /// </summary>
        private void loadDayValues(IgCurrentData curentData)
        {
            try
            {
                var day_energy = curentData.DayEnergy as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(day_energy.Val, day_energy.Unit.unitID, day_energy.Unit.factorID);
                // Energy is the converted value times the system multiplicator, rounded to two
                // places; for example, a converted 5.4321 with multiplicator 2 shows 10.86.
                lblDayEnergyValue.Text = Math.Round(val.Value * PvSystem.Multiplicator, 2).ToString();
                lblDayEnergyUnit.Text = val.Unit.Name;
                dataGridViewCumulative.Rows[day].Cells["EnergyColumn"].Value = string.Format("{0} {1}", Math.Round(val.Value * PvSystem.Multiplicator, 2), val.Unit.Name);
                // Cash uses the raw Val, not the converted value, so GetCash's division by 1000
                // applies to the device's unscaled number.
                lblDayCashValue.Text = GetCash(day_energy.Val);
                lblDayCashUnit.Text = GetCurrrency();
                dataGridViewCumulative.Rows[day].Cells["YieldColumn"].Value = string.Format("{0} {1}", GetCash(day_energy.Val), GetCurrrency());
            }
            catch (Exception ex)
            {
                log.Error("_IgDataDayEnergy is null: " + ex.Message, ex);
            }
            try
            {
                var pmax = curentData.DayPmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(pmax.Val, pmax.Unit.unitID, pmax.Unit.factorID);
                dataGridViewCumulative.Rows[day].Cells["PowerColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataDayPmax is null: " + ex.Message, ex);
            }
            try
            {
                var uacmax = curentData.DayUacmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uacmax.Val, uacmax.Unit.unitID, uacmax.Unit.factorID);
                dataGridViewCumulative.Rows[day].Cells["ACVoltageMaxColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataDayUacmax is null: " + ex.Message, ex);
            }
            try
            {
                var uacmin = curentData.DayUacmin as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uacmin.Val, uacmin.Unit.unitID, uacmin.Unit.factorID);
                dataGridViewCumulative.Rows[day].Cells["ACVoltageMinColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataDayUacmin is null: " + ex.Message, ex);
            }
            try
            {
                var udcmax = curentData.DayUdcmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(udcmax.Val, udcmax.Unit.unitID, udcmax.Unit.factorID);
                dataGridViewCumulative.Rows[day].Cells["DCVoltageMaxColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataDayUdcmax is null: " + ex.Message, ex);
            }
            try
            {
                var opTime = curentData.DayOperationTime as IgDataObject;
                // Operation time is formatted by the data object itself, with no unit conversion.
                dataGridViewCumulative.Rows[day].Cells["OperationHoursColumn"].Value = opTime.TimeToString();
            }
            catch (Exception ex)
            {
                log.Error("_IgDataDayOpTime is null: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Computes the yield as val × YieldFactor / 1000 × Multiplicator, rounded to two places.
        /// For example, val 12345 with YieldFactor 0.4 and Multiplicator 1 gives 4.938, shown as
        /// 4.94. It throws when PvSystem is null, which the callers catch.
        /// </summary>
        private string GetCash(double val)
        {
            return Math.Round((val * PvSystem.YieldFactor / 1000.0) * PvSystem.Multiplicator, 2).ToString();
        }

        /// <summary>
        /// Currency code of the configured system, appended to every cash value.
        /// </summary>
        private string GetCurrrency()
        {
            return PvSystem.Currency.Code;
        }

        /// <summary>
        /// Same steps as the day values, writing to the year row and the year labels.
        /// </summary>
        private void loadYearValues(IgCurrentData curentData)
        {
            try
            {
                var year_energy = curentData.YearEnergy as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(year_energy.Val, year_energy.Unit.unitID, year_energy.Unit.factorID);
                lblYearEnergyValue.Text = Math.Round(val.Value * PvSystem.Multiplicator, 2).ToString();
                lblYearEnergyUnit.Text = val.Unit.Name;
                dataGridViewCumulative.Rows[year].Cells["EnergyColumn"].Value = string.Format("{0} {1}", Math.Round(val.Value * PvSystem.Multiplicator, 2), val.Unit.Name);
                lblYearCashValue.Text = GetCash(year_energy.Val);
                lblYearCashUnit.Text = GetCurrrency();
                dataGridViewCumulative.Rows[year].Cells["YieldColumn"].Value = string.Format("{0} {1}", GetCash(year_energy.Val), GetCurrrency());
            }
            catch (Exception ex)
            {
                log.Error("_IgDataYearEnergy is null: " + ex.Message, ex);
            }
            try
            {
                var pmax = curentData.YearPmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(pmax.Val, pmax.Unit.unitID, pmax.Unit.factorID);
                dataGridViewCumulative.Rows[year].Cells["PowerColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataYearPmax is null: " + ex.Message, ex);
            }
            try
            {
                var uacmax = curentData.YearUacmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uacmax.Val, uacmax.Unit.unitID, uacmax.Unit.factorID);
                dataGridViewCumulative.Rows[year].Cells["ACVoltageMaxColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataYearPmax is null: " + ex.Message, ex);
            }
            try
            {
                var uacmin = curentData.YearUacmin as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uacmin.Val, uacmin.Unit.unitID, uacmin.Unit.factorID);
                dataGridViewCumulative.Rows[year].Cells["ACVoltageMinColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataYearPmax is null: " + ex.Message, ex);
            }
            try
            {
                var udcmax = curentData.YearUdcmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(udcmax.Val, udcmax.Unit.unitID, udcmax.Unit.factorID);
                dataGridViewCumulative.Rows[year].Cells["DCVoltageMaxColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataYearUdcmax is null: " + ex.Message, ex);
            }
            try
            {
                var opTime = curentData.YearOperationTime as IgDataObject;
                dataGridViewCumulative.Rows[year].Cells["OperationHoursColumn"].Value = opTime.TimeToString();
            }
            catch (Exception ex)
            {
                log.Error("_IgDataYearOpTime is null: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Same steps for the total row and the total labels; note that the peak power source is
        /// TotalPMax.
        /// </summary>
        private void loadTotalValues(IgCurrentData curentData)
        {
            try
            {
                var total_energy = curentData.TotalEnergy as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(total_energy.Val, total_energy.Unit.unitID, total_energy.Unit.factorID);
                lblTotalEnergyValue.Text = Math.Round(val.Value * PvSystem.Multiplicator, 2).ToString();
                lblTotalEnergyUnit.Text = val.Unit.Name;
                dataGridViewCumulative.Rows[total].Cells["EnergyColumn"].Value = string.Format("{0} {1}", Math.Round(val.Value * PvSystem.Multiplicator, 2), val.Unit.Name);
                lblTotalCashValue.Text = GetCash(total_energy.Val);
                lblTotalCashUnit.Text = GetCurrrency();
                dataGridViewCumulative.Rows[total].Cells["YieldColumn"].Value = string.Format("{0} {1}", GetCash(total_energy.Val), GetCurrrency());
            }
            catch (Exception ex)
            {
                log.Error("_IgDataTotalEnergy is null: " + ex.Message, ex);
            }
            try
            {
                var pmax = curentData.TotalPMax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(pmax.Val, pmax.Unit.unitID, pmax.Unit.factorID);
                dataGridViewCumulative.Rows[total].Cells["PowerColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataTotalPMax is null: " + ex.Message, ex);
            }
            try
            {
                var uacmax = curentData.TotalUacmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uacmax.Val, uacmax.Unit.unitID, uacmax.Unit.factorID);
                dataGridViewCumulative.Rows[total].Cells["ACVoltageMaxColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataTotalUacmax is null: " + ex.Message, ex);
            }
            try
            {
                var uacmin = curentData.TotalUacmin as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uacmin.Val, uacmin.Unit.unitID, uacmin.Unit.factorID);
                dataGridViewCumulative.Rows[total].Cells["ACVoltageMinColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataTotalUacmin is null: " + ex.Message, ex);
            }
            try
            {
                var udcmax = curentData.TotalUdcmax as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(udcmax.Val, udcmax.Unit.unitID, udcmax.Unit.factorID);
                dataGridViewCumulative.Rows[total].Cells["DCVoltageMaxColumn"].Value = string.Format("{0} {1}", val.Value, val.Unit.Name);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataTotalUdcmax is null: " + ex.Message, ex);
            }
            try
            {
                var opTime = curentData.TotalOperationTime as IgDataObject;
                dataGridViewCumulative.Rows[total].Cells["OperationHoursColumn"].Value = opTime.TimeToString();
            }
            catch (Exception ex)
            {
                log.Error("_IgDataYearOpTime is null: " + ex.Message, ex);
            }
		}

		/// <summary>
		/// Maps a status code to localized text. States 4 and 5 append the delay, using singular
		/// wording for exactly 1 and plural for larger values; for example, state 4 with delay 3
		/// gives the startup text, " 3 ", then the seconds text. A zero or negative delay gives the
		/// bare text. State 6 yields an empty string, and any unlisted state yields the
		/// undefined-state text.
		/// </summary>
		private static string GetStateText(int state, int delay, bool ErrCodeOk, int ErrCode) {
            // Resources are initialized on every call, before any lookup.
            ResourceText.InitializeResources();
            int num = state;
			switch (num) {
				case 0:
                    return ResourceText.GetString("post");
				case 1:
                    return ResourceText.GetString("testCom");
				case 6:
					return "";
				case 2:
                    return ResourceText.GetString("syncAC");
				case 4:
					if (delay == 1)
					{
                        return ResourceText.GetString("startup") + " " + delay + " " + ResourceText.GetString("second");
					}
					if (delay > 0)
					{
                        return ResourceText.GetString("startup") + " " + delay + " " + ResourceText.GetString("seconds");
					}
                    return ResourceText.GetString("startup");
				case 5:
					if (delay == 1) 
					{
                        return ResourceText.GetString("syncENS") + " " + delay + " " + ResourceText.GetString("second");
					}
					if (delay > 0) 
					{
                        return ResourceText.GetString("syncENS") + " " + delay + " " + ResourceText.GetString("seconds");
					}
                    return ResourceText.GetString("syncENS");
				case 11:
                    return ResourceText.GetString("waitOnlineLevel");
				case 7:
                    return ResourceText.GetString("running");
				case 8:
                    return ResourceText.GetString("manStandby");
				case 9:
                    return ResourceText.GetString("bootload");
				// States 10 and 3 show the error code when ErrCodeOk is set. Code 307 gets its own
				// text; any other code shows the state text followed by the number. Without a
				// valid code the undefined-state text is returned.
				case 10 :
					if (ErrCodeOk) 
					{
                        if (ErrCode == 307) return ResourceText.GetString("dcLow");
						
                        if (ErrCode == 307) return ResourceText.GetString("powerLow");
						
                        return ResourceText.GetString("state") + " " + ErrCode;
					}
                    return ResourceText.GetString("undefinedState");
				case 3:
					if (ErrCodeOk) 
					{
                        if (ErrCode == 307) return ResourceText.GetString("dcLow");
						
                        if (ErrCode == 307) return ResourceText.GetString("powerLow");
						
                        return ResourceText.GetString("state") + " " + ErrCode;
					}
                    return ResourceText.GetString("undefinedState");
			}
            return ResourceText.GetString("undefinedState");
		}
		
		/*
		 * Displays the Inverter State, if When The ErrCode = 0, without ErrCode else with the ErrCode 
		 * */
		private void ShowIgStatus(IgStatus _IgStatus) {
			// Any failure is logged and leaves the previous status on screen; this includes a null
			// status from the caller's as cast. The poll interval set at the end of this block
			// comes from the status, so each status refresh can change how often backgroundWorker1
			// runs.
			try {
				int ErrorCode = _IgStatus.ErrCode;
                lblState.ForeColor = _IgStatus.TextColor;
				lblState.Text = GetStateText(_IgStatus.State, _IgStatus.Delay, _IgStatus.ErrCodeOk, _IgStatus.ErrCode);
				
				// Show Error Code aswell if State is "running"
				if (ErrorCode != 0 && _IgStatus.State == 7) {
                    // States 3 and 10 already carry the code from GetStateText. Limiting this step
                    // to state 7 keeps the code from appearing twice.
                    lblState.Text += string.Format(" {0} {1}", ResourceText.GetString("state"), ErrorCode);
				}
				
				if (_IgStatus.ErrorToQuit) {
					// The button is placed at the right edge of lblState, whose width depends on
					// the text just set, so this step must follow the text assignment.
					btnQuitError.Location = new Point(lblState.Size.Width + lblState.Location.X, btnQuitError.Location.Y);
					btnQuitError.Visible = true;
					btnQuitError.Enabled = true;
				} else {
					btnQuitError.Visible = false;
					btnQuitError.Enabled = false;
				}

				// A status that is not glowing starts the 700 ms blink. A glowing one stops the
				// blink and forces the label visible, since blinking may have left it hidden.
				if (!_IgStatus.LedGlow) {
					timerFlashing.Enabled = true;
					timerFlashing.Interval = 700;
					timerFlashing.Start();
				} else {
                    timerFlashing.Stop();
                    if (!lblState.Visible) lblState.Visible = true;
				}

				// Zeitinterval mit dem die TechnicalData eingeholt werden aktualisieren
				timerNowDatas.Interval = _IgStatus.TimerIntervall;
			} catch (Exception ex) {
                log.Error("_IgDataIac is null: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Refreshes the live readings. Status goes first, so lblState and the blink reflect the
		/// newest data. Each value then has its own try block and shows its caption label before
		/// converting. Only isolation and impedance hide their labels on failure; the others keep
		/// their last text.
		/// </summary>
		private void ShowFrequentlyChangeableVals(IgCurrentData cur) {
		    ShowIgStatus(cur.IGSTATUS as IgStatus);
            try
            {
                var pac = cur.PAC as IgDataObject;
                lblAcPower.Visible = true;
                ValueAndUnit val = cUnit.CalcValue(pac.Val, pac.Unit.unitID, pac.Unit.factorID);
                lblAcPowerValue.Text = val.Value.ToString();
                lblAcPowerUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataIac is null: " + ex.Message, ex);
            }
            try
            {
                var iac = cur.IAC as IgDataObject;
                lblAcCurrent.Visible = true;
                ValueAndUnit val = cUnit.CalcValue(iac.Val, iac.Unit.unitID, iac.Unit.factorID);
                lblAcCurrentValue.Text = val.Value.ToString();
                lblAcCurrentUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataIac is null: " + ex.Message, ex);
            }
            try
            {
                var uac = cur.UAC as IgDataObject;
                lblAcVoltage.Visible = true;
                ValueAndUnit val = cUnit.CalcValue(uac.Val, uac.Unit.unitID, uac.Unit.factorID);
                lblAcVoltageValue.Text = val.Value.ToString();
                lblAcVoltageUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var fac = cur.FAC as IgDataObject;
                lblGridFreq.Visible = true;
                ValueAndUnit val = cUnit.CalcValue(fac.Val, fac.Unit.unitID, fac.Unit.factorID);
                lblGridFreqValue.Text = val.Value.ToString();
                lblGridFreqUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataFac is null: " + ex.Message, ex);
            }
            try
            {
                var idc = cur.IDC as IgDataObject;
                lblDcCurrent.Visible = true;
                ValueAndUnit val = cUnit.CalcValue(idc.Val, idc.Unit.unitID, idc.Unit.factorID);
                lblDcCurrentValue.Text = val.Value.ToString();
                lblDcCurrentUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataIdc is null: " + ex.Message, ex);
            }
            try
            {
                var udc = cur.UDC as IgDataObject;
                lblDcVoltage.Visible = true;
                ValueAndUnit val = cUnit.CalcValue(udc.Val, udc.Unit.unitID, udc.Unit.factorID);
                lblDcVoltageValue.Text = val.Value.ToString();
                lblDcVoltageUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUdc is null: " + ex.Message, ex);
            }
            try
            {
                // ISOLATION is a raw int array, not a data object. Element 0 and element 1 feed
                // the unit lookup, the low four bits of element 1 are the exponent, and element 2
                // is the reading byte. When both of the first two elements are 255, the caption is
                // hidden.
                int[] iso = cur.ISOLATION as int[];
                if (iso[0] == 255 && iso[1] == 255)
                    lblIsolation.Visible = false;
                else if ((iso[1] & 15) == 15)
                {	// > 10 MOhm
                    // A low nibble of 15 in element 1 shows the fixed greater-than text with the
                    // MOhm unit instead of a number.
                    lblIsolation.Visible = true;
                    lblIsolationValue.Visible = true;
                    lblIsolationUnit.Visible = true;
                    lblIsolationValue.Text = ResourceText.GetString("greater10");
                    lblIsolationUnit.Text = ResourceText.GetString("MOhm");
                }
                else
                {
                    // The unit comes from DataUnits.xml, keyed by values derived from elements 0
                    // and 1.
                    ResourceXML.InitializeResources();
                    DataUnitFactory unitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                    DataUnit isolationUnit = unitFactory.getDataUnit(GeneralMethods.DecimalToBase(iso[0]), GeneralMethods.CalculateExponent(iso[1]));
                    lblIsolation.Visible = true;
                    lblIsolationValue.Visible = true;
                    lblIsolationUnit.Visible = true;
                    // base10 rounds the exponent up to the next of 1, 4, 7, 10 or 13, and the
                    // shown number is divided by 10^(base10 - exponent). For example, exponent 2
                    // gives (2-1)%3 = 1 and base10 4; exponent 6 gives 5%3 = 2 and base10 7.
                    // Exponent 0 leaves base10 at 0, giving a divisor of 1, and hides the labels,
                    // though the text below is still written.
                    int exponent = iso[1] & 15;
                    int base10 = 0;

                    if (exponent == 1 || exponent == 4 || exponent == 7 || exponent == 10 || exponent == 13)
                        base10 = exponent;
                    else
                        if (1 < exponent && exponent < 13)
                            base10 = exponent + 3 - (exponent - 1) % 3;
                        else
                        {//Wrong exponent
                            lblIsolation.Visible = false;
                            lblIsolationValue.Visible = false;
                            lblIsolationUnit.Visible = false;
                        }

                    // Element 2 is read as a signed byte. Up to 127 it is positive and divided as
                    // an int; for example, 120 with exponent 2 and base10 4 gives 120 / 100 = 1,
                    // shown as "< 1". The division writes the result back into the array taken
                    // from cur.
                    if (iso[2] <= 127)
                    {// Positiv variable
                        lblIsolation.Text = labelIsolation + "DC +";
                        iso[2] /= (int)Math.Pow(10, base10 - exponent);
                        lblIsolationValue.Text = "< " + iso[2];
                        lblIsolationUnit.Text = isolationUnit.Name;
                    }
                    else
                    {// Negativ variable
                        // Above 127, the magnitude is 256 minus the byte, divided as a double. For
                        // example, 200 with exponent 5 and base10 7 gives 56 / 100 = 0.56, shown
                        // as "< 0.56".
                        double result_var = Convert.ToDouble(iso[2]);
                        lblIsolation.Text = labelIsolation + "DC -";
                        result_var = (256.0 - result_var) / Math.Pow(Convert.ToDouble(10), Convert.ToDouble(base10) - Convert.ToDouble(exponent));
                        lblIsolationValue.Text = "< " + result_var;
                        lblIsolationUnit.Text = isolationUnit.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure hides all three isolation labels, including a missing array or one
                // with fewer than three elements.
                log.Error("_IgDataIsolation is null: " + ex.Message, ex);
                lblIsolation.Visible = false;
                lblIsolationValue.Visible = false;
                lblIsolationUnit.Visible = false;
            }
            try
            {
                // Impedance labels are shown on success and hidden on failure, so they appear only
                // while the device delivers a value.
                var imp = cur.IMPEDANCE as IgDataObject;
                lblImpedanz.Visible = true;
                lblImpedanzValue.Visible = true;
                lblImpedanzUnit.Visible = true;
                ValueAndUnit val = cUnit.CalcValue(imp.Val, imp.Unit.unitID, imp.Unit.factorID);
                lblImpedanzValue.Text = val.Value.ToString();
                lblImpedanzUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataImp is null: " + ex.Message, ex);
                lblImpedanz.Visible = false;
                lblImpedanzValue.Visible = false;
                lblImpedanzUnit.Visible = false;
            }
            //Tooltip for AC U and I
            string toolTipUAC = "";
            // Per-phase lines are collected here. L1 and L2 each add a line ending in a newline;
            // L3 adds the last line and sets the tooltip.
            string toolTipIAC = "";

            try
            {
                var iac = cur.IAC_L1 as IgDataObject;

                ValueAndUnit val = cUnit.CalcValue(iac.Val, iac.Unit.unitID, iac.Unit.factorID);
                toolTipIAC += string.Format("{0} {1} {2}{3}", ResourceText.GetString("ACCurrL1"), val.Value, val.Unit.Name, "\n");
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var iac = cur.IAC_L2 as IgDataObject;

                ValueAndUnit val = cUnit.CalcValue(iac.Val, iac.Unit.unitID, iac.Unit.factorID);
                toolTipIAC += string.Format("{0} {1} {2}{3}", ResourceText.GetString("ACCurrL2"), val.Value, val.Unit.Name, "\n");
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                // The tooltip is set only inside this L3 block, so if L3 fails the previous
                // tooltip stays, even when L1 and L2 succeeded.
                var iac = cur.IAC_L3 as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(iac.Val, iac.Unit.unitID, iac.Unit.factorID);
                toolTipIAC += string.Format("{0} {1} {2}", ResourceText.GetString("ACCurrL3"), val.Value, val.Unit.Name);
                toolTipACCur.SetToolTip(lblAcCurrent, toolTipIAC);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var uac = cur.UAC_L1 as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uac.Val, uac.Unit.unitID, uac.Unit.factorID);
                toolTipUAC += string.Format("{0} {1} {2}{3}", ResourceText.GetString("ACVoltL1"), val.Value, val.Unit.Name, "\n");
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var uac = cur.UAC_L2 as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uac.Val, uac.Unit.unitID, uac.Unit.factorID);
                toolTipUAC += string.Format("{0} {1} {2}{3}", ResourceText.GetString("ACVoltL2"), val.Value, val.Unit.Name, "\n");
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                // As with current, the voltage tooltip changes only when the L3 value converts.
                var uac = cur.UAC_L3 as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(uac.Val, uac.Unit.unitID, uac.Unit.factorID);
                toolTipUAC += string.Format("{0} {1} {2}", ResourceText.GetString("ACVoltL3"), val.Value, val.Unit.Name);
                toolTipACVoltage.SetToolTip(lblAcVoltage, toolTipUAC);
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                // Ambient temperature and the four fan speeds are requested only for the
                // "ZentralWechselrichter" group. These blocks show only the caption labels again;
                // the value and unit labels stay as Load left them.
                var t_ambient = cur.T_AMBIENT as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(t_ambient.Val, t_ambient.Unit.unitID, t_ambient.Unit.factorID);
                lblAmbientTemp.Visible = true;
                lblAmbientTempVal.Text = val.Value.ToString();
                lblAmbientTempUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var fL = cur.ROTATION_SPEED_FAN_FL as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(fL.Val, fL.Unit.unitID, fL.Unit.factorID);
                lblRotationFL.Visible = true;
                lblRotationFLVal.Text = val.Value.ToString();
                lblRotationFLUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var fR = cur.ROTATION_SPEED_FAN_FR as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(fR.Val, fR.Unit.unitID, fR.Unit.factorID);
                lblRotationFR.Visible = true;
                lblRotationFRVal.Text = val.Value.ToString();
                lblRotationFRUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var bL = cur.ROTATION_SPEED_FAN_BL as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(bL.Val, bL.Unit.unitID, bL.Unit.factorID);
                lblRotationBL.Visible = true;
                lblRotationBLVal.Text = val.Value.ToString();
                lblRotationBLUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
            try
            {
                var bR = cur.ROTATION_SPEED_FAN_BR as IgDataObject;
                ValueAndUnit val = cUnit.CalcValue(bR.Val, bR.Unit.unitID, bR.Unit.factorID);
                lblRotationBR.Visible = true;
                lblRotationBRVal.Text = val.Value.ToString();
                lblRotationBRUnit.Text = val.Unit.Name;
            }
            catch (Exception ex)
            {
                log.Error("_IgDataUac is null: " + ex.Message, ex);
            }
		}

		/// <summary>
		/// Builds and sends one request for the live values: flags for bits 0 to 8, plus bits 31 to
		/// 43 when zentralWR is true. ShowFrequentlyChangeableVals then reads the filled
		/// properties. This runs on the UI thread in Load and in the quit handler, and in
		/// backgroundWorker1 otherwise.
		/// </summary>
		private IgCurrentData GetFrequentlyChangeableVals(bool zentralWR) {
            IgCurrentData frequentlyChangeableVals = new IgCurrentData();
            
            if(!zentralWR)
                frequentlyChangeableVals.AddRange(new object[] {
                    (BitField.Flag)(1L << 0),
                    (BitField.Flag)(1L << 1),
                    (BitField.Flag)(1L << 2),
                    (BitField.Flag)(1L << 3),
                    (BitField.Flag)(1L << 4),
                    (BitField.Flag)(1L << 5),
                    (BitField.Flag)(1L << 6),
                    (BitField.Flag)(1L << 7),
                    (BitField.Flag)(1L << 8)
                });
            else
                frequentlyChangeableVals.AddRange(new object[] {
                    (BitField.Flag)(1L << 0),
                    (BitField.Flag)(1L << 1),
                    (BitField.Flag)(1L << 2),
                    (BitField.Flag)(1L << 3),
                    (BitField.Flag)(1L << 4),
                    (BitField.Flag)(1L << 5),
                    (BitField.Flag)(1L << 6),
                    (BitField.Flag)(1L << 7),
                    (BitField.Flag)(1L << 8),
                    (BitField.Flag)(1L << 31),
                    (BitField.Flag)(1L << 32),
                    (BitField.Flag)(1L << 33),
                    (BitField.Flag)(1L << 34),
                    (BitField.Flag)(1L << 35),
                    (BitField.Flag)(1L << 36),
                    (BitField.Flag)(1L << 37),
                    (BitField.Flag)(1L << 38),
                    (BitField.Flag)(1L << 39),
                    (BitField.Flag)(1L << 40),
                    (BitField.Flag)(1L << 41),
                    (BitField.Flag)(1L << 42),
                    (BitField.Flag)(1L << 43)
                });
            // Any exception from sending reaches the caller, which decides whether to swap in a
            // new node.
            frequentlyChangeableVals.StartLnMessage(Node, Receiver);
            return frequentlyChangeableVals;
		}

		/// <summary>
		/// Requests 18 flags for the day, year and total values: bits 9, 11 to 16, 18 to 23 and 25
		/// to 29, leaving out 10, 17 and 24.
		/// </summary>
		private IgCurrentData GetRarelyChangeableVals() {
	        IgCurrentData rarelyChangeableVals = new IgCurrentData();
            rarelyChangeableVals.AddRange(new object[] {
                (BitField.Flag)(1L << 9),
                (BitField.Flag)(1L << 11),
                (BitField.Flag)(1L << 12),
                (BitField.Flag)(1L << 13),
                (BitField.Flag)(1L << 14),
                (BitField.Flag)(1L << 15),
                (BitField.Flag)(1L << 16),
                (BitField.Flag)(1L << 18),
                (BitField.Flag)(1L << 19),
                (BitField.Flag)(1L << 20),
                (BitField.Flag)(1L << 21),
                (BitField.Flag)(1L << 22),
                (BitField.Flag)(1L << 23),
                (BitField.Flag)(1L << 25),
                (BitField.Flag)(1L << 26),
                (BitField.Flag)(1L << 27),
                (BitField.Flag)(1L << 28),
                (BitField.Flag)(1L << 29)
            });
            rarelyChangeableVals.StartLnMessage(Node, Receiver);
	        return rarelyChangeableVals;
		}

		/// <summary>
		/// Both poll timers are stopped first, so no worker starts while the confirm command and
		/// the refresh run on the UI thread. The finally block restarts them whatever happens.
		/// </summary>
		private void btnQuitError_Click_1(object sender, EventArgs e) {
			try {
			    timerNowDatas.Enabled = false;
			    timerNowDatas.Stop();
			    timerAntiqueData.Enabled = false;
			    timerAntiqueData.Stop();

				Cursor.Current = Cursors.WaitCursor;
				btnQuitError.Enabled = false;
                ArrayList nodes = new ArrayList();
                // The command takes a list; here the list holds only this inverter's address, with
                // 0 as the second value.
                var nodeInfo = new LnNodeInfo(receiver, 0);
				nodes.Add(nodeInfo);
				// Whether or not the command reports success, the blink and the button are cleared
				// and the live values are refreshed at once. The next status shows the button
				// again if ErrorToQuit is still set. A failed refresh replaces node with the main
				// form's current one.
				if (this.node.CommandIgConfirmWarning(nodes)) {
                    timerFlashing.Stop();
					btnQuitError.Visible = false;
					try {
					    IgCurrentData cur = GetFrequentlyChangeableVals(@group.Equals("ZentralWechselrichter"));
                        ShowFrequentlyChangeableVals(cur);
					} catch (Exception ex) {
                        log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
                        frmMain cf = frmMain.myInstance;
                        this.node = cf.Node;
					}
				} else {
                    timerFlashing.Stop();
					btnQuitError.Visible = false;
					try {
					    IgCurrentData cur = GetFrequentlyChangeableVals(@group.Equals("ZentralWechselrichter"));
						ShowFrequentlyChangeableVals(cur);
					} catch (Exception ex) {
                        log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
					    frmMain cf = frmMain.myInstance;
					    this.node = cf.Node;
                    }
				}
			} finally {
			    timerNowDatas.Enabled = true;
				timerNowDatas.Start();
				timerAntiqueData.Enabled = true;
				timerAntiqueData.Start();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Order matters here. The isolation prefix is captured before any refresh, the three grid
		/// rows exist before values are written to them, and group is set before the first fetch
		/// and before the timers start.
		/// </summary>
		private void frmNowInv_Load(object sender, EventArgs e) {
            labelIsolation = lblIsolation.Text;

		    // A missing Devices.xml or an unknown device only leaves dev null, so the title keeps
		    // its designer text.
		    DeviceFactory devFac;
		    try {
				ResourceXML.InitializeResources();
				devFac = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
			} catch (Exception ex) {
			    devFac = null;
                log.Error("File Devices.xml could not be found" + ex.Message, ex);
			}
			Device dev = null;
			try {
			    if (devFac != null) {
			        dev = devFac.getDevice(receiver, LnDeviceType);
			    }
			} catch (Exception ex1) {
				dev = null;
                log.Error("Device " + receiver + " " + LnDeviceType + " could not be found: " + ex1.Message, ex1);
			}

		    ResourceText.InitializeResources();
			if (dev != null) {
                // The title shows the localized inverter word, receiver minus 96, and the device
                // name; for example, receiver 98 shows 2.
                lblTitle.Text = string.Format("{0} {1} - {2}", ResourceText.GetString("frmMain.Inverter"), receiver - 96, dev.Name);
			}
	
			loadInverterImage();
            dataGridViewCumulative.Rows.Add();
		    dataGridViewCumulative.Rows[day].Cells["PlaceholderColumn"].Value = ResourceText.GetString("Day");
            dataGridViewCumulative.Rows.Add();
            dataGridViewCumulative.Rows[year].Cells["PlaceholderColumn"].Value = ResourceText.GetString("year");
            dataGridViewCumulative.Rows.Add();
            dataGridViewCumulative.Rows[total].Cells["PlaceholderColumn"].Value = ResourceText.GetString("all");

		    // An empty group on failure keeps the later Equals calls from throwing and selects the
		    // shorter live request.
		    try {
		        group = GetDeviceGroup();
		    } catch (Exception ex) {
		        group = "";
		        log.Error("Device group could not be determined: " + ex.Message, ex);
		    }
			// Outside the "ZentralWechselrichter" group, all temperature and fan labels are
			// hidden.
			if (!@group.Equals("ZentralWechselrichter")) {
				lblAmbientTemp.Visible = false;
			    lblAmbientTempVal.Visible = false;
			    lblAmbientTempUnit.Visible = false;
				lblRotationBL.Visible = false;
			    lblRotationBLVal.Visible = false;
			    lblRotationBLUnit.Visible = false;
				lblRotationBR.Visible = false;
			    lblRotationBRVal.Visible = false;
			    lblRotationBRUnit.Visible = false;
				lblRotationFL.Visible = false;
			    lblRotationFLVal.Visible = false;
			    lblRotationFLUnit.Visible = false;
				lblRotationFR.Visible = false;
			    lblRotationFRVal.Visible = false;
			    lblRotationFRUnit.Visible = false;
			}

			// The first fill runs synchronously under a wait cursor. A failure is logged and the
			// timers still start, so the workers keep retrying.
			try {
				Cursor.Current = Cursors.WaitCursor;
				ShowFrequentlyChangeableVals(GetFrequentlyChangeableVals(@group.Equals("ZentralWechselrichter")));
				ShowRarelyChangeableVals(GetRarelyChangeableVals());
			} catch (Exception ex) {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
			} finally {
				Cursor.Current = Cursors.Default;
			}

			// The 5000 ms set here overrides any interval the first status just set; later status
			// refreshes set it again.
			timerNowDatas.Enabled = true;
			timerNowDatas.Interval = 5000;
			timerNowDatas.Start();
			timerAntiqueData.Enabled = true;
			timerAntiqueData.Interval = 60000;
			timerAntiqueData.Start();
		}

		/// <summary>
		/// Stopping and restarting around the toggle restarts the interval on each tick, and the
		/// finally block keeps the blink running even if the toggle throws.
		/// </summary>
		private void timerFlashing_Tick(object sender, EventArgs e) {
			try {
			    timerFlashing.Stop();
				// Aufleuchten des Laystatus - Controls
				if (lblState.Visible) {
					lblState.Visible = false;
				} else {
					lblState.Visible = true;
				}
			} finally {
			    timerFlashing.Start();
			}
		}

		/// <summary>
		/// CancelAsync only sets CancellationPending, so a running fetch continues; FormCloased
		/// tells the completion handlers to dispose instead of touching controls. The timers are
		/// disposed before base closing, so no new fetch is started.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			if (backgroundWorker1 != null) {
				backgroundWorker1.CancelAsync();
				FormCloased = true;
			}
			if (backgroundWorker2 != null) {
				backgroundWorker2.CancelAsync();
				FormCloased = true;
			}
			if (node != null)
                node = null;
			timerNowDatas.Dispose();
			timerAntiqueData.Dispose();
			timerFlashing.Dispose();
			base.OnClosing(e);
		}

		/// <summary>
		/// Skips the tick while the previous rare fetch is still running, so at most one runs at a
		/// time.
		/// </summary>
		private void timerAntiqueData_Tick(object sender, EventArgs e) {
			if (backgroundWorker2.IsBusy) return;
			backgroundWorker2.RunWorkerAsync();
		}

		/// <summary>
		/// Same guard for the live values; RunWorkerAsync would otherwise throw on a busy worker.
		/// </summary>
		private void timerNowDatas_Tick(object sender, EventArgs e) {
			if (backgroundWorker1.IsBusy) return;
			try {
			    backgroundWorker1.RunWorkerAsync();
			} catch (Exception ex) {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
			}
		}

		/// <summary>
		/// Runs off the UI thread. The cancellation check only marks the run as cancelled; the
		/// fetch still happens, and the completion handler then skips the display because Cancelled
		/// is true.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e) {
			if (backgroundWorker1.CancellationPending) {
				e.Cancel = true;
			}
			try {
				e.Result = GetFrequentlyChangeableVals(@group.Equals("ZentralWechselrichter"));
			} catch (ObjectDisposedException ex) {
				// Only ObjectDisposedException is handled here: it cancels the run and takes the
				// main form's Node for later runs. Other exceptions end up in e.Error and are
				// skipped by the completion handler.
				backgroundWorker1.CancelAsync();
				e.Cancel = true;
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
                frmMain cf = frmMain.myInstance;
				node = cf.Node;
			}
		}

		/// <summary>
		/// When the fetch ends, a closing form disposes the worker, and errors or cancelled runs
		/// show nothing; otherwise the result is displayed. An ObjectDisposedException during
		/// display swaps in the main form's Node and starts the worker again at once, instead of
		/// waiting for the timer.
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			try {
				if (FormCloased) {
				    backgroundWorker1.Dispose();
					return;
				}
				if (e.Error != null || e.Cancelled) {
                    return;
				}
				ShowFrequentlyChangeableVals(e.Result as IgCurrentData);
			} catch (ObjectDisposedException ex) {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
                frmMain cf = frmMain.myInstance;
				node = cf.Node;
				backgroundWorker1.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Like backgroundWorker1_DoWork, but for the rare values, and it catches every exception
		/// rather than only ObjectDisposedException.
		/// </summary>
		private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e) {
			if (backgroundWorker2.CancellationPending) {
				e.Cancel = true;
			}
			try {
				e.Result = GetRarelyChangeableVals();
			} catch (Exception ex) {
				backgroundWorker2.CancelAsync();
				e.Cancel = true;
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
                frmMain cf = frmMain.myInstance;
				node = cf.Node;
			}
		}

		/// <summary>
		/// Same flow as backgroundWorker1_RunWorkerCompleted, except that any display exception
		/// swaps the node and restarts the worker. ShowRarelyChangeableVals already catches errors
		/// for each value itself.
		/// </summary>
		private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			try {
				if (FormCloased) {
				    backgroundWorker2.Dispose();
					return;
				}
				if (e.Error != null || e.Cancelled) return;
			    ShowRarelyChangeableVals(e.Result as IgCurrentData);
			} catch (Exception ex) {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
			    frmMain cf = frmMain.myInstance;
				node = cf.Node;
			    backgroundWorker2.RunWorkerAsync();
			}
		}

		/// <summary>
		/// components owns the three timers and the two tooltips; the controls are disposed by the
		/// base form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls, applies localized text and layout from the form's resources, and
		/// wires the timer, worker, button and Load events. The grid column Name values set here
		/// are the keys used by the load*Values methods, so renaming a column turns those cell
		/// lookups into caught, logged exceptions.
		/// </summary>
		private void InitializeComponent() {
		    components = new System.ComponentModel.Container();
		    var resources = new ComponentResourceManager(typeof (frmNowInv));
		    var dataGridViewCellStyle = new DataGridViewCellStyle();
		    lblDayCashUnit = new Label();
		    lblDayCashValue = new Label();
		    lblYearCashUnit = new Label();
		    lblYearCashValue = new Label();
		    lblTotalCashUnit = new Label();
		    lblTotalCashValue = new Label();
		    lblDayEnergyUnit = new Label();
		    lblDayEnergyValue = new Label();
		    lblYearEnergyUnit = new Label();
		    lblYearEnergyValue = new Label();
		    lblTotalEnergyUnit = new Label();
		    lblTotalEnergyValue = new Label();
		    lblIsolationUnit = new Label();
		    lblIsolationValue = new Label();
		    lblImpedanzUnit = new Label();
		    lblImpedanzValue = new Label();
		    lblGridFreqUnit = new Label();
		    lblGridFreqValue = new Label();
		    lblAcCurrentUnit = new Label();
		    lblAcCurrentValue = new Label();
		    lblAcVoltageUnit = new Label();
		    lblAcVoltageValue = new Label();
		    lblAcPowerUnit = new Label();
		    lblAcPowerValue = new Label();
		    lblDcCurrentUnit = new Label();
		    lblDcCurrentValue = new Label();
		    lblDcVoltageUnit = new Label();
		    lblDcVoltageValue = new Label();
		    btnQuitError = new Button();
		    groupBox1 = new GroupBox();
		    dataGridViewCumulative = new DataGridView();
		    PlaceholderColumn = new DataGridViewTextBoxColumn();
		    EnergyColumn = new DataGridViewTextBoxColumn();
		    YieldColumn = new DataGridViewTextBoxColumn();
		    PowerColumn = new DataGridViewTextBoxColumn();
		    ACVoltageMaxColumn = new DataGridViewTextBoxColumn();
		    ACVoltageMinColumn = new DataGridViewTextBoxColumn();
		    DCVoltageMaxColumn = new DataGridViewTextBoxColumn();
		    OperationHoursColumn = new DataGridViewTextBoxColumn();
		    lblImpedanz = new Label();
		    lblState = new Label();
		    lblDayCash = new Label();
		    lblYearCash = new Label();
		    lblTotalCash = new Label();
		    lblDayEnergy = new Label();
		    lblYearEnergy = new Label();
		    lblTotalEnergy = new Label();
		    lblIsolation = new Label();
		    lblDcVoltage = new Label();
		    lblDcCurrent = new Label();
		    lblGridFreq = new Label();
		    lblAcVoltage = new Label();
		    lblAcCurrent = new Label();
		    lblAcPower = new Label();
		    timerNowDatas = new Timer(components);
		    timerAntiqueData = new Timer(components);
		    timerFlashing = new Timer(components);
		    backgroundWorker1 = new BackgroundWorker();
		    backgroundWorker2 = new BackgroundWorker();
		    lblAmbientTemp = new Label();
		    lblRotationFL = new Label();
		    lblRotationFR = new Label();
		    lblRotationBL = new Label();
		    lblRotationBR = new Label();
		    lblAmbientTempVal = new Label();
		    lblAmbientTempUnit = new Label();
		    lblRotationFLVal = new Label();
		    lblRotationFRVal = new Label();
		    lblRotationBLVal = new Label();
		    lblRotationBRVal = new Label();
		    lblRotationFLUnit = new Label();
		    lblRotationFRUnit = new Label();
		    lblRotationBLUnit = new Label();
		    lblRotationBRUnit = new Label();
		    toolTipACVoltage = new ToolTip(components);
		    toolTipACCur = new ToolTip(components);
		    pictureBox1 = new PictureBox();
		    pictBoxElectricMeter = new PictureBox();
		    pictBoxInverter = new PictureBox();
		    lblTitle = new Label();
		    groupBox1.SuspendLayout();
		    (dataGridViewCumulative as ISupportInitialize).BeginInit();
		    (pictureBox1 as ISupportInitialize).BeginInit();
		    (pictBoxElectricMeter as ISupportInitialize).BeginInit();
		    (pictBoxInverter as ISupportInitialize).BeginInit();
		    SuspendLayout();
		    resources.ApplyResources(lblDayCashUnit, "lblDayCashUnit");
		    lblDayCashUnit.Name = "lblDayCashUnit";
		    resources.ApplyResources(lblDayCashValue, "lblDayCashValue");
		    lblDayCashValue.Name = "lblDayCashValue";
		    resources.ApplyResources(lblYearCashUnit, "lblYearCashUnit");
		    lblYearCashUnit.Name = "lblYearCashUnit";
		    resources.ApplyResources(lblYearCashValue, "lblYearCashValue");
		    lblYearCashValue.Name = "lblYearCashValue";
		    resources.ApplyResources(lblTotalCashUnit, "lblTotalCashUnit");
		    lblTotalCashUnit.Name = "lblTotalCashUnit";
		    resources.ApplyResources(lblTotalCashValue, "lblTotalCashValue");
		    lblTotalCashValue.Name = "lblTotalCashValue";
		    resources.ApplyResources(lblDayEnergyUnit, "lblDayEnergyUnit");
		    lblDayEnergyUnit.Name = "lblDayEnergyUnit";
		    resources.ApplyResources(lblDayEnergyValue, "lblDayEnergyValue");
		    lblDayEnergyValue.Name = "lblDayEnergyValue";
		    resources.ApplyResources(lblYearEnergyUnit, "lblYearEnergyUnit");
		    lblYearEnergyUnit.Name = "lblYearEnergyUnit";
		    resources.ApplyResources(lblYearEnergyValue, "lblYearEnergyValue");
		    lblYearEnergyValue.Name = "lblYearEnergyValue";
		    resources.ApplyResources(lblTotalEnergyUnit, "lblTotalEnergyUnit");
		    lblTotalEnergyUnit.Name = "lblTotalEnergyUnit";
		    lblTotalEnergyValue.BackColor = Color.White;
		    resources.ApplyResources(lblTotalEnergyValue, "lblTotalEnergyValue");
		    lblTotalEnergyValue.Name = "lblTotalEnergyValue";
		    resources.ApplyResources(lblIsolationUnit, "lblIsolationUnit");
		    lblIsolationUnit.Name = "lblIsolationUnit";
		    resources.ApplyResources(lblIsolationValue, "lblIsolationValue");
		    lblIsolationValue.Name = "lblIsolationValue";
		    resources.ApplyResources(lblImpedanzUnit, "lblImpedanzUnit");
		    lblImpedanzUnit.Name = "lblImpedanzUnit";
		    resources.ApplyResources(lblImpedanzValue, "lblImpedanzValue");
		    lblImpedanzValue.Name = "lblImpedanzValue";
		    resources.ApplyResources(lblGridFreqUnit, "lblGridFreqUnit");
		    lblGridFreqUnit.Name = "lblGridFreqUnit";
		    resources.ApplyResources(lblGridFreqValue, "lblGridFreqValue");
		    lblGridFreqValue.Name = "lblGridFreqValue";
		    resources.ApplyResources(lblAcCurrentUnit, "lblAcCurrentUnit");
		    lblAcCurrentUnit.Name = "lblAcCurrentUnit";
		    resources.ApplyResources(lblAcCurrentValue, "lblAcCurrentValue");
		    lblAcCurrentValue.Name = "lblAcCurrentValue";
		    resources.ApplyResources(lblAcVoltageUnit, "lblAcVoltageUnit");
		    lblAcVoltageUnit.Name = "lblAcVoltageUnit";
		    resources.ApplyResources(lblAcVoltageValue, "lblAcVoltageValue");
		    lblAcVoltageValue.Name = "lblAcVoltageValue";
		    resources.ApplyResources(lblAcPowerUnit, "lblAcPowerUnit");
		    lblAcPowerUnit.Name = "lblAcPowerUnit";
		    resources.ApplyResources(lblAcPowerValue, "lblAcPowerValue");
		    lblAcPowerValue.Name = "lblAcPowerValue";
		    resources.ApplyResources(lblDcCurrentUnit, "lblDcCurrentUnit");
		    lblDcCurrentUnit.Name = "lblDcCurrentUnit";
		    resources.ApplyResources(lblDcCurrentValue, "lblDcCurrentValue");
		    lblDcCurrentValue.Name = "lblDcCurrentValue";
		    resources.ApplyResources(lblDcVoltageUnit, "lblDcVoltageUnit");
		    lblDcVoltageUnit.Name = "lblDcVoltageUnit";
		    resources.ApplyResources(lblDcVoltageValue, "lblDcVoltageValue");
		    lblDcVoltageValue.Name = "lblDcVoltageValue";
		    btnQuitError.BackColor = SystemColors.Control;
		    resources.ApplyResources(btnQuitError, "btnQuitError");
		    btnQuitError.Name = "btnQuitError";
		    btnQuitError.UseVisualStyleBackColor = false;
		    btnQuitError.Click += btnQuitError_Click_1;
		    groupBox1.Controls.Add(dataGridViewCumulative);
		    resources.ApplyResources(groupBox1, "groupBox1");
		    groupBox1.Name = "groupBox1";
		    groupBox1.TabStop = false;
		    dataGridViewCumulative.AllowUserToAddRows = false;
		    dataGridViewCumulative.AllowUserToDeleteRows = false;
		    dataGridViewCumulative.AllowUserToResizeColumns = false;
		    dataGridViewCumulative.AllowUserToResizeRows = false;
		    dataGridViewCumulative.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
		    dataGridViewCumulative.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
		    dataGridViewCumulative.BackgroundColor = Color.White;
		    dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
		    dataGridViewCellStyle.BackColor = Color.FromArgb(192, 208, 224);
		    dataGridViewCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f,
		        FontStyle.Regular, GraphicsUnit.Point, 0);
		    dataGridViewCellStyle.ForeColor = SystemColors.WindowText;
		    dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
		    dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
		    dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
		    dataGridViewCumulative.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
		    dataGridViewCumulative.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		    dataGridViewCumulative.Columns.AddRange(new DataGridViewColumn[] {
		        PlaceholderColumn,
		        EnergyColumn,
		        YieldColumn,
		        PowerColumn,
		        ACVoltageMaxColumn,
		        ACVoltageMinColumn,
		        DCVoltageMaxColumn,
		        OperationHoursColumn
		    });
		    resources.ApplyResources(dataGridViewCumulative, "dataGridViewCumulative");
		    dataGridViewCumulative.Name = "dataGridViewCumulative";
		    dataGridViewCumulative.ReadOnly = true;
		    dataGridViewCumulative.RowHeadersVisible = false;
		    dataGridViewCumulative.SelectionMode = DataGridViewSelectionMode.CellSelect;
		    dataGridViewCumulative.ShowEditingIcon = false;
		    dataGridViewCumulative.StandardTab = true;
		    PlaceholderColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
		    resources.ApplyResources(PlaceholderColumn, "PlaceholderColumn");
		    PlaceholderColumn.Name = "PlaceholderColumn";
		    PlaceholderColumn.ReadOnly = true;
		    EnergyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
		    resources.ApplyResources(EnergyColumn, "EnergyColumn");
		    EnergyColumn.Name = "EnergyColumn";
		    EnergyColumn.ReadOnly = true;
		    resources.ApplyResources(YieldColumn, "YieldColumn");
		    YieldColumn.Name = "YieldColumn";
		    YieldColumn.ReadOnly = true;
		    resources.ApplyResources(PowerColumn, "PowerColumn");
		    PowerColumn.Name = "PowerColumn";
		    PowerColumn.ReadOnly = true;
		    ACVoltageMaxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
		    resources.ApplyResources(ACVoltageMaxColumn, "ACVoltageMaxColumn");
		    ACVoltageMaxColumn.Name = "ACVoltageMaxColumn";
		    ACVoltageMaxColumn.ReadOnly = true;
		    resources.ApplyResources(ACVoltageMinColumn, "ACVoltageMinColumn");
		    ACVoltageMinColumn.Name = "ACVoltageMinColumn";
		    ACVoltageMinColumn.ReadOnly = true;
		    resources.ApplyResources(DCVoltageMaxColumn, "DCVoltageMaxColumn");
		    DCVoltageMaxColumn.Name = "DCVoltageMaxColumn";
		    DCVoltageMaxColumn.ReadOnly = true;
		    resources.ApplyResources(OperationHoursColumn, "OperationHoursColumn");
		    OperationHoursColumn.Name = "OperationHoursColumn";
		    OperationHoursColumn.ReadOnly = true;
		    resources.ApplyResources(lblImpedanz, "lblImpedanz");
		    lblImpedanz.Name = "lblImpedanz";
		    resources.ApplyResources(lblState, "lblState");
		    lblState.ForeColor = SystemColors.ControlText;
		    lblState.Name = "lblState";
		    resources.ApplyResources(lblDayCash, "lblDayCash");
		    lblDayCash.Name = "lblDayCash";
		    resources.ApplyResources(lblYearCash, "lblYearCash");
		    lblYearCash.Name = "lblYearCash";
		    resources.ApplyResources(lblTotalCash, "lblTotalCash");
		    lblTotalCash.Name = "lblTotalCash";
		    resources.ApplyResources(lblDayEnergy, "lblDayEnergy");
		    lblDayEnergy.Name = "lblDayEnergy";
		    resources.ApplyResources(lblYearEnergy, "lblYearEnergy");
		    lblYearEnergy.Name = "lblYearEnergy";
		    resources.ApplyResources(lblTotalEnergy, "lblTotalEnergy");
		    lblTotalEnergy.Name = "lblTotalEnergy";
		    resources.ApplyResources(lblIsolation, "lblIsolation");
		    lblIsolation.Name = "lblIsolation";
		    resources.ApplyResources(lblDcVoltage, "lblDcVoltage");
		    lblDcVoltage.Name = "lblDcVoltage";
		    resources.ApplyResources(lblDcCurrent, "lblDcCurrent");
		    lblDcCurrent.Name = "lblDcCurrent";
		    resources.ApplyResources(lblGridFreq, "lblGridFreq");
		    lblGridFreq.Name = "lblGridFreq";
		    resources.ApplyResources(lblAcVoltage, "lblAcVoltage");
		    lblAcVoltage.Name = "lblAcVoltage";
		    resources.ApplyResources(lblAcCurrent, "lblAcCurrent");
		    lblAcCurrent.Name = "lblAcCurrent";
		    resources.ApplyResources(lblAcPower, "lblAcPower");
		    lblAcPower.Name = "lblAcPower";
		    timerNowDatas.Tick += timerNowDatas_Tick;
		    timerAntiqueData.Tick += timerAntiqueData_Tick;
		    timerFlashing.Tick += timerFlashing_Tick;
		    backgroundWorker1.WorkerSupportsCancellation = true;
		    backgroundWorker1.DoWork += backgroundWorker1_DoWork;
		    backgroundWorker1.RunWorkerCompleted += backgroundWorker1_RunWorkerCompleted;
		    backgroundWorker2.WorkerSupportsCancellation = true;
		    backgroundWorker2.DoWork += backgroundWorker2_DoWork;
		    backgroundWorker2.RunWorkerCompleted += backgroundWorker2_RunWorkerCompleted;
		    resources.ApplyResources(lblAmbientTemp, "lblAmbientTemp");
		    lblAmbientTemp.Name = "lblAmbientTemp";
		    resources.ApplyResources(lblRotationFL, "lblRotationFL");
		    lblRotationFL.Name = "lblRotationFL";
		    resources.ApplyResources(lblRotationFR, "lblRotationFR");
		    lblRotationFR.Name = "lblRotationFR";
		    resources.ApplyResources(lblRotationBL, "lblRotationBL");
		    lblRotationBL.Name = "lblRotationBL";
		    resources.ApplyResources(lblRotationBR, "lblRotationBR");
		    lblRotationBR.Name = "lblRotationBR";
		    resources.ApplyResources(lblAmbientTempVal, "lblAmbientTempVal");
		    lblAmbientTempVal.Name = "lblAmbientTempVal";
		    resources.ApplyResources(lblAmbientTempUnit, "lblAmbientTempUnit");
		    lblAmbientTempUnit.Name = "lblAmbientTempUnit";
		    resources.ApplyResources(lblRotationFLVal, "lblRotationFLVal");
		    lblRotationFLVal.Name = "lblRotationFLVal";
		    resources.ApplyResources(lblRotationFRVal, "lblRotationFRVal");
		    lblRotationFRVal.Name = "lblRotationFRVal";
		    resources.ApplyResources(lblRotationBLVal, "lblRotationBLVal");
		    lblRotationBLVal.Name = "lblRotationBLVal";
		    resources.ApplyResources(lblRotationBRVal, "lblRotationBRVal");
		    lblRotationBRVal.Name = "lblRotationBRVal";
		    resources.ApplyResources(lblRotationFLUnit, "lblRotationFLUnit");
		    lblRotationFLUnit.Name = "lblRotationFLUnit";
		    resources.ApplyResources(lblRotationFRUnit, "lblRotationFRUnit");
		    lblRotationFRUnit.Name = "lblRotationFRUnit";
		    resources.ApplyResources(lblRotationBLUnit, "lblRotationBLUnit");
		    lblRotationBLUnit.Name = "lblRotationBLUnit";
		    resources.ApplyResources(lblRotationBRUnit, "lblRotationBRUnit");
		    lblRotationBRUnit.Name = "lblRotationBRUnit";
		    pictureBox1.Image = Resources.Module1;
		    resources.ApplyResources(pictureBox1, "pictureBox1");
		    pictureBox1.Name = "pictureBox1";
		    pictureBox1.TabStop = false;
		    pictBoxElectricMeter.Image = Resources.Zähler_klein_neu;
		    resources.ApplyResources(pictBoxElectricMeter, "pictBoxElectricMeter");
		    pictBoxElectricMeter.Name = "pictBoxElectricMeter";
		    pictBoxElectricMeter.TabStop = false;
		    pictBoxInverter.Image = Resources.Wechselrichter;
		    resources.ApplyResources(pictBoxInverter, "pictBoxInverter");
		    pictBoxInverter.Name = "pictBoxInverter";
		    pictBoxInverter.TabStop = false;
		    resources.ApplyResources(lblTitle, "lblTitle");
		    lblTitle.ForeColor = Color.Red;
		    lblTitle.Name = "lblTitle";
		    AutoScaleMode = AutoScaleMode.Inherit;
		    resources.ApplyResources(this, "$this");
		    BackColor = Color.White;
		    ControlBox = false;
		    Controls.Add(lblTitle);
		    Controls.Add(lblRotationBRUnit);
		    Controls.Add(lblRotationBLUnit);
		    Controls.Add(lblRotationFRUnit);
		    Controls.Add(lblRotationFLUnit);
		    Controls.Add(lblRotationBRVal);
		    Controls.Add(lblRotationBLVal);
		    Controls.Add(lblRotationFRVal);
		    Controls.Add(lblRotationFLVal);
		    Controls.Add(lblAmbientTempUnit);
		    Controls.Add(lblAmbientTempVal);
		    Controls.Add(lblRotationBR);
		    Controls.Add(lblRotationBL);
		    Controls.Add(lblRotationFR);
		    Controls.Add(lblRotationFL);
		    Controls.Add(lblAmbientTemp);
		    Controls.Add(pictureBox1);
		    Controls.Add(lblDayCashUnit);
		    Controls.Add(lblDayCashValue);
		    Controls.Add(lblYearCashUnit);
		    Controls.Add(lblYearCashValue);
		    Controls.Add(lblTotalCashUnit);
		    Controls.Add(lblTotalCashValue);
		    Controls.Add(lblDayEnergyUnit);
		    Controls.Add(lblDayEnergyValue);
		    Controls.Add(lblYearEnergyUnit);
		    Controls.Add(lblYearEnergyValue);
		    Controls.Add(lblTotalEnergyUnit);
		    Controls.Add(lblTotalEnergyValue);
		    Controls.Add(lblIsolationUnit);
		    Controls.Add(lblIsolationValue);
		    Controls.Add(lblImpedanzUnit);
		    Controls.Add(lblImpedanzValue);
		    Controls.Add(lblGridFreqUnit);
		    Controls.Add(lblGridFreqValue);
		    Controls.Add(lblAcCurrentUnit);
		    Controls.Add(lblAcCurrentValue);
		    Controls.Add(lblAcVoltageUnit);
		    Controls.Add(lblAcVoltageValue);
		    Controls.Add(lblAcPowerUnit);
		    Controls.Add(lblAcPowerValue);
		    Controls.Add(lblDcCurrentUnit);
		    Controls.Add(lblDcCurrentValue);
		    Controls.Add(lblDcVoltageUnit);
		    Controls.Add(lblDcVoltageValue);
		    Controls.Add(pictBoxElectricMeter);
		    Controls.Add(pictBoxInverter);
		    Controls.Add(btnQuitError);
		    Controls.Add(groupBox1);
		    Controls.Add(lblImpedanz);
		    Controls.Add(lblState);
		    Controls.Add(lblDayCash);
		    Controls.Add(lblYearCash);
		    Controls.Add(lblTotalCash);
		    Controls.Add(lblDayEnergy);
		    Controls.Add(lblYearEnergy);
		    Controls.Add(lblTotalEnergy);
		    Controls.Add(lblIsolation);
		    Controls.Add(lblDcVoltage);
		    Controls.Add(lblDcCurrent);
		    Controls.Add(lblGridFreq);
		    Controls.Add(lblAcVoltage);
		    Controls.Add(lblAcCurrent);
		    Controls.Add(lblAcPower);
		    Name = "frmNowInv";
		    ShowIcon = false;
		    WindowState = FormWindowState.Maximized;
		    Load += frmNowInv_Load;
		    groupBox1.ResumeLayout(false);
		    (dataGridViewCumulative as ISupportInitialize).EndInit();
		    (pictureBox1 as ISupportInitialize).EndInit();
		    (pictBoxElectricMeter as ISupportInitialize).EndInit();
		    (pictBoxInverter as ISupportInitialize).EndInit();
		    ResumeLayout(false);
		    PerformLayout();
		}
	}
}
