/*
 * Shows archived data for the channels of a PV system in a Dundas chart and lets the user move
 * between PointOfView levels. A right click steps outward from Minutes to Month, Year and Overall,
 * and a left click on a data point steps back in. The caller sets CurDevice, Channels and
 * Alltogether before the form loads. Load then fetches PVSys, and LoadArchive opens the Month
 * view, fills the toolbar dropdowns and creates the one ChartStuff whose ListDrawObjects each
 * later handler edits. A typical handler changes the draw objects or the view, then calls
 * SetStartAndEndDate, DrawChart and HandleMultiplicator in that order, and then refreshes the
 * titles. In the Month view, hovering a point opens a frmFlyOverChart detail popup, which the
 * timer, MouseLeave or a move to a different point closes again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;

using Torvavel.Solar.DatCom.Utils;
using log4net;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmArchiveInverter : Form
    {
        #region Members

        /// <summary>
        /// Failures while drawing, loading inverter devices or handling the "AllIg" entry are
        /// written to this logger and are not shown to the user, so the form keeps running with
        /// whatever the chart last drew.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Assigned in the constructor and not cleared anywhere in this class, so it refers to the
        /// most recently constructed form even after that form has closed.
        /// </summary>
        public static frmArchiveInverter myInstance = null;

        /// <summary>
        /// Draw objects that were added through the toolStripSplitBtnChartArea dropdown, each in
        /// its own extra chart area. Each one is removed together with its area when its entry is
        /// unchecked or when a right click leaves the Minutes view.
        /// </summary>
        private readonly List<DrawChannelObject> additionalObjects = new List<DrawChannelObject>();

        /// <summary>
        /// The current drill level. It decides how far the forward and back buttons step, which
        /// date format the title uses, whether channels are requested at "detail" or "sum" level,
        /// and which dropdown entries FillDropDownChannels offers.
        /// </summary>
        private PointOfView view;

        /// <summary>
        /// The date the chart is built around. LoadArchive sets it from the newest day data, the
        /// date picker sets it, and clicks on data points set it from the clicked point's X value.
        /// SetStartAndEndDate derives each draw object's range from it.
        /// </summary>
        private DateTime selDate;
        /// <summary>
        /// When true, LoadArchive draws all channels as one combined DrawChannelObject, the titles
        /// use the "frmMain.Gesamtanlage" text, and the toolStripSplitBtnIg dropdown is not filled.
        /// </summary>
        private bool alltogether;

        /// <summary>
        /// Channel ID of the quantity currently drawn. It holds 0, 8 or 6 (the energy, CO2 and
        /// money button tags) at sum level, and is switched to 5 when the view drills into Minutes.
        /// </summary>
        private int curChannelID;
        /// <summary>
        /// Used by FillDropDownIg to reload PVSys. Load and the text editor handler each create
        /// their own local factory instead.
        /// </summary>
        private readonly NHibernateDaoFactory daoFact = new NHibernateDaoFactory();

        private DateTime from;
        private DateTime to;

        /// <summary>
        /// Channels passed in by the caller. Channels[0] is read without a count check in
        /// LoadArchive, FillDropDownIg, FillDropDownChartAreas and the text editor, so the list
        /// must hold at least one entry before Load.
        /// </summary>
        private List<DBChannelDescription> m_channels = null;
        /// <summary>
        /// Created in LoadArchive. It owns the list of draw objects and renders them into
        /// chartArchive. Every toolbar and chart handler dereferences it, so none of them may run
        /// before LoadArchive has completed.
        /// </summary>
        private ChartStuff cStuff = null;
        /// <summary>
        /// Device whose archive is shown. Load reads its PVSystem ID, and its DeviceGroup compared
        /// with "Sensorkarte" switches the sensor-only toolbar layout.
        /// </summary>
        private DBDevice m_curDevice = null;
        /// <summary>
        /// Index of the point the current fly-over popup was built for. A value of -1 together with
        /// a null curSerie means no point is recorded, so the next tooltip event builds a popup.
        /// </summary>
        private int currPoint = -1;
        /// <summary>
        /// The single curve added from the toolStripSplitBtnSc dropdown on the secondary axis. It
        /// is removed again when the view drills in or out, so it does not carry over into a view
        /// of another level.
        /// </summary>
        private DrawChannelObject additionalObject = null;
        /// <summary>
        /// Series of the point the fly-over popup shows. With currPoint it lets the repeated
        /// GetToolTipText events skip rebuilding the popup while the mouse stays on the same point.
        /// </summary>
        private Series curSerie = null;
        /// <summary>
        /// The open detail popup, or null when none is shown. Each close path disposes it, stops
        /// timerFlyOver and sets this field back to null.
        /// </summary>
        private frmFlyOverChart flyOverForm = null;
        /// <summary>
        /// The last data point highlighted by MouseMove. It is compared with the next hit to decide
        /// whether the mouse has moved to a different point.
        /// </summary>
        private DataPoint oldPoint = null;
        /// <summary>
        /// System of CurDevice, loaded in Load before LoadArchive runs. Its SensorDevices,
        /// InverterDevices and Multiplicator feed the dropdowns, the value scaling and the popup.
        /// </summary>
        private DBPVSystem PVSys = null;
        #endregion

        #region Properties
        /// <summary>
        /// Must be set before the form is shown, because Load reads CurDevice.PVSystem.ID and
        /// FillDropDownChannels reads its DeviceGroup and ChannelDescriptions.
        /// </summary>
        public DBDevice CurDevice
        {
            get
            {
                return m_curDevice;
            }
            set
            {
                m_curDevice = value;
            }
        }

        /// <summary>
        /// The channel list to draw. Must be set and non-empty before Load.
        /// </summary>
        public List<DBChannelDescription> Channels
        {
            get
            {
                return m_channels;
            }
            set
            {
                m_channels = value;
            }
        }

        public DateTime From
        {
            get { return from; }
            set { from = value; }
        }

        public DateTime To
        {
            get { return to; }
            set { to = value; }
        }

        public int CurChannelID
        {
            get { return curChannelID; }
            set { curChannelID = value; }
        }

        /// <summary>
        /// Must be set before Load, because LoadArchive reads it once to decide between one
        /// combined draw object and one object per channel.
        /// </summary>
        public bool Alltogether
        {
            get { return alltogether; }
            set { alltogether = value; }
        }
        #endregion

        #region CTOR

        /// <summary>
        /// InitializeComponent wires the Load handler and all the control events. The data
        /// properties stay null until the caller assigns them, and that has to happen before the
        /// form is shown.
        /// </summary>
        public frmArchiveInverter()
        {
            myInstance = this; //copy instance of initialized class in static field to overcome modal form issue

            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Disposes the chart and the fly-over timer and disables the print button of the main form.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            chartArchive.Dispose();
            timerFlyOver.Dispose();
            frmMain.myInstance.DisablePrintButton();
            base.OnClosing(e);
        }
        #region Private Functions

        /// <summary>
        /// Rebuilds the toolStripSplitBtnSc dropdown of extra sensor curves for the current view,
        /// so view must already hold the new level when this is called. Each entry gets
        /// CheckOnClick and its DBChannelDescription as Tag, which
        /// toolStripSplitBtnSc_DropDownItemClicked casts back.
        /// </summary>
        private void FillDropDownChannels()
        {
            // Cleared first because the method runs again on every change between Month and
            // Minutes, and entries would otherwise pile up.
            toolStripSplitBtnSc.DropDownItems.Clear();

            // For a "Sensorkarte" device, only its own detail channels are offered, and only in
            // the Minutes view. In the other views the button and separator are hidden.
            if (CurDevice.DeviceGroup.Equals("Sensorkarte"))
            {
                if (view == PointOfView.Minutes)
                {
                    toolStripSplitBtnSc.Visible = true;
                    toolStripSeparator3.Visible = true;
                    foreach (DBChannelDescription cDesc in CurDevice.ChannelDescriptions)
                    {
                        if (cDesc.ChannelLevel.Equals("detail"))
                        {
                            ToolStripMenuItem toolItem;
                            // Only channel IDs 340 to 345 get an entry, and any other ID falls
                            // through to default. The text is the localized resource while the
                            // stored name still equals the default German name; otherwise the
                            // stored name is shown as it stands.
                            switch (cDesc.ChannelID)
                            {
                                case 340:
                                    if (cDesc.Name.Equals("Temperatur 1"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 341:
                                    if (cDesc.Name.Equals("Temperatur 2"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 342:
                                    if (cDesc.Name.Equals("Einstrahlung"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 343:
                                    if (cDesc.Name.Equals("Digital 1"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 344:
                                    if (cDesc.Name.Equals("Digital 2"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 345:
                                    if (cDesc.Name.Equals("Strom"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    toolStripSplitBtnSc.Visible = false;
                    toolStripSeparator3.Visible = false;
                }
            }
            else
            {
                // Counts sensor detail channels across all sensor devices. It is compared with 0
                // only to insert a single separator before the first sensor entry, and only when
                // inverter entries already exist above it.
                int i = 0;
                if (view == PointOfView.Minutes)
                {
                    //Bei Tagesansicht gibt es Detaildiagramme, also Wirkenergie und Wirkleistung
                    foreach (DBChannelDescription detailDesc in CurDevice.ChannelDescriptions)
                    {
                        // Channel 5 is left out because the Minutes view already draws it as the
                        // main curve after a drill-in. When Alltogether is true no device entries
                        // are added at all, so only sensor entries remain.
                        if (detailDesc.ChannelLevel.Equals("detail") &&
                            detailDesc.ChannelID != 5 && !Alltogether)
                        {
                            ToolStripMenuItem toolItem =
                                new ToolStripMenuItem(ResourceText.GetString(detailDesc.ResID));
                            toolItem.CheckOnClick = true;
                            toolItem.Tag = detailDesc;
                            toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                       toolItem});
                        }
                    }
                    //Suche nach Sensordevices und fuege deren Detailcharts hinzu
                    foreach (DBDevice dev in PVSys.SensorDevices)
                    {
                        List<DBChannelDescription> sensorDeviceDesc =
                        (List<DBChannelDescription>)dev.GetChannelDescriptionsByUnit("°C");

                        sensorDeviceDesc.AddRange(dev.GetChannelDescriptionsByUnit("W/m²"));

                        foreach (DBChannelDescription cDesc in dev.ChannelDescriptions)
                        {

                            // In the Minutes view every detail channel of each sensor device is
                            // considered, and the switch below then keeps only IDs 340 to 345.
                            if (cDesc.ChannelLevel.Equals("detail"))
                            {
                                // Adding the separator once, when i is still 0, keeps it between
                                // the device's own entries and the first sensor entry. If the
                                // device has no entries, no separator is added.
                                if (i == 0 && toolStripSplitBtnSc.DropDownItems.Count > 0)
                                    toolStripSplitBtnSc.DropDownItems.Add(new ToolStripSeparator());
                                ToolStripMenuItem toolItem;
                                switch (cDesc.ChannelID)
                                {
                                    case 340:
                                        if (cDesc.Name.Equals("Temperatur 1"))
                                            toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                        else
                                            toolItem = new ToolStripMenuItem(cDesc.Name);
                                        toolItem.CheckOnClick = true;
                                        toolItem.Tag = cDesc;
                                        toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                        break;
                                    case 341:
                                        if (cDesc.Name.Equals("Temperatur 2"))
                                            toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                        else
                                            toolItem = new ToolStripMenuItem(cDesc.Name);
                                        toolItem.CheckOnClick = true;
                                        toolItem.Tag = cDesc;
                                        toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                        break;
                                    case 342:
                                        if (cDesc.Name.Equals("Einstrahlung"))
                                            toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                        else
                                            toolItem = new ToolStripMenuItem(cDesc.Name);
                                        toolItem.CheckOnClick = true;
                                        toolItem.Tag = cDesc;
                                        toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                        break;
                                    case 343:
                                        if (cDesc.Name.Equals("Digital 1"))
                                            toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                        else
                                            toolItem = new ToolStripMenuItem(cDesc.Name);
                                        toolItem.CheckOnClick = true;
                                        toolItem.Tag = cDesc;
                                        toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                        break;
                                    case 344:
                                        if (cDesc.Name.Equals("Digital 2"))
                                            toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                        else
                                            toolItem = new ToolStripMenuItem(cDesc.Name);
                                        toolItem.CheckOnClick = true;
                                        toolItem.Tag = cDesc;
                                        toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                        break;
                                    case 345:
                                        if (cDesc.Name.Equals("Strom"))
                                            toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                        else
                                            toolItem = new ToolStripMenuItem(cDesc.Name);
                                        toolItem.CheckOnClick = true;
                                        toolItem.Tag = cDesc;
                                        toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                        break;
                                    default:
                                        break;
                                }
                                // i grows for every detail channel, including IDs the switch
                                // skips, so the separator test above is true only on the first
                                // detail channel found.
                                i++;
                            }
                        }
                    }

                }
                else
                {
                    //Im Unterartikel gibt es keine Detaildiagramme, also Temperatur, Irradiation und Ampere
                    foreach (DBDevice dev in PVSys.SensorDevices)
                    {
                        // Outside the Minutes view only sensor channels with unit °C or W/m² are
                        // offered, further limited by the switch to IDs 340 to 345. The cast
                        // requires the returned collection to be a List so that the W/m² channels
                        // can be appended.
                        List<DBChannelDescription> sensorDeviceDesc =
                        (List<DBChannelDescription>)dev.GetChannelDescriptionsByUnit("°C");

                        sensorDeviceDesc.AddRange(dev.GetChannelDescriptionsByUnit("W/m²"));
                        foreach (DBChannelDescription cDesc in sensorDeviceDesc)
                        {
                            ToolStripMenuItem toolItem;
                            switch (cDesc.ChannelID)
                            {
                                case 340:
                                    if (cDesc.Name.Equals("Temperatur 1"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 341:
                                    if (cDesc.Name.Equals("Temperatur 2"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 342:
                                    if (cDesc.Name.Equals("Einstrahlung"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 343:
                                    if (cDesc.Name.Equals("Digital 1"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 344:
                                    if (cDesc.Name.Equals("Digital 2"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                case 345:
                                    if (cDesc.Name.Equals("Strom"))
                                        toolItem = new ToolStripMenuItem(ResourceText.GetString(cDesc.ResID));
                                    else
                                        toolItem = new ToolStripMenuItem(cDesc.Name);
                                    toolItem.CheckOnClick = true;
                                    toolItem.Tag = cDesc;
                                    toolStripSplitBtnSc.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            // Visibility follows the final entry count. An empty dropdown hides both the button
            // and toolStripSeparator2, so an empty menu is never shown.
            if (toolStripSplitBtnSc.DropDownItems.Count == 0)
            {
                toolStripSplitBtnSc.Visible = false;
                toolStripSeparator2.Visible = false;
            }
            else
            {
                toolStripSplitBtnSc.Visible = true;
                toolStripSeparator2.Visible = true;
            }
        }

        /// <summary>
        /// Fills the toolStripSplitBtnIg dropdown with an "AllIg" entry followed by one checkable
        /// entry per inverter device of the system. It is used only for single-device views that
        /// are not "Sensorkarte". Entries whose device owns one of Channels are pre-checked.
        /// </summary>
        private void FillDropDownIg()
        {
            if (!Alltogether && !Channels[0].Device.DeviceGroup.Equals("Sensorkarte"))
            {
                toolStripSplitBtnIg.Visible = true;
                toolStripSplitBtnIg.DropDownItems.Clear();
                ToolStripMenuItem menuBtn = new ToolStripMenuItem(ResourceText.GetString("AllIg"));
                // The "AllIg" entry is tagged with the system instance from before the reload on
                // the next line. The click handler casts this Tag to DBPVSystem and walks its
                // InverterDevices.
                menuBtn.Tag = PVSys;
                toolStripSplitBtnIg.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   menuBtn});

                // Replaces the PVSys field with a freshly loaded instance of the same ID. Later
                // reads of SensorDevices and Multiplicator use this object.
                PVSys = daoFact.GetPVSystemDao().GetById(PVSys.ID, false);

                // Failures while listing inverters are only logged. Entries added before the
                // failure remain in the dropdown.
                try
                {
                    foreach (DBDevice dev in PVSys.InverterDevices)
                    {
                        menuBtn = new ToolStripMenuItem(string.Format("{0} {1} - {2}",
                                                                      ResourceText.GetString("frmMain.Inverter")
                                                                      , dev.NameIndex, dev.DeviceDescription));
                        menuBtn.CheckOnClick = true;
                        menuBtn.Tag = dev;
                        foreach (DBChannelDescription chan in Channels)
                            if (chan != null && chan.Device.ID == dev.ID)
                            {
                                // With a single channel, its checked entry is disabled so the user
                                // cannot uncheck the last curve and leave an empty chart.
                                // toolStripSplitButton1_DropDownItemClicked enables entries again
                                // once more curves exist.
                                if (Channels.Count == 1)
                                    menuBtn.Enabled = false;
                                menuBtn.Checked = true;
                            }
                        toolStripSplitBtnIg.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   menuBtn});
                    }
                }
                catch (Exception e)
                {
                    log.Error(e.Message);
                }
            }
            else
                toolStripSeparator1.Visible = false;
        }
        #endregion

        #region Page Methods

        /// <summary>
        /// Shows the wait cursor while the system is loaded and the first chart is drawn. The
        /// finally block restores the cursor, but any exception still leaves Load.
        /// </summary>
        private void frmArchiveInverter_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                NHibernateDaoFactory daoFact = new NHibernateDaoFactory();
                // Must come before LoadArchive, because the dropdown builders and
                // HandleMultiplicator all read PVSys.
                PVSys = daoFact.GetPVSystemDao().GetById(CurDevice.PVSystem.ID, false);
                LoadArchive();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }            
        }

        /// <summary>
        /// Sets up the initial Month view. The view is set before the dropdowns are filled because
        /// FillDropDownChannels branches on it. One draw object is created per channel (or one
        /// combined object), drawn, scaled by the multiplicator, and titled.
        /// </summary>
        private void LoadArchive()
        {
            view = PointOfView.Month;
            chartArchive.PaletteCustomColors = ChartColors.GetPaletteCustomColors();
            ChartValues cVals = new ChartValues();
            FillDropDownIg();
            FillDropDownChannels();
            try
            {
                // Starts the chart at the newest date with day data for the channels. If that
                // lookup throws, the current date is used instead.
                selDate = cVals.GetDayMaxDate(Channels.ToArray());
            }
            catch (Exception)
            {
                selDate = DateTime.Now;
            }

            curChannelID = Channels[0].ChannelID;

            // A "Sensorkarte" device has no energy, CO2, money or kWp buttons, and its other
            // sensor channels are offered through FillDropDownChartAreas as separate chart areas.
            if (Channels[0].Device.DeviceGroup.Equals("Sensorkarte"))
            {
                toolStripBtnCo2.Visible = false;
                toolStripBtnMoney.Visible = false;
                toolStripBtnEnergy.Visible = false;
                toolStripBtnKwp.Visible = false;
                toolStripSeparator1.Visible = false;
                toolStripSeparator2.Visible = false;
                toolStripSeparator3.Visible = false;

                FillDropDownChartAreas();
            }

            // The handler is detached while the picker is set because it would redraw through
            // cStuff, which is only created a few lines below. The same detach, set, reattach
            // pattern is used wherever the code moves the picker itself.
            dateTimePickerChart.ValueChanged -= dateTimePickerChart_ValueChanged;
            dateTimePickerChart.Value = selDate;
            dateTimePickerChart.ValueChanged += dateTimePickerChart_ValueChanged;

            // Subtracting Day - 1 days gives the first of the month and keeps selDate's time of
            // day. For example, day 17 gives AddDays(-16), which is day 1. The end is the last day
            // of that month at midnight, taken from DaysInMonth.
            DateTime begin = selDate.AddDays((selDate.Day - 1) * -1);
            DateTime end = new DateTime(selDate.Year, selDate.Month, DateTime.DaysInMonth(selDate.Year, selDate.Month));

            cStuff = new ChartStuff(chartArchive);
            // In combined mode all channels go into one DrawChannelObject. Otherwise each channel
            // gets its own object, and the text editor is offered only when exactly one channel is
            // drawn.
            if (Alltogether)
            {
                cStuff.ListDrawObjects.Add(new DrawChannelObject(m_channels, begin, end) { View = view });
            }
            else
            {
                foreach (DBChannelDescription channel in m_channels)
                {
                    cStuff.ListDrawObjects.Add(new DrawChannelObject(channel, begin, end) { View = view });
                }

                if (m_channels.Count > 1)
                {
                    toolStripBtnTextEditor.Visible = false;
                }
                else
                {
                    toolStripBtnTextEditor.Visible = true;
                }
            }


            // kWp normalisation is hidden when ChartStuff reports a sensor channel among its draw
            // objects.
            if (cStuff.IsSensorChannel())
            {
                toolStripBtnKwp.Visible = false;
            }
            try
            {
                // A drawing failure is logged and the form still opens with its titles set.
                // HandleMultiplicator runs after the draw because it scales the points DrawChart
                // produced.
                cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
            }
            catch (Exception e)
            {
                log.Error("Error in DrawChart: " + e.Message, e);
            }
            HandleMultiplicator();
            Text = cStuff.FormTitle;
            lblChartTitle.Text = GetChartTitle();
        }

        /// <summary>
        /// Multiplies the first Y value of each point of draw objects on channel 0, 8, 6 or 5 by
        /// PVSys.Multiplicator, rounded to 2 decimals. For example, 12.345 with a multiplicator of
        /// 2 gives 24.69. Because it scales in place, it is meant to run once after each DrawChart.
        /// </summary>
        private void HandleMultiplicator()
        {
            // handle multiplicator
            int i = 0;
            foreach (DrawChannelObject dobj in cStuff.ListDrawObjects)
            {
                try
                {
                    // When reading dobj.Channel.ChannelID throws, for instance because the object
                    // has no single Channel, the catch below checks the object's SumChannels
                    // instead.
                    if (dobj.Channel.ChannelID == 0
                        || dobj.Channel.ChannelID == 8
                        || dobj.Channel.ChannelID == 6
                        || dobj.Channel.ChannelID == 5)
                    {
                        foreach (DataPoint point in dobj.SeriesPoints)
                        {
                            point.YValues[0] = Math.Round((point.YValues[0] * PVSys.Multiplicator), 2);
                        }
                        // The Default area's Y maximum is scaled only while i is 0. In this branch
                        // i grows for every object, matching or not, so the axis is scaled only
                        // when the first object in the list is on one of these channels.
                        if (i == 0)
                            chartArchive.ChartAreas["Default"].AxisY.Maximum =
                                Math.Round((chartArchive.ChartAreas["Default"].AxisY.Maximum * PVSys.Multiplicator), 2);
                    }
                    i++;
                }
                catch (Exception)
                {
                    // For combined objects, the points are scaled once if any summed channel is 0,
                    // 8, 6 or 5. The break stops a second scaling when several summed channels
                    // match.
                    foreach (DBChannelDescription channel in dobj.SumChannels)
                    {
                        if (channel.ChannelID == 0
                            || channel.ChannelID == 8
                            || channel.ChannelID == 6
                            || channel.ChannelID == 5)
                        {
                            foreach (DataPoint point in dobj.SeriesPoints)
                            {
                                point.YValues[0] = Math.Round((point.YValues[0] * PVSys.Multiplicator), 2);
                            }
                            if (i == 0)
                                chartArchive.ChartAreas["Default"].AxisY.Maximum =
                                Math.Round((chartArchive.ChartAreas["Default"].AxisY.Maximum * PVSys.Multiplicator), 2);
                            i++;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the chart-area dropdown and clears every checkmark in it. The cast is safe because
        /// FillDropDownChartAreas adds only ToolStripMenuItem entries.
        /// </summary>
        private void SetButtonsInvisible()
        {
            toolStripSplitBtnChartArea.Visible = false;
            ToolStripMenuItem tmpItem;
            foreach (ToolStripItem item in toolStripSplitBtnChartArea.DropDownItems)
            {
                tmpItem = (ToolStripMenuItem)item;
                if (tmpItem.Checked)
                    tmpItem.Checked = false;
            }
        }

        /// <summary>
        /// Redraws for the picked date with the current view and toolbar toggles. This also runs
        /// when the forward and back buttons change the picker value.
        /// </summary>
        private void dateTimePickerChart_ValueChanged(object sender, EventArgs e)
        {
            #region Zoom
            // The loop repeats until IsZoomed is false, so a zoom of any depth is fully undone
            // before the new range is drawn.
            while (chartArchive.ChartAreas["Default"].AxisX.View.IsZoomed)
            {
                chartArchive.ChartAreas["Default"].AxisX.View.ZoomReset();
            }
            #endregion
            selDate = dateTimePickerChart.Value;
            // Recomputes the begin and end of every draw object from the new date for the current
            // view, before DrawChart reads them.
            cStuff.SetStartAndEndDate(selDate);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
            }
            catch (Exception ex)
            {
                log.Error("Error in DrawChart: " + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            HandleMultiplicator();
            Text = cStuff.FormTitle;
            lblChartTitle.Text = GetChartTitle();


        }

        /// <summary>
        /// Returns the title without its date part; the text editor uses it as the description. A
        /// single channel on one of the five "Wechselrichter" device groups gives the inverter text
        /// plus NameIndex, any other single channel gives its Name, several channels give the
        /// inverter text, and combined mode gives the system text.
        /// </summary>
        private string GetChartTitelWhithoutDate()
        {
            string title = "";
            if (!Alltogether)
            {
                // With an empty channel list and Alltogether false, neither branch matches and the
                // empty string is returned.
                if (m_channels.Count == 1)
                {
                    DBChannelDescription channel = m_channels[0];
                    if (channel.Device.DeviceGroup.Equals("Wechselrichter") ||
                        channel.Device.DeviceGroup.Equals("ZentralWechselrichter") ||
                        channel.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") ||
                        channel.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") ||
                        channel.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                    {
                        title = string.Format("{0} {1}", ResourceText.GetString("frmMain.Inverter"),
                                                      channel.Device.NameIndex);
                    }
                    else
                    {
                        title =  channel.Name;
                    }
                }
                else if (m_channels.Count > 1)
                {
                    title = ResourceText.GetString("frmMain.Inverter");
                }
            }
            else
                title = ResourceText.GetString("frmMain.Gesamtanlage");
            return title;
        }
        /// <summary>
        /// Builds the label shown above the chart as "title - date". The title follows
        /// GetChartTitelWhithoutDate, except that a single channel outside the "Wechselrichter"
        /// groups is named only for IDs 340 to 345. Any other ID leaves the title part empty.
        /// </summary>
        private string GetChartTitle()
        {
            string title = "";
            if (!Alltogether)
            {
                if (m_channels.Count == 1)
                {
                    if (m_channels != null)
                    {
                        DBChannelDescription channel = m_channels[0];
                        if (channel.Device.DeviceGroup.Equals("Wechselrichter") ||
                            channel.Device.DeviceGroup.Equals("ZentralWechselrichter") ||
                            channel.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") ||
                            channel.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") ||
                            channel.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                        {
                            title = string.Format("{0} {1}", ResourceText.GetString("frmMain.Inverter"),
                                                             channel.Device.NameIndex);
                        }
                        else
                        {
                            // As in the dropdowns, the localized resource replaces the stored name
                            // only while that name still equals its default German text.
                            switch (channel.ChannelID)
                            {
                                case 340:
                                    if (channel.Name.Equals("Temperatur 1"))
                                        title = ResourceText.GetString(channel.ResID);
                                    else
                                        title = channel.Name;
                                    break;
                                case 341:
                                    if (channel.Name.Equals("Temperatur 2"))
                                        title = ResourceText.GetString(channel.ResID);
                                    else
                                        title = channel.Name;
                                    break;
                                case 342:
                                    if (channel.Name.Equals("Einstrahlung"))
                                        title = ResourceText.GetString(channel.ResID);
                                    else
                                        title = channel.Name;
                                    break;
                                case 343:
                                    if (channel.Name.Equals("Digital 1"))
                                        title = ResourceText.GetString(channel.ResID);
                                    else
                                        title = channel.Name;
                                    break;
                                case 344:
                                    if (channel.Name.Equals("Digital 2"))
                                        title = ResourceText.GetString(channel.ResID);
                                    else
                                        title = channel.Name;
                                    break;
                                case 345:
                                    if (channel.Name.Equals("Strom"))
                                        title = ResourceText.GetString(channel.ResID);
                                    else
                                        title = channel.Name;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else if (m_channels.Count > 1)
                {
                    title = ResourceText.GetString("frmMain.Inverter");
                }
            }
            else
                title = ResourceText.GetString("frmMain.Gesamtanlage");
            string datePart = "";
            // The date part follows the view, using the current culture. Minutes gives the long
            // date, Month gives the full month name and year, Year gives only the year, and
            // Overall gives the "Total" text. Any other view leaves it empty.
            switch (view)
            {
                case PointOfView.Minutes:
                    datePart = selDate.ToLongDateString();
                    break;
                case PointOfView.Month:
                    datePart = selDate.ToString("MMMM yyyy");
                    break;
                case PointOfView.Year:
                    datePart = selDate.ToString("yyyy");
                    break;
                case PointOfView.Overall:
                    datePart = ResourceText.GetString("Total");
                    break;
            }
            return string.Format("{0} - {1}", title, datePart);
        }

        /// <summary>
        /// Moves the picker by one unit of the current view, and the picker's ValueChanged handler
        /// then redraws. In the Overall view nothing changes, and the buttons are disabled there
        /// anyway. AddMonths clamps the day, so day 31 of a month stepped into a 30-day month
        /// becomes day 30.
        /// </summary>
        private void btnForward_Click(object sender, EventArgs e)
        {
            if (view == PointOfView.Minutes)
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddDays(1);
            if (view == PointOfView.Month)
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddMonths(1);
            if (view == PointOfView.Year)
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddYears(1);
        }

        /// <summary>
        /// Mirror of btnForward_Click, moving back by one unit of the current view, with the same
        /// day clamping for months.
        /// </summary>
        private void btnBackward_Click(object sender, EventArgs e)
        {
            if (view == PointOfView.Minutes)
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddDays(-1);
            if (view == PointOfView.Month)
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddMonths(-1);
            if (view == PointOfView.Year)
                dateTimePickerChart.Value = dateTimePickerChart.Value.AddYears(-1);
        }

        /// <summary>
        /// Switches the sum-level quantity to the energy channel (Tag "0") and re-enables kWp and
        /// the sensor dropdown, which the CO2 and money buttons disable. The three buttons act as a
        /// radio group through their Checked flags.
        /// </summary>
        private void toolStripBtnEnergy_Click(object sender, EventArgs e)
        {
            toolStripBtnEnergy.Checked = true;
            toolStripBtnCo2.Checked = false;
            toolStripBtnMoney.Checked = false;
            toolStripBtnKwp.Enabled = true;
            toolStripSplitBtnSc.Enabled = true;

            if (toolStripBtnEnergy != null)
                curChannelID = Convert.ToInt32(toolStripBtnEnergy.Tag);
            if (toolStripBtnEnergy != null)
                cStuff.AlterChannels(Convert.ToInt32(toolStripBtnEnergy.Tag), "sum");

            cStuff.SetStartAndEndDate(selDate);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
            }
            catch (Exception ex)
            {
                log.Error("Error in DrawChart: " + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            HandleMultiplicator();
            Text = cStuff.FormTitle;
        }

        //Only to be used by Co2 and Ertrag in combination with Sensorchannels 
        //because they draw in other areas
        private DrawChannelObject SearchMarkedChannels()
        {
            DBChannelDescription description = null;
            foreach (ToolStripItem item in toolStripSplitBtnSc.DropDownItems)
            {
                try
                {
                    ToolStripMenuItem menuitem = (ToolStripMenuItem)item;
                    if (menuitem.Checked)
                    {
                        description = (DBChannelDescription)menuitem.Tag;
                        menuitem.Checked = false;
                    }
                }
                catch (Exception)
                {
                    description = null;
                }
            }
            return description != null ? new DrawChannelObject(description) : null;
        }

        /// <summary>
        /// Switches to the CO2 channel (Tag "8"). It removes any sensor curve and disables the kWp
        /// button and the sensor dropdown while this quantity is shown.
        /// </summary>
        private void toolStripBtnCo2_Click(object sender, EventArgs e)
        {
            toolStripBtnCo2.Checked = true;
            toolStripBtnEnergy.Checked = false;
            toolStripBtnMoney.Checked = false;
            toolStripBtnKwp.Enabled = false;
            toolStripSplitBtnSc.Enabled = false;
            DrawChannelObject descToRemove = SearchMarkedChannels();
            if (descToRemove != null)
                cStuff.RemoveDrawChannelObject(descToRemove);


            curChannelID = Convert.ToInt32(toolStripBtnCo2.Tag);
            cStuff.AlterChannels(Convert.ToInt32(toolStripBtnCo2.Tag), "sum");
            cStuff.SetStartAndEndDate(selDate);
            // If kWp was checked, it is unchecked with its handler detached, so the chart is drawn
            // once without kWp normalisation and without a second draw from
            // toolStripBtnKwp_CheckedChanged. The checkmark is then restored, again without a
            // redraw.
            if (toolStripBtnKwp.Checked)
            {
                toolStripBtnKwp.CheckedChanged -= toolStripBtnKwp_CheckedChanged;
                toolStripBtnKwp.Checked = false;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                }
                catch (Exception ex)
                {
                    log.Error("Error in DrawChart: " + ex.Message, ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                toolStripBtnKwp.Checked = true;
                toolStripBtnKwp.CheckedChanged += toolStripBtnKwp_CheckedChanged;
            }
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                }
                catch (Exception ex)
                {
                    log.Error("Error in DrawChart: " + ex.Message, ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            HandleMultiplicator();
            Text = cStuff.FormTitle;
        }

        /// <summary>
        /// Same sequence as toolStripBtnCo2_Click for the money channel (Tag "6"), including the
        /// temporary unchecking of kWp around the draw.
        /// </summary>
        private void toolStripBtnMoney_Click(object sender, EventArgs e)
        {
            toolStripBtnMoney.Checked = true;
            toolStripBtnEnergy.Checked = false;
            toolStripBtnCo2.Checked = false;
            toolStripBtnKwp.Enabled = false;
            toolStripSplitBtnSc.Enabled = false;
            DrawChannelObject descToRemove = SearchMarkedChannels();
            if (descToRemove != null)
                cStuff.RemoveDrawChannelObject(descToRemove);


            curChannelID = Convert.ToInt32(toolStripBtnMoney.Tag);
            cStuff.AlterChannels(Convert.ToInt32(toolStripBtnMoney.Tag), "sum");
            cStuff.SetStartAndEndDate(selDate);
            if (toolStripBtnKwp.Checked)
            {
                toolStripBtnKwp.CheckedChanged -= toolStripBtnKwp_CheckedChanged;
                toolStripBtnKwp.Checked = false;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                }
                catch (Exception ex)
                {
                    log.Error("Error in DrawChart: " + ex.Message, ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                toolStripBtnKwp.Checked = true;
                toolStripBtnKwp.CheckedChanged += toolStripBtnKwp_CheckedChanged;
            }
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                }
                catch (Exception ex)
                {
                    log.Error("Error in DrawChart: " + ex.Message, ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            HandleMultiplicator();
            Text = cStuff.FormTitle;
        }

        /// <summary>
        /// Shows or hides point markers through ChartStuff without requesting data again.
        /// </summary>
        private void toolStripBtnDataPoints_CheckedChanged(object sender, EventArgs e)
        {
            if (toolStripBtnDataPoints.Checked)
                cStuff.DrawPoints();
            else cStuff.RemovePoints();
        }

        /// <summary>
        /// Switches the Y scaling mode. Turning automatic scaling off passes selDate so ChartStuff
        /// can work out a fixed scale for the shown period.
        /// </summary>
        private void toolStripBtnAutomScala_CheckStateChanged(object sender, EventArgs e)
        {
            if (toolStripBtnAutomScala.Checked)
            {
                cStuff.ActivateAutomaticScale();
            }
            else
            {
                cStuff.DeactivateAutomaticScale(selDate);
            }

        }

        /// <summary>
        /// Public entry so other forms can trigger the same print as the toolbar button.
        /// </summary>
        public void PrintChart()
        {
            toolStripBtnPrint_Click(this, new EventArgs());
        }

        private void toolStripBtnPrint_Click(object sender, EventArgs e)
        {
            this.chartArchive.Printing.Print(true);
        }

        /// <summary>
        /// When IG is initially set check all DropDown Entries
        /// </summary>
        private void CheckAllEntries()
        {
            ToolStripMenuItem tempItem;
            // The "AllIg" entry is recognised by comparing its text with the resource, and is left
            // unchecked. All inverter entries are checked.
            foreach (ToolStripItem drItem in toolStripSplitBtnIg.DropDownItems)
            {
                tempItem = (ToolStripMenuItem)drItem;
                if (!tempItem.Text.Equals(ResourceText.GetString("AllIg")))
                    tempItem.Checked = true;
            }
        }

        /// <summary>
        /// Adds or removes inverter curves from the toolStripSplitBtnIg dropdown. The branches read
        /// Checked as it was before this click: unchecked means the user is adding that inverter,
        /// and checked means removing it. The chart is redrawn at the end in every case.
        /// </summary>
        private void toolStripSplitButton1_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            DrawChannelObject dobj;

            ToolStripMenuItem tempDD = (ToolStripMenuItem)e.ClickedItem;

            if (tempDD.Text.Equals(ResourceText.GetString("AllIg")))
            {
                try
                {
                    // This local variable hides the PVSys field. It holds the system instance
                    // stored in the "AllIg" entry's Tag when the dropdown was built.
                    DBPVSystem PVSys = (DBPVSystem)e.ClickedItem.Tag;

                    try
                    {
                        foreach (DBDevice dev in PVSys.InverterDevices)
                        {
                            bool draw = true;

                            // An inverter is skipped when a draw object already belongs to a
                            // device with the same ID, so choosing "AllIg" twice does not
                            // duplicate curves.
                            foreach (DrawChannelObject listobj in cStuff.ListDrawObjects)
                            {
                                if (listobj.Channel != null && dev.ID == listobj.Channel.Device.ID)
                                {
                                    draw = false;
                                }
                            }
                            if (draw)
                            {
                                // The channel follows the current view and quantity. Minutes uses
                                // detail channel 5 as a line, CO2 uses sum 8, money uses sum 6,
                                // and otherwise sum 0 is used. The same choice is repeated in both
                                // single-entry branches below.
                                if (view == PointOfView.Minutes)
                                {
                                    dobj = new DrawChannelObject(dev.GetChannelDescription(5, "detail")) { SerieType = SeriesChartType.Line };
                                }
                                else if (toolStripBtnCo2.Checked)
                                {
                                    dobj = new DrawChannelObject(dev.GetChannelDescription(8, "sum"));
                                }
                                else if (toolStripBtnMoney.Checked)
                                {
                                    dobj = new DrawChannelObject(dev.GetChannelDescription(6, "sum"));
                                }
                                else
                                {
                                    dobj = new DrawChannelObject(dev.GetChannelDescription(0, "sum"));
                                }
                                dobj.View = view;
                                cStuff.ListDrawObjects.Add(dobj);
                                cStuff.SetStartAndEndDate(selDate);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message);
                    }

                    // After "AllIg", every inverter entry is shown as checked, matching the curves
                    // now drawn.
                    CheckAllEntries();
                }
                catch (Exception exc)
                {
                    log.Error(exc.Message,exc);
                }
            }
            else
            {
                if (!tempDD.Checked)
                {
                    DBDevice dev = (DBDevice) tempDD.Tag;

                    if (view == PointOfView.Minutes)
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(5, "detail")) { SerieType = SeriesChartType.Line };
                    }
                    else if (toolStripBtnCo2.Checked)
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(8, "sum"));
                    }
                    else if (toolStripBtnMoney.Checked)
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(6, "sum"));
                    }
                    else
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(0, "sum"));
                    }
                    dobj.View = view;

                    cStuff.ListDrawObjects.Add(dobj);
                    cStuff.SetStartAndEndDate(selDate);
                    // Once more than one curve is drawn, entries that were disabled to protect the
                    // last curve are enabled again.
                    if (cStuff.ListDrawObjects.Count > 1)
                    {
                        foreach (ToolStripItem drItem in toolStripSplitBtnIg.DropDownItems)
                        {
                            ToolStripMenuItem item = (ToolStripMenuItem)drItem;
                            if (!item.Enabled)
                                item.Enabled = true;
                        }
                    }
                }
                else
                {
                    // Builds a draw object for the same device and channel so that
                    // RemoveDrawChannelObject can find the drawn curve and remove it.
                    DBDevice dev = (DBDevice)tempDD.Tag;
                    if (view == PointOfView.Minutes)
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(5, "detail")) { SerieType = SeriesChartType.Line };
                    }
                    else if (toolStripBtnCo2.Checked)
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(8, "sum"));
                    }
                    else if (toolStripBtnMoney.Checked)
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(6, "sum"));
                    }
                    else
                    {
                        dobj = new DrawChannelObject(dev.GetChannelDescription(0, "sum"));
                    }
                    dobj.View = view;

                    cStuff.RemoveDrawChannelObject(dobj);
                    // With a single curve left, each other checked entry is disabled so the last
                    // curve cannot be removed. The clicked entry is excluded because it is being
                    // unchecked.
                    if (cStuff.ListDrawObjects.Count == 1)
                    {
                        foreach (ToolStripItem drItem in toolStripSplitBtnIg.DropDownItems)
                        {
                            ToolStripMenuItem item = (ToolStripMenuItem)drItem;
                            if (item.Checked && !item.Tag.Equals(e.ClickedItem.Tag))
                                item.Enabled = false;
                        }
                    } else {
                        // Sensor curves are added on the secondary axis, so counting Primary
                        // objects counts the inverter curves. If only one remains, its entry is
                        // locked in the same way.
                        int inverterCount = 0;

                        foreach (DrawChannelObject drObj in cStuff.ListDrawObjects) {
                            if (drObj.AxType == Dundas.Charting.WinControl.AxisType.Primary)
                                inverterCount++;
                        }
                        if (inverterCount == 1)
                        {
                            foreach (ToolStripItem drItem in toolStripSplitBtnIg.DropDownItems)
                            {
                                ToolStripMenuItem item = (ToolStripMenuItem)drItem;
                                if (item.Checked && !item.Tag.Equals(e.ClickedItem.Tag))
                                    item.Enabled = false;
                            }                            
                        }                        
                    }
                }
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
            }
            catch (Exception ex)
            {
                log.Error("Error in DrawChart: " + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            HandleMultiplicator();
            Text = cStuff.FormTitle;
        }

        /// <summary>
        /// Keeps at most one sensor curve from the toolStripSplitBtnSc dropdown on the secondary
        /// axis. Clicking the drawn entry removes it, and clicking another entry swaps it in. If
        /// resetting the zoom throws, the handler returns without redrawing.
        /// </summary>
        private void toolStripSplitBtnSc_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                if (chartArchive.ChartAreas["Default"].AxisX.View.IsZoomed)
                    while (chartArchive.ChartAreas["Default"].AxisX.View.IsZoomed)
                    {
                        chartArchive.ChartAreas["Default"].AxisX.View.ZoomReset();
                    }
            }
            catch (Exception)
            {
                return;
            }

            DBChannelDescription tmpDesc = (DBChannelDescription)e.ClickedItem.Tag;

            ToolStripMenuItem tempItem;
            DBChannelDescription curDesc = null;
            // Finds the entry that was checked before this click and unchecks every checked entry
            // other than the clicked one. Separators fail the cast and are skipped by the empty
            // catch.
            foreach (ToolStripItem drItem in toolStripSplitBtnSc.DropDownItems)
            {
                try
                {
                    tempItem = (ToolStripMenuItem)drItem;
                    if (tempItem.Checked)
                    {
                        curDesc = (DBChannelDescription)tempItem.Tag;
                        if (!curDesc.Equals(tmpDesc))
                            tempItem.Checked = false;
                    }
                }
                catch
                {
                }
            }
            // The previously drawn sensor curve is always removed. It is re-added below only when
            // the click chose a different channel, so a second click on the same entry turns it
            // off.
            if (curDesc != null)
            {
                DrawChannelObject dObj = new DrawChannelObject(curDesc);
                cStuff.RemoveDrawChannelObject(dObj);
            }

            if (curDesc == null || !curDesc.Equals(tmpDesc))
            {
                DrawChannelObject dObj = new DrawChannelObject(tmpDesc);
                dObj.AxType = AxisType.Secondary;

                if (view == PointOfView.Minutes)
                    dObj.SerieType = SeriesChartType.Line;

                dObj.View = view;
                cStuff.ListDrawObjects.Add(dObj);
                // Recorded so that a drill-in or drill-out can remove this curve.
                additionalObject = dObj;
                cStuff.SetStartAndEndDate(selDate);
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
            }
            catch (Exception ex)
            {
                log.Error("Error in DrawChart: " + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            HandleMultiplicator();
        }

        /// <summary>
        /// Redraws with the new kWp state and rescales by the multiplicator. The CO2 and money
        /// handlers detach this handler while they toggle the button themselves.
        /// </summary>
        private void toolStripBtnKwp_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
            }
            catch (Exception ex)
            {
                log.Error("Error in DrawChart: " + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            HandleMultiplicator();
        }

        /// <summary>
        /// Fills the toolStripSplitBtnChartArea dropdown with detail channels 340 to 345 of each
        /// sensor device, labelled "name - SK NameIndex". Each entry is tagged with its
        /// DBChannelDescription and is unchecked, except the entry for the channel already drawn as
        /// the main chart.
        /// </summary>
        private void FillDropDownChartAreas()
        {
            toolStripSplitBtnChartArea.Visible = true;
            toolStripSplitBtnChartArea.DropDownItems.Clear();

            foreach (DBDevice dev in PVSys.SensorDevices)
            {
                foreach (DBChannelDescription cDesc in dev.ChannelDescriptions)
                {
                    if (cDesc.ChannelLevel.Equals("detail"))
                    {
                        ToolStripMenuItem toolItem;
                        switch (cDesc.ChannelID)
                        {
                            case 340:
                                if (cDesc.Name.Equals("Temperatur 1"))
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}",
                                                                            ResourceText.GetString(cDesc.ResID),
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                else
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}", cDesc.Name,
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                toolItem.CheckOnClick = true;
                                toolItem.Tag = cDesc;
                                toolStripSplitBtnChartArea.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                // An entry matches the main chart only if both ChannelID and
                                // device ID equal those of Channels[0]. That entry is checked and
                                // disabled, so it cannot be added twice or removed.
                                if (cDesc.ChannelID == Channels[0].ChannelID && cDesc.Device.ID == Channels[0].Device.ID)
                                {
                                    toolItem.Checked = true;
                                    toolItem.Enabled = false;
                                }
                                else
                                    toolItem.Checked = false;
                                break;
                            case 341:
                                if (cDesc.Name.Equals("Temperatur 2"))
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}",
                                                                            ResourceText.GetString(cDesc.ResID),
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                else
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}", cDesc.Name,
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                toolItem.CheckOnClick = true;
                                toolItem.Tag = cDesc;
                                toolStripSplitBtnChartArea.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                if (cDesc.ChannelID == Channels[0].ChannelID && cDesc.Device.ID == Channels[0].Device.ID)
                                {
                                    toolItem.Checked = true;
                                    toolItem.Enabled = false;
                                }
                                else
                                    toolItem.Checked = false;
                                break;
                            case 342:
                                if (cDesc.Name.Equals("Einstrahlung"))
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}",
                                                                            ResourceText.GetString(cDesc.ResID),
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                else
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}", cDesc.Name,
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                toolItem.CheckOnClick = true;
                                toolItem.Tag = cDesc;
                                toolStripSplitBtnChartArea.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                if (cDesc.ChannelID == Channels[0].ChannelID && cDesc.Device.ID == Channels[0].Device.ID)
                                {
                                    toolItem.Checked = true;
                                    toolItem.Enabled = false;
                                }
                                else
                                    toolItem.Checked = false;
                                break;
                            case 343:
                                if (cDesc.Name.Equals("Digital 1"))
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}",
                                                                            ResourceText.GetString(cDesc.ResID),
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                else
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}", cDesc.Name,
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                toolItem.CheckOnClick = true;
                                toolItem.Tag = cDesc;
                                toolStripSplitBtnChartArea.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                if (cDesc.ChannelID == Channels[0].ChannelID && cDesc.Device.ID == Channels[0].Device.ID)
                                {
                                    toolItem.Checked = true;
                                    toolItem.Enabled = false;
                                }
                                else
                                    toolItem.Checked = false;
                                break;
                            case 344:
                                if (cDesc.Name.Equals("Digital 2"))
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}",
                                                                            ResourceText.GetString(cDesc.ResID),
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                else
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}", cDesc.Name,
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                toolItem.CheckOnClick = true;
                                toolItem.Tag = cDesc;
                                toolStripSplitBtnChartArea.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                if (cDesc.ChannelID == Channels[0].ChannelID && cDesc.Device.ID == Channels[0].Device.ID)
                                {
                                    toolItem.Checked = true;
                                    toolItem.Enabled = false;
                                }
                                else
                                    toolItem.Checked = false;
                                break;
                            case 345:
                                if (cDesc.Name.Equals("Strom"))
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}",
                                                                            ResourceText.GetString(cDesc.ResID),
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                else
                                    toolItem =
                                        new ToolStripMenuItem(string.Format("{0} - {1} {2}", cDesc.Name,
                                                                            ResourceText.GetString("SK"),
                                                                            dev.NameIndex));
                                toolItem.CheckOnClick = true;
                                toolItem.Tag = cDesc;
                                toolStripSplitBtnChartArea.DropDownItems.AddRange(new ToolStripItem[] {
                                                                   toolItem});
                                if (cDesc.ChannelID == Channels[0].ChannelID && cDesc.Device.ID == Channels[0].Device.ID)
                                {
                                    toolItem.Checked = true;
                                    toolItem.Enabled = false;
                                }
                                else
                                    toolItem.Checked = false;
                                break;
                            default:
                                break;
                        }
                    }
                }


            }
            // An empty dropdown hides the button and toolStripSeparator3. Otherwise both are
            // shown.
            if (toolStripSplitBtnChartArea.DropDownItems.Count == 0)
            {
                toolStripSplitBtnChartArea.Visible = false;
                toolStripSeparator3.Visible = false;
            }
            else
            {
                toolStripSplitBtnChartArea.Visible = true;
                toolStripSeparator3.Visible = true;
            }
        }

        /// <summary>
        /// Adds or removes one extra chart area per sensor channel. Checked is read as before the
        /// click. When an entry is added, its Tag is replaced by the new DrawChannelObject, which
        /// is what the removal branch casts it back to.
        /// </summary>
        private void toolStripSplitBtnChartArea_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)e.ClickedItem;

            if (item.Checked)
            {
                DrawChannelObject drItem = (DrawChannelObject)e.ClickedItem.Tag;
                // The object is removed from the draw list, its chart area is removed, and it is
                // dropped from additionalObjects, so all three stay in step.
                cStuff.RemoveDrawChannelObject(drItem);
                cStuff.RemoveChartArea(drItem.Area);
                additionalObjects.Remove(drItem);
            }
            else
            {
                DrawChannelObject dobj;
                if (view == PointOfView.Minutes)
                {
                    // A fresh entry carries a DBChannelDescription. If the cast fails because the
                    // Tag already holds a DrawChannelObject, that object is reused as it is.
                    try
                    {
                        DBChannelDescription channelDesc = (DBChannelDescription)e.ClickedItem.Tag;
                        dobj = new DrawChannelObject(channelDesc);                        
                    }
                    catch (Exception)
                    {
                        dobj = (DrawChannelObject)e.ClickedItem.Tag;                        
                    }
                    dobj.SerieType = SeriesChartType.Line;
                }
                else
                {
                    // Outside Minutes the sum-level channel with the same ID is requested. From a
                    // description Tag it comes from that channel's own device; from a
                    // DrawChannelObject Tag it comes from CurDevice.
                    try
                    {
                        DBChannelDescription channelDesc = (DBChannelDescription)e.ClickedItem.Tag;
                        dobj = new DrawChannelObject(channelDesc.Device.GetChannelDescription(channelDesc.ChannelID, "sum"));
                    }
                    catch (Exception)
                    {
                        DrawChannelObject draobj = (DrawChannelObject)e.ClickedItem.Tag;                        
                        dobj = new DrawChannelObject(CurDevice.GetChannelDescription(draobj.Channel.ChannelID, "sum"));
                    }
                }
                dobj.View = view;
                item.Tag = dobj;

                // The new area is created and named with the entry text before the object is
                // added, so the draw assigns the series to that area.
                dobj.Area = cStuff.DrawMoreChartAreas(e.ClickedItem.Text);

                cStuff.ListDrawObjects.Add(dobj);
                additionalObjects.Add(dobj);
                cStuff.SetStartAndEndDate(selDate);
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
            }
            catch (Exception ex)
            {
                log.Error("Error in DrawChart: " + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region Chart Events

        /// <summary>
        /// Highlights the data point under the mouse and closes the fly-over popup once the mouse
        /// leaves it. On every move, the styling of all points in all series is reset first, so
        /// only the point currently hit stays marked.
        /// </summary>
        private void chartArchive_MouseMove(object sender, MouseEventArgs e)
        {
            HitTestResult result = chartArchive.HitTest(e.X, e.Y, ChartElementType.DataPoint);
            #region Reset Point Value
            foreach (Series serie in chartArchive.Series)
            {
                foreach (DataPoint dPoint in serie.Points)
                {
                    dPoint.BackGradientEndColor = Color.Black;
                    dPoint.BackHatchStyle = Dundas.Charting.WinControl.ChartHatchStyle.None;
                    dPoint.BorderWidth = 1;
                }
            }
            #endregion
            if (result.ChartElementType == ChartElementType.DataPoint)
            {
                Cursor = Cursors.Hand;
                DataPoint dataPoint;
                // Reading Points[PointIndex] can throw on a hit without a usable index. The
                // handler then returns and leaves the points in their reset style.
                try
                {
                    //markiere Datenpunkt der Linie
                    dataPoint = result.Series.Points[result.PointIndex];

                    dataPoint.BackGradientEndColor = Color.White;
                    dataPoint.BackHatchStyle = Dundas.Charting.WinControl.ChartHatchStyle.BackwardDiagonal;
                    dataPoint.BorderWidth = 2;
                }
                catch (Exception)
                {
                    return;
                }
                // The popup closes only when both the X value and the first Y value differ from
                // the last point. A neighbouring point with the same Y value therefore keeps the
                // popup open.
                if (oldPoint != null && oldPoint.XValue != dataPoint.XValue && oldPoint.YValues[0] != dataPoint.YValues[0])
                {
                    #region close Flyover Form
                    // Disposes the popup, stops the timer and clears currPoint and curSerie, so
                    // the next tooltip event builds a new popup. The same block is repeated at
                    // each close path.
                    if (flyOverForm != null)
                    {
                        flyOverForm.Dispose();
                        timerFlyOver.Stop();
                        timerFlyOver.Enabled = false;
                        flyOverForm = null;
                        currPoint = -1;
                        curSerie = null;
                    }
                    #endregion
                }
                oldPoint = dataPoint;
            }
            else
            {
                Cursor = Cursors.Default;
                #region close Flyover Form
                if (flyOverForm != null)
                {
                    flyOverForm.Dispose();
                    timerFlyOver.Stop();
                    timerFlyOver.Enabled = false;
                    flyOverForm = null;
                    currPoint = -1;
                    curSerie = null;
                }
                #endregion
            }
        }

        /// <summary>
        /// A right click first undoes any zoom, and only a further right click steps the view
        /// outward one level. A left click on a data point steps inward. In the Overall view a
        /// right click does nothing further.
        /// </summary>
        private void chartArchive_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The hit test without an element type returns the area under the cursor. Outside
                // any area, area is null, the access below throws, and the catch ends the handler.
                HitTestResult result = chartArchive.HitTest(e.X, e.Y);
                ChartArea area = result.ChartArea;
                #region Zoom
                try
                {
                    if (area.AxisX.View.IsZoomed)
                    {
                        while (area.AxisX.View.IsZoomed)
                        {
                            area.AxisX.View.ZoomReset();
                        }
                        return;
                    }
                }
                catch (Exception)
                {
                    return;
                }
                #endregion
                // Minutes to Month: rebuilds the sensor dropdown for the new view, drops the
                // sensor curve and the extra chart areas, and reselects the sum-level channel
                // before redrawing the month around selDate.
                if (view == PointOfView.Minutes)
                {
                    view = PointOfView.Month;
                    FillDropDownChannels();
                    if (additionalObject != null)
                    {
                        cStuff.RemoveDrawChannelObject(additionalObject);
                        additionalObject = null;
                    }

                    if (additionalObjects.Count > 0)
                    {
                        foreach (DrawChannelObject obj in additionalObjects)
                        {
                            cStuff.RemoveChartArea(obj.Area);
                            cStuff.RemoveDrawChannelObject(obj);
                        }
                        additionalObjects.Clear();
                    }

                    // IDs 5, 2 and 1 are replaced with 0 before the sum level is requested. Any
                    // other current ID, such as 8 or 6, is kept.
                    if (curChannelID == 5 || curChannelID == 2 || curChannelID == 1)
                        curChannelID = 0;
                    cStuff.AlterChannels(curChannelID, "sum");
                    foreach (DrawChannelObject obj in cStuff.ListDrawObjects)
                        obj.View = view;
                    cStuff.SetStartAndEndDate(selDate);
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error in DrawChart: " + ex.Message, ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    HandleMultiplicator();
                    Text = cStuff.FormTitle;
                    lblChartTitle.Text = GetChartTitle();
                    dateTimePickerChart.ValueChanged -= dateTimePickerChart_ValueChanged;
                    // The picker is moved to the first of the month without firing its handler,
                    // because the chart has just been drawn.
                    dateTimePickerChart.Value = new DateTime(selDate.Year, selDate.Month, 1);
                    dateTimePickerChart.ValueChanged += dateTimePickerChart_ValueChanged;

                    // For devices outside "Sensorkarte", the energy, CO2 and money buttons come
                    // back with energy selected and the chart-area dropdown is hidden and cleared.
                    // A "Sensorkarte" device gets its chart-area dropdown rebuilt instead.
                    if (!CurDevice.DeviceGroup.Equals("Sensorkarte"))
                    {
                        toolStripBtnCo2.Visible = true;
                        toolStripBtnEnergy.Visible = true;
                        toolStripBtnMoney.Visible = true;
                        toolStripBtnEnergy.Checked = true;
                        toolStripBtnCo2.Checked = false;
                        toolStripBtnMoney.Checked = false;
                        SetButtonsInvisible();
                    }
                    else
                    {
                        FillDropDownChartAreas();
                    }
                    toolStripBtnDataPoints.Visible = false;
                    // Re-attaches the hover handler that the drill-in to Minutes detached. The two
                    // calls pair up, so the handler is not attached twice.
                    chartArchive.MouseMove += chartArchive_MouseMove;
                }
                else if (view == PointOfView.Month)
                {
                    // Month to Year: every object covers January 1 to December 31 of selDate's
                    // year, and the picker moves to January 1 without firing its handler.
                    view = PointOfView.Year;
                    DateTime begin = new DateTime(selDate.Year, 1, 1);
                    DateTime end = new DateTime(begin.Year, 12, 31);
                    foreach (DrawChannelObject obj in cStuff.ListDrawObjects)
                    {
                        obj.View = view;
                        obj.Begin = begin;
                        obj.End = end;
                    }
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error in DrawChart: " + ex.Message, ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    HandleMultiplicator();
                    #region close Flyover Form
                    if (flyOverForm != null)
                    {
                        flyOverForm.Dispose();
                        timerFlyOver.Stop();
                        timerFlyOver.Enabled = false;
                        flyOverForm = null;
                        currPoint = -1;
                        curSerie = null;
                    }
                    #endregion

                    Text = cStuff.FormTitle;
                    lblChartTitle.Text = GetChartTitle();
                    dateTimePickerChart.ValueChanged -= dateTimePickerChart_ValueChanged;
                    dateTimePickerChart.Value = begin;
                    dateTimePickerChart.ValueChanged += dateTimePickerChart_ValueChanged;
                }
                else if (view == PointOfView.Year)
                {
                    // Year to Overall: the range runs from the first to the last year with data
                    // according to ChartValues. Date navigation is disabled until a left click
                    // leaves this view.
                    view = PointOfView.Overall;

                    ChartValues cVals = new ChartValues();
                    DateTime begin = cVals.GetYearMinDate(Alltogether, Channels.ToArray());
                    DateTime end = cVals.GetYearMaxDate(Alltogether, Channels.ToArray());
                    foreach (DrawChannelObject obj in cStuff.ListDrawObjects)
                    {
                        obj.View = view;
                        obj.Begin = begin;
                        obj.End = end;
                    }
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error in DrawChart: " + ex.Message, ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    HandleMultiplicator();
                    Text = cStuff.FormTitle;
                    lblChartTitle.Text = GetChartTitle();
                    dateTimePickerChart.Enabled = false;
                    btnBackward.Enabled = false;
                    btnForward.Enabled = false;
                }
            }
            // User has only left mouse button clicked
            else if (e.Button == MouseButtons.Left)
            {
                // A left click acts only on a data point. Whatever the view, the zoom is reset
                // first.
                HitTestResult result = chartArchive.HitTest(e.X, e.Y, ChartElementType.DataPoint);
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    #region Zoom
                    while (chartArchive.ChartAreas["Default"].AxisX.View.IsZoomed)
                    {
                        chartArchive.ChartAreas["Default"].AxisX.View.ZoomReset();
                    }
                    #endregion
                    // Month to Minutes for the clicked day. view must change before the dropdowns
                    // are rebuilt because both fill methods read it.
                    if (view == PointOfView.Month)
                    {
                        toolStripBtnCo2.Visible = false;
                        toolStripBtnEnergy.Visible = false;
                        toolStripBtnMoney.Visible = false;
                        toolStripBtnDataPoints.Visible = true;
                        if (!toolStripBtnKwp.Enabled)
                            toolStripBtnKwp.Enabled = true;
                        if (!toolStripSplitBtnSc.Enabled)
                            toolStripSplitBtnSc.Enabled = true;
                        view = PointOfView.Minutes;
                        FillDropDownChannels();
                        FillDropDownChartAreas();
                        object o = result.Object;
                        DataPoint point = (DataPoint)o;
                        // The chart stores X values as OLE Automation dates, so FromOADate turns
                        // the clicked point back into the day to show.
                        selDate = DateTime.FromOADate(point.XValue);
                        // The sum-level IDs 0, 8 and 6 are replaced with detail channel 5. Any
                        // other ID is requested at "detail" level as it is.
                        if (curChannelID == 0 || curChannelID == 8 || curChannelID == 6)
                            curChannelID = 5;
                        if (additionalObject != null)
                        {
                            cStuff.RemoveDrawChannelObject(additionalObject);
                            additionalObject = null;
                        }
                        cStuff.AlterChannels(curChannelID, "detail");
                        foreach (DrawChannelObject obj in cStuff.ListDrawObjects)
                        {
                            obj.View = view;
                            obj.SerieType = SeriesChartType.Line;
                        }
                        cStuff.SetStartAndEndDate(selDate);
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error in DrawChart: " + ex.Message, ex);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                        HandleMultiplicator();
                        if (additionalObjects.Count > 0)
                        {
                            additionalObjects.Clear();
                        }
                        #region close Flyover Form
                        if (flyOverForm != null)
                        {
                            flyOverForm.Dispose();
                            timerFlyOver.Stop();
                            timerFlyOver.Enabled = false;
                            flyOverForm = null;
                            currPoint = -1;
                            curSerie = null;
                        }
                        #endregion

                        Text = cStuff.FormTitle;
                        lblChartTitle.Text = GetChartTitle();
                        dateTimePickerChart.ValueChanged -= dateTimePickerChart_ValueChanged;
                        dateTimePickerChart.Value = selDate;
                        dateTimePickerChart.ValueChanged += dateTimePickerChart_ValueChanged;

                        // Workaround for ChartControl.HitTest() method returning false value, 
                        // if user clicks 1st time in middle of the chart area
                        this.Cursor = Cursors.Default;

                        // In the Minutes view no hover highlighting runs. The right-click branch
                        // back to Month re-attaches the handler.
                        this.chartArchive.MouseMove -= chartArchive_MouseMove;
                    }
                    else if (view == PointOfView.Year)
                    {
                        // Year to Month: the clicked monthly point sets selDate, the first series
                        // is switched to columns, and every object runs from selDate to the last
                        // day of that month. For example, a point in a 30-day month ends on day
                        // 30. The variable named begin holds that end date.
                        view = PointOfView.Month;
                        object o = result.Object;
                        DataPoint point = (DataPoint)o;
                        selDate = DateTime.FromOADate(point.XValue);
                        chartArchive.Series[0].Type = SeriesChartType.Column;
                        DateTime begin = new DateTime(selDate.Year, selDate.Month, DateTime.DaysInMonth(selDate.Year, selDate.Month));

                        foreach (DrawChannelObject obj in cStuff.ListDrawObjects)
                        {
                            obj.View = view;
                            obj.Begin = selDate;
                            obj.End = begin;
                        }
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error in DrawChart: " + ex.Message, ex);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                        HandleMultiplicator();
                        Text = cStuff.FormTitle;
                        lblChartTitle.Text = GetChartTitle();
                        dateTimePickerChart.ValueChanged -= dateTimePickerChart_ValueChanged;
                        dateTimePickerChart.Value = selDate;
                        dateTimePickerChart.ValueChanged += dateTimePickerChart_ValueChanged;
                    }
                    else if (view == PointOfView.Overall)
                    {
                        // Overall to Year: navigation is enabled again, and the objects run from
                        // the clicked point's date to December 31 of its year.
                        view = PointOfView.Year;
                        btnBackward.Enabled = true;
                        btnForward.Enabled = true;
                        dateTimePickerChart.Enabled = true;
                        object o = result.Object;
                        DataPoint point = (DataPoint)o;
                        DateTime selDatetmp = DateTime.FromOADate(point.XValue);
                        selDate = selDatetmp;
                        DateTime begin = new DateTime(selDate.Year, 12, 31);
                        foreach (DrawChannelObject obj in cStuff.ListDrawObjects)
                        {
                            obj.View = view;
                            obj.Begin = selDate;
                            obj.End = begin;
                        }
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            cStuff.DrawChart(toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, toolStripBtnDataPoints.Checked, true);
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error in DrawChart: " + ex.Message, ex);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                        HandleMultiplicator();
                        Text = cStuff.FormTitle;
                        lblChartTitle.Text = GetChartTitle();
                        dateTimePickerChart.ValueChanged -= dateTimePickerChart_ValueChanged;
                        dateTimePickerChart.Value = selDate;
                        dateTimePickerChart.ValueChanged += dateTimePickerChart_ValueChanged;
                    }
                }

            }

        }

        /// <summary>
        /// Shows a detail popup for the hovered day, and only in the Month view. It builds the
        /// popup only when the hovered point or series differs from the one shown, because this
        /// event fires repeatedly while the mouse rests on the chart.
        /// </summary>
        private void chartArchive_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if (view == PointOfView.Month)
            {
                HitTestResult result = chartArchive.HitTest(e.X, e.Y, ChartElementType.DataPoint);
                if (result.Series == null)
                    return;
                if (curSerie == null || result.Series != curSerie || result.PointIndex != currPoint)
                {
                    if (flyOverForm == null)
                    {
                        // The popup is created once and reused while it stays open. It is owned by
                        // this form and receives the multiplicator and channel for its own
                        // scaling.
                        flyOverForm = new frmFlyOverChart { Owner = this, Multiplicator = PVSys.Multiplicator, CurChannelID = curChannelID };
                    }
                    // The popup is placed with its lower right corner at the cursor, converted to
                    // screen coordinates.
                    Point p = chartArchive.PointToScreen(new Point(e.X - flyOverForm.Width, e.Y - flyOverForm.Height));
                    currPoint = result.PointIndex;
                    curSerie = result.Series;
                    object o = result.Object;
                    DataPoint point = (DataPoint)o;
                    // This local variable hides the field, so hovering does not change the form's
                    // selDate.
                    DateTime selDate = DateTime.FromOADate(point.XValue);
                    // This rewrites the curChannelID field itself, so after a hover in the Month
                    // view on 0, 8 or 6 the field holds 5.
                    if (curChannelID == 0 || curChannelID == 8 || curChannelID == 6)
                        curChannelID = 5;
                    flyOverForm.CreateFlyOverChart(cStuff.TurnChannelsToDetail(curChannelID, selDate), p,
                                                   toolStripBtnAutomScala.Checked, toolStripBtnKwp.Checked, false);
                    // timerFlyOver_Tick closes the popup after 12000 ms, that is 12 seconds, even
                    // if the mouse stays on the point.
                    timerFlyOver.Enabled = true;
                    timerFlyOver.Interval = 12000;
                    timerFlyOver.Start();

                }
            }
        }

        /// <summary>
        /// Closes the popup when the mouse leaves the chart and clears the recorded point, so
        /// returning to the same point opens it again.
        /// </summary>
        private void chartArchive_MouseLeave(object sender, EventArgs e)
        {
            #region close Flyover Form
            if (flyOverForm != null)
            {
                flyOverForm.Dispose();
                timerFlyOver.Stop();
                timerFlyOver.Enabled = false;
                flyOverForm = null;
                currPoint = -1;
                curSerie = null;
            }
            #endregion
        }
        #endregion

        #region Timer

        /// <summary>
        /// Fires once and stops itself. It disposes the popup but keeps currPoint and curSerie, so
        /// the same point does not reopen the popup until a different point or series is hovered.
        /// </summary>
        private void timerFlyOver_Tick(object sender, EventArgs e)
        {
            timerFlyOver.Stop();
            timerFlyOver.Enabled = false;
            if (flyOverForm != null)
            {
                flyOverForm.Dispose();
                flyOverForm = null;
            }
        }
        #endregion

        #region TextEditor
        /// <summary>
        /// Edits the text of the shown object in a modal frmInfoText. A single channel on a
        /// "Wechselrichter" group passes its device, any other single channel passes the channel
        /// itself, and combined mode passes the system. With several channels and Alltogether false
        /// nothing is passed, and LoadArchive hides the button in that case.
        /// </summary>
        private void toolStripBtnTextEditor_Click(object sender, EventArgs e)
        {
            using (frmInfoText info = new frmInfoText())
            {
                // Read before any check, so m_channels must hold at least one entry.
                DBChannelDescription cDesc = m_channels[0];
                if (!Alltogether)
                {
                    if (m_channels.Count == 1)
                    {
                        if (cDesc.Device.DeviceGroup.Equals("Wechselrichter") ||
                            cDesc.Device.DeviceGroup.Equals("ZentralWechselrichter") ||
                            cDesc.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") ||
                            cDesc.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") ||
                            cDesc.Device.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                        {
                            info.CurDevice = cDesc.Device;
                        }
                        else
                        {
                            info.CurChannel = cDesc;
                        }
                    }
                }
                else
                { info.CurSystem = cDesc.Device.PVSystem; }
                info.Description = GetChartTitelWhithoutDate();
                if (info.ShowDialog(this) == DialogResult.OK)
                {
                    NHibernateDaoFactory daoFact = new NHibernateDaoFactory();
                    // Only the first target that is not null is saved, checked in the order
                    // channel, device, system.
                    if (info.CurChannel != null)
                    {

                        info.CurChannel.Text = info.Txt;
                        // Each save calls SaveOrUpdate and CommitChanges inside a session
                        // transaction, which CommitTransaction then closes.
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFact.GetChannelDescriptionDao().SaveOrUpdate(info.CurChannel);
                        daoFact.GetChannelDescriptionDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                    }
                    else if (info.CurDevice != null)
                    {
                        info.CurDevice.Text = info.Txt;
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFact.GetDeviceDao().SaveOrUpdate(info.CurDevice);
                        daoFact.GetDeviceDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                    }
                    else if (info.CurSystem != null)
                    {
                        info.CurSystem.Text = info.Txt;
                        NHibernateSessionManager.Instance.BeginTransaction();
                        daoFact.GetPVSystemDao().SaveOrUpdate(info.CurSystem);
                        daoFact.GetPVSystemDao().CommitChanges();
                        NHibernateSessionManager.Instance.CommitTransaction();
                        // After the system is saved, the main form receives the updated instance
                        // so its own list and current system match the stored text.
                        frmMain.myInstance.ModifyDBPVSystem(info.CurSystem);
                        frmMain.myInstance.PvSystem = info.CurSystem;
                    }
                }
            }
        }
        #endregion
    }
}
