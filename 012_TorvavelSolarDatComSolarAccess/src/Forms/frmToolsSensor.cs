/*
 * Shows and edits the six measuring channels of a sensor card node and stores channel names and
 * images in the database. On load it fetches the PV system through NHibernate DAOs, picks the
 * sensor device record whose node type matches the receiver, and lists every network node with a
 * type from 51 to 60 in the card combo box. It then reads all six channels from the node plugin
 * into the list view. Selecting a row fills the edit group. OK saves names and images, sends the
 * settings to the node, reads them back and replaces that row. Net, Node, Receiver and DbPVSysID
 * must be set before the form is shown, because the Load handler uses all four.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    using Torvavel.LocalNetV3.Shared;
    using Torvavel.Solar.DatCom.Database;
    using Torvavel.Solar.DatCom.Plugin;
    using Torvavel.Solar.DatCom.Resource;
    using Torvavel.Solar.DatCom.Utils;

    using log4net;

    /// <summary>
    /// Maximized form without control box; the Cancel button closes it and opens a fresh copy, so
    /// the static myInstance always points at the copy currently open, or null after closing.
    /// </summary>
    public class frmToolsSensor : Form
    {
        #region Klassenvariablen

        /// <summary>
        /// One log4net logger for the class; only the load and card-switch paths and
        /// loadSensorcards write to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by the constructor, cleared in OnClosing and reassigned by btnCancel_Click; creating
        /// a second form simply overwrites the reference.
        /// </summary>
        public static frmToolsSensor myInstance = null;

        #region Konstanten

        /// <summary>
        /// Lower bound, inclusive, of node types treated as sensor cards; subtracting it gives the
        /// card number shown in the combo box and stored as NameIndex, so type 51 becomes card 0.
        /// </summary>
        private const byte NT_SENSORCARD_MIN = 51;

        /// <summary>
        /// Upper bound, inclusive; with the lower bound this admits ten node types, 51 to 60.
        /// </summary>
        private const byte NT_SENSORCARD_MAX = 60;

        #endregion Konstanten

        #endregion Klassenvariablen

        #region Membervariablen

        #region Formularcontrols

        private IContainer components;

        private Button btnCancel;

        private Button btnOK;

        /// <summary>
        /// Number format of the thread culture, captured in the Load handler and used to print
        /// calibration factors; parsing in btnOK goes through Convert.ToSingle, which uses the
        /// current culture as well, so a comma culture prints and parses commas.
        /// </summary>
        private NumberFormatInfo ni;

        private GroupBox grpchannel;

        private CheckBox chkStatus;

        private TextBox txtCalibratingFactor;

        private Label lblCalibratingFactor;

        private ComboBox cboMeteringRange;

        private Label lblMeteringRange;

        private ComboBox cboUnit;

        private Label lblUnit;

        private TextBox txtBoxName;

        private Label lblChannelName;

        private ComboBox cboSensorcard;

        /// <summary>
        /// Holds one row per channel, and row i is channel i; btnOK relies on this when it removes
        /// and reinserts a row at the channel's MeasunringChannel index.
        /// </summary>
        private ListView listSensorcard;

        private ColumnHeader Messkanal;

        private ColumnHeader Status;

        private ColumnHeader Einheit1;

        private ColumnHeader Messbereich;

        private ColumnHeader Kalibrierfaktor;

        private ColumnHeader Kanalname;

        private Button btnChooseImage;

        #endregion Formularcontrols

        /// <summary>
        /// Supplies the node list read by loadSensorcards; must be assigned before the form loads.
        /// </summary>
        private ILnNet net;

        /// <summary>
        /// Node type of the card on display; passed as the address to ScGetSensor and ScSetSensor,
        /// and compared with the converted NodeType of the database devices.
        /// </summary>
        private byte receiver;

        /// <summary>
        /// Receives every node from Net.Nodes; the 51 to 60 filter is applied only while filling
        /// the combo box.
        /// </summary>
        private LnNodeInfo[] nodes; // Die Sensorkarten in der Node

        /// <summary>
        /// Index j holds channel j as last read from the node; loadDatas also copies the database
        /// channel name into each entry.
        /// </summary>
        private readonly SensorcardChannel[] sensorcard = new SensorcardChannel[6]; // Die sechs Anzeigeelemente der Sensorkarte

        /// <summary>
        /// Channel of the selected row; btnOK takes its MeasunringChannel for the settings it
        /// sends.
        /// </summary>
        private SensorcardChannel channel;

        /// <summary>
        /// Plugin used to read and write the card channels.
        /// </summary>
        private ISolarAccessPlugin node; // Die aktuell angezeigte Einheit (Node)

        /// <summary>
        /// Primary key used in the Load handler to fetch the PV system.
        /// </summary>
        private int dbPVSysID;

        /// <summary>
        /// Sensor device record of the current card, or null when none matches; when null, btnOK
        /// creates a new device instead of updating descriptions.
        /// </summary>
        private DBDevice dbDevice;

        /// <summary>
        /// Set when the user types in the name box; together with imageChanged it decides whether
        /// btnOK writes to the database at all.
        /// </summary>
        private bool nameChanged;

        /// <summary>
        /// Set after an image is picked and cleared after a database save.
        /// </summary>
        private bool imageChanged;

        /// <summary>
        /// PV system loaded at start; its SensorDevices are searched on load and on card change,
        /// and it is saved and handed to the main form after each database write.
        /// </summary>
        private DBPVSystem pvsys;

        /// <summary>
        /// Path from the image dialog; an empty string means no image was picked, and then stored
        /// image paths are left alone.
        /// </summary>
        private string imgPath = "";

        #endregion Membervariablen

        #region Konstruktoren

        /// <summary>
        /// Registers this form as myInstance before the controls are built.
        /// </summary>
        public frmToolsSensor()
        {
            myInstance = this;

            this.InitializeComponent();
        }

        #endregion Konstruktoren

        #region Properties

        /// <summary>
        /// Read in the Load handler, so it must be set before Show.
        /// </summary>
        public int DbPVSysID
        {
            get
            {
                return this.dbPVSysID;
            }

            set
            {
                this.dbPVSysID = value;
            }
        }

        /// <summary>
        /// Network whose Nodes feed the card combo box.
        /// </summary>
        public ILnNet Net
        {
            get
            {
                return this.net;
            }

            set
            {
                this.net = value;
            }
        }

        /// <summary>
        /// Set by the caller to choose the card shown first; changed later when another card is
        /// picked.
        /// </summary>
        public byte Receiver
        {
            get
            {
                return this.receiver;
            }

            set
            {
                this.receiver = value;
            }
        }

        /// <summary>
        /// Plugin instance through which channel settings are read and written.
        /// </summary>
        public ISolarAccessPlugin Node
        {
            get
            {
                return this.node;
            }

            set
            {
                this.node = value;
            }
        }

        #endregion Properties

        #region Designer

        /// <summary>
        /// Releases the designer container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every handler; texts and layout come from the form's
        /// resources. The list columns are added in the order Messkanal, Status, Kanalname,
        /// Einheit1, Messbereich, Kalibrierfaktor, which matches indexes 0 to 5 of the row arrays
        /// built in loadDatas and btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmToolsSensor));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.grpchannel = new GroupBox();
            this.btnChooseImage = new Button();
            this.chkStatus = new CheckBox();
            this.txtCalibratingFactor = new TextBox();
            this.lblCalibratingFactor = new Label();
            this.cboMeteringRange = new ComboBox();
            this.lblMeteringRange = new Label();
            this.cboUnit = new ComboBox();
            this.lblUnit = new Label();
            this.txtBoxName = new TextBox();
            this.lblChannelName = new Label();
            this.cboSensorcard = new ComboBox();
            this.listSensorcard = new ListView();
            this.Messkanal = new ColumnHeader();
            this.Status = new ColumnHeader();
            this.Kanalname = new ColumnHeader();
            this.Einheit1 = new ColumnHeader();
            this.Messbereich = new ColumnHeader();
            this.Kalibrierfaktor = new ColumnHeader();
            this.grpchannel.SuspendLayout();
            this.SuspendLayout();

            // btnCancel
            this.btnCancel.BackColor = SystemColors.Control;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += this.btnCancel_Click;

            // btnOK
            this.btnOK.BackColor = SystemColors.Control;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += this.btnOK_Click;

            // grpchannel
            this.grpchannel.Controls.Add(this.btnChooseImage);
            this.grpchannel.Controls.Add(this.chkStatus);
            this.grpchannel.Controls.Add(this.txtCalibratingFactor);
            this.grpchannel.Controls.Add(this.lblCalibratingFactor);
            this.grpchannel.Controls.Add(this.cboMeteringRange);
            this.grpchannel.Controls.Add(this.lblMeteringRange);
            this.grpchannel.Controls.Add(this.cboUnit);
            this.grpchannel.Controls.Add(this.lblUnit);
            this.grpchannel.Controls.Add(this.txtBoxName);
            this.grpchannel.Controls.Add(this.lblChannelName);
            resources.ApplyResources(this.grpchannel, "grpchannel");
            this.grpchannel.Name = "grpchannel";
            this.grpchannel.TabStop = false;

            // btnChooseImage
            this.btnChooseImage.BackColor = SystemColors.Control;
            resources.ApplyResources(this.btnChooseImage, "btnChooseImage");
            this.btnChooseImage.Name = "btnChooseImage";
            this.btnChooseImage.UseVisualStyleBackColor = false;
            this.btnChooseImage.Click += this.btnChooseImage_Click;

            // chkStatus
            resources.ApplyResources(this.chkStatus, "chkStatus");
            this.chkStatus.Name = "chkStatus";
            this.chkStatus.CheckedChanged += this.chkStatus_CheckedChanged;

            // txtCalibratingFactor
            resources.ApplyResources(this.txtCalibratingFactor, "txtCalibratingFactor");
            this.txtCalibratingFactor.Name = "txtCalibratingFactor";
            this.txtCalibratingFactor.KeyPress += this.txtCalibratingFactor_KeyPress;
            this.txtCalibratingFactor.TextChanged += this.txtCalibratingFactor_TextChanged;

            // lblCalibratingFactor
            resources.ApplyResources(this.lblCalibratingFactor, "lblCalibratingFactor");
            this.lblCalibratingFactor.Name = "lblCalibratingFactor";

            // cboMeteringRange
            resources.ApplyResources(this.cboMeteringRange, "cboMeteringRange");
            this.cboMeteringRange.Name = "cboMeteringRange";
            this.cboMeteringRange.SelectedIndexChanged += this.cboMeteringRange_SelectedIndexChanged;

            // lblMeteringRange
            resources.ApplyResources(this.lblMeteringRange, "lblMeteringRange");
            this.lblMeteringRange.Name = "lblMeteringRange";

            // cboUnit
            resources.ApplyResources(this.cboUnit, "cboUnit");
            this.cboUnit.Name = "cboUnit";
            this.cboUnit.SelectedIndexChanged += this.cboUnit_SelectedIndexChanged;

            // lblUnit
            resources.ApplyResources(this.lblUnit, "lblUnit");
            this.lblUnit.Name = "lblUnit";

            // txtBoxName
            resources.ApplyResources(this.txtBoxName, "txtBoxName");
            this.txtBoxName.Name = "txtBoxName";
            this.txtBoxName.TextChanged += this.txtBoxName_TextChanged;

            // lblChannelName
            resources.ApplyResources(this.lblChannelName, "lblChannelName");
            this.lblChannelName.Name = "lblChannelName";

            // cboSensorcard
            resources.ApplyResources(this.cboSensorcard, "cboSensorcard");
            this.cboSensorcard.Name = "cboSensorcard";
            this.cboSensorcard.SelectedIndexChanged += this.cboSensorcard_SelectedIndexChanged;

            // listSensorcard
            this.listSensorcard.Columns.AddRange(
                new ColumnHeader[] { this.Messkanal, this.Status, this.Kanalname, this.Einheit1, this.Messbereich, this.Kalibrierfaktor });
            this.listSensorcard.FullRowSelect = true;
            this.listSensorcard.GridLines = true;
            resources.ApplyResources(this.listSensorcard, "listSensorcard");
            this.listSensorcard.MultiSelect = false;
            this.listSensorcard.Name = "listSensorcard";
            this.listSensorcard.UseCompatibleStateImageBehavior = false;
            this.listSensorcard.View = View.Details;
            this.listSensorcard.SelectedIndexChanged += this.listSensorcard_SelectedIndexChanged;

            // Spalten
            resources.ApplyResources(this.Messkanal, "Messkanal");
            resources.ApplyResources(this.Status, "Status");
            resources.ApplyResources(this.Kanalname, "Kanalname");
            resources.ApplyResources(this.Einheit1, "Einheit1");
            resources.ApplyResources(this.Messbereich, "Messbereich");
            resources.ApplyResources(this.Kalibrierfaktor, "Kalibrierfaktor");

            // frmToolsSensor
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpchannel);
            this.Controls.Add(this.cboSensorcard);
            this.Controls.Add(this.listSensorcard);
            this.Name = "frmToolsSensor";
            this.ShowIcon = false;
            this.WindowState = FormWindowState.Maximized;
            this.Load += this.frmToolsSensor_Load;
            this.grpchannel.ResumeLayout(false);
            this.grpchannel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Designer

        #region Methoden

        /// <summary>
        /// Fills the card combo box with the nodes whose type is 51 to 60 and selects the one equal
        /// to receiver. Example: with node types 50, 52 and 55 and receiver 55, only 52 and 55 are
        /// added, labelled as cards 1 and 4, and index 1 is selected.
        /// </summary>
        private void loadSensorcards()
        {
            // Keeps the node list; if it is null the combo box stays empty and devType keeps its
            // last value.
            this.nodes = this.net.Nodes;

            if (this.nodes != null)
            {
                // Counts added cards from 1, so i - 1 is the index of the item just added.
                int i = 1;

                try
                {
                    // Set before the cards are added and one is chosen: Mono's editable combo box
                    // keeps the text of the chosen item as it was when chosen.
                    this.cboSensorcard.DisplayMember = "DisplayMember";
                    // Nodes of other types are skipped and do not advance i, so combo indexes stay
                    // dense.
                    foreach (LnNodeInfo info in this.nodes)
                    {
                        // Sensorkarten sind 51-60
                        if (info.NodeType >= NT_SENSORCARD_MIN && info.NodeType <= NT_SENSORCARD_MAX)
                        {
                            // The label number is NodeType minus 51, e.g. type 53 gives card 2.
                            NodeInfoDisplayMember nInfoDisplay = new NodeInfoDisplayMember(
                                info,
                                string.Format("{0} {1}", ResourceText.GetString("frmToolsSensorcard.Sensorcard"), info.NodeType - NT_SENSORCARD_MIN));

                            // Sensorkarten in Combobox laden
                            this.cboSensorcard.Items.Add(nInfoDisplay);

                            // Combobox passend zum Empfänger setzen
                            if (info.NodeType == this.receiver)
                            {
                                // Selecting here would otherwise run
                                // cboSensorcard_SelectedIndexChanged, which reloads the device
                                // record and all channels; the Load handler calls loadDatas itself
                                // right after.
                                this.cboSensorcard.SelectedIndexChanged -= this.cboSensorcard_SelectedIndexChanged;
                                this.cboSensorcard.SelectedIndex = i - 1;
                                this.cboSensorcard.SelectedIndexChanged += this.cboSensorcard_SelectedIndexChanged;

                                // Kept so btnOK can store the device type when it creates a new
                                // device record for this card.
                                this.devType = info.DeviceType;
                            }

                            // Only cards advance the counter, keeping it aligned with the combo
                            // box items.
                            i++;
                        }
                    }

                    // The handler is detached so that changing the value member
                    // cannot reload the card.
                    this.cboSensorcard.SelectedIndexChanged -= this.cboSensorcard_SelectedIndexChanged;
                    this.cboSensorcard.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
                    this.cboSensorcard.SelectedIndexChanged += this.cboSensorcard_SelectedIndexChanged;
                }
                catch (Exception ex)
                {
                    // A failure leaves the combo box partly filled; the form keeps loading and
                    // loadDatas still runs.
                    log.Error("Error while loading sensorcards" + ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Gibt den Messkanal als Text zurück
        /// </summary>
        /// <param name="sc">Das Sensorkarten Objekt</param>
        /// <returns>Name des Kanals</returns>
        private static string GetStringMeasuringChannel(SensorcardChannel sc)
        {
            // Besides returning the channel text, this writes the channel ID into sc: channels 0
            // to 5 get 340 to 345, the same IDs btnOK uses for description records. Any other
            // channel returns an empty string and leaves ChannelID unchanged.
            switch (sc.MeasunringChannel)
            {
                case 0:
                    sc.ChannelID = 340;
                    return ResourceText.GetString("Temperatur 1");
                case 1:
                    sc.ChannelID = 341;
                    return ResourceText.GetString("Temperatur 2");
                case 2:
                    sc.ChannelID = 342;
                    return ResourceText.GetString("Einstrahlung");
                case 3:
                    sc.ChannelID = 343;
                    return ResourceText.GetString("Digital 1");
                case 4:
                    sc.ChannelID = 344;
                    return ResourceText.GetString("Digital 2");
                case 5:
                    sc.ChannelID = 345;
                    return ResourceText.GetString("Strom");
            }

            return "";
        }

        /// <summary>
        /// Gibt den Status des Kanals als Text zurück
        /// </summary>
        /// <param name="sc">Das Sensorkarten Objekt</param>
        /// <returns>Aktiviert oder nicht aktiviert</returns>
        private static string GetStateAsString(SensorcardChannel sc)
        {
            // Only 0 counts as not activated; any other status value is shown as activated.
            if (sc.Status == 0)
            {
                return ResourceText.GetString("nichtaktiviert");
            }
            else
            {
                return ResourceText.GetString("aktiviert");
            }
        }

        /// <summary>
        /// Gibt den Messbereich des Kanals als Text zurück
        /// </summary>
        /// <param name="sc">Das Sensorkarten Objekt</param>
        /// <returns>Messbereich</returns>
        private static string GetMeteringRangeAsString(SensorcardChannel sc)
        {
            // Channels 0, 1, 3 and 4 have no range and give "---". Channel 2 maps ranges 0 to 2 to
            // messbereich1 to messbereich3, and channel 5 maps 0 and 1 to messbereich4 and
            // messbereich5, else "---". Example: channel 2 with range 1 gives messbereich2. btnOK
            // reads "---" in the range box as no range.
            if (sc.MeasunringChannel > 1)
            {
                if (sc.MeasunringChannel == 3 || sc.MeasunringChannel == 4 || sc.MeasunringChannel == 3
                    || sc.MeasunringChannel == 4)
                {
                    return "---";
                }
                else if (sc.MeasunringChannel == 2)
                {
                    switch (sc.MeteringRange)
                    {
                        case 0:
                            return ResourceText.GetString("messbereich1");
                        case 1:
                            return ResourceText.GetString("messbereich2");
                        case 2:
                            return ResourceText.GetString("messbereich3");
                    }
                }
                else
                {
                    switch (sc.MeteringRange)
                    {
                        case 0:
                            return ResourceText.GetString("messbereich4");
                        case 1:
                            return ResourceText.GetString("messbereich5");
                        default:
                            return "---";
                    }
                }
            }
            else
            {
                return "---";
            }

            // Reached only for channel 2 with a range outside 0 to 2, which yields an empty cell.
            return "";
        }

        /// <summary>
        /// Lädt die ausgewählte Sensorkarte
        /// </summary>
        private void loadDatas()
        {
            // DataGreed komplett neu einlesen
            for (int j = 0; j < this.sensorcard.Length; j++)
            {
                // Re-reads all six channels of the current receiver from the node, so list
                // contents always reflect the card and not earlier edits.
                this.sensorcard[j] = this.node.ScGetSensor(this.Receiver, Convert.ToByte(j));
            }

            // Reused for every row; slot order follows the column order set up in
            // InitializeComponent.
            string[] sSensorcard = new string[6];
            int g = 0;

            this.listSensorcard.Items.Clear();

            // DataGrid befüllen
            foreach (SensorcardChannel sc1 in this.sensorcard)
            {
                // Cleared per row so a channel without a database description does not show the
                // previous channel's name.
                sSensorcard[2] = "";

                if (this.dbDevice != null)
                {
                    // Every description with the same channel ID is checked and the last match
                    // wins; btnOK creates a sum and a detail record with the same ID and name, so
                    // either gives the same text.
                    foreach (DBChannelDescription desc in this.dbDevice.ChannelDescriptions)
                    {
                        if (sc1.ChannelID == desc.ChannelID)
                        {
                            sSensorcard[2] = desc.Name;
                            // g tracks the position of sc1 in the array, so the name lands on the
                            // entry later loaded into the edit box.
                            this.sensorcard[g].Name = desc.Name;
                        }
                    }
                }

                sSensorcard[0] = GetStringMeasuringChannel(sc1);
                sSensorcard[1] = GetStateAsString(sc1);

                if (sc1.Unit != null)
                {
                    sSensorcard[3] = sc1.Unit.Name;
                }
                else
                {
                    sSensorcard[3] = ResourceText.GetString("UnitUnknown");
                }

                sSensorcard[4] = GetMeteringRangeAsString(sc1);

                // -1 stands for no calibration factor and is shown as "--"; btnOK turns "--" back
                // into -1 because it fails to parse.
                if (sc1.CalibratingFactor != -1)
                {
                    sSensorcard[5] = sc1.CalibratingFactor.ToString(this.ni);
                }
                else
                {
                    sSensorcard[5] = "--";
                }

                // The image index equals the row index; g counts rows so row g matches channel g.
                this.listSensorcard.Items.Add(new ListViewItem(sSensorcard, g));
                g++;
            }

            // Ersten Kanal markieren
            this.listSensorcard.Items[0].Selected = true;
        }
        #region Eventhandler

        #region Init

        /// <summary>
        /// Runs once when the form opens: captures the number format, disables OK, loads the PV
        /// system and its matching sensor device, fills the card combo box, then the channel list.
        /// Any exception is logged and the form stays open with what was loaded; the cursor is
        /// restored in the finally block.
        /// </summary>
        private void frmToolsSensor_Load(object sender, EventArgs e)
        {
            // Must precede loadDatas, which formats calibration factors with it.
            this.ni = Thread.CurrentThread.CurrentCulture.NumberFormat;
            // OK starts disabled; each user edit handler enables it again.
            this.btnOK.Enabled = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                NHibernateDaoFactory factory = new NHibernateDaoFactory();

                // Hole PVAnlage
                this.pvsys = factory.GetPVSystemDao().GetById(this.DbPVSysID, false);

                // A device matches when its stored NodeType, converted with BaseToDecimal, equals
                // the receiver; with several matches the last one is kept, and with none dbDevice
                // stays null.
                foreach (DBDevice device in this.pvsys.SensorDevices)
                {
                    if (GeneralMethod.BaseToDecimal(device.NodeType) == this.Receiver)
                    {
                        this.dbDevice = device;
                    }
                }

                // loadSensorcards sets devType but never receiver, so loadDatas reads the card
                // chosen by the caller.
                this.loadSensorcards();
                this.loadDatas();
            }
            catch (Exception ex)
            {
                log.Error("Error while loading settings of the Sensorcards" + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion Init

        /// <summary>
        /// Enables or disables the same eight controls that the row-selection handler sets from the
        /// channel status, then treats the toggle as an edit.
        /// </summary>
        private void chkStatus_CheckedChanged(object sender, EventArgs e)
        {
            // Ist der Messkanal aktiviert, werden einige Einstellmöglichkeiten angezeigt
            if (this.chkStatus.Checked)
            {
                this.lblChannelName.Enabled = true;
                this.txtBoxName.Enabled = true;
                this.lblUnit.Enabled = true;
                this.cboUnit.Enabled = true;
                this.lblCalibratingFactor.Enabled = true;
                this.txtCalibratingFactor.Enabled = true;
                this.lblMeteringRange.Enabled = true;
                this.cboMeteringRange.Enabled = true;
            }
            else
            {
                // ansonsten sind sie disabled
                this.lblChannelName.Enabled = false;
                this.txtBoxName.Enabled = false;
                this.lblUnit.Enabled = false;
                this.cboUnit.Enabled = false;
                this.lblCalibratingFactor.Enabled = false;
                this.txtCalibratingFactor.Enabled = false;
                this.lblMeteringRange.Enabled = false;
                this.cboMeteringRange.Enabled = false;
            }

            // A status change always enables OK, whichever way the box was toggled.
            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// Only user changes reach this handler, because every programmatic selection detaches it
        /// first.
        /// </summary>
        private void cboUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// Like the unit handler, this is detached during programmatic selection, so only a user
        /// choice enables OK.
        /// </summary>
        private void cboMeteringRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// Programmatic text changes detach this handler, so loading a channel never enables OK.
        /// </summary>
        private void txtCalibratingFactor_TextChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// Loads the selected channel into the edit group: name, status, enabled controls, the unit
        /// list and the range list for its channel type, and its calibration factor. MultiSelect is
        /// off, so the outer loop runs at most once; when the selection is cleared, Count is 0 and
        /// nothing changes.
        /// </summary>
        private void listSensorcard_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < this.listSensorcard.SelectedItems.Count; i++)
            {
                int selectedItem = 0;
                int j;

                // Scans all six rows and keeps the last selected index; the default 0 is used if
                // none is flagged.
                for (j = 0; j < this.sensorcard.Length; j++)
                {
                    if (this.listSensorcard.Items[j].Selected)
                    {
                        selectedItem = j;
                    }
                }

                // The array entry for that row becomes the channel that btnOK sends.
                this.channel = this.sensorcard[selectedItem];

                // Textfield befüllen
                this.txtBoxName.TextChanged -= this.txtBoxName_TextChanged;
                // Set with the handler detached so loading a row does not mark the name as
                // changed.
                this.txtBoxName.Text = this.channel.Name;
                this.txtBoxName.TextChanged += this.txtBoxName_TextChanged;

                // ComboBox-Items löschen
                this.cboUnit.Items.Clear();
                // Both lists are rebuilt for each row because channel types offer different units
                // and ranges.
                this.cboMeteringRange.Items.Clear();

                // Initialised before GetXML so the data unit XML can be read from resources.
                ResourceXML.InitializeResources();

                // The unit factory is built from the embedded data unit XML; the units offered
                // below come from it.
                DataUnitFactory duf = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                // The group title shows the channel text; the call also sets channel.ChannelID as
                // a side effect.
                this.grpchannel.Text = GetStringMeasuringChannel(this.channel);

                // Aktivieren/deaktivieren der Showcheckbox
                this.chkStatus.CheckedChanged -= this.chkStatus_CheckedChanged;
                // Only status 1 checks the box; set with the handler detached so loading does not
                // enable OK.
                this.chkStatus.Checked = this.channel.Status == 1;
                this.chkStatus.CheckedChanged += this.chkStatus_CheckedChanged;

                // The status-based enable state is set first and then partly overridden below.
                if (this.chkStatus.Checked)
                {
                    this.lblChannelName.Enabled = true;
                    this.txtBoxName.Enabled = true;
                    this.lblUnit.Enabled = true;
                    this.cboUnit.Enabled = true;
                    this.lblCalibratingFactor.Enabled = true;
                    this.txtCalibratingFactor.Enabled = true;
                    this.lblMeteringRange.Enabled = true;
                    this.cboMeteringRange.Enabled = true;
                }
                else
                {
                    this.lblChannelName.Enabled = false;
                    this.txtBoxName.Enabled = false;
                    this.lblUnit.Enabled = false;
                    this.cboUnit.Enabled = false;
                    this.lblCalibratingFactor.Enabled = false;
                    this.txtCalibratingFactor.Enabled = false;
                    this.lblMeteringRange.Enabled = false;
                    this.cboMeteringRange.Enabled = false;
                }

                // Kalibrierfaktor und Messbereich de-/aktivieren
                this.lblCalibratingFactor.Enabled = this.channel.MeasunringChannel > 1;
                // These assignments run after the status block and win over it: the calibration
                // factor is available only for channels 2 to 5, the range only for channels 2 and
                // 5. Example: channel 0 with status on still has both disabled, and channel 3 with
                // status off still has the calibration box enabled.
                this.txtCalibratingFactor.Enabled = this.channel.MeasunringChannel > 1;
                this.lblMeteringRange.Enabled = this.channel.MeasunringChannel == 2 || this.channel.MeasunringChannel == 5;
                this.cboMeteringRange.Enabled = this.channel.MeasunringChannel == 2 || this.channel.MeasunringChannel == 5;

                // Temperature channels offer two units; index 0 is selected when the current unit
                // is named "°C", otherwise index 1, including when the unit is null.
                if (this.channel.MeasunringChannel == 0 || this.channel.MeasunringChannel == 1)
                {
                    // Einheit
                    var grad1 = duf.getDataUnit("14", "4");
                    // Both units come from the factory by the codes given; the combo shows their
                    // Name.
                    var grad2 = duf.getDataUnit("15", "4");
                    this.cboUnit.Items.AddRange(new object[] { grad1, grad2 });
                    this.cboUnit.DisplayMember = "Name";
                    // Display and value members are set after the items are added; the combo then
                    // shows each unit's Name.
                    this.cboUnit.ValueMember = "DataUnit.unitID";

                    this.cboUnit.SelectedIndexChanged -= this.cboUnit_SelectedIndexChanged;

                    // Checked for null first, because a channel read from the node may have no
                    // unit.
                    if (this.channel.Unit != null && this.channel.Unit.Name.Equals("°C"))
                    {
                        this.cboUnit.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cboUnit.SelectedIndex = 1;
                    }

                    this.cboUnit.SelectedIndexChanged += this.cboUnit_SelectedIndexChanged;

                    // Messbereich
                    this.cboMeteringRange.Items.AddRange(new object[] { GetMeteringRangeAsString(this.channel) });

                    // The only range item is the "---" from GetMeteringRangeAsString, so btnOK
                    // stores range -1 for these channels.
                    this.cboMeteringRange.SelectedIndexChanged -= this.cboMeteringRange_SelectedIndexChanged;
                    this.cboMeteringRange.SelectedIndex = 0;
                    this.cboMeteringRange.SelectedIndexChanged += this.cboMeteringRange_SelectedIndexChanged;

                    // Kalibrierfaktor
                    this.txtCalibratingFactor.TextChanged -= this.txtCalibratingFactor_TextChanged;

                    // The -1 sentinel appears as "--", which btnOK parses back to -1.
                    if (this.channel.CalibratingFactor == -1)
                    {
                        this.txtCalibratingFactor.Text = "--";
                    }
                    else
                    {
                        this.txtCalibratingFactor.Text = this.channel.CalibratingFactor.ToString(this.ni);
                    }

                    this.txtCalibratingFactor.TextChanged += this.txtCalibratingFactor_TextChanged;
                }

                // Channel 2 has a single fixed unit and three ranges; the stored range 0 to 2
                // picks the matching item. Any other value leaves nothing selected, the combo text
                // stays empty and btnOK stores SelectedIndex -1.
                if (this.channel.MeasunringChannel == 2)
                {
                    // Einheit
                    DataUnit degree = duf.getDataUnit("1B", "4");
                    this.cboUnit.Items.AddRange(new object[] { degree });
                    this.cboUnit.DisplayMember = "Name";
                    this.cboUnit.ValueMember = "DataUnit.unitID";

                    this.cboUnit.SelectedIndexChanged -= this.cboUnit_SelectedIndexChanged;
                    this.cboUnit.SelectedIndex = 0;
                    // Selecting index 0 is always valid here, since exactly one unit was added.
                    this.cboUnit.SelectedIndexChanged += this.cboUnit_SelectedIndexChanged;

                    // Messbereich
                    this.cboMeteringRange.Items.AddRange(
                        new object[] { ResourceText.GetString("messbereich1"), ResourceText.GetString("messbereich2"), ResourceText.GetString("messbereich3") });

                    this.cboMeteringRange.SelectedIndexChanged -= this.cboMeteringRange_SelectedIndexChanged;

                    switch (this.channel.MeteringRange)
                    {
                        case 0:
                            this.cboMeteringRange.SelectedIndex = 0;
                            break;
                        case 1:
                            this.cboMeteringRange.SelectedIndex = 1;
                            break;
                        case 2:
                            this.cboMeteringRange.SelectedIndex = 2;
                            break;
                    }

                    // Reattached after the switch so the fixed selection counts as loading, not as
                    // an edit.
                    this.cboMeteringRange.SelectedIndexChanged += this.cboMeteringRange_SelectedIndexChanged;

                    // Kalibrierfaktor
                    this.txtCalibratingFactor.TextChanged -= this.txtCalibratingFactor_TextChanged;

                    if (this.channel.CalibratingFactor == -1)
                    {
                        this.txtCalibratingFactor.Text = "--";
                    }
                    else
                    {
                        this.txtCalibratingFactor.Text = this.channel.CalibratingFactor.ToString(this.ni);
                    }

                    this.txtCalibratingFactor.TextChanged += this.txtCalibratingFactor_TextChanged;
                }

                // Channels 3 and 4 list every factory unit with a non-empty name and select the
                // one whose name equals the channel's unit; if none matches, no unit is selected.
                if (this.channel.MeasunringChannel == 3 || this.channel.MeasunringChannel == 4)
                {
                    // Einheit
                    DataUnit[] units = duf.getAllDataUnits();

                    foreach (DataUnit un in units)
                    {
                        if (un != null && !string.IsNullOrEmpty(un.Name))
                        {
                            this.cboUnit.Items.AddRange(new object[] { un });

                            if (this.channel.Unit != null && un.Name == this.channel.Unit.Name)
                            {
                                this.cboUnit.SelectedIndexChanged -= this.cboUnit_SelectedIndexChanged;
                                // Selected with the handler detached, so matching the stored unit
                                // does not enable OK.
                                this.cboUnit.SelectedItem = un;
                                this.cboUnit.SelectedIndexChanged += this.cboUnit_SelectedIndexChanged;
                            }
                        }
                    }

                    this.cboUnit.DisplayMember = "Name";
                    // Set after filling, as for the other channel types.
                    this.cboUnit.ValueMember = "DataUnit.unitID";

                    // Messbereich
                    this.cboMeteringRange.Items.AddRange(new object[] { GetMeteringRangeAsString(this.channel) });

                    this.cboMeteringRange.SelectedIndexChanged -= this.cboMeteringRange_SelectedIndexChanged;
                    // The single item is "---" for these channels, which btnOK maps to range -1.
                    this.cboMeteringRange.SelectedIndex = 0;
                    this.cboMeteringRange.SelectedIndexChanged += this.cboMeteringRange_SelectedIndexChanged;

                    // Kalibrierfaktor
                    this.txtCalibratingFactor.TextChanged -= this.txtCalibratingFactor_TextChanged;

                    if (this.channel.CalibratingFactor == -1)
                    {
                        this.txtCalibratingFactor.Text = "--";
                    }
                    else
                    {
                        this.txtCalibratingFactor.Text = this.channel.CalibratingFactor.ToString(this.ni);
                    }

                    this.txtCalibratingFactor.TextChanged += this.txtCalibratingFactor_TextChanged;
                }

                // Channel 5 lists the factory units without the name filter used for channels 3
                // and 4, and offers two ranges chosen by the stored range 0 or 1.
                if (this.channel.MeasunringChannel == 5)
                {
                    // Einheit
                    DataUnit[] units = duf.getAllDataUnits();

                    foreach (DataUnit un in units)
                    {
                        this.cboUnit.Items.AddRange(new object[] { un });

                        if (this.channel.Unit != null && un.Name == this.channel.Unit.Name)
                        {
                            this.cboUnit.SelectedIndexChanged -= this.cboUnit_SelectedIndexChanged;
                            this.cboUnit.SelectedItem = un;
                            this.cboUnit.SelectedIndexChanged += this.cboUnit_SelectedIndexChanged;
                        }
                    }

                    this.cboUnit.DisplayMember = "Name";
                    this.cboUnit.ValueMember = "DataUnit.unitID";

                    // Messbereich
                    this.cboMeteringRange.Items.AddRange(
                        new object[] { ResourceText.GetString("messbereich4"), ResourceText.GetString("messbereich5") });

                    this.cboMeteringRange.SelectedIndexChanged -= this.cboMeteringRange_SelectedIndexChanged;

                    // A stored range other than 0 or 1 leaves no range selected, and btnOK then
                    // sends SelectedIndex -1.
                    switch (this.channel.MeteringRange)
                    {
                        case 0:
                            this.cboMeteringRange.SelectedIndex = 0;
                            break;
                        case 1:
                            this.cboMeteringRange.SelectedIndex = 1;
                            break;
                    }

                    this.cboMeteringRange.SelectedIndexChanged += this.cboMeteringRange_SelectedIndexChanged;

                    // Kalibrierfaktor
                    this.txtCalibratingFactor.TextChanged -= this.txtCalibratingFactor_TextChanged;

                    if (this.channel.CalibratingFactor == -1)
                    {
                        this.txtCalibratingFactor.Text = "--";
                    }
                    else
                    {
                        this.txtCalibratingFactor.Text = this.channel.CalibratingFactor.ToString(this.ni);
                    }

                    this.txtCalibratingFactor.TextChanged += this.txtCalibratingFactor_TextChanged;
                }
            }
        }

        /// <summary>
        /// Marks the name as edited; btnOK only writes to the database when this or imageChanged is
        /// set.
        /// </summary>
        private void txtBoxName_TextChanged(object sender, EventArgs e)
        {
            this.nameChanged = true;
            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// Opens the image picker modally; only an OK result records the path and enables saving,
        /// and cancelling keeps any earlier pick.
        /// </summary>
        private void btnChooseImage_Click(object sender, EventArgs e)
        {
            frmChooseChannelImage f = new frmChooseChannelImage();

            if (f.ShowDialog(this) == DialogResult.OK)
            {
                this.imageChanged = true;
                this.imgPath = f.ImagePath;

                this.btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// Collects status, range, calibration factor and unit from the edit group into a new
        /// SensorcardChannel. When the main form reports a connection, it first saves name and
        /// image to the database if either changed, then sends the channel to the node. On success
        /// it reads the channel back and replaces its row; every failure ends in a message box.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Disabled at once so the same settings are not sent twice; the next edit enables it
            // again.
            this.btnOK.Enabled = false;
            int state;
            if (this.chkStatus.Checked)
            {
                state = 1;
            }
            else
            {
                state = 0;
            }

            int mr;

            // "---" means the channel has no range and becomes -1; otherwise the item index is the
            // range, e.g. the second item for channel 5 gives 1.
            if (!this.cboMeteringRange.Text.Equals("---"))
            {
                mr = this.cboMeteringRange.SelectedIndex;
            }
            else
            {
                mr = -1;
            }

            float calFaktor;

            try
            {
                // Text that does not parse, such as "--" or an empty box, throws and falls back to
                // -1, the same sentinel loadDatas shows as "--".
                calFaktor = Convert.ToSingle(this.txtCalibratingFactor.Text);
            }
            catch (Exception)
            {
                calFaktor = -1f;
            }

            // Null when the unit combo has no selection.
            DataUnit units = (DataUnit)this.cboUnit.SelectedItem;

            var selectedItem = 0;
            var j = 0;

            // The selected row decides which channel ID, 340 plus the row index, the description
            // records use.
            for (j = 0; j < 6; j++)
            {
                if (this.listSensorcard.Items[j].Selected)
                {
                    selectedItem = j;
                }
            }

            // The channel number comes from the loaded channel; the name is added later, only
            // after a database save or a read-back.
            var inSensorcard = new SensorcardChannel(this.channel.MeasunringChannel, state, units, mr, calFaktor);

            // Without a connection nothing is saved to the database or sent, and a notice is shown
            // instead.
            if (frmMain.myInstance.IsConnected(false))
            {
                try
                {
                    // Wenn der Name geändert wurde, dann abspeichern
                    if (this.nameChanged || this.imageChanged)
                    {
                        // One factory serves both the device and the PV system saves below.
                        NHibernateDaoFactory factory = new NHibernateDaoFactory();

                        // For an existing device, every description with the row's channel ID gets
                        // the new name, and a newly picked image if there is one. The sum and
                        // detail records share that ID, so both are updated.
                        if (this.dbDevice != null)
                        {
                            // Dem vorhanden Device ein DBChannelDescription hinzufügen oder
                            // die gespeicherte ChannelDescription aktualisieren
                            bool ChannelExist = false;
                            // Row 0 to 5 selects channel ID 340 to 345, the same mapping as
                            // GetStringMeasuringChannel.
                            switch (selectedItem)
                            {
                                case 0:
                                    foreach (DBChannelDescription CD in this.dbDevice.ChannelDescriptions)
                                    {
                                        if (CD.ChannelID == 340)
                                        {
                                            CD.Name = this.txtBoxName.Text;
                                            ChannelExist = true;

                                            // An empty imgPath means no image was picked since the
                                            // last save, and the stored image path is kept.
                                            if (!this.imgPath.Equals(""))
                                            {
                                                CD.ImagePath = this.imgPath;
                                            }
                                        }
                                    }

                                    break;
                                case 1:
                                    foreach (DBChannelDescription CD in this.dbDevice.ChannelDescriptions)
                                    {
                                        if (CD.ChannelID == 341)
                                        {
                                            CD.Name = this.txtBoxName.Text;
                                            ChannelExist = true;

                                            if (!this.imgPath.Equals(""))
                                            {
                                                CD.ImagePath = this.imgPath;
                                            }
                                        }
                                    }

                                    break;
                                case 2:
                                    foreach (DBChannelDescription CD in this.dbDevice.ChannelDescriptions)
                                    {
                                        if (CD.ChannelID == 342)
                                        {
                                            CD.Name = this.txtBoxName.Text;
                                            ChannelExist = true;

                                            if (!this.imgPath.Equals(""))
                                            {
                                                CD.ImagePath = this.imgPath;
                                            }
                                        }
                                    }

                                    break;
                                case 3:
                                    foreach (DBChannelDescription CD in this.dbDevice.ChannelDescriptions)
                                    {
                                        if (CD.ChannelID == 343)
                                        {
                                            CD.Name = this.txtBoxName.Text;
                                            ChannelExist = true;

                                            if (!this.imgPath.Equals(""))
                                            {
                                                CD.ImagePath = this.imgPath;
                                            }
                                        }
                                    }

                                    break;
                                case 4:
                                    foreach (DBChannelDescription CD in this.dbDevice.ChannelDescriptions)
                                    {
                                        if (CD.ChannelID == 344)
                                        {
                                            CD.Name = this.txtBoxName.Text;
                                            ChannelExist = true;

                                            if (!this.imgPath.Equals(""))
                                            {
                                                CD.ImagePath = this.imgPath;
                                            }
                                        }
                                    }

                                    break;
                                case 5:
                                    foreach (DBChannelDescription CD in this.dbDevice.ChannelDescriptions)
                                    {
                                        if (CD.ChannelID == 345)
                                        {
                                            CD.Name = this.txtBoxName.Text;
                                            ChannelExist = true;

                                            if (!this.imgPath.Equals(""))
                                            {
                                                CD.ImagePath = this.imgPath;
                                            }
                                        }
                                    }

                                    break;
                            }

                            // When no description has the ID yet, two are created, one with level
                            // "sum" and one with level "detail", carrying the same ID, name, unit
                            // and image.
                            if (!ChannelExist)
                            {
                                DBChannelDescription descNormal = new DBChannelDescription();
                                DBChannelDescription descDetail = new DBChannelDescription();

                                descNormal.Device = this.dbDevice;
                                descDetail.Device = this.dbDevice;

                                // Uses the same row-to-ID mapping as the update branch above.
                                switch (selectedItem)
                                {
                                    case 0:
                                        descNormal.ChannelID = 340;
                                        descDetail.ChannelID = 340;
                                        break;
                                    case 1:
                                        descNormal.ChannelID = 341;
                                        descDetail.ChannelID = 341;
                                        break;
                                    case 2:
                                        descNormal.ChannelID = 342;
                                        descDetail.ChannelID = 342;
                                        break;
                                    case 3:
                                        descNormal.ChannelID = 343;
                                        descDetail.ChannelID = 343;
                                        break;
                                    case 4:
                                        descNormal.ChannelID = 344;
                                        descDetail.ChannelID = 344;
                                        break;
                                    case 5:
                                        descNormal.ChannelID = 345;
                                        descDetail.ChannelID = 345;
                                        break;
                                    default:
                                        descNormal.ChannelID = 0;
                                        descDetail.ChannelID = 0;
                                        break;
                                }

                                // The two records differ only in this level value.
                                descNormal.ChannelLevel = "sum";
                                descDetail.ChannelLevel = "detail";

                                descNormal.DateChanged = DateTime.Now;
                                descDetail.DateChanged = DateTime.Now;

                                descNormal.Name = this.txtBoxName.Text;
                                descDetail.Name = this.txtBoxName.Text;

                                // The unit of the new descriptions is the item chosen in the unit
                                // combo.
                                DataUnit tempDUnits = (DataUnit)this.cboUnit.SelectedItem;

                                descDetail.UnitID = tempDUnits.unitID;
                                descNormal.UnitID = tempDUnits.unitID;

                                if (!this.imgPath.Equals(""))
                                {
                                    descNormal.ImagePath = this.imgPath;
                                    descDetail.ImagePath = this.imgPath;
                                }

                                // New records are stored with HasChanged false.
                                descNormal.HasChanged = false;
                                descDetail.HasChanged = false;

                                this.dbDevice.ChannelDescriptions.Add(descDetail);
                                this.dbDevice.ChannelDescriptions.Add(descNormal);

                                // The device is saved in its own transaction before the PV system
                                // is saved.
                                NHibernateSessionManager.Instance.BeginTransaction();
                                factory.GetDeviceDao().Save(this.dbDevice);
                                factory.GetDeviceDao().CommitChanges();
                                NHibernateSessionManager.Instance.CommitTransaction();
                            }

                            // Speicherung auf DB
                            NHibernateSessionManager.Instance.BeginTransaction();
                            // Runs for updates too, so name and image edits on existing
                            // descriptions are persisted through the PV system.
                            factory.GetPVSystemDao().SaveOrUpdate(this.pvsys);
                            factory.GetPVSystemDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();
                        }
                        else
                        {
                            // Anlegen eines neuen Devices
                            DBDevice dbd = new DBDevice();
                            // A new device gets the literal group shown, the receiver converted
                            // with DecimalToBase as node type, and NameIndex receiver minus 51.
                            // Example: receiver 53 gives index 2, the same number as the combo
                            // label.
                            dbd.DeviceGroup = "Sensorkarte";
                            dbd.PVSystem = this.pvsys;
                            dbd.KWPeak = 0;

                            dbd.NodeType = GeneralMethods.DecimalToBase(this.receiver);
                            // devType is set in loadSensorcards for the card that matches the
                            // receiver at load time, and again when another card is picked.
                            dbd.DeviceType = GeneralMethods.DecimalToBase(this.devType);
                            dbd.NameIndex = this.receiver - 51;

                            // New devices start unmonitored and not comparable.
                            dbd.IsMonitored = false;
                            dbd.IsComparable = false;
                            dbd.NowComparable = false;

                            // The new device gets the same sum and detail pair as the
                            // existing-device branch.
                            DBChannelDescription descNormal = new DBChannelDescription();
                            DBChannelDescription descDetail = new DBChannelDescription();

                            descNormal.Device = dbd;
                            descDetail.Device = dbd;

                            // Same row-to-ID mapping as for an existing device.
                            switch (selectedItem)
                            {
                                case 0:
                                    descNormal.ChannelID = 340;
                                    descDetail.ChannelID = 340;
                                    break;
                                case 1:
                                    descNormal.ChannelID = 341;
                                    descDetail.ChannelID = 341;
                                    break;
                                case 2:
                                    descNormal.ChannelID = 342;
                                    descDetail.ChannelID = 342;
                                    break;
                                case 3:
                                    descNormal.ChannelID = 343;
                                    descDetail.ChannelID = 343;
                                    break;
                                case 4:
                                    descNormal.ChannelID = 344;
                                    descDetail.ChannelID = 344;
                                    break;
                                case 5:
                                    descNormal.ChannelID = 345;
                                    descDetail.ChannelID = 345;
                                    break;
                                default:
                                    descNormal.ChannelID = 0;
                                    descDetail.ChannelID = 0;
                                    break;
                            }

                            descNormal.ChannelLevel = "sum";
                            descDetail.ChannelLevel = "detail";

                            descNormal.DateChanged = DateTime.Now;
                            descDetail.DateChanged = DateTime.Now;

                            descNormal.Name = this.txtBoxName.Text;
                            descDetail.Name = this.txtBoxName.Text;

                            // As in the other branch, the new descriptions take the unit chosen in
                            // the combo.
                            DataUnit tempDUnits = (DataUnit)this.cboUnit.SelectedItem;

                            descDetail.UnitID = tempDUnits.unitID;
                            descNormal.UnitID = tempDUnits.unitID;

                            if (!this.imgPath.Equals(""))
                            {
                                descNormal.ImagePath = this.imgPath;
                                descDetail.ImagePath = this.imgPath;
                            }

                            descNormal.HasChanged = false;
                            descDetail.HasChanged = false;

                            dbd.ChannelDescriptions.Add(descDetail);
                            dbd.ChannelDescriptions.Add(descNormal);

                            NHibernateSessionManager.Instance.BeginTransaction();
                            // The device is saved before it is added to the PV system's Devices
                            // and the system is saved.
                            factory.GetDeviceDao().Save(dbd);
                            factory.GetDeviceDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();

                            // Adding the device to the system's collection lets the following
                            // SaveOrUpdate store the link.
                            this.pvsys.Devices.Add(dbd);

                            NHibernateSessionManager.Instance.BeginTransaction();
                            factory.GetPVSystemDao().SaveOrUpdate(this.pvsys);
                            factory.GetPVSystemDao().CommitChanges();
                            NHibernateSessionManager.Instance.CommitTransaction();

                            // Keeping the new record means the next save updates its descriptions
                            // instead of creating another device.
                            this.dbDevice = dbd;
                        }

                        // The outgoing channel carries the edited name only when a database write
                        // happened.
                        inSensorcard.Name = this.txtBoxName.Text;
                        // The main form receives the updated PV system both through this call and
                        // through its PvSystem property.
                        frmMain.myInstance.ModifyDBPVSystem(this.pvsys);
                        frmMain.myInstance.PvSystem = this.pvsys;

                        // Clearing the image state means later saves keep the stored image unless
                        // a new one is picked.
                        this.imageChanged = false;
                        this.imgPath = "";
                    }

                    // Einstellungen an Dalo Senden
                    if (this.node.ScSetSensor(this.Receiver, inSensorcard))
                    {
                        // Lesen der Einstellungen erneut von Dalo und anzeigen, jetzt über Node-Methode
                        inSensorcard = this.node.ScGetSensor(this.Receiver, Convert.ToByte(inSensorcard.MeasunringChannel));
                        // The read-back channel gets its name from the text box before it is
                        // shown.
                        inSensorcard.Name = this.txtBoxName.Text;

                        // Dieses ist aktuell selektiert. Deshalb entfernen wir es erst aus dem Grid und fügen es dann wieder hinzu
                        this.listSensorcard.Items.RemoveAt(inSensorcard.MeasunringChannel);
                        // The replacement row uses the same column order as loadDatas.
                        var s1 = new[]
                                     {
                                         GetStringMeasuringChannel(inSensorcard),
                                         GetStateAsString(inSensorcard),
                                         inSensorcard.Name,
                                         inSensorcard.Unit != null ? inSensorcard.Unit.Name : ResourceText.GetString("UnitUnknown"),
                                         GetMeteringRangeAsString(inSensorcard),
                                         inSensorcard.CalibratingFactor.ToString(this.ni)
                                     };

                        // Reinserted at the channel's index, which is also its row index, so the
                        // list order stays channel order.
                        this.listSensorcard.Items.Insert(inSensorcard.MeasunringChannel, new ListViewItem(s1, inSensorcard.MeasunringChannel));
                        // The array entry is replaced so reselecting the row shows the values read
                        // back from the node.
                        this.sensorcard[inSensorcard.MeasunringChannel] = inSensorcard;
                        MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception)
                {
                    // Any exception from the database or the node gives the same message as a
                    // rejected send and is not logged.
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // Reached when the main form reports no connection; nothing has been saved.
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Clears the static reference before the base class runs its closing logic.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            myInstance = null;
            base.OnClosing(e);
        }

        /// <summary>
        /// Throws away unsaved edits by closing this form and opening a fresh one for the same
        /// node, PV system, network and receiver as an MDI child of the main form. The new form
        /// reloads everything in its Load handler. Close runs OnClosing, which sets myInstance to
        /// null, before the new form is assigned.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Schließen
            this.Close();

            // Formular erneut aufbauen
            myInstance = new frmToolsSensor();
            myInstance.Node = this.Node;
            myInstance.DbPVSysID = this.pvsys.ID;
            myInstance.Net = this.Net;
            myInstance.Receiver = this.receiver;
            myInstance.MdiParent = frmMain.myInstance;
            myInstance.Show();
        }

        /// <summary>
        /// Switches to another card: takes its node type as receiver and its device type, finds
        /// that card's database device and reloads the six channels. Failures are logged and the
        /// previous rows may remain.
        /// </summary>
        private void cboSensorcard_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Ausgewählte Sensorkarte
                NodeInfoDisplayMember selectedSensorcard = (NodeInfoDisplayMember)this.cboSensorcard.SelectedItem;

                // From here on, every read, write and device lookup uses the new card's node type.
                this.receiver = selectedSensorcard.LnNodeInformation.NodeType;
                this.devType = selectedSensorcard.LnNodeInformation.DeviceType;

                // Reset first so the previous card's device record does not carry over when the
                // new card has none.
                this.dbDevice = null;
                foreach (DBDevice device in this.pvsys.SensorDevices)
                {
                    // Uses the same NodeType conversion and last-match rule as the Load handler.
                    if (GeneralMethod.BaseToDecimal(device.NodeType) == this.receiver)
                    {
                        this.dbDevice = device;
                    }
                }

                // Only the list is reloaded; the edit group refreshes when loadDatas selects the
                // first row.
                this.loadDatas();
            }
            catch (Exception ex)
            {
                log.Error("Error while loading settings of the Sensorcards" + ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Swallows each typed character that GeneralMethod.IsDecimal rejects. Pasted text does not
        /// pass through KeyPress, and btnOK falls back to -1 for any text that does not parse.
        /// </summary>
        private void txtCalibratingFactor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal(e.KeyChar))
            {
                // Only decimal input is allowed.
                e.Handled = true;
            }
        }

        #endregion Eventhandler
        /// <summary>
        /// Device type of the selected card, set in loadSensorcards and on card change; read only
        /// when btnOK creates a new device. Stays 0 if no card matches the receiver at load.
        /// </summary>
        private byte devType;
        #endregion Methoden
    }
}
