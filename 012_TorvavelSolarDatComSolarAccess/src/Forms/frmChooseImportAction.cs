/*
 * A choice dialog built in code. The caller fills ChoosableSystems before showing it; Load copies
 * that list into the combo box and selects the first entry, and the append radio button enables
 * the combo. After the dialog closes, the caller reads Append and ChosenSystem; importing as new
 * is the preselected answer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Asked when plants that are imported share their datalogger with plants already in the
    /// database: import as a new plant, or append the data to one of those (ChosenSystem).
    /// </summary>
    public class frmChooseImportAction : Form
    {
        private readonly RadioButton rdBtnNew;
        private readonly RadioButton rdBtnAppend;
        private readonly ComboBox cboSystems;
        /// <summary>
        /// Read only when the form loads, so changes made to the list after Load do not reach the
        /// combo box.
        /// </summary>
        private List<DBPVSystem> choosableSystems = new List<DBPVSystem>();

        public frmChooseImportAction()
        {
            ResourceText.InitializeResources();
            this.Text = ResourceText.GetString("ChooseImportAction");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 150);

            rdBtnNew = new RadioButton { Location = new Point(12, 12), Size = new Size(330, 20), Text = ResourceText.GetString("ImportAsNewSystem"), Checked = true };
            rdBtnAppend = new RadioButton { Location = new Point(12, 40), Size = new Size(330, 20), Text = ResourceText.GetString("AppendToSystem") };
            // DisplayMember makes the list show each plant's Name property rather than its
            // ToString.
            cboSystems = new ComboBox { Location = new Point(30, 66), Size = new Size(312, 21), DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false, DisplayMember = "Name" };
            Button btnOK = new Button { Location = new Point(186, 112), Size = new Size(78, 24), Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Location = new Point(270, 112), Size = new Size(78, 24), Text = ResourceText.GetString("Cancel"), DialogResult = DialogResult.Cancel };
            // Only the append button is watched: checking either radio button unchecks the other,
            // so this one event covers both directions.
            rdBtnAppend.CheckedChanged += delegate { cboSystems.Enabled = rdBtnAppend.Checked; };
            this.Controls.AddRange(new Control[] { rdBtnNew, rdBtnAppend, cboSystems, btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Load += delegate
            {
                cboSystems.Items.Clear();
                foreach (DBPVSystem sys in choosableSystems)
                {
                    cboSystems.Items.Add(sys);
                }
                // With an empty list SelectedIndex stays at -1, and ChosenSystem returns null.
                if (cboSystems.Items.Count > 0)
                    cboSystems.SelectedIndex = 0;
            };
        }

        /// <summary>
        /// The plants the data may be appended to.
        /// </summary>
        public List<DBPVSystem> ChoosableSystems
        {
            get { return choosableSystems; }
            // A null list is replaced by an empty one so Load can iterate without a check.
            set { choosableSystems = value ?? new List<DBPVSystem>(); }
        }

        /// <summary>
        /// True when the data is to be appended to ChosenSystem.
        /// </summary>
        public bool Append
        {
            // Both conditions are needed: with no plant to choose, the data is imported as new
            // even when append was checked.
            get { return rdBtnAppend.Checked && cboSystems.SelectedItem != null; }
        }

        public DBPVSystem ChosenSystem
        {
            // Null when nothing is selected. It can hold a plant even when Append is false, so
            // check Append first.
            get { return cboSystems.SelectedItem as DBPVSystem; }
        }
    }
}
