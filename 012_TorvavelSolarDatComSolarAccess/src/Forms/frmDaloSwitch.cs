using System;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Summary description for frmDaloSwitch.
	/// </summary>
	public class frmDaloSwitch : System.Windows.Forms.Form
	{ 
        #region np. variable
        // <summary>
        // define constant value for disable window close button
        // </summary>
        private const int CP_NOCLOSE_BUTTON = 512;
        private string _systemName;
        private bool _newSystem;
        private bool _switchDalo;
        private bool _disconnectSystem;
        #endregion
        #region Java windows variable
        private System.Windows.Forms.Label lblUnknowDalo;
        private System.Windows.Forms.Button btnOkay;
        private System.Windows.Forms.RadioButton rdBtnNewSystem;
        private System.Windows.Forms.RadioButton rdBtnDaloSwitch;
        private System.Windows.Forms.RadioButton rdBtnDisconnectConnection;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        /// <summary>
        /// Only the designer's InitializeComponent runs here. systemName must be set before the
        /// form loads, because the Load handler reads it.
        /// </summary>
        public frmDaloSwitch()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// return newSystem radio button
		/// </summary>
		public bool newSystem
		{
			get
			{
				return this._newSystem;
			}
            set
            {
                this._newSystem = value;
            }
		}
		/// <summary>
		/// return switchDalo radio button
		/// </summary>
		public bool switchDalo
		{
			get
			{
				return this._switchDalo;
			}
            set
            {
                this._switchDalo = value;
            }
		}
		/// <summary>
		/// return disconnectSystem radio button
		/// </summary>
		public bool disconnectSystem
		{
			get
			{
				return this._disconnectSystem;
			}
            set
            {
                this._disconnectSystem = value;
            }
		}
		/// <summary>
		/// return system name which is disconnected or unknown
		/// </summary>
		public string systemName
		{
			get
			{
				return this._systemName;
			}
            set
            {
                this._systemName = value;
            }
		}
		/// <summary>
		/// form is loaded
		/// </summary>
		/// <param name="sender">object sender</param>
		/// <param name="e">event handler</param>
		private void frmDaloSwitch_Load(object sender, System.EventArgs e)
		{
			ResourceText.InitializeResources();
            // Resources must be initialized before GetString is called. The daloSwitch text is a
            // format string that receives systemName, so the switch option names the system. A
            // null systemName is formatted as an empty string.
            this.rdBtnDaloSwitch.Text = string.Format(ResourceText.GetString("daloSwitch"), this.systemName);
		}
		/// <summary>
		/// overrride CreateParams is to disable the windows close button
		/// </summary>
		protected override CreateParams CreateParams  
		{ 
			get  
			{ 
				CreateParams cp = base.CreateParams; 
				// The flag is ORed into the existing class style so the base styles are kept and
				// only the window's close button is disabled. The user then leaves through Okay,
				// which records the chosen option.
				cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON; 
				return cp;
			}
		}
		/// <summary>
		/// rdBtnDisconnectConnection is checked
		/// </summary>
		/// <param name="sender">object sender</param>
		/// <param name="e">event handler</param>
		private void rdBtnDisconnectConnection_CheckedChanged(object sender, System.EventArgs e)
		{
		}
        /// <summary>
        /// Okay button is clicked
        /// assign radio button to property
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event handler</param>
        private void btnOkay_Click(object sender, System.EventArgs e)
        {
            // The three radio buttons share one container, so at most one is checked and at most
            // one flag is set. Disconnect is checked by default in the designer, so an unchanged
            // dialog reports disconnectSystem. No branch here clears a flag.
            if(this.rdBtnDaloSwitch.Checked)
            {
                this.switchDalo = true;
            }
            else if(this.rdBtnDisconnectConnection.Checked)
            {
                this.disconnectSystem = true;
            }
            else if(this.rdBtnNewSystem.Checked)
            {
                this.newSystem = true;
            }
            // The flags are set before Close, so a caller reads them once the dialog has closed.
            Close();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDaloSwitch));
            this.lblUnknowDalo = new System.Windows.Forms.Label();
            this.btnOkay = new System.Windows.Forms.Button();
            this.rdBtnNewSystem = new System.Windows.Forms.RadioButton();
            this.rdBtnDaloSwitch = new System.Windows.Forms.RadioButton();
            this.rdBtnDisconnectConnection = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblUnknowDalo
            // 
            resources.ApplyResources(this.lblUnknowDalo, "lblUnknowDalo");
            this.lblUnknowDalo.Name = "lblUnknowDalo";
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.Name = "btnOkay";
            this.btnOkay.UseVisualStyleBackColor = true;
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
            // 
            // rdBtnNewSystem
            // 
            resources.ApplyResources(this.rdBtnNewSystem, "rdBtnNewSystem");
            this.rdBtnNewSystem.Name = "rdBtnNewSystem";
            this.rdBtnNewSystem.TabStop = true;
            this.rdBtnNewSystem.UseVisualStyleBackColor = true;
            // 
            // rdBtnDaloSwitch
            // 
            resources.ApplyResources(this.rdBtnDaloSwitch, "rdBtnDaloSwitch");
            this.rdBtnDaloSwitch.Name = "rdBtnDaloSwitch";
            this.rdBtnDaloSwitch.UseVisualStyleBackColor = true;
            // 
            // rdBtnDisconnectConnection
            // 
            this.rdBtnDisconnectConnection.Checked = true;
            resources.ApplyResources(this.rdBtnDisconnectConnection, "rdBtnDisconnectConnection");
            this.rdBtnDisconnectConnection.Name = "rdBtnDisconnectConnection";
            this.rdBtnDisconnectConnection.TabStop = true;
            this.rdBtnDisconnectConnection.UseVisualStyleBackColor = true;
            this.rdBtnDisconnectConnection.CheckedChanged += new System.EventHandler(this.rdBtnDisconnectConnection_CheckedChanged);
            // 
            // frmDaloSwitch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rdBtnDisconnectConnection);
            this.Controls.Add(this.rdBtnDaloSwitch);
            this.Controls.Add(this.rdBtnNewSystem);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.lblUnknowDalo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDaloSwitch";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmDaloSwitch_Load);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
