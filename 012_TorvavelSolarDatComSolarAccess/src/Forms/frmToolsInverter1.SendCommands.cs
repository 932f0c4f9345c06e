/*
 * Reads grid-protection (ENS) and master-string settings from one inverter into the form's
 * controls, and writes the user's pending changes back to one or more inverters. When the accept
 * button is clicked, btnAccept_Click builds the receiver list, either the selected inverter alone
 * or a set picked in a dialog. It then calls SendCommands, which walks the codes in
 * changedControls and issues one device call per code through node. Grid and ENS writes first put
 * running inverters into standby, and a final pass restarts any inverter still in standby. The
 * load methods detach each control's change handler while filling it, so values read from the
 * device do not run the handlers. Hidden tabs and a signal card panel are reached through F2 and
 * F4 key presses and codes typed into a login box.
 */
#region --- import section ----------------------------------------------------
using System;
using System.Collections;
using System.Windows.Forms;

using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Resource;
#endregion

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmToolsInverter1 : Form
    {
       
		/// <summary>
		/// Fills the ENS frequency, voltage and impedance boxes and the AC voltage group caption
		/// from the inverter in receiver. Each value is read in its own try block, so a failed read
		/// clears only its own boxes and the remaining reads still run.
		/// </summary>
		private void loadENSValues(){
			// Netzfrequenz
			try{
				// Index 0 holds the minimum and index 1 the maximum. A value of -1 leaves that box
				// showing whatever it held before.
				float[] tmpENSAcFreqCfg = node.GetIgEnsAcFreqCfg(receiver);
				if (tmpENSAcFreqCfg[0] != -1){
					// Removing and re-adding a handler with a new delegate works because delegates
					// compare equal when they share target and method. The handler therefore does
					// not run for this programmatic text change.
					txtENSAcFreqCfgMin.TextChanged -= new System.EventHandler(txtENSAcFreqCfgMin_TextChanged);
					txtENSAcFreqCfgMin.Text = tmpENSAcFreqCfg[0].ToString();
					txtENSAcFreqCfgMin.TextChanged += new System.EventHandler(txtENSAcFreqCfgMin_TextChanged);
				}
				if (tmpENSAcFreqCfg[1] != -1){
					txtENSAcFreqCfgMax.TextChanged -= new System.EventHandler(txtENSAcFreqCfgMax_TextChanged);
					txtENSAcFreqCfgMax.Text = tmpENSAcFreqCfg[1].ToString();
					txtENSAcFreqCfgMax.TextChanged += new System.EventHandler(txtENSAcFreqCfgMax_TextChanged);
				}
			} catch(Exception ex) {
				// On a failed read, both frequency boxes are emptied with their handlers detached,
				// so the blank text is not handled as an edit either.
				log.Error("Error in ENS Netzfrequenz min/max"+ex.Message, ex);
				txtENSAcFreqCfgMax.TextChanged -= new System.EventHandler(txtENSAcFreqCfgMax_TextChanged);
				txtENSAcFreqCfgMin.TextChanged -= new System.EventHandler(txtENSAcFreqCfgMin_TextChanged);
				txtENSAcFreqCfgMin.Text = "";
				txtENSAcFreqCfgMax.Text = "";
				txtENSAcFreqCfgMax.TextChanged += new System.EventHandler(txtENSAcFreqCfgMax_TextChanged);
				txtENSAcFreqCfgMin.TextChanged += new System.EventHandler(txtENSAcFreqCfgMin_TextChanged);
			}
			// Netzspannung
			try{
				// Same pattern as the frequency block, with integers: [0] is the minimum, [1] the
				// maximum, and -1 means skip.
				int[] tmpENSAcVoltCfg = node.GetIgEnsAcVoltCfg(receiver);
				if (tmpENSAcVoltCfg[0] != -1){
					// The handler is the one the designer wires (txtENSAcVoltCfgMin_TextChanged).
					txtENSAcVoltCfgMin.TextChanged -= new System.EventHandler(txtENSAcVoltCfgMin_TextChanged);
					txtENSAcVoltCfgMin.Text = tmpENSAcVoltCfg[0].ToString();
					txtENSAcVoltCfgMin.TextChanged += new System.EventHandler(txtENSAcVoltCfgMin_TextChanged);
				}
				if (tmpENSAcVoltCfg[1] != -1){
					txtENSAcVoltCfgMax.TextChanged -= new System.EventHandler(txtENSAcVoltCfgMax_TextChanged);
					txtENSAcVoltCfgMax.Text = tmpENSAcVoltCfg[1].ToString();
					txtENSAcVoltCfgMax.TextChanged += new System.EventHandler(txtENSAcVoltCfgMax_TextChanged);
				}
			} catch(Exception ex) {
				// Both voltage boxes are blanked, each with its own handler detached around the
				// assignment.
				log.Error("Error in ENS Netzspannung min/max"+ex.Message, ex);
				
				txtENSAcVoltCfgMin.TextChanged -= new System.EventHandler(txtENSAcVoltCfgMin_TextChanged);
				txtENSAcVoltCfgMin.Text = "";
				txtENSAcVoltCfgMin.TextChanged += new System.EventHandler(txtENSAcVoltCfgMin_TextChanged);
				
				txtENSAcVoltCfgMax.TextChanged -= new System.EventHandler(txtENSAcVoltCfgMax_TextChanged);
				txtENSAcVoltCfgMax.Text = "";
				txtENSAcVoltCfgMax.TextChanged += new System.EventHandler(txtENSAcVoltCfgMax_TextChanged);	
			}
			//Delta Impedanz
			try{
				float floatENSDeltaImp;
				// A single value, not an array. The -1 check on the next line skips the update in
				// the same way as for the arrays above.
				floatENSDeltaImp = node.GetIgEnsDeltaImp(receiver);
				if (floatENSDeltaImp !=-1){
					txtENSImpedance.TextChanged -= new System.EventHandler(txtENSImpedance_TextChanged);
					txtENSImpedance.Text = floatENSDeltaImp.ToString();
					txtENSImpedance.TextChanged += new System.EventHandler(txtENSImpedance_TextChanged);
				}
			} catch(Exception ex) {
				log.Error("Error in ENS Delta Impedanz min/max"+ex.Message, ex);
				txtENSImpedance.TextChanged -= new System.EventHandler(txtENSImpedance_TextChanged);
				txtENSImpedance.Text = "";
				txtENSImpedance.TextChanged += new System.EventHandler(txtENSImpedance_TextChanged);
			}
			// AC Volt Limit
			try{
				// Index 0 is the lower limit and index 1 the upper limit. Unlike the blocks above,
				// no -1 check is made here.
				int [] ACVoltLimit = node.GetIgEnsAcVoltLimit(receiver);
				// For example, limits {180, 260} give the caption "<ACVoltage text> (180 V - 260
				// V)". The interpolated string is already complete before string.Format receives
				// it.
				grpENSACVolt.Text = string.Format($"{ResourceText.GetString("ACVoltage")} ({ACVoltLimit[0]} V - {ACVoltLimit[1]} V)");
				// The limits are kept in ENS_AC_VOLT_MIN and ENS_AC_VOLT_MAX for other code of the
				// form to use. If the read fails, both fields keep their earlier values.
				ENS_AC_VOLT_MIN = ACVoltLimit[0];
				ENS_AC_VOLT_MAX = ACVoltLimit[1];
			}
			catch(Exception ex) {
				// The caption and the limit fields are left unchanged; the error is only logged.
				log.Error("Error in ENS AC Volt limit"+ex.Message, ex);
			}
		}
		 /// <summary>
		 /// Rebuilds cboLT from the master-string configuration: one numeric entry per string, then
		 /// an "Auto" entry, and selects the stored index.
		 /// </summary>
		 private void loadManualMasterValues(){
				
				int[] masterStringOrder = null;
				
				try{
					// Element [0] is the selected index and element [1] the number of numeric
					// entries. If the read throws, the method returns and cboLT keeps its current
					// items and selection.
					masterStringOrder = node.GetIgMstSelCfg(receiver);
				}catch(Exception ex){
					// Parameter not supportet.
					return;
				}
			
				//set Values to Combobox
				
				cboLT.SelectedIndexChanged -= new System.EventHandler(cboLT_SelectedIndexChanged);
				// The SelectedIndexChanged handler is detached before clearing, so neither the
				// clear nor the new selection runs it.
				cboLT.Items.Clear();
				
				
				// For example, masterStringOrder {1, 3} gives the items 0, 1, 2 and "Auto", and
				// then selects the entry 1.
				for(int i =0; i<masterStringOrder[1];i++){
					this.cboLT.Items.Add(i);
				}	
				// "Auto" always follows the numeric entries, so its index equals
				// masterStringOrder[1].
				this.cboLT.Items.Add("Auto");
				// The SelectedIndex setter throws ArgumentOutOfRangeException when [0] is greater
				// than [1]. That throw is outside any try block, so it reaches the caller.
				cboLT.SelectedIndex = masterStringOrder[0]; 
				cboLT.SelectedIndexChanged += new System.EventHandler(cboLT_SelectedIndexChanged);
			
		 	}


        /// <summary>
        /// Applies every change code in changedControls to each inverter in receivers, which must
        /// hold LnNodeInfo objects. It returns false at once when a setter throws in most cases, or
        /// when entering standby reports failure. Otherwise it returns the last assigned result
        /// combined with writeFailed. changedControls is only read here; btnAccept_Click clears it
        /// afterwards.
        /// </summary>
        private bool SendCommands(ArrayList receivers)
        {
            // Each grid or ENS parameter case sets this to true. STATUS sets it to false. Because
            // the value is simply overwritten, the case processed last decides whether inverters
            // are restarted at the end, unless STATUS requested standby, which always prevents the
            // restart. For example, AC_VOLT_CFG followed by STATUS means no restart.
            bool statusChangeAffected = true;
            // Each case overwrites this value, so only the result of the last assigning case
            // counts. A false from an earlier setter is lost if a later one returns true.
            // WARNING_CFG never assigns it.
            bool retValue = true;
            // A write that throws after its inverters entered standby still lets them be restarted below.
            bool writeFailed = false;
            NodeInfoDisplayMember item;
            ArrayList notStandbyReceivers;
            IgStatusSum sum;

            // Codes are handled in the order they sit in changedControls. With an empty list, no
            // case runs, and statusChangeAffected keeps its initial true for the restart pass
            // below.
            foreach (byte cbs in changedControls)
            {
                switch (cbs)
                {
					case (byte)ChangedControlStruct.MANUAL_MASTER_CTL:
					try{
							// The second argument is the selected index and the third is
							// Items.Count, which includes the "Auto" entry. For example, four
							// items send a count of 4.
							retValue = node.SetIgMstSelCfg (receivers, Convert.ToByte(cboLT.SelectedIndex), Convert.ToByte(cboLT.Items.Count));
						} catch (Exception ex){
							return false;
						}
						break;
                    // The cases up to SKC_ENERGYUSE do not touch standby. They send a single value
                    // and return false if the conversion or the call throws.
                    case (byte)ChangedControlStruct.SMS:
                        try
                        {
                            retValue = node.SetIgSmsMode(receivers, Convert.ToByte(cboSMSMode.SelectedIndex));
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.CURENT:
                        try
                        {
                            retValue = node.SetIgCurFactor(receivers, Convert.ToDouble(txtPayment.Text, ni));
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.CUR_RUP_:
                        try
                        {
                            // The combo box text is sent as typed, not as a selected item, so free
                            // text is accepted here.
                            retValue = node.SetIgCurName(receivers, cboCurrency.Text);
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.BL_MODE:
                        try
                        {
                            retValue = node.SetIgBlMode(receivers, Convert.ToByte(cboBlMode.SelectedIndex));
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.SKC_PANELTEMP:
                        // The cast is outside the try block. With no selection, item is null, and
                        // the NullReferenceException on the next line reaches btnAccept_Click.
                        item = (NodeInfoDisplayMember)cboPanelTemp.SelectedItem;
                        try
                        {
                            // The node type of the selected sensor node is sent together with the
                            // raw channel index. The irradiation and energy cases below add an
                            // offset to their index.
                            retValue = node.SetIgSKCfgPanelTemp(receivers, item.LnNodeInformation.NodeType, Convert.ToByte(cboPanelTempChannel.SelectedIndex));
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.SKC_OUTSIDETEMP:
                        item = (NodeInfoDisplayMember)cboOutsideTemp.SelectedItem;
                        try
                        {
                            retValue = node.SetIgSKCfgEnvTemp(receivers, item.LnNodeInformation.NodeType, Convert.ToByte(cboOutsideTempChannel.SelectedIndex));
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.SKC_IRRADIATION:
                        item = (NodeInfoDisplayMember)cboIrradiation.SelectedItem;
                        try
                        {
                            // The channel sent is the selected index plus 2, so selecting index 0
                            // sends channel 2.
                            retValue = node.SetIgSKCfgIrradiation(receivers, item.LnNodeInformation.NodeType, Convert.ToByte(cboIrradiationChannel.SelectedIndex + 2));
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.SKC_ENERGYUSE:
                        item = (NodeInfoDisplayMember)cboEnergyUse.SelectedItem;
                        try
                        {
                            // The channel sent is the selected index plus 3, so selecting index 1
                            // sends channel 4.
                            retValue = node.SetIgSKCfgEnergyMeas(receivers, item.LnNodeInformation.NodeType, Convert.ToByte(cboEnergyUseChannel.SelectedIndex + 3));
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;
                    case (byte)ChangedControlStruct.AC_FRQ_CFG:

                        // The cases from here through ENS_DELTSAIMP share one sequence. Each
                        // receiver's status is read, the receivers not in standby are collected,
                        // only those are put into standby, and then the value is written to all
                        // receivers.
                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                // The status is read per node type. A throwing read skips that
                                // receiver, so it is neither put into standby nor excluded from
                                // the write below.
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            // For example, with three receivers of which one is already in
                            // standby, two are added here and the standby command goes to those
                            // two.
                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            // In this branch a throwing write sets writeFailed and the loop goes
                            // on. That lets the restart pass still bring the standby inverters
                            // back. In the branch below, where nothing was put into standby, a
                            // throw returns false at once.
                            try
                            {
                                // A false result from entering standby makes the method return
                                // false immediately, and the restart pass at the end is skipped.
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    // IsAIgPlus selects which pair of text boxes supplies the
                                    // minimum and maximum. The device call is the same in both
                                    // branches.
                                    if (!IsAIgPlus)
                                    {
                                        retValue = node.SetIgAcFrequCfg(receivers, Convert.ToInt32(this.txtAcFreqCfgMin.Text), Convert.ToInt32(this.txtAcFreqCfgMax.Text));
                                    }
                                    else
                                    {
                                        retValue = node.SetIgAcFrequCfg(receivers, Convert.ToInt32(this.txtAcFreqCfgMinIGPlus.Text), Convert.ToInt32(this.txtAcFreqCfgMaxIGPlus.Text));
                                    }
                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            // Every receiver was already in standby or could not be read, so the
                            // value is written directly.
                            try
                            {
                                if (!IsAIgPlus)
                                {
                                    retValue = node.SetIgAcFrequCfg(receivers, Convert.ToInt32(this.txtAcFreqCfgMin.Text), Convert.ToInt32(this.txtAcFreqCfgMax.Text));
                                }
                                else
                                {
                                    retValue = node.SetIgAcFrequCfg(receivers, Convert.ToInt32(this.txtAcFreqCfgMinIGPlus.Text), Convert.ToInt32(this.txtAcFreqCfgMaxIGPlus.Text));
                                }
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;


                    // Follows the same standby sequence as AC_FRQ_CFG with a single monitor time.
                    // The text box is chosen by IsAIgPlus.
                    case (byte)ChangedControlStruct.AC_MON_TIME:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    if (!IsAIgPlus)
                                    {
                                        retValue = node.SetIgAcGridMonitorTime(receivers, Convert.ToInt32(this.txtAcGriMonitorTime.Text));
                                    }
                                    else
                                    {
                                        retValue = node.SetIgAcGridMonitorTime(receivers, Convert.ToInt32(this.textAcGridMonitorTimeIGPlus.Text));
                                    }
                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            try
                            {
                                if (!IsAIgPlus)
                                {
                                    retValue = node.SetIgAcGridMonitorTime(receivers, Convert.ToInt32(this.txtAcGriMonitorTime.Text));
                                }
                                else
                                {
                                    retValue = node.SetIgAcGridMonitorTime(receivers, Convert.ToInt32(this.textAcGridMonitorTimeIGPlus.Text));
                                }
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;


                    // Follows the same standby sequence, but reads
                    // txtBoxGridMonitorTimeReconnectIgPlus whatever the value of IsAIgPlus.
                    case (byte)ChangedControlStruct.AC_MON_TIME_RECCONECT:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    // Convert.ToInt32 on empty or non-numeric text throws. In this
                                    // branch that throw sets writeFailed rather than returning.
                                    retValue = node.SetIgAcGridMonitorTimeReconnect(receivers, Convert.ToInt32(this.txtBoxGridMonitorTimeReconnectIgPlus.Text));

                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            try
                            {

                                retValue = node.SetIgAcGridMonitorTimeReconnect(receivers, Convert.ToInt32(this.txtBoxGridMonitorTimeReconnectIgPlus.Text));
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;


                    // Follows the same standby sequence as AC_FRQ_CFG, with the voltage minimum
                    // and maximum boxes chosen by IsAIgPlus.
                    case (byte)ChangedControlStruct.AC_VOLT_CFG:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    if (!IsAIgPlus)
                                    {
                                        retValue = node.SetIgAcVoltCfg(receivers, Convert.ToInt32(this.txtAcVoltCfgMin.Text), Convert.ToInt32(this.txtAcVoltCfgMax.Text));
                                    }
                                    else
                                    {
                                        retValue = node.SetIgAcVoltCfg(receivers, Convert.ToInt32(this.txtAcVoltCfgMinIGPlus.Text), Convert.ToInt32(this.txtAcVoltCfgMaxIGPlus.Text));
                                    }


                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            try
                            {
                                if (!IsAIgPlus)
                                {
                                    retValue = node.SetIgAcVoltCfg(receivers, Convert.ToInt32(this.txtAcVoltCfgMin.Text), Convert.ToInt32(this.txtAcVoltCfgMax.Text));
                                }
                                else
                                {
                                    retValue = node.SetIgAcVoltCfg(receivers, Convert.ToInt32(this.txtAcVoltCfgMinIGPlus.Text), Convert.ToInt32(this.txtAcVoltCfgMaxIGPlus.Text));
                                }
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;
                    // Follows the same standby sequence. It sends an integer from the text box
                    // together with a flag taken from the checked state of the MPP radio button.
                    case (byte)ChangedControlStruct.DC_CFG:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {

                                    if (!IsAIgPlus)
                                    {
                                        // The checked state of rdBtnMPP is passed as the flag. The
                                        // IgPlus branch reads rdBtnMPPIGPLus instead.
                                        bool mPPValue = rdBtnMPP.Checked;

                                        retValue = node.SetIgDcCfg(receivers, Convert.ToInt32(this.txtDcCfg.Text), mPPValue);
                                    }
                                    else
                                    {
                                        bool mPPValue = this.rdBtnMPPIGPLus.Checked;

                                        retValue = node.SetIgDcCfg(receivers, Convert.ToInt32(txtBoxDCCfgIGPlus.Text), mPPValue);
                                    }
                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            try
                            {
                                if (!IsAIgPlus)
                                {
                                    bool mPPValue = rdBtnMPP.Checked;

                                    retValue = node.SetIgDcCfg(receivers, Convert.ToInt32(this.txtDcCfg.Text), mPPValue);
                                }
                                else
                                {
                                    bool mPPValue = this.rdBtnMPPIGPLus.Checked;

                                    retValue = node.SetIgDcCfg(receivers, Convert.ToInt32(txtBoxDCCfgIGPlus.Text), mPPValue);

                                }
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;
                    // The ENS cases use the same standby sequence and have one set of controls for
                    // all devices, with no IsAIgPlus branch.
                    case (byte)ChangedControlStruct.ENS_ACFREQCFG:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    retValue = node.SetIgENSAcFreqCfg(receivers, Convert.ToInt32(this.txtENSAcFreqCfgMin.Text), Convert.ToInt32(this.txtENSAcFreqCfgMax.Text));
                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            try
                            {
                                retValue = node.SetIgENSAcFreqCfg(receivers, Convert.ToInt32(this.txtENSAcFreqCfgMin.Text), Convert.ToInt32(this.txtENSAcFreqCfgMax.Text));
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;
                    // The ENS voltage minimum and maximum are written with the same standby
                    // sequence.
                    case (byte)ChangedControlStruct.ENS_ACVOLTCFG:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    retValue = node.SetIgENSAcVoltCfg(receivers, Convert.ToInt32(this.txtENSAcVoltCfgMin.Text), Convert.ToInt32(this.txtENSAcVoltCfgMax.Text));
                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            try
                            {
                                retValue = node.SetIgENSAcVoltCfg(receivers, Convert.ToInt32(this.txtENSAcVoltCfgMin.Text), Convert.ToInt32(this.txtENSAcVoltCfgMax.Text));
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;
                    case (byte)ChangedControlStruct.ENS_DELTSAIMP:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //Check Statusflag for each Receiver and store all devices which are not yet in Standby
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception)
                            {
                                continue; //if the device is absent the loop will go to the next node
                            }

                            if (!sum.StandBy()) notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    retValue = node.SetIgENSDeltaImp(receivers, Convert.ToDouble(this.txtENSImpedance.Text, ni));
                                }
                                else return false;
                            }
                            catch (Exception ex)
                            { writeFailed = true; }

                        }
                        else
                        {
                            try
                            {
                                retValue = node.SetIgENSDeltaImp(receivers, Convert.ToDouble(this.txtENSImpedance.Text, ni));
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;
                    // The result of the call is not stored, and any exception is swallowed, so
                    // this case never changes the return value.
                    case (byte)ChangedControlStruct.WARNING_CFG:
                        try
                        {
                            if (!IsAIgPlus)
                            {
                                // IsAIgPlus picks the combo box whose selected index is sent as
                                // the warning setting.
                                node.SetIgWarningCfg(receivers, Convert.ToByte(cboIsolationWarning.SelectedIndex));

                            }
                            else
                            {
                                node.SetIgWarningCfg(receivers, Convert.ToByte(this.cboIsoWarningIGPlus.SelectedIndex));
                            }
                        }
                        catch (Exception ex)
                        {
                            //Command not supported.
                        }

                        break;
                    // Setting statusChangeAffected to false turns off the restart pass unless a
                    // later grid or ENS case sets it back to true.
                    case (byte)ChangedControlStruct.STATUS:
                        statusChangeAffected = false;
                        try
                        {
                            // Index 0 takes every receiver out of standby; any other index puts
                            // every receiver into standby.
                            if (cboStatus.SelectedIndex == 0)
                            {
                                retValue = node.CommandIgLeaveStandby(receivers);
                            }
                            else
                            {
                                retValue = node.CommandIgEnterStandby(receivers);
                            }
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                        break;

                    // This case uses the same standby preparation as the parameter cases. Here a
                    // throw in the standby branch returns false instead of setting writeFailed.
                    case (byte)ChangedControlStruct.ENS_CMD:

                        statusChangeAffected = true;
                        notStandbyReceivers = new ArrayList();

                        //check status and restart each inverter in standby after command
                        foreach (LnNodeInfo lnNode in receivers)
                        {
                            try
                            {
                                sum = node.GetIgStatusSum(lnNode.NodeType);
                            }
                            catch (Exception) { continue; }

                            if (!sum.StandBy())
                                notStandbyReceivers.Add(lnNode);
                        }

                        if (notStandbyReceivers.Count != 0)
                        {
                            try
                            {
                                // As in the parameter cases above, a false result from entering
                                // standby makes the method return false, and the ENS command is
                                // not sent.
                                if (node.CommandIgEnterStandby(notStandbyReceivers))
                                {
                                    // Index 0 enables ENS; any other index disables it. The
                                    // command goes to all receivers.
                                    if (cboENS.SelectedIndex == 0)
                                    {
                                        retValue = node.CommandIgEnableENS(receivers);
                                    }
                                    else
                                    {
                                        retValue = node.CommandIgDisableENS(receivers);
                                    }
                                }
                                else return false;
                            }
                            catch (Exception ex)
                            {
                                // The return skips the restart pass, so inverters put into standby
                                // just above stay in standby.
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                if (cboENS.SelectedIndex == 0)
                                {
                                    retValue = node.CommandIgEnableENS(receivers);
                                }
                                else
                                {
                                    retValue = node.CommandIgDisableENS(receivers);
                                }
                            }
                            catch (Exception ex)
                            {
                                return false;
                            }
                        }
                        break;
                }
            }

            //all changes affect the Inverter Status
            //so start up all Inverter which are in Standby
            if (statusChangeAffected && !(changedControls.Contains((byte)ChangedControlStruct.STATUS) && cboStatus.SelectedIndex != 0))
            {
                // This block is skipped when STATUS is among the changes with a standby selection.
                // It is also skipped when STATUS was the last case to set statusChangeAffected.
                ArrayList inStandby = new ArrayList();
                // Status is read again instead of reusing the lists built above. That way
                // inverters that were already in standby before this call are started too.
                foreach (LnNodeInfo lnNode in receivers)
                {
                    try
                    {
                        // A receiver whose status cannot be read is skipped and left as it is.
                        sum = node.GetIgStatusSum(lnNode.NodeType);
                    }
                    catch { continue; }

                    if (sum.StandBy()) inStandby.Add(lnNode);
                }
                // Failures are only logged and do not affect the return value. A false result from
                // the call is ignored too.
                if (inStandby.Count > 0)
                    try { node.CommandIgLeaveStandby(inStandby); }
                    catch { log.Info("Error when inverters start up"); }   //just error output
            }

            // For example, a throwing write in a standby branch followed by a later successful
            // setter still returns false, because writeFailed stays true.
            return retValue && !writeFailed;
        }

        /// <summary>
        /// Sends the pending changes after checking the connection. With more than one inverter in
        /// cboInverter, the user picks the targets in a dialog; with one, that inverter is the only
        /// receiver.
        /// </summary>
        private void btnAccept_Click(object sender, System.EventArgs e)
        {
            // The button is disabled before any communication starts, and this method does not
            // enable it again.
            btnAccept.Enabled = false;
            if (frmMain.myInstance.IsConnected(false))
            {
                // The dialog is shown only when the combo box lists at least two inverters.
                if (cboInverter.Items.Count > 1)
                {
                    frmInverterChoice dlg = new frmInverterChoice();

                    // Every inverter is copied in, and the current one is then removed by its
                    // index. AllInverters therefore holds only the others, while the current one
                    // is preselected.
                    dlg.AllInverters = new ArrayList();
                    foreach (NodeInfoDisplayMember item in cboInverter.Items)
                    {
                        dlg.AllInverters.Add(item.LnNodeInformation);
                    }
                    // This relies on the combo box order matching the order of the copy above. A
                    // SelectedIndex of -1 makes RemoveAt throw before the dialog appears.
                    dlg.AllInverters.RemoveAt(cboInverter.SelectedIndex);

                    dlg.SelectedInverters = new ArrayList();
                    NodeInfoDisplayMember ni = (NodeInfoDisplayMember)cboInverter.SelectedItem;
                    dlg.SelectedInverters.Add(ni.LnNodeInformation);

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                            // The receivers are the list the dialog returns in ListBoxTag, not the
                            // SelectedInverters list built above.
                            if (SendCommands(dlg.ListBoxTag))
                            {
                                MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        finally
                        {
                            // Pending changes are cleared whether the send succeeds, fails or
                            // throws. If the dialog is cancelled, this block is not reached and
                            // the changes stay pending.
                            changedControls.Clear();
                            System.Windows.Forms.Cursor.Current = Cursors.Default;
                        }
                    }
                    // Dispose runs after either dialog result.
                    dlg.Dispose();
                }
                else
                {
                    // Single-inverter path: the selected inverter is the only receiver, so an item
                    // must be selected.
                    ArrayList inverterAsReceiver = new ArrayList();
                    NodeInfoDisplayMember ni = (NodeInfoDisplayMember)cboInverter.SelectedItem;
                    inverterAsReceiver.Add(ni.LnNodeInformation);
                    try
                    {
                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                        // Exceptions that SendCommands lets through, such as a null sensor
                        // selection, end up in the catch below and show the same failure message.
                        if (SendCommands(inverterAsReceiver)) MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        else MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    catch (Exception ex) //if the changes didn't assume or the communication was canceled by the user
                    {
                        MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    finally
                    {
                        // As in the dialog path, changes are cleared on every outcome of the send.
                        changedControls.Clear();
                        System.Windows.Forms.Cursor.Current = Cursors.Default;
                    }
                }
            }
            else
            {
                // Without a connection nothing is sent, and changedControls keeps its entries.
                System.Windows.Forms.MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
		/// <summary>
		/// F2 shows the login controls and F4 refreshes the signal card panel. Ctrl+Shift sets
		/// shiftControl. The Ctrl+Shift test is separate from the key tests, so Ctrl+Shift+F2 does
		/// both.
		/// </summary>
		private void frmToolsInverter_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The login box gets focus so a code can be typed straight away. btnLogin_Click acts
			// on the text.
			if(e.KeyCode == System.Windows.Forms.Keys.F2)
			{
				btnLogin.Visible=true;
				txtBoxLogin.Visible =true;
				txtBoxLogin.Focus();
			} else if (e.KeyCode == Keys.F4){
				// Resources are reloaded before the ResourceText lookups below, on every F4 press,
				// whichever tab is shown.
				ResourceText.InitializeResources();
				// The signal card is only queried while the tab named tabSetupMenu is selected.
				if(tabControl1.SelectedTab !=null && tabControl1.SelectedTab.Name.Equals("tabSetupMenu")){
					// This call has no try block, so a communication failure here escapes the key
					// handler.
					SignalCardStatus sigCardStatus = node.GetIgSigcardStatus(receiver);
					if(sigCardStatus != null){
						// setAll is called before any Status property is read below.
						sigCardStatus.setAll();
						if(sigCardStatus.StatusSigCardInstalled){ //Do only become informations out of the SigCardStatus, if the SigCard is installed
							if(sigCardStatus.StatusJumperTempErrors){//The Jumper inside the SigCard itself is bridged temporary.
								lblSignalCard.Text = ResourceText.GetString("SigCardJumperTempStates");
							}
							else{//The Jumper inside the SigCard itself is bridged permanently.
								lblSignalCard.Text = ResourceText.GetString("SigCardJumperPermanentStates");
							}
							if(sigCardStatus.StatusAlarmOn){
								btnSignalCard.Text = ResourceText.GetString("Deactivate");
							}
							else{
								btnSignalCard.Text = ResourceText.GetString("Activate");
							}
							lblSignalCard.Visible=true;
							btnSignalCard.Visible=true;
							btnSignalCard.Enabled = true;
						}
						else{
							// With no card installed, the button is shown but disabled, and its
							// text and the label report that the card is not available.
							btnSignalCard.Enabled=false;
							lblSignalCard.Visible=true;
							btnSignalCard.Visible=true;
							btnSignalCard.Text = ResourceText.GetString("NotAvailable");
							lblSignalCard.Text =ResourceText.GetString("NoSigCardInstalled");
						}
					}
				}
			}
			
			// shiftControl is only ever set to true here, never reset to false.
			if(e.Control && e.Shift){
				shiftControl = true;
			}
		}

		/// <summary>
		/// Compares the typed text with fixed codes and adds one of the hidden tabs from hiddenTabs
		/// for the first matching branch. Most branches also depend on whether the device is an
		/// IgPlus or a US device. Every branch checks Contains first, so a tab is never added
		/// twice.
		/// </summary>
		private void btnLogin_Click(object sender, System.EventArgs e)
		{

			// CheckIfDeviceIsAIgPlus may be called again in each branch that is tested, so a code
			// near the end of the chain causes several calls.
			if(txtBoxLogin.Text.Equals("44737")  && !CheckIfDeviceIsAIgPlus())
			{
				if(!(tabControl1.Contains(hiddenTabs[1])))
				{
					tabControl1.TabPages.Add(hiddenTabs[1]);

				}
			}
			else if(txtBoxLogin.Text.Equals("36715") && !CheckIfDeviceIsAIgPlus())
			{
				if(!(tabControl1.Contains(hiddenTabs[3])))
				{
					tabControl1.TabPages.Add(hiddenTabs[3]);

				}
			}
			else if (txtBoxLogin.Text.Equals("44367") && !CheckIfDeviceIsAUsDevice() && !CheckIfDeviceIsAIgPlus())
			{
				// The ENS tab is added only if the status read succeeds and reports ENS as active.
				// A failed read is logged and no tab is added.
				try
				{
					IgStatusSum sum = node.GetIgStatusSum(receiver);
					if(sum.ENSActive() && !(tabControl1.Contains(hiddenTabs[2])))
					{
						tabControl1.TabPages.Add(hiddenTabs[2]);
					}
				}
				catch (Exception ex)
				{
					log.Error("No Connection to Dalo");	
				}
			}
			else if(txtBoxLogin.Text.Equals("71510") && !CheckIfDeviceIsAIgPlus())
			{
				if(!(tabControl1.Contains(hiddenTabs[4])))
				{
					tabControl1.TabPages.Add(hiddenTabs[4]);

				}
			}
			else if(txtBoxLogin.Text.Equals("44872")&& CheckIfDeviceIsAUsDevice() && !CheckIfDeviceIsAIgPlus())
			{
				// The same code appears in this branch and the next. Without IgPlus it adds
				// hiddenTabs[1]; with IgPlus it adds hiddenTabs[6].
				if(!(tabControl1.Contains(hiddenTabs[1])))
				{
					tabControl1.TabPages.Add(hiddenTabs[1]);

				}
			}
			else if(txtBoxLogin.Text.Equals("44872")&& CheckIfDeviceIsAUsDevice() && CheckIfDeviceIsAIgPlus())
			{
				if(!(tabControl1.Contains(hiddenTabs[6])))
				{
					tabControl1.TabPages.Add(hiddenTabs[6]);
				}
			}
			else if(txtBoxLogin.Text.Equals("22742") && CheckIfDeviceIsAIgPlus())
			{
				if(!(tabControl1.Contains(hiddenTabs[5])))
				{
					tabControl1.TabPages.Add(hiddenTabs[5]);

				}
			}
			else if(txtBoxLogin.Text.Equals("77634") && CheckIfDeviceIsAIgPlus())
			{
				if(!(tabControl1.Contains(hiddenTabs[6])))
				{
					tabControl1.TabPages.Add(hiddenTabs[6]);

				}
			}
			else if(txtBoxLogin.Text.Equals("37761") && CheckIfDeviceIsAIgPlus())
			{
				if(!(tabControl1.Contains(hiddenTabs[3])))
				{
					tabControl1.TabPages.Add(hiddenTabs[3]);

				}
			}
			else if(txtBoxLogin.Text.Equals("73887"))
			{
				// This branch calls CheckIfDeviceIsAIgPlus, ignores the result and adds no tab.
				CheckIfDeviceIsAIgPlus();

			}


		}

        /// <summary>
        /// Returns true when LnDeviceType equals one of the twenty listed values and false
        /// otherwise. btnLogin_Click uses it to decide which codes open which tabs.
        /// </summary>
        private bool CheckIfDeviceIsAUsDevice()
        {
            // Order has no effect on the result. A value must appear in this list for the US-only
            // branches in btnLogin_Click to match.
            if (
                LnDeviceType == 235 ||
                LnDeviceType == 227 ||
                LnDeviceType == 229 ||
                LnDeviceType == 238 ||
                LnDeviceType == 237 ||
                LnDeviceType == 234 ||
                LnDeviceType == 202 ||
                LnDeviceType == 206 ||
                LnDeviceType == 205 ||
                LnDeviceType == 204 ||
                LnDeviceType == 203 ||
                LnDeviceType == 220 ||
                LnDeviceType == 219 ||
                LnDeviceType == 216 ||
                LnDeviceType == 217 ||
                LnDeviceType == 218 ||
                LnDeviceType == 221 ||
                LnDeviceType == 223 ||
                LnDeviceType == 222 ||
                LnDeviceType == 207

                )
            {
                return true;
            }

            return false;
        }
    }
}
