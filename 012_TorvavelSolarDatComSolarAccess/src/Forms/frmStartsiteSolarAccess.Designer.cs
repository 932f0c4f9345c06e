namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmStartsiteSolarAccess
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStartsiteSolarAccess));
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            Dundas.Charting.WinControl.ChartArea chartArea2 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend2 = new Dundas.Charting.WinControl.Legend();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpBoxOverview = new System.Windows.Forms.GroupBox();
            this.lblOverallKWP = new System.Windows.Forms.Label();
            this.lblNoOfSystems = new System.Windows.Forms.Label();
            this.grpBoxActualMonth = new System.Windows.Forms.GroupBox();
            this.chartActualMonth = new Dundas.Charting.WinControl.Chart();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblMonthChartTitle = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.grpBoxPicture = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chartLastThreeDays = new Dundas.Charting.WinControl.Chart();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblThreeDaysChartTitle = new System.Windows.Forms.Label();
            this.backgrdWorkerMonth = new System.ComponentModel.BackgroundWorker();
            this.backgrdWorkerThreeDays = new System.ComponentModel.BackgroundWorker();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grpBoxOverview.SuspendLayout();
            this.grpBoxActualMonth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartActualMonth)).BeginInit();
            this.panel1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.grpBoxPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartLastThreeDays)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.grpBoxOverview);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.grpBoxActualMonth);
            // 
            // grpBoxOverview
            // 
            this.grpBoxOverview.Controls.Add(this.lblOverallKWP);
            this.grpBoxOverview.Controls.Add(this.lblNoOfSystems);
            resources.ApplyResources(this.grpBoxOverview, "grpBoxOverview");
            this.grpBoxOverview.Name = "grpBoxOverview";
            this.grpBoxOverview.TabStop = false;
            // 
            // lblOverallKWP
            // 
            resources.ApplyResources(this.lblOverallKWP, "lblOverallKWP");
            this.lblOverallKWP.Name = "lblOverallKWP";
            // 
            // lblNoOfSystems
            // 
            resources.ApplyResources(this.lblNoOfSystems, "lblNoOfSystems");
            this.lblNoOfSystems.Name = "lblNoOfSystems";
            // 
            // grpBoxActualMonth
            // 
            this.grpBoxActualMonth.Controls.Add(this.chartActualMonth);
            this.grpBoxActualMonth.Controls.Add(this.panel1);
            resources.ApplyResources(this.grpBoxActualMonth, "grpBoxActualMonth");
            this.grpBoxActualMonth.Name = "grpBoxActualMonth";
            this.grpBoxActualMonth.TabStop = false;
            // 
            // chartActualMonth
            // 
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea1.Name = "Default";
            this.chartActualMonth.ChartAreas.Add(chartArea1);
            resources.ApplyResources(this.chartActualMonth, "chartActualMonth");
            legend1.Name = "Default";
            this.chartActualMonth.Legends.Add(legend1);
            this.chartActualMonth.Name = "chartActualMonth";
            this.chartActualMonth.Palette = Dundas.Charting.WinControl.ChartColorPalette.None;
            this.chartActualMonth.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartActualMonth_MouseClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblMonthChartTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblMonthChartTitle
            // 
            resources.ApplyResources(this.lblMonthChartTitle, "lblMonthChartTitle");
            this.lblMonthChartTitle.ForeColor = System.Drawing.Color.Silver;
            this.lblMonthChartTitle.Name = "lblMonthChartTitle";
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.grpBoxPicture);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.groupBox1);
            // 
            // grpBoxPicture
            // 
            this.grpBoxPicture.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.grpBoxPicture, "grpBoxPicture");
            this.grpBoxPicture.Name = "grpBoxPicture";
            this.grpBoxPicture.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.SolarWeb;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chartLastThreeDays);
            this.groupBox1.Controls.Add(this.panel2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chartLastThreeDays
            // 
            chartArea2.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea2.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea2.Name = "Default";
            this.chartLastThreeDays.ChartAreas.Add(chartArea2);
            resources.ApplyResources(this.chartLastThreeDays, "chartLastThreeDays");
            legend2.Name = "Default";
            this.chartLastThreeDays.Legends.Add(legend2);
            this.chartLastThreeDays.Name = "chartLastThreeDays";
            this.chartLastThreeDays.Palette = Dundas.Charting.WinControl.ChartColorPalette.None;
            this.chartLastThreeDays.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartLastThreeDays_MouseClick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblThreeDaysChartTitle);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.ForeColor = System.Drawing.Color.Silver;
            this.panel2.Name = "panel2";
            // 
            // lblThreeDaysChartTitle
            // 
            resources.ApplyResources(this.lblThreeDaysChartTitle, "lblThreeDaysChartTitle");
            this.lblThreeDaysChartTitle.Name = "lblThreeDaysChartTitle";
            // 
            // backgrdWorkerMonth
            // 
            this.backgrdWorkerMonth.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgrdWorkerMonth_DoWork);
            this.backgrdWorkerMonth.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgrdWorkerMonth_RunWorkerCompleted);
            // 
            // backgrdWorkerThreeDays
            // 
            this.backgrdWorkerThreeDays.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgrdWorkerThreeDays_DoWork);
            this.backgrdWorkerThreeDays.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgrdWorkerThreeDays_RunWorkerCompleted);
            // 
            // frmStartsiteSolarAccess
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.splitContainer1);
            this.Name = "frmStartsiteSolarAccess";
            this.ShowIcon = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmStartsiteSolarAccess_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.grpBoxOverview.ResumeLayout(false);
            this.grpBoxOverview.PerformLayout();
            this.grpBoxActualMonth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartActualMonth)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.grpBoxPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartLastThreeDays)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox grpBoxOverview;
        private System.Windows.Forms.Label lblOverallKWP;
        private System.Windows.Forms.Label lblNoOfSystems;
        private System.Windows.Forms.GroupBox grpBoxActualMonth;
        private Dundas.Charting.WinControl.Chart chartActualMonth;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblMonthChartTitle;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox grpBoxPicture;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private Dundas.Charting.WinControl.Chart chartLastThreeDays;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblThreeDaysChartTitle;
        private System.ComponentModel.BackgroundWorker backgrdWorkerMonth;
        private System.ComponentModel.BackgroundWorker backgrdWorkerThreeDays;
    }
}
