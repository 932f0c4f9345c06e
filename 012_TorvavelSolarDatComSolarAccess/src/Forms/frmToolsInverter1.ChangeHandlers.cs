/*
 * Tracks which settings the user edits on the setup, service, ENS and error counter tabs, checks
 * what is typed and sends two direct commands to the selected inverter. Every change handler
 * funnels into MarkChanged, which fills the shared changedControls collection with one key per
 * setting group and enables btnAccept. KeyPress handlers filter characters as they are typed, and
 * Leave handlers then correct the whole entry. For a min/max pair, the two bounds are also kept in
 * order. The error counter and signal card buttons first check the connection, then send a command
 * through node to the inverter picked in cboInverter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// The handlers of the setup, service, ENS and error counter tabs that the designer and the
    /// load methods wire. Like their IG Plus counterparts in frmToolsInverter1.IgPlusInputs.cs, a change
    /// records its ChangedControlStruct key once and enables Accept; KeyPress lets only digits
    /// (or a decimal separator) through; Leave clamps the entry to the device's limits.
    /// </summary>
    public partial class frmToolsInverter1 : Form
    {
        #region changes

        /// <summary>
        /// Each key is stored once as a byte, however many controls or edits hit it. Nothing here
        /// disables Accept again, so it stays enabled after the first change.
        /// </summary>
        private void MarkChanged(ChangedControlStruct key)
        {
            if (!changedControls.Contains((byte)key))
            {
                changedControls.Add((byte)key);
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// A sensor combo and its channel combo share one key, so changing either marks the same
        /// group; the same holds for the outside temperature, irradiation and energy use pairs
        /// below.
        /// </summary>
        private void cboPanelTemp_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_PANELTEMP);
        }

        private void cboPanelTempChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_PANELTEMP);
        }

        private void cboOutsideTemp_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_OUTSIDETEMP);
        }

        private void cboOutsideTempChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_OUTSIDETEMP);
        }

        private void cboIrradiation_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_IRRADIATION);
        }

        private void cboIrradiationChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_IRRADIATION);
        }

        /// <summary>
        /// cboEnergyUse
        /// </summary>
        private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_ENERGYUSE);
        }

        private void cboEnergyUseChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SKC_ENERGYUSE);
        }

        private void cboSMSMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.SMS);
        }

        /// <summary>
        /// The payment amount and the currency are recorded under two separate keys, CURENT and
        /// CUR_RUP_.
        /// </summary>
        private void txtPayment_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.CURENT);
        }

        private void cboCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.CUR_RUP_);
        }

        /// <summary>
        /// Both SelectedIndexChanged and TextChanged mark the currency, so typed text counts as a
        /// change as well as picking an entry.
        /// </summary>
        private void cboCurrency_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.CUR_RUP_);
        }

        private void cboBlMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.BL_MODE);
        }

        private void cboStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.STATUS);
        }

        private void cboIsolationWarning_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.WARNING_CFG);
        }

        private void cboENS_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.ENS_CMD);
        }

        /// <summary>
        /// The DC voltage and the fixed/MPP choice are sent together (DC_CFG).
        /// </summary>
        private void txtDcCfg_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.DC_CFG);
        }

        /// <summary>
        /// Switching between the two radio buttons raises CheckedChanged on both, one unchecking
        /// and one checking; MarkChanged ignores the second call for the same key.
        /// </summary>
        private void rdBtnFixesVoltage_CheckedChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.DC_CFG);
        }

        private void rdBtnMPP_CheckedChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.DC_CFG);
        }

        /// <summary>
        /// Both bounds of a pair map to one key, so editing either marks the whole pair.
        /// </summary>
        private void txtAcFreqCfgMin_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.AC_FRQ_CFG);
        }

        private void txtAcFreqCfgMax_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.AC_FRQ_CFG);
        }

        private void txtAcVoltCfgMin_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.AC_VOLT_CFG);
        }

        private void txtAcVoltCfgMax_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.AC_VOLT_CFG);
        }

        private void txtAcGriMonitorTime_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.AC_MON_TIME);
        }

        private void txtENSAcFreqCfgMin_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.ENS_ACFREQCFG);
        }

        private void txtENSAcFreqCfgMax_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.ENS_ACFREQCFG);
        }

        private void txtENSAcVoltCfgMin_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.ENS_ACVOLTCFG);
        }

        private void txtENSAcVoltCfgMax_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.ENS_ACVOLTCFG);
        }

        private void txtENSImpedance_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(ChangedControlStruct.ENS_DELTSAIMP);
        }

        #endregion

        #region key press

        /// <summary>
        /// Setting Handled stops the TextBox from inserting the character. GeneralMethod.IsNumeric
        /// decides by character code which keys pass, and keys such as Backspace that reach
        /// KeyPress are also subject to it. Pasted text does not go through KeyPress; the Leave
        /// clamps deal with that.
        /// </summary>
        private static void AllowNumeric(KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsNumeric((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Used for the frequency, impedance and payment boxes, which take fractional values. The
        /// voltage, DC and monitor time boxes use AllowNumeric instead.
        /// </summary>
        private static void AllowDecimal(KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void txtDcCfg_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowNumeric(e);
        }

        private void txtAcFreqCfgMin_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowDecimal(e);
        }

        private void txtAcFreqCfgMax_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowDecimal(e);
        }

        private void txtAcVoltCfgMin_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowNumeric(e);
        }

        private void txtAcVoltCfgMax_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowNumeric(e);
        }

        private void txtAcGriMonitorTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowNumeric(e);
        }

        private void txtENSAcFreqCfgMin_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowDecimal(e);
        }

        private void txtENSAcFreqCfgMax_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowDecimal(e);
        }

        private void txtENSAcVoltCfgMin_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowNumeric(e);
        }

        private void txtENSAcVoltCfgMax_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowNumeric(e);
        }

        private void txtENSImpedance_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowDecimal(e);
        }

        private void txtPayment_KeyPress(object sender, KeyPressEventArgs e)
        {
            AllowDecimal(e);
        }

        #endregion

        #region leave

        /// <summary>
        /// Keeps min and max within min..max of the limits and min below max (by step); text that
        /// cannot be read takes the limit of its own side.
        /// </summary>
        private void ClampMin(TextBox txtMin, TextBox txtMax, double limitMin, double limitMax, double step)
        {
            // Each check parses the text again after the previous check may have rewritten it, so
            // the order matters. With limits 200 and 260 and step 1: "190" becomes "200"; "260"
            // becomes "259"; if max then reads "250", the third check leaves 259 and sets max to
            // "260".
            try
            {
                if (Convert.ToDouble(txtMin.Text, ni) < limitMin)
                {
                    txtMin.Text = limitMin.ToString();
                }
                if (Convert.ToDouble(txtMin.Text, ni) >= limitMax)
                {
                    txtMin.Text = (limitMax - step).ToString();
                }
                // If the max box cannot be parsed, the exception lands in the catch and min is
                // reset to limitMin, even when min itself was valid.
                if (Convert.ToDouble(txtMin.Text, ni) >= Convert.ToDouble(txtMax.Text, ni))
                {
                    txtMax.Text = (Convert.ToDouble(txtMin.Text, ni) + step).ToString();
                }
            }
            catch (Exception)
            {
                // Empty or unreadable min text, including text pasted past the KeyPress filter,
                // falls back to the lower limit.
                txtMin.Text = limitMin.ToString();
            }
        }

        private void ClampMax(TextBox txtMin, TextBox txtMax, double limitMin, double limitMax, double step)
        {
            try
            {
                // A max at or below the lower limit resets both boxes to the lowest valid pair.
                // With limits 200 and 260 and step 1, a max of "150" gives min "200" and max
                // "201".
                if (Convert.ToDouble(txtMax.Text, ni) <= limitMin)
                {
                    txtMin.Text = limitMin.ToString();
                    txtMax.Text = (limitMin + step).ToString();
                }
                if (Convert.ToDouble(txtMax.Text, ni) > limitMax)
                {
                    txtMax.Text = limitMax.ToString();
                }
                // Max wins the ordering here: with max at 230 and min at 240, min becomes "229"
                // rather than max being raised.
                if (Convert.ToDouble(txtMax.Text, ni) <= Convert.ToDouble(txtMin.Text, ni))
                {
                    txtMin.Text = (Convert.ToDouble(txtMax.Text, ni) - step).ToString();
                }
            }
            catch (Exception)
            {
                // Unreadable max text, or an unreadable min during the third check, sets max to
                // the upper limit.
                txtMax.Text = limitMax.ToString();
            }
        }

        /// <summary>
        /// Clamps a single value to min..max; text that cannot be read takes min.
        /// </summary>
        private void Clamp(TextBox txt, double min, double max)
        {
            // The upper check reads the text already corrected by the lower check. With min 0 and
            // max 100, "-5" becomes "0" and "120" becomes "100"; unreadable text becomes min.
            try
            {
                if (Convert.ToDouble(txt.Text, ni) < min)
                {
                    txt.Text = min.ToString();
                }
                if (Convert.ToDouble(txt.Text, ni) > max)
                {
                    txt.Text = max.ToString();
                }
            }
            catch (Exception)
            {
                txt.Text = min.ToString();
            }
        }

        private void txtDcCfg_Leave(object sender, EventArgs e)
        {
            // The clamps write to Text, which raises TextChanged when the value actually differs,
            // so a corrected entry also marks its group changed.
            Clamp(txtDcCfg, DC_CFG_MIN, DC_CFG_MAX);
        }

        private void txtAcFreqCfgMin_Leave(object sender, EventArgs e)
        {
            // The step is the gap kept between min and max: 0.01 for the frequency pairs and 1 for
            // the voltage pairs.
            ClampMin(txtAcFreqCfgMin, txtAcFreqCfgMax, AC_FREQ_MIN, AC_FREQ_MAX, 0.01);
        }

        private void txtAcFreqCfgMax_Leave(object sender, EventArgs e)
        {
            ClampMax(txtAcFreqCfgMin, txtAcFreqCfgMax, AC_FREQ_MIN, AC_FREQ_MAX, 0.01);
        }

        private void txtAcVoltCfgMin_Leave(object sender, EventArgs e)
        {
            ClampMin(txtAcVoltCfgMin, txtAcVoltCfgMax, AC_VOLT_MIN, AC_VOLT_MAX, 1);
        }

        private void txtAcVoltCfgMax_Leave(object sender, EventArgs e)
        {
            ClampMax(txtAcVoltCfgMin, txtAcVoltCfgMax, AC_VOLT_MIN, AC_VOLT_MAX, 1);
        }

        private void txtAcGriMonitorTime_Leave(object sender, EventArgs e)
        {
            Clamp(txtAcGriMonitorTime, AC_GRID_MONITOR_TIME_MIN, AC_GRID_MONITOR_TIME_MAX);
        }

        private void txtENSAcFreqCfgMin_Leave(object sender, EventArgs e)
        {
            ClampMin(txtENSAcFreqCfgMin, txtENSAcFreqCfgMax, ENS_AC_FREQ_MIN, ENS_AC_FREQ_MAX, 0.01);
        }

        private void txtENSAcFreqCfgMax_Leave(object sender, EventArgs e)
        {
            ClampMax(txtENSAcFreqCfgMin, txtENSAcFreqCfgMax, ENS_AC_FREQ_MIN, ENS_AC_FREQ_MAX, 0.01);
        }

        private void txtENSAcVoltCfgMin_Leave(object sender, EventArgs e)
        {
            ClampMin(txtENSAcVoltCfgMin, txtENSAcVoltCfgMax, ENS_AC_VOLT_MIN, ENS_AC_VOLT_MAX, 1);
        }

        private void txtENSAcVoltCfgMax_Leave(object sender, EventArgs e)
        {
            ClampMax(txtENSAcVoltCfgMin, txtENSAcVoltCfgMax, ENS_AC_VOLT_MIN, ENS_AC_VOLT_MAX, 1);
        }

        private void txtENSImpedance_Leave(object sender, EventArgs e)
        {
            // Impedance has a fixed lower bound of 0; only the upper bound comes from a constant.
            Clamp(txtENSImpedance, 0, ENS_IMPEDANCE_MAX);
        }

        /// <summary>
        /// The payment per kWh cannot be negative; text that cannot be read becomes 0.
        /// </summary>
        private void txtPayment_Leave(object sender, EventArgs e)
        {
            // double.MaxValue gives the payment no practical upper bound; only the lower bound of
            // 0 and the unreadable-text case apply.
            Clamp(txtPayment, 0, double.MaxValue);
        }

        #endregion

        #region buttons

        /// <summary>
        /// The selected inverter as the only receiver.
        /// </summary>
        private ArrayList SelectedReceiver()
        {
            // A new list is built on each call. With no inverter selected, the cast yields null
            // and reading LnNodeInformation throws. Both callers run this inside their try blocks,
            // so that case ends in the "ChangesNotAssumed" message.
            ArrayList inv = new ArrayList();
            NodeInfoDisplayMember tmp = (NodeInfoDisplayMember)cboInverter.SelectedItem;
            inv.Add(tmp.LnNodeInformation);
            return inv;
        }

        /// <summary>
        /// Closes the window and opens it again for the same inverter: the values are read from
        /// the device again and unsent edits are dropped.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The current window closes before a new one is built, and the new form replaces
            // myInstance.
            this.Close();
            myInstance = new frmToolsInverter1();
            myInstance.MdiParent = frmMain.myInstance;
            // Node, Net, Receiver and LnDeviceType are copied before Show, so they are in place
            // when the new window's Load runs on that first Show.
            myInstance.Node = this.Node;
            myInstance.Net = this.Net;
            myInstance.Receiver = this.Receiver;
            myInstance.LnDeviceType = this.LnDeviceType;
            myInstance.Show();
        }

        /// <summary>
        /// Resets the min/max values, as the IG Plus button does.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Shares the handler of the IG Plus reset button, passing the same sender and
            // arguments through.
            button1_Click(sender, e);
        }

        /// <summary>
        /// Resets the error counters of the selected inverter and shows them again.
        /// </summary>
        private void btnErrCntReset_Click(object sender, EventArgs e)
        {
            // Without a connection, only the message is shown and no command is built or sent.
            if (!frmMain.myInstance.IsConnected(false))
            {
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The command reports success as a bool. A false result only shows the message and
                // does not skip the reload below.
                if (!this.node.CommandIgErrcntReset(SelectedReceiver()))
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // The counters are read again whether or not the reset succeeded, so the display
                // shows what the device now holds.
                loadErrcntValues();
            }
            catch (Exception ex)
            {
                log.Error("Error counter reset failed. " + ex.Message, ex);
                MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The cursor is restored on success, on failure and on an exception alike.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Switches the signal card's alarm: the button shows "Deactivate" while the alarm is on
        /// (see the F4 key), so a click then resets it, otherwise sets it.
        /// </summary>
        private void btnSignalCard_Click(object sender, EventArgs e)
        {
            if (!frmMain.myInstance.IsConnected(false))
            {
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                // The alarm state is held only in the button text, compared with the localized
                // "Deactivate" string. Any other text counts as "off" and leads to a set command.
                bool alarmOn = btnSignalCard.Text.Equals(ResourceText.GetString("Deactivate"));
                bool done = alarmOn
                    ? this.node.CommandIgSigCardResetAlarm(SelectedReceiver())
                    : this.node.CommandIgSigCardSetAlarm(SelectedReceiver());
                // The label flips only after the command succeeds, so on failure the button still
                // offers the same action for a retry. Unlike the error counter reset, no wait
                // cursor is shown here.
                if (done)
                {
                    btnSignalCard.Text = ResourceText.GetString(alarmOn ? "Activate" : "Deactivate");
                }
                else
                {
                    MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {
                log.Error("Signal card alarm failed. " + ex.Message, ex);
                MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Hidden toggle, as in the other tools windows: Ctrl+Shift, then a right click shows or
        /// hides the controller reset button.
        /// </summary>
        private void frmToolsInverter_MouseDown(object sender, MouseEventArgs e)
        {
            // shiftControl is set elsewhere by the key combination and cleared here. Each toggle
            // therefore needs the keys pressed again before the next right click.
            if ((e.Button == MouseButtons.Right) && shiftControl)
            {
                shiftControl = false;
                btnIgReset.Visible = !btnIgReset.Visible;
            }
        }

        #endregion

        /// <summary>
        /// True when the inverter being set up (Receiver, LnDeviceType) belongs to an IG Plus
        /// group of Devices.xml. A type the file does not know is no IG Plus.
        /// </summary>
        private bool CheckIfDeviceIsAIgPlus()
        {
            try
            {
                // The resources are initialized before Devices.xml is fetched from them by its
                // resource name.
                ResourceXML.InitializeResources();
                DeviceFactory df = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
                Device d = df.getDevice(receiver, LnDeviceType);
                // The match is by prefix, so any group whose name starts with
                // "Wechselrichter_IGPlus" counts. An unknown device or a device without a group
                // yields false rather than an exception.
                return d != null && d.Group != null && d.Group.StartsWith("Wechselrichter_IGPlus");
            }
            catch (Exception ex)
            {
                // Any failure while loading the XML or looking up the device is logged only as a
                // warning, and the inverter is treated as no IG Plus.
                log.Warn("Device type " + LnDeviceType + " not found. " + ex.Message);
                return false;
            }
        }
    }
}
