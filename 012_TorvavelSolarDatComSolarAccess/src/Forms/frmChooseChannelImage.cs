/*
 * A fixed dialog for picking a picture file. Browse opens a file dialog and loads the chosen file
 * into the preview; only when that load succeeds does it record the path, show it and enable OK.
 * OK and Cancel close the dialog through their DialogResult values, and the caller reads ImagePath
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Lets the user pick the picture shown beside a sensor channel (frmNowSensor reads
    /// ImagePath as a file path when it names no embedded image). OK only after a picture that
    /// loads was chosen.
    /// </summary>
    public class frmChooseChannelImage : Form
    {
        private readonly PictureBox pictureBox;
        private readonly TextBox txtPath;
        private readonly Button btnBrowse;
        private readonly Button btnOK;
        private readonly Button btnCancel;
        /// <summary>
        /// Stays empty until a file loads, so a caller that reads ImagePath after a Cancel with no
        /// pick gets an empty string.
        /// </summary>
        private string imagePath = "";

        public frmChooseChannelImage()
        {
            ResourceText.InitializeResources();
            this.Text = ResourceText.GetString("ChooseImage");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(380, 230);

            pictureBox = new PictureBox { Location = new Point(12, 12), Size = new Size(128, 128), BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.Zoom };
            txtPath = new TextBox { Location = new Point(12, 152), Size = new Size(270, 20), ReadOnly = true };
            btnBrowse = new Button { Location = new Point(290, 150), Size = new Size(78, 24), Text = ResourceText.GetString("Browse") };
            // OK starts disabled so the dialog cannot return OK with an empty path;
            // btnBrowse_Click enables it.
            btnOK = new Button { Location = new Point(206, 194), Size = new Size(78, 24), Text = "OK", Enabled = false, DialogResult = DialogResult.OK };
            btnCancel = new Button { Location = new Point(290, 194), Size = new Size(78, 24), Text = ResourceText.GetString("Cancel"), DialogResult = DialogResult.Cancel };
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            this.Controls.AddRange(new Control[] { pictureBox, txtPath, btnBrowse, btnOK, btnCancel });
            // Enter and Esc map to OK and Cancel; Enter does nothing while OK is still disabled.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// The chosen picture file; empty until one was chosen.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // The label lists four extensions, while the pattern also matches .jpeg.
                dlg.Filter = ResourceText.GetString("ImageFiles") + " (*.bmp;*.gif;*.jpg;*.png)|*.bmp;*.gif;*.jpg;*.jpeg;*.png";
                // Cancelling the file dialog leaves the earlier pick, the preview and the OK state
                // as they were.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // Image.FromFile throws for a missing or unreadable picture, and the
                    // assignments below are then skipped, so the path and OK change only after the
                    // preview has loaded.
                    pictureBox.Image = Image.FromFile(dlg.FileName);
                    imagePath = dlg.FileName;
                    txtPath.Text = imagePath;
                    btnOK.Enabled = true;
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceText.GetString("FileNotFound"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
    }
}
