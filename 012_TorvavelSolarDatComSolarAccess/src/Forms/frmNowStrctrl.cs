/*
 * Shows the present current per line for five measuring channels of the selected receiver as a bar
 * chart, along with the last recorded error for that receiver. On load the form reads the line
 * count of each channel and the milliampere readings from the Node plugin. It converts the
 * readings to amperes per line, draws the chart, then starts a 10-second timer. Each tick runs a
 * background worker that marshals back to the UI thread and redraws from fresh readings. The
 * fields lines and amperes are shared by loading, drawing and the tooltip handler, and Node and
 * Receiver must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;
using log4net;
using Dundas.Charting.WinControl;
using Dundas.Charting;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Fenster für anzeigen der aktuellen Strings (stingcom)
    /// </summary>
    public class frmNowStrctrl : Form
    {
   
        #region Members

        /// <summary>
        /// Selectors passed to StrctrlGetCurrentsum in the tooltip handler; their results are
        /// appended in this order, so day, year and total sums begin at offsets 0, 5 and 10.
        /// </summary>
        internal const byte daySum = 0;
        internal const byte yearSum = 1;
        internal const byte totalSum = 2;

        private System.ComponentModel.IContainer components;
        private Timer timNow;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private Panel panel2;
        private Label lblTitle;
        private Panel panel3;
        private GroupBox grpBoxAnalyse;
        private Label lblMedianValue;
        private Label lblMedian;
        private Label lblMC5Percent;
        private Label lblMC4Percent;
        private Label lblMC3Percent;
        private Label lblMC2Percent;
        private Label lblMC1Percent;
        private Label lblMC5Value;
        private Label lblMC4Value;
        private Label lblMC3Value;
        private Label lblMC2Value;
        private Label lblMC1Value;
        private Label lblMeasuringChannel3;
        private Label lblMeasuringChannel4;
        private Label lblMeasuringChannel5;
        private Label lblMeasuringChannel2;
        private Label lblMeasuringChannel1;
        private Label lblDate;
        private Panel panel1;
        private Chart chartNowStrctrl;
        /// <summary>
        /// Line count per channel, used as the divisor in CalcValues and read by the tooltip. It
        /// starts as five zeros and stays so until a configuration read succeeds, in which case
        /// every channel yields -1.
        /// </summary>
        private int[] lines = new int[5];
        private byte receiver;
        private ISolarAccessPlugin node;
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Current per channel in amperes; null until the first successful reading, which Load
        /// checks before drawing.
        /// </summary>
        private double[] amperes;
        /// <summary>
        /// Number format of the current thread's culture, captured in Load before any conversion
        /// uses it.
        /// </summary>
        private System.Globalization.NumberFormatInfo ni;
        private StrctrlLastError lastError;

        #endregion

        #region Constructor
        /// <summary>
        /// initialisiing Strctrl
        /// </summary>
        public frmNowStrctrl()
        {
            //
            // Required for Windows Form Desinger support
            //
            InitializeComponent();
        }
        #endregion Constructor

        #region Destructor
        /// <summary>
        /// Destroying all the ressources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Destructor

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(frmNowStrctrl));
            var chartArea1 = new ChartArea();
            var legend1 = new Legend();
            var series1 = new Series();
            var series2 = new Series();
            timNow = new Timer(components);
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            panel2 = new Panel();
            lblTitle = new Label();
            panel3 = new Panel();
            grpBoxAnalyse = new GroupBox();
            lblMedianValue = new Label();
            lblMedian = new Label();
            lblMC5Percent = new Label();
            lblMC4Percent = new Label();
            lblMC3Percent = new Label();
            lblMC2Percent = new Label();
            lblMC1Percent = new Label();
            lblMC5Value = new Label();
            lblMC4Value = new Label();
            lblMC3Value = new Label();
            lblMC2Value = new Label();
            lblMC1Value = new Label();
            lblMeasuringChannel3 = new Label();
            lblMeasuringChannel4 = new Label();
            lblMeasuringChannel5 = new Label();
            lblMeasuringChannel2 = new Label();
            lblMeasuringChannel1 = new Label();
            lblDate = new Label();
            panel1 = new Panel();
            chartNowStrctrl = new Chart();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            grpBoxAnalyse.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)chartNowStrctrl).BeginInit();
            SuspendLayout();
            // 
            // timNow
            // 
            timNow.Tick += new EventHandler(timNow_Tick);
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            // 
            // panel2
            // 
            panel2.Controls.Add(lblTitle);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // lblTitle
            // 
            resources.ApplyResources(lblTitle, "lblTitle");
            lblTitle.ForeColor = Color.Red;
            lblTitle.Name = "lblTitle";
            // 
            // panel3
            // 
            panel3.Controls.Add(grpBoxAnalyse);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // grpBoxAnalyse
            // 
            grpBoxAnalyse.Controls.Add(lblMedianValue);
            grpBoxAnalyse.Controls.Add(lblMedian);
            grpBoxAnalyse.Controls.Add(lblMC5Percent);
            grpBoxAnalyse.Controls.Add(lblMC4Percent);
            grpBoxAnalyse.Controls.Add(lblMC3Percent);
            grpBoxAnalyse.Controls.Add(lblMC2Percent);
            grpBoxAnalyse.Controls.Add(lblMC1Percent);
            grpBoxAnalyse.Controls.Add(lblMC5Value);
            grpBoxAnalyse.Controls.Add(lblMC4Value);
            grpBoxAnalyse.Controls.Add(lblMC3Value);
            grpBoxAnalyse.Controls.Add(lblMC2Value);
            grpBoxAnalyse.Controls.Add(lblMC1Value);
            grpBoxAnalyse.Controls.Add(lblMeasuringChannel3);
            grpBoxAnalyse.Controls.Add(lblMeasuringChannel4);
            grpBoxAnalyse.Controls.Add(lblMeasuringChannel5);
            grpBoxAnalyse.Controls.Add(lblMeasuringChannel2);
            grpBoxAnalyse.Controls.Add(lblMeasuringChannel1);
            grpBoxAnalyse.Controls.Add(lblDate);
            resources.ApplyResources(grpBoxAnalyse, "grpBoxAnalyse");
            grpBoxAnalyse.Name = "grpBoxAnalyse";
            grpBoxAnalyse.TabStop = false;
            // 
            // lblMedianValue
            // 
            resources.ApplyResources(lblMedianValue, "lblMedianValue");
            lblMedianValue.Name = "lblMedianValue";
            // 
            // lblMedian
            // 
            resources.ApplyResources(lblMedian, "lblMedian");
            lblMedian.Name = "lblMedian";
            // 
            // lblMC5Percent
            // 
            resources.ApplyResources(lblMC5Percent, "lblMC5Percent");
            lblMC5Percent.Name = "lblMC5Percent";
            // 
            // lblMC4Percent
            // 
            resources.ApplyResources(lblMC4Percent, "lblMC4Percent");
            lblMC4Percent.Name = "lblMC4Percent";
            // 
            // lblMC3Percent
            // 
            resources.ApplyResources(lblMC3Percent, "lblMC3Percent");
            lblMC3Percent.Name = "lblMC3Percent";
            // 
            // lblMC2Percent
            // 
            resources.ApplyResources(lblMC2Percent, "lblMC2Percent");
            lblMC2Percent.Name = "lblMC2Percent";
            // 
            // lblMC1Percent
            // 
            resources.ApplyResources(lblMC1Percent, "lblMC1Percent");
            lblMC1Percent.Name = "lblMC1Percent";
            // 
            // lblMC5Value
            // 
            resources.ApplyResources(lblMC5Value, "lblMC5Value");
            lblMC5Value.Name = "lblMC5Value";
            // 
            // lblMC4Value
            // 
            resources.ApplyResources(lblMC4Value, "lblMC4Value");
            lblMC4Value.Name = "lblMC4Value";
            // 
            // lblMC3Value
            // 
            resources.ApplyResources(lblMC3Value, "lblMC3Value");
            lblMC3Value.Name = "lblMC3Value";
            // 
            // lblMC2Value
            // 
            resources.ApplyResources(lblMC2Value, "lblMC2Value");
            lblMC2Value.Name = "lblMC2Value";
            // 
            // lblMC1Value
            // 
            resources.ApplyResources(lblMC1Value, "lblMC1Value");
            lblMC1Value.Name = "lblMC1Value";
            // 
            // lblMeasuringChannel3
            // 
            resources.ApplyResources(lblMeasuringChannel3, "lblMeasuringChannel3");
            lblMeasuringChannel3.Name = "lblMeasuringChannel3";
            // 
            // lblMeasuringChannel4
            // 
            resources.ApplyResources(lblMeasuringChannel4, "lblMeasuringChannel4");
            lblMeasuringChannel4.Name = "lblMeasuringChannel4";
            // 
            // lblMeasuringChannel5
            // 
            resources.ApplyResources(lblMeasuringChannel5, "lblMeasuringChannel5");
            lblMeasuringChannel5.Name = "lblMeasuringChannel5";
            // 
            // lblMeasuringChannel2
            // 
            resources.ApplyResources(lblMeasuringChannel2, "lblMeasuringChannel2");
            lblMeasuringChannel2.Name = "lblMeasuringChannel2";
            // 
            // lblMeasuringChannel1
            // 
            resources.ApplyResources(lblMeasuringChannel1, "lblMeasuringChannel1");
            lblMeasuringChannel1.Name = "lblMeasuringChannel1";
            // 
            // lblDate
            // 
            resources.ApplyResources(lblDate, "lblDate");
            lblDate.Name = "lblDate";
            // 
            // panel1
            // 
            panel1.Controls.Add(chartNowStrctrl);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // chartNowStrctrl
            // 
            chartArea1.AxisX.MajorGrid.LineColor = Color.White;
            chartArea1.AxisY.MajorGrid.LineColor = Color.Gainsboro;
            chartArea1.AxisY2.Enabled = AxisEnabled.False;
            chartArea1.Name = "Default";
            chartNowStrctrl.ChartAreas.Add(chartArea1);
            resources.ApplyResources(chartNowStrctrl, "chartNowStrctrl");
            legend1.Name = "Default";
            chartNowStrctrl.Legends.Add(legend1);
            chartNowStrctrl.Name = "chartNowStrctrl";
            chartNowStrctrl.Palette = ChartColorPalette.Pastel;
            series1.BorderColor = Color.FromArgb(64, 64, 64);
            series1.Name = "Series1";
            series1.ShadowOffset = 1;
            series2.BorderColor = Color.FromArgb(64, 64, 64);
            series2.Name = "Series2";
            series2.ShadowOffset = 1;
            chartNowStrctrl.Series.Add(series1);
            chartNowStrctrl.Series.Add(series2);
            chartNowStrctrl.GetToolTipText += new Chart.ToolTipEventHandler(chartNowStrctrl_GetToolTipText);
            // 
            // frmNowStrctrl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.White;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(panel1);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Name = "frmNowStrctrl";
            ShowIcon = false;
            WindowState = FormWindowState.Maximized;
            Load += new EventHandler(frmNowStrctrl_Load);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            grpBoxAnalyse.ResumeLayout(false);
            grpBoxAnalyse.PerformLayout();
            panel1.ResumeLayout(false);
            ((ISupportInitialize)chartNowStrctrl).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Selected Node
        /// </summary>
        public ISolarAccessPlugin Node
        {

            get
            {
                return node;

            }
            set
            {
                node = value;

            }
        }
        /// <summary>
        /// Selected Receiver
        /// </summary>
        public byte Receiver
        {
            get
            {
                return receiver;

            }
            set
            {
                receiver = value;

            }
        }
        #endregion Properties 

        #region Methods

        /// <summary>
        /// Adds all values and divides by the count, giving the arithmetic mean: {2, 4, 9} gives 15
        /// / 3 = 5. The -1 markers from CalcValues are included, and an empty array gives 0 / 0,
        /// which is NaN.
        /// </summary>
        private static double Median(double[] dArray)
        {
            var dzMedian = 0.0;

            foreach (var item in dArray)
            {

                var dz = item;
                dzMedian += dz;

            }
            return dzMedian / dArray.Length;
        }

        /// <summary>
        /// Sorts a copy so the caller's array keeps its order, which maps to channel numbers, then
        /// takes the last element as the largest. An empty array throws IndexOutOfRangeException.
        /// </summary>
        private static double GetMaxValFromArray(double[] data)
        {
            var dupeArrayForMax = (double[])data.Clone();
            Array.Sort(dupeArrayForMax);

            return dupeArrayForMax[dupeArrayForMax.Length - 1];
        }

        /// <summary>
        /// Divides each channel's amperes by its line count, e.g. 6.0 A over 3 lines gives 2.0. A
        /// zero line count yields -1, which drawChart treats as a channel to skip.
        /// </summary>
        private double[] CalcValues()
        {
            var d = new double[5];

            for (int i = 0; i < amperes.Length; i++)
            {
                if (Convert.ToDouble(lines[i], ni) != 0)
                {
                    d[i] = amperes[i] / Convert.ToDouble(lines[i], ni);
                }
                else
                {
                    d[i] = -1;
                }
            }
            return d;
        }
      
        /// <summary>
        /// Replaces amperes with a new array, e.g. 4500 mA becomes 4.5 A.
        /// </summary>
        private void CalcMilliToAmperes(int[] MilliAmperes)
        {
            amperes = new double[MilliAmperes.Length];
            for (int i = 0; i < MilliAmperes.Length; i++)
            {
                amperes[i] = Convert.ToDouble(MilliAmperes[i], ni) / 1000;
            }
        }
        
        private void frmNowStrctrl_Load(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                // Must be set before CalcMilliToAmperes and CalcValues run, since both convert
                // with it.
                ni = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;

                lblTitle.Text = Text;

                ResourceText.InitializeResources();

                //Linienanzahl am DALO holen
                try
                {
                    // On failure the previous contents of lines are kept, which on first load are
                    // all zeros.
                    lines = node.StrctrlLinesGetconfig(Receiver);
                }
                catch (Exception)
                {
                    log.Error("No Connection to Dalo");
                }

                try
                {
                    //ausgelesene Daten am DALO holen und in Cliente Umrechnen
                    CalcMilliToAmperes(node.StrctrlNowdata(Receiver));
                }
                catch (Exception)
                {

                    log.Error("No Connection to Dalo");
                }

                //Daten zeichnen
                if (amperes != null)
                {
                    // Skipped when the reading failed, because CalcValues reads amperes.Length.
                    drawChart(CalcValues());
                }

                // Any failure reading the last error is treated like no error, which hides the
                // analysis box below.
                try
                {
                    //letzten Fehler lesen
                    lastError = node.StrctrlGetLastError(Receiver);
                }
                catch (Exception)
                {
                    lastError = null;
                }


                if (lastError != null)
                {

                    grpBoxAnalyse.Visible = true;
                    // Appends to the label's existing resource text, so that text acts as a prefix
                    // to the error value.
                    lblDate.Text += lastError.LastError.ToString();

                    lblMC1Value.Text = lastError.Channel1ToString;
                    lblMC2Value.Text = lastError.Channel2ToString;
                    lblMC3Value.Text = lastError.Channel3ToString;
                    lblMC4Value.Text = lastError.Channel4ToString;
                    lblMC5Value.Text = lastError.Channel5ToString;
                    lblMC1Percent.Text = lastError.PercDevianceChannel1ToString;
                    lblMC2Percent.Text = lastError.PercDevianceChannel2ToString;
                    lblMC3Percent.Text = lastError.PercDevianceChannel3ToString;
                    lblMC4Percent.Text = lastError.PercDevianceChannel4ToString;
                    lblMC5Percent.Text = lastError.PercDevianceChannel5ToString;
                    lblMedianValue.Text = lastError.MedianToString;
                }
                else
                {
                    grpBoxAnalyse.Visible = false;
                }
            }
            finally
            {
                // The timer is started even if loading failed, so polling keeps retrying every 10
                // seconds.
                System.Windows.Forms.Cursor.Current = Cursors.Default;

                timNow.Enabled = true;
                timNow.Interval = 10000;
                timNow.Start();
            }
        }

        /// <summary>
        /// Appends points to Series1 without clearing them, so callers redrawing must clear the
        /// series first; axis labels and strip lines are cleared here.
        /// </summary>
        private void drawChart(double[] data)
        {

            chartNowStrctrl.ChartAreas["Default"].AxisY.CustomLabels.Clear();
            chartNowStrctrl.ChartAreas["Default"].AxisY2.CustomLabels.Clear();
            chartNowStrctrl.ChartAreas["Default"].AxisY.StripLines.Clear();

            int n = 1;
            // Reference value for the colouring below; any -1 markers in data lower it.
            var median = Median(data);
            double amp_threshold;

            try
            {
                // The limit is read in amperes. On failure it becomes 0, which draws no threshold
                // line.
                amp_threshold = node.StrctrlLimitGetconfig(Receiver);
            }
            catch
            {
                amp_threshold = 0;
            }

            // Unit with ID "10" and factor "4"; when it cannot be loaded, point labels, threshold
            // tooltip and axis title are left out, but bars are still drawn.
            DataUnit du_current = null;
            DataUnitFactory duFactory;


            try
            {
                duFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
            }
            catch (Exception ex)
            {
                duFactory = null;
                log.Warn("File Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml not found" + ex.Message, ex);
            }


            try
            {
                if (duFactory != null)
                {
                    du_current = duFactory.getDataUnit("10", "4");
                }
            }
            catch (Exception ex)
            {

                log.Warn("Unit not fount: unitID=10 factorID=4" + ex.Message, ex);
                du_current = null;
            }

            // A strip line at the threshold with near-zero width draws a single horizontal red
            // line across the chart.
            if (amp_threshold > 0)
            {
                var lines = new StripLine
                {
                    IntervalOffset = amp_threshold,
                    Interval = 0,
                    StripWidth = 0.001,
                    Title = ResourceText.GetString("Threshold"),
                    TitleAlignment = StringAlignment.Far,
                    TitleAngle = 90,
                    TitleLineAlignment = StringAlignment.Center,
                    BackColor = Color.Red,
                    BorderColor = Color.Red
                };


                if (du_current != null)
                {
                    lines.ToolTip = string.Format("{0} = {1} {2}", ResourceText.GetString("Threshold"), Math.Round(amp_threshold, 2), du_current.Name);
                }
                
                chartNowStrctrl.ChartAreas["Default"].AxisY.StripLines.Add(lines);
            }

            //Datenreihenform erstellen
            foreach (double t in data)
            {
                var t2 = t;
                if (t2 != -1)
                {
                    chartNowStrctrl.Series["Series1"].Points.AddXY(ResourceText.GetString("MeasuringChannelShortcut") + " " + n,Math.Round(Convert.ToDouble(t2, ni),3));
                }
                n++;

            }

            foreach (DataPoint dp in chartNowStrctrl.Series["Series1"].Points)
            {
                if (du_current != null)
                {
                    dp.Label = String.Format("{0} {1}", dp.YValues[0], du_current.Name);
                }
                dp.Font = new Font("Microsoft Sans Serif", (float)8.0, FontStyle.Regular);
                // Values below the mean are coloured by their percentage of it: 1.5 against a mean
                // of 2.0 gives 75, so Percent80. Values at or above the mean get Percent100.
                if (dp.YValues[0] < median)
                {
                    var dzPercent = dp.YValues[0] / median * 100;

                    if (dzPercent <= 10)
                    {
                        dp.Color = ColorsForCompare.Percent10;
                    }
                    else
                        if (dzPercent > 10 && dzPercent <= 20)
                    {
                        dp.Color = ColorsForCompare.Percent20;
                    }
                    else
                            if (dzPercent > 20 && dzPercent <= 30)
                    {
                        dp.Color = ColorsForCompare.Percent30;
                    }
                    else
                                if (dzPercent > 30 && dzPercent <= 40)
                    {
                        dp.Color = ColorsForCompare.Percent40;
                    }
                    else
                                    if (dzPercent > 40 && dzPercent <= 50)
                    {
                        dp.Color = ColorsForCompare.Percent50;
                    }
                    else
                                        if (dzPercent > 50 && dzPercent <= 60)
                    {
                        dp.Color = ColorsForCompare.Percent60;
                    }
                    else
                                            if (dzPercent > 60 && dzPercent <= 70)
                    {
                        dp.Color = ColorsForCompare.Percent70;
                    }
                    else
                                                if (dzPercent > 70 && dzPercent <= 80)
                    {
                        dp.Color = ColorsForCompare.Percent80;
                    }
                    else
                                                    if (dzPercent > 80 && dzPercent <= 90)
                    {
                        dp.Color = ColorsForCompare.Percent90;
                    }
                    else
                                                        if (dzPercent > 90 && dzPercent <= 100)
                    {
                        dp.Color = ColorsForCompare.Percent100;
                    }
                }
                else
                {
                    dp.Color = ColorsForCompare.Percent100;
                }
            }

            chartNowStrctrl.Legends.Clear();
            // Taken over data including -1 markers; used with the threshold to size the axis.
            var max = GetMaxValFromArray(data);

            // The axis top is 0.5 above the larger of the threshold and the highest value, so both
            // the top bar and the threshold line fit. The custom label spanning the whole axis
            // serves as the axis title.
            if (amp_threshold < max)
            {
                chartNowStrctrl.ChartAreas["Default"].AxisY.Maximum = max + 0.5;
                if (du_current != null)
                {
                    chartNowStrctrl.ChartAreas["Default"].AxisY.CustomLabels.Add(0, chartNowStrctrl.ChartAreas["Default"].AxisY.Maximum, string.Format("{0} [{1}]", ResourceText.GetString("current/line"), du_current.Name), 2, LabelMark.None);
                }
             
            }
            else
            {
                chartNowStrctrl.ChartAreas["Default"].AxisY.Maximum = amp_threshold + 0.5;
                if (du_current != null)
                {
                    chartNowStrctrl.ChartAreas["Default"].AxisY.CustomLabels.Add(0, chartNowStrctrl.ChartAreas["Default"].AxisY.Maximum, string.Format("{0} [{1}]", ResourceText.GetString("current/line"), du_current.Name), 2, LabelMark.None);

                }
            }
        }

        /// <summary>
        /// Clears old points first because drawChart only appends. Unlike Load, this draws even
        /// when amperes is still null, and any exception then propagates to
        /// backgroundWorker1_DoWork.
        /// </summary>
        private void loadNowValues()
        {
            chartNowStrctrl.Series["Series1"].Points.Clear();

            try
            {
                lines = node.StrctrlLinesGetconfig(Receiver);
            }
            catch (Exception)
            {
                log.Error("No connection to DAlo");
            }

            try
            {
                CalcMilliToAmperes(node.StrctrlNowdata(Receiver));
            }
            catch (Exception)
            {
                log.Error("No connection to DAlo");
            }

            drawChart(CalcValues());
        }

        /// <summary>
        /// If the worker is still busy, RunWorkerAsync throws InvalidOperationException; the
        /// finally block restarts the timer either way.
        /// </summary>
        private void timNow_Tick(object sender, EventArgs e)
        {
            try
            {
                timNow.Stop();
                backgroundWorker1.RunWorkerAsync();
            }
            finally
            {
                timNow.Start();
            }
        }

        /// <summary>
        /// DoWork runs on a pool thread, where InvokeRequired is true, so the handler posts itself
        /// to the UI thread and returns at once. The loading and drawing then run on the UI thread.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DoWorkEventHandler(backgroundWorker1_DoWork), new object[] { sender, e });
                return;
            }

            try
            {
                loadNowValues();
            }
            catch (Exception ex)
            {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);

                //Bei Connectionverlust node neuholen
                frmMain main = frmMain.myInstance;

                // On any loading failure, the node is replaced with the main form's current Node
                // so the next tick uses it.
                node = main.Node;
            }

        }

        /// <summary>
        /// Builds the tooltip for a bar from its channel number, line count, present current, and
        /// the day, year and total sums read from the node when the tooltip is requested.
        /// </summary>
        private void chartNowStrctrl_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if (e.HitTestResult.ChartElementType == ChartElementType.DataPoint)
            {
                var ldayAmpHours = new List<int>();

                object obj = e.HitTestResult.Object;
                DataPoint dp = (DataPoint)obj;

                //Messkanalnummer
                string SWelcheLinie = dp.AxisLabel;

                // The channel number is the text after the channel shortcut in the axis label:
                // "<shortcut> 3" leaves " 3", which Convert.ToInt16 reads as 3, the 1-based index
                // into lines, amperes and the sums.
                int iFoundLine = SWelcheLinie.IndexOf(ResourceText.GetString("MeasuringChannelShortcut"));

                //Hier welche linie ist es 
                Int16 iLine = Convert.ToInt16((SWelcheLinie.Substring(iFoundLine + ResourceText.GetString("MeasuringChannelShortcut").Length)));

                DataUnit du_current = null;
                ResourceXML.InitializeResources();

                DataUnitFactory duFactory;


                try
                {
                    duFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                }
                catch (Exception ex)
                {
                    duFactory = null;
                    log.Warn("File Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml not found" + ex.Message, ex);
                }

                try
                {
                    if (duFactory != null)
                    {
                        du_current = duFactory.getDataUnit("10", "4");
                    }
                }
                catch (Exception ex)
                {

                    log.Warn("Unit not fount: unitID=A factorID=4" + ex.Message, ex);
                    du_current = null;
                }


                
                // Sums are appended day, then year, then total, and the offsets +5 and +10 below
                // expect five entries per call. If any call fails, the tooltip text is left unset.
                try
                {
                    ldayAmpHours.AddRange(node.StrctrlGetCurrentsum(Receiver, daySum));
                    ldayAmpHours.AddRange(node.StrctrlGetCurrentsum(Receiver, yearSum));
                    ldayAmpHours.AddRange(node.StrctrlGetCurrentsum(Receiver, totalSum));
                }
                catch (Exception ex)
                {
                    log.Error("No Connection to Dalo" + ex.Message, ex);
                    return;
                }

                // Picks the singular or plural resource text according to the channel's line
                // count.
                if (lines[iLine - 1] == 1)
                {
                    e.Text = string.Format("{0} {1} = {2} {3}{4}", ResourceText.GetString("MeasuringChannel"), iLine, lines[iLine - 1], ResourceText.GetString("line"), '\n');
                }
                else //lines[iLine-1]!=1
                {
                    e.Text = string.Format("{0} {1} = {2} {3}{4}", ResourceText.GetString("MeasuringChannel"), iLine, lines[iLine - 1], ResourceText.GetString("lines"), '\n');
                }
                

                if (du_current != null)
                {
                    e.Text = string.Format("{0}{1} = {2} {3}{4}", e.Text, ResourceText.GetString("frmMain.Aktuell"), amperes[iLine - 1], du_current.Name, '\n');
                }
                // Sums arrive as centi-ampere-hours and are converted for display.
                e.Text = string.Format("{0}{1} = {2}{3}", e.Text, ResourceText.GetString("Day"), GeneralMethods.CentiAmpHoursToAmpHours(ldayAmpHours[iLine - 1]), '\n');
                e.Text = string.Format("{0}{1} = {2}{3}", e.Text, ResourceText.GetString("year"), GeneralMethods.CentiAmpHoursToAmpHours(ldayAmpHours[iLine - 1 + 5]), '\n');
                e.Text = string.Format("{0}{1} = {2}", e.Text, ResourceText.GetString("Total"), GeneralMethods.CentiAmpHoursToAmpHours(ldayAmpHours[iLine - 1 + 10]));

            }
        }
        #endregion Methods
    }
}
