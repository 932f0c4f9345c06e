using System;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Edits the note kept with a plant, a device or a channel (their Text), opened from the
    /// archive chart. The box starts with the note of the one target set; OK hands the edited
    /// text back in Txt, and the caller saves it.
    /// </summary>
    public class frmInfoText : Form
    {
        private readonly Label lblDescription;
        private readonly TextBox txtInfo;
        private DBChannelDescription curChannel;
        private DBDevice curDevice;
        private DBPVSystem curSystem;

        public frmInfoText()
        {
            ResourceText.InitializeResources();
            this.Text = ResourceText.GetString("Texteditor");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 260);

            lblDescription = new Label { Location = new Point(12, 12), Size = new Size(396, 20) };
            txtInfo = new TextBox { Location = new Point(12, 36), Size = new Size(396, 176), Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
            Button btnOK = new Button { Location = new Point(246, 224), Size = new Size(78, 24), Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Location = new Point(330, 224), Size = new Size(78, 24), Text = ResourceText.GetString("Cancel"), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { lblDescription, txtInfo, btnOK, btnCancel });
            this.CancelButton = btnCancel;
            this.Load += delegate
            {
                if (curChannel != null)
                    txtInfo.Text = curChannel.Text;
                else if (curDevice != null)
                    txtInfo.Text = curDevice.Text;
                else if (curSystem != null)
                    txtInfo.Text = curSystem.Text;
            };
        }

        public DBChannelDescription CurChannel
        {
            get { return curChannel; }
            set { curChannel = value; }
        }

        public DBDevice CurDevice
        {
            get { return curDevice; }
            set { curDevice = value; }
        }

        public DBPVSystem CurSystem
        {
            get { return curSystem; }
            set { curSystem = value; }
        }

        /// <summary>
        /// What the note belongs to, shown above the text (e.g. the chart's title).
        /// </summary>
        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        /// <summary>
        /// The edited note.
        /// </summary>
        public string Txt
        {
            get { return txtInfo.Text; }
            set { txtInfo.Text = value; }
        }
    }
}
