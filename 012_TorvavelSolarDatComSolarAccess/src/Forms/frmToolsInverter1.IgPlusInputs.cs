/*
 * Handles the IG Plus input events of the inverter tools form. Every edit handler adds a numeric
 * id to the shared changedControls list, skipping ids already present, and enables btnAccept.
 * KeyPress handlers drop characters that GeneralMethod rejects. Leave handlers clamp text back
 * into limit fields such as AC_VOLT_MIN/MAX and AC_FREQ_MIN/MAX. loadServiceValuesAdvancedIGPlus
 * fills those limits from the node when its tab is selected, and it detaches TextChanged handlers
 * while writing values, so loading alone never marks a control as changed. Both reset commands go
 * either to the inverters picked in frmInverterChoice or to the selected combo box inverter alone.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using log4net;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Plugin;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmToolsInverter1 : Form
    {
        /// <summary>
        /// One logger per declaring type, shared by all form instances through the static field.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sends the IG control reset. With several inverters it asks which ones to target first,
        /// and with a single inverter it targets that one directly. A false result and an exception
        /// both show the same abort message.
        /// </summary>
        private void btnIgReset_Click(object sender, EventArgs e)
        {
            // When no connection is reported, only a notice is shown and no command is sent.
            if (frmMain.myInstance.IsConnected(false))
            {
                if (this.cboInverter.Items.Count > 1)
                {
                    frmInverterChoice f = new frmInverterChoice();
                    f.AllInverters = new ArrayList();

                    // AllInverters is filled in the same order as the combo box items, so an index
                    // into the combo box addresses the same inverter in this list.
                    foreach (NodeInfoDisplayMember item in this.cboInverter.Items)
                    {
                        f.AllInverters.Add(item.LnNodeInformation);
                    }
                    // Drops the current inverter from the offered choices and preselects it below;
                    // e.g. items A, B, C with B selected (index 1) give AllInverters A, C and
                    // SelectedInverters B.
                    f.AllInverters.RemoveAt(this.cboInverter.SelectedIndex);

                    f.SelectedInverters = new ArrayList();
                    NodeInfoDisplayMember inverter = (NodeInfoDisplayMember)cboInverter.SelectedItem;
                    f.SelectedInverters.Add(inverter.LnNodeInformation);

                    // The command is sent only when the dialog returns OK; on any other result the
                    // dialog is just disposed.
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            if (this.node.CommandIgResetIgCtrl(f.ListBoxTag))
                            {
                                MessageBox.Show(ResourceText.GetString("Command.Successful"), ResourceText.GetString("Torvavel.SolarAccess"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    // Dispose runs on every dialog result, and the return keeps the
                    // single-inverter path below from sending the command a second time.
                    f.Dispose();
                    return;
                }

                // Reached only when the combo box holds at most one item, so the list contains
                // just the selected inverter.
                ArrayList inv = new ArrayList();
                NodeInfoDisplayMember tmp = (NodeInfoDisplayMember)cboInverter.SelectedItem;
                inv.Add(tmp.LnNodeInformation);
                try
                {
                    if (this.node.CommandIgResetIgCtrl(inv))
                    {
                        MessageBox.Show(ResourceText.GetString("Command.Successful"), ResourceText.GetString("Torvavel.SolarAccess"),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"),
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceText.GetString("Command.Abort"), ResourceText.GetString("Torvavel.SolarAccess"),
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Clears the shiftControl flag whenever any key is released on the form.
        /// </summary>
        private void frmToolsInverter_KeyUp(object sender, KeyEventArgs e)
        {
            this.shiftControl = false;
        }

        /// <summary>
        /// Uses id 16, which cboLTIGPlus_SelectedIndexChanged also uses, so changes in either combo
        /// box record a single entry.
        /// </summary>
        private void cboLT_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(16))
            {
                changedControls.Add(16);
            }
            btnAccept.Enabled = true;
        }

        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(17))
            {
                changedControls.Add(17);
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Id 5 is shared with both radio buttons below, so editing any of the three controls
        /// records one entry.
        /// </summary>
        private void txtBoxDCCfgIGPlus_TextChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(5))
            {
                changedControls.Add(5);
            }

            btnAccept.Enabled = true;
        }

        private void rdBtnFixedIGPlus_CheckedChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(5))
            {
                changedControls.Add(5);
            }
            btnAccept.Enabled = true;
        }

        private void rdBtnMPPIGPLus_CheckedChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(5))
            {
                changedControls.Add(5);
            }
            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Runs the same inverter selection flow as the IG reset but calls CommandIgMinMaxReset.
        /// Its result is not examined, and a failure is only logged, with no message box.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            if (this.cboInverter.Items.Count > 1)
            {
                frmInverterChoice f = new frmInverterChoice();
                f.AllInverters = new ArrayList();

                foreach (NodeInfoDisplayMember item in this.cboInverter.Items)
                {
                    f.AllInverters.Add(item.LnNodeInformation);
                }
                // Removes the current inverter by its combo box index, relying on the same item
                // order as in the IG reset handler.
                f.AllInverters.RemoveAt(this.cboInverter.SelectedIndex);

                f.SelectedInverters = new ArrayList();
                NodeInfoDisplayMember inverter = (NodeInfoDisplayMember)cboInverter.SelectedItem;
                f.SelectedInverters.Add(inverter.LnNodeInformation);

                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        this.node.CommandIgMinMaxReset(f.ListBoxTag);
                    }
                    catch (System.Exception)
                    {
                        log.Error("");
                    }
                }
                f.Dispose();
                return;
            }

            // Single-inverter path: only the selected inverter is sent.
            ArrayList inv = new ArrayList();
            NodeInfoDisplayMember tmp = (NodeInfoDisplayMember)cboInverter.SelectedItem;
            inv.Add(tmp.LnNodeInformation);
            try
            {
                this.node.CommandIgMinMaxReset(inv);
            }
            catch (System.Exception)
            {
                log.Error("");
            }
        }

        private void cboLTIGPlus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(16))
            {
                changedControls.Add(16);
            }

            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Setting Handled suppresses the key, so only characters accepted by IsNumeric reach the
        /// text box.
        /// </summary>
        private void txtBoxDCCfgIGPlus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsNumeric((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clamps the DC configuration value into DC_CFG_MIN..DC_CFG_MAX. Text that Convert.ToInt32
        /// cannot parse, such as "" (FormatException) or "99999999999" (OverflowException), falls
        /// into the catch and becomes DC_CFG_MIN.
        /// </summary>
        private void txtBoxDCCfgIGPlus_Leave(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToInt32(txtBoxDCCfgIGPlus.Text) < DC_CFG_MIN)
                {
                    txtBoxDCCfgIGPlus.Text = DC_CFG_MIN.ToString();
                }
                // Re-reads the text, because the check above may already have rewritten it.
                if (Convert.ToInt32(txtBoxDCCfgIGPlus.Text) > DC_CFG_MAX)
                {
                    txtBoxDCCfgIGPlus.Text = DC_CFG_MAX.ToString();
                }
            }
            catch (Exception)
            {
                txtBoxDCCfgIGPlus.Text = DC_CFG_MIN.ToString();
            }
        }

        /// <summary>
        /// Reads the advanced IG Plus settings from the node for receiver. Each read has its own
        /// try, so one failure leaves the other boxes loaded. The limit reads come first, because
        /// the Leave handlers clamp against the AC_* fields set here.
        /// </summary>
        private void loadServiceValuesAdvancedIGPlus()
        {
            // On a US device the maximum frequency box is disabled.
            if (CheckIfDeviceIsAUsDevice())
            {
                txtAcFreqCfgMaxIGPlus.Enabled = false;
            }

            try
            {
                // values[0] is the lower and values[1] the upper limit; e.g. {45, 55} gives a
                // caption ending in "(45 Hz - 55 Hz)" and sets AC_FREQ_MIN 45, AC_FREQ_MAX 55.
                float[] values = node.GetIgAcFreqLimit(receiver);
                this.grpBoxAcFreqIGPlus.Text = String.Format("{0} ({1} Hz - {2} Hz)", ResourceText.GetString("ACFrequency"), values[0], values[1]);

                AC_FREQ_MIN = values[0];
                AC_FREQ_MAX = values[1];
            }
            catch (Exception ex)
            {
                // On failure the caption and the AC_FREQ_* fields keep their previous values.
                log.Error("Error ACFreqLimit" + ex.Message, ex);
            }

            try
            {
                int[] values = node.GetIgAcVoltLimit(receiver);
                this.grpAcVoltIGPlus.Text = String.Format("{0} ({1} V - {2} V)", ResourceText.GetString("ACVoltage"), values[0], values[1]);

                AC_VOLT_MIN = values[0];
                AC_VOLT_MAX = values[1];
            }
            catch (Exception ex)
            {
                log.Error("Error ACVolatageLimit" + ex.Message, ex);
            }

            try
            {
                int[] values = node.GetIgAcVoltCfg(receiver);
                // The handler is detached while Text is set, so loading does not add id 7 or
                // enable btnAccept; removing a new delegate works because delegates compare by
                // target and method.
                this.txtAcVoltCfgMinIGPlus.TextChanged -= new EventHandler(txtAcVoltCfgMinIGPlus_TextChanged);
                this.txtAcVoltCfgMinIGPlus.Text = values[0].ToString();
                this.txtAcVoltCfgMinIGPlus.TextChanged += new EventHandler(txtAcVoltCfgMinIGPlus_TextChanged);

                this.txtAcVoltCfgMaxIGPlus.TextChanged -= new EventHandler(txtAcVoltCfgMaxIGPlus_TextChanged);
                this.txtAcVoltCfgMaxIGPlus.Text = values[1].ToString();
                this.txtAcVoltCfgMaxIGPlus.TextChanged += new EventHandler(txtAcVoltCfgMaxIGPlus_TextChanged);
            }
            catch (Exception ex)
            {
                // On failure both voltage boxes are cleared, again with their handlers detached.
                log.Error("Error in Netzspannung min/max" + ex.Message, ex);

                this.txtAcVoltCfgMinIGPlus.TextChanged -= new EventHandler(txtAcVoltCfgMinIGPlus_TextChanged);
                this.txtAcVoltCfgMinIGPlus.Text = "";
                this.txtAcVoltCfgMinIGPlus.TextChanged += new EventHandler(txtAcVoltCfgMinIGPlus_TextChanged);
                this.txtAcVoltCfgMaxIGPlus.TextChanged -= new EventHandler(txtAcVoltCfgMaxIGPlus_TextChanged);
                this.txtAcVoltCfgMaxIGPlus.Text = "";
                this.txtAcVoltCfgMaxIGPlus.TextChanged += new EventHandler(txtAcVoltCfgMaxIGPlus_TextChanged);
            }

            try
            {
                float[] values = node.GetIgAcFreqCfg(receiver);
                this.txtAcFreqCfgMinIGPlus.TextChanged -= new EventHandler(this.txtAcFreqCfgMinIGPlus_TextChanged);
                this.txtAcFreqCfgMinIGPlus.Text = values[0].ToString();
                this.txtAcFreqCfgMinIGPlus.TextChanged += new EventHandler(this.txtAcFreqCfgMinIGPlus_TextChanged);

                this.txtAcFreqCfgMaxIGPlus.TextChanged -= new EventHandler(this.txtAcFreqCfgMaxIGPlus_TextChanged);
                this.txtAcFreqCfgMaxIGPlus.Text = values[1].ToString();
                this.txtAcFreqCfgMaxIGPlus.TextChanged += new EventHandler(this.txtAcFreqCfgMaxIGPlus_TextChanged);
            }
            catch (Exception ex)
            {
                log.Error("Error in Netzfrequenz min/max" + ex.Message, ex);

                this.txtAcFreqCfgMinIGPlus.TextChanged -= new EventHandler(this.txtAcFreqCfgMinIGPlus_TextChanged);
                this.txtAcFreqCfgMinIGPlus.Text = "";
                this.txtAcFreqCfgMinIGPlus.TextChanged += new EventHandler(this.txtAcFreqCfgMinIGPlus_TextChanged);
                this.txtAcFreqCfgMaxIGPlus.TextChanged -= new EventHandler(this.txtAcFreqCfgMaxIGPlus_TextChanged);
                this.txtAcFreqCfgMaxIGPlus.Text = "";
                this.txtAcFreqCfgMaxIGPlus.TextChanged += new EventHandler(this.txtAcFreqCfgMaxIGPlus_TextChanged);
            }

            try
            {
                // Detached here, so loading neither records id 8 nor triggers the US-device
                // mirroring into the reconnect box.
                this.textAcGridMonitorTimeIGPlus.TextChanged -= new EventHandler(this.textAcGridMonitorTimeIGPlus_TextChanged);
                this.textAcGridMonitorTimeIGPlus.Text = node.GetIgAcGridMonitorTime(receiver).ToString();
                this.textAcGridMonitorTimeIGPlus.TextChanged += new EventHandler(this.textAcGridMonitorTimeIGPlus_TextChanged);
            }
            catch (Exception ex)
            {
                log.Error("Error in Netzüberwachungszeit" + ex.Message, ex);

                this.textAcGridMonitorTimeIGPlus.TextChanged -= new EventHandler(this.textAcGridMonitorTimeIGPlus_TextChanged);
                this.textAcGridMonitorTimeIGPlus.Text = "";
                this.textAcGridMonitorTimeIGPlus.TextChanged += new EventHandler(this.textAcGridMonitorTimeIGPlus_TextChanged);
            }

            try
            {
                // Same detach pattern for id 48, whose handler would otherwise mirror the value
                // into the grid monitor time box on US devices.
                this.txtBoxGridMonitorTimeReconnectIgPlus.TextChanged -= new EventHandler(this.txtBoxGridMonitorTimeReconnectIgPlus_TextChanged);
                this.txtBoxGridMonitorTimeReconnectIgPlus.Text = node.GetIgAcGridMonitorTimeReconnect(receiver).ToString();
                this.txtBoxGridMonitorTimeReconnectIgPlus.TextChanged += new EventHandler(this.txtBoxGridMonitorTimeReconnectIgPlus_TextChanged);
            }
            catch (Exception ex)
            {
                log.Error("Error in Monitor Time Reconnect" + ex.Message, ex);

                this.txtBoxGridMonitorTimeReconnectIgPlus.TextChanged -= new EventHandler(this.txtBoxGridMonitorTimeReconnectIgPlus_TextChanged);
                this.txtBoxGridMonitorTimeReconnectIgPlus.Text = "";
                this.txtBoxGridMonitorTimeReconnectIgPlus.TextChanged += new EventHandler(this.txtBoxGridMonitorTimeReconnectIgPlus_TextChanged);
            }
        }

        /// <summary>
        /// Id 7 is shared with the maximum voltage box, so the voltage pair counts as one change.
        /// </summary>
        private void txtAcVoltCfgMinIGPlus_TextChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(7))
            {
                changedControls.Add(7);
            }

            btnAccept.Enabled = true;
        }

        private void txtAcVoltCfgMinIGPlus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsNumeric((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Empty or non-numeric text becomes AC_VOLT_MIN; otherwise the minimum is clamped to
        /// AC_VOLT_MIN..AC_VOLT_MAX-1 and the maximum is pushed above it. With limits 180..260 and
        /// max 250, typing 270 gives min 259 and raises max to 260. These writes raise TextChanged,
        /// so they also record id 7.
        /// </summary>
        private void txtAcVoltCfgMinIGPlus_Leave(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtAcVoltCfgMinIGPlus.Text))
            {
                if (GeneralMethod.IsStringNumeric(txtAcVoltCfgMinIGPlus.Text))
                {
                    if (Convert.ToInt32(txtAcVoltCfgMinIGPlus.Text) < AC_VOLT_MIN)
                    {
                        txtAcVoltCfgMinIGPlus.Text = AC_VOLT_MIN.ToString();
                    }
                    if (Convert.ToInt32(txtAcVoltCfgMinIGPlus.Text) >= AC_VOLT_MAX)
                    {
                        txtAcVoltCfgMinIGPlus.Text = (AC_VOLT_MAX - 1).ToString();
                    }
                    // The maximum is adjusted only when it holds numeric text; an empty or
                    // non-numeric maximum is left for its own Leave handler.
                    if (!String.IsNullOrEmpty(txtAcVoltCfgMaxIGPlus.Text) && GeneralMethod.IsStringNumeric(txtAcVoltCfgMaxIGPlus.Text) && Convert.ToInt32(txtAcVoltCfgMinIGPlus.Text) >= Convert.ToInt32(txtAcVoltCfgMaxIGPlus.Text))
                    {
                        txtAcVoltCfgMaxIGPlus.Text = (Convert.ToInt32(txtAcVoltCfgMinIGPlus.Text) + 1).ToString();
                    }
                }
                else
                {
                    txtAcVoltCfgMinIGPlus.Text = AC_VOLT_MIN.ToString();
                }
            }
            else
            {
                txtAcVoltCfgMinIGPlus.Text = AC_VOLT_MIN.ToString();
            }
        }

        private void txtAcVoltCfgMaxIGPlus_TextChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(7))
            {
                changedControls.Add(7);
            }

            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Mirrors the minimum's rules. A max at or below AC_VOLT_MIN resets the pair to
        /// AC_VOLT_MIN and AC_VOLT_MIN+1, and a max above AC_VOLT_MAX is capped. A max at or below
        /// the min then pulls the min down: with limits 180..260 and min 230, typing 200 sets min
        /// to 199.
        /// </summary>
        private void txtAcVoltCfgMaxIGPlus_Leave(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtAcVoltCfgMaxIGPlus.Text))
            {
                if (GeneralMethod.IsStringNumeric(txtAcVoltCfgMaxIGPlus.Text))
                {
                    if (Convert.ToInt32(txtAcVoltCfgMaxIGPlus.Text) <= AC_VOLT_MIN)
                    {
                        txtAcVoltCfgMinIGPlus.Text = AC_VOLT_MIN.ToString();
                        txtAcVoltCfgMaxIGPlus.Text = (AC_VOLT_MIN + 1).ToString();
                    }
                    if (Convert.ToInt32(txtAcVoltCfgMaxIGPlus.Text) > AC_VOLT_MAX)
                    {
                        txtAcVoltCfgMaxIGPlus.Text = AC_VOLT_MAX.ToString();
                    }
                    if (!String.IsNullOrEmpty(txtAcVoltCfgMinIGPlus.Text) && GeneralMethod.IsStringNumeric(txtAcVoltCfgMinIGPlus.Text) && Convert.ToInt32(txtAcVoltCfgMaxIGPlus.Text) <= Convert.ToInt32(txtAcVoltCfgMinIGPlus.Text))
                    {
                        txtAcVoltCfgMinIGPlus.Text = (Convert.ToInt32(txtAcVoltCfgMaxIGPlus.Text) - 1).ToString();
                    }
                }
                else
                {
                    // Non-numeric text becomes AC_VOLT_MAX, while empty text below becomes
                    // ENS_AC_VOLT_MAX.
                    txtAcVoltCfgMaxIGPlus.Text = AC_VOLT_MAX.ToString();
                }
            }
            else
            {
                txtAcVoltCfgMaxIGPlus.Text = ENS_AC_VOLT_MAX.ToString();
            }
        }

        private void txtAcVoltCfgMaxIGPlus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsNumeric((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Id 6 is shared by both frequency boxes.
        /// </summary>
        private void txtAcFreqCfgMinIGPlus_TextChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(6))
            {
                changedControls.Add(6);
            }

            btnAccept.Enabled = true;
        }

        private void txtAcFreqCfgMaxIGPlus_TextChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(6))
            {
                changedControls.Add(6);
            }

            btnAccept.Enabled = true;
        }

        /// <summary>
        /// The frequency boxes filter with IsDecimal, where the voltage boxes use IsNumeric.
        /// </summary>
        private void txtAcFreqCfgMinIGPlus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clamps the minimum into AC_FREQ_MIN..AC_FREQ_MAX-0.01 and then keeps the maximum 0.01
        /// above it; e.g. min 50.5 against max 50 sets max to 50.51. Any parse failure, including
        /// an empty or unparsable maximum box, resets the minimum to AC_FREQ_MIN.
        /// </summary>
        private void txtAcFreqCfgMinIGPlus_Leave(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToDouble(txtAcFreqCfgMinIGPlus.Text, ni) < AC_FREQ_MIN)
                {
                    txtAcFreqCfgMinIGPlus.Text = AC_FREQ_MIN.ToString();
                }
                if (Convert.ToDouble(txtAcFreqCfgMinIGPlus.Text, ni) >= AC_FREQ_MAX)
                {
                    txtAcFreqCfgMinIGPlus.Text = (AC_FREQ_MAX - 0.01).ToString();
                }
                if (Convert.ToDouble(txtAcFreqCfgMinIGPlus.Text, ni) >= Convert.ToDouble(txtAcFreqCfgMaxIGPlus.Text, ni))
                {
                    txtAcFreqCfgMaxIGPlus.Text = (Convert.ToDouble(txtAcFreqCfgMinIGPlus.Text, ni) + 0.01).ToString();
                }
            }
            catch (Exception)
            {
                txtAcFreqCfgMinIGPlus.Text = AC_FREQ_MIN.ToString();
            }
        }

        /// <summary>
        /// Clamps the maximum into AC_FREQ_MIN+0.01..AC_FREQ_MAX. A max at or below AC_FREQ_MIN
        /// resets both boxes, and a max at or below the min moves the min to max-0.01. A parse
        /// failure resets the maximum to AC_FREQ_MAX.
        /// </summary>
        private void txtAcFreqCfgMaxIGPlus_Leave(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToDouble(txtAcFreqCfgMaxIGPlus.Text, ni) <= AC_FREQ_MIN)
                {
                    txtAcFreqCfgMinIGPlus.Text = AC_FREQ_MIN.ToString();
                    txtAcFreqCfgMaxIGPlus.Text = (AC_FREQ_MIN + 0.01).ToString();
                }
                if (Convert.ToDouble(txtAcFreqCfgMaxIGPlus.Text, ni) > AC_FREQ_MAX)
                {
                    txtAcFreqCfgMaxIGPlus.Text = AC_FREQ_MAX.ToString();
                }
                if (Convert.ToDouble(txtAcFreqCfgMaxIGPlus.Text, ni) <= Convert.ToDouble(txtAcFreqCfgMinIGPlus.Text, ni))
                {
                    txtAcFreqCfgMinIGPlus.Text = (Convert.ToDouble(txtAcFreqCfgMaxIGPlus.Text, ni) - 0.01).ToString();
                }
            }
            catch (Exception)
            {
                txtAcFreqCfgMaxIGPlus.Text = AC_FREQ_MAX.ToString();
            }
        }

        private void txtAcFreqCfgMaxIGPlus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Records id 8. On a US device the text is copied into the reconnect box, whose own
        /// handler records id 48 and copies back, so the two boxes hold the same text.
        /// </summary>
        private void textAcGridMonitorTimeIGPlus_TextChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(8))
            {
                changedControls.Add(8);
            }

            if (CheckIfDeviceIsAUsDevice())
            {
                txtBoxGridMonitorTimeReconnectIgPlus.Text = textAcGridMonitorTimeIGPlus.Text;
            }

            btnAccept.Enabled = true;
        }

        /// <summary>
        /// Empty or non-numeric text becomes AC_GRID_MONITOR_TIME_MIN; numeric text is clamped into
        /// AC_GRID_MONITOR_TIME_MIN..AC_GRID_MONITOR_TIME_MAX.
        /// </summary>
        private void textAcGridMonitorTimeIGPlus_Leave(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(textAcGridMonitorTimeIGPlus.Text))
            {
                if (GeneralMethod.IsStringNumeric(textAcGridMonitorTimeIGPlus.Text))
                {
                    if (Convert.ToInt32(textAcGridMonitorTimeIGPlus.Text) < AC_GRID_MONITOR_TIME_MIN)
                    {
                        textAcGridMonitorTimeIGPlus.Text = AC_GRID_MONITOR_TIME_MIN.ToString();
                    }
                    if (Convert.ToInt32(textAcGridMonitorTimeIGPlus.Text) > AC_GRID_MONITOR_TIME_MAX)
                    {
                        textAcGridMonitorTimeIGPlus.Text = AC_GRID_MONITOR_TIME_MAX.ToString();
                    }
                }
                else
                {
                    textAcGridMonitorTimeIGPlus.Text = AC_GRID_MONITOR_TIME_MIN.ToString();
                }
            }
            else
            {
                textAcGridMonitorTimeIGPlus.Text = AC_GRID_MONITOR_TIME_MIN.ToString();
            }
        }

        private void textAcGridMonitorTimeIGPlus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same IsNumeric key filter as the other integer boxes.
        /// </summary>
        private void textBox6_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsNumeric((int)e.KeyChar))
            {
                e.Handled = true;
            }
        } 

        /// <summary>
        /// Chooses the loader by the name of the selected tab. It sets lblState before loading and
        /// shows the wait cursor, which the finally restores even if the loader throws. Three tabs
        /// share SERVICEMENU, the advanced one loads the values used by the Leave clamps above, and
        /// a tab with any other name, or no selected tab, loads nothing.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab != null)
            {
                if (tabControl1.SelectedTab.Name.Equals("tabSetupMenu"))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        lblState = LblState.SETUPMENU;
                        loadSetupValues();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                else if (tabControl1.SelectedTab.Name.Equals("tabServiceMenu"))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        lblState = LblState.SERVICEMENU;
                        loadServiceValues();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                else if (tabControl1.SelectedTab.Name.Equals("tabENS"))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        lblState = LblState.ENS;
                        loadENSValues();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                else if (tabControl1.SelectedTab.Name.Equals("tabErrorCnt"))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        lblState = LblState.ERRORCNT;
                        loadErrcntValues();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                else if (tabControl1.SelectedTab.Name.Equals("tabPowerModule"))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        lblState = LblState.MASTERMPPT;
                        loadManualMasterValues();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                else if (tabControl1.SelectedTab.Name.Equals("tabServiceMenuBasic"))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        lblState = LblState.SERVICEMENU;
                        loadServiceValuesBasicIGPlus();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                else if (tabControl1.SelectedTab.Name.Equals("tabServiceMenuAdv"))
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        lblState = LblState.SERVICEMENU;
                        loadServiceValuesAdvancedIGPlus();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Id 48; on a US device the text is copied into the grid monitor time box, keeping the two
        /// values equal.
        /// </summary>
        private void txtBoxGridMonitorTimeReconnectIgPlus_TextChanged(object sender, EventArgs e)
        {
            if (!changedControls.Contains(48))
            {
                changedControls.Add(48);
            }

            if (CheckIfDeviceIsAUsDevice())
            {
                textAcGridMonitorTimeIGPlus.Text = txtBoxGridMonitorTimeReconnectIgPlus.Text;
            }
            btnAccept.Enabled = true;
        }

        private void txtBoxGridMonitorTimeReconnectIgPlus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!GeneralMethod.IsDecimal((int)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Uses the same limits and fallbacks as the grid monitor time box: empty or non-numeric
        /// text becomes AC_GRID_MONITOR_TIME_MIN, and numbers are clamped into
        /// AC_GRID_MONITOR_TIME_MIN..AC_GRID_MONITOR_TIME_MAX.
        /// </summary>
        private void txtBoxGridMonitorTimeReconnectIgPlus_Leave(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtBoxGridMonitorTimeReconnectIgPlus.Text))
            {
                if (GeneralMethod.IsStringNumeric(txtBoxGridMonitorTimeReconnectIgPlus.Text))
                {
                    if (Convert.ToInt32(txtBoxGridMonitorTimeReconnectIgPlus.Text) < AC_GRID_MONITOR_TIME_MIN)
                    {
                        txtBoxGridMonitorTimeReconnectIgPlus.Text = AC_GRID_MONITOR_TIME_MIN.ToString();
                    }
                    if (Convert.ToInt32(txtBoxGridMonitorTimeReconnectIgPlus.Text) > AC_GRID_MONITOR_TIME_MAX)
                    {
                        txtBoxGridMonitorTimeReconnectIgPlus.Text = AC_GRID_MONITOR_TIME_MAX.ToString();
                    }
                }
                else
                {
                    txtBoxGridMonitorTimeReconnectIgPlus.Text = AC_GRID_MONITOR_TIME_MIN.ToString();
                }
            }
            else
            {
                txtBoxGridMonitorTimeReconnectIgPlus.Text = AC_GRID_MONITOR_TIME_MIN.ToString();
            }
        }
    }
}
