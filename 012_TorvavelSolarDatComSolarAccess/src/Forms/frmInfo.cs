/*
 * Shows a fixed dialog with the product name from the text resources and the running assembly's
 * version; its one button serves as both Enter and Escape and returns OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Help > Info: the program's name and version.
	/// </summary>
	public class frmInfo : Form
	{
		private Label lblProduct;
		private Label lblVersion;
		private Button btnOK;

		public frmInfo()
		{
			InitializeComponent();
			lblVersion.Text = string.Format("{0} {1}", ResourceText.GetString("Softwareversion"), Assembly.GetExecutingAssembly().GetName().Version);
		}

		private void InitializeComponent()
		{
			this.lblProduct = new Label();
			this.lblVersion = new Label();
			this.btnOK = new Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblProduct.Location = new Point(12, 12);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new Size(296, 28);
			this.lblProduct.Text = ResourceText.GetString("Torvavel.SolarAccess");
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new Point(12, 48);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new Size(296, 20);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(233, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			// 
			// frmInfo
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(320, 115);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Info";
			this.ResumeLayout(false);
		}
	}
}
