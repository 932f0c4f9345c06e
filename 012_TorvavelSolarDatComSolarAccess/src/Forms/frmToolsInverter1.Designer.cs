namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmToolsInverter1
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Torvavel.Solar.DatCom.SolarAccess.Forms.frmToolsInverter1));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblDcCfg = new System.Windows.Forms.Label();
            this.txtDcCfg = new System.Windows.Forms.TextBox();
            this.rdBtnFixesVoltage = new System.Windows.Forms.RadioButton();
            this.rdBtnMPP = new System.Windows.Forms.RadioButton();
            this.grpBoxAcFreq = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblAcFreqCfgMax = new System.Windows.Forms.Label();
            this.lblAcFreqCfgMin = new System.Windows.Forms.Label();
            this.txtAcFreqCfgMax = new System.Windows.Forms.TextBox();
            this.txtAcFreqCfgMin = new System.Windows.Forms.TextBox();
            this.cboInverter = new System.Windows.Forms.ComboBox();
            this.grpServiceMessage = new System.Windows.Forms.GroupBox();
            this.lblSignalCard = new System.Windows.Forms.Label();
            this.btnSignalCard = new System.Windows.Forms.Button();
            this.cboSMSMode = new System.Windows.Forms.ComboBox();
            this.grpMiscSettings = new System.Windows.Forms.GroupBox();
            this.cboENS = new System.Windows.Forms.ComboBox();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.lblAcFreqMonitorTime = new System.Windows.Forms.Label();
            this.lblENS = new System.Windows.Forms.Label();
            this.txtAcGriMonitorTime = new System.Windows.Forms.TextBox();
            this.grpAcVolt = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtAcVoltCfgMax = new System.Windows.Forms.TextBox();
            this.txtAcVoltCfgMin = new System.Windows.Forms.TextBox();
            this.grpImpedance = new System.Windows.Forms.GroupBox();
            this.lblOhm = new System.Windows.Forms.Label();
            this.txtENSImpedance = new System.Windows.Forms.TextBox();
            this.grpENSACVolt = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtENSAcVoltCfgMax = new System.Windows.Forms.TextBox();
            this.txtENSAcVoltCfgMin = new System.Windows.Forms.TextBox();
            this.grpENSACFreq = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtENSAcFreqCfgMax = new System.Windows.Forms.TextBox();
            this.txtENSAcFreqCfgMin = new System.Windows.Forms.TextBox();
            this.listErrCodes = new System.Windows.Forms.ListView();
            this.CodeDescr = new System.Windows.Forms.ColumnHeader();
            this.Code = new System.Windows.Forms.ColumnHeader();
            this.NoOfStates = new System.Windows.Forms.ColumnHeader();
            this.grpMisc = new System.Windows.Forms.GroupBox();
            this.btnIgReset = new System.Windows.Forms.Button();
            this.cboIsolationWarning = new System.Windows.Forms.ComboBox();
            this.lblIsolation = new System.Windows.Forms.Label();
            this.cboStatus = new System.Windows.Forms.ComboBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.cboBlMode = new System.Windows.Forms.ComboBox();
            this.lblDisplayLight = new System.Windows.Forms.Label();
            this.grpEarning = new System.Windows.Forms.GroupBox();
            this.cboCurrency = new System.Windows.Forms.ComboBox();
            this.lblCurrency = new System.Windows.Forms.Label();
            this.lblkwh = new System.Windows.Forms.Label();
            this.txtPayment = new System.Windows.Forms.TextBox();
            this.lblPayment = new System.Windows.Forms.Label();
            this.grpSensorVals = new System.Windows.Forms.GroupBox();
            this.cboEnergyUseChannel = new System.Windows.Forms.ComboBox();
            this.cboIrradiationChannel = new System.Windows.Forms.ComboBox();
            this.cboOutsideTempChannel = new System.Windows.Forms.ComboBox();
            this.cboPanelTempChannel = new System.Windows.Forms.ComboBox();
            this.cboEnergyUse = new System.Windows.Forms.ComboBox();
            this.cboIrradiation = new System.Windows.Forms.ComboBox();
            this.cboOutsideTemp = new System.Windows.Forms.ComboBox();
            this.cboPanelTemp = new System.Windows.Forms.ComboBox();
            this.lblEnergyUsage = new System.Windows.Forms.Label();
            this.lblIrradiation = new System.Windows.Forms.Label();
            this.lblOutdoorTemp = new System.Windows.Forms.Label();
            this.lblModultemp = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.grpSetupMenu = new System.Windows.Forms.GroupBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.txtBoxLogin = new System.Windows.Forms.TextBox();
            this.grpServiceMenu = new System.Windows.Forms.GroupBox();
            this.grpBoxMinMaxVals = new System.Windows.Forms.GroupBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.grpErrCnt = new System.Windows.Forms.GroupBox();
            this.btnErrCntReset = new System.Windows.Forms.Button();
            this.grpENS = new System.Windows.Forms.GroupBox();
            this.grpPowerRack = new System.Windows.Forms.GroupBox();
            this.cboLT = new System.Windows.Forms.ComboBox();
            this.lblLT = new System.Windows.Forms.Label();
            this.grpBoxServiceBasicIGPlus = new System.Windows.Forms.GroupBox();
            this.grpBoxIsolation = new System.Windows.Forms.GroupBox();
            this.cboGroundFuse = new System.Windows.Forms.ComboBox();
            this.lblGroundFuse = new System.Windows.Forms.Label();
            this.cboIsoWarningIGPlus = new System.Windows.Forms.ComboBox();
            this.lblIsoWarningIGPlus = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cboLTIGPlus = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnMinMaxResetIGPlus = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblStartPointMPPSearch = new System.Windows.Forms.Label();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtBoxDCCfgIGPlus = new System.Windows.Forms.TextBox();
            this.rdBtnFixedIGPlus = new System.Windows.Forms.RadioButton();
            this.rdBtnMPPIGPLus = new System.Windows.Forms.RadioButton();
            this.grpBoxServiceAdvancedIGPlus = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label39 = new System.Windows.Forms.Label();
            this.txtBoxThreshold = new System.Windows.Forms.TextBox();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.lblNetMonitoringTime = new System.Windows.Forms.Label();
            this.txtBoxGridMonitorTimeReconnectIgPlus = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.textAcGridMonitorTimeIGPlus = new System.Windows.Forms.TextBox();
            this.grpAcVoltIGPlus = new System.Windows.Forms.GroupBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.txtAcVoltCfgMaxIGPlus = new System.Windows.Forms.TextBox();
            this.txtAcVoltCfgMinIGPlus = new System.Windows.Forms.TextBox();
            this.grpBoxAcFreqIGPlus = new System.Windows.Forms.GroupBox();
            this.label35 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtAcFreqCfgMaxIGPlus = new System.Windows.Forms.TextBox();
            this.txtAcFreqCfgMinIGPlus = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabSetupMenu = new System.Windows.Forms.TabPage();
            this.tabServiceMenu = new System.Windows.Forms.TabPage();
            this.tabENS = new System.Windows.Forms.TabPage();
            this.tabErrorCnt = new System.Windows.Forms.TabPage();
            this.tabPowerModule = new System.Windows.Forms.TabPage();
            this.tabServiceMenuBasic = new System.Windows.Forms.TabPage();
            this.tabServiceMenuAdv = new System.Windows.Forms.TabPage();
            this.groupBox1.SuspendLayout();
            this.grpBoxAcFreq.SuspendLayout();
            this.grpServiceMessage.SuspendLayout();
            this.grpMiscSettings.SuspendLayout();
            this.grpAcVolt.SuspendLayout();
            this.grpImpedance.SuspendLayout();
            this.grpENSACVolt.SuspendLayout();
            this.grpENSACFreq.SuspendLayout();
            this.grpMisc.SuspendLayout();
            this.grpEarning.SuspendLayout();
            this.grpSensorVals.SuspendLayout();
            this.grpSetupMenu.SuspendLayout();
            this.grpServiceMenu.SuspendLayout();
            this.grpBoxMinMaxVals.SuspendLayout();
            this.grpErrCnt.SuspendLayout();
            this.grpENS.SuspendLayout();
            this.grpPowerRack.SuspendLayout();
            this.grpBoxServiceBasicIGPlus.SuspendLayout();
            this.grpBoxIsolation.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.grpBoxServiceAdvancedIGPlus.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grpAcVoltIGPlus.SuspendLayout();
            this.grpBoxAcFreqIGPlus.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabSetupMenu.SuspendLayout();
            this.tabServiceMenu.SuspendLayout();
            this.tabENS.SuspendLayout();
            this.tabErrorCnt.SuspendLayout();
            this.tabPowerModule.SuspendLayout();
            this.tabServiceMenuBasic.SuspendLayout();
            this.tabServiceMenuAdv.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblDcCfg);
            this.groupBox1.Controls.Add(this.txtDcCfg);
            this.groupBox1.Controls.Add(this.rdBtnFixesVoltage);
            this.groupBox1.Controls.Add(this.rdBtnMPP);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblDcCfg
            // 
            resources.ApplyResources(this.lblDcCfg, "lblDcCfg");
            this.lblDcCfg.Name = "lblDcCfg";
            // 
            // txtDcCfg
            // 
            resources.ApplyResources(this.txtDcCfg, "txtDcCfg");
            this.txtDcCfg.Name = "txtDcCfg";
            this.txtDcCfg.Leave += new System.EventHandler(this.txtDcCfg_Leave);
            this.txtDcCfg.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDcCfg_KeyPress);
            this.txtDcCfg.TextChanged += new System.EventHandler(this.txtDcCfg_TextChanged);
            // 
            // rdBtnFixesVoltage
            // 
            resources.ApplyResources(this.rdBtnFixesVoltage, "rdBtnFixesVoltage");
            this.rdBtnFixesVoltage.Name = "rdBtnFixesVoltage";
            this.rdBtnFixesVoltage.CheckedChanged += new System.EventHandler(this.rdBtnFixesVoltage_CheckedChanged);
            // 
            // rdBtnMPP
            // 
            resources.ApplyResources(this.rdBtnMPP, "rdBtnMPP");
            this.rdBtnMPP.Name = "rdBtnMPP";
            this.rdBtnMPP.CheckedChanged += new System.EventHandler(this.rdBtnMPP_CheckedChanged);
            // 
            // grpBoxAcFreq
            // 
            this.grpBoxAcFreq.Controls.Add(this.label2);
            this.grpBoxAcFreq.Controls.Add(this.label1);
            this.grpBoxAcFreq.Controls.Add(this.lblAcFreqCfgMax);
            this.grpBoxAcFreq.Controls.Add(this.lblAcFreqCfgMin);
            this.grpBoxAcFreq.Controls.Add(this.txtAcFreqCfgMax);
            this.grpBoxAcFreq.Controls.Add(this.txtAcFreqCfgMin);
            resources.ApplyResources(this.grpBoxAcFreq, "grpBoxAcFreq");
            this.grpBoxAcFreq.Name = "grpBoxAcFreq";
            this.grpBoxAcFreq.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblAcFreqCfgMax
            // 
            resources.ApplyResources(this.lblAcFreqCfgMax, "lblAcFreqCfgMax");
            this.lblAcFreqCfgMax.Name = "lblAcFreqCfgMax";
            // 
            // lblAcFreqCfgMin
            // 
            resources.ApplyResources(this.lblAcFreqCfgMin, "lblAcFreqCfgMin");
            this.lblAcFreqCfgMin.Name = "lblAcFreqCfgMin";
            // 
            // txtAcFreqCfgMax
            // 
            resources.ApplyResources(this.txtAcFreqCfgMax, "txtAcFreqCfgMax");
            this.txtAcFreqCfgMax.Name = "txtAcFreqCfgMax";
            this.txtAcFreqCfgMax.Leave += new System.EventHandler(this.txtAcFreqCfgMax_Leave);
            this.txtAcFreqCfgMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcFreqCfgMax_KeyPress);
            this.txtAcFreqCfgMax.TextChanged += new System.EventHandler(this.txtAcFreqCfgMax_TextChanged);
            // 
            // txtAcFreqCfgMin
            // 
            resources.ApplyResources(this.txtAcFreqCfgMin, "txtAcFreqCfgMin");
            this.txtAcFreqCfgMin.Name = "txtAcFreqCfgMin";
            this.txtAcFreqCfgMin.Leave += new System.EventHandler(this.txtAcFreqCfgMin_Leave);
            this.txtAcFreqCfgMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcFreqCfgMin_KeyPress);
            this.txtAcFreqCfgMin.TextChanged += new System.EventHandler(this.txtAcFreqCfgMin_TextChanged);
            // 
            // cboInverter
            // 
            this.cboInverter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboInverter, "cboInverter");
            this.cboInverter.Name = "cboInverter";
            this.cboInverter.TabStop = false;
            this.cboInverter.SelectedIndexChanged += new System.EventHandler(this.cboInverter_SelectedIndexChanged);
            // 
            // grpServiceMessage
            // 
            this.grpServiceMessage.Controls.Add(this.lblSignalCard);
            this.grpServiceMessage.Controls.Add(this.btnSignalCard);
            this.grpServiceMessage.Controls.Add(this.cboSMSMode);
            resources.ApplyResources(this.grpServiceMessage, "grpServiceMessage");
            this.grpServiceMessage.Name = "grpServiceMessage";
            this.grpServiceMessage.TabStop = false;
            // 
            // lblSignalCard
            // 
            resources.ApplyResources(this.lblSignalCard, "lblSignalCard");
            this.lblSignalCard.Name = "lblSignalCard";
            // 
            // btnSignalCard
            // 
            this.btnSignalCard.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnSignalCard, "btnSignalCard");
            this.btnSignalCard.Name = "btnSignalCard";
            this.btnSignalCard.UseVisualStyleBackColor = false;
            this.btnSignalCard.Click += new System.EventHandler(this.btnSignalCard_Click);
            // 
            // cboSMSMode
            // 
            this.cboSMSMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSMSMode.Items.AddRange(new object[] {
            resources.GetString("cboSMSMode.Items"),
            resources.GetString("cboSMSMode.Items1"),
            resources.GetString("cboSMSMode.Items2")});
            resources.ApplyResources(this.cboSMSMode, "cboSMSMode");
            this.cboSMSMode.Name = "cboSMSMode";
            this.cboSMSMode.SelectedIndexChanged += new System.EventHandler(this.cboSMSMode_SelectedIndexChanged);
            // 
            // grpMiscSettings
            // 
            this.grpMiscSettings.Controls.Add(this.cboENS);
            this.grpMiscSettings.Controls.Add(this.lblSeconds);
            this.grpMiscSettings.Controls.Add(this.lblAcFreqMonitorTime);
            this.grpMiscSettings.Controls.Add(this.lblENS);
            this.grpMiscSettings.Controls.Add(this.txtAcGriMonitorTime);
            resources.ApplyResources(this.grpMiscSettings, "grpMiscSettings");
            this.grpMiscSettings.Name = "grpMiscSettings";
            this.grpMiscSettings.TabStop = false;
            // 
            // cboENS
            // 
            this.cboENS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboENS.FormattingEnabled = true;
            this.cboENS.Items.AddRange(new object[] {
            resources.GetString("cboENS.Items"),
            resources.GetString("cboENS.Items1")});
            resources.ApplyResources(this.cboENS, "cboENS");
            this.cboENS.Name = "cboENS";
            this.cboENS.SelectedIndexChanged += new System.EventHandler(this.cboENS_SelectedIndexChanged);
            // 
            // lblSeconds
            // 
            resources.ApplyResources(this.lblSeconds, "lblSeconds");
            this.lblSeconds.Name = "lblSeconds";
            // 
            // lblAcFreqMonitorTime
            // 
            resources.ApplyResources(this.lblAcFreqMonitorTime, "lblAcFreqMonitorTime");
            this.lblAcFreqMonitorTime.Name = "lblAcFreqMonitorTime";
            // 
            // lblENS
            // 
            resources.ApplyResources(this.lblENS, "lblENS");
            this.lblENS.Name = "lblENS";
            // 
            // txtAcGriMonitorTime
            // 
            resources.ApplyResources(this.txtAcGriMonitorTime, "txtAcGriMonitorTime");
            this.txtAcGriMonitorTime.Name = "txtAcGriMonitorTime";
            this.txtAcGriMonitorTime.Leave += new System.EventHandler(this.txtAcGriMonitorTime_Leave);
            this.txtAcGriMonitorTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcGriMonitorTime_KeyPress);
            this.txtAcGriMonitorTime.TextChanged += new System.EventHandler(this.txtAcGriMonitorTime_TextChanged);
            // 
            // grpAcVolt
            // 
            this.grpAcVolt.Controls.Add(this.label3);
            this.grpAcVolt.Controls.Add(this.label4);
            this.grpAcVolt.Controls.Add(this.label5);
            this.grpAcVolt.Controls.Add(this.label6);
            this.grpAcVolt.Controls.Add(this.txtAcVoltCfgMax);
            this.grpAcVolt.Controls.Add(this.txtAcVoltCfgMin);
            resources.ApplyResources(this.grpAcVolt, "grpAcVolt");
            this.grpAcVolt.Name = "grpAcVolt";
            this.grpAcVolt.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtAcVoltCfgMax
            // 
            resources.ApplyResources(this.txtAcVoltCfgMax, "txtAcVoltCfgMax");
            this.txtAcVoltCfgMax.Name = "txtAcVoltCfgMax";
            this.txtAcVoltCfgMax.Leave += new System.EventHandler(this.txtAcVoltCfgMax_Leave);
            this.txtAcVoltCfgMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcVoltCfgMax_KeyPress);
            this.txtAcVoltCfgMax.TextChanged += new System.EventHandler(this.txtAcVoltCfgMax_TextChanged);
            // 
            // txtAcVoltCfgMin
            // 
            resources.ApplyResources(this.txtAcVoltCfgMin, "txtAcVoltCfgMin");
            this.txtAcVoltCfgMin.Name = "txtAcVoltCfgMin";
            this.txtAcVoltCfgMin.Leave += new System.EventHandler(this.txtAcVoltCfgMin_Leave);
            this.txtAcVoltCfgMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcVoltCfgMin_KeyPress);
            this.txtAcVoltCfgMin.TextChanged += new System.EventHandler(this.txtAcVoltCfgMin_TextChanged);
            // 
            // grpImpedance
            // 
            this.grpImpedance.Controls.Add(this.lblOhm);
            this.grpImpedance.Controls.Add(this.txtENSImpedance);
            resources.ApplyResources(this.grpImpedance, "grpImpedance");
            this.grpImpedance.Name = "grpImpedance";
            this.grpImpedance.TabStop = false;
            // 
            // lblOhm
            // 
            resources.ApplyResources(this.lblOhm, "lblOhm");
            this.lblOhm.Name = "lblOhm";
            // 
            // txtENSImpedance
            // 
            resources.ApplyResources(this.txtENSImpedance, "txtENSImpedance");
            this.txtENSImpedance.Name = "txtENSImpedance";
            this.txtENSImpedance.Leave += new System.EventHandler(this.txtENSImpedance_Leave);
            this.txtENSImpedance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtENSImpedance_KeyPress);
            this.txtENSImpedance.TextChanged += new System.EventHandler(this.txtENSImpedance_TextChanged);
            // 
            // grpENSACVolt
            // 
            this.grpENSACVolt.Controls.Add(this.label12);
            this.grpENSACVolt.Controls.Add(this.label13);
            this.grpENSACVolt.Controls.Add(this.label14);
            this.grpENSACVolt.Controls.Add(this.label15);
            this.grpENSACVolt.Controls.Add(this.txtENSAcVoltCfgMax);
            this.grpENSACVolt.Controls.Add(this.txtENSAcVoltCfgMin);
            resources.ApplyResources(this.grpENSACVolt, "grpENSACVolt");
            this.grpENSACVolt.Name = "grpENSACVolt";
            this.grpENSACVolt.TabStop = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // txtENSAcVoltCfgMax
            // 
            resources.ApplyResources(this.txtENSAcVoltCfgMax, "txtENSAcVoltCfgMax");
            this.txtENSAcVoltCfgMax.Name = "txtENSAcVoltCfgMax";
            this.txtENSAcVoltCfgMax.Leave += new System.EventHandler(this.txtENSAcVoltCfgMax_Leave);
            this.txtENSAcVoltCfgMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtENSAcVoltCfgMax_KeyPress);
            this.txtENSAcVoltCfgMax.TextChanged += new System.EventHandler(this.txtENSAcVoltCfgMax_TextChanged);
            // 
            // txtENSAcVoltCfgMin
            // 
            resources.ApplyResources(this.txtENSAcVoltCfgMin, "txtENSAcVoltCfgMin");
            this.txtENSAcVoltCfgMin.Name = "txtENSAcVoltCfgMin";
            this.txtENSAcVoltCfgMin.Leave += new System.EventHandler(this.txtENSAcVoltCfgMin_Leave);
            this.txtENSAcVoltCfgMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtENSAcVoltCfgMin_KeyPress);
            this.txtENSAcVoltCfgMin.TextChanged += new System.EventHandler(this.txtENSAcVoltCfgMin_TextChanged);
            // 
            // grpENSACFreq
            // 
            this.grpENSACFreq.Controls.Add(this.label8);
            this.grpENSACFreq.Controls.Add(this.label9);
            this.grpENSACFreq.Controls.Add(this.label10);
            this.grpENSACFreq.Controls.Add(this.label11);
            this.grpENSACFreq.Controls.Add(this.txtENSAcFreqCfgMax);
            this.grpENSACFreq.Controls.Add(this.txtENSAcFreqCfgMin);
            resources.ApplyResources(this.grpENSACFreq, "grpENSACFreq");
            this.grpENSACFreq.Name = "grpENSACFreq";
            this.grpENSACFreq.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // txtENSAcFreqCfgMax
            // 
            resources.ApplyResources(this.txtENSAcFreqCfgMax, "txtENSAcFreqCfgMax");
            this.txtENSAcFreqCfgMax.Name = "txtENSAcFreqCfgMax";
            this.txtENSAcFreqCfgMax.Leave += new System.EventHandler(this.txtENSAcFreqCfgMax_Leave);
            this.txtENSAcFreqCfgMax.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtENSAcFreqCfgMax_KeyPress);
            this.txtENSAcFreqCfgMax.TextChanged += new System.EventHandler(this.txtENSAcFreqCfgMax_TextChanged);
            // 
            // txtENSAcFreqCfgMin
            // 
            resources.ApplyResources(this.txtENSAcFreqCfgMin, "txtENSAcFreqCfgMin");
            this.txtENSAcFreqCfgMin.Name = "txtENSAcFreqCfgMin";
            this.txtENSAcFreqCfgMin.Leave += new System.EventHandler(this.txtENSAcFreqCfgMin_Leave);
            this.txtENSAcFreqCfgMin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtENSAcFreqCfgMin_KeyPress);
            this.txtENSAcFreqCfgMin.TextChanged += new System.EventHandler(this.txtENSAcFreqCfgMin_TextChanged);
            // 
            // listErrCodes
            // 
            this.listErrCodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CodeDescr,
            this.Code,
            this.NoOfStates});
            this.listErrCodes.FullRowSelect = true;
            this.listErrCodes.GridLines = true;
            resources.ApplyResources(this.listErrCodes, "listErrCodes");
            this.listErrCodes.Name = "listErrCodes";
            this.listErrCodes.UseCompatibleStateImageBehavior = false;
            this.listErrCodes.View = System.Windows.Forms.View.Details;
            // 
            // CodeDescr
            // 
            resources.ApplyResources(this.CodeDescr, "CodeDescr");
            // 
            // Code
            // 
            resources.ApplyResources(this.Code, "Code");
            // 
            // NoOfStates
            // 
            resources.ApplyResources(this.NoOfStates, "NoOfStates");
            // 
            // grpMisc
            // 
            this.grpMisc.Controls.Add(this.btnIgReset);
            this.grpMisc.Controls.Add(this.cboIsolationWarning);
            this.grpMisc.Controls.Add(this.lblIsolation);
            this.grpMisc.Controls.Add(this.cboStatus);
            this.grpMisc.Controls.Add(this.lblStatus);
            this.grpMisc.Controls.Add(this.cboBlMode);
            this.grpMisc.Controls.Add(this.lblDisplayLight);
            resources.ApplyResources(this.grpMisc, "grpMisc");
            this.grpMisc.Name = "grpMisc";
            this.grpMisc.TabStop = false;
            // 
            // btnIgReset
            // 
            this.btnIgReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnIgReset, "btnIgReset");
            this.btnIgReset.Name = "btnIgReset";
            this.btnIgReset.UseVisualStyleBackColor = false;
            this.btnIgReset.Click += new System.EventHandler(this.btnIgReset_Click);
            // 
            // cboIsolationWarning
            // 
            this.cboIsolationWarning.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsolationWarning.FormattingEnabled = true;
            this.cboIsolationWarning.Items.AddRange(new object[] {
            resources.GetString("cboIsolationWarning.Items"),
            resources.GetString("cboIsolationWarning.Items1")});
            resources.ApplyResources(this.cboIsolationWarning, "cboIsolationWarning");
            this.cboIsolationWarning.Name = "cboIsolationWarning";
            this.cboIsolationWarning.SelectedIndexChanged += new System.EventHandler(this.cboIsolationWarning_SelectedIndexChanged);
            // 
            // lblIsolation
            // 
            resources.ApplyResources(this.lblIsolation, "lblIsolation");
            this.lblIsolation.Name = "lblIsolation";
            // 
            // cboStatus
            // 
            this.cboStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStatus.FormattingEnabled = true;
            this.cboStatus.Items.AddRange(new object[] {
            resources.GetString("cboStatus.Items"),
            resources.GetString("cboStatus.Items1")});
            resources.ApplyResources(this.cboStatus, "cboStatus");
            this.cboStatus.Name = "cboStatus";
            this.cboStatus.SelectedIndexChanged += new System.EventHandler(this.cboStatus_SelectedIndexChanged);
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // cboBlMode
            // 
            this.cboBlMode.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboBlMode.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboBlMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBlMode.FormattingEnabled = true;
            this.cboBlMode.Items.AddRange(new object[] {
            resources.GetString("cboBlMode.Items"),
            resources.GetString("cboBlMode.Items1"),
            resources.GetString("cboBlMode.Items2")});
            resources.ApplyResources(this.cboBlMode, "cboBlMode");
            this.cboBlMode.Name = "cboBlMode";
            this.cboBlMode.SelectedIndexChanged += new System.EventHandler(this.cboBlMode_SelectedIndexChanged);
            // 
            // lblDisplayLight
            // 
            resources.ApplyResources(this.lblDisplayLight, "lblDisplayLight");
            this.lblDisplayLight.Name = "lblDisplayLight";
            // 
            // grpEarning
            // 
            this.grpEarning.Controls.Add(this.cboCurrency);
            this.grpEarning.Controls.Add(this.lblCurrency);
            this.grpEarning.Controls.Add(this.lblkwh);
            this.grpEarning.Controls.Add(this.txtPayment);
            this.grpEarning.Controls.Add(this.lblPayment);
            resources.ApplyResources(this.grpEarning, "grpEarning");
            this.grpEarning.Name = "grpEarning";
            this.grpEarning.TabStop = false;
            // 
            // cboCurrency
            // 
            this.cboCurrency.FormattingEnabled = true;
            this.cboCurrency.Items.AddRange(new object[] {
            resources.GetString("cboCurrency.Items"),
            resources.GetString("cboCurrency.Items1"),
            resources.GetString("cboCurrency.Items2"),
            resources.GetString("cboCurrency.Items3")});
            resources.ApplyResources(this.cboCurrency, "cboCurrency");
            this.cboCurrency.Name = "cboCurrency";
            this.cboCurrency.SelectedIndexChanged += new System.EventHandler(this.cboCurrency_SelectedIndexChanged);
            this.cboCurrency.TextChanged += new System.EventHandler(this.cboCurrency_TextChanged);
            // 
            // lblCurrency
            // 
            resources.ApplyResources(this.lblCurrency, "lblCurrency");
            this.lblCurrency.Name = "lblCurrency";
            // 
            // lblkwh
            // 
            resources.ApplyResources(this.lblkwh, "lblkwh");
            this.lblkwh.Name = "lblkwh";
            // 
            // txtPayment
            // 
            resources.ApplyResources(this.txtPayment, "txtPayment");
            this.txtPayment.Name = "txtPayment";
            this.txtPayment.Leave += new System.EventHandler(this.txtPayment_Leave);
            this.txtPayment.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPayment_KeyPress);
            this.txtPayment.TextChanged += new System.EventHandler(this.txtPayment_TextChanged);
            // 
            // lblPayment
            // 
            resources.ApplyResources(this.lblPayment, "lblPayment");
            this.lblPayment.Name = "lblPayment";
            // 
            // grpSensorVals
            // 
            this.grpSensorVals.Controls.Add(this.cboEnergyUseChannel);
            this.grpSensorVals.Controls.Add(this.cboIrradiationChannel);
            this.grpSensorVals.Controls.Add(this.cboOutsideTempChannel);
            this.grpSensorVals.Controls.Add(this.cboPanelTempChannel);
            this.grpSensorVals.Controls.Add(this.cboEnergyUse);
            this.grpSensorVals.Controls.Add(this.cboIrradiation);
            this.grpSensorVals.Controls.Add(this.cboOutsideTemp);
            this.grpSensorVals.Controls.Add(this.cboPanelTemp);
            this.grpSensorVals.Controls.Add(this.lblEnergyUsage);
            this.grpSensorVals.Controls.Add(this.lblIrradiation);
            this.grpSensorVals.Controls.Add(this.lblOutdoorTemp);
            this.grpSensorVals.Controls.Add(this.lblModultemp);
            resources.ApplyResources(this.grpSensorVals, "grpSensorVals");
            this.grpSensorVals.Name = "grpSensorVals";
            this.grpSensorVals.TabStop = false;
            // 
            // cboEnergyUseChannel
            // 
            this.cboEnergyUseChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboEnergyUseChannel, "cboEnergyUseChannel");
            this.cboEnergyUseChannel.FormattingEnabled = true;
            this.cboEnergyUseChannel.Items.AddRange(new object[] {
            resources.GetString("cboEnergyUseChannel.Items"),
            resources.GetString("cboEnergyUseChannel.Items1"),
            resources.GetString("cboEnergyUseChannel.Items2")});
            this.cboEnergyUseChannel.Name = "cboEnergyUseChannel";
            this.cboEnergyUseChannel.SelectedIndexChanged += new System.EventHandler(this.cboEnergyUseChannel_SelectedIndexChanged);
            // 
            // cboIrradiationChannel
            // 
            this.cboIrradiationChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboIrradiationChannel, "cboIrradiationChannel");
            this.cboIrradiationChannel.FormattingEnabled = true;
            this.cboIrradiationChannel.Items.AddRange(new object[] {
            resources.GetString("cboIrradiationChannel.Items"),
            resources.GetString("cboIrradiationChannel.Items1"),
            resources.GetString("cboIrradiationChannel.Items2"),
            resources.GetString("cboIrradiationChannel.Items3")});
            this.cboIrradiationChannel.Name = "cboIrradiationChannel";
            this.cboIrradiationChannel.SelectedIndexChanged += new System.EventHandler(this.cboIrradiationChannel_SelectedIndexChanged);
            // 
            // cboOutsideTempChannel
            // 
            this.cboOutsideTempChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboOutsideTempChannel, "cboOutsideTempChannel");
            this.cboOutsideTempChannel.FormattingEnabled = true;
            this.cboOutsideTempChannel.Items.AddRange(new object[] {
            resources.GetString("cboOutsideTempChannel.Items"),
            resources.GetString("cboOutsideTempChannel.Items1"),
            resources.GetString("cboOutsideTempChannel.Items2"),
            resources.GetString("cboOutsideTempChannel.Items3"),
            resources.GetString("cboOutsideTempChannel.Items4"),
            resources.GetString("cboOutsideTempChannel.Items5")});
            this.cboOutsideTempChannel.Name = "cboOutsideTempChannel";
            this.cboOutsideTempChannel.SelectedIndexChanged += new System.EventHandler(this.cboOutsideTempChannel_SelectedIndexChanged);
            // 
            // cboPanelTempChannel
            // 
            this.cboPanelTempChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboPanelTempChannel, "cboPanelTempChannel");
            this.cboPanelTempChannel.FormattingEnabled = true;
            this.cboPanelTempChannel.Items.AddRange(new object[] {
            resources.GetString("cboPanelTempChannel.Items"),
            resources.GetString("cboPanelTempChannel.Items1"),
            resources.GetString("cboPanelTempChannel.Items2"),
            resources.GetString("cboPanelTempChannel.Items3"),
            resources.GetString("cboPanelTempChannel.Items4"),
            resources.GetString("cboPanelTempChannel.Items5")});
            this.cboPanelTempChannel.Name = "cboPanelTempChannel";
            this.cboPanelTempChannel.SelectedIndexChanged += new System.EventHandler(this.cboPanelTempChannel_SelectedIndexChanged);
            // 
            // cboEnergyUse
            // 
            this.cboEnergyUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboEnergyUse, "cboEnergyUse");
            this.cboEnergyUse.FormattingEnabled = true;
            this.cboEnergyUse.Name = "cboEnergyUse";
            this.cboEnergyUse.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
            // 
            // cboIrradiation
            // 
            this.cboIrradiation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboIrradiation, "cboIrradiation");
            this.cboIrradiation.FormattingEnabled = true;
            this.cboIrradiation.Name = "cboIrradiation";
            this.cboIrradiation.SelectedIndexChanged += new System.EventHandler(this.cboIrradiation_SelectedIndexChanged);
            // 
            // cboOutsideTemp
            // 
            this.cboOutsideTemp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboOutsideTemp, "cboOutsideTemp");
            this.cboOutsideTemp.FormattingEnabled = true;
            this.cboOutsideTemp.Name = "cboOutsideTemp";
            this.cboOutsideTemp.SelectedIndexChanged += new System.EventHandler(this.cboOutsideTemp_SelectedIndexChanged);
            // 
            // cboPanelTemp
            // 
            this.cboPanelTemp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboPanelTemp, "cboPanelTemp");
            this.cboPanelTemp.FormattingEnabled = true;
            this.cboPanelTemp.Name = "cboPanelTemp";
            this.cboPanelTemp.SelectedIndexChanged += new System.EventHandler(this.cboPanelTemp_SelectedIndexChanged);
            // 
            // lblEnergyUsage
            // 
            resources.ApplyResources(this.lblEnergyUsage, "lblEnergyUsage");
            this.lblEnergyUsage.Name = "lblEnergyUsage";
            // 
            // lblIrradiation
            // 
            resources.ApplyResources(this.lblIrradiation, "lblIrradiation");
            this.lblIrradiation.Name = "lblIrradiation";
            // 
            // lblOutdoorTemp
            // 
            resources.ApplyResources(this.lblOutdoorTemp, "lblOutdoorTemp");
            this.lblOutdoorTemp.Name = "lblOutdoorTemp";
            // 
            // lblModultemp
            // 
            resources.ApplyResources(this.lblModultemp, "lblModultemp");
            this.lblModultemp.Name = "lblModultemp";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnAccept, "btnAccept");
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.UseVisualStyleBackColor = false;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // grpSetupMenu
            // 
            this.grpSetupMenu.Controls.Add(this.grpMisc);
            this.grpSetupMenu.Controls.Add(this.grpServiceMessage);
            this.grpSetupMenu.Controls.Add(this.grpEarning);
            this.grpSetupMenu.Controls.Add(this.grpSensorVals);
            resources.ApplyResources(this.grpSetupMenu, "grpSetupMenu");
            this.grpSetupMenu.Name = "grpSetupMenu";
            this.grpSetupMenu.TabStop = false;
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnLogin, "btnLogin");
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // txtBoxLogin
            // 
            resources.ApplyResources(this.txtBoxLogin, "txtBoxLogin");
            this.txtBoxLogin.Name = "txtBoxLogin";
            // 
            // grpServiceMenu
            // 
            this.grpServiceMenu.Controls.Add(this.grpBoxMinMaxVals);
            this.grpServiceMenu.Controls.Add(this.grpMiscSettings);
            this.grpServiceMenu.Controls.Add(this.groupBox1);
            this.grpServiceMenu.Controls.Add(this.grpAcVolt);
            this.grpServiceMenu.Controls.Add(this.grpBoxAcFreq);
            resources.ApplyResources(this.grpServiceMenu, "grpServiceMenu");
            this.grpServiceMenu.Name = "grpServiceMenu";
            this.grpServiceMenu.TabStop = false;
            // 
            // grpBoxMinMaxVals
            // 
            this.grpBoxMinMaxVals.Controls.Add(this.btnReset);
            resources.ApplyResources(this.grpBoxMinMaxVals, "grpBoxMinMaxVals");
            this.grpBoxMinMaxVals.Name = "grpBoxMinMaxVals";
            this.grpBoxMinMaxVals.TabStop = false;
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // grpErrCnt
            // 
            this.grpErrCnt.Controls.Add(this.btnErrCntReset);
            this.grpErrCnt.Controls.Add(this.listErrCodes);
            resources.ApplyResources(this.grpErrCnt, "grpErrCnt");
            this.grpErrCnt.Name = "grpErrCnt";
            this.grpErrCnt.TabStop = false;
            // 
            // btnErrCntReset
            // 
            this.btnErrCntReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnErrCntReset, "btnErrCntReset");
            this.btnErrCntReset.Name = "btnErrCntReset";
            this.btnErrCntReset.UseVisualStyleBackColor = false;
            this.btnErrCntReset.Click += new System.EventHandler(this.btnErrCntReset_Click);
            // 
            // grpENS
            // 
            this.grpENS.Controls.Add(this.grpImpedance);
            this.grpENS.Controls.Add(this.grpENSACFreq);
            this.grpENS.Controls.Add(this.grpENSACVolt);
            resources.ApplyResources(this.grpENS, "grpENS");
            this.grpENS.Name = "grpENS";
            this.grpENS.TabStop = false;
            // 
            // grpPowerRack
            // 
            this.grpPowerRack.Controls.Add(this.cboLT);
            this.grpPowerRack.Controls.Add(this.lblLT);
            resources.ApplyResources(this.grpPowerRack, "grpPowerRack");
            this.grpPowerRack.Name = "grpPowerRack";
            this.grpPowerRack.TabStop = false;
            // 
            // cboLT
            // 
            this.cboLT.FormattingEnabled = true;
            resources.ApplyResources(this.cboLT, "cboLT");
            this.cboLT.Name = "cboLT";
            this.cboLT.SelectedIndexChanged += new System.EventHandler(this.cboLT_SelectedIndexChanged);
            // 
            // lblLT
            // 
            resources.ApplyResources(this.lblLT, "lblLT");
            this.lblLT.Name = "lblLT";
            // 
            // grpBoxServiceBasicIGPlus
            // 
            this.grpBoxServiceBasicIGPlus.Controls.Add(this.grpBoxIsolation);
            this.grpBoxServiceBasicIGPlus.Controls.Add(this.groupBox2);
            this.grpBoxServiceBasicIGPlus.Controls.Add(this.groupBox3);
            this.grpBoxServiceBasicIGPlus.Controls.Add(this.groupBox5);
            resources.ApplyResources(this.grpBoxServiceBasicIGPlus, "grpBoxServiceBasicIGPlus");
            this.grpBoxServiceBasicIGPlus.Name = "grpBoxServiceBasicIGPlus";
            this.grpBoxServiceBasicIGPlus.TabStop = false;
            // 
            // grpBoxIsolation
            // 
            this.grpBoxIsolation.Controls.Add(this.cboGroundFuse);
            this.grpBoxIsolation.Controls.Add(this.lblGroundFuse);
            this.grpBoxIsolation.Controls.Add(this.cboIsoWarningIGPlus);
            this.grpBoxIsolation.Controls.Add(this.lblIsoWarningIGPlus);
            resources.ApplyResources(this.grpBoxIsolation, "grpBoxIsolation");
            this.grpBoxIsolation.Name = "grpBoxIsolation";
            this.grpBoxIsolation.TabStop = false;
            // 
            // cboGroundFuse
            // 
            resources.ApplyResources(this.cboGroundFuse, "cboGroundFuse");
            this.cboGroundFuse.FormattingEnabled = true;
            this.cboGroundFuse.Name = "cboGroundFuse";
            // 
            // lblGroundFuse
            // 
            resources.ApplyResources(this.lblGroundFuse, "lblGroundFuse");
            this.lblGroundFuse.Name = "lblGroundFuse";
            // 
            // cboIsoWarningIGPlus
            // 
            this.cboIsoWarningIGPlus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIsoWarningIGPlus.FormattingEnabled = true;
            this.cboIsoWarningIGPlus.Items.AddRange(new object[] {
            resources.GetString("cboIsoWarningIGPlus.Items"),
            resources.GetString("cboIsoWarningIGPlus.Items1")});
            resources.ApplyResources(this.cboIsoWarningIGPlus, "cboIsoWarningIGPlus");
            this.cboIsoWarningIGPlus.Name = "cboIsoWarningIGPlus";
            this.cboIsoWarningIGPlus.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            // 
            // lblIsoWarningIGPlus
            // 
            resources.ApplyResources(this.lblIsoWarningIGPlus, "lblIsoWarningIGPlus");
            this.lblIsoWarningIGPlus.Name = "lblIsoWarningIGPlus";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cboLTIGPlus);
            this.groupBox2.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cboLTIGPlus
            // 
            this.cboLTIGPlus.FormattingEnabled = true;
            resources.ApplyResources(this.cboLTIGPlus, "cboLTIGPlus");
            this.cboLTIGPlus.Name = "cboLTIGPlus";
            this.cboLTIGPlus.SelectedIndexChanged += new System.EventHandler(this.cboLTIGPlus_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnMinMaxResetIGPlus);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnMinMaxResetIGPlus
            // 
            this.btnMinMaxResetIGPlus.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnMinMaxResetIGPlus, "btnMinMaxResetIGPlus");
            this.btnMinMaxResetIGPlus.Name = "btnMinMaxResetIGPlus";
            this.btnMinMaxResetIGPlus.UseVisualStyleBackColor = false;
            this.btnMinMaxResetIGPlus.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label17);
            this.groupBox5.Controls.Add(this.textBox1);
            this.groupBox5.Controls.Add(this.lblStartPointMPPSearch);
            this.groupBox5.Controls.Add(this.comboBox3);
            this.groupBox5.Controls.Add(this.label18);
            this.groupBox5.Controls.Add(this.txtBoxDCCfgIGPlus);
            this.groupBox5.Controls.Add(this.rdBtnFixedIGPlus);
            this.groupBox5.Controls.Add(this.rdBtnMPPIGPLus);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // lblStartPointMPPSearch
            // 
            resources.ApplyResources(this.lblStartPointMPPSearch, "lblStartPointMPPSearch");
            this.lblStartPointMPPSearch.Name = "lblStartPointMPPSearch";
            // 
            // comboBox3
            // 
            resources.ApplyResources(this.comboBox3, "comboBox3");
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.Name = "comboBox3";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // txtBoxDCCfgIGPlus
            // 
            resources.ApplyResources(this.txtBoxDCCfgIGPlus, "txtBoxDCCfgIGPlus");
            this.txtBoxDCCfgIGPlus.Name = "txtBoxDCCfgIGPlus";
            this.txtBoxDCCfgIGPlus.Leave += new System.EventHandler(this.txtBoxDCCfgIGPlus_Leave);
            this.txtBoxDCCfgIGPlus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxDCCfgIGPlus_KeyPress);
            this.txtBoxDCCfgIGPlus.TextChanged += new System.EventHandler(this.txtBoxDCCfgIGPlus_TextChanged);
            // 
            // rdBtnFixedIGPlus
            // 
            resources.ApplyResources(this.rdBtnFixedIGPlus, "rdBtnFixedIGPlus");
            this.rdBtnFixedIGPlus.Name = "rdBtnFixedIGPlus";
            this.rdBtnFixedIGPlus.CheckedChanged += new System.EventHandler(this.rdBtnFixedIGPlus_CheckedChanged);
            // 
            // rdBtnMPPIGPLus
            // 
            resources.ApplyResources(this.rdBtnMPPIGPLus, "rdBtnMPPIGPLus");
            this.rdBtnMPPIGPLus.Name = "rdBtnMPPIGPLus";
            this.rdBtnMPPIGPLus.CheckedChanged += new System.EventHandler(this.rdBtnMPPIGPLus_CheckedChanged);
            // 
            // grpBoxServiceAdvancedIGPlus
            // 
            this.grpBoxServiceAdvancedIGPlus.Controls.Add(this.groupBox4);
            this.grpBoxServiceAdvancedIGPlus.Controls.Add(this.grpAcVoltIGPlus);
            this.grpBoxServiceAdvancedIGPlus.Controls.Add(this.grpBoxAcFreqIGPlus);
            resources.ApplyResources(this.grpBoxServiceAdvancedIGPlus, "grpBoxServiceAdvancedIGPlus");
            this.grpBoxServiceAdvancedIGPlus.Name = "grpBoxServiceAdvancedIGPlus";
            this.grpBoxServiceAdvancedIGPlus.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label39);
            this.groupBox4.Controls.Add(this.txtBoxThreshold);
            this.groupBox4.Controls.Add(this.lblThreshold);
            this.groupBox4.Controls.Add(this.label28);
            this.groupBox4.Controls.Add(this.lblNetMonitoringTime);
            this.groupBox4.Controls.Add(this.txtBoxGridMonitorTimeReconnectIgPlus);
            this.groupBox4.Controls.Add(this.label26);
            this.groupBox4.Controls.Add(this.label27);
            this.groupBox4.Controls.Add(this.textAcGridMonitorTimeIGPlus);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // txtBoxThreshold
            // 
            resources.ApplyResources(this.txtBoxThreshold, "txtBoxThreshold");
            this.txtBoxThreshold.Name = "txtBoxThreshold";
            this.txtBoxThreshold.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox6_KeyPress);
            // 
            // lblThreshold
            // 
            resources.ApplyResources(this.lblThreshold, "lblThreshold");
            this.lblThreshold.Name = "lblThreshold";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // lblNetMonitoringTime
            // 
            resources.ApplyResources(this.lblNetMonitoringTime, "lblNetMonitoringTime");
            this.lblNetMonitoringTime.Name = "lblNetMonitoringTime";
            // 
            // txtBoxGridMonitorTimeReconnectIgPlus
            // 
            resources.ApplyResources(this.txtBoxGridMonitorTimeReconnectIgPlus, "txtBoxGridMonitorTimeReconnectIgPlus");
            this.txtBoxGridMonitorTimeReconnectIgPlus.Name = "txtBoxGridMonitorTimeReconnectIgPlus";
            this.txtBoxGridMonitorTimeReconnectIgPlus.Leave += new System.EventHandler(this.txtBoxGridMonitorTimeReconnectIgPlus_Leave);
            this.txtBoxGridMonitorTimeReconnectIgPlus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxGridMonitorTimeReconnectIgPlus_KeyPress);
            this.txtBoxGridMonitorTimeReconnectIgPlus.TextChanged += new System.EventHandler(this.txtBoxGridMonitorTimeReconnectIgPlus_TextChanged);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // textAcGridMonitorTimeIGPlus
            // 
            resources.ApplyResources(this.textAcGridMonitorTimeIGPlus, "textAcGridMonitorTimeIGPlus");
            this.textAcGridMonitorTimeIGPlus.Name = "textAcGridMonitorTimeIGPlus";
            this.textAcGridMonitorTimeIGPlus.Leave += new System.EventHandler(this.textAcGridMonitorTimeIGPlus_Leave);
            this.textAcGridMonitorTimeIGPlus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textAcGridMonitorTimeIGPlus_KeyPress);
            this.textAcGridMonitorTimeIGPlus.TextChanged += new System.EventHandler(this.textAcGridMonitorTimeIGPlus_TextChanged);
            // 
            // grpAcVoltIGPlus
            // 
            this.grpAcVoltIGPlus.Controls.Add(this.label30);
            this.grpAcVoltIGPlus.Controls.Add(this.label31);
            this.grpAcVoltIGPlus.Controls.Add(this.label32);
            this.grpAcVoltIGPlus.Controls.Add(this.label33);
            this.grpAcVoltIGPlus.Controls.Add(this.textBox2);
            this.grpAcVoltIGPlus.Controls.Add(this.textBox3);
            this.grpAcVoltIGPlus.Controls.Add(this.label29);
            this.grpAcVoltIGPlus.Controls.Add(this.label22);
            this.grpAcVoltIGPlus.Controls.Add(this.label23);
            this.grpAcVoltIGPlus.Controls.Add(this.label24);
            this.grpAcVoltIGPlus.Controls.Add(this.label25);
            this.grpAcVoltIGPlus.Controls.Add(this.txtAcVoltCfgMaxIGPlus);
            this.grpAcVoltIGPlus.Controls.Add(this.txtAcVoltCfgMinIGPlus);
            resources.ApplyResources(this.grpAcVoltIGPlus, "grpAcVoltIGPlus");
            this.grpAcVoltIGPlus.Name = "grpAcVoltIGPlus";
            this.grpAcVoltIGPlus.TabStop = false;
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            // 
            // textBox3
            // 
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.Name = "textBox3";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // txtAcVoltCfgMaxIGPlus
            // 
            resources.ApplyResources(this.txtAcVoltCfgMaxIGPlus, "txtAcVoltCfgMaxIGPlus");
            this.txtAcVoltCfgMaxIGPlus.Name = "txtAcVoltCfgMaxIGPlus";
            this.txtAcVoltCfgMaxIGPlus.Leave += new System.EventHandler(this.txtAcVoltCfgMaxIGPlus_Leave);
            this.txtAcVoltCfgMaxIGPlus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcVoltCfgMaxIGPlus_KeyPress);
            this.txtAcVoltCfgMaxIGPlus.TextChanged += new System.EventHandler(this.txtAcVoltCfgMaxIGPlus_TextChanged);
            // 
            // txtAcVoltCfgMinIGPlus
            // 
            resources.ApplyResources(this.txtAcVoltCfgMinIGPlus, "txtAcVoltCfgMinIGPlus");
            this.txtAcVoltCfgMinIGPlus.Name = "txtAcVoltCfgMinIGPlus";
            this.txtAcVoltCfgMinIGPlus.Leave += new System.EventHandler(this.txtAcVoltCfgMinIGPlus_Leave);
            this.txtAcVoltCfgMinIGPlus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcVoltCfgMinIGPlus_KeyPress);
            this.txtAcVoltCfgMinIGPlus.TextChanged += new System.EventHandler(this.txtAcVoltCfgMinIGPlus_TextChanged);
            // 
            // grpBoxAcFreqIGPlus
            // 
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label35);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label36);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label37);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label38);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.textBox4);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.textBox5);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label34);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label16);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label19);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label20);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.label21);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.txtAcFreqCfgMaxIGPlus);
            this.grpBoxAcFreqIGPlus.Controls.Add(this.txtAcFreqCfgMinIGPlus);
            resources.ApplyResources(this.grpBoxAcFreqIGPlus, "grpBoxAcFreqIGPlus");
            this.grpBoxAcFreqIGPlus.Name = "grpBoxAcFreqIGPlus";
            this.grpBoxAcFreqIGPlus.TabStop = false;
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // textBox4
            // 
            resources.ApplyResources(this.textBox4, "textBox4");
            this.textBox4.Name = "textBox4";
            // 
            // textBox5
            // 
            resources.ApplyResources(this.textBox5, "textBox5");
            this.textBox5.Name = "textBox5";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // txtAcFreqCfgMaxIGPlus
            // 
            resources.ApplyResources(this.txtAcFreqCfgMaxIGPlus, "txtAcFreqCfgMaxIGPlus");
            this.txtAcFreqCfgMaxIGPlus.Name = "txtAcFreqCfgMaxIGPlus";
            this.txtAcFreqCfgMaxIGPlus.Leave += new System.EventHandler(this.txtAcFreqCfgMaxIGPlus_Leave);
            this.txtAcFreqCfgMaxIGPlus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcFreqCfgMaxIGPlus_KeyPress);
            this.txtAcFreqCfgMaxIGPlus.TextChanged += new System.EventHandler(this.txtAcFreqCfgMaxIGPlus_TextChanged);
            // 
            // txtAcFreqCfgMinIGPlus
            // 
            resources.ApplyResources(this.txtAcFreqCfgMinIGPlus, "txtAcFreqCfgMinIGPlus");
            this.txtAcFreqCfgMinIGPlus.Name = "txtAcFreqCfgMinIGPlus";
            this.txtAcFreqCfgMinIGPlus.Leave += new System.EventHandler(this.txtAcFreqCfgMinIGPlus_Leave);
            this.txtAcFreqCfgMinIGPlus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAcFreqCfgMinIGPlus_KeyPress);
            this.txtAcFreqCfgMinIGPlus.TextChanged += new System.EventHandler(this.txtAcFreqCfgMinIGPlus_TextChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabSetupMenu);
            this.tabControl1.Controls.Add(this.tabServiceMenu);
            this.tabControl1.Controls.Add(this.tabENS);
            this.tabControl1.Controls.Add(this.tabErrorCnt);
            this.tabControl1.Controls.Add(this.tabPowerModule);
            this.tabControl1.Controls.Add(this.tabServiceMenuBasic);
            this.tabControl1.Controls.Add(this.tabServiceMenuAdv);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabSetupMenu
            // 
            this.tabSetupMenu.BackColor = System.Drawing.Color.White;
            this.tabSetupMenu.Controls.Add(this.grpSetupMenu);
            resources.ApplyResources(this.tabSetupMenu, "tabSetupMenu");
            this.tabSetupMenu.Name = "tabSetupMenu";
            this.tabSetupMenu.UseVisualStyleBackColor = true;
            // 
            // tabServiceMenu
            // 
            this.tabServiceMenu.BackColor = System.Drawing.Color.White;
            this.tabServiceMenu.Controls.Add(this.grpServiceMenu);
            resources.ApplyResources(this.tabServiceMenu, "tabServiceMenu");
            this.tabServiceMenu.Name = "tabServiceMenu";
            this.tabServiceMenu.UseVisualStyleBackColor = true;
            // 
            // tabENS
            // 
            this.tabENS.BackColor = System.Drawing.Color.White;
            this.tabENS.Controls.Add(this.grpENS);
            resources.ApplyResources(this.tabENS, "tabENS");
            this.tabENS.Name = "tabENS";
            this.tabENS.UseVisualStyleBackColor = true;
            // 
            // tabErrorCnt
            // 
            this.tabErrorCnt.BackColor = System.Drawing.Color.White;
            this.tabErrorCnt.Controls.Add(this.grpErrCnt);
            resources.ApplyResources(this.tabErrorCnt, "tabErrorCnt");
            this.tabErrorCnt.Name = "tabErrorCnt";
            this.tabErrorCnt.UseVisualStyleBackColor = true;
            // 
            // tabPowerModule
            // 
            this.tabPowerModule.BackColor = System.Drawing.Color.White;
            this.tabPowerModule.Controls.Add(this.grpPowerRack);
            resources.ApplyResources(this.tabPowerModule, "tabPowerModule");
            this.tabPowerModule.Name = "tabPowerModule";
            this.tabPowerModule.UseVisualStyleBackColor = true;
            // 
            // tabServiceMenuBasic
            // 
            this.tabServiceMenuBasic.BackColor = System.Drawing.Color.White;
            this.tabServiceMenuBasic.Controls.Add(this.grpBoxServiceBasicIGPlus);
            resources.ApplyResources(this.tabServiceMenuBasic, "tabServiceMenuBasic");
            this.tabServiceMenuBasic.Name = "tabServiceMenuBasic";
            this.tabServiceMenuBasic.UseVisualStyleBackColor = true;
            // 
            // tabServiceMenuAdv
            // 
            this.tabServiceMenuAdv.BackColor = System.Drawing.Color.White;
            this.tabServiceMenuAdv.Controls.Add(this.grpBoxServiceAdvancedIGPlus);
            resources.ApplyResources(this.tabServiceMenuAdv, "tabServiceMenuAdv");
            this.tabServiceMenuAdv.Name = "tabServiceMenuAdv";
            this.tabServiceMenuAdv.UseVisualStyleBackColor = true;
            // 
            // frmToolsInverter1
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.txtBoxLogin);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cboInverter);
            this.KeyPreview = true;
            this.Name = "frmToolsInverter1";
            this.ShowIcon = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmToolsInverter_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmToolsInverter_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmToolsInverter_MouseDown);
            this.Load += new System.EventHandler(this.frmToolsInverter_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpBoxAcFreq.ResumeLayout(false);
            this.grpBoxAcFreq.PerformLayout();
            this.grpServiceMessage.ResumeLayout(false);
            this.grpServiceMessage.PerformLayout();
            this.grpMiscSettings.ResumeLayout(false);
            this.grpMiscSettings.PerformLayout();
            this.grpAcVolt.ResumeLayout(false);
            this.grpAcVolt.PerformLayout();
            this.grpImpedance.ResumeLayout(false);
            this.grpImpedance.PerformLayout();
            this.grpENSACVolt.ResumeLayout(false);
            this.grpENSACVolt.PerformLayout();
            this.grpENSACFreq.ResumeLayout(false);
            this.grpENSACFreq.PerformLayout();
            this.grpMisc.ResumeLayout(false);
            this.grpEarning.ResumeLayout(false);
            this.grpEarning.PerformLayout();
            this.grpSensorVals.ResumeLayout(false);
            this.grpSetupMenu.ResumeLayout(false);
            this.grpServiceMenu.ResumeLayout(false);
            this.grpBoxMinMaxVals.ResumeLayout(false);
            this.grpErrCnt.ResumeLayout(false);
            this.grpENS.ResumeLayout(false);
            this.grpPowerRack.ResumeLayout(false);
            this.grpPowerRack.PerformLayout();
            this.grpBoxServiceBasicIGPlus.ResumeLayout(false);
            this.grpBoxIsolation.ResumeLayout(false);
            this.grpBoxIsolation.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.grpBoxServiceAdvancedIGPlus.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grpAcVoltIGPlus.ResumeLayout(false);
            this.grpAcVoltIGPlus.PerformLayout();
            this.grpBoxAcFreqIGPlus.ResumeLayout(false);
            this.grpBoxAcFreqIGPlus.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabSetupMenu.ResumeLayout(false);
            this.tabServiceMenu.ResumeLayout(false);
            this.tabENS.ResumeLayout(false);
            this.tabErrorCnt.ResumeLayout(false);
            this.tabPowerModule.ResumeLayout(false);
            this.tabServiceMenuBasic.ResumeLayout(false);
            this.tabServiceMenuAdv.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
