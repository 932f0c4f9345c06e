namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmSystemInformation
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSystemInformation));
            this.lblDaloId = new System.Windows.Forms.Label();
            this.lblDaloIdVal = new System.Windows.Forms.Label();
            this.lblPlatineVersion = new System.Windows.Forms.Label();
            this.lblPlatineVersionVal = new System.Windows.Forms.Label();
            this.lblSoftwareVersion = new System.Windows.Forms.Label();
            this.lblSoftwareVersionVal = new System.Windows.Forms.Label();
            this.btnDaloReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDaloId
            // 
            this.lblDaloId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblDaloId, "lblDaloId");
            this.lblDaloId.Name = "lblDaloId";
            // 
            // lblDaloIdVal
            // 
            this.lblDaloIdVal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblDaloIdVal, "lblDaloIdVal");
            this.lblDaloIdVal.Name = "lblDaloIdVal";
            // 
            // lblPlatineVersion
            // 
            this.lblPlatineVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblPlatineVersion, "lblPlatineVersion");
            this.lblPlatineVersion.Name = "lblPlatineVersion";
            // 
            // lblPlatineVersionVal
            // 
            this.lblPlatineVersionVal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblPlatineVersionVal, "lblPlatineVersionVal");
            this.lblPlatineVersionVal.Name = "lblPlatineVersionVal";
            // 
            // lblSoftwareVersion
            // 
            this.lblSoftwareVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSoftwareVersion, "lblSoftwareVersion");
            this.lblSoftwareVersion.Name = "lblSoftwareVersion";
            // 
            // lblSoftwareVersionVal
            // 
            this.lblSoftwareVersionVal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSoftwareVersionVal, "lblSoftwareVersionVal");
            this.lblSoftwareVersionVal.Name = "lblSoftwareVersionVal";
            // 
            // btnDaloReset
            // 
            this.btnDaloReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnDaloReset, "btnDaloReset");
            this.btnDaloReset.Name = "btnDaloReset";
            this.btnDaloReset.UseVisualStyleBackColor = false;
            this.btnDaloReset.Click += new System.EventHandler(this.btnDaloReset_Click);
            // 
            // frmSystemInformation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnDaloReset);
            this.Controls.Add(this.lblSoftwareVersionVal);
            this.Controls.Add(this.lblSoftwareVersion);
            this.Controls.Add(this.lblPlatineVersionVal);
            this.Controls.Add(this.lblPlatineVersion);
            this.Controls.Add(this.lblDaloIdVal);
            this.Controls.Add(this.lblDaloId);
            this.Name = "frmSystemInformation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSystemInformation_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSystemInformation_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmSystemInformation_MouseDown);
            this.Load += new System.EventHandler(this.frmSystemInformation_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblDaloId;
        private System.Windows.Forms.Label lblDaloIdVal;
        private System.Windows.Forms.Label lblPlatineVersion;
        private System.Windows.Forms.Label lblPlatineVersionVal;
        private System.Windows.Forms.Label lblSoftwareVersion;
        private System.Windows.Forms.Label lblSoftwareVersionVal;
        private System.Windows.Forms.Button btnDaloReset;
    }
}
