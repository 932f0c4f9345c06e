namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
    partial class frmPark {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPark));
            Dundas.Charting.WinControl.ChartArea chartArea4 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownBtnSystems = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripBtnAutoscale = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnKwp = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnPrint = new System.Windows.Forms.ToolStripButton();
            this.lblChartTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnBackward = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnForward = new System.Windows.Forms.Button();
            this.dateTimePickerChart = new System.Windows.Forms.DateTimePicker();
            this.chartPark = new Dundas.Charting.WinControl.Chart();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartPark)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Controls.Add(this.lblChartTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownBtnSystems,
            this.toolStripBtnAutoscale,
            this.toolStripBtnKwp,
            this.toolStripBtnPrint});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripDropDownBtnSystems
            // 
            this.toolStripDropDownBtnSystems.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripDropDownBtnSystems, "toolStripDropDownBtnSystems");
            this.toolStripDropDownBtnSystems.Name = "toolStripDropDownBtnSystems";
            this.toolStripDropDownBtnSystems.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDropDownBtnSystems_DropDownItemClicked);
            // 
            // toolStripBtnAutoscale
            // 
            this.toolStripBtnAutoscale.CheckOnClick = true;
            this.toolStripBtnAutoscale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnAutoscale.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.skalierung_new;
            resources.ApplyResources(this.toolStripBtnAutoscale, "toolStripBtnAutoscale");
            this.toolStripBtnAutoscale.Name = "toolStripBtnAutoscale";
            // 
            // toolStripBtnKwp
            // 
            this.toolStripBtnKwp.CheckOnClick = true;
            this.toolStripBtnKwp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnKwp.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Normierung_new;
            resources.ApplyResources(this.toolStripBtnKwp, "toolStripBtnKwp");
            this.toolStripBtnKwp.Name = "toolStripBtnKwp";
            this.toolStripBtnKwp.CheckedChanged += new System.EventHandler(this.toolStripBtnKwp_CheckedChanged);
            // 
            // toolStripBtnPrint
            // 
            this.toolStripBtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnPrint.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.Drucken_new;
            resources.ApplyResources(this.toolStripBtnPrint, "toolStripBtnPrint");
            this.toolStripBtnPrint.Name = "toolStripBtnPrint";
            this.toolStripBtnPrint.Click += new System.EventHandler(this.toolStripBtnPrint_Click);
            // 
            // lblChartTitle
            // 
            resources.ApplyResources(this.lblChartTitle, "lblChartTitle");
            this.lblChartTitle.ForeColor = System.Drawing.Color.Red;
            this.lblChartTitle.Name = "lblChartTitle";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnBackward);
            this.panel2.Controls.Add(this.btnForward);
            this.panel2.Controls.Add(this.dateTimePickerChart);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            // chartPark
            // 
            chartArea4.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisX.MajorTickMark.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisX.MarksNextToAxis = false;
            chartArea4.AxisX.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisX.MinorTickMark.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisY.MajorTickMark.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisY.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisY.MinorTickMark.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.Name = "Default";
            this.chartPark.ChartAreas.Add(chartArea4);
            resources.ApplyResources(this.chartPark, "chartPark");
            legend1.Name = "Default";
            this.chartPark.Legends.Add(legend1);
            this.chartPark.Name = "chartPark";
            this.chartPark.Palette = Dundas.Charting.WinControl.ChartColorPalette.Excel;
            this.chartPark.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartPark_MouseClick);
            this.chartPark.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartPark_MouseMove);
            // 
            // frmPark
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.chartPark);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "frmPark";
            this.ShowIcon = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmPark_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartPark)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private Dundas.Charting.WinControl.Chart chartPark;
        private System.Windows.Forms.Label lblChartTitle;
        private System.Windows.Forms.DateTimePicker dateTimePickerChart;
        private System.Windows.Forms.Button btnForward;
        private System.Windows.Forms.Button btnBackward;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownBtnSystems;
        private System.Windows.Forms.ToolStripButton toolStripBtnAutoscale;
        private System.Windows.Forms.ToolStripButton toolStripBtnKwp;
        private System.Windows.Forms.ToolStripButton toolStripBtnPrint;
    }
}
