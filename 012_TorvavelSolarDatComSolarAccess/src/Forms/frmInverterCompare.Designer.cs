namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmInverterCompare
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInverterCompare));
            Dundas.Charting.WinControl.ChartArea chartArea4 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend2 = new Dundas.Charting.WinControl.Legend();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblChartTitle = new System.Windows.Forms.Label();
            this.chartInverterCompare = new Dundas.Charting.WinControl.Chart();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartInverterCompare)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblChartTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblChartTitle
            // 
            resources.ApplyResources(this.lblChartTitle, "lblChartTitle");
            this.lblChartTitle.ForeColor = System.Drawing.Color.Red;
            this.lblChartTitle.Name = "lblChartTitle";
            // 
            // chartInverterCompare
            // 
            chartArea4.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            chartArea4.AxisY.Title = "AC power [%]";
            chartArea4.Name = "Default";
            this.chartInverterCompare.ChartAreas.Add(chartArea4);
            resources.ApplyResources(this.chartInverterCompare, "chartInverterCompare");
            legend2.Name = "Default";
            this.chartInverterCompare.Legends.Add(legend2);
            this.chartInverterCompare.Name = "chartInverterCompare";
            this.chartInverterCompare.Palette = Dundas.Charting.WinControl.ChartColorPalette.Pastel;
            this.chartInverterCompare.PrePaint += new Dundas.Charting.WinControl.PaintEventHandler(this.chartInverterCompare_PrePaint_1);
            this.chartInverterCompare.GetToolTipText += new Dundas.Charting.WinControl.Chart.ToolTipEventHandler(this.chartInverterCompare_GetToolTipText);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmInverterCompare
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.chartInverterCompare);
            this.Controls.Add(this.panel1);
            this.Name = "frmInverterCompare";
            this.ShowIcon = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmInverterCompare_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartInverterCompare)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblChartTitle;
        private Dundas.Charting.WinControl.Chart chartInverterCompare;
        private System.Windows.Forms.Timer timer1;
    }
}
