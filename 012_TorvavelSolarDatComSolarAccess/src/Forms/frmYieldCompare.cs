/*
 * Lets the user edit the peak power of each inverter of a PV system and, when ActiveNecessary is
 * set, whether each inverter is monitored, then writes the edits back to the system on OK. The
 * caller must set PvSystem and ActiveNecessary before the form loads. Load adds one grid row per
 * inverter, in list order. Clicking a row copies its values into txtBoxPvPower and cboActive, and
 * the two link labels push those values back into the selected rows. btnOK_Click maps grid row i
 * back to InverterDevices[i].
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.MessageFactory;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;


using log4net;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmYieldCompare : Form
    {

        #region Private instance variables
        /// <summary>
        /// When false, the yield column and its controls are removed or hidden, and IsMonitored is
        /// never read or written.
        /// </summary>
        private bool m_AcitveNecessary;
        private DBPVSystem m_PvSystem;
        /// <summary>
        /// Culture number format captured at Load; btnOK_Click uses it to parse the energy cells
        /// that Load filled with current-culture ToString output.
        /// </summary>
        private NumberFormatInfo ni;

        #endregion

        #region Constructor
        public frmYieldCompare()
        {
            InitializeComponent();
        }
        #endregion

        #region Public instance properties

        /// <summary>
        /// Read by Load to pick the layout, so it must be set before the form is shown; handlers
        /// that touch YieldColumn check it because the column may have been removed.
        /// </summary>
        public bool ActiveNecessary
        {
            get { return m_AcitveNecessary; }
            set { m_AcitveNecessary = value; }
        }

        /// <summary>
        /// Dereferenced without a null check by Load and btnOK_Click, so it must be set before
        /// showing the form.
        /// </summary>
        public DBPVSystem PvSystem
        {
            get { return m_PvSystem; }
            set { m_PvSystem = value; }
        }

        #endregion

        #region Private instance methods

        /// <summary>
        /// Change the position and the size of the boxes if the plant is not monitored
        /// </summary>
        private void AdaptPositionAndSizes()
        {
            // The column is removed rather than hidden, so any later lookup of "YieldColumn" cells
            // would fail; every such access is guarded by ActiveNecessary.
            dataGridViewInverters.Columns.Remove("YieldColumn");
            lblYieldCompare.Visible = false;
            cboActive.Visible = false;
            linkLblAccecptActive.Visible = false;
            Text = string.Format("{0} - {1}", ResourceText.GetString("PvPower"), PvSystem.Name);

            // The grid is fixed at 290 wide, and the buttons, text box, link and form are moved or
            // shrunk by the same 105 pixels to close the gap left by the removed column and hidden
            // controls.
            dataGridViewInverters.Size = new Size(new Point(290, dataGridViewInverters.Size.Height));

            btnOK.Location = new Point(btnOK.Location.X - 105, btnOK.Location.Y);
            btnCancel.Location = new Point(btnCancel.Location.X - 105, btnCancel.Location.Y);
            txtBoxPvPower.Location = new Point(txtBoxPvPower.Location.X - 105, txtBoxPvPower.Location.Y);
            linkLblAccecpt.Location = new Point(linkLblAccecpt.Location.X - 105, linkLblAccecpt.Location.Y);
            Size = new Size(new Point(Size.Width - 105, Size.Height));
        }
      #endregion

        #region Private event handling

        /// <summary>
        /// Load the inverters in the data form
        /// </summary>
        private void frmYieldCompare_Load(object sender, EventArgs e)
        {
            ni = Thread.CurrentThread.CurrentCulture.NumberFormat;
            ResourceText.InitializeResources();
            if (ActiveNecessary == false)
            {
                AdaptPositionAndSizes();
            }
            // i is the index of the row just added, which keeps row i paired with
            // InverterDevices[i] for btnOK_Click.
            int i = 0;
            try
            {
               
                foreach (DBDevice inverter in PvSystem.InverterDevices)
                {
                    dataGridViewInverters.Rows.Add();
                    dataGridViewInverters.Rows[i].Cells["InverterColumn"].Value = string.Format("{0} {1} ({2})", ResourceText.GetString("frmMain.Inverter"), inverter.NameIndex.ToString(), inverter.DeviceDescription);
                    dataGridViewInverters.Rows[i].Cells["EnergyColumn"].Value = inverter.KWPeak.ToString();
                    if (ActiveNecessary)
                    {
                        if (inverter.IsMonitored)
                            dataGridViewInverters.Rows[i].Cells["YieldColumn"].Value = true;
                        else
                            dataGridViewInverters.Rows[i].Cells["YieldColumn"].Value = false;

                    }
                    i++;
                }
 
            }
            catch (Exception)
            {
                // Any exception while filling ends loading quietly, keeping the rows already
                // added.
                return;
            }
        }

        /// <summary>
        /// set the values in each inverter
        /// </summary>
        private void linkLblAccecpt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With FullRowSelect, selecting a row selects all its cells, so the text is copied as
            // a string into the energy cell of every selected row.
            foreach (DataGridViewRow row in dataGridViewInverters.Rows)
            {
                if (row.Cells["EnergyColumn"].Selected)
                {
                    row.Cells["EnergyColumn"].Value = txtBoxPvPower.Text;
                }
            }
        }

        private void linkLblAccecptActive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewInverters.Rows)
            {
                if (row.Cells["YieldColumn"].Selected)
                {
                    // Index 0 means checked; index 1, or -1 when nothing is chosen, means
                    // unchecked, matching the mapping in CellValueChanged and CellClick.
                    row.Cells["YieldColumn"].Value = (cboActive.SelectedIndex == 0);
                }
            }

        }

        /// <summary>
        /// A modification in the box of data and so on the textBox value is updated
        /// </summary>
        private void dataGridViewInverters_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Ties the editing text box to the same key filter as txtBoxPvPower and mirrors its
            // text there while the user types.
            TextBox textBox = e.Control as TextBox;
            textBox.KeyPress += new KeyPressEventHandler(txtBox_KeyPress);
            textBox.TextChanged += new EventHandler(textBox_TextChanged);
        }


        /// <summary>
        /// Update of the textbox value when the box of value is change
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            txtBoxPvPower.Text = textBox.Text;

        }

        /// <summary>
        /// Verify if it's a number
        /// </summary>
        private void txtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys that GeneralMethod.IsNumeric rejects are marked handled so they never reach the
            // text.
            if (!GeneralMethod.IsNumeric(e.KeyChar))
                e.Handled = true;
        }

        /// <summary>
        /// To verify if it's a number
        /// </summary>
        private void txtBoxPvPower_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsNumeric(e.KeyChar))
                e.Handled = true;
        }
        private void dataGridViewInverters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing as soon as the cell is dirty makes a checkbox toggle raise
            // CellValueChanged at once, instead of when the cell loses focus, so cboActive follows
            // each click.
            if (dataGridViewInverters.IsCurrentCellDirty)
            {
                dataGridViewInverters.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        
        }

        private void dataGridViewInverters_CellValueChanged_1(object sender, DataGridViewCellEventArgs e)
        {
            // Column 2 is YieldColumn in the designer's column order; RowIndex -1 is the header. A
            // null cell value counts as unchecked.
            if (e.ColumnIndex == 2 && e.RowIndex >= 0)
            {
                DataGridViewCheckBoxCell cellChk = dataGridViewInverters["YieldColumn", e.RowIndex] as DataGridViewCheckBoxCell;
                bool flag = cellChk != null && cellChk.Value != null && (bool)(cellChk.Value);
                if (flag)
                    cboActive.SelectedIndex = 0;
                else
                    cboActive.SelectedIndex = 1;
            }
        }

        private void dataGridViewInverters_CellClick_1(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            DataGridViewRow row = dataGridViewInverters.Rows[e.RowIndex];
            // Energy cells hold strings, both from Load and from text edits, so this cast matches
            // what the grid stores.
            txtBoxPvPower.Text = (string)row.Cells["EnergyColumn"].Value;
            if (ActiveNecessary)
            {


                if ((bool)row.Cells["YieldColumn"].Value)
                    cboActive.SelectedIndex = 0;
                else
                    cboActive.SelectedIndex = 1;
            }

        }

        //Apply the changes to the inverters
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The flag is set to true whether or not any row below is applied successfully.
            PvSystem.IsYieldServiceActive = true;
            for (int i = 0; i < dataGridViewInverters.Rows.Count; i++)
            {
                try
                {
                    DBDevice inverter;
                    inverter = PvSystem.InverterDevices[i];
                    // For example, with a comma decimal separator, "4,5" parses to 4.5; a null
                    // cell gives 0, and unparsable text throws, so the catch below skips that row.
                    inverter.KWPeak = Convert.ToDouble(dataGridViewInverters.Rows[i].Cells["EnergyColumn"].Value, ni);
                    if (ActiveNecessary)
                    {
                        inverter.IsMonitored = (bool)(dataGridViewInverters.Rows[i].Cells["YieldColumn"].Value);
                    }
                }
                catch (Exception)
                {
                    // A failing row leaves its inverter's remaining fields unchanged and moves on;
                    // if the parse succeeded but the monitored cast failed, the new KWPeak is
                    // already stored.
                    continue;
                }
            }
        }

        #endregion
    }
}
