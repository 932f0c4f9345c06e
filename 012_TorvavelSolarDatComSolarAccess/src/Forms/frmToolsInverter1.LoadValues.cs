/*
 * Fills the inverter tools dialog from the nodes of a solar network and reloads it whenever
 * another inverter is chosen. The load handler sorts the nodes, puts inverter nodes into
 * cboInverter and sensor-card nodes into the four sensor combos, then loads the setup values.
 * After that, a change of inverter reloads the group that lblState names. Each loader asks `node`
 * for one setting of the inverter held in `receiver`. It writes the result into a control with
 * that control's change handler detached, so filling the control is not taken as a user edit. Most
 * reads sit in their own try block: a failed read is logged and leaves its control blank or
 * unselected, and the remaining settings still load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Plugin.Classes;

using Torvavel.LocalNetV3.Shared;

using log4net;
using System.Threading;
using System.Globalization;



namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	public partial class frmToolsInverter1 : Form
	{
		/// <summary>
		/// Copies every tab page into hiddenTabs at its own index, then leaves only the first page
		/// visible; the other pages stay in hiddenTabs for later use. Needs at least one page,
		/// since hiddenTabs[0] is added back.
		/// </summary>
		private void DeleteHiddenTabs()
		{
			hiddenTabs = new TabPage[tabControl1.TabPages.Count];
			// The loop runs backwards, but each page is stored at its own index, so hiddenTabs
			// keeps the tab order.
			for (int i = tabControl1.TabPages.Count-1; i != -1; i--)
			{
				hiddenTabs[i] = tabControl1.TabPages[i];
			}
			// Clearing first, then adding page 0 back, leaves exactly one visible tab.
			tabControl1.TabPages.Clear();
			tabControl1.TabPages.Add(hiddenTabs[0]);
		}

		#region events

		/// <summary>
		/// The order matters here: the number format is captured, Accept is disabled, tabs are
		/// hidden and nodes are sorted before any combo is filled. Setup values are loaded last,
		/// for whatever receiver is current.
		/// </summary>
		private void frmToolsInverter_Load(object sender, EventArgs e)
		{
			//Load System Culture NumberFormatInfo
			ni =  Thread.CurrentThread.CurrentCulture.NumberFormat;
			btnAccept.Enabled = false;
			DeleteHiddenTabs();

			nodes = net.Nodes;
			// Sorting by NodeType makes the inverters appear in ascending node-type order in
			// cboInverter.
			if (nodes != null) Array.Sort(nodes,new ObjectComparer(new string[]{"NodeType"}));
			// With NONE, a later inverter change reloads the setup values.
			lblState = LblState.NONE;

            // Evaluated once at load; loadSetupValues asks CheckIfDeviceIsAIgPlus again on each
            // call.
            if (CheckIfDeviceIsAIgPlus())
            {
                IsAIgPlus = true;
            }

			// The finally block restores the cursor even when loading throws; exceptions are not
			// caught here and reach the caller.
			try
			{
				Cursor.Current = Cursors.WaitCursor;				
				if (nodes != null)
				{
					// Both resource stores are set up before GetString and GetXML are used below.
					ResourceText.InitializeResources();
					ResourceXML.InitializeResources();

					// The device table from Devices.xml is looked up by node type and device type
					// to get the name shown for each inverter.
					DeviceFactory df = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
					Device d;
					// i counts only the inverter nodes added so far, so it always equals the combo
					// index of the item just added.
					int i = 0;
                    NodeInfoDisplayMember NodeInfoDisplayMember;
					foreach (LnNodeInfo node in nodes)
					{
						// Node types 96 to 195 are taken as inverters, and NodeType minus 96 is
						// passed to the display format; for example, node type 98 gives 2.
						if (node.NodeType >= 96 && node.NodeType <= 195)
						{
							d = df.getDevice(node.NodeType, node.DeviceType);							
                            NodeInfoDisplayMember = new NodeInfoDisplayMember(node, string.Format(ResourceText.GetString("Inverter"), (node.NodeType - 96), d.Name));
                            cboInverter.Items.Add(NodeInfoDisplayMember);
							// The inverter matching the current receiver is preselected with its
							// handler detached. Otherwise the selection would clear
							// changedControls and reload values while the form is still being
							// built.
							if (node.NodeType == receiver)
							{
								cboInverter.SelectedIndexChanged -= new System.EventHandler(cboInverter_SelectedIndexChanged);
								cboInverter.SelectedIndex = i;
								cboInverter.SelectedIndexChanged += new System.EventHandler(cboInverter_SelectedIndexChanged);
							}
							i++;
						}
						// Node types 51 to 60 are taken as sensor cards; one such card enables all
						// four sensor and channel combos. The same display object is added to all
						// four sensor combos, and its label number is NodeType minus 51, so 53
						// gives 2.
						if (node.NodeType >= 51 && node.NodeType <= 60)
						{
							cboPanelTemp.Enabled = true;
							cboOutsideTemp.Enabled = true;
							cboIrradiation.Enabled = true;
							cboEnergyUse.Enabled = true;

							cboPanelTempChannel.Enabled = true;
							cboOutsideTempChannel.Enabled = true;
							cboIrradiationChannel.Enabled = true;
							cboEnergyUseChannel.Enabled = true;

                            NodeInfoDisplayMember = new NodeInfoDisplayMember(node, ResourceText.GetString("frmMain.Sensorcard") + " " + (node.NodeType - 51));
                            cboPanelTemp.Items.Add(NodeInfoDisplayMember);
                            cboOutsideTemp.Items.Add(NodeInfoDisplayMember);
                            cboIrradiation.Items.Add(NodeInfoDisplayMember);
                            cboEnergyUse.Items.Add(NodeInfoDisplayMember);

						}
					}

					// Handlers are detached while DisplayMember and ValueMember are set, so a
					// selection event raised by these changes does not reach them.
					cboInverter.SelectedIndexChanged -= new System.EventHandler(cboInverter_SelectedIndexChanged);
					cboInverter.DisplayMember = "DisplayMember";
					cboInverter.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
					cboInverter.SelectedIndexChanged += new System.EventHandler(cboInverter_SelectedIndexChanged);

					cboPanelTemp.SelectedIndexChanged -= new System.EventHandler(cboPanelTemp_SelectedIndexChanged);
					cboPanelTemp.DisplayMember = "DisplayMember";
					cboPanelTemp.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
					cboPanelTemp.SelectedIndexChanged += new System.EventHandler(cboPanelTemp_SelectedIndexChanged);

					cboOutsideTemp.SelectedIndexChanged -= new System.EventHandler(cboOutsideTemp_SelectedIndexChanged);
					cboOutsideTemp.DisplayMember = "DisplayMember";
					cboOutsideTemp.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
					cboOutsideTemp.SelectedIndexChanged += new System.EventHandler(cboOutsideTemp_SelectedIndexChanged);

					cboIrradiation.SelectedIndexChanged -= new System.EventHandler(cboIrradiation_SelectedIndexChanged);
					cboIrradiation.DisplayMember = "DisplayMember";
					cboIrradiation.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
					cboIrradiation.SelectedIndexChanged += new System.EventHandler(cboIrradiation_SelectedIndexChanged);

					cboEnergyUse.SelectedIndexChanged -= new System.EventHandler(this.comboBox4_SelectedIndexChanged);
					cboEnergyUse.DisplayMember = "DisplayMember";
					cboEnergyUse.ValueMember = "nInfoDisplay.LnNodeInformation.NodeType";
					cboEnergyUse.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
				}
				// Runs even when nodes is null, against whatever receiver was already set.
				loadSetupValues();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Switches the form to the chosen inverter. Pending changes are dropped, the caption,
		/// receiver and LnDeviceType are updated, and then only the group for the current lblState
		/// is reloaded; any other state reloads nothing.
		/// </summary>
		private void cboInverter_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// Emptied before receiver changes, so entries gathered for the previous inverter
				// don't carry over to the new one.
				changedControls.Clear();
				
				NodeInfoDisplayMember NodeInfoDisplayMember = (NodeInfoDisplayMember)cboInverter.SelectedItem;
				this.Text = NodeInfoDisplayMember.DisplayMember;				
				// receiver and LnDeviceType are the shared inputs that every loader below passes
				// to node.
				receiver = NodeInfoDisplayMember.LnNodeInformation.NodeType;
				LnDeviceType = NodeInfoDisplayMember.LnNodeInformation.DeviceType;

				if (lblState == LblState.NONE)
				{
					loadSetupValues();
				}
				else if (lblState == LblState.SERVICE)
				{
					loadServiceValues();

				}
				else if (lblState == LblState.ENS)
				{
					loadENSValues();
				}
				else if (lblState == LblState.ERRCNT)
				{
					loadErrcntValues();
				}
				else if (lblState == LblState.MANUAL_MASTER)
				{
					loadManualMasterValues();
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

        /// <summary>
        /// Loads the IG Plus service controls through three independent reads: isolation warning,
        /// DC configuration and the limit selection. A failure in one read does not stop the next.
        /// </summary>
        private void loadServiceValuesBasicIGPlus()
        {
            int isoWarning;
            try
            {
                isoWarning = node.GetIgIsoWarningCfg(receiver);
                // A result of -1 disables the label and combo. Any other value is used directly as
                // the combo index.
                if (isoWarning == -1)
                {
                    lblIsoWarningIGPlus.Enabled = false;
                    cboIsoWarningIGPlus.Enabled = false;
                }
                else
                {
                    this.cboIsoWarningIGPlus.SelectedIndexChanged -= new System.EventHandler(this.comboBox2_SelectedIndexChanged);
                    this.cboIsoWarningIGPlus.SelectedIndex = isoWarning;
                    this.cboIsoWarningIGPlus.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
                }
            }
            catch (Exception)
            {
                // On failure the combo is cleared to no selection, with its handler detached.
                this.cboIsoWarningIGPlus.SelectedIndexChanged -= new System.EventHandler(this.comboBox2_SelectedIndexChanged);
                this.cboIsoWarningIGPlus.SelectedIndex = -1;
                this.cboIsoWarningIGPlus.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            }            

            int[] dcCfg;
            try
            {
                // dcCfg[0] is shown as text, and dcCfg[1] picks the mode: 0 checks the
                // fixed-voltage button, any other value checks MPP.
                dcCfg = node.GetIgDcCfg(receiver);

                txtBoxDCCfgIGPlus.TextChanged -= new System.EventHandler(txtBoxDCCfgIGPlus_TextChanged);
                txtBoxDCCfgIGPlus.Text = dcCfg[0].ToString();
                txtBoxDCCfgIGPlus.TextChanged += new System.EventHandler(txtBoxDCCfgIGPlus_TextChanged);

                if (dcCfg[1] == 0)
                {
                    // Only this button's handler is detached; a sibling radio in the same
                    // container that becomes unchecked raises its own CheckedChanged.
                    rdBtnFixedIGPlus.CheckedChanged -= new System.EventHandler(rdBtnFixedIGPlus_CheckedChanged);
                    rdBtnFixedIGPlus.Checked = true;
                    rdBtnFixedIGPlus.CheckedChanged += new System.EventHandler(rdBtnFixedIGPlus_CheckedChanged);
                }
                else
                {
                    rdBtnMPPIGPLus.CheckedChanged -= new System.EventHandler(rdBtnMPPIGPLus_CheckedChanged);
                    rdBtnMPPIGPLus.Checked = true;
                    rdBtnMPPIGPLus.CheckedChanged += new System.EventHandler(rdBtnMPPIGPLus_CheckedChanged);
                }

            }
            catch (Exception)
            {
                txtBoxDCCfgIGPlus.TextChanged -= new System.EventHandler(txtBoxDCCfgIGPlus_TextChanged);
                txtBoxDCCfgIGPlus.Text = "";
                txtBoxDCCfgIGPlus.TextChanged += new System.EventHandler(txtBoxDCCfgIGPlus_TextChanged);
            }
            int[] limitCfg;
            try
            {
                limitCfg = node.GetIgMstSelCfg(receiver);
            }
            catch (Exception)
            {
                // On failure limitCfg becomes {0, 0}, so the list holds only "Auto" and index 0
                // selects it.
                limitCfg = new int[2];
                log.Error("");
            }

            // The handler stays detached across Clear, the refill and the selection, since each of
            // them can change the selected index.
            cboLTIGPlus.SelectedIndexChanged -= new System.EventHandler(cboLTIGPlus_SelectedIndexChanged);
            cboLTIGPlus.Items.Clear();
            // limitCfg[1] numeric entries, 0 to n-1, are followed by "Auto" at index n, and
            // limitCfg[0] is the index to select. For example, {4, 4} gives 0,1,2,3,Auto and
            // selects Auto, while {2, 4} selects 2.
            for (int i = 0; i < limitCfg[1]; i++)
            {
                cboLTIGPlus.Items.Add(i);
            }
            cboLTIGPlus.Items.Add("Auto");
            cboLTIGPlus.SelectedIndex = limitCfg[0];
            cboLTIGPlus.SelectedIndexChanged += new System.EventHandler(cboLTIGPlus_SelectedIndexChanged);

        }

		/// <summary>
		/// Loads the service tab for the current inverter: DC mode, AC frequency and voltage
		/// windows, grid monitor time, ENS state, and then the device limits. The limits are shown
		/// in the captions and stored in the AC_* fields.
		/// </summary>
		private void loadServiceValues()
		{

            // For a US device the maximum-frequency box is disabled and the ENS controls are
            // hidden; nothing in this method enables or shows them again.
            if (CheckIfDeviceIsAUsDevice())
            {
                txtAcFreqCfgMax.Enabled = false;
                cboENS.Visible = false;
                lblENS.Visible = false;
            }

			int[] dcCfg;
			try
			{
				dcCfg = node.GetIgDcCfg(receiver);

				txtDcCfg.TextChanged -= new System.EventHandler(txtDcCfg_TextChanged);
				txtDcCfg.Text = dcCfg[0].ToString();
				txtDcCfg.TextChanged += new System.EventHandler(txtDcCfg_TextChanged);

				// Same rule as the IG Plus form: 0 means fixed voltage, any other value means MPP.
				if (dcCfg[1] == 0)
				{
					rdBtnFixesVoltage.CheckedChanged -= new System.EventHandler(rdBtnFixesVoltage_CheckedChanged);
					rdBtnFixesVoltage.Checked = true;
					rdBtnFixesVoltage.CheckedChanged += new System.EventHandler(rdBtnFixesVoltage_CheckedChanged);
				}
				else
				{
					rdBtnMPP.CheckedChanged -= new System.EventHandler(rdBtnMPP_CheckedChanged);
					rdBtnMPP.Checked = true;
					rdBtnMPP.CheckedChanged += new System.EventHandler(rdBtnMPP_CheckedChanged);
				}

			}
			catch
			{
				txtDcCfg.TextChanged -= new System.EventHandler(txtDcCfg_TextChanged);
				txtDcCfg.Text = "";
				txtDcCfg.TextChanged += new System.EventHandler(txtDcCfg_TextChanged);
			}

            float[] acFreqCfg;
            try
            {
                // Element 0 is the minimum and element 1 the maximum; float ToString uses the
                // current culture, so the decimal separator follows ni's culture.
                acFreqCfg = node.GetIgAcFreqCfg(receiver);

                txtAcFreqCfgMin.TextChanged -= new System.EventHandler(txtAcFreqCfgMin_TextChanged);
                txtAcFreqCfgMin.Text = acFreqCfg[0].ToString();
                txtAcFreqCfgMin.TextChanged += new System.EventHandler(txtAcFreqCfgMin_TextChanged);

                txtAcFreqCfgMax.TextChanged -= new System.EventHandler(txtAcFreqCfgMax_TextChanged);
                txtAcFreqCfgMax.Text = acFreqCfg[1].ToString();
                txtAcFreqCfgMax.TextChanged += new System.EventHandler(txtAcFreqCfgMax_TextChanged);

            }
            catch (Exception ex)
            {
                log.Error("Error in Netzfrequenz min/max" + ex.Message, ex);
                txtAcFreqCfgMin.TextChanged -= new System.EventHandler(txtAcFreqCfgMin_TextChanged);
                txtAcFreqCfgMin.Text = "";
                txtAcFreqCfgMin.TextChanged += new System.EventHandler(txtAcFreqCfgMin_TextChanged);

                txtAcFreqCfgMax.TextChanged -= new System.EventHandler(txtAcFreqCfgMax_TextChanged);
                txtAcFreqCfgMax.Text = "";
                txtAcFreqCfgMax.TextChanged += new System.EventHandler(txtAcFreqCfgMax_TextChanged);
            }

            int[] acVoltCfg;
            try
            {
                // Element 0 is the minimum and element 1 the maximum, the same layout as the
                // frequency pair.
                acVoltCfg = node.GetIgAcVoltCfg(receiver);

                txtAcVoltCfgMin.TextChanged -= new System.EventHandler(txtAcVoltCfgMin_TextChanged);
                txtAcVoltCfgMin.Text = acVoltCfg[0].ToString();
                txtAcVoltCfgMin.TextChanged += new System.EventHandler(txtAcVoltCfgMin_TextChanged);

                txtAcVoltCfgMax.TextChanged -= new System.EventHandler(txtAcVoltCfgMax_TextChanged);
                txtAcVoltCfgMax.Text = acVoltCfg[1].ToString();
                txtAcVoltCfgMax.TextChanged += new System.EventHandler(txtAcVoltCfgMax_TextChanged);

            }
            catch (Exception ex)
            {
                log.Error("Error in Netzspannung min/max" + ex.Message, ex);
                txtAcVoltCfgMin.TextChanged -= new System.EventHandler(txtAcVoltCfgMin_TextChanged);
                txtAcVoltCfgMin.Text = "";
                txtAcVoltCfgMin.TextChanged += new System.EventHandler(txtAcVoltCfgMin_TextChanged);

                txtAcVoltCfgMax.TextChanged -= new System.EventHandler(txtAcVoltCfgMax_TextChanged);
                txtAcVoltCfgMax.Text = "";
                txtAcVoltCfgMax.TextChanged += new System.EventHandler(txtAcVoltCfgMax_TextChanged);
            }

            try
            {
                txtAcGriMonitorTime.TextChanged -= new System.EventHandler(txtAcGriMonitorTime_TextChanged);
                // The read and the write share one try block, so a failed read leaves the box
                // blank.
                txtAcGriMonitorTime.Text = node.GetIgAcGridMonitorTime(receiver).ToString();
                txtAcGriMonitorTime.TextChanged += new System.EventHandler(txtAcGriMonitorTime_TextChanged);
            }
            catch (Exception ex)
            {
                log.Error("Error in Netzüberwachungszeit" + ex.Message, ex);
                txtAcGriMonitorTime.TextChanged -= new System.EventHandler(txtAcGriMonitorTime_TextChanged);
                txtAcGriMonitorTime.Text = "";
                txtAcGriMonitorTime.TextChanged += new System.EventHandler(txtAcGriMonitorTime_TextChanged);
            }

			Torvavel.Solar.DatCom.Plugin.Classes.IgStatusSum status;
			try
			{
				// ENS active selects index 0, inactive selects 1. Unlike the other controls, no
				// handler is detached around these assignments.
				status = node.GetIgStatusSum(receiver);
				if (status.ENSActive())
				{
					cboENS.SelectedIndex = 0;
				}
				else
				{
					cboENS.SelectedIndex = 1;
				}
			}
			catch (Exception ex)
			{
				log.Error("Error IgStatusSum is null" + ex.Message, ex);
				cboENS.SelectedIndex = -1;
			}		

			float[] acFreqLimit;
			try
			{
				// Limits 45 and 55 would give "(45 Hz - 55 Hz)" after the resource text and set
				// AC_FREQ_MIN to 45 and AC_FREQ_MAX to 55. On failure the caption and the previous
				// limits are left unchanged.
				acFreqLimit = node.GetIgAcFreqLimit(receiver);
				grpBoxAcFreq.Text = string.Format("{0} ({1} Hz - {2} Hz)", ResourceText.GetString("ACFrequency"), acFreqLimit[0], acFreqLimit[1]);
				AC_FREQ_MIN = acFreqLimit[0];
				AC_FREQ_MAX = acFreqLimit[1];
			}
			catch (Exception ex)
			{
				log.Error("Error ACFreqLimit" + ex.Message, ex);
			}	

			int[] acVoltLimit;
			try
			{
				// Same pattern as the frequency limits: the caption shows the range, and
				// AC_VOLT_MIN/MAX keep their previous values if the read fails.
				acVoltLimit = node.GetIgAcVoltLimit(receiver);
				grpAcVolt.Text = string.Format("{0} ({1} V - {2} V)", ResourceText.GetString("ACVoltage"), acVoltLimit[0], acVoltLimit[1]);
				AC_VOLT_MIN = acVoltLimit[0];
				AC_VOLT_MAX = acVoltLimit[1];
			}
			catch (Exception ex)
			{
				log.Error("Error ACVolatageLimit" + ex.Message, ex);
			}

			int[] acGridMonitorTimeLimit;
			try
			{
                acGridMonitorTimeLimit = node.GetIgAcGridMonitorTimeLimit(receiver);
				// The range is appended to the "seconds" label, not to a group caption.
				lblSeconds.Text = string.Format("{0} ({1} - {2})", ResourceText.GetString("seconds"), acGridMonitorTimeLimit[0], acGridMonitorTimeLimit[1]);
				AC_GRID_MONITOR_TIME_MIN = acGridMonitorTimeLimit[0];
				AC_GRID_MONITOR_TIME_MAX = acGridMonitorTimeLimit[1];
			}
			catch (Exception ex)
			{
				log.Error("Error AcGridMonitorLimit" + ex.Message, ex);
			}
		}

		/// <summary>
		/// Loads the setup tab. Each sensor setting comes back as {card node type, channel}. The
		/// sensor combo selects the item whose node type equals element 0 and is left unchanged if
		/// none matches. The channel combo index comes from element 1 minus an offset: 0 for panel
		/// and outside temperature, 2 for irradiation, 3 for energy use. Account, display, status
		/// and isolation settings follow.
		/// </summary>
		private void loadSetupValues()
		{
			try
			{
                int[] panelTemp = node.GetIgSkCfgPanelTemp(receiver);

                foreach (NodeInfoDisplayMember NodeInfoDisplayMember in cboPanelTemp.Items)
                {
                    // Compared against the node type stored in each combo item, which is the same
                    // node-type value that was used to fill the combo at load.
                    if (panelTemp[0] == (int)NodeInfoDisplayMember.LnNodeInformation.NodeType)
                    {
                        this.cboPanelTemp.SelectedIndexChanged -= new System.EventHandler(this.cboPanelTemp_SelectedIndexChanged);
                        this.cboPanelTemp.SelectedItem = NodeInfoDisplayMember;
                        this.cboPanelTemp.SelectedIndexChanged += new System.EventHandler(this.cboPanelTemp_SelectedIndexChanged);
                    }
                }

				this.cboPanelTempChannel.SelectedIndexChanged -= new System.EventHandler(this.cboPanelTempChannel_SelectedIndexChanged);
				// The channel number is used directly as the index, so channel 0 selects the first
				// entry.
				cboPanelTempChannel.SelectedIndex = panelTemp[1];
				this.cboPanelTempChannel.SelectedIndexChanged += new System.EventHandler(this.cboPanelTempChannel_SelectedIndexChanged);
			}
			catch (Exception ex)
			{
                log.Error("Error in Energy meas " + ex.Message, ex);
				this.cboPanelTempChannel.SelectedIndexChanged += new System.EventHandler(this.cboPanelTempChannel_SelectedIndexChanged);
			}

		
			#region Aussentemperatur
			
			int[] envTemp;
			try
			{
                envTemp = node.GetIgSkCfgEnvTemp(receiver);

                foreach (NodeInfoDisplayMember NodeInfoDisplayMember in cboOutsideTemp.Items)
                {
                    if (envTemp[0] == (int)NodeInfoDisplayMember.LnNodeInformation.NodeType)
                    {

                        this.cboOutsideTemp.SelectedIndexChanged -= new System.EventHandler(this.cboOutsideTemp_SelectedIndexChanged);
                        this.cboOutsideTemp.SelectedItem = NodeInfoDisplayMember;
                        this.cboOutsideTemp.SelectedIndexChanged += new System.EventHandler(this.cboOutsideTemp_SelectedIndexChanged);
                    }
                }

				this.cboOutsideTempChannel.SelectedIndexChanged -= new System.EventHandler(this.cboOutsideTempChannel_SelectedIndexChanged);
				// Same rule as panel temperature: the channel number is the combo index.
				cboOutsideTempChannel.SelectedIndex = envTemp[1];
				this.cboOutsideTempChannel.SelectedIndexChanged += new System.EventHandler(this.cboOutsideTempChannel_SelectedIndexChanged);
			}
			catch (Exception ex)
			{
                log.Error("Error in Energy meas " + ex.Message, ex);
				this.cboOutsideTempChannel.SelectedIndexChanged += new System.EventHandler(this.cboOutsideTempChannel_SelectedIndexChanged);
			}	
			#endregion

			#region Einstrahlung
			int[] irradiation;
			try
			{
                irradiation = node.GetIgSkCfgIrradiation(receiver);
				
                foreach (NodeInfoDisplayMember NodeInfoDisplayMember in cboIrradiation.Items)
                {
                    if (irradiation[0] == (int)NodeInfoDisplayMember.LnNodeInformation.NodeType)
                    {
                        this.cboIrradiation.SelectedIndexChanged -= new System.EventHandler(this.cboIrradiation_SelectedIndexChanged);
                        this.cboIrradiation.SelectedItem = NodeInfoDisplayMember;
                        this.cboIrradiation.SelectedIndexChanged += new System.EventHandler(this.cboIrradiation_SelectedIndexChanged);
                    }
                }

				this.cboIrradiationChannel.SelectedIndexChanged -= new System.EventHandler(this.cboIrradiationChannel_SelectedIndexChanged);
				// Irradiation channels start at 2, so channel 2 maps to index 0 and channel 4 to
				// index 2.
				cboIrradiationChannel.SelectedIndex = irradiation[1] - 2;
				this.cboIrradiationChannel.SelectedIndexChanged += new System.EventHandler(this.cboIrradiationChannel_SelectedIndexChanged);
            }
			catch (Exception ex)
			{
				log.Error("Error in Energy meas " + ex.Message, ex);
				this.cboIrradiationChannel.SelectedIndexChanged += new System.EventHandler(this.cboIrradiationChannel_SelectedIndexChanged);
			}	
			#endregion

			#region Energieverbrauch

			int[] energyMeas;
			try
			{
                energyMeas = node.GetIgSkCfgEnergyMeas(receiver);
                foreach (NodeInfoDisplayMember NodeInfoDisplayMember in cboEnergyUse.Items)
                {
                    if (energyMeas[0] == (int)NodeInfoDisplayMember.LnNodeInformation.NodeType)
                    {

                        this.cboEnergyUse.SelectedIndexChanged -= new System.EventHandler(this.comboBox4_SelectedIndexChanged);
                        this.cboEnergyUse.SelectedItem = NodeInfoDisplayMember;
                        this.cboEnergyUse.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
                    }
                }

				this.cboEnergyUseChannel.SelectedIndexChanged -= new System.EventHandler(this.cboEnergyUseChannel_SelectedIndexChanged);
				// Energy channels start at 3, so channel 3 maps to index 0 and channel 5 to index
				// 2.
				cboEnergyUseChannel.SelectedIndex = energyMeas[1] - 3;
				this.cboEnergyUseChannel.SelectedIndexChanged += new System.EventHandler(this.cboEnergyUseChannel_SelectedIndexChanged);
			}
			catch (Exception ex)
			{
				log.Error("Error in Energy meas " + ex.Message, ex);
				this.cboEnergyUseChannel.SelectedIndexChanged += new System.EventHandler(this.cboEnergyUseChannel_SelectedIndexChanged);
			}

			#endregion

			#region Service Meldung

			try
			{
				this.cboSMSMode.SelectedIndexChanged -= new System.EventHandler(this.cboSMSMode_SelectedIndexChanged);
				// The SMS mode value is used directly as the combo index.
				cboSMSMode.SelectedIndex = node.GetIgSmsMode(receiver);
				this.cboSMSMode.SelectedIndexChanged += new System.EventHandler(this.cboSMSMode_SelectedIndexChanged);
			}
			catch (Exception ex)
			{
				this.cboSMSMode.SelectedIndexChanged += new System.EventHandler(this.cboSMSMode_SelectedIndexChanged);
				log.Error("ERROR in service notification" + ex.Message, ex);
			}

			#endregion

			#region Payment
			
			try
			{
				this.txtPayment.TextChanged -= new System.EventHandler(this.txtPayment_TextChanged);
				// Current-culture ToString, so the separator shown follows ni's culture.
				txtPayment.Text = node.GetIgCurFactor(receiver).ToString();
				this.txtPayment.TextChanged += new System.EventHandler(this.txtPayment_TextChanged);
			}
			catch (Exception ex)
			{
				this.txtPayment.TextChanged += new System.EventHandler(this.txtPayment_TextChanged);
				log.Error("ERROR in currency factor" + ex.Message, ex);
			}
			#endregion

			#region Payment Type

			try
			{
				// A known currency name is selected by index with both handlers detached. An
				// unknown name is added to the items and written into the edit box through
				// SelectedText, so the new item is not selected by index.
				string currency = node.GetIgCurName(receiver);
				bool exist = false;
				for (int i = 0; i < cboCurrency.Items.Count; i++)
				{
					// Equals compares each item with the name as an exact, case-sensitive string.
					if (cboCurrency.Items[i].Equals(currency))
					{
						exist = true;
						this.cboCurrency.TextChanged -= new System.EventHandler(this.cboCurrency_TextChanged);
						this.cboCurrency.SelectedIndexChanged -= new System.EventHandler(this.cboCurrency_SelectedIndexChanged);
						cboCurrency.SelectedIndex = i;
						this.cboCurrency.TextChanged += new System.EventHandler(this.cboCurrency_TextChanged);
						this.cboCurrency.SelectedIndexChanged += new System.EventHandler(this.cboCurrency_SelectedIndexChanged);
					}
				}
				if (!exist)
				{
					this.cboCurrency.TextChanged -= new System.EventHandler(this.cboCurrency_TextChanged);
					cboCurrency.Items.Add(currency);
					cboCurrency.SelectedText = currency;
					this.cboCurrency.TextChanged += new System.EventHandler(this.cboCurrency_TextChanged);
				}
			}
			catch (Exception ex)
			{
				this.cboCurrency.TextChanged += new System.EventHandler(this.cboCurrency_TextChanged);
				this.cboCurrency.SelectedIndexChanged += new System.EventHandler(this.cboCurrency_SelectedIndexChanged);
				log.Error("ERROR in currency name" + ex.Message, ex);

			}
			#endregion

			#region Display operatorion mode

			try
			{
				this.cboBlMode.SelectedIndexChanged -= new System.EventHandler(this.cboBlMode_SelectedIndexChanged);
				// The backlight mode value is used directly as the combo index.
				cboBlMode.SelectedIndex = node.GetIgBlMode(receiver);
				this.cboBlMode.SelectedIndexChanged += new System.EventHandler(this.cboBlMode_SelectedIndexChanged);
			}
			catch (Exception ex)
			{
				this.cboBlMode.SelectedIndexChanged += new System.EventHandler(this.cboBlMode_SelectedIndexChanged);
				log.Error("ERROR in backlight mode" + ex.Message, ex);
			}
			#endregion

			#region Ein,Aus

			IgStatusSum status;
			try
			{
				// Standby selects index 1 and running selects index 0; a failed read clears the
				// selection to -1.
				status = node.GetIgStatusSum(receiver);
				if (status.StandBy())
				{
					this.cboStatus.SelectedIndexChanged -= new System.EventHandler(this.cboStatus_SelectedIndexChanged);
					cboStatus.SelectedIndex = 1;
					this.cboStatus.SelectedIndexChanged += new System.EventHandler(this.cboStatus_SelectedIndexChanged);
				}
				else
				{
					this.cboStatus.SelectedIndexChanged -= new System.EventHandler(this.cboStatus_SelectedIndexChanged);
					cboStatus.SelectedIndex = 0;
					this.cboStatus.SelectedIndexChanged += new System.EventHandler(this.cboStatus_SelectedIndexChanged);
				}
			}
			catch (Exception ex)
			{
				log.Error("Error IgStatusSum is null" + ex.Message, ex);
				this.cboStatus.SelectedIndexChanged -= new System.EventHandler(this.cboStatus_SelectedIndexChanged);
				cboStatus.SelectedIndex = -1;
				this.cboStatus.SelectedIndexChanged += new System.EventHandler(this.cboStatus_SelectedIndexChanged);
			}
			#endregion

			#region Isolation Warning
			try
			{
                // For non-IG-Plus devices the same -1 rule as in loadServiceValuesBasicIGPlus
                // disables the controls. IG Plus devices hide them instead, because their
                // isolation warning is loaded into cboIsoWarningIGPlus.
                if (!CheckIfDeviceIsAIgPlus())
                {
                    int isolationWarning = node.GetIgIsoWarningCfg(receiver);
                    if (isolationWarning == -1)
                    {
                        lblIsolation.Enabled = false;
                        cboIsolationWarning.Enabled = false;
                    }
                    else
                    {
                        this.cboIsolationWarning.SelectedIndexChanged -= new System.EventHandler(this.cboIsolationWarning_SelectedIndexChanged);
                        cboIsolationWarning.SelectedIndex = isolationWarning;
                        this.cboIsolationWarning.SelectedIndexChanged += new System.EventHandler(this.cboIsolationWarning_SelectedIndexChanged);
                    }
                }
                else
                {
                    cboIsolationWarning.Visible = false;
                    lblIsolation.Visible = false;
                }
			}
			catch (Exception ex)
			{
				log.Error("ERROR in Isolation Warning" + ex.Message, ex);
				lblIsolation.Enabled = false;
				cboIsolationWarning.Enabled = false;
			}
			#endregion
		}
		/// <summary>
		/// Rebuilds the error list for the current inverter, one row per entry in ErrorCollection,
		/// with description, code and count as its three columns. Exceptions are not caught here;
		/// in cboInverter_SelectedIndexChanged they pass through the finally block that restores
		/// the cursor.
		/// </summary>
		private void loadErrcntValues()
		{
			IgErrorCounter igErrorCounter = new IgErrorCounter(node, receiver, LnDeviceType);
			List<IgErrorCounter> IgErrorCollection = igErrorCounter.ErrorCollection;
			// Cleared first, so rows from the previously selected inverter are not kept.
			listErrCodes.Items.Clear();
			ListViewItem lvItem;
			foreach (IgErrorCounter err in IgErrorCollection)
			{
				lvItem = new ListViewItem(err.Description);
				lvItem.SubItems.Add(err.ErrCode);
				lvItem.SubItems.Add(err.ErrNumbers);
				listErrCodes.Items.Add(lvItem);
			}
		}
		#endregion
	}
}
