namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmUnzipFiles
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUnzipFiles));
            this.progressBarUnzip = new System.Windows.Forms.ProgressBar();
            this.lblUnzip = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBarUnzip
            // 
            resources.ApplyResources(this.progressBarUnzip, "progressBarUnzip");
            this.progressBarUnzip.Name = "progressBarUnzip";
            // 
            // lblUnzip
            // 
            resources.ApplyResources(this.lblUnzip, "lblUnzip");
            this.lblUnzip.Name = "lblUnzip";
            // 
            // frmUnzipFiles
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUnzip);
            this.Controls.Add(this.progressBarUnzip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUnzipFiles";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmUnzipFiles_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar progressBarUnzip;
        private System.Windows.Forms.Label lblUnzip;
    }
}
