using Dundas.Charting.WinControl;
namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmArchiveInverter
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmArchiveInverter));
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            Dundas.Charting.WinControl.Title title1 = new Dundas.Charting.WinControl.Title();
            this.panelDateNav = new System.Windows.Forms.Panel();
            this.btnBackward = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnForward = new System.Windows.Forms.Button();
            this.dateTimePickerChart = new System.Windows.Forms.DateTimePicker();
            this.panelChart = new System.Windows.Forms.Panel();
            this.chartArchive = new Dundas.Charting.WinControl.Chart();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblChartTitle = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripBtnEnergy = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnCo2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnMoney = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitBtnIg = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitBtnSc = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitBtnChartArea = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripBtnDataPoints = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnAutomScala = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnKwp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtnPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnTextEditor = new System.Windows.Forms.ToolStripButton();
            this.timerFlyOver = new System.Windows.Forms.Timer(this.components);
            this.panelDateNav.SuspendLayout();
            this.panelChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartArchive)).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDateNav
            // 
            this.panelDateNav.Controls.Add(this.btnBackward);
            this.panelDateNav.Controls.Add(this.btnForward);
            this.panelDateNav.Controls.Add(this.dateTimePickerChart);
            resources.ApplyResources(this.panelDateNav, "panelDateNav");
            this.panelDateNav.Name = "panelDateNav";
            // 
            // btnBackward
            // 
            this.btnBackward.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnBackward, "btnBackward");
            this.btnBackward.ImageList = this.imageList1;
            this.btnBackward.Name = "btnBackward";
            this.btnBackward.UseVisualStyleBackColor = false;
            this.btnBackward.Click += new System.EventHandler(this.btnBackward_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Rechts.ico");
            this.imageList1.Images.SetKeyName(1, "Links.ico");
            this.imageList1.Images.SetKeyName(2, "CO2.ico");
            this.imageList1.Images.SetKeyName(3, "Geld.ico");
            this.imageList1.Images.SetKeyName(4, "Energie.ico");
            // 
            // btnForward
            // 
            this.btnForward.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.ImageList = this.imageList1;
            this.btnForward.Name = "btnForward";
            this.btnForward.UseVisualStyleBackColor = false;
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // dateTimePickerChart
            // 
            this.dateTimePickerChart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimePickerChart, "dateTimePickerChart");
            this.dateTimePickerChart.Name = "dateTimePickerChart";
            this.dateTimePickerChart.ValueChanged += new System.EventHandler(this.dateTimePickerChart_ValueChanged);
            // 
            // panelChart
            // 
            this.panelChart.Controls.Add(this.chartArchive);
            this.panelChart.Controls.Add(this.panel1);
            resources.ApplyResources(this.panelChart, "panelChart");
            this.panelChart.Name = "panelChart";
            // 
            // chartArchive
            // 
            this.chartArchive.BorderLineColor = System.Drawing.Color.Black;
            this.chartArchive.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            this.chartArchive.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;
            chartArea1.AxisX.Crossing = 0D;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea1.AxisX.MarksNextToAxis = false;
            chartArea1.AxisY.Crossing = 0D;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea1.AxisY2.LineColor = System.Drawing.Color.Transparent;
            chartArea1.Name = "Default";
            this.chartArchive.ChartAreas.Add(chartArea1);
            resources.ApplyResources(this.chartArchive, "chartArchive");
            legend1.BackColor = System.Drawing.Color.Transparent;
            legend1.BorderColor = System.Drawing.Color.White;
            legend1.Name = "Default";
            legend1.ShadowColor = System.Drawing.Color.White;
            legend1.ShadowOffset = 2;
            this.chartArchive.Legends.Add(legend1);
            this.chartArchive.Name = "chartArchive";
            this.chartArchive.Palette = Dundas.Charting.WinControl.ChartColorPalette.Custom;
            title1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            title1.Name = "Title1";
            this.chartArchive.Titles.Add(title1);
            this.chartArchive.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartArchive_MouseClick);
            this.chartArchive.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartArchive_MouseMove);
            this.chartArchive.MouseLeave += new System.EventHandler(this.chartArchive_MouseLeave);
            this.chartArchive.GetToolTipText += new Dundas.Charting.WinControl.Chart.ToolTipEventHandler(this.chartArchive_GetToolTipText);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblChartTitle);
            this.panel1.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblChartTitle
            // 
            resources.ApplyResources(this.lblChartTitle, "lblChartTitle");
            this.lblChartTitle.ForeColor = System.Drawing.Color.Red;
            this.lblChartTitle.Name = "lblChartTitle";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnEnergy,
            this.toolStripBtnCo2,
            this.toolStripBtnMoney,
            this.toolStripSeparator1,
            this.toolStripSplitBtnIg,
            this.toolStripSeparator2,
            this.toolStripSplitBtnSc,
            this.toolStripSeparator3,
            this.toolStripSplitBtnChartArea,
            this.toolStripBtnDataPoints,
            this.toolStripBtnAutomScala,
            this.toolStripBtnKwp,
            this.toolStripSeparator4,
            this.toolStripBtnPrint,
            this.toolStripBtnTextEditor});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripBtnEnergy
            // 
            this.toolStripBtnEnergy.Checked = true;
            this.toolStripBtnEnergy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripBtnEnergy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnEnergy.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Energie;
            resources.ApplyResources(this.toolStripBtnEnergy, "toolStripBtnEnergy");
            this.toolStripBtnEnergy.Name = "toolStripBtnEnergy";
            this.toolStripBtnEnergy.Tag = "0";
            this.toolStripBtnEnergy.Click += new System.EventHandler(this.toolStripBtnEnergy_Click);
            // 
            // toolStripBtnCo2
            // 
            this.toolStripBtnCo2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnCo2.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.CO2;
            resources.ApplyResources(this.toolStripBtnCo2, "toolStripBtnCo2");
            this.toolStripBtnCo2.Name = "toolStripBtnCo2";
            this.toolStripBtnCo2.Tag = "8";
            this.toolStripBtnCo2.Click += new System.EventHandler(this.toolStripBtnCo2_Click);
            // 
            // toolStripBtnMoney
            // 
            this.toolStripBtnMoney.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnMoney.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.ertrag;
            resources.ApplyResources(this.toolStripBtnMoney, "toolStripBtnMoney");
            this.toolStripBtnMoney.Name = "toolStripBtnMoney";
            this.toolStripBtnMoney.Tag = "6";
            this.toolStripBtnMoney.Click += new System.EventHandler(this.toolStripBtnMoney_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripSplitBtnIg
            // 
            this.toolStripSplitBtnIg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitBtnIg.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.WR_hinzufügen;
            resources.ApplyResources(this.toolStripSplitBtnIg, "toolStripSplitBtnIg");
            this.toolStripSplitBtnIg.Name = "toolStripSplitBtnIg";
            this.toolStripSplitBtnIg.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSplitButton1_DropDownItemClicked);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripSplitBtnSc
            // 
            this.toolStripSplitBtnSc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitBtnSc.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Kurve_hinzufügen;
            resources.ApplyResources(this.toolStripSplitBtnSc, "toolStripSplitBtnSc");
            this.toolStripSplitBtnSc.Name = "toolStripSplitBtnSc";
            this.toolStripSplitBtnSc.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSplitBtnSc_DropDownItemClicked);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripSplitBtnChartArea
            // 
            this.toolStripSplitBtnChartArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitBtnChartArea.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Diagramm_hinzufügen;
            resources.ApplyResources(this.toolStripSplitBtnChartArea, "toolStripSplitBtnChartArea");
            this.toolStripSplitBtnChartArea.Name = "toolStripSplitBtnChartArea";
            this.toolStripSplitBtnChartArea.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSplitBtnChartArea_DropDownItemClicked);
            // 
            // toolStripBtnDataPoints
            // 
            this.toolStripBtnDataPoints.Checked = true;
            this.toolStripBtnDataPoints.CheckOnClick = true;
            this.toolStripBtnDataPoints.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripBtnDataPoints.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnDataPoints.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Datenpunkte_hinzufügen;
            resources.ApplyResources(this.toolStripBtnDataPoints, "toolStripBtnDataPoints");
            this.toolStripBtnDataPoints.Name = "toolStripBtnDataPoints";
            this.toolStripBtnDataPoints.CheckedChanged += new System.EventHandler(this.toolStripBtnDataPoints_CheckedChanged);
            // 
            // toolStripBtnAutomScala
            // 
            this.toolStripBtnAutomScala.CheckOnClick = true;
            this.toolStripBtnAutomScala.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnAutomScala.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.skalierung;
            resources.ApplyResources(this.toolStripBtnAutomScala, "toolStripBtnAutomScala");
            this.toolStripBtnAutomScala.Name = "toolStripBtnAutomScala";
            this.toolStripBtnAutomScala.CheckStateChanged += new System.EventHandler(this.toolStripBtnAutomScala_CheckStateChanged);
            // 
            // toolStripBtnKwp
            // 
            this.toolStripBtnKwp.CheckOnClick = true;
            this.toolStripBtnKwp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnKwp.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Normierung;
            resources.ApplyResources(this.toolStripBtnKwp, "toolStripBtnKwp");
            this.toolStripBtnKwp.Name = "toolStripBtnKwp";
            this.toolStripBtnKwp.CheckedChanged += new System.EventHandler(this.toolStripBtnKwp_CheckedChanged);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripBtnPrint
            // 
            this.toolStripBtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnPrint.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.drucker;
            resources.ApplyResources(this.toolStripBtnPrint, "toolStripBtnPrint");
            this.toolStripBtnPrint.Name = "toolStripBtnPrint";
            this.toolStripBtnPrint.Click += new System.EventHandler(this.toolStripBtnPrint_Click);
            // 
            // toolStripBtnTextEditor
            // 
            this.toolStripBtnTextEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnTextEditor.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Texteditor;
            resources.ApplyResources(this.toolStripBtnTextEditor, "toolStripBtnTextEditor");
            this.toolStripBtnTextEditor.Name = "toolStripBtnTextEditor";
            this.toolStripBtnTextEditor.Click += new System.EventHandler(this.toolStripBtnTextEditor_Click);
            // 
            // timerFlyOver
            // 
            this.timerFlyOver.Tick += new System.EventHandler(this.timerFlyOver_Tick);
            // 
            // frmArchiveInverter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panelChart);
            this.Controls.Add(this.panelDateNav);
            this.Name = "frmArchiveInverter";
            this.ShowIcon = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmArchiveInverter_Load);
            this.panelDateNav.ResumeLayout(false);
            this.panelChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartArchive)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panelDateNav;
        private System.Windows.Forms.Panel panelChart;
        private System.Windows.Forms.DateTimePicker dateTimePickerChart;
        private System.Windows.Forms.Button btnForward;
        private System.Windows.Forms.Button btnBackward;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripBtnEnergy;
        private System.Windows.Forms.ToolStripButton toolStripBtnCo2;
        private System.Windows.Forms.ToolStripButton toolStripBtnMoney;
        private System.Windows.Forms.ToolStripButton toolStripBtnDataPoints;
        private System.Windows.Forms.ToolStripButton toolStripBtnAutomScala;
        private System.Windows.Forms.ToolStripButton toolStripBtnPrint;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitBtnIg;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitBtnSc;
        private System.Windows.Forms.ToolStripButton toolStripBtnKwp;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitBtnChartArea;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.Label lblChartTitle;
        private Chart chartArchive;
        private System.Windows.Forms.Timer timerFlyOver;
        private System.Windows.Forms.ToolStripButton toolStripBtnTextEditor;
    }
}
