/*
 * Declares the state of an inverter tools dialog built on a WinForms Form: limit values for AC
 * voltage, AC frequency, impedance, DC configuration and grid monitoring time, the fields that
 * hold its tab pages and input controls, and the network, node and receiver objects it receives
 * from callers. Callers set Net, Node, Receiver and LnDeviceType through plain get/set properties,
 * which store the values without checks. The constructor publishes the new form in the static
 * myInstance before InitializeComponent runs, and OnClosing clears it again, so other code can
 * reach the open dialog through that field. Dispose releases the components container only on an
 * explicit dispose and always passes on to the base Form.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.MessageFactory;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.SolarAccess.Properties;
using Torvavel.Solar.DatCom.Utils;
using log4net;

#endregion

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmToolsInverter1 : Form
    {



        #region Declarations

        #region constants

        /// <summary>
        /// The ENS frequency window is 48.95 to 52; compared with AC_FREQ_MIN/MAX further down (47
        /// to 52) it is 1.95 narrower at the low end and equal at the top. These are const and
        /// fixed at compile time, unlike the instance fields that hold the non-ENS limits.
        /// </summary>
        private const double ENS_AC_FREQ_MIN = 48.95;
        private const double ENS_AC_FREQ_MAX = 52;

        // Impedanzwerte
        private const double ENS_IMPEDANCE_MAX = 2.55;

        /// <summary>
        /// Bounds for the DC configuration value, 150 to 400, a span of 250; as Int32 constants
        /// they carry no fractional part, unlike the double frequency limits.
        /// </summary>
        private const Int32 DC_CFG_MIN = 150;
        private const Int32 DC_CFG_MAX = 400;

        #endregion

        #region controls
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabSetupMenu;
        private System.Windows.Forms.TabPage tabServiceMenu;
        private System.Windows.Forms.TabPage tabENS;
        private System.Windows.Forms.TabPage tabErrorCnt;
        private System.Windows.Forms.TabPage tabPowerModule;
        private System.Windows.Forms.TabPage tabServiceMenuBasic;
        private System.Windows.Forms.TabPage tabServiceMenuAdv;
        /// <summary>
        /// Being readonly, this can only be set in a constructor or field initializer; Dispose
        /// checks it for null before disposing it.
        /// </summary>
        private readonly System.ComponentModel.Container components;

        private GroupBox groupBox1;
        private RadioButton rdBtnMPP;
        private RadioButton rdBtnFixesVoltage;
        /// <summary>
        /// Plugin node given through the Node property; it stays null until a caller assigns it.
        /// </summary>
        private ISolarAccessPlugin node;
        private TextBox txtDcCfg;
        private Label lblDcCfg;
        private GroupBox grpBoxAcFreq;
        private TextBox txtAcFreqCfgMin;
        private TextBox txtAcFreqCfgMax;
        private Label lblAcFreqCfgMin;
        private Label lblAcFreqCfgMax;
        /// <summary>
        /// Network reference given through the Net property; the field starts as null and is kept
        /// exactly as passed.
        /// </summary>
        private ILnNet net;
        private LnNodeInfo[] nodes;
        private ComboBox cboInverter;
        private GroupBox grpServiceMessage;
        private ComboBox cboSMSMode;
        private GroupBox grpSensorVals;
        private Label lblOutdoorTemp;
        private Label lblModultemp;
        private ComboBox cboEnergyUseChannel;
        private ComboBox cboIrradiationChannel;
        private ComboBox cboOutsideTempChannel;
        private ComboBox cboPanelTempChannel;
        private ComboBox cboEnergyUse;
        private ComboBox cboIrradiation;
        private ComboBox cboOutsideTemp;
        private ComboBox cboPanelTemp;
        private Label lblEnergyUsage;
        private Label lblIrradiation;
        private GroupBox grpEarning;
        private Label lblkwh;
        private TextBox txtPayment;
        private Label lblPayment;
        private GroupBox grpMisc;
        private ComboBox cboCurrency;
        private Label lblCurrency;
        private ComboBox cboBlMode;
        private Label lblDisplayLight;
        private ComboBox cboStatus;
        private Label lblStatus;
        private ComboBox cboIsolationWarning;
        private Label lblIsolation;
        /// <summary>
        /// Receiver byte given through the Receiver property; it ranges 0 to 255 and is 0 until
        /// assigned.
        /// </summary>
        private byte receiver;
        private Label label2;
        private Label label1;
        private GroupBox grpAcVolt;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox txtAcVoltCfgMax;
        private TextBox txtAcVoltCfgMin;
        private GroupBox grpMiscSettings;
        private Label lblSeconds;
        private Label lblAcFreqMonitorTime;
        private Label lblENS;
        private TextBox txtAcGriMonitorTime;
        private System.Windows.Forms.ComboBox cboENS;
        private ListView listErrCodes;
        private ColumnHeader CodeDescr;
        private ColumnHeader Code, NoOfStates;
        private GroupBox grpImpedance;
        private GroupBox grpENSACVolt;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private TextBox txtENSAcVoltCfgMax;
        private TextBox txtENSAcVoltCfgMin;
        private GroupBox grpENSACFreq;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private TextBox txtENSAcFreqCfgMax;
        private TextBox txtENSAcFreqCfgMin;
        private Label lblOhm;
        private TextBox txtENSImpedance;
        private Button btnCancel;
        private Button btnAccept;
        private GroupBox grpSetupMenu;
        private Button btnLogin;
        private TextBox txtBoxLogin;
        private GroupBox grpServiceMenu;
        private GroupBox grpErrCnt;
        private GroupBox grpENS;
        private GroupBox grpPowerRack;
        private ComboBox cboLT;
        private Label lblLT;
        private LblState lblState;
        private GroupBox grpBoxMinMaxVals;
        private Button btnReset;
        private Button btnErrCntReset;
        private Label lblSignalCard;
        private Button btnSignalCard;
        private Button btnIgReset;







        protected override void Dispose(bool disposing)
        {
            // disposing is true on an explicit Dispose call and false when reached from the
            // finalizer; managed objects such as the container are only touched in the first case.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs in both cases and after the container is released, so the Form base class
            // always frees its own resources last.
            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Pass-through to _LnDeviceType with no range check; any byte value 0 to 255 is stored as
        /// given.
        /// </summary>
        public byte LnDeviceType
        {
            get { return _LnDeviceType; }
            set { _LnDeviceType = value; }
        }

        /// <summary>
        /// Net, Receiver and Node likewise just store and return their backing fields, so setting
        /// them has no side effect on the controls.
        /// </summary>
        public ILnNet Net
        {
            get { return net; }
            set { net = value; }
        }

        public byte Receiver
        {
            get { return receiver; }
            set { receiver = value; }
        }

        public ISolarAccessPlugin Node
        {
            get { return node; }
            set { node = value; }
        }

        #endregion

        #region Constructor

        public frmToolsInverter1()
        {
            //
            // Required for Windows Form Designer support
            //
            myInstance = this;

            // myInstance is assigned just before this call, so code running during
            // InitializeComponent can already reach this form through the static field.
            InitializeComponent();
        }

        #region Dispose

        /// <summary>
        /// Clears the static reference before base.OnClosing raises the Closing event; if a handler
        /// cancels the close, the form stays open while myInstance is already null.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            myInstance = null;

            base.OnClosing(e);
        }

        #endregion

        #endregion

        // ReSharper disable InconsistentNaming
        private NumberFormatInfo ni;

        // ReSharper restore InconsistentNaming

        #region general

        private readonly List<byte> changedControls = new List<byte>();

        #endregion

        #region AC Volt

        /// <summary>
        /// Unlike the const limits above, these voltage bounds are instance fields, so each form
        /// instance can change its own copy; both the ENS pair and the plain pair start at 180 to
        /// 270, a span of 90.
        /// </summary>
        private int ENS_AC_VOLT_MIN = 180;
        private int ENS_AC_VOLT_MAX = 270;
        private int AC_VOLT_MIN = 180;
        private int AC_VOLT_MAX = 270;

        #region TextBox Event Handler




        #endregion

        #region decimal adjustments


        #endregion

        #endregion

        #region AC Frequency

        private GroupBox grpBoxServiceBasicIGPlus;
        private GroupBox groupBox3;
        private Button btnMinMaxResetIGPlus;
        private GroupBox groupBox5;
        private Label label18;
        private TextBox txtBoxDCCfgIGPlus;
        private RadioButton rdBtnFixedIGPlus;
        private RadioButton rdBtnMPPIGPLus;
        private GroupBox groupBox2;
        private ComboBox cboLTIGPlus;
        private Label label7;
        private GroupBox grpBoxIsolation;
        private Label lblGroundFuse;
        private ComboBox cboIsoWarningIGPlus;
        private Label lblIsoWarningIGPlus;
        private ComboBox cboGroundFuse;
        private Label lblStartPointMPPSearch;
        private ComboBox comboBox3;
        private Label label17;
        private TextBox textBox1;
        /// <summary>
        /// Plain AC frequency bounds, 47 to 52, a span of 5; they are also mutable per instance,
        /// while the ENS frequency pair is const.
        /// </summary>
        private double AC_FREQ_MIN = 47;
        private double AC_FREQ_MAX = 52;
        private GroupBox grpBoxServiceAdvancedIGPlus;
        private GroupBox grpAcVoltIGPlus;
        private Label label22;
        private Label label23;
        private Label label24;
        private Label label25;
        private TextBox txtAcVoltCfgMaxIGPlus;
        private TextBox txtAcVoltCfgMinIGPlus;
        private GroupBox grpBoxAcFreqIGPlus;
        private Label label16;
        private Label label19;
        private Label label20;
        private Label label21;
        private TextBox txtAcFreqCfgMaxIGPlus;
        private TextBox txtAcFreqCfgMinIGPlus;
        private GroupBox groupBox4;
        private Label label28;
        private Label lblNetMonitoringTime;
        private TextBox txtBoxGridMonitorTimeReconnectIgPlus;
        private Label label26;
        private Label label27;
        private TextBox textAcGridMonitorTimeIGPlus;
        private Label label30;
        private Label label31;
        private Label label32;
        private Label label33;
        private TextBox textBox2;
        private TextBox textBox3;

        #endregion



        private Label label29;
        private Label label35;
        private Label label36;
        private Label label37;
        private Label label38;
        private TextBox textBox4;
        private TextBox textBox5;
        private Label label34;
        private TextBox txtBoxThreshold;
        private Label lblThreshold;
        private Label label39;
        /// <summary>
        /// Backing field for LnDeviceType; it defaults to 0 until the property is set.
        /// </summary>
        private byte _LnDeviceType;
        /// <summary>
        /// Grid monitoring time bounds, 5 to 900, a span of 895; like the voltage and plain
        /// frequency limits they are instance fields rather than constants.
        /// </summary>
        private Int32 AC_GRID_MONITOR_TIME_MIN = 5;

        private Int32 AC_GRID_MONITOR_TIME_MAX = 900;
        #region channel cbos

        #endregion


        #region display light cbo

        #endregion

        #region LN Tree

        #endregion

        #region LN Communicator

        #region Events

        #region key handling

        /// <summary>
        /// Key handling flag; it is false until something sets it.
        /// </summary>
        private bool shiftControl;

        #endregion

        #endregion

        #endregion

        #region Log ini

        #endregion

        #region Log Hardcopy

        #endregion

        #region Log MinModes

        #endregion

        #region StatusBar

        #endregion

        #region DropDownList

        #endregion

        #region service party code

        /// <summary>
        /// Starts false; the IgPlus-named group boxes and text boxes are declared alongside the
        /// plain ones.
        /// </summary>
        private bool IsAIgPlus = false;
        /// <summary>
        /// Static, so one value is shared by all instances: it refers to the last form constructed
        /// and becomes null when any instance closes, even if a later one is still open.
        /// </summary>
        public static frmToolsInverter1 myInstance = null;
        /// <summary>
        /// Array of tab pages; null until assigned.
        /// </summary>
        private System.Windows.Forms.TabPage[] hiddenTabs;

        #endregion
    }
}
