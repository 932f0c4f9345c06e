/*
 * Shows a start page for a list of PV systems. It has two labels for the system count and the
 * summed peak power, an optional user image, and two charts: one column series per system for the
 * current month, and spline curves over the last three days. Loading runs as a fixed chain. Load
 * fills the labels and starts the month worker, and the month completion handler draws that chart
 * and then starts the three-day worker. Each worker builds its DrawParkObject list off the UI
 * thread, and its completion handler draws the chart, sets the title and scales the points.
 */
using Dundas.Charting.WinControl;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmStartsiteSolarAccess : Form
    {
        /// <summary>
        /// Set by the caller through ListSystems. Load reads its Count without a null check, so it
        /// must be assigned before the form loads.
        /// </summary>
        private List<DBPVSystem> _listSystems;
        private PointOfView m_view;
        private ParkView m_pView;
        /// <summary>
        /// Wraps chartActualMonth. DrawMonthChart fills its Park list with one DrawParkObject per
        /// system that has inverter devices.
        /// </summary>
        private ChartStuff cStuff;
        /// <summary>
        /// First day of the current month, set by DrawMonthChart on the worker thread and read by
        /// SetMonthChartTitle in the completion handler.
        /// </summary>
        private DateTime selDate;
        /// <summary>
        /// Midnight two days before today. Together with today it bounds the three-day series and
        /// appears in that chart's title.
        /// </summary>
        private DateTime DayBeforeYesterday;
        private DateTime today;
        /// <summary>
        /// Wraps chartLastThreeDays and is filled by DrawThreeDaysChart, the same way cStuff is
        /// filled for the month.
        /// </summary>
        private ChartStuff cStuffDay;
        private Properties.Settings userSettings;

        public frmStartsiteSolarAccess()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the park view.
        /// </summary>
        /// <value>The park view.</value>
        public ParkView pView 
        {
            get { return m_pView; }
            set { m_pView = value; }  
        }

        /// <summary>
        /// Gets or sets the list systems.
        /// </summary>
        /// <value>The list systems.</value>
        public List<DBPVSystem> ListSystems
        {
            get { return _listSystems; }
            set { _listSystems = value; }
        }

        /// <summary>
        /// Replaces the designer's picture with the file named by the StartsiteImage setting. If
        /// the settings can't be read, the path is empty or the bitmap fails to load, the designer
        /// image stays.
        /// </summary>
        private void loadUserImage()
        {
            string _filename;

            try
            {
                userSettings = new Torvavel.Solar.DatCom.SolarAccess.Properties.Settings();
                _filename = userSettings.StartsiteImage;
            }
            catch (Exception e)
            {
                return;
            }

            if (!string.IsNullOrEmpty(_filename))
            {
                try
                {
#pragma warning disable CA2000 // Objekte verwerfen, bevor Bereich verloren geht
                    pictureBox1.Image = new Bitmap(_filename);
#pragma warning restore CA2000 // Objekte verwerfen, bevor Bereich verloren geht
                }
                catch (Exception e) { /* image not found. do nothing!*/ }
            }
        }

        /// <summary>
        /// Scales each month data point in place by its system's Multiplicator, rounded to two
        /// places: 12.345 with a multiplicator of 1.5 gives 18.5175, stored as 18.52. A failure
        /// stops that system's loop, so points already scaled keep the new value, and the next
        /// system is still handled.
        /// </summary>
        private void HandleMonthMultiplicator()
        {
            // Multiplikatoren
            foreach (DrawParkObject dpo in this.cStuff.Park)
            {
                try
                {
                    foreach (DataPoint dp in dpo.SeriesPoints)
                    {
                        dp.YValues[0] = Math.Round((dp.YValues[0] * dpo.PVSystem.Multiplicator), 2);
                    }
                }
                catch (Exception e) { /* Multiplikator Tabellenspalte nicht vorhanden => Do Nothing */ }
            }
        }

        /// <summary>
        /// Same in-place scaling and rounding as HandleMonthMultiplicator, applied to the three-day
        /// chart's points.
        /// </summary>
        private void HandleThreeDaysMultiplicator()
        {
            // Multiplikatoren
            foreach (DrawParkObject dpo in this.cStuffDay.Park)
            {
                try
                {
                    foreach (DataPoint dp in dpo.SeriesPoints)
                    {
                        dp.YValues[0] = Math.Round((dp.YValues[0] * dpo.PVSystem.Multiplicator), 2);
                    }
                }
                catch (Exception e) { /* Multiplikator Tabellenspalte nicht vorhanden => Do Nothing */ }
            }
        }

        #region UI Methods

        /// <summary>
        /// Runs on the UI thread before either worker starts, so both ChartStuff instances exist
        /// before the Draw methods add to their Park lists.
        /// </summary>
        private void frmStartsiteSolarAccess_Load(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();

            loadUserImage();

            this.chartActualMonth.PaletteCustomColors = ChartColors.GetPaletteCustomColors();
            this.cStuff = new ChartStuff(this.chartActualMonth);

            this.chartLastThreeDays.PaletteCustomColors = ChartColors.GetPaletteCustomColors();
            this.cStuffDay = new ChartStuff(this.chartLastThreeDays);

            // Appends to the caption loaded from resources, so the count follows the designer
            // text.
            this.lblNoOfSystems.Text += string.Format(" {0}", this.ListSystems.Count);

            double overallKWP = 0.0;

            // Sums peak power over every device of every system. If a system's device list throws,
            // the devices summed before the throw still count and the loop moves on to the next
            // system.
            foreach (DBPVSystem pvSystem in ListSystems)
            {
                try
                {
                    foreach (DBDevice device in pvSystem.Devices)
                    {
                        overallKWP += device.KWPeak;
                    }
                }
                catch (Exception ex) { /* Do Nothing */ }
            }

            // The total is divided by 1000 before display, so devices of 4000 and 3500 show as 7.5
            // kWp.
            overallKWP /= 1000;

            this.lblOverallKWP.Text += string.Format(" {0} {1}", overallKWP, ResourceText.GetString("kWp"));

            // Only the month worker starts here. The three-day worker is started only from the
            // month completion handler, so the two never run at the same time.
            this.backgrdWorkerMonth.RunWorkerAsync();

        }

        /// <summary>
        /// Draws the Chart Three Days.
        /// </summary>
        private void DrawThreeDaysChart()
        {
            this.m_view = PointOfView.ThreeDays;

            // Runs on the worker thread. The range goes from midnight two days ago to midnight
            // tomorrow, covering three whole days: on the 10th it runs from the 8th 00:00 to the
            // 11th 00:00.
            this.DayBeforeYesterday = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            this.DayBeforeYesterday = this.DayBeforeYesterday.AddDays(-2);
            this.today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            foreach (DBPVSystem pvSystem in ListSystems)
            {
                try
                {
                    // A system without inverter devices gets no series. A system that throws is
                    // left out without affecting the others.
                    if (pvSystem.InverterDevices.Count > 0)
                    {
                        DrawParkObject dpo = new DrawParkObject(pvSystem, this.DayBeforeYesterday, this.today.AddDays(1));
                        dpo.XAxisInterval = 6;
                        this.cStuffDay.HasSecondXAxisLabel = true;

                        dpo.SerieType = Dundas.Charting.WinControl.SeriesChartType.Spline;
                        this.cStuffDay.Park.Add(dpo);
                    }
                }
                catch (Exception ex) { /* ignore this system. Nothing have been submitted */ }
            }
        }

        /// <summary>
        /// Draws the Chart Month.
        /// </summary>
        private void DrawMonthChart()
        {
            // Runs on the worker thread. SetStartEndDate derives each system's range from selDate,
            // the first of the current month, and the Month view.
            this.m_view = PointOfView.Month;

            this.selDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            pView = ParkView.Month;

            foreach (DBPVSystem pvSystem in ListSystems)
            {
                try
                {
                    if (pvSystem.InverterDevices.Count > 0)
                    {
                        DrawParkObject dpo = new DrawParkObject(pvSystem, 0);

                        dpo.SetStartEndDate(this.selDate, this.m_view);

                        dpo.SerieType = Dundas.Charting.WinControl.SeriesChartType.Column;
                        this.cStuff.Park.Add(dpo);
                    }
                }
                catch (Exception ex) { /* ignore this system. Nothing have been submitted */ }
            }
        }

        /// <summary>
        /// Sets the Month Chart title.
        /// </summary>
        private void SetMonthChartTitle()
        {
            // "MMMM yyyy" gives the full month name and four-digit year in the current culture.
            this.lblMonthChartTitle.Text = string.Format("{0} - {1}", ResourceText.GetString("SystemOverview"), selDate.ToString("MMMM yyyy"));
        }

        /// <summary>
        /// Sets the Three Days Chart title.
        /// </summary>
        private void SetThreeDaysChartTitle()
        {
            // Shows the first and last day plotted, using the same dates the series were built
            // with.
            this.lblThreeDaysChartTitle.Text = string.Format("{0} - {1} - {2}", ResourceText.GetString("SystemOverview"), DayBeforeYesterday.ToShortDateString(), today.ToShortDateString());
        }

        #endregion

        #region Background Worker

        /// <summary>
        /// Exceptions are swallowed here, so the completion handler still runs and draws whatever
        /// systems were added before the failure.
        /// </summary>
        private void backgrdWorkerMonth_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DrawMonthChart();
            }
            catch (Exception ex) { /* bgWorker Exception => Do Nothing */ }
        }

        private void backgrdWorkerThreeDays_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DrawThreeDaysChart();
            }
            catch (Exception ex) { /* bgWorker Exception => Do Nothing */ }
        }

        /// <summary>
        /// If drawing or setting the title throws, the handler returns before scaling, so
        /// multiplicators are applied only after a successful draw.
        /// </summary>
        private void backgrdWorkerThreeDays_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.cStuffDay.DrawParkObject(false, false, false, true);
                SetThreeDaysChartTitle();
            }
            catch (Exception ex) { return; }

            // Allgemeine Multiplikatoren
            try
            {
                HandleThreeDaysMultiplicator();
            }
            catch (Exception ex) { /* Do Nothing */ }
        }

        /// <summary>
        /// Draws the month chart, then starts the three-day worker whether or not scaling throws.
        /// Drawing and setting the title are not inside a try, so an exception there leaves the
        /// handler before the three-day worker is started.
        /// </summary>
        private void backgrdWorkerMonth_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.cStuff.DrawParkObject(false, false, false, true);
            SetMonthChartTitle();

            // Allgemeine Multiplikatoren
            try
            {
                HandleMonthMultiplicator();
            }
            catch (Exception ex)
            {
                this.backgrdWorkerThreeDays.RunWorkerAsync();
                return;
            }
            this.backgrdWorkerThreeDays.RunWorkerAsync();
        }

        #endregion

        #region Maximize & Reset Chart
        /// <summary>
        /// A right-click resets the X-axis zoom of the Default chart area, but only when it is
        /// zoomed. Other buttons do nothing.
        /// </summary>
        private void chartLastThreeDays_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) //right-click
            {
                if (chartLastThreeDays.ChartAreas["Default"].AxisX.View.IsZoomed)
                {
                    chartLastThreeDays.ChartAreas["Default"].AxisX.View.ZoomReset();
                }
            }
        }

        /// <summary>
        /// Same right-click zoom reset, for the month chart.
        /// </summary>
        private void chartActualMonth_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) //right-click
            {
                if (chartActualMonth.ChartAreas["Default"].AxisX.View.IsZoomed)
                {
                    chartActualMonth.ChartAreas["Default"].AxisX.View.ZoomReset();
                }
            }
        }

        #endregion



    }
}
