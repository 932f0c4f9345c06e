/*
 * Charts the energy yield of a list of PV systems and lets the user move between total, yearly,
 * monthly and daily views. Loading builds one DrawParkObject per system that has inverter devices,
 * gives each a date range from selDate and m_view, has ChartStuff draw them on chartPark, and then
 * scales every Y value by its system's Multiplicator. Right clicks step out towards the total
 * view, left clicks on a data point step back in, and the date picker and arrow buttons move
 * selDate within the current view. Every redraw repeats the same order: set date ranges,
 * DrawParkObject, HandleMultiplicator, update the title. ListSystems and pView must be set before
 * the form loads, because frmPark_Load reads both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Dundas.Charting.WinControl;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.SolarAccess.Classes;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
    /// <summary>
    /// Klasse zur Anzeige der Tagesertragsanzeige der Anlage
    /// </summary>
    public partial class frmPark : Form {
        #region Private Global Variables
        /// <summary>
        /// Created in frmPark_Load and null before it; its Park list holds the drawing objects that
        /// every redraw renders.
        /// </summary>
        private ChartStuff cStuff; // Class stuff zum zeichnen der Charts
        /// <summary>
        /// Holds the reference passed to ListSystems, so the drop-down handler's Add and Remove
        /// calls change the caller's list as well.
        /// </summary>
        private List<DBPVSystem> listSystems; // Liste der Anlagen deren Daten angezeigt werden sollen
        /// <summary>
        /// Yearly hides the toolbar options and stacks the columns; Positions turns on kWp and
        /// fills the systems drop-down.
        /// </summary>
        private ParkView m_pView = ParkView.Yearly; // Sicht in der Park gezeichnet werden soll
        /// <summary>
        /// Reference date for every date range; the picker, the arrow buttons and clicked data
        /// points all change it.
        /// </summary>
        private DateTime selDate; // Datum auf das sich alle Objekte beziehen
        /// <summary>
        /// Current time granularity; it starts as Monthly on load, and mouse clicks move it one
        /// step along Daily, Monthly, Yearly and Total.
        /// </summary>
        private PointOfView m_view; // gibt an woher die Daten kommen
        private readonly NHibernateDaoFactory fac = new NHibernateDaoFactory();
        /// <summary>
        /// Passed to every DrawParkObject call; set by SetKwp and by the kWp toolbar toggle.
        /// </summary>
        private bool kwp = false;
        #endregion

        #region Constructor
        /// <summary>
        /// frmPark Klasse
        /// </summary>
        public frmPark() {
            // Assigned before InitializeComponent, so each newly constructed frmPark replaces the
            // previous one in this static field.
            myInstance = this;
            InitializeComponent();
        }
        #endregion

        #region Static Interface
        /// <summary>
        /// Statische Instanz dieser Klasse
        /// </summary>
        public static frmPark myInstance;
        #endregion

        #region Public Functions
        ///<summary>
        ///wird aufgerufen wenn der Chart gedruckt wird
        ///</summary>
        public void PrintChart() {
            // Lets code outside the form start the same print as the toolbar button.
            toolStripBtnPrint_Click(this, new EventArgs());
        }
        #endregion

        #region Public Property´s
        /// <summary>
        /// Sicht in der der Park gezeichnet werden soll
        /// </summary>
        public ParkView pView {
            get { return m_pView; }
            set { m_pView = value; }
        }

        /// <summary>
        /// Liste der Anlagen, deren Daten angezeigt werden sollen
        /// </summary>
        public List<DBPVSystem> ListSystems {
            // Stores the reference rather than a copy; the caller's list is read on load and on
            // every rebuild of the drawing objects.
            set { listSystems = value; }
            get { return listSystems; }
        }
        #endregion

        #region Events
        /// <summary>
        /// The chart is disposed and the main form's print button is disabled before the base class
        /// raises the Closing event.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            chartPark.Dispose();
            frmMain.myInstance.DisablePrintButton();
            base.OnClosing(e);
        }
        #endregion

        #region Fill Dropdown
        /// <summary>
        /// Builds one checked menu item per system that has at least one inverter device and tags
        /// it with the system ID, which the click handler casts back to int.
        /// </summary>
        private void FillDropDownSystems() {
            toolStripDropDownBtnSystems.DropDownItems.Clear();

            foreach (DBPVSystem sys in listSystems) {
                // The system is reloaded by ID from the DAO; if the result is null, the Count
                // access throws inside the try and that system is skipped.
                DBPVSystem pv = fac.GetPVSystemDao().GetById(sys.ID, false);
                try {
                    if (pv.InverterDevices.Count > 0) {
                        var tsm = new ToolStripMenuItem(sys.Name);
                        tsm.Tag = sys.ID;
                        tsm.Checked = true;
                        toolStripDropDownBtnSystems.DropDownItems.AddRange(new ToolStripItem[] { tsm });
                    }
                } catch {
                }
            }
        }
        #endregion

        #region Set Control Location And Size From Fixed Controls
        /// <summary>
        /// Hide the toolbar buttons in the yearly view
        /// </summary>
        private void SetLocationAndSizeFromControls() {
            // Only the yearly park view hides the autoscale, kWp and systems buttons; other views
            // leave their visibility unchanged.
            if (pView == ParkView.Yearly) {
                toolStripBtnAutoscale.Visible = false;
                toolStripBtnKwp.Visible = false;
                toolStripDropDownBtnSystems.Visible = false;
            }
        }
        #endregion

        #region Set Kwp
        /// <summary>
        /// Set Kwp if its a positions view
        /// </summary>
        private void SetKwp() {
            // The positions view always starts with kWp on.
            if (pView == ParkView.Positions) {
                kwp = true;
                // The handler is detached while Checked is set, because it would redraw through
                // cStuff, which is still null when frmPark_Load calls this method.
                toolStripBtnKwp.CheckedChanged -= new EventHandler(toolStripBtnKwp_CheckedChanged);
                toolStripBtnKwp.Checked = true;
                toolStripBtnKwp.CheckedChanged += new EventHandler(toolStripBtnKwp_CheckedChanged);
            }
        }
        #endregion

        #region Get Lable title
        private string GetChartTitle() {
            // The text comes from pView, the subtitle from m_view and selDate, and the two are
            // joined with " - ".
            ResourceText.InitializeResources();
            string text;
            string topText;

            if (pView == ParkView.Yearly) {
                text = ResourceText.GetString("totalView");
            } else {
                text = ResourceText.GetString("InverterCompare");
            }

            var subText = "";
            // The formats follow the current culture; for example, the monthly view of 1 March
            // 2024 gives "March 2024" under an English culture.
            switch (m_view) {
                case PointOfView.Daily:
                    subText = selDate.ToLongDateString();
                    break;
                case PointOfView.Monthly:
                    subText = selDate.ToString("MMMM yyyy");
                    break;
                case PointOfView.Yearly:
                    subText = selDate.ToString("yyyy");
                    break;
                case PointOfView.Total:
                    // Alles auf einmal
                    subText = ResourceText.GetString("Total");
                    break;
            }
            topText = String.Format("{0} - {1}", text, subText);
            return topText;
        }
        #endregion

        #region Handle Form
        /// <summary>
        /// Sets the toolbar state first, then starts the monthly view on the first day of the
        /// current month, builds the drawing objects, draws and scales them, and sets the title;
        /// the finally block restores the cursor even if a step throws.
        /// </summary>
        private void frmPark_Load(object sender, EventArgs e) {
            try {
                // Do size and location settings here
                SetLocationAndSizeFromControls();
                SetKwp();
                // show Wait Cusor
                Cursor.Current = Cursors.WaitCursor;

                m_view = PointOfView.Monthly;
                selDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                // Detaching the handler stops this assignment from starting a second redraw
                // through dateTimePickerChart_ValueChanged before cStuff exists.
                dateTimePickerChart.ValueChanged -= new EventHandler(dateTimePickerChart_ValueChanged);
                dateTimePickerChart.Value = selDate;
                dateTimePickerChart.ValueChanged += new EventHandler(dateTimePickerChart_ValueChanged);

                // set Dundas Colors
                chartPark.PaletteCustomColors = ChartColors.GetPaletteCustomColors();

                if (pView == ParkView.Positions) {
                    // The systems drop-down is only filled for the positions view.
                    FillDropDownSystems();
                }

                cStuff = new ChartStuff(chartPark);

                foreach (DBPVSystem pv in listSystems) {

                    // Each system is refreshed from the NHibernate session so that its inverter
                    // list and data are current; systems without inverters, or whose check throws,
                    // are left out of the chart.
                    NHibernateSessionManager.Instance.Refresh(pv);
                    try {
                        if (pv.InverterDevices.Count > 0) {
                            DrawParkObject dpo = new DrawParkObject(pv, 0);
                            dpo.SetStartEndDate(selDate, m_view);
                            // In the yearly park view the systems are stacked, so each column
                            // shows the park total.
                            if (pView == ParkView.Yearly) {
                                dpo.SerieType = SeriesChartType.StackedColumn;
                            }
                            cStuff.Park.Add(dpo);
                        }
                    } catch {
                    }
                }

                // HandleMultiplicator has to run after the draw, because it rescales the points
                // that the draw produced.
                cStuff.DrawParkObject(false, kwp, false, true);
                HandleMultiplicator();

                lblChartTitle.Text = GetChartTitle();
                Text = lblChartTitle.Text;
            } finally {
                // Default Cursor after drawing chart
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        /// <summary>
        /// Runs when the user picks a date, or when code or the arrow buttons change the picker
        /// while this handler is attached; it keeps m_view and only moves the date range.
        /// </summary>
        private void dateTimePickerChart_ValueChanged(object sender, EventArgs e) {

            // the user pressed on another date
            while (chartPark.ChartAreas["Default"].AxisX.View.IsZoomed) // Reset Axis
                chartPark.ChartAreas["Default"].AxisX.View.ZoomReset();

            try {
                // show Wait Cusor
                Cursor.Current = Cursors.WaitCursor;

                // The picker value becomes the new reference date, and the ranges of all existing
                // drawing objects are recomputed for the current view.
                selDate = dateTimePickerChart.Value;
                foreach (DrawParkObject draw in cStuff.Park) {
                    draw.SetStartEndDate(selDate, m_view);
                }

                cStuff.DrawParkObject(false, kwp, false, true);
                HandleMultiplicator();

                lblChartTitle.Text = GetChartTitle();
                Text = lblChartTitle.Text;
            } finally {
                Cursor.Current = Cursors.Default;
            }
        }

        #region Date navigation button
        /// <summary>
        /// Changing the picker value triggers ValueChanged, which redraws; for example, the monthly
        /// view moves from 1 Mar 2024 to 1 Feb 2024. In the total view nothing changes.
        /// </summary>
        private void btnBackward_Click(object sender, EventArgs e) {
            if (m_view == PointOfView.Daily) {
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddDays(-1);
            } else if (m_view == PointOfView.Monthly) {
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddMonths(-1);
            } else if (m_view == PointOfView.Yearly) {
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddYears(-1);
            }
        }

        /// <summary>
        /// Mirror of btnBackward_Click: one day, month or year forward, and the redraw again comes
        /// from ValueChanged.
        /// </summary>
        private void btnForward_Click(object sender, EventArgs e) {
            if (m_view == PointOfView.Daily) {
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddDays(1);
            } else if (m_view == PointOfView.Monthly) {
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddMonths(1);
            } else if (m_view == PointOfView.Yearly) {
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddYears(1);
            }
        }
        #endregion

        /// <summary>
        /// Every point's highlight is cleared first, so only the point under the mouse stays
        /// highlighted; in the daily view this handler is detached.
        /// </summary>
        private void chartPark_MouseMove(object sender, MouseEventArgs e) {
            HitTestResult result = chartPark.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            foreach (Series ser in chartPark.Series) {
                foreach (DataPoint point in ser.Points) {
                    point.BackGradientEndColor = Color.Black;
                    point.BackHatchStyle = ChartHatchStyle.None;
                    point.BorderWidth = 1;
                }
            }

            // Any data point shows the hand cursor because a click on it drills down, but only the
            // positions view also highlights the point.
            if (result.ChartElementType == ChartElementType.DataPoint) {
                Cursor = Cursors.Hand;                
                if (pView == ParkView.Positions) {
                    try {
                        DataPoint dataPoint = result.Series.Points[result.PointIndex];
                        dataPoint.BackGradientEndColor = Color.White;                        
                        dataPoint.BackHatchStyle = ChartHatchStyle.DashedVertical;
                        dataPoint.BorderWidth = 2;                        
                    } catch (Exception) {
                    }
                }

            } else {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Multiplies the first Y value of every point by its system's Multiplicator and rounds to
        /// two decimals; for example, 10.456 with a multiplier of 2 becomes 20.91. An exception
        /// leaves the rest of that system's points unscaled and continues with the next system.
        /// </summary>
        private void HandleMultiplicator() {
            foreach (DrawParkObject dpo in cStuff.Park) {
                try {
                    foreach (DataPoint dataPoint in dpo.SeriesPoints) {
                        dataPoint.YValues[0] = Math.Round((dataPoint.YValues[0] * dpo.PVSystem.Multiplicator), 2);
                    }
                } catch (Exception) {
                }
            }
        }

        /// <summary>
        /// A right click steps one level out (Daily to Monthly to Yearly to Total); a left click on
        /// a data point steps one level in towards that point's date.
        /// </summary>
        private void chartPark_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                // do Zoom
                if (chartPark.ChartAreas["Default"].AxisX.View.IsZoomed) {
                    chartPark.ChartAreas["Default"].AxisX.View.ZoomReset();
                    return;
                }

                // Leaving the daily view rebuilds all drawing objects from listSystems, because
                // the daily objects were built as lines with a different constructor argument.
                if (m_view == PointOfView.Daily) {
                    m_view = PointOfView.Monthly;
                    cStuff.Park.Clear();
                    foreach (DBPVSystem pv in listSystems) {
                        NHibernateSessionManager.Instance.Refresh(pv);
                        try {
                            if (pv.InverterDevices.Count > 0) {
                                DrawParkObject dpo = new DrawParkObject(pv, 0);
                                dpo.SetStartEndDate(selDate, m_view);
                                dpo.SerieType = SeriesChartType.Column;
                                if (pView == ParkView.Yearly) {
                                    dpo.SerieType = SeriesChartType.StackedColumn;
                                }

                                cStuff.Park.Add(dpo);
                            }
                        } catch {
                        }
                    }
                    try {
                        // show Wait Cusor
                        Cursor.Current = Cursors.WaitCursor;
                        cStuff.DrawParkObject(false, kwp, false, true);
                        HandleMultiplicator();
                    } finally {
                        // Default Cursor after drawing chart
                        Cursor.Current = Cursors.Default;
                    }
                    lblChartTitle.Text = GetChartTitle();
                    Text = lblChartTitle.Text;
                    // The picker is moved to the first of the month without firing ValueChanged,
                    // so the chart is not drawn a second time.
                    dateTimePickerChart.ValueChanged -= new EventHandler(dateTimePickerChart_ValueChanged);
                    dateTimePickerChart.Value = new DateTime(selDate.Year, selDate.Month, 1);
                    dateTimePickerChart.ValueChanged += new EventHandler(dateTimePickerChart_ValueChanged);
                    // Hover highlighting is reattached here because the drill-down into the daily
                    // view detached it.
                    chartPark.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartPark_MouseMove);
                } else if (m_view == PointOfView.Monthly) {
                    // Going from monthly to yearly reuses the existing drawing objects and only
                    // recomputes their date ranges.
                    m_view = PointOfView.Yearly;
                    DateTime begin = new DateTime(selDate.Year, 1, 1);
                    foreach (DrawParkObject draw in cStuff.Park) {
                        draw.SetStartEndDate(selDate, m_view);
                    }
                    try {
                        // show Wait Cusor
                        Cursor.Current = Cursors.WaitCursor;
                        cStuff.DrawParkObject(false, kwp, false, true);
                        HandleMultiplicator();
                    } finally {
                        // Default Cursor after drawing chart
                        Cursor.Current = Cursors.Default;
                    }
                    lblChartTitle.Text = GetChartTitle();
                    Text = lblChartTitle.Text;
                    dateTimePickerChart.ValueChanged -= new EventHandler(dateTimePickerChart_ValueChanged);
                    dateTimePickerChart.Value = begin;
                    dateTimePickerChart.ValueChanged += new EventHandler(dateTimePickerChart_ValueChanged);
                } else if (m_view == PointOfView.Yearly) {
                    // In the total view every system gets its own range first, then all are
                    // aligned to a common start.
                    m_view = PointOfView.Total;
                    foreach (DrawParkObject draw in cStuff.Park) {
                        draw.SetStartEndDate(selDate, m_view);
                    }
                    // default(DateTime) acts as "not set yet", so the first object initializes the
                    // minimum; for example, begins of 2010-05-01 and 2012-03-01 both become
                    // 2010-05-01. With no objects, nothing changes.
                    DateTime smallest = default(DateTime);
                    foreach (DrawParkObject draw in cStuff.Park) {
                        if (smallest == default(DateTime)) {
                            smallest = draw.Begin;
                        }
                        if (draw.Begin < smallest) {
                            smallest = draw.Begin;
                        }
                    }
                    foreach (DrawParkObject draw in cStuff.Park) {
                        draw.Begin = smallest;
                    }
                    try {
                        // show Wait Cusor
                        Cursor.Current = Cursors.WaitCursor;
                        cStuff.DrawParkObject(false, kwp, false, true);
                        HandleMultiplicator();
                    } finally {
                        // Default Cursor after drawing chart
                        Cursor.Current = Cursors.Default;
                    }
                    lblChartTitle.Text = GetChartTitle();
                    Text = lblChartTitle.Text;
                    // The total view has no period to step through, so the date controls stay
                    // disabled until a left click returns to the yearly view.
                    dateTimePickerChart.Enabled = false;
                    btnBackward.Enabled = false;
                    btnForward.Enabled = false;
                }
            } else if (e.Button == MouseButtons.Left) {
                // Only a hit on a data point drills down; clicks elsewhere do nothing.
                HitTestResult result = chartPark.HitTest(e.X, e.Y, ChartElementType.DataPoint);
                if (result.ChartElementType == ChartElementType.DataPoint) {
                    // Zoom is reset completely, repeating while the axis still reports a zoom, so
                    // the new view starts unzoomed.
                    while (chartPark.ChartAreas["Default"].AxisX.View.IsZoomed) // Reset Axis
                        chartPark.ChartAreas["Default"].AxisX.View.ZoomReset();

                    object resultObj = result.Object;
                    DataPoint point = (DataPoint)resultObj;

                    // XValue holds an OLE Automation date; for example, 45352.5 is noon on 1 March
                    // 2024.
                    selDate = DateTime.FromOADate(point.XValue);
                    // The three blocks below are separate ifs, and their order keeps each click to
                    // one step: each block moves to a view that an earlier block has already
                    // tested.
                    if (m_view == PointOfView.Monthly) {
                        m_view = PointOfView.Daily;
                        cStuff.Park.Clear();
                        Cursor = Cursors.Default;
                        foreach (DBPVSystem pv in listSystems) {
                            NHibernateSessionManager.Instance.Refresh(pv);
                            try {
                                if (pv.InverterDevices.Count > 0) {
                                    // Daily objects are built as line series and replace the whole
                                    // Park list.
                                    DrawParkObject dpo = new DrawParkObject(pv, 5);
                                    dpo.SetStartEndDate(selDate, m_view);
                                    dpo.SerieType = SeriesChartType.Line;
                                    cStuff.Park.Add(dpo);
                                }
                            } catch (Exception) {
                            }
                        }
                        try {
                            // show Wait Cusor
                            Cursor.Current = Cursors.WaitCursor;
                            cStuff.DrawParkObject(false, kwp, false, true);
                            HandleMultiplicator();
                        } finally {
                            // Default Cursor after drawing chart
                            Cursor.Current = Cursors.Default;
                        }
                        dateTimePickerChart.ValueChanged -= new EventHandler(dateTimePickerChart_ValueChanged);
                        dateTimePickerChart.Value = selDate;
                        dateTimePickerChart.ValueChanged += new EventHandler(dateTimePickerChart_ValueChanged);

                        lblChartTitle.Text = GetChartTitle();
                        Text = lblChartTitle.Text;
                        // Hover highlighting is switched off in the daily view; the right-click
                        // step back to monthly turns it on again.
                        chartPark.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.chartPark_MouseMove);
                    }
                    if (m_view == PointOfView.Yearly) {
                        m_view = PointOfView.Monthly;
                        foreach (DrawParkObject draw in cStuff.Park) {
                            draw.SetStartEndDate(selDate, m_view);
                        }
                        try {
                            // show Wait Cusor
                            Cursor.Current = Cursors.WaitCursor;
                            cStuff.DrawParkObject(false, kwp, false, true);
                            HandleMultiplicator();
                        } finally {
                            // Default Cursor after drawing chart
                            Cursor.Current = Cursors.Default;
                        }
                        dateTimePickerChart.ValueChanged -= new EventHandler(dateTimePickerChart_ValueChanged);
                        dateTimePickerChart.Value = selDate;
                        dateTimePickerChart.ValueChanged += new EventHandler(dateTimePickerChart_ValueChanged);

                        lblChartTitle.Text = GetChartTitle();
                        Text = lblChartTitle.Text;
                    }
                    // Returning from the total view re-enables the picker and arrow buttons that
                    // the step into the total view disabled.
                    if (m_view == PointOfView.Total) {
                        m_view = PointOfView.Yearly;
                        foreach (DrawParkObject draw in cStuff.Park) {
                            draw.SetStartEndDate(selDate, m_view);
                        }
                        try {
                            // show Wait Cusor
                            Cursor.Current = Cursors.WaitCursor;
                            cStuff.DrawParkObject(false, kwp, false, true);
                            HandleMultiplicator();
                        } finally {
                            // Default Cursor after drawing chart
                            Cursor.Current = Cursors.Default;
                        }
                        dateTimePickerChart.ValueChanged -= new EventHandler(dateTimePickerChart_ValueChanged);
                        dateTimePickerChart.Value = selDate;
                        dateTimePickerChart.ValueChanged += new EventHandler(dateTimePickerChart_ValueChanged);
                        dateTimePickerChart.Enabled = true;
                        btnBackward.Enabled = true;
                        btnForward.Enabled = true;

                        lblChartTitle.Text = GetChartTitle();
                        Text = lblChartTitle.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first system with the given ID, or null if there is none.
        /// </summary>
        private static DBPVSystem FindSystemInList(IEnumerable<DBPVSystem> Systems, int sysId) {
            DBPVSystem ret = null;
            foreach (DBPVSystem pv in Systems) {
                if (pv.ID == sysId) {
                    ret = pv;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Toggles one system on or off in the chart; the Tag is the int ID stored by
        /// FillDropDownSystems.
        /// </summary>
        private void toolStripDropDownBtnSystems_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            ToolStripMenuItem tsm = (ToolStripMenuItem)e.ClickedItem;
            int pvId = (int)e.ClickedItem.Tag;
            var fac = new NHibernateDaoFactory();

            // Unchecking removes the system's drawing object and its list entry; if the ID is not
            // in the list, Remove(null) leaves the list as it is unless the list holds null.
            if (tsm.Checked) {
                tsm.Checked = false;
                // remove the pv from drawing list
                cStuff.RemoveDrawParkObject(pvId);

                // memory things
                listSystems.Remove(FindSystemInList(listSystems, pvId));
            } else {
                // Checking builds a new drawing object for the current view and adds a freshly
                // loaded copy of the system to listSystems.
                tsm.Checked = true;
                DrawParkObject dpo = new DrawParkObject(fac.GetPVSystemDao().GetById(pvId, false), 0);

                // memory things
                listSystems.Add(fac.GetPVSystemDao().GetById(pvId, false));

                // Only the daily view needs an explicit line series here; other views keep the
                // series type that DrawParkObject starts with.
                if (m_view == PointOfView.Daily) {
                    dpo.SerieType = SeriesChartType.Line;
                }
                dpo.SetStartEndDate(selDate, m_view);
                cStuff.Park.Add(dpo);

            }
            // The chart is redrawn and rescaled after both adding and removing a system.
            try {
                // show Wait Cusor
                Cursor.Current = Cursors.WaitCursor;
                cStuff.DrawParkObject(false, kwp, false, true);
                HandleMultiplicator();
            } finally {
                // Default Cursor after drawing chart
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// kwp follows the button state, and the chart is redrawn and rescaled with it; SetKwp sets
        /// the button without triggering this handler.
        /// </summary>
        private void toolStripBtnKwp_CheckedChanged(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;
                if (toolStripBtnKwp.Checked) {
                    kwp = true;

                    cStuff.DrawParkObject(false, kwp, false, true);
                } else {
                    kwp = false;
                    cStuff.DrawParkObject(false, kwp, false, true);
                }
                HandleMultiplicator();
            } finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private void toolStripBtnPrint_Click(object sender, EventArgs e) {
            // Prints chartPark with the chart library's printing support, passing true.
            chartPark.Printing.Print(true);
        }
    }
}
