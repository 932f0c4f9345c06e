/*
 * Shows live sensor-card readings from a data logger as a grid of picture and group boxes, each
 * with a current value and day, year and total min/max lines. On load it reads both value sets
 * once through the plugin held in node, builds one picture box, one group box and four labels per
 * live reading, and starts two timers. The five-second timer runs backgroundWorker1 for live
 * values and the one-minute timer runs backgroundWorker2 for min/max values; their completion
 * handlers write the results into the shared label array on the UI thread. Channel captions and
 * icons come from device records in DbSystem when one matches, otherwise from built-in resource
 * names. Closing cancels both workers, sets FormCloased so late completions stop, and disposes the
 * timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Properties;
using Torvavel.Solar.DatCom.Utils;
using log4net;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Full-screen form without a control box whose picture boxes, group boxes and labels are
    /// created at run time from the first successful live read, not in InitializeComponent.
    /// </summary>
    public class frmNowSensor : Form
    {
        /// <summary>
        /// Failed reads in the timed refreshes are logged at Debug level; failures during the first
        /// load are logged at Error level.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Nodes to poll; every read loops over it with channels 0 to 5, so two nodes mean twelve
        /// plugin calls per refresh.
        /// </summary>
        private List<LnNodeInfo> nodeInofList;
        /// <summary>
        /// Plugin connection used for all reads; after a failed read it is replaced with
        /// frmMain.myInstance.Node, and it is set to null on closing.
        /// </summary>
        private ISolarAccessPlugin node;
        private byte receiver;
        /// <summary>
        /// Supplies SensorDevices, whose node type is matched to pick user-defined channel names
        /// and icons.
        /// </summary>
        private DBPVSystem m_dbSystem;
        /// <summary>
        /// The three arrays share one index per live reading and are sized once from the first
        /// successful live list; on a later refresh with more readings than slots, the extra
        /// readings fail per item and are skipped.
        /// </summary>
        private GroupBox[] grpBoxArray;
        private PictureBox[] pictBoxArray;
        /// <summary>
        /// The second dimension is fixed at four: row 0 holds the current value, rows 1 to 3 the
        /// day, year and total lines.
        /// </summary>
        private Label[,] lblArray;

        /// <summary>
        /// Given a 5000 ms interval in frmNowSensor_Load to refresh live values.
        /// </summary>
        private System.Windows.Forms.Timer timerNow;
        /// <summary>
        /// Given a 60000 ms interval in frmNowSensor_Load to refresh min/max values.
        /// </summary>
        private System.Windows.Forms.Timer timerArchive;
        /// <summary>
        /// Holds both timers, so Dispose releases them; the workers are not added to it and are
        /// disposed by their completion handlers once FormCloased is set.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Reads live values off the UI thread; its result is a List&lt;SensorcardNow&gt;.
        /// </summary>
        private BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Reads min/max values off the UI thread; its result is a List&lt;ScMinMax&gt;.
        /// </summary>
        private BackgroundWorker backgroundWorker2;

        /// <summary>
        /// Set in OnClosing; both completion handlers check it first so they stop writing to
        /// controls of a closing form.
        /// </summary>
        private bool FormCloased;

        public List<LnNodeInfo> NodeInofList
        {
            get { return nodeInofList; }
            set
            {
                // Copies the incoming items into a new list, so later changes to the caller's list
                // do not affect polling; a null value throws when enumerated.
                nodeInofList = new List<LnNodeInfo>();
                foreach (LnNodeInfo lnNodeInfo in value)
                {
                    nodeInofList.Add(lnNodeInfo);
                }
            }
        }

        public ISolarAccessPlugin Node
        {
            get { return node; }
            set { node = value; }
        }

        public byte Receiver
        {
            get { return receiver; }
            set { receiver = value; }
        }

        public DBPVSystem DbSystem
        {
            get { return m_dbSystem; }
            set { m_dbSystem = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="frmNowSensor"/> class.
        /// </summary>
        public frmNowSensor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Wires the timer ticks and the worker events, and marks the form maximized without a
        /// control box; timer intervals are set later in the load handler. Both workers allow
        /// cancellation, which the CancelAsync calls need, because BackgroundWorker throws on
        /// CancelAsync otherwise.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmNowSensor));
            timerNow = new System.Windows.Forms.Timer(components);
            timerArchive = new System.Windows.Forms.Timer(components);
            backgroundWorker1 = new BackgroundWorker();
            backgroundWorker2 = new BackgroundWorker();
            SuspendLayout();
            // 
            // timerNow
            // 
            timerNow.Tick += new EventHandler(timerNow_Tick);
            // 
            // timerArchive
            // 
            timerArchive.Tick += new EventHandler(timerArchive_Tick);
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // 
            // backgroundWorker2
            // 
            backgroundWorker2.WorkerSupportsCancellation = true;
            backgroundWorker2.DoWork += new DoWorkEventHandler(backgroundWorker2_DoWork);
            backgroundWorker2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker2_RunWorkerCompleted);
            // 
            // frmNowSensor
            // 
            resources.ApplyResources(this, "$this");
            BackColor = Color.White;
            ControlBox = false;
            Name = "frmNowSensor";
            ShowIcon = false;
            WindowState = FormWindowState.Maximized;
            Load += new EventHandler(frmNowSensor_Load);
            ResumeLayout(false);
        }

        /// <summary>
        /// Does one synchronous read of both value sets on the UI thread before the timers start,
        /// so the grid appears at once; the wait cursor covers the blocking plugin calls.
        /// </summary>
        private void frmNowSensor_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                //Acuall Data
                List<SensorcardNow> data = GetFrequentlyChangeableSensorVals();
                // An exception from the live read is logged below and the timers still start; the
                // boxes are then created by the first successful refresh.
                createPictureBoxesAndGroupBoxes(data);
                ShowFrequentlyChangeableSensorVals(data);

                //Min/Max Data
                try
                {
                    // Nested so that a min/max failure still leaves the live values shown; the
                    // min/max rows then stay empty until the first successful archive tick a
                    // minute later.
                    List<ScMinMax> _rarelyChangeableSensorVals = GetRarelyChangeableSenosrVals();
                    ShowRarelyChangeableSensorVals(_rarelyChangeableSensorVals);
                }
                catch (Exception ex)
                {
                    log.Error("Exception in ShowRarelyChangeableSensorVals");
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in GetFrequentlyChangeableSensorVals: " + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached even when the first read failed, so the timed refresh also acts as a retry.
            timerNow.Enabled = true;
            timerNow.Interval = 5000;
            timerNow.Start();

            timerArchive.Enabled = true;
            timerArchive.Interval = 60000;
            timerArchive.Start();
        }

        /// <summary>
        /// Gets the LnChannelName by the given Parameters.
        /// </summary>
        /// <param name="dbChannels">The DBChannels</param>
        /// <param name="LnChannel">The LnChannel</param>
        /// <param name="cnt">The counter.</param>
        /// <returns></returns>
        private String GetLnDbChannelName(IList dbChannels, int LnChannel, int cnt)
        {
            // Maps LnChannel 0 to 5 onto ChannelID 340 to 345 among descriptions at the sum level,
            // e.g. channel 3 looks for ID 343; outside that range, or with no matching
            // description, the result stays empty and the picture box is left as it was.
            string _str = "";
            if (LnChannel == 0)
            {
                foreach (DBChannelDescription description in dbChannels)
                {
                    if ((description.ChannelLevel.Equals("sum")) && (description.ChannelID == 340))
                    {
                        // A name still equal to the localized default is treated as unchanged, so
                        // the text for ResID is used; any other name was set by the user and is
                        // shown as is. With several matches the last one wins.
                        if (description.Name.Equals(ResourceText.GetString("Temperatur 1")))
                        {
                            _str = ResourceText.GetString(description.ResID);
                        }
                        else
                        {
                            _str = description.Name;
                        }
                        // Image lookup order is an embedded resource of that name first, then the
                        // same string opened as a file path; with no path, channels 0 and 1 get
                        // the thermometer icon and channels 2 to 5 the irradiance icon.
                        if ((description.ImagePath != null) && !description.ImagePath.Trim().Equals(""))
                        {
                            try
                            {
                                ReplaceImage(cnt, GetEmbededFile(description.ImagePath.Trim()));
                            }
                            //Wenn kein Image im Ordner System liegt
                            catch (Exception)
                            {
                                // Reached when GetEmbededFile finds no resource; if opening the
                                // file also throws, the exception leaves this method and
                                // GetChannelName falls back to the built-in name.
                                ReplaceImage(cnt, File.OpenRead(description.ImagePath.Trim()));
                            }
                        }
                        else
                        {
                            pictBoxArray[cnt].Image = Resources.Thermometer;
                        }
                    }
                }
            }
            else if (LnChannel == 1)
            {
                foreach (DBChannelDescription description in dbChannels)
                {
                    if ((description.ChannelLevel.Equals("sum")) && (description.ChannelID == 341))
                    {
                        if (description.Name.Equals(ResourceText.GetString("Temperatur 2")))
                        {
                            _str = ResourceText.GetString(description.ResID);
                        }
                        else
                        {
                            _str = description.Name;
                        }
                        if ((description.ImagePath != null) && !description.ImagePath.Trim().Equals(""))
                        {
                            try
                            {
                                ReplaceImage(cnt, GetEmbededFile(description.ImagePath.Trim()));
                            }
                                //Wenn kein Image im Ordner System liegt
                            catch (Exception)
                            {
                                ReplaceImage(cnt, File.OpenRead(description.ImagePath.Trim()));
                            }
                        }
                        else
                        {
                            pictBoxArray[cnt].Image = Resources.Thermometer;
                        }
                    }
                }
            }
            else if (LnChannel == 2)
            {
                foreach (DBChannelDescription description in dbChannels)
                {
                    if ((description.ChannelLevel.Equals("sum")) && (description.ChannelID == 342))
                    {
                        // Same steps as channel 0, with ID 342 and the irradiance image as the
                        // default icon.
                        if (description.Name.Equals(ResourceText.GetString("Einstrahlung")))
                        {
                            _str = ResourceText.GetString(description.ResID);
                        }
                        else
                        {
                            _str = description.Name;
                        }
                        if ((description.ImagePath != null) && !description.ImagePath.Trim().Equals(""))
                        {
                            try
                            {
                                ReplaceImage(cnt, GetEmbededFile(description.ImagePath.Trim()));
                            }
                                //Wenn kein Image im Ordner System liegt
                            catch (Exception)
                            {
                                ReplaceImage(cnt, File.OpenRead(description.ImagePath.Trim()));
                            }
                        }
                        else
                        {
                            pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                        }
                    }
                }
            }
            else if (LnChannel == 3)
            {
                foreach (DBChannelDescription description in dbChannels)
                {
                    if ((description.ChannelLevel.Equals("sum")) && (description.ChannelID == 343))
                    {
                        if (description.Name.Equals(ResourceText.GetString("Digital 1")))
                        {
                            _str = ResourceText.GetString(description.ResID);
                        }
                        else
                        {
                            _str = description.Name;
                        }
                        if ((description.ImagePath != null) && !description.ImagePath.Trim().Equals(""))
                        {
                            try
                            {
                                ReplaceImage(cnt, GetEmbededFile(description.ImagePath.Trim()));
                            }
                                //Wenn kein Image im Ordner System liegt
                            catch (Exception)
                            {
                                ReplaceImage(cnt, File.OpenRead(description.ImagePath.Trim()));
                            }
                        }
                        else
                        {
                            pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                        }
                    }
                }
            }
            else if (LnChannel == 4)
            {
                foreach (DBChannelDescription description in dbChannels)
                {
                    if ((description.ChannelLevel.Equals("sum")) && (description.ChannelID == 344))
                    {
                        if (description.Name.Equals(ResourceText.GetString("Digital 2")))
                        {
                            _str = ResourceText.GetString(description.ResID);
                        }
                        else
                        {
                            _str = description.Name;
                        }
                        if ((description.ImagePath != null) && !description.ImagePath.Trim().Equals(""))
                        {
                            try
                            {
                                ReplaceImage(cnt, GetEmbededFile(description.ImagePath.Trim()));
                            }
                                //Wenn kein Image im Ordner System liegt
                            catch (Exception)
                            {
                                ReplaceImage(cnt, File.OpenRead(description.ImagePath.Trim()));
                            }
                        }
                        else
                        {
                            pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                        }
                    }
                }
            }
            else if (LnChannel == 5)
            {
                foreach (DBChannelDescription description in dbChannels)
                {
                    if ((description.ChannelLevel.Equals("sum")) && (description.ChannelID == 345))
                    {
                        if (description.Name.Equals(ResourceText.GetString("Strom")))
                        {
                            _str = ResourceText.GetString(description.ResID);
                        }
                        else
                        {
                            _str = description.Name;
                        }
                        if ((description.ImagePath != null) && !description.ImagePath.Trim().Equals(""))
                        {
                            try
                            {
                                ReplaceImage(cnt, GetEmbededFile(description.ImagePath.Trim()));
                            }
                                //Wenn kein Image im Ordner System liegt
                            catch (Exception)
                            {
                                ReplaceImage(cnt, File.OpenRead(description.ImagePath.Trim()));
                            }
                        }
                        else
                        {
                            pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                        }
                    }
                }
            }
            return _str;
        }

        /// <summary>
        /// Get the Channelname from the given Parameters.
        /// </summary>
        /// <param name="nt">The NodeType</param>
        /// <param name="channel">The Channel</param>
        /// <param name="cnt">The counter.</param>
        /// <returns>string: Channelname. </returns>
        private String GetChannelName(Byte nt, int channel, int cnt)
        {
            // Loops over all sensor devices without stopping, so when several share the node type
            // the last match is loaded; device.NodeType is converted with
            // GeneralMethod.BaseToDecimal before it is compared with the byte from the reading,
            // and each match loads the full record by ID through a new DAO factory.
            DBDevice dBDevice = null;
            foreach (DBDevice device in DbSystem.SensorDevices)
            {
                if (nt == GeneralMethod.BaseToDecimal(device.NodeType))
                {
                    NHibernateDaoFactory nHFactory = new NHibernateDaoFactory();
                    dBDevice = nHFactory.GetDeviceDao().GetById(device.ID, false);
                }
            }

            // Only the name lookup is guarded; an error in the device search above reaches
            // ShowFrequentlyChangeableSensorVals, which skips that reading.
            try
            {
                if (dBDevice != null)
                    return GetLnDbChannelName((IList) dBDevice.ChannelDescriptions, channel, cnt);

                // No device record for this node type, so the built-in names are used.
                return GetLnChannelName(channel, cnt);
            }
            catch
            {
                return GetLnChannelName(channel, cnt);
            }
        }

        /// <summary>
        /// Gets the ChannelName by the given Parameters.
        /// </summary>
        /// <param name="channel">The Channel</param>
        /// <param name="cnt">The counter.</param>
        /// <returns></returns>
        private String GetLnChannelName(int channel, int cnt)
        {
            // Loads the resource texts before the lookup; e.g. channel 0 returns the text for
            // Temperatur 1 and sets the thermometer icon, while channel 2 returns the text for
            // Einstrahlung and sets the irradiance icon.
            ResourceText.InitializeResources();
            switch (channel)
            {
                case 0:
                    pictBoxArray[cnt].Image = Resources.Thermometer;
                    return ResourceText.GetString("Temperatur 1");
                case 1:
                    pictBoxArray[cnt].Image = Resources.Thermometer;
                    return ResourceText.GetString("Temperatur 2");
                case 2:
                    pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                    return ResourceText.GetString("Einstrahlung");
                case 3:
                    pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                    return ResourceText.GetString("Digital 1");
                case 4:
                    pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                    return ResourceText.GetString("Digital 2");
                case 5:
                    pictBoxArray[cnt].Image = Resources.Moduleinstrahlung;
                    return ResourceText.GetString("Strom");
            }

            // Channels outside 0 to 5 get an empty caption and leave the icon as it was.
            return "";
        }

        /// <summary>
        /// Reads the rarely changeable SensorVals from the Datalogger.
        /// </summary>
        /// <returns></returns>
        private List<Torvavel.Solar.DatCom.Plugin.Classes.ScMinMax> GetRarelyChangeableSenosrVals()
        {
            Torvavel.Solar.DatCom.Plugin.Classes.ScMinMax _oneSensor;
            List<Torvavel.Solar.DatCom.Plugin.Classes.ScMinMax> _Sensors = new List<ScMinMax>();
            // Polls channels 0 to 5 of every node with a fresh ScMinMax, which fills itself
            // through StartLnTransfer on the plugin.
            foreach (LnNodeInfo _Node in nodeInofList)
            {
                for (int channel = 0; channel < 6; channel++)
                {
                    _oneSensor = new ScMinMax();
                    try
                    {
                        _oneSensor.StartLnTransfer(node, _Node.NodeType, Convert.ToByte(channel));
                    }
                    catch (ObjectDisposedException ex)
                    {
                        throw ex;
                    }
                    // Channels 0 and 1, judged by the Channel value on the result, carry a
                    // TempMinMax block; the others carry separate max values, and only the status
                    // of the day max decides whether such an entry is kept.
                    if ((_oneSensor.Channel == 0) || (_oneSensor.Channel == 1))
                    {
                        if (_oneSensor.TempMinMax != null)
                        {
                            if (_oneSensor.TempMinMax.Status)
                            {
                                _Sensors.Add(_oneSensor);
                            }
                        }
                    }
                    else
                    {
                        if (_oneSensor.NoneTemperatureDayMaxValue != null)
                        {
                            if (_oneSensor.NoneTemperatureDayMaxValue.Status)
                            {
                                _Sensors.Add(_oneSensor);
                            }
                        }
                    }
                }
            }
            return _Sensors;
        }

        /// <summary>
        /// Show the rarely changeable SensorVals in Label.
        /// </summary>
        /// <param name="nowDatas">The rarely changeable SensorVal List.</param>
        private void ShowRarelyChangeableSensorVals(IEnumerable<Torvavel.Solar.DatCom.Plugin.Classes.ScMinMax> nowDatas)
        {
            // _cnt counts kept min/max entries, so row N lines up with box N only while this list
            // keeps the same channels in the same order as the live list.
            int _cnt = 0;
            foreach (Torvavel.Solar.DatCom.Plugin.Classes.ScMinMax data in nowDatas)
            {
                // Temperature channels show min/max pairs; e.g. DayMin 5 and DayMax 21 with unit
                // °C give "= 5 °C/21 °C" after the localized dayMinMax text.
                if ((data.Channel == 0) || (data.Channel == 1))
                {
                    try
                    {
                        lblArray[_cnt, 1].Text = string.Format("{0} = {1} {2}/{3} {4}",
                                                               ResourceText.GetString("dayMinMax"),
                                                               data.TempMinMax.DayMin,
                                                               data.TempMinMax.Unit.Name,
                                                               data.TempMinMax.DayMax,
                                                               data.TempMinMax.Unit.Name);
                        lblArray[_cnt, 2].Text = string.Format("{0} = {1} {2}/{3} {4}",
                                                               ResourceText.GetString("yearMinMax"),
                                                               data.TempMinMax.YearMin,
                                                               data.TempMinMax.Unit.Name,
                                                               data.TempMinMax.YearMax,
                                                               data.TempMinMax.Unit.Name);
                        lblArray[_cnt, 3].Text = string.Format("{0} = {1} {2}/{3} {4}",
                                                               ResourceText.GetString("totalMinMax"),
                                                               data.TempMinMax.TotalMin,
                                                               data.TempMinMax.Unit.Name,
                                                               data.TempMinMax.TotalMax,
                                                               data.TempMinMax.Unit.Name);
                    }
                    catch (Exception ex)
                    {
                        // Errors here are only logged, so a temperature entry without data leaves
                        // its rows as they were and the loop moves on.
                        log.Warn("Temperature 1(Channel 0) has no value: " + ex.Message, ex);
                    }
                }
                else
                {
                    // Non-temperature rows show maxima only; this branch has no try, so a missing
                    // value or a row beyond the arrays ends the whole update and is caught by the
                    // caller.
                    lblArray[_cnt, 1].Text = string.Format("{0} = {1} {2}", ResourceText.GetString("dayMax"),
                                                           data.NoneTemperatureDayMaxValue.Val,
                                                           data.NoneTemperatureDayMaxValue.Unit.Name);
                    lblArray[_cnt, 2].Text = string.Format("{0} = {1} {2}", ResourceText.GetString("yearMax"),
                                                           data.NoneTemperatureYearMaxValue.Val,
                                                           data.NoneTemperatureYearMaxValue.Unit.Name);
                    lblArray[_cnt, 3].Text = string.Format("{0} = {1} {2}", ResourceText.GetString("totalMax"),
                                                           data.NoneTemperatureTotalMaxValue.Val,
                                                           data.NoneTemperatureTotalMaxValue.Unit.Name);
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Creates the picture boxes and group boxes.
        /// </summary>
        /// <param name="nowDatas">The now datas.</param>
        private void createPictureBoxesAndGroupBoxes(ICollection<Torvavel.Solar.DatCom.Plugin.Classes.SensorcardNow> nowDatas)
        {
            // All three arrays take their length from this list; the method is called from load,
            // or from the first refresh while grpBoxArray is still null.
            grpBoxArray = new GroupBox[nowDatas.Count];
            pictBoxArray = new PictureBox[nowDatas.Count];
            lblArray = new Label[nowDatas.Count, 4];
            for (int cnt = 0; cnt < grpBoxArray.Length; cnt++)
            {
                grpBoxArray[cnt] = new GroupBox {Name = "grpBox" + cnt};

                pictBoxArray[cnt] = new PictureBox {Name = "pictBox" + cnt};

                // Lays the boxes out in two columns: box 0 has its picture at (9,10) and its group
                // at (122,10); odd boxes sit 330 px right of the previous box; even boxes return
                // to the left column 125 px below the row above, so box 2's picture is at (9,135)
                // and box 3's at (339,135).
                if (cnt == 0)
                {
                    pictBoxArray[cnt].Location = new Point(9, 10);
                    grpBoxArray[cnt].Location = new Point(122, 10);
                }
                else if (cnt % 2 != 0)
                {
                    pictBoxArray[cnt].Location = new Point(pictBoxArray[cnt - 1].Location.X + 330,
                                                           pictBoxArray[cnt - 1].Location.Y);
                    grpBoxArray[cnt].Location = new Point(grpBoxArray[cnt - 1].Location.X + 330,
                                                          grpBoxArray[cnt - 1].Location.Y);
                }
                else
                {
                    pictBoxArray[cnt].Location = new Point(pictBoxArray[cnt - 2].Location.X,
                                                           pictBoxArray[cnt - 1].Location.Y + 125);
                    grpBoxArray[cnt].Location = new Point(grpBoxArray[cnt - 2].Location.X,
                                                          grpBoxArray[cnt - 1].Location.Y + 125);
                }

                pictBoxArray[cnt].Size = new Size(104, 101);

                grpBoxArray[cnt].Size = new Size(170, 101);
                grpBoxArray[cnt].Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold);

                for (int cnt1 = 0; cnt1 < 4; cnt1++)
                {
                    // Four labels stacked 15 px apart from y 20, so the rows sit at 20, 35, 50 and
                    // 65 inside the 101 px group box; the names join the two indexes, e.g. box 1
                    // row 2 gives lbl12.
                    lblArray[cnt, cnt1] = new Label {Name = "lbl" + cnt + cnt1, Location = new Point(11, 20 + cnt1*15)};

                    lblArray[cnt, cnt1].AutoSize = true;
                    lblArray[cnt, cnt1].Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular);
                    grpBoxArray[cnt].Controls.Add(lblArray[cnt, cnt1]);
                }

                // Picture and group boxes are added to the form directly; only the labels are
                // nested in the group box.
                Controls.Add(pictBoxArray[cnt]);
                Controls.Add(grpBoxArray[cnt]);
            }
        }

        /// <summary>
        /// Reads the frrequently changeable SensorVals from the Datalogger.
        /// </summary>
        /// <returns></returns>
        private List<Torvavel.Solar.DatCom.Plugin.Classes.SensorcardNow> GetFrequentlyChangeableSensorVals()
        {
            //SensorVals
            List<Torvavel.Solar.DatCom.Plugin.Classes.SensorcardNow> SensorVals =
                new List<SensorcardNow>();
            Torvavel.Solar.DatCom.Plugin.Classes.SensorcardNow SensorVal;
            // Reads channels 0 to 5 of every node through ScSensordataMomentan and keeps only
            // readings whose Status is true, so the list can hold fewer than six entries per node.
            foreach (LnNodeInfo Node in nodeInofList)
            {
                for (int channel = 0; channel < 6; channel++)
                {
                    try
                    {
                        SensorVal = node.ScSensordataMomentan(Node.NodeType, Convert.ToByte(channel));
                        if (SensorVal.Status)
                        {
                            SensorVals.Add(SensorVal);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure is wrapped as ObjectDisposedException, the type
                        // backgroundWorker1_DoWork catches to reconnect; the first failing channel
                        // ends the read and the readings already gathered are discarded.
                        throw new ObjectDisposedException(ex.Message, ex);
                    }
                }
            }
            return SensorVals;
        }

        /// <summary>
        /// Show the frrequently changeable SensorVals in Label.
        /// </summary>
        /// <param name="nowDatas">The frrequently changeable SensorVals List.</param>
        private void ShowFrequentlyChangeableSensorVals(IEnumerable<Torvavel.Solar.DatCom.Plugin.Classes.SensorcardNow> nowDatas)
        {
            int _cnt = 0;
            foreach (Torvavel.Solar.DatCom.Plugin.Classes.SensorcardNow data in nowDatas)
            {
                try
                {
                    // GetChannelName also sets the icon of pictBoxArray at the same index, so
                    // caption and icon stay paired.
                    grpBoxArray[_cnt].Text = GetChannelName(data.NodeType, data.Channel, _cnt);
                    lblArray[_cnt, 0].Text = string.Format("{0} = {1} {2}",
                                                           ResourceText.GetString("frmMain.Aktuell"),
                                                           data.Val,
                                                           data.Unit.Name);
                }
                catch (Exception)
                {
                    // Skips without advancing _cnt, so the next reading reuses this slot; e.g. if
                    // reading 1 fails, reading 2 is written to box 1 and the last box keeps its
                    // old text.
                    continue;
                }
                _cnt++;
            }
        }

        private void timerNow_Tick(object sender, EventArgs e)
        {
            // Skips the tick while the previous live read still runs, because RunWorkerAsync
            // throws on a busy worker; each tick starts at most one read.
            if (backgroundWorker1.IsBusy)
            {
                return;
            }

            try
            {
                backgroundWorker1.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
            }
        }

        private void timerArchive_Tick(object sender, EventArgs e)
        {
            // Same guard for the one-minute min/max read.
            if (backgroundWorker2.IsBusy)
            {
                return;
            }

            try
            {
                backgroundWorker2.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
            }
        }

        private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
        {
            // Setting Cancel here does not stop the read below; it only makes the completion
            // handler see Cancelled and drop the result.
            if (backgroundWorker2.CancellationPending)
            {
                e.Cancel = true;
            }

            try
            {
                e.Result = GetRarelyChangeableSenosrVals();
            }
            catch (Exception ex)
            {
                // On any failure the result is marked cancelled and node is taken from
                // frmMain.myInstance, so the next tick reads through the main form's current
                // connection.
                backgroundWorker2.CancelAsync();
                e.Cancel = true;

                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
                var control = frmMain.myInstance;
                node = control.Node;
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
            }

            try
            {
                e.Result = GetFrequentlyChangeableSensorVals();
            }
            catch (ObjectDisposedException ex)
            {
                backgroundWorker1.CancelAsync();
                e.Cancel = true;

                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
                var control = frmMain.myInstance;
                node = control.Node;
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //If we try to update the Background while closing the
            //form, we get an Exception, this is to prevent this
            try
            {
                // Runs on the UI thread. The checks go closing flag, then Error, then Cancelled,
                // before e.Result is read, because reading Result throws when the work failed or
                // was cancelled.
                if (FormCloased)
                {
                    backgroundWorker1.Dispose();
                    return;
                }

                if (e.Error != null)
                {
                    //do nothing, no fatal Error
                    return;
                }

                if (e.Cancelled)
                {
                    return;
                }

                // The boxes are missing only when the read during load failed; the first
                // successful refresh then builds them from its own list.
                if (grpBoxArray == null)
                {
                    createPictureBoxesAndGroupBoxes((List<SensorcardNow>) e.Result);
                }
                ShowFrequentlyChangeableSensorVals((List<SensorcardNow>) e.Result);
            }
            catch (ObjectDisposedException ex)
            {
                // An ObjectDisposedException while updating takes node from the main form and
                // starts the next read at once instead of waiting for the next tick.
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);
                var control = frmMain.myInstance;
                node = control.Node;

                backgroundWorker1.RunWorkerAsync();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components holds the two timers; OnClosing also disposes them.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (backgroundWorker1 != null)
            {
                // Cancels both workers and raises FormCloased, so completions that arrive later
                // only dispose their worker; disposing the timers below stops further ticks.
                backgroundWorker1.CancelAsync();
                FormCloased = true;
            }

            if (backgroundWorker2 != null)
            {
                backgroundWorker2.CancelAsync();
                FormCloased = true;
            }

            if (node != null)
            {
                node = null;
            }

            timerNow.Dispose();
            timerArchive.Dispose();

            base.OnClosing(e);
        }

        private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //If we try to update the Background while closing the
            //form, we get an Exception, this is to prevent this
            try
            {
                // Same order as the live handler: closing flag, Error and Cancelled are checked
                // before e.Result is read.
                if (FormCloased)
                {
                    backgroundWorker2.Dispose();
                    return;
                }
                if (e.Error != null)
                {
                    //do nothing, no fatal Error
                    return;
                }
                if (e.Cancelled)
                {
                    return;
                }

                // The cast and the display are guarded together, so a bad result is only logged
                // and the rows keep their previous text.
                try
                {
                    List<ScMinMax> _rarelyChangeableSensorVals = (List<ScMinMax>) e.Result;
                    ShowRarelyChangeableSensorVals(_rarelyChangeableSensorVals);
                }
                catch (Exception ex)
                {
                    log.Error("Error in ShowRarelyChangeableSensorVals");
                }
            }
            catch (ObjectDisposedException ex)
            {
                log.Debug("No Connection to the Datalogger!" + ex.Message, ex);

                var control = frmMain.myInstance;
                node = control.Node;

                backgroundWorker2.RunWorkerAsync();
            }
        }

        public Stream GetEmbededFile(string image)
        {
            Assembly myAssembly;
            myAssembly = Assembly.GetExecutingAssembly();
            // The resource name is the executing assembly's name plus ".Images." plus the given
            // name, e.g. image x.png in assembly A gives A.Images.x.png; a missing resource throws
            // a plain Exception, which the callers use to fall back to a file path.
            Stream myStream = myAssembly.GetManifestResourceStream(myAssembly.GetName().Name + ".Images." + image);
            if (myStream != null)
            {
                return myStream;
            }
            throw new Exception();
        }

        private void ReplaceImage(int cnt, Stream stream)
        {
            Image newImage;
            // The image is copied into a new Bitmap so the stream can be closed here; an Image
            // made by FromStream needs its stream open for its whole lifetime, the copy does not.
            using (stream)
            using (Image source = Image.FromStream(stream))
            {
                newImage = new Bitmap(source);
            }
            // The previous image is disposed only after the new one is set, so the picture box
            // never holds a disposed image.
            Image oldImage = pictBoxArray[cnt].Image;
            pictBoxArray[cnt].Image = newImage;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

    }
}
