/*
 * Edits the configuration of public display nodes. The form lists network nodes of type 32 to 41
 * and reads each setting of the selected one into controls through ISolarAccessPlugin
 * Pd...Getconfig calls. It writes back only the settings the user touched. Load routines detach a
 * control's change handler, set its value and reattach it, so values read from the device never
 * count as edits; user edits add a category key to changedControls and enable Accept.
 * btnAccept_Click walks that list and calls the matching Pd...Setconfig once per key. Net, Node
 * and Receiver must be set before Show, because Load and every load routine use them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.LocalNetV3.Shared;
using log4net;
using Torvavel.Solar.DatCom.Database;


namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	public class frmToolsPublicDisplay : Form
	{
		/// <summary>
		/// Logger keyed on this form's type. Every load routine and the Load handler report caught
		/// exceptions through it instead of showing them to the user.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Points at the open instance of this form. The constructor sets it, OnClosing clears it,
        /// and btnCancel_Click replaces it with a freshly built form. Being static, it tracks one
        /// instance at a time.
        /// </summary>
        public static frmToolsPublicDisplay myInstance = null;

		/// <summary>
		/// Network whose Nodes list is read once in Load to fill the display list and, later, the
		/// sensor card lists.
		/// </summary>
		private ILnNet net;
		/// <summary>
		/// Node type of the public display being edited, passed to every Pd... call. Load uses it
		/// to preselect the matching entry, and picking another display overwrites it.
		/// </summary>
		private byte receiver;
		/// <summary>
		/// Snapshot of net.Nodes taken in Load. loadCurentMeter scans it again for sensor cards, so
		/// it must be filled before that routine runs.
		/// </summary>
		private LnNodeInfo[] nodes;
        /// <summary>
        /// Plugin through which all Pd...Getconfig, Pd...Setconfig and PdCommand calls go. Inside
        /// their foreach loops, Load and loadCurentMeter declare a local named node that hides this
        /// field.
        /// </summary>
        private ISolarAccessPlugin node;				
        /// <summary>
        /// One checkbox per display row marking the favourite value. Index i matches cboValue[i]
        /// and txtText[i], and the index of the checked box is what gets sent as the favourite. The
        /// boxes are created in UpdateUI.
        /// </summary>
        private System.Windows.Forms.CheckBox[] chkFavParam = new CheckBox[8];		
        /// <summary>
        /// One combo per display row choosing what the row shows. The 15 entries are in a fixed
        /// order, and the code relies on index 10 (the DatumZeit key) and index 14 (the last entry,
        /// the Deaktiviert key).
        /// </summary>
        private System.Windows.Forms.ComboBox[] cboValue = new ComboBox[8];		
		/// <summary>
		/// One text box per row holding up to eight upper-case characters. Row i maps to device
		/// text slot i + 8, so rows 0 to 7 use slots 8 to 15.
		/// </summary>
		private System.Windows.Forms.TextBox[] txtText = new TextBox[8];
        private ComboBox cboPublicDisplay;
        private TextBox txtEnergyOffset;
        private ComboBox cboUnits;
        private ComboBox cboDisplayType;
        private Label lblSystemFact;
        private TextBox txtSystemFact;
        private ComboBox cboCurrency;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Label label3;		
		/// <summary>
		/// Keys of the setting categories the user changed since the last save or display switch,
		/// such as "EnergyOffset" or "Value". Handlers add a key only if it is absent, so each
		/// category is written once. The list is cleared after Accept and when another display is
		/// picked.
		/// </summary>
		private ArrayList changedControls = new ArrayList();
        private simpleline.assemblies.simpleLine simpleLine2;
        private simpleline.assemblies.simpleLine simpleLine1;
        private simpleline.assemblies.simpleLine simpleLine3;
        private simpleline.assemblies.simpleLine simpleLine4;
        private simpleline.assemblies.simpleLine simpleLine5;
        private simpleline.assemblies.simpleLine simpleLine6;
        private simpleline.assemblies.simpleLine simpleLine7;
        private simpleline.assemblies.simpleLine simpleLine8;
        private simpleline.assemblies.simpleLine simpleLine9;
        private simpleline.assemblies.simpleLine simpleLine10;
        private simpleline.assemblies.simpleLine simpleLine11;
        private simpleline.assemblies.simpleLine simpleLine12;
        private simpleline.assemblies.simpleLine simpleLine13;
        private simpleline.assemblies.simpleLine simpleLine14;
        private simpleline.assemblies.simpleLine simpleLine15;
        private GroupBox groupBox1;
        private TextBox txtCurFact;
        private Label label4;
        private Label label5;
		private System.ComponentModel.IContainer components;
        private Label lblCurrency;        
        private GroupBox grpEnergyOffset;
        private GroupBox grpFactors;
        private GroupBox grpEarnings;
        private ComboBox cboIntervall;
        private Label lblIntervall;
        private GroupBox grpIntervall;
        /// <summary>
        /// Set while Ctrl and Shift are held down. A right click on the form then toggles
        /// btnPublicDisplayReset, and KeyUp clears the flag.
        /// </summary>
        private bool shiftControl = false;
        private CheckBox chkCurrentMeter;
        private ComboBox cboSensorcard1;
        private ComboBox cboSensorcard2;
        private ComboBox cboSensorcard3;
        private ComboBox cboChannel2;
        private ComboBox cboChannel3;
        private GroupBox grpEnergySetup;
        private ComboBox cboChannel1;
        /// <summary>
        /// Holds the raw node types of the sensor cards in the same order as cboSensorcard1 to 3.
        /// Selecting the same index here and reading Text turns a chosen card into its node type.
        /// </summary>
        private ComboBox cboNTSensorcard;
        private CheckBox chkCounter2;
        private CheckBox chkCounter3;
        private CheckBox chkCounter1;
        private Button btnDefault;
        private Button btnReset;
        private Button btnCancel;
        private Button btnAccept;
        private LinkLabel linkLblGeneral;
        private LinkLabel linkLblText;
        private GroupBox grpBoxGeneral;
        private GroupBox grpBoxText;
        /// <summary>
        /// Number format of the current culture, captured in Load. It is used to parse the factor
        /// and offset text boxes, so the decimal separator follows the user's locale.
        /// </summary>
        private NumberFormatInfo ni;
        /// <summary>
        /// Sends PdCommand code 255. Its visibility is toggled by holding Ctrl+Shift and
        /// right-clicking the form.
        /// </summary>
        private Button btnPublicDisplayReset;

		#region Properties

		/// <summary>
		/// Set before the form loads, since frmToolsPublicDisplay_Load reads Nodes from it.
		/// </summary>
		public ILnNet Net
		{
			get
			{
				return net;
			}
			set
			{
				net = value;
			}
		}

		/// <summary>
		/// Node type of the display to preselect and address. Set it before Show so Load can match
		/// it against the listed displays.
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

		/// <summary>
		/// Plugin used for every device call; set it before Show.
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

		#endregion

        /// <summary>
        /// Registers the form as myInstance, builds the designer controls, then the eight dynamic
        /// display rows. UpdateUI must follow InitializeComponent because it adds rows into panel1
        /// and items into cboDisplayType, which exist only afterwards.
        /// </summary>
        public frmToolsPublicDisplay()
		{			
			myInstance = this;
            InitializeComponent();
            UpdateUI();            
        }

        private void UpdateUI()
        {
            // Loads the localized strings before any GetString call below.
            ResourceText.InitializeResources();
            // Two display type entries. loadDisplayType maps device value v to index v - 1 and
            // Accept sends index + 1, so value 1 is the first entry.
            cboDisplayType.Items.AddRange(new object[] {
            ResourceText.GetString("frmToolsPublic.Display.Displaya"),
            ResourceText.GetString("frmToolsPublic.Display.Displayb")});

            //neue Oberfläche erstellen
            for (int i = 0; i < chkFavParam.Length; i++)
            {
                // Each row sits 25 pixels below the previous one. Row 2, for example, puts the
                // checkbox at y 70 and the combo and text box at y 74.
                chkFavParam[i] = new CheckBox();
                chkFavParam[i].Location = new System.Drawing.Point(300, 20 + (25 * i));
                
                // Bound to Click rather than CheckedChanged, so setting Checked from code does not
                // call Checkbox_Checked through this subscription.
                this.chkFavParam[i].Click += new System.EventHandler(this.Checkbox_Checked);
                // Every row control starts disabled. The load routines enable them only when the
                // device answers the matching query.
                chkFavParam[i].Enabled = false;

                cboValue[i] = new ComboBox();
                cboValue[i].Location = new System.Drawing.Point(0, 24 + (25 * i));
                // The order of these 15 entries defines the device codes. Accept sends index + 1
                // (index 0 becomes 1, index 13 becomes 14) and the last entry becomes 255, so
                // inserting or reordering entries changes what gets written.
                cboValue[i].Items.AddRange(new object[] {
                    ResourceText.GetString("frmToolsPublicDisplay.Leistung"),
                    ResourceText.GetString("frmToolsPublicDisplay.Gesamtenergie"),
                    ResourceText.GetString("frmToolsPublicDisplay.Jahrenergie"),
                    ResourceText.GetString("frmToolsPublicDisplay.Tagesenergie"),
                    ResourceText.GetString("frmToolsPublicDisplay.Co2Gesamt"),
                    ResourceText.GetString("frmToolsPublicDisplay.Co2Jahr"),
                    ResourceText.GetString("frmToolsPublicDisplay.Co2Tag"),
                    ResourceText.GetString("frmToolsPublicDisplay.ErtragGesamt"),
                    ResourceText.GetString("frmToolsPublicDisplay.ErtragJahr"),
                    ResourceText.GetString("frmToolsPublicDisplay.ErtragTag"),
                    ResourceText.GetString("frmToolsPublicDisplay.DatumZeit"),
                    ResourceText.GetString("frmToolsPublicDisplay.Einstrahlung"),
                    ResourceText.GetString("frmToolsPublicDisplay.Aussentemperatur"),
                    ResourceText.GetString("frmToolsPublicDisplay.Modultemperatur"),
                    ResourceText.GetString("frmToolsPublicDisplay.Deaktiviert")});
                cboValue[i].AutoCompleteMode = AutoCompleteMode.Append;
                cboValue[i].AutoCompleteSource = AutoCompleteSource.ListItems;
                // DropDownList forbids free text, so SelectedIndex is either -1 or a valid entry.
                cboValue[i].DropDownStyle = ComboBoxStyle.DropDownList;

                this.cboValue[i].SelectedIndexChanged += new System.EventHandler(this.cboBox_SelectedIndexChanged);
                cboValue[i].Enabled = false;
                
                txtText[i] = new TextBox();
                txtText[i].Location = new System.Drawing.Point(125, 24 + (25 * i));
                txtText[i].BorderStyle = BorderStyle.None;
                txtText[i].Text = "";
                // At most eight characters, forced to upper case as they are typed.
                txtText[i].MaxLength = 8;
                txtText[i].CharacterCasing = CharacterCasing.Upper;

                this.txtText[i].TextChanged += new System.EventHandler(txtBox_TextChanged);
                txtText[i].Enabled = false;
            }

            // panel1 becomes the parent of all 24 created controls, so they are laid out and
            // disposed with it.
            panel1.Controls.AddRange(chkFavParam);
            panel1.Controls.AddRange(cboValue);
            panel1.Controls.AddRange(txtText);
        }

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            // components holds only designer components. The child controls, including the dynamic
            // rows, are disposed by base.Dispose through the Controls collection.
            if (disposing && components != null)
			{
				components.Dispose();
			}
            base.Dispose(disposing);
		}

        #region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsPublicDisplay));
            this.cboPublicDisplay = new System.Windows.Forms.ComboBox();
            this.txtEnergyOffset = new System.Windows.Forms.TextBox();
            this.cboUnits = new System.Windows.Forms.ComboBox();
            this.cboDisplayType = new System.Windows.Forms.ComboBox();
            this.lblSystemFact = new System.Windows.Forms.Label();
            this.txtSystemFact = new System.Windows.Forms.TextBox();
            this.cboCurrency = new System.Windows.Forms.ComboBox();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.simpleLine15 = new simpleline.assemblies.simpleLine();
            this.simpleLine14 = new simpleline.assemblies.simpleLine();
            this.simpleLine13 = new simpleline.assemblies.simpleLine();
            this.simpleLine12 = new simpleline.assemblies.simpleLine();
            this.simpleLine11 = new simpleline.assemblies.simpleLine();
            this.simpleLine10 = new simpleline.assemblies.simpleLine();
            this.simpleLine9 = new simpleline.assemblies.simpleLine();
            this.simpleLine8 = new simpleline.assemblies.simpleLine();
            this.simpleLine7 = new simpleline.assemblies.simpleLine();
            this.simpleLine6 = new simpleline.assemblies.simpleLine();
            this.simpleLine5 = new simpleline.assemblies.simpleLine();
            this.simpleLine4 = new simpleline.assemblies.simpleLine();
            this.simpleLine3 = new simpleline.assemblies.simpleLine();
            this.simpleLine1 = new simpleline.assemblies.simpleLine();
            this.simpleLine2 = new simpleline.assemblies.simpleLine();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtCurFact = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblCurrency = new System.Windows.Forms.Label();
            this.grpEnergyOffset = new System.Windows.Forms.GroupBox();
            this.grpFactors = new System.Windows.Forms.GroupBox();
            this.grpEarnings = new System.Windows.Forms.GroupBox();
            this.grpIntervall = new System.Windows.Forms.GroupBox();
            this.lblIntervall = new System.Windows.Forms.Label();
            this.cboIntervall = new System.Windows.Forms.ComboBox();
            this.grpEnergySetup = new System.Windows.Forms.GroupBox();
            this.cboNTSensorcard = new System.Windows.Forms.ComboBox();
            this.chkCounter3 = new System.Windows.Forms.CheckBox();
            this.chkCounter2 = new System.Windows.Forms.CheckBox();
            this.chkCounter1 = new System.Windows.Forms.CheckBox();
            this.cboChannel3 = new System.Windows.Forms.ComboBox();
            this.chkCurrentMeter = new System.Windows.Forms.CheckBox();
            this.cboChannel2 = new System.Windows.Forms.ComboBox();
            this.cboChannel1 = new System.Windows.Forms.ComboBox();
            this.cboSensorcard3 = new System.Windows.Forms.ComboBox();
            this.cboSensorcard2 = new System.Windows.Forms.ComboBox();
            this.cboSensorcard1 = new System.Windows.Forms.ComboBox();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.linkLblGeneral = new System.Windows.Forms.LinkLabel();
            this.linkLblText = new System.Windows.Forms.LinkLabel();
            this.grpBoxGeneral = new System.Windows.Forms.GroupBox();
            this.btnPublicDisplayReset = new System.Windows.Forms.Button();
            this.grpBoxText = new System.Windows.Forms.GroupBox();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpEnergyOffset.SuspendLayout();
            this.grpFactors.SuspendLayout();
            this.grpEarnings.SuspendLayout();
            this.grpIntervall.SuspendLayout();
            this.grpEnergySetup.SuspendLayout();
            this.grpBoxGeneral.SuspendLayout();
            this.grpBoxText.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboPublicDisplay
            // 
            this.cboPublicDisplay.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboPublicDisplay.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboPublicDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboPublicDisplay, "cboPublicDisplay");
            this.cboPublicDisplay.Name = "cboPublicDisplay";
            this.cboPublicDisplay.SelectedIndexChanged += new System.EventHandler(this.cboPublicDisplay_SelectedIndexChanged);
            // 
            // txtEnergyOffset
            // 
            resources.ApplyResources(this.txtEnergyOffset, "txtEnergyOffset");
            this.txtEnergyOffset.Name = "txtEnergyOffset";
            this.txtEnergyOffset.Leave += new System.EventHandler(this.txtEnergyOffset_Leave);
            this.txtEnergyOffset.KeyPress += new KeyPressEventHandler(txtEnergyOffset_KeyPress);
            this.txtEnergyOffset.TextChanged += new System.EventHandler(this.txtEnergyOffset_TextChanged);
            // 
            // cboUnits
            // 
            this.cboUnits.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboUnits.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboUnits, "cboUnits");
            this.cboUnits.Name = "cboUnits";
            this.cboUnits.SelectedIndexChanged += new System.EventHandler(this.cboUnits_SelectedIndexChanged);
            // 
            // cboDisplayType
            // 
            this.cboDisplayType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboDisplayType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboDisplayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboDisplayType, "cboDisplayType");
            this.cboDisplayType.Name = "cboDisplayType";
            this.cboDisplayType.SelectedIndexChanged += new System.EventHandler(this.cboDisplayType_SelectedIndexChanged);
            // 
            // lblSystemFact
            // 
            resources.ApplyResources(this.lblSystemFact, "lblSystemFact");
            this.lblSystemFact.Name = "lblSystemFact";
            // 
            // txtSystemFact
            // 
            resources.ApplyResources(this.txtSystemFact, "txtSystemFact");
            this.txtSystemFact.Name = "txtSystemFact";
            this.txtSystemFact.Leave += new System.EventHandler(this.txtSystemFact_Leave);
            this.txtSystemFact.KeyPress += new KeyPressEventHandler(txtSystemFact_KeyPress);
            this.txtSystemFact.TextChanged += new System.EventHandler(this.txtSystemFact_TextChanged);
            // 
            // cboCurrency
            // 
            resources.ApplyResources(this.cboCurrency, "cboCurrency");
            this.cboCurrency.Items.AddRange(new object[] {
            resources.GetString("cboCurrency.Items"),
            resources.GetString("cboCurrency.Items1"),
            resources.GetString("cboCurrency.Items2"),
            resources.GetString("cboCurrency.Items3")});
            this.cboCurrency.Name = "cboCurrency";
            this.cboCurrency.SelectedIndexChanged += new System.EventHandler(this.cboCurrency_SelectedIndexChanged);
            this.cboCurrency.TextChanged += new System.EventHandler(this.cboCurrency_TextChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.simpleLine15);
            this.panel1.Controls.Add(this.simpleLine14);
            this.panel1.Controls.Add(this.simpleLine13);
            this.panel1.Controls.Add(this.simpleLine12);
            this.panel1.Controls.Add(this.simpleLine11);
            this.panel1.Controls.Add(this.simpleLine10);
            this.panel1.Controls.Add(this.simpleLine9);
            this.panel1.Controls.Add(this.simpleLine8);
            this.panel1.Controls.Add(this.simpleLine7);
            this.panel1.Controls.Add(this.simpleLine6);
            this.panel1.Controls.Add(this.simpleLine5);
            this.panel1.Controls.Add(this.simpleLine4);
            this.panel1.Controls.Add(this.simpleLine3);
            this.panel1.Controls.Add(this.simpleLine1);
            this.panel1.Controls.Add(this.simpleLine2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // simpleLine15
            // 
            this.simpleLine15.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine15.FitToParent = false;
            this.simpleLine15.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine15.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine15.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine15.LineWidth = 1;
            resources.ApplyResources(this.simpleLine15, "simpleLine15");
            this.simpleLine15.Name = "simpleLine15";
            this.simpleLine15.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine15.UseGradient = false;
            // 
            // simpleLine14
            // 
            this.simpleLine14.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine14.FitToParent = false;
            this.simpleLine14.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine14.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine14.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine14.LineWidth = 1;
            resources.ApplyResources(this.simpleLine14, "simpleLine14");
            this.simpleLine14.Name = "simpleLine14";
            this.simpleLine14.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine14.UseGradient = false;
            // 
            // simpleLine13
            // 
            this.simpleLine13.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine13.FitToParent = false;
            this.simpleLine13.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine13.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine13.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine13.LineWidth = 1;
            resources.ApplyResources(this.simpleLine13, "simpleLine13");
            this.simpleLine13.Name = "simpleLine13";
            this.simpleLine13.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine13.UseGradient = false;
            // 
            // simpleLine12
            // 
            this.simpleLine12.FillColor = System.Drawing.SystemColors.Window;
            this.simpleLine12.FitToParent = false;
            this.simpleLine12.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine12.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine12.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine12.LineWidth = 1;
            resources.ApplyResources(this.simpleLine12, "simpleLine12");
            this.simpleLine12.Name = "simpleLine12";
            this.simpleLine12.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine12.UseGradient = false;
            // 
            // simpleLine11
            // 
            this.simpleLine11.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine11.FitToParent = false;
            this.simpleLine11.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine11.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine11.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine11.LineWidth = 1;
            resources.ApplyResources(this.simpleLine11, "simpleLine11");
            this.simpleLine11.Name = "simpleLine11";
            this.simpleLine11.Style = simpleline.assemblies.LineStyle.Solid;
            this.simpleLine11.UseGradient = false;
            // 
            // simpleLine10
            // 
            this.simpleLine10.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine10.FitToParent = false;
            this.simpleLine10.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine10.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine10.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine10.LineWidth = 1;
            resources.ApplyResources(this.simpleLine10, "simpleLine10");
            this.simpleLine10.Name = "simpleLine10";
            this.simpleLine10.Style = simpleline.assemblies.LineStyle.Solid;
            this.simpleLine10.UseGradient = false;
            // 
            // simpleLine9
            // 
            this.simpleLine9.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine9.FitToParent = false;
            this.simpleLine9.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine9.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine9.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine9.LineWidth = 1;
            resources.ApplyResources(this.simpleLine9, "simpleLine9");
            this.simpleLine9.Name = "simpleLine9";
            this.simpleLine9.Style = simpleline.assemblies.LineStyle.Solid;
            this.simpleLine9.UseGradient = false;
            // 
            // simpleLine8
            // 
            this.simpleLine8.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine8.FitToParent = false;
            this.simpleLine8.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine8.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine8.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine8.LineWidth = 1;
            resources.ApplyResources(this.simpleLine8, "simpleLine8");
            this.simpleLine8.Name = "simpleLine8";
            this.simpleLine8.Style = simpleline.assemblies.LineStyle.Solid;
            this.simpleLine8.UseGradient = false;
            // 
            // simpleLine7
            // 
            this.simpleLine7.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine7.FitToParent = false;
            this.simpleLine7.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine7.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine7.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine7.LineWidth = 1;
            resources.ApplyResources(this.simpleLine7, "simpleLine7");
            this.simpleLine7.Name = "simpleLine7";
            this.simpleLine7.Style = simpleline.assemblies.LineStyle.Solid;
            this.simpleLine7.UseGradient = false;
            // 
            // simpleLine6
            // 
            this.simpleLine6.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine6.FitToParent = false;
            this.simpleLine6.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine6.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine6.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine6.LineWidth = 1;
            resources.ApplyResources(this.simpleLine6, "simpleLine6");
            this.simpleLine6.Name = "simpleLine6";
            this.simpleLine6.Style = simpleline.assemblies.LineStyle.Solid;
            this.simpleLine6.UseGradient = false;
            // 
            // simpleLine5
            // 
            this.simpleLine5.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine5.FitToParent = false;
            this.simpleLine5.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine5.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine5.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine5.LineWidth = 1;
            resources.ApplyResources(this.simpleLine5, "simpleLine5");
            this.simpleLine5.Name = "simpleLine5";
            this.simpleLine5.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine5.UseGradient = false;
            // 
            // simpleLine4
            // 
            this.simpleLine4.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine4.FitToParent = false;
            this.simpleLine4.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine4.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine4.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine4.LineWidth = 1;
            resources.ApplyResources(this.simpleLine4, "simpleLine4");
            this.simpleLine4.Name = "simpleLine4";
            this.simpleLine4.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine4.UseGradient = false;
            // 
            // simpleLine3
            // 
            this.simpleLine3.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine3.FitToParent = false;
            this.simpleLine3.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine3.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine3.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine3.LineWidth = 1;
            resources.ApplyResources(this.simpleLine3, "simpleLine3");
            this.simpleLine3.Name = "simpleLine3";
            this.simpleLine3.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine3.UseGradient = false;
            // 
            // simpleLine1
            // 
            this.simpleLine1.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine1.FitToParent = false;
            this.simpleLine1.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine1.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine1.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine1.LineWidth = 1;
            resources.ApplyResources(this.simpleLine1, "simpleLine1");
            this.simpleLine1.Name = "simpleLine1";
            this.simpleLine1.Style = simpleline.assemblies.LineStyle.Dashed;
            this.simpleLine1.UseGradient = false;
            // 
            // simpleLine2
            // 
            this.simpleLine2.FillColor = System.Drawing.Color.Transparent;
            this.simpleLine2.FitToParent = false;
            this.simpleLine2.Gradient = System.Drawing.Color.Transparent;
            this.simpleLine2.GradientAngle = simpleline.assemblies.GradientDirection.ForwardDiagonal;
            this.simpleLine2.LineColor = System.Drawing.SystemColors.Control;
            this.simpleLine2.LineWidth = 1;
            resources.ApplyResources(this.simpleLine2, "simpleLine2");
            this.simpleLine2.Name = "simpleLine2";
            this.simpleLine2.Style = simpleline.assemblies.LineStyle.Solid;
            this.simpleLine2.UseGradient = false;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.Menu;
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Menu;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Menu;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtCurFact
            // 
            resources.ApplyResources(this.txtCurFact, "txtCurFact");
            this.txtCurFact.Name = "txtCurFact";
            this.txtCurFact.Leave += new System.EventHandler(this.txtCurFact_Leave);
            this.txtCurFact.KeyPress += new KeyPressEventHandler(txtCurFact_KeyPress);
            this.txtCurFact.TextChanged += new System.EventHandler(this.txtCurFact_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblCurrency
            // 
            resources.ApplyResources(this.lblCurrency, "lblCurrency");
            this.lblCurrency.Name = "lblCurrency";
            // 
            // grpEnergyOffset
            // 
            this.grpEnergyOffset.Controls.Add(this.txtEnergyOffset);
            this.grpEnergyOffset.Controls.Add(this.cboUnits);
            resources.ApplyResources(this.grpEnergyOffset, "grpEnergyOffset");
            this.grpEnergyOffset.Name = "grpEnergyOffset";
            this.grpEnergyOffset.TabStop = false;
            // 
            // grpFactors
            // 
            this.grpFactors.Controls.Add(this.lblSystemFact);
            this.grpFactors.Controls.Add(this.txtSystemFact);
            resources.ApplyResources(this.grpFactors, "grpFactors");
            this.grpFactors.Name = "grpFactors";
            this.grpFactors.TabStop = false;
            // 
            // grpEarnings
            // 
            this.grpEarnings.Controls.Add(this.label5);
            this.grpEarnings.Controls.Add(this.txtCurFact);
            this.grpEarnings.Controls.Add(this.label4);
            this.grpEarnings.Controls.Add(this.lblCurrency);
            this.grpEarnings.Controls.Add(this.cboCurrency);
            resources.ApplyResources(this.grpEarnings, "grpEarnings");
            this.grpEarnings.Name = "grpEarnings";
            this.grpEarnings.TabStop = false;
            // 
            // grpIntervall
            // 
            this.grpIntervall.Controls.Add(this.lblIntervall);
            this.grpIntervall.Controls.Add(this.cboIntervall);
            resources.ApplyResources(this.grpIntervall, "grpIntervall");
            this.grpIntervall.Name = "grpIntervall";
            this.grpIntervall.TabStop = false;
            // 
            // lblIntervall
            // 
            resources.ApplyResources(this.lblIntervall, "lblIntervall");
            this.lblIntervall.Name = "lblIntervall";
            // 
            // cboIntervall
            // 
            this.cboIntervall.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboIntervall.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboIntervall.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboIntervall, "cboIntervall");
            this.cboIntervall.Items.AddRange(new object[] {
            resources.GetString("cboIntervall.Items"),
            resources.GetString("cboIntervall.Items1"),
            resources.GetString("cboIntervall.Items2"),
            resources.GetString("cboIntervall.Items3"),
            resources.GetString("cboIntervall.Items4"),
            resources.GetString("cboIntervall.Items5"),
            resources.GetString("cboIntervall.Items6"),
            resources.GetString("cboIntervall.Items7"),
            resources.GetString("cboIntervall.Items8"),
            resources.GetString("cboIntervall.Items9"),
            resources.GetString("cboIntervall.Items10"),
            resources.GetString("cboIntervall.Items11"),
            resources.GetString("cboIntervall.Items12"),
            resources.GetString("cboIntervall.Items13"),
            resources.GetString("cboIntervall.Items14"),
            resources.GetString("cboIntervall.Items15"),
            resources.GetString("cboIntervall.Items16"),
            resources.GetString("cboIntervall.Items17"),
            resources.GetString("cboIntervall.Items18"),
            resources.GetString("cboIntervall.Items19"),
            resources.GetString("cboIntervall.Items20"),
            resources.GetString("cboIntervall.Items21"),
            resources.GetString("cboIntervall.Items22"),
            resources.GetString("cboIntervall.Items23"),
            resources.GetString("cboIntervall.Items24"),
            resources.GetString("cboIntervall.Items25"),
            resources.GetString("cboIntervall.Items26"),
            resources.GetString("cboIntervall.Items27"),
            resources.GetString("cboIntervall.Items28"),
            resources.GetString("cboIntervall.Items29"),
            resources.GetString("cboIntervall.Items30"),
            resources.GetString("cboIntervall.Items31"),
            resources.GetString("cboIntervall.Items32"),
            resources.GetString("cboIntervall.Items33"),
            resources.GetString("cboIntervall.Items34"),
            resources.GetString("cboIntervall.Items35"),
            resources.GetString("cboIntervall.Items36"),
            resources.GetString("cboIntervall.Items37"),
            resources.GetString("cboIntervall.Items38"),
            resources.GetString("cboIntervall.Items39"),
            resources.GetString("cboIntervall.Items40"),
            resources.GetString("cboIntervall.Items41"),
            resources.GetString("cboIntervall.Items42"),
            resources.GetString("cboIntervall.Items43"),
            resources.GetString("cboIntervall.Items44"),
            resources.GetString("cboIntervall.Items45"),
            resources.GetString("cboIntervall.Items46"),
            resources.GetString("cboIntervall.Items47"),
            resources.GetString("cboIntervall.Items48"),
            resources.GetString("cboIntervall.Items49"),
            resources.GetString("cboIntervall.Items50"),
            resources.GetString("cboIntervall.Items51"),
            resources.GetString("cboIntervall.Items52"),
            resources.GetString("cboIntervall.Items53"),
            resources.GetString("cboIntervall.Items54"),
            resources.GetString("cboIntervall.Items55"),
            resources.GetString("cboIntervall.Items56"),
            resources.GetString("cboIntervall.Items57"),
            resources.GetString("cboIntervall.Items58"),
            resources.GetString("cboIntervall.Items59")});
            this.cboIntervall.Name = "cboIntervall";
            this.cboIntervall.SelectedIndexChanged += new System.EventHandler(this.cboIntervall_SelectedIndexChanged);
            // 
            // grpEnergySetup
            // 
            this.grpEnergySetup.Controls.Add(this.cboNTSensorcard);
            this.grpEnergySetup.Controls.Add(this.chkCounter3);
            this.grpEnergySetup.Controls.Add(this.chkCounter2);
            this.grpEnergySetup.Controls.Add(this.chkCounter1);
            this.grpEnergySetup.Controls.Add(this.cboChannel3);
            this.grpEnergySetup.Controls.Add(this.chkCurrentMeter);
            this.grpEnergySetup.Controls.Add(this.cboChannel2);
            this.grpEnergySetup.Controls.Add(this.cboChannel1);
            this.grpEnergySetup.Controls.Add(this.cboSensorcard3);
            this.grpEnergySetup.Controls.Add(this.cboSensorcard2);
            this.grpEnergySetup.Controls.Add(this.cboSensorcard1);
            resources.ApplyResources(this.grpEnergySetup, "grpEnergySetup");
            this.grpEnergySetup.Name = "grpEnergySetup";
            this.grpEnergySetup.TabStop = false;
            // 
            // cboNTSensorcard
            // 
            resources.ApplyResources(this.cboNTSensorcard, "cboNTSensorcard");
            this.cboNTSensorcard.Name = "cboNTSensorcard";
            // 
            // chkCounter3
            // 
            resources.ApplyResources(this.chkCounter3, "chkCounter3");
            this.chkCounter3.Name = "chkCounter3";
            this.chkCounter3.CheckedChanged += new System.EventHandler(this.chkCounter3_CheckedChanged);
            // 
            // chkCounter2
            // 
            resources.ApplyResources(this.chkCounter2, "chkCounter2");
            this.chkCounter2.Name = "chkCounter2";
            this.chkCounter2.CheckedChanged += new System.EventHandler(this.chkCounter2_CheckedChanged);
            // 
            // chkCounter1
            // 
            resources.ApplyResources(this.chkCounter1, "chkCounter1");
            this.chkCounter1.Name = "chkCounter1";
            this.chkCounter1.CheckedChanged += new System.EventHandler(this.chkCounter1_CheckedChanged);
            // 
            // cboChannel3
            // 
            this.cboChannel3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboChannel3.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboChannel3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboChannel3, "cboChannel3");
            this.cboChannel3.Items.AddRange(new object[] {
            resources.GetString("cboChannel3.Items"),
            resources.GetString("cboChannel3.Items1")});
            this.cboChannel3.Name = "cboChannel3";
            this.cboChannel3.SelectedIndexChanged += new System.EventHandler(this.cboChannel3_SelectedIndexChanged);
            // 
            // chkCurrentMeter
            // 
            resources.ApplyResources(this.chkCurrentMeter, "chkCurrentMeter");
            this.chkCurrentMeter.Name = "chkCurrentMeter";
            this.chkCurrentMeter.CheckedChanged += new System.EventHandler(this.chkCurrentMeter_CheckedChanged);
            // 
            // cboChannel2
            // 
            this.cboChannel2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboChannel2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboChannel2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboChannel2, "cboChannel2");
            this.cboChannel2.Items.AddRange(new object[] {
            resources.GetString("cboChannel2.Items"),
            resources.GetString("cboChannel2.Items1")});
            this.cboChannel2.Name = "cboChannel2";
            this.cboChannel2.SelectedIndexChanged += new System.EventHandler(this.cboChannel2_SelectedIndexChanged);
            // 
            // cboChannel1
            // 
            this.cboChannel1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboChannel1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboChannel1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboChannel1, "cboChannel1");
            this.cboChannel1.Items.AddRange(new object[] {
            resources.GetString("cboChannel1.Items"),
            resources.GetString("cboChannel1.Items1")});
            this.cboChannel1.Name = "cboChannel1";
            this.cboChannel1.SelectedIndexChanged += new System.EventHandler(this.cboChannel1_SelectedIndexChanged);
            // 
            // cboSensorcard3
            // 
            this.cboSensorcard3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboSensorcard3.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboSensorcard3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboSensorcard3, "cboSensorcard3");
            this.cboSensorcard3.Name = "cboSensorcard3";
            this.cboSensorcard3.SelectedIndexChanged += new System.EventHandler(this.cboSensorcard3_SelectedIndexChanged);
            // 
            // cboSensorcard2
            // 
            this.cboSensorcard2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboSensorcard2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboSensorcard2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboSensorcard2, "cboSensorcard2");
            this.cboSensorcard2.Name = "cboSensorcard2";
            this.cboSensorcard2.SelectedIndexChanged += new System.EventHandler(this.cboSensorcard2_SelectedIndexChanged);
            // 
            // cboSensorcard1
            // 
            this.cboSensorcard1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboSensorcard1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboSensorcard1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboSensorcard1, "cboSensorcard1");
            this.cboSensorcard1.Name = "cboSensorcard1";
            this.cboSensorcard1.SelectedIndexChanged += new System.EventHandler(this.cboSensorcard1_SelectedIndexChanged);
            // 
            // btnDefault
            // 
            this.btnDefault.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = false;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Tag = "";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnAccept, "btnAccept");
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Tag = "";
            this.btnAccept.UseVisualStyleBackColor = false;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // linkLblGeneral
            // 
            resources.ApplyResources(this.linkLblGeneral, "linkLblGeneral");
            this.linkLblGeneral.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
            this.linkLblGeneral.Name = "linkLblGeneral";
            this.linkLblGeneral.TabStop = true;
            this.linkLblGeneral.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblGeneral_LinkClicked);
            // 
            // linkLblText
            // 
            resources.ApplyResources(this.linkLblText, "linkLblText");
            this.linkLblText.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
            this.linkLblText.Name = "linkLblText";
            this.linkLblText.TabStop = true;
            this.linkLblText.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblText_LinkClicked);
            // 
            // grpBoxGeneral
            // 
            this.grpBoxGeneral.Controls.Add(this.btnPublicDisplayReset);
            this.grpBoxGeneral.Controls.Add(this.grpEnergySetup);
            this.grpBoxGeneral.Controls.Add(this.grpEarnings);
            this.grpBoxGeneral.Controls.Add(this.grpFactors);
            this.grpBoxGeneral.Controls.Add(this.grpEnergyOffset);
            resources.ApplyResources(this.grpBoxGeneral, "grpBoxGeneral");
            this.grpBoxGeneral.Name = "grpBoxGeneral";
            this.grpBoxGeneral.TabStop = false;
            // 
            // btnPublicDisplayReset
            // 
            this.btnPublicDisplayReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnPublicDisplayReset, "btnPublicDisplayReset");
            this.btnPublicDisplayReset.Name = "btnPublicDisplayReset";
            this.btnPublicDisplayReset.UseVisualStyleBackColor = false;
            this.btnPublicDisplayReset.Click += new System.EventHandler(this.btnPublicDisplayReset_Click);
            // 
            // grpBoxText
            // 
            this.grpBoxText.Controls.Add(this.grpIntervall);
            this.grpBoxText.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.grpBoxText, "grpBoxText");
            this.grpBoxText.Name = "grpBoxText";
            this.grpBoxText.TabStop = false;
            // 
            // frmToolsPublicDisplay
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.grpBoxText);
            this.Controls.Add(this.grpBoxGeneral);
            this.Controls.Add(this.linkLblText);
            this.Controls.Add(this.linkLblGeneral);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.cboDisplayType);
            this.Controls.Add(this.cboPublicDisplay);
            this.KeyPreview = true;
            this.Name = "frmToolsPublicDisplay";
            this.ShowIcon = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmToolsPublicDisplay_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmToolsPublicDisplay_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmToolsPublicDisplay_MouseDown);
            this.Load += new System.EventHandler(this.frmToolsPublicDisplay_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.grpEnergyOffset.ResumeLayout(false);
            this.grpEnergyOffset.PerformLayout();
            this.grpFactors.ResumeLayout(false);
            this.grpFactors.PerformLayout();
            this.grpEarnings.ResumeLayout(false);
            this.grpEarnings.PerformLayout();
            this.grpIntervall.ResumeLayout(false);
            this.grpEnergySetup.ResumeLayout(false);
            this.grpBoxGeneral.ResumeLayout(false);
            this.grpBoxText.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Reads the current meter configuration as seven ints and mirrors it into the counter
        /// checkboxes and the sensor card and channel combos. Element 0 is the mode and only 2
        /// restores counters. Elements 1, 3 and 5 are the sensor card node types of counters 1 to
        /// 3, and elements 2, 4 and 6 are their channel codes.
        /// </summary>
        private void loadCurentMeter()
        {
            int[] retCurMeter;
            try
            {
                retCurMeter = node.PdCurrentMeterGetconfig(Receiver);
            }
            catch (Exception)
	        {
                // Seven -1 values take the same path as a device reporting -1 as mode, so
                // everything below is skipped.
                retCurMeter = new int[] { -1, -1, -1, -1, -1, -1, -1 };
	        }
            if (retCurMeter[0] != -1)
            {
                chkCurrentMeter.Enabled = true;
                // The lists are rebuilt on every call, so reloading does not duplicate entries.
                // cboNTSensorcard is cleared with them to keep the indexes parallel.
                cboSensorcard1.Items.Clear();
                cboSensorcard2.Items.Clear();
                cboSensorcard3.Items.Clear();
                cboNTSensorcard.Items.Clear();
                NodeInfoDisplayMember nodeInfoDisplay;
                // Inside this loop, node is the LnNodeInfo and not the plugin field.
                foreach (LnNodeInfo node in nodes)
                {
                    // Node types 51 to 60 are sensor cards. The label number is NodeType - 51, so
                    // type 53 is listed as sensor card 2.
                    if (node.NodeType >= 51 && node.NodeType <= 60)
                    {
						// The same NodeInfoDisplayMember object goes into all three combos and its
						// raw node type into cboNTSensorcard, so index k means the same card
						// everywhere.
						nodeInfoDisplay = new NodeInfoDisplayMember(node, string.Format("{0} {1}", ResourceText.GetString("frmToolsSensorcard.Sensorcard"), node.NodeType - 51));
                        cboSensorcard1.Items.Add(nodeInfoDisplay);
                        cboSensorcard2.Items.Add(nodeInfoDisplay);
                        cboSensorcard3.Items.Add(nodeInfoDisplay);
                        // The boxed node type stored here is what Accept later reads back through
                        // Text.
                        cboNTSensorcard.Items.Add(node.NodeType);
                    }
                }
                // Handlers are detached while DisplayMember and ValueMember are set, so any
                // SelectedIndexChanged raised meanwhile does not record a CurrentMeter change.
                cboSensorcard1.SelectedIndexChanged -= new EventHandler(cboSensorcard1_SelectedIndexChanged);
                cboSensorcard1.DisplayMember = "DisplayMember";
                cboSensorcard1.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
                cboSensorcard1.SelectedIndexChanged += new EventHandler(cboSensorcard1_SelectedIndexChanged);
                cboSensorcard2.SelectedIndexChanged -= new EventHandler(cboSensorcard2_SelectedIndexChanged);
                cboSensorcard2.DisplayMember = "DisplayMember";
                cboSensorcard2.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
                cboSensorcard2.SelectedIndexChanged += new EventHandler(cboSensorcard2_SelectedIndexChanged);
                cboSensorcard3.SelectedIndexChanged -= new EventHandler(cboSensorcard3_SelectedIndexChanged);
                cboSensorcard3.DisplayMember = "DisplayMember";
                cboSensorcard3.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
                cboSensorcard3.SelectedIndexChanged += new EventHandler(cboSensorcard3_SelectedIndexChanged);
                // Only mode 2 restores the counters. Any other mode leaves the checkbox and
                // counters in their current state.
                if (retCurMeter[0] == 2)
                {
                    // Detached so restoring the device value does not add "CurrentMeter" to
                    // changedControls or enable Accept.
                    chkCurrentMeter.CheckedChanged -= new EventHandler(chkCurrentMeter_CheckedChanged);
                    chkCurrentMeter.Checked = true;
                    chkCurrentMeter.CheckedChanged += new EventHandler(chkCurrentMeter_CheckedChanged);
                    // Walks the raw node types. i is the shared index into all the sensor card
                    // combos.
                    IEnumerator en = cboNTSensorcard.Items.GetEnumerator();
                    int i = 0;
                    while (en.MoveNext())
                    {
                        // Compared as strings because the items are boxed node types while
                        // retCurMeter holds ints. For example, item 53 matches retCurMeter[1] = 53
                        // and selects index i in cboSensorcard1.
                        if (en.Current.ToString().Equals(retCurMeter[1].ToString()))
                        {
                            // A configured counter enables all three counter checkboxes.
                            // chkCounter1.Checked is set while its handler is attached, so
                            // chkCounter1_CheckedChanged runs and enables cboSensorcard1 and
                            // cboChannel1.
                            chkCounter1.Enabled = true;
                            chkCounter1.Checked = true;
                            chkCounter3.Enabled = true;
                            chkCounter2.Enabled = true;
                            cboSensorcard1.SelectedIndexChanged -= new EventHandler(cboSensorcard1_SelectedIndexChanged);
                            cboSensorcard1.SelectedIndex = i;
                            cboSensorcard1.SelectedIndexChanged += new EventHandler(cboSensorcard1_SelectedIndexChanged);
                            // Channel code 3 selects entry 0 and any other code selects entry 1.
                            // Accept reverses this, sending 3 for entry 0 and 4 otherwise.
                            if (retCurMeter[2] == 3)
                            {
                                cboChannel1.SelectedIndexChanged -= new EventHandler(cboChannel1_SelectedIndexChanged);
                                cboChannel1.SelectedIndex = 0; //this one is the correct
                                cboChannel1.SelectedIndexChanged += new EventHandler(cboChannel1_SelectedIndexChanged);
                            }
                            else
                            {
                                cboChannel1.SelectedIndexChanged -= new EventHandler(cboChannel1_SelectedIndexChanged);
                                cboChannel1.SelectedIndex = 1;
                                cboChannel1.SelectedIndexChanged += new EventHandler(cboChannel1_SelectedIndexChanged);
                            }                           
                        }
                        // Same restore for counter 2 using elements 3 and 4. The checks are
                        // separate ifs, so one card can match several counters.
                        if (en.Current.ToString().Equals(retCurMeter[3].ToString()))
                        {
                            chkCounter2.Enabled = true;
                            chkCounter2.Checked = true;
                            chkCounter1.Enabled = true;
                            chkCounter3.Enabled = true;
                            cboSensorcard2.SelectedIndexChanged -= new EventHandler(cboSensorcard2_SelectedIndexChanged);
                            cboSensorcard2.SelectedIndex = i;
                            cboSensorcard2.SelectedIndexChanged += new EventHandler(cboSensorcard2_SelectedIndexChanged);
                            if (retCurMeter[4] == 3)
                            {
                                cboChannel2.SelectedIndexChanged -= new EventHandler(cboChannel2_SelectedIndexChanged);
                                cboChannel2.SelectedIndex = 0; //this one is the correct
                                cboChannel2.SelectedIndexChanged += new EventHandler(cboChannel2_SelectedIndexChanged);
                            }
                            else
                            {
                                cboChannel2.SelectedIndexChanged -= new EventHandler(cboChannel2_SelectedIndexChanged);
                                cboChannel2.SelectedIndex = 1;
                                cboChannel2.SelectedIndexChanged += new EventHandler(cboChannel2_SelectedIndexChanged);
                            }      
                        }
                        // Same restore for counter 3 using elements 5 and 6.
                        if (en.Current.ToString().Equals(retCurMeter[5].ToString()))
                        {
                            chkCounter3.Enabled = true;
                            chkCounter3.Checked = true;
                            chkCounter1.Enabled = true;
                            chkCounter2.Enabled = true;
                            cboSensorcard3.SelectedIndexChanged -= new EventHandler(cboSensorcard3_SelectedIndexChanged);
                            cboSensorcard3.SelectedIndex = i;
                            cboSensorcard3.SelectedIndexChanged += new EventHandler(cboSensorcard3_SelectedIndexChanged);
                            if (retCurMeter[6] == 3)
                            {
                                cboChannel3.SelectedIndexChanged -= new EventHandler(cboChannel3_SelectedIndexChanged);
                                cboChannel3.SelectedIndex = 0; //this one is the correct
                                cboChannel3.SelectedIndexChanged += new EventHandler(cboChannel3_SelectedIndexChanged);
                            }
                            else
                            {
                                cboChannel3.SelectedIndexChanged -= new EventHandler(cboChannel3_SelectedIndexChanged);
                                cboChannel3.SelectedIndex = 1;
                                cboChannel3.SelectedIndexChanged += new EventHandler(cboChannel3_SelectedIndexChanged);
                            }      
                        }
                        // i advances once per card, so it stays aligned with the combo indexes.
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the display type and selects entry Value - 1; device value 2, for example, selects
        /// the second entry. A failed call becomes return code -1, which is not Success, so the
        /// combo is left as it is.
        /// </summary>
        private void loadDisplayType()
        {
			ReturnValue<byte> dispType;
            try
            {
                dispType = node.PdDisplaytypGetconfig(Receiver);
            }
            catch (Exception)
            {
               dispType = new ReturnValue<byte>((ReturnCode)(-1),0);
            }
            if (dispType.ReturnCode == ReturnCode.Success)
            {
                cboDisplayType.SelectedIndexChanged -= new EventHandler(cboDisplayType_SelectedIndexChanged);
                // Detached so loading does not count as a user change.
                cboDisplayType.SelectedIndex = dispType.Value - 1;
                cboDisplayType.SelectedIndexChanged += new EventHandler(cboDisplayType_SelectedIndexChanged);
                cboDisplayType.Enabled = true;
            }
        }

        /// <summary>
        /// Reads the energy offset with its unit. A null result or an exception leaves the controls
        /// untouched, and an EnergyOffset of -1 disables and empties them. Any other value is shown
        /// together with the unit list.
        /// </summary>
        private void loadEnergyOffset()
        {
            PdEnergyOffset energyoffset;
            try
            {
                energyoffset = node.PdEnergyOffsetGetconfig(Receiver);
            }
            catch (Exception)
            {
                energyoffset = null;
            }
            if (energyoffset != null)
            {
                // -1 marks an offset the device does not report.
                if (energyoffset.EnergyOffset != -1)
                {
                    txtEnergyOffset.Enabled = true;
                    cboUnits.Enabled = true;
                    txtEnergyOffset.TextChanged -= new EventHandler(txtEnergyOffset_TextChanged);
                    // Shown as the raw number; the unit is selected separately in cboUnits.
                    txtEnergyOffset.Text = energyoffset.EnergyOffset.ToString();                    
                    txtEnergyOffset.TextChanged += new EventHandler(txtEnergyOffset_TextChanged);
                    // The three units come from the DataUnits.xml resource by fixed ids and are
                    // refilled on each load. cboUnits shows their Name.
                    ResourceXML.InitializeResources();
                    DataUnitFactory dataUnitFac = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                    DataUnit unitKWH = dataUnitFac.getDataUnit("1","7");
                    DataUnit unitWH = dataUnitFac.getDataUnit("1", "4");
                    DataUnit unitMWH = dataUnitFac.getDataUnit("1", "A");
                    cboUnits.SelectedIndexChanged -= new EventHandler(cboUnits_SelectedIndexChanged);
                    cboUnits.Items.Clear();
                    cboUnits.Items.Add(unitKWH);
                    cboUnits.Items.Add(unitWH);
                    cboUnits.Items.Add(unitMWH);
                    cboUnits.DisplayMember = "Name";
                    cboUnits.ValueMember = "DataUnit.unitID";
                    cboUnits.SelectedIndexChanged -= new EventHandler(cboUnits_SelectedIndexChanged);
                    // The device unit is matched by name. "kWh" and "Wh" select their entries, and
                    // anything else selects the third unit.
                    if (energyoffset.Unit.Name.Equals("kWh"))
                    {
                        cboUnits.SelectedItem = unitKWH;
                    }
                    else if (energyoffset.Unit.Name.Equals("Wh"))
                    {
                        cboUnits.SelectedItem = unitWH;
                    }
                    else
                    {
                        cboUnits.SelectedItem = unitMWH;
                    }                    
                    cboUnits.SelectedIndexChanged += new EventHandler(cboUnits_SelectedIndexChanged);
                }
                else
                {
                    // Text is cleared with its handler detached, so the clearing is not recorded
                    // as an edit.
                    txtEnergyOffset.Enabled = false;
                    cboUnits.Enabled = false;
                    txtEnergyOffset.TextChanged -= new EventHandler(txtEnergyOffset_TextChanged);
                    txtEnergyOffset.Text = "";
                    txtEnergyOffset.TextChanged += new EventHandler(txtEnergyOffset_TextChanged);
                    cboUnits.Items.Clear();
                }
            }            
        }

        /// <summary>
        /// Reads the currency text. Null or "-1" disables the currency controls and clears the
        /// selection. Otherwise the value is selected when it equals a listed item, or appended
        /// when it does not.
        /// </summary>
        private void loadCurrency()
        {
            string currency;
            try
            {
                currency = node.PdCurrencyGetconfig(Receiver);
            }
            catch (Exception)
            {
                currency = null;
            }
            if (currency != null && !currency.Equals("-1"))
            {
                lblCurrency.Enabled = true;
                cboCurrency.Enabled = true;
                bool notExisting = false;
                // notExisting is set to true when a match is found, so the append below runs only
                // when no item matched.
                for (int i = 0; i < cboCurrency.Items.Count; i++)
                {
                    if (cboCurrency.Items[i].Equals(currency))
                    {
                        notExisting = true;
                        cboCurrency.TextChanged -= new EventHandler(cboCurrency_TextChanged);
                        cboCurrency.SelectedIndexChanged -= new EventHandler(cboCurrency_SelectedIndexChanged);
                        cboCurrency.SelectedIndex = i;
                        cboCurrency.TextChanged += new EventHandler(cboCurrency_TextChanged);
                        cboCurrency.SelectedIndexChanged += new EventHandler(cboCurrency_SelectedIndexChanged);
                    }
                }
                if (!notExisting)
                {
                    cboCurrency.TextChanged -= new EventHandler(cboCurrency_TextChanged);
                    // Items are never cleared, so the appended value stays listed for later loads.
                    // SelectedText puts it into the edit portion of the combo.
                    cboCurrency.Items.Add(currency);
                    cboCurrency.SelectedText = currency;
                    cboCurrency.TextChanged += new EventHandler(cboCurrency_TextChanged);
                }

            }
            else
            {
                lblCurrency.Enabled = false;
                cboCurrency.Enabled = false;
                cboCurrency.SelectedIndexChanged -= new EventHandler(cboCurrency_SelectedIndexChanged);
                // Detached so clearing does not record a Currency change.
                cboCurrency.SelectedIndex = -1;
                cboCurrency.SelectedIndexChanged += new EventHandler(cboCurrency_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Reads the favourite row index. -1 means no answer, 255 means no favourite, and any other
        /// value is the row whose checkbox gets checked. Rows whose combo shows index 10 or 14 are
        /// not enabled.
        /// </summary>
        private void loadFavouriteParameter()
        {
            int favParam;
            try
            {
                favParam = node.PdPreferedValueGetconfig(Receiver);
            }
            catch (Exception)
            {
                favParam = -1;
            }
            if (favParam != -1)
            {
                for (int i = 0; i < chkFavParam.Length; i++)
                {
                    // Reads cboValue, so loadDisplayValues must already have run for the current
                    // display.
                    if (cboValue[i].SelectedIndex != 14 && cboValue[i].SelectedIndex != 10)
                    {
                        chkFavParam[i].Enabled = true;
                    }
                }
                if (favParam != 255)
                {
                    // Device value 3, for example, checks the fourth row's box.
                    chkFavParam[favParam].CheckedChanged -= new EventHandler(Checkbox_Checked);
                    chkFavParam[favParam].Checked = true;
                    chkFavParam[favParam].CheckedChanged += new EventHandler(Checkbox_Checked);
                }
            }
            else
            {
                // Every box is disabled and unchecked with the handler detached.
                for (int i = 0; i < chkFavParam.Length; i++)
                {
                    chkFavParam[i].Enabled = false;
                    chkFavParam[i].CheckedChanged -= new EventHandler(Checkbox_Checked);
                    chkFavParam[i].Checked = false;
                    chkFavParam[i].CheckedChanged += new EventHandler(Checkbox_Checked);
                }
            }
        }

        /// <summary>
        /// Reads the system factor. -1, which is also used for a failed call, disables and empties
        /// the field; any other value is shown as text.
        /// </summary>
        private void loadSystemFactor()
        {
            float systemFactor;
            try
            {
                systemFactor = node.PdSystemFactorGetconfig(Receiver);
            }
            catch (Exception)
            {
                systemFactor = -1;
            }
            if (systemFactor != -1)
            {
                txtSystemFact.Enabled = true;
                lblSystemFact.Enabled = true;
                txtSystemFact.TextChanged -= new EventHandler(this.txtSystemFact_TextChanged);
                // ToString uses the current culture, matching the ni format later used to parse
                // the value back.
                txtSystemFact.Text = systemFactor.ToString();
                txtSystemFact.TextChanged += new EventHandler(this.txtSystemFact_TextChanged);
            }
            else
            {
                txtSystemFact.Enabled = false;
                lblSystemFact.Enabled = false;
                txtSystemFact.TextChanged -= new EventHandler(this.txtSystemFact_TextChanged);
                txtSystemFact.Text = "";
                txtSystemFact.TextChanged += new EventHandler(txtSystemFact_TextChanged);
            }
        }

        /// <summary>
        /// Mirrors loadSystemFactor for the currency factor, also toggling its two labels.
        /// </summary>
        private void loadCurrencyFactor()
        {
            float curFactor;
            try
            {
                curFactor = node.PdCurrencyFactorGetconfig(Receiver);
            }
            catch (Exception)
            {
                curFactor = -1;
            }
            if (curFactor != -1)
            {
                txtCurFact.Enabled = true;
                label5.Enabled = true;
                label4.Enabled = true;
                txtCurFact.TextChanged -= new EventHandler(this.txtCurFact_TextChanged);
                txtCurFact.Text = curFactor.ToString();
                txtCurFact.TextChanged += new EventHandler(txtCurFact_TextChanged);
            }
            else
            {
                txtCurFact.Enabled = false;
                label5.Enabled = false;
                label4.Enabled = false;
                txtCurFact.TextChanged -= new EventHandler(this.txtCurFact_TextChanged);
                txtCurFact.Text = "";
                txtCurFact.TextChanged += new EventHandler(txtCurFact_TextChanged);
            }
        }

        /// <summary>
        /// Reads one code per row. On Success each row is enabled and selects the entry that
        /// PublicDisplayDislplayValues.getDisplayValue returns for its code. Any other result,
        /// including a failed call mapped to return code 1, disables and clears all eight rows.
        /// </summary>
        private void loadDisplayValues()
        {
            ReturnValue<int[]> dispValues;
            try
            {
                dispValues = node.PdDisplayValuesGetconfig(Receiver);
            }
            catch (Exception)
            {
                dispValues = new ReturnValue<int[]>((ReturnCode)1, new int[8]);
            }
            if (dispValues != null && dispValues.ReturnCode == ReturnCode.Success)
            {
                for (int i = 0; i < cboValue.Length; i++)
                {
                    cboValue[i].Enabled = true;
                    cboValue[i].SelectedIndexChanged -= new EventHandler(cboBox_SelectedIndexChanged);
					// Selection is by item equality, matching the returned value against the 15
					// strings added in UpdateUI.
					cboValue[i].SelectedItem = PublicDisplayDislplayValues.getDisplayValue(dispValues.Value[i]);
                    cboValue[i].SelectedIndexChanged += new EventHandler(cboBox_SelectedIndexChanged);
                }
            }
            else
            {
                for (int i = 0; i < cboValue.Length; i++)
                {
                    cboValue[i].Enabled = false;
                    cboValue[i].SelectedIndexChanged -= new EventHandler(cboBox_SelectedIndexChanged);
                    cboValue[i].SelectedIndex = -1;
                    cboValue[i].SelectedIndexChanged += new EventHandler(cboBox_SelectedIndexChanged);
                }
            }
            
        }

        /// <summary>
        /// Reads the text of slots 8 to 15 one at a time, and a failed read skips only that row.
        /// Rows whose combo shows index 14 or 10 stay disabled even when text exists. Other rows
        /// with text are enabled and filled, and rows with empty text are disabled and cleared.
        /// </summary>
        private void loadDisplayText()
        {
            string dispText;
            for (int i = 0; i < txtText.Length; i++)
            {
                try
                {
                    // Row i maps to slot i + 8, so row 0 reads slot 8 and row 7 reads slot 15.
                    dispText = node.PdTextGetconfig(Receiver, Convert.ToByte(i + 8));
                }
                catch (Exception)
                {
                    continue;                    
                }
                if (!dispText.Equals(""))
                {                     
                    if (cboValue[i].SelectedIndex == 14 || cboValue[i].SelectedIndex == 10)//register userdefined
                    {
                        txtText[i].Enabled = false;
                    }
                    else
                    {
                        txtText[i].Enabled = true;
                        txtText[i].TextChanged -= new EventHandler(txtBox_TextChanged);
                        txtText[i].Text = dispText;
                        txtText[i].TextChanged += new EventHandler(txtBox_TextChanged);
                    }
                }
                else
                {
                    txtText[i].Enabled = false;
                    txtText[i].TextChanged -= new EventHandler(txtBox_TextChanged);
                    txtText[i].Text = "";
                    txtText[i].TextChanged += new EventHandler(txtBox_TextChanged);
                }
            }
        }

        /// <summary>
        /// Reads the display interval. The combo index is value - 1, so value 1 selects the first
        /// of the 60 entries and value 60 the last. -1 disables the combo and clears its selection.
        /// </summary>
        private void loadDisplayIntervall()
        {
            int dispIntervall;
            try
            {
                dispIntervall = node.PdDisplayIntervallGetconfig(Receiver);
            }
            catch(Exception)
            {
                dispIntervall = -1;
            }
            if (dispIntervall != -1)
            {
                cboIntervall.Enabled = true;
                lblIntervall.Enabled = true;
                cboIntervall.SelectedIndexChanged -= new EventHandler(cboIntervall_SelectedIndexChanged);
                cboIntervall.SelectedIndex = dispIntervall - 1;
                cboIntervall.SelectedIndexChanged += new EventHandler(cboIntervall_SelectedIndexChanged);
            }
            else
            {
                cboIntervall.Enabled = false;
                lblIntervall.Enabled = false;
                cboIntervall.SelectedIndexChanged -= new EventHandler(cboIntervall_SelectedIndexChanged);
                cboIntervall.SelectedIndex = -1;
                cboIntervall.SelectedIndexChanged += new EventHandler(cboIntervall_SelectedIndexChanged);
            }
        }

        #endregion        
        
		/// <summary>
		/// Captures the culture's number format, lists every display node and preselects the one
		/// whose node type equals Receiver. It then loads only the general settings; text settings
		/// are read when their link is clicked. Failures are logged, and the wait cursor is
		/// restored in finally.
		/// </summary>
		private void frmToolsPublicDisplay_Load(object sender, System.EventArgs e)
		{
            ni = Thread.CurrentThread.CurrentCulture.NumberFormat;
			nodes = net.Nodes;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// A null node list leaves the form empty, with nothing loaded.
				if (nodes != null)
				{
                    // i counts listed displays from 1, so the third display found gets index 2.
                    int i = 1;
                   
                    try
                    {                
                        foreach (LnNodeInfo node in nodes)
				        {
						        // Node types 32 to 41 are public displays. The caption number is
						        // NodeType - 32, so type 32 is shown as display 0.
						        if (node.NodeType >= 32 && node.NodeType <= 41)
						        {							
							        NodeInfoDisplayMember nodeInfoDisplay = new NodeInfoDisplayMember(node, String.Format(Resource.ResourceText.GetString("frmMain.PublicDisplayDevice"),node.NodeType-32));
							        cboPublicDisplay.Items.Add(nodeInfoDisplay);
                                    if (node.NodeType == receiver)
                                    {
                                        // Detached so preselecting does not trigger a reload;
                                        // loadGeneralInfos below does the loading.
                                        cboPublicDisplay.SelectedIndexChanged -= new EventHandler(cboPublicDisplay_SelectedIndexChanged);
                                        cboPublicDisplay.SelectedIndex = i - 1;
                                        cboPublicDisplay.SelectedIndexChanged += new EventHandler(cboPublicDisplay_SelectedIndexChanged);  
                                    }
                                    i++;
						        }
				        }
                        // DisplayMember names the property shown for each NodeInfoDisplayMember
                        // entry.
                        cboPublicDisplay.SelectedIndexChanged -= new EventHandler(cboPublicDisplay_SelectedIndexChanged);
                        cboPublicDisplay.DisplayMember = "DisplayMember";
						cboPublicDisplay.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
                        cboPublicDisplay.SelectedIndexChanged += new EventHandler(cboPublicDisplay_SelectedIndexChanged);
				        
                    }
                    catch (Exception exc)
                    {
                        // Logged and skipped, so the general settings still load even if building
                        // the list fails.
                        log.Error("Error - while inserting all Public Displays in cboPublicDisplays" + exc.Message, exc);
				    }
                    try
                    {    
                        loadGeneralInfos();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error while loading GeneralInfos" + exc.Message, exc);
                    }
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

        /// <summary>
        /// Loads the six general settings, each in its own try, so one failing query does not stop
        /// the rest.
        /// </summary>
        private void loadGeneralInfos()
        {
            try
            {
                loadDisplayType();
            }
            catch (Exception e)
            {
                log.Error("Error - loading DisplayType of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadEnergyOffset();
            }
            catch (Exception e)
            {
                log.Error("Error - loading EnergyOffset of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadSystemFactor();
            }
            catch (Exception e)
            {
                log.Error("Error - loading SystemFactor of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadCurrency();
            }
            catch (Exception e)
            {
                log.Error("Error - loading Currency of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadCurrencyFactor();
            }
            catch (Exception e)
            {
                log.Error("Error - loading CurrencyFactor of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadCurentMeter();
            }
            catch (Exception e)
            {
                log.Error("Error - loading CurrentMeter of the PublicDisplay" + e.Message, e);
            }
        }

        /// <summary>
        /// Loads the four text settings. Values come before text and favourite, since those two
        /// read cboValue.SelectedIndex to decide which rows to enable.
        /// </summary>
        private void loadTextInfos()
        {
            try
            {
                loadDisplayIntervall();
            }
            catch (Exception e)
            {
                log.Error("Error - loading DisplayIntervall of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadDisplayValues();
            }
            catch (Exception e)
            {
                log.Error("Error - loading DisplayValues of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadDisplayText();
            }
            catch (Exception e)
            {
                log.Error("Error - loading DisplayText of the PublicDisplay" + e.Message, e);
            }
            try
            {
                loadFavouriteParameter();
            }
            catch (Exception e)
            {
                log.Error("Error - loading FavouriteParameter of the PublicDisplay" + e.Message, e);
            }
        }

        /// <summary>
        /// Enables or disables counter 1's sensor card and channel combos, then records a
        /// CurrentMeter change. The three counter handlers differ only in the controls they touch.
        /// </summary>
        private void chkCounter1_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCounter1.Checked)
            {
                cboSensorcard1.Enabled = true;
                cboChannel1.Enabled = true;
            }
            else
            {
                cboSensorcard1.Enabled = false;
                cboChannel1.Enabled = false;
            }
            // The linear scan makes the list act as a set: the key is added once, so Accept writes
            // the current meter configuration a single time.
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        private void chkCounter2_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCounter2.Checked)
            {
                cboSensorcard2.Enabled = true;
                cboChannel2.Enabled = true;
            }
            else
            {
                cboSensorcard2.Enabled = false;
                cboChannel2.Enabled = false;
            }
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        private void chkCounter3_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCounter3.Checked)
            {
                cboSensorcard3.Enabled = true;
                cboChannel3.Enabled = true;
            }
            else
            {
                cboSensorcard3.Enabled = false;
                cboChannel3.Enabled = false;
            }
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Any change to a sensor card, a channel or the meter checkbox records the same
        /// "CurrentMeter" key, because Accept sends all seven values in one call.
        /// </summary>
        private void cboSensorcard1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        private void cboSensorcard2_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        private void cboSensorcard3_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        private void cboChannel1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        private void cboChannel2_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        private void cboChannel3_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Unchecking the meter disables all counter checkboxes and their combos but keeps their
        /// checked state. Accept ignores that state while the meter is off, sending mode 1 with all
        /// other bytes 255.
        /// </summary>
        private void chkCurrentMeter_CheckedChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurrentMeter"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurrentMeter");
            }
            btnAccept.Enabled = true;
            if (chkCurrentMeter.Checked)
            {
                chkCounter1.Enabled = true;
                chkCounter2.Enabled = true;
                chkCounter3.Enabled = true;
            }
            else
            {
                chkCounter1.Enabled = false;
                chkCounter2.Enabled = false;
                chkCounter3.Enabled = false;
                cboSensorcard1.Enabled = false;
                cboSensorcard2.Enabled = false;
                cboSensorcard3.Enabled = false;
                cboChannel1.Enabled = false;
                cboChannel2.Enabled = false;
                cboChannel3.Enabled = false;
            }

        }

        /// <summary>
        /// Display type changes are recorded under "DisplayType".
        /// </summary>
        private void cboDisplayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("DisplayType"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("DisplayType");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Offset text and unit share the "EnergyOffset" key because both travel in one
        /// PdEnergyOffset.
        /// </summary>
        private void txtEnergyOffset_TextChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("EnergyOffset"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("EnergyOffset");
            }
            btnAccept.Enabled = true;
        }

        private void cboUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("EnergyOffset"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("EnergyOffset");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Currency factor edits are recorded under "CurFact".
        /// </summary>
        private void txtCurFact_TextChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("CurFact"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("CurFact");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Currency selection and typed currency text both record "Currency"; Accept sends
        /// cboCurrency.Text.
        /// </summary>
        private void cboCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("Currency"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("Currency");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// System factor edits are recorded under "SystemFact".
        /// </summary>
        private void txtSystemFact_TextChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("SystemFact"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("SystemFact");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// All eight text boxes share the "Text" key, and Accept writes all eight slots when it is
        /// present.
        /// </summary>
        private void txtBox_TextChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("Text"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("Text");
                btnAccept.Enabled = true;
            }
        }

        /// <summary>
        /// Adjusts the row whose combo changed, then records "Value". Index 14 disables and empties
        /// the row's text and disables its favourite box, and index 10 disables and empties the
        /// text only. Any other entry enables both.
        /// </summary>
        private void cboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox temp = (ComboBox)sender;
            //set to default value for public display
            if (temp.SelectedIndex == 14)
            {               
                // The row is found by comparing sender with each combo; position stays 0 if none
                // matches.
                int i = 0;
                int position = 0;
                foreach (ComboBox value in cboValue)
                {
                    if (sender.Equals(value))
                    {
                        position = i;
                    }
                    i++;
                }                
                txtText[position].Enabled = false;
                // Setting Text here runs txtBox_TextChanged, so the emptied text is recorded for
                // saving as well.
                txtText[position].Text = "";
                chkFavParam[position].Enabled = false;
            }//set zo available value
            else if (temp.SelectedIndex == 10)
            {
                int i = 0;
                int position = 0;
                foreach (ComboBox value in cboValue)
                {
                    if (sender.Equals(value))
                    {
                        position = i;
                    }
                    i++;
                }
                txtText[position].Enabled = false;
                txtText[position].Text = "";              
            }//set to another available value
            else
            {
                int i = 0;
                int position = 0;
                foreach (ComboBox value in cboValue)
                {
                    if (sender.Equals(value))
                    {
                        position = i;                        
                    }
                    i++;
                }
                txtText[position].Enabled = true;
                chkFavParam[position].Enabled = true;
            }
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("Value"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("Value");
            }
            btnAccept.Enabled = true;
        }        

        /// <summary>
        /// Unchecks every other checked favourite box, then records "FavParam". Accept sends the
        /// index of a checked box, or 255 when none is checked.
        /// </summary>
        private void Checkbox_Checked(object sender, System.EventArgs e)
        {            
            for (int i=0; i < chkFavParam.Length; i++)
            {
                if (chkFavParam[i].Checked && !sender.Equals(chkFavParam[i]))
                {
                    chkFavParam[i].Checked = false;
                }
            }

            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("FavParam"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("FavParam");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Interval changes are recorded under "Intervall".
        /// </summary>
        private void cboIntervall_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("Intervall"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("Intervall");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Sends PdCommand code 2 to the selected display after checking the connection. On success
        /// it reloads all ten settings, general and text, each in its own try. An exception from
        /// the command ends the handler without a message.
        /// </summary>
        private void btnDefault_Click(object sender, System.EventArgs e)
        {
            // Without a connection the user is told and nothing is sent.
            if (!frmMain.myInstance.IsConnected(false))
            {
                ResourceText.InitializeResources();
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                if (node.PdCommand(receiver, 2))
                {
                    // Settings are reloaded only after a successful command, so the form shows
                    // what the device reports afterwards.
                    MessageBox.Show(ResourceText.GetString("Command.Successful"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    try
                    {
                        loadCurentMeter();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading CurrentMeter of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadSystemFactor();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading SystemFactor of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadFavouriteParameter();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading FavouriteParameter of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadCurrency();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading Currency of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadCurrencyFactor();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading CurrencyFactor of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadDisplayIntervall();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading DisplayIntervall of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadDisplayText();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading DisplayText of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadDisplayType();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading DisplayType of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadDisplayValues();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading DisplayValues of the PublicDisplay" + exc.Message, exc);
                    }
                    try
                    {
                        loadEnergyOffset();
                    }
                    catch (Exception exc)
                    {
                        log.Error("Error - loading EnergyOffset of the PublicDisplay" + exc.Message, exc);
                    }
                }
                else
                {
                    MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception) { }            
        }

        /// <summary>
        /// Sends PdCommand code 1 and only reports the outcome. Unlike btnDefault_Click, it reloads
        /// no settings.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e)
        {
            if (!frmMain.myInstance.IsConnected(false))
            {
                ResourceText.InitializeResources();
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ResourceText.InitializeResources(); 
            try
            { 
                if (node.PdCommand(receiver, 1))
                {
                    MessageBox.Show(ResourceText.GetString("Command.Successful"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Writes every recorded category to the device, in the order the categories were first
        /// changed. Any setter returning false or throwing sets success to false, and one message
        /// sums up the batch. changedControls is cleared in finally, so a failed batch is not
        /// resent unless the user edits again.
        /// </summary>
        private void btnAccept_Click(object sender, System.EventArgs e)
        {
            ResourceText.InitializeResources();
            // Disabled at once, so a second click cannot start another batch while this one runs.
            btnAccept.Enabled = false;
            bool success = true;
            if (frmMain.myInstance.IsConnected(false))
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    foreach (string item in changedControls)//EnergyOffset
                    {
                        if (item.Equals("EnergyOffset"))
                        {
                            try
                            {
                                DataUnit tempUnit = (DataUnit)cboUnits.SelectedItem;
                                // Convert.ToUInt16 fits because txtEnergyOffset_Leave caps the
                                // text at 65000. Empty text throws and marks the batch failed.
                                PdEnergyOffset temp = new PdEnergyOffset(Convert.ToUInt16(txtEnergyOffset.Text), tempUnit);
                                if (!node.PdEnergyOffsetSetconfig(Receiver, temp))
                                {
                                    success = false;
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("CurFact"))//CurrencyFactor
                        {
                            try
                            {
                                // Parsed with the captured culture format, so "0,5" is accepted
                                // under a culture whose decimal separator is a comma.
                                float temp = (float)Convert.ToDouble(txtCurFact.Text, ni);
                                if (!node.PdCurrencyFactorSetconfig(Receiver, temp))
                                {
                                    success = false;
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("Currency"))//Currency
                        {
                            try
                            {
                                // For currency, only an exception marks the category failed.
                                node.PdCurrencySetconfig(Receiver, cboCurrency.Text);                               
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("SystemFact"))//SystemFactor
                        {
                            try
                            {
                                float temp = (float)Convert.ToDouble(txtSystemFact.Text, ni);
                                if (!node.PdSystemFactorSetconfig(Receiver, temp))
                                {
                                    success = false;
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("Value"))//Display values
                        {
                            try
                            {
                                // A row on entry 3, for example, sends 4 and a row on the last
                                // entry sends 255. A row with no selection (-1) sends 0.
                                int[] values = new int[8];
                                for (int i = 0; i < values.Length; i++)
                                {
                                    if (cboValue[i].SelectedIndex == cboValue[i].Items.Count - 1)
                                    {
                                        values[i] = 255;
                                    }
                                    else
                                    {
                                        values[i] = cboValue[i].SelectedIndex + 1;
                                    }
                                }
                                if (!node.PdDisplayValuesSetconfig(Receiver, values))
                                {
                                    success = false;
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("Text"))//Text
                        {
                            try
                            {
                                // Slot numbers 8 to 15 map back to rows 0 to 7, and every slot is
                                // written, changed or not.
                                for (int i = 8; i < 16; i++)
                                {
                                    if (!node.PdTextSetconfig(Receiver, Convert.ToByte(i), txtText[i - 8].Text))
                                    {
                                        success = false;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("FavParam"))//user favorite
                        {
                            try
                            {
                                // 255 is sent when no box is checked; with several checked, the
                                // highest index wins.
                                byte favParam = 255;
                                for (int i = 0; i < chkFavParam.Length; i++)
                                {
                                    if (chkFavParam[i].Checked)
                                    {
                                        favParam = Convert.ToByte(i);
                                    }
                                }
                                if (!node.PdPreferedValueSetconfig(Receiver, favParam))
                                {
                                    success = false;
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("Intervall"))
                        {
                            try
                            {
                                // Index + 1 reverses loadDisplayIntervall, so entry 4 sends 5.
                                if (!node.PdDisplayIntervallSetconfig(Receiver, Convert.ToByte(cboIntervall.SelectedIndex+1)))
                                {
                                    success = false;
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("DisplayType"))
                        {
                            try
                            {
                                // Index + 1 reverses loadDisplayType, so the first entry sends 1.
                                if (!node.PdDisplaytypSetconfig(Receiver, Convert.ToByte(cboDisplayType.SelectedIndex+1)))
                                {
                                    success = false;
                                }
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                        if (item.Equals("CurrentMeter"))
                        {
                            try
                            {
                                // Seven bytes mirror the layout read in loadCurentMeter: the mode,
                                // then the sensor card node type and channel code of each counter.
                                // Unused counters stay 255.
                                byte[] value = new byte[7];
                                for (int i = 1; i < value.Length; i++)
                                {
                                    value[i] = 255;
                                }
                                // Mode 1 when the meter is unchecked, 2 when it is checked.
                                if (!chkCurrentMeter.Checked)
                                {
                                    value[0] = 1;
                                }
                                else
                                {
                                    value[0] = 2;
                                    if (chkCounter1.Checked)
                                    {
                                        if (cboSensorcard1.SelectedIndex == -1)
                                        {
                                            MessageBox.Show("Bitte eine Sensorkarte auswählen");
                                            cboSensorcard1.Focus();
                                        }
                                        else
                                        {
                                            // Selecting the same index in cboNTSensorcard converts
                                            // the chosen card into its node type; sensor card 2,
                                            // for example, yields Text "53".
                                            cboNTSensorcard.SelectedIndex = cboSensorcard1.SelectedIndex;     
                                            value[1] = Convert.ToByte(cboNTSensorcard.Text);
                                        }
                                        //cboChannel1.SelectedIndex = 1 --> channel 4
                                        if (cboChannel1.SelectedIndex == 0)
                                        {
                                            value[2] = 3;
                                        }
                                        else
                                        {
                                            value[2] = 4;
                                        }
                                    }
                                    // Counter 2 is encoded the same way, into elements 3 and 4.
                                    if (chkCounter2.Checked)
                                    {
                                        cboNTSensorcard.SelectedIndex = cboSensorcard2.SelectedIndex;
                                        value[3] = Convert.ToByte(cboNTSensorcard.Text);
                                        if (cboChannel2.SelectedIndex == 0)
                                        {
                                            value[4] = 3;
                                        }
                                        else
                                        {
                                            value[4] = 4;
                                        }
                                    }
                                    // Counter 3 goes into elements 5 and 6.
                                    if (chkCounter3.Checked)
                                    {
                                        cboNTSensorcard.SelectedIndex = cboSensorcard3.SelectedIndex;
                                        value[5] = Convert.ToByte(cboNTSensorcard.Text);
                                        if (cboChannel3.SelectedIndex == 0)
                                        {
                                            value[6] = 3;
                                        }
                                        else
                                        {
                                            value[6] = 4;
                                        }
                                    }
                                }                                
                                if (!node.PdCurrentMeterSetconfig(Receiver,value))
                                {
                                    success = false;
                                }                                                                
                            }
                            catch (Exception)
                            {
                                success = false;
                            }
                        }
                    }
                    // One summary message covers all categories, without naming which one failed.
                    if (success)
                    {
                        MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                finally
                {
                    // Cleared whether the batch succeeded, failed or threw.
                    changedControls.Clear();
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            
            // Stays disabled until a handler records a new change.
            btnAccept.Enabled = false;
        }
        /// <summary>
        /// Clears the static reference when the form closes.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            myInstance = null;
            base.OnClosing(e);
        }

        /// <summary>
        /// Discards unsaved edits by closing this form and opening a new instance under the main
        /// form, with the same Node, Net and Receiver. The new instance reloads from the device in
        /// its Load. Close runs OnClosing, which nulls myInstance, before the reference is
        /// reassigned here.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
            myInstance = new frmToolsPublicDisplay();
            myInstance.Node = Node;
            myInstance.MdiParent = frmMain.myInstance;
            myInstance.Net = Net;
            myInstance.Receiver = Receiver;
            myInstance.Show();
        }

        /// <summary>
        /// Marks any key that GeneralMethods.IsNumeric rejects as handled, so the text box never
        /// receives it.
        /// </summary>
        private void txtEnergyOffset_KeyPress(object sender, KeyPressEventArgs e)
        {            
            if (!GeneralMethods.IsNumeric(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same filter with IsDecimal, so the factor can take decimal input.
        /// </summary>
        private void txtCurFact_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethods.IsDecimal(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reloads the general settings from the device, then hides the text group and shows the
        /// general one.
        /// </summary>
        private void linkLblGeneral_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                loadGeneralInfos();                
                grpBoxText.Visible = false;

                grpBoxGeneral.Visible = true;
            }
            catch (Exception exc)
            {
                log.Error("Error while loading general infos" + exc.Message, exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reloads the text settings and shows the text group at the general group's position, so
        /// the two groups take turns in the same place.
        /// </summary>
        private void linkLblText_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                loadTextInfos();
                grpBoxGeneral.Visible = false;

                grpBoxText.Location = grpBoxGeneral.Location;
                grpBoxText.Visible = true;
            }
            catch (Exception exc)
            {
                log.Error("Error while loading text infos" + exc.Message, exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Switching displays drops pending edits of the previous one, takes the new node type as
        /// receiver and reloads whichever group is visible.
        /// </summary>
        private void cboPublicDisplay_SelectedIndexChanged(object sender, EventArgs e)
        {
            changedControls.Clear();

            NodeInfoDisplayMember NodeDisplay = (NodeInfoDisplayMember)cboPublicDisplay.SelectedItem;
            // Selecting the entry for node type 34, for example, makes every later call address
            // receiver 34.
            receiver = (byte)NodeDisplay.LnNodeInformation.NodeType;

            if (grpBoxGeneral.Visible)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    loadGeneralInfos();
                }
                catch (Exception exc)
                {
                    log.Error("Error while loading general infos" + exc.Message, exc);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    loadTextInfos();
                }
                catch (Exception exc)
                {
                    log.Error("Error while loading general infos" + exc.Message, exc);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void txtSystemFact_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethods.IsDecimal(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void cboCurrency_TextChanged(object sender, System.EventArgs e)
        {
            bool process = true;
            foreach (string item in changedControls)
            {
                if (item.Equals("Currency"))
                {
                    process = false;
                }
            }
            if (process)
            {
                changedControls.Add("Currency");
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Clamps the system factor to the range 0.01 to 100 when focus leaves; 250 becomes 100 and
        /// 0.001 becomes 0.01. Unparsable text becomes 100. Each replacement runs
        /// txtSystemFact_TextChanged and records a change.
        /// </summary>
        private void txtSystemFact_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (Convert.ToDouble(txtSystemFact.Text, ni) > 100)
                {
                    txtSystemFact.Text = (100).ToString();
                }
                else if (Convert.ToDouble(txtSystemFact.Text, ni) < 0.01)
                {
                    txtSystemFact.Text = (0.01).ToString();
                }
            }
            catch (Exception)
            {
                txtSystemFact.Text = (100).ToString();
            }
        }

        /// <summary>
        /// Caps the offset at 65000, so it stays within the unsigned 16-bit range used when saving.
        /// Unparsable text becomes 0.
        /// </summary>
        private void txtEnergyOffset_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (Convert.ToDouble(txtEnergyOffset.Text, ni) > 65000)
                {
                    txtEnergyOffset.Text = (65000).ToString();
                }
            }
            catch (Exception)
            {
                txtEnergyOffset.Text = (0).ToString();
            }
        }

        /// <summary>
        /// Empties and refocuses the field when GeneralMethod.IsStringDecimal rejects its text
        /// under the captured culture. Empty text is accepted as it is.
        /// </summary>
        private void txtCurFact_Leave(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCurFact.Text) && !GeneralMethod.IsStringDecimal(txtCurFact.Text,ni))
            {
                txtCurFact.Text = "";
                txtCurFact.Focus();
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys even while a child control has focus.
        /// </summary>
        private void frmToolsPublicDisplay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Shift)
            {
                shiftControl = true;
            }
        }

        /// <summary>
        /// A right click with the flag set toggles the reset button and consumes the flag, so each
        /// toggle needs Ctrl+Shift pressed again.
        /// </summary>
        private void frmToolsPublicDisplay_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Right) && shiftControl)
            {
                shiftControl = false;
                btnPublicDisplayReset.Visible = !btnPublicDisplayReset.Visible;
            }
        }

        /// <summary>
        /// Sends PdCommand code 255 after checking the connection and reports success or abort.
        /// Like btnReset_Click, it reloads no settings.
        /// </summary>
        private void btnPublicDisplayReset_Click(object sender, EventArgs e)
        {
            if (frmMain.myInstance.IsConnected(false))
            {
                try
                {
                    if (node.PdCommand(receiver, 255))
                    {
                        MessageBox.Show(ResourceText.GetString("Command.Successful"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Releasing any key clears the flag.
        /// </summary>
        private void frmToolsPublicDisplay_KeyUp(object sender, KeyEventArgs e)
        {
            shiftControl = false;
        }
    }
}
