/*
 * Lets the user pick a picture file, previews it, and writes the choice to the user setting
 * StartsiteImage only when Save is pressed; choosing or resetting only change imageFile and the
 * preview.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Edits the start page (toolbar "Start page" in the administration): the user picks the
	/// picture that frmStartsiteSolarAccess shows (user setting StartsiteImage) or goes back to
	/// the built-in one.
	/// </summary>
	public class frmStartsiteSolarAccessModifiy : Form
	{
		private Label lblTitle;
		private PictureBox pictureBoxPreview;
		private Button btnChoose;
		private Button btnDefault;
		private Button btnSave;
		private OpenFileDialog openFileDialogImage;

		private Properties.Settings userSettings;
		private string imageFile;

		public frmStartsiteSolarAccessModifiy()
		{
			InitializeComponent();
			userSettings = new Properties.Settings();
			imageFile = userSettings.StartsiteImage;
			ShowPreview();
		}

		private void ShowPreview()
		{
			// The old bitmap is taken out and disposed before the next is loaded, so its memory
			// and the file it was read from are released.
			Image old = pictureBoxPreview.Image;
			pictureBoxPreview.Image = null;
			if (old != null)
				old.Dispose();

			if (!string.IsNullOrEmpty(imageFile))
			{
				try
				{
					// An unreadable file leaves the preview blank, but imageFile keeps the path,
					// so Save would still store it.
					pictureBoxPreview.Image = new Bitmap(imageFile);
				}
				catch (Exception)
				{
					// image not readable: no preview
				}
			}
		}

		private void btnChoose_Click(object sender, EventArgs e)
		{
			if (openFileDialogImage.ShowDialog(this) == DialogResult.OK)
			{
				imageFile = openFileDialogImage.FileName;
				ShowPreview();
			}
		}

		private void btnDefault_Click(object sender, EventArgs e)
		{
			// An empty file name blanks the preview, and saving then stores the empty value.
			imageFile = "";
			ShowPreview();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			userSettings.StartsiteImage = imageFile;
			userSettings.Save();
			MessageBox.Show(ResourceText.GetString("StartsiteSaved"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.pictureBoxPreview = new PictureBox();
			this.btnChoose = new Button();
			this.btnDefault = new Button();
			this.btnSave = new Button();
			this.openFileDialogImage = new OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(400, 28);
			this.lblTitle.Text = ResourceText.GetString("StartsiteEdit");
			// 
			// pictureBoxPreview
			// 
			this.pictureBoxPreview.BorderStyle = BorderStyle.FixedSingle;
			this.pictureBoxPreview.Location = new Point(12, 48);
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.Size = new Size(320, 240);
			this.pictureBoxPreview.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBoxPreview.TabStop = false;
			// 
			// btnChoose
			// 
			this.btnChoose.Location = new Point(348, 48);
			this.btnChoose.Name = "btnChoose";
			this.btnChoose.Size = new Size(160, 26);
			this.btnChoose.Text = ResourceText.GetString("StartsiteChooseImage");
			this.btnChoose.Click += new EventHandler(this.btnChoose_Click);
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new Point(348, 82);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new Size(160, 26);
			this.btnDefault.Text = ResourceText.GetString("StartsiteDefaultImage");
			this.btnDefault.Click += new EventHandler(this.btnDefault_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new Point(348, 262);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(160, 26);
			this.btnSave.Text = ResourceText.GetString("Save");
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			// 
			// openFileDialogImage
			// 
			this.openFileDialogImage.Filter = "Images (*.bmp;*.jpg;*.jpeg;*.gif;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.png";
			// 
			// frmStartsiteSolarAccessModifiy
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pictureBoxPreview);
			this.Controls.Add(this.btnChoose);
			this.Controls.Add(this.btnDefault);
			this.Controls.Add(this.btnSave);
			this.Name = "frmStartsiteSolarAccessModifiy";
			this.Text = ResourceText.GetString("StartsiteEdit");
			this.WindowState = FormWindowState.Maximized;
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
