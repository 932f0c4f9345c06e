/*
 * A password prompt dialog. The caller sets Password and SavePassword before showing it, and on
 * Load they pre-fill the text box and the check box. OK copies the typed text back into Password
 * and closes with DialogResult.OK. Ticking the box updates SavePassword at once, so it can change
 * even when the dialog is cancelled. Enter and Escape map to OK and Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.ComponentModel;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
    /// <summary>
    /// Summary description for FormCheckPassword.
    /// </summary>
    public class frmCheckPassword : System.Windows.Forms.Form {
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtBoxPassword;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.CheckBox chkBoxSavePassword;
        private string m_password;
        private bool m_SavePassword;
        
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCheckPassword));
            this.txtBoxPassword = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.chkBoxSavePassword = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtBoxPassword
            // 
            resources.ApplyResources(this.txtBoxPassword, "txtBoxPassword");
            this.txtBoxPassword.Name = "txtBoxPassword";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // chkBoxSavePassword
            // 
            resources.ApplyResources(this.chkBoxSavePassword, "chkBoxSavePassword");
            this.chkBoxSavePassword.Name = "chkBoxSavePassword";
            this.chkBoxSavePassword.UseVisualStyleBackColor = true;
            this.chkBoxSavePassword.CheckedChanged += new System.EventHandler(this.chkBoxSavePassword_CheckedChanged);
            // 
            // frmCheckPassword
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkBoxSavePassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtBoxPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCheckPassword";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmCheckPassword_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
        public string Password {
            get {
                return m_password;
            }
            set {
                m_password = value;
            }
        }
        
        public bool SavePassword {
            get {
                return m_SavePassword;
            }
            set {
                m_SavePassword = value;
            }
        }
        
        #region *** construction ***
        public frmCheckPassword() {
            InitializeComponent();
        }
        #endregion
        
        #region *** win forms - events ***
        
        /// <summary>
        /// Password is written only here, so after Cancel it still holds whatever the caller set
        /// before showing the dialog.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e) {
            this.Password = txtBoxPassword.Text;
        }
        
        private void chkBoxSavePassword_CheckedChanged(object sender, System.EventArgs e) {
            SavePassword = chkBoxSavePassword.Checked;
        }
        
        /// <summary>
        /// Reads the values the caller stored through the properties, so they must be set before
        /// the dialog is shown.
        /// </summary>
        private void frmCheckPassword_Load(object sender, System.EventArgs e) {
            
            if ((Password != null)) {
                // Only trailing spaces are removed, for example "secret  " shows as "secret"; a
                // null Password leaves the box empty.
                txtBoxPassword.Text = Password.TrimEnd(' ');
            }
            // Only ticks the box; when SavePassword is false the box keeps its designer default.
            if (SavePassword) {
                chkBoxSavePassword.Checked = true;
            }
        }
        #endregion
    }
}
