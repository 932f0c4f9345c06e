/*
 * Builds the main form's navigation tree out of rows in one DataSet table, where each row's
 * parent_id column links it to the row it hangs under. After a logger connects, OnNodeActive adds
 * a datalogger node under the settings row, plus inverter, string control, sensor and component
 * nodes under the actual-values row, and then rebinds the tree. CreateSettingsSerialDalo later
 * adds the datalogger's settings pages under that datalogger row. Each rebuild records the
 * expanded nodes before rebinding and expands them again afterwards. OtherDaloID handles a logger
 * whose ID does not match the stored system by letting the user disconnect, switch the stored ID,
 * or install a new system; CreateAnEmptyTreeView supports that last path.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    using log4net;
    using LidorSystems.IntegralUI.Lists;
    using LidorSystems.IntegralUI.Lists.Style;
    using LidorSystems.IntegralUI.Style;
    using Torvavel.LocalNetV3.Plugins.ConfigModule;
    using Torvavel.LocalNetV3.Shared;
    using Torvavel.Solar.DatCom.Database;
    using Torvavel.Solar.DatCom.Plugin;
    using Torvavel.Solar.DatCom.Plugin.Classes;
    using Torvavel.Solar.DatCom.Resource;
    using Torvavel.Solar.DatCom.SolarAccess;
    using Torvavel.Solar.DatCom.SolarAccess.Classes;
    using Torvavel.Solar.DatCom.Utils;
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class frmMain : Form
    {
        /// <summary>
        /// Prueft auf und traegt neue Dalos ein
        /// </summary>
        private bool OtherDaloID()
        {
            // The dialog is modal, so its flags are final when ShowDialog returns. They are
            // checked in this order, and only the first one that is set takes effect.
            frmDaloSwitch frm = new frmDaloSwitch { systemName = pvSystem.Name };
            frm.ShowDialog(this);
            // Disconnecting wins over the other choices even if they are set as well. The caller
            // gets false, just as when the user picks nothing.
            if (frm.disconnectSystem)
            {
                this.DisconnectLnServer();
                return false;
            }

            if (frm.switchDalo)
            {
                DBPVSystem system = this.daoFactory.GetPVSystemDao().GetById(this.pvSystem.ID, false);
                try
                {
                    // Reads the ID from the connected logger. If this throws, the method returns
                    // false before ModifyDBPVSystem or any save runs, so the stored system is left
                    // unchanged.
                    system.DataloggerID = this.node.DaLoGetId();
                }
                catch (Exception e)
                {
                    return false;
                }
                // Further changes to the record happen before the transaction opens, so the single
                // save below writes them together with the new logger ID.
                this.ModifyDBPVSystem(system);
                // The DAO changes are committed before the session transaction is committed. The
                // record reaches the database only after both steps succeed.
                NHibernateSessionManager.Instance.BeginTransaction();
                this.daoFactory.GetPVSystemDao().SaveOrUpdate(system);
                this.daoFactory.GetPVSystemDao().CommitChanges();
                NHibernateSessionManager.Instance.CommitTransaction();
                MessageBox.Show(ResourceText.GetString("UseSolarweb"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // This is the only path that returns true, meaning the stored system now carries
                // the connected logger's ID.
                return true;
            }
            if (frm.newSystem)
            {
                // For a new system the connection is dropped and the tree is emptied before the
                // installation form opens, so no nodes of the old system stay visible.
                this.DisconnectLnServer();
                this.CreateAnEmptyTreeView();
                this.toolStripBtnAdministration_Click(this, new EventArgs());
                frmSystemInstall install = new frmSystemInstall();
                // The installer reuses the first connection entry of the current system. That
                // entry must be a DBConnection, or the cast throws.
                install.DBConnect = (DBConnection)pvSystem.ConnectionStrings[0];
                // Open forms are closed before the installer becomes an MDI child and is shown, so
                // the installer itself is not among the forms that get closed.
                this.CloseAllOpenForms();
                install.MdiParent = this;
                install.Show();
                return false;
            }

            return false;
        }

        /// <summary>
        /// Adds the datalogger's settings pages (password, time, SolarWeb, email, service, data
        /// loop, modem, SMS, system info) as children of drNodeSettingsDalo, then rebinds the tree.
        /// drNodeSettingsDalo must already have been added by OnNodeActive, because every new row
        /// takes its ID as parent_id.
        /// </summary>
        private void CreateSettingsSerialDalo(ListItemColorStyle secColorStyle)
        {
            // The flag is set before the rows are added; OnNodeActive clears it again when it
            // rebuilds the tree.
            TreeViewHasChanged = true;
            // The current expansion state is captured while the old binding is still in place, so
            // it can be restored after the Fill below.
            GetExpandedTreenodes(treeNavigateMain.Nodes);
            GeneralTreeInfoObject daloroother = new GeneralTreeInfoObject();
            daloroother.SetTreeViewItemNodeText(ResourceText.GetString("DaloPassword"));
            daloroother.SetTreeViewItemColorStyle(secColorStyle);
            // The parent ID is read from an existing row and cast to int, so the ID column must
            // already hold a value. A DBNull here makes the cast throw.
            daloroother.SetParentId((int)drNodeSettingsDalo["ID"]);
            DataRow drNodeSettingsDaloroother = dsNodeStruct.Tables[0].NewRow();
            // The DataRow's parent_id is what places the node in the tree when it is filled;
            // SetParentId keeps the same link on the info object.
            drNodeSettingsDaloroother["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloroother["ITreeInfoObject"] = daloroother;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloroother);
            GeneralTreeInfoObject daloTzon = new GeneralTreeInfoObject();
            daloTzon.SetTreeViewItemNodeText(ResourceText.GetString("DaloTimeDate"));
            daloTzon.SetTreeViewItemColorStyle(secColorStyle);
            daloTzon.SetParentId((int)drNodeSettingsDalo["ID"]);
            DataRow drNodeSettingsDaloTzon = dsNodeStruct.Tables[0].NewRow();
            drNodeSettingsDaloTzon["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloTzon["ITreeInfoObject"] = daloTzon;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloTzon);

            // An analog modem only sets MessagModem here; the modem page below is added for every
            // modem type.
            if ((Globals.ModemType)this.cModuleObject.Modem == Globals.ModemType.Analog)
                MessagModem = true;

            GeneralTreeInfoObject daloSolarWeb = new GeneralTreeInfoObject();
            daloSolarWeb.SetTreeViewItemNodeText(ResourceText.GetString("DaloSolarWeb"));
            // SolarWeb and Email use level 2 colouring instead of the passed style, so they stand
            // out from the other pages.
            daloSolarWeb.SetTreeViewItemColorStyle(GetColorStyle(2));
            daloSolarWeb.SetParentId((int)drNodeSettingsDalo["ID"]);
            DataRow drNodeSettingsDaloSolarWeb = dsNodeStruct.Tables[0].NewRow();
            drNodeSettingsDaloSolarWeb["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloSolarWeb["ITreeInfoObject"] = daloSolarWeb;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloSolarWeb);
            GeneralTreeInfoObject daloEmail = new GeneralTreeInfoObject();
            daloEmail.SetTreeViewItemNodeText(ResourceText.GetString("DaloEmail"));
            daloEmail.SetTreeViewItemColorStyle(GetColorStyle(2));
            daloEmail.SetParentId((int)drNodeSettingsDalo["ID"]);
            DataRow drNodeSettingsDaloEmail = dsNodeStruct.Tables[0].NewRow();
            drNodeSettingsDaloEmail["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloEmail["ITreeInfoObject"] = daloEmail;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloEmail);


            GeneralTreeInfoObject daloService = new GeneralTreeInfoObject();
            daloService.SetTreeViewItemNodeText(ResourceText.GetString("DaloService"));
            daloService.SetTreeViewItemColorStyle(secColorStyle);
            daloService.SetParentId((int)drNodeSettingsDalo["ID"]);
            DataRow drNodeSettingsDaloService = dsNodeStruct.Tables[0].NewRow();
            drNodeSettingsDaloService["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloService["ITreeInfoObject"] = daloService;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloService);

            GeneralTreeInfoObject daloLoop = new GeneralTreeInfoObject();
            daloLoop.SetTreeViewItemNodeText(ResourceText.GetString("DataLoop"));
            daloLoop.SetTreeViewItemColorStyle(secColorStyle);
            DataRow drNodeSettingsDaloLoop = dsNodeStruct.Tables[0].NewRow();
            // SetParentId runs after NewRow here, unlike in the blocks above. The order has no
            // effect, because the parent ID comes from drNodeSettingsDalo and not from the new
            // row.
            daloLoop.SetParentId((int)drNodeSettingsDalo["ID"]);
            drNodeSettingsDaloLoop["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloLoop["ITreeInfoObject"] = daloLoop;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloLoop);

            GeneralTreeInfoObject daloModem = new GeneralTreeInfoObject();
            daloModem.SetTreeViewItemNodeText(ResourceText.GetString("DaloModem"));
            daloModem.SetTreeViewItemColorStyle(secColorStyle);
            DataRow drNodeSettingsDaloModem = dsNodeStruct.Tables[0].NewRow();
            daloModem.SetParentId((int)drNodeSettingsDalo["ID"]);
            drNodeSettingsDaloModem["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloModem["ITreeInfoObject"] = daloModem;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloModem);

            GeneralTreeInfoObject daloSMS = new GeneralTreeInfoObject();
            daloSMS.SetTreeViewItemNodeText(ResourceText.GetString("DaloSMS"));
            daloSMS.SetTreeViewItemColorStyle(secColorStyle);
            daloSMS.SetParentId((int)drNodeSettingsDalo["ID"]);
            DataRow drNodeSettingsDaloSMS = dsNodeStruct.Tables[0].NewRow();
            drNodeSettingsDaloSMS["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloSMS["ITreeInfoObject"] = daloSMS;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloSMS);

            GeneralTreeInfoObject daloSys = new GeneralTreeInfoObject();
            daloSys.SetTreeViewItemNodeText(ResourceText.GetString("DaloSysInfo"));
            daloSys.SetTreeViewItemColorStyle(secColorStyle);
            daloSys.SetParentId((int)drNodeSettingsDalo["ID"]);
            DataRow drNodeSettingsDaloSys = dsNodeStruct.Tables[0].NewRow();
            drNodeSettingsDaloSys["parent_id"] = drNodeSettingsDalo["ID"];
            drNodeSettingsDaloSys["ITreeInfoObject"] = daloSys;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDaloSys);

            // A new provider is created over the same table, and the tree is filled again from all
            // rows, including those added just now.
            this._dataProvider = new DataProviderDatabase();
            this._dataProvider.DataTable = dsNodeStruct.treeview_data;
            this.treeNavigateMain.DataSource = this._dataProvider;

            // Suspending updates during Fill lets the control refill in one pass instead of
            // redrawing for every row.
            this.treeNavigateMain.SuspendUpdate();
            this.treeNavigateMain.Fill();
            this.treeNavigateMain.ResumeUpdate();

            // Each saved key is looked up again in the refilled tree. Any exception while
            // expanding one node is swallowed, so the remaining keys are still tried.
            foreach (string expandedNodeString in expandedNodes)
            {
                TreeNodeBase tnb = (TreeNodeBase)this.treeNavigateMain.FindNode(expandedNodeString, TreeNodeCriteria.Key);
                try
                {
                    tnb.Expand();
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Returns a new solid-fill style for each call, so changing one node's style never changes
        /// another's. Level 0 gives white and level 1 a pale blue-grey. Level 2, 3 and every other
        /// value, negatives included, give the same darker blue-grey.
        /// </summary>
        private ListItemColorStyle GetColorStyle(int level)
        {
            ListItemColorStyle temp = new ListItemColorStyle();
            temp.FillStyle = FillStyle.SolidFill;
            switch (level)
            {
                case 0:
                    temp.BackColor = Color.White;
                    break;
                case 1:
                    temp.BackColor = Color.FromArgb(228, 234, 241);
                    break;
                case 2:
                    temp.BackColor = Color.FromArgb(192, 208, 224);
                    break;
                case 3:
                    temp.BackColor = Color.FromArgb(192, 208, 224);
                    break;
                default:
                    temp.BackColor = Color.FromArgb(192, 208, 224);
                    break;
            }
            return temp;
        }

        /// <summary>
        /// Rebuilds the whole tree after a logger has answered with its node list. The archive part
        /// is rebuilt first; device nodes follow only when nodes is not null.
        /// </summary>
        private void OnNodeActive(LnNodeInfo[] nodes)
        {

            ResourceText.InitializeResources();

            this.GetExpandedTreenodes(treeNavigateMain.Nodes);
            // The archive tree is rebuilt before the null check, so a null node list still leaves
            // a refreshed archive tree and an enabled download button.
            this.CreateArchiveTree(false);

            toolStripBtnDownload.Enabled = true;
            if (nodes == null)
            {
                return;
            }

            ListItemColorStyle secColorStyle = GetColorStyle(1);
            ListItemColorStyle trdColorStyle = GetColorStyle(2);
            // This runs before allInverters, allStrctrls and allSensorcards are read below, and
            // before anything is added under the settings rows.
            FillListsWithDevices(nodes);
            // Kept in a field because CreateSettingsSerialDalo later hangs the datalogger pages
            // under this row.
            drNodeSettingsDalo = dsNodeStruct.Tables[0].NewRow();
            GeneralTreeInfoObject tioAktDalo = new GeneralTreeInfoObject();
            tioAktDalo.SetTreeViewItemNodeText(ResourceText.GetString("Datalogger"));
            tioAktDalo.SetTreeViewItemColorStyle(secColorStyle);
            tioAktDalo.SetDBPVSystem(pvSystem);
            tioAktDalo.SetId((int)drNodeSettingsDalo["ID"]);
            // The column is spelled "id" here and "ID" elsewhere. DataRow lookup by name falls
            // back to a case-insensitive match, so both reach the same column.
            tioAktDalo.SetParentId((int)drNodeSettings["id"]);
            drNodeSettingsDalo["parent_id"] = drNodeSettings["id"];
            drNodeSettingsDalo["ITreeInfoObject"] = tioAktDalo;
            dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsDalo);

            // Adding a table does not move the first table, so Tables[0] below still refers to the
            // tree table.
            dsNodeStruct.Tables.Add();




            // The inverter group nodes are added only when there is at least one inverter: one
            // group under the actual-values row and one under the settings row.
            if (allInverters.Count > 0)
            {
                GeneralTreeInfoObject tioAktInverter = new GeneralTreeInfoObject();
                // Kept in a field because every inverter row below uses its ID as parent_id.
                drNodeActualInverter = dsNodeStruct.Tables[0].NewRow();
                tioAktInverter.SetTreeViewItemNodeText(ResourceText.GetString("frmMain.Inverter"));
                tioAktInverter.SetTreeViewItemColorStyle(secColorStyle);
                tioAktInverter.SetDBPVSystem(pvSystem);
                tioAktInverter.SetParentId((int)drNodeActual["ID"]);
                tioAktInverter.SetId((int)drNodeActualInverter["ID"]);
                drNodeActualInverter["parent_id"] = drNodeActual["ID"];
                drNodeActualInverter["ITreeInfoObject"] = tioAktInverter;
                dsNodeStruct.Tables[0].Rows.Add(drNodeActualInverter);

                GeneralTreeInfoObject tioSetInverter = new GeneralTreeInfoObject();
                drNodeSettingsInverter = dsNodeStruct.Tables[0].NewRow();
                tioSetInverter.SetTreeViewItemNodeText(ResourceText.GetString("frmMain.Inverter"));
                tioSetInverter.SetTreeViewItemColorStyle(secColorStyle);
                tioSetInverter.SetDBPVSystem(pvSystem);
                tioSetInverter.SetParentId((int)drNodeSettings["id"]);
                tioSetInverter.SetId((int)drNodeSettingsInverter["ID"]);
                drNodeSettingsInverter["parent_id"] = drNodeSettings["id"];
                drNodeSettingsInverter["ITreeInfoObject"] = tioSetInverter;
                dsNodeStruct.Tables[0].Rows.Add(drNodeSettingsInverter);


                // Both arrays have exactly one slot per inverter, and k walks them in step with
                // the foreach.
                DataRow[] dataRowWR = new DataRow[allInverters.Count];
                LnTreeInfoObject[] lnTioWR = new LnTreeInfoObject[allInverters.Count];

                DeviceFactory deviceFactory;
                try
                {
                    ResourceXML.InitializeResources();
                    // Device descriptions come from an embedded XML resource. If loading fails,
                    // the factory stays null and inverter nodes are added without names, but the
                    // tree is still built.
                    deviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
                }
                catch (Exception ex)
                {
                    deviceFactory = null;
                    log.Error("File Devices.xml could not be found" + ex.Message, ex);
                }

                // Declared outside the loop. When the factory is null it stays null for every
                // item; a lookup that throws resets it to null for that item.
                Device device = null;
                int k = 0;
                foreach (LnNodeInfo item in allInverters)
                {
                    try
                    {
                        if (deviceFactory != null)
                            device = deviceFactory.getDevice(item.NodeType, item.DeviceType);
                    }
                    catch (Exception ex)
                    {
                        device = null;
                        log.Error("Device " + item.NodeType + " " + item.DeviceType + " could not be found: " + ex.Message, ex);
                    }
                    lnTioWR[k] = new LnTreeInfoObject();
                    dataRowWR[k] = dsNodeStruct.Tables[0].NewRow();
                    if (device != null)
                    {
                        // The shown number is the node type minus 0x60, so node type 0x62 appears
                        // as inverter 2. Without a device entry the text is never set.
                        lnTioWR[k].SetTreeViewItemNodeText(String.Format(ResourceText.GetString("frmMain.Wr"), item.NodeType - 0x60, device.Name));
                    }
                    lnTioWR[k].SetLnNodeInfo(item);
                    lnTioWR[k].SetTreeViewItemColorStyle(trdColorStyle);
                    lnTioWR[k].SetDBPVSystem(pvSystem);
                    // The new row's ID is used as the node's own ID and again below as its parent
                    // link.
                    lnTioWR[k].SetId((int)dataRowWR[k]["Id"]);
                    lnTioWR[k].SetParentId((int)drNodeActualInverter["id"]);
                    dataRowWR[k]["parent_id"] = drNodeActualInverter["id"];
                    dataRowWR[k]["ITreeInfoObject"] = lnTioWR[k];
                    dsNodeStruct.Tables[0].Rows.Add(dataRowWR[k]);
                    k++;
                }
            }

            // ArrayList.Adapter wraps the array as an IList without copying it, so the check sees
            // the same nodes.
            if (NetContainesStrctrl(ArrayList.Adapter(nodes)))
            {
                drNodeActualStrctrl = dsNodeStruct.Tables[0].NewRow();
                GeneralTreeInfoObject tioAktStrctrl = new GeneralTreeInfoObject();
                tioAktStrctrl.SetTreeViewItemNodeText(ResourceText.GetString("frmMain.Strctrl"));
                tioAktStrctrl.SetTreeViewItemColorStyle(secColorStyle);
                tioAktStrctrl.SetParentId((int)drNodeActual["id"]);
                drNodeActualStrctrl["parent_id"] = drNodeActual["id"];
                tioAktStrctrl.SetId((int)drNodeActualStrctrl["ID"]);
                drNodeActualStrctrl["ITreeInfoObject"] = tioAktStrctrl;
                dsNodeStruct.Tables[0].Rows.Add(drNodeActualStrctrl);


                // Only the first allStrctrls.Count slots are filled, one per entry, in list order.
                DataRow[] dataRowStrctrl = new DataRow[allStrctrls.Count * 2];
                LnTreeInfoObject[] lnTioStrctrl = new LnTreeInfoObject[allStrctrls.Count * 2];

                int j = 0;
                foreach (StrctrlSubNT item in allStrctrls)
                {
                    dataRowStrctrl[j] = dsNodeStruct.Tables[0].NewRow();
                    lnTioStrctrl[j] = new LnTreeInfoObject();
                    lnTioStrctrl[j].SetTreeViewItemNodeText(String.Format(ResourceText.GetString("frmMain.Strctrldevice"), item.SubNT));
                    lnTioStrctrl[j].SetTreeViewItemColorStyle(trdColorStyle);
                    // The main node info always uses node type 3 with the entry's device type; the
                    // sub node info holds the entry's SubNT, which is also the number shown in the
                    // node text.
                    lnTioStrctrl[j].SetLnNodeInfo(new LnNodeInfo(3, (byte)item.DeviceType_));
                    lnTioStrctrl[j].SetLnSubNodeInfo(new LnNodeInfo((byte)item.SubNT, (byte)item.DeviceType_));
                    lnTioStrctrl[j].SetId((int)dataRowStrctrl[j]["ID"]);
                    lnTioStrctrl[j].SetParentId((int)drNodeActualStrctrl["id"]);
                    dataRowStrctrl[j]["parent_id"] = drNodeActualStrctrl["id"];
                    dataRowStrctrl[j]["ITreeInfoObject"] = lnTioStrctrl[j];
                    dsNodeStruct.Tables[0].Rows.Add(dataRowStrctrl[j]);
                    j++;
                }
            }

            // All sensor cards share one node. It keeps the whole list, and its node info is the
            // first card, which exists because Count is greater than zero.
            if (allSensorcards.Count > 0)
            {
                LnTreeInfoObject tioActualStu = new LnTreeInfoObject();
                DataRow drNodeActualSensor = dsNodeStruct.Tables[0].NewRow();
                tioActualStu.SetTreeViewItemNodeText(ResourceText.GetString("frmMain.Sensor"));
                tioActualStu.SetTreeViewItemColorStyle(secColorStyle);
                tioActualStu.SetId((int)drNodeActualSensor["ID"]);
                tioActualStu.SetLnNodeInfoList(allSensorcards);
                tioActualStu.SetLnNodeInfo((LnNodeInfo)allSensorcards[0]);
                tioActualStu.SetDBPVSystem(PvSystem);
                tioActualStu.SetParentId((int)drNodeActual["id"]);
                drNodeActualSensor["parent_id"] = drNodeActual["id"];
                drNodeActualSensor["ITreeInfoObject"] = tioActualStu;
                dsNodeStruct.Tables[0].Rows.Add(drNodeActualSensor);
            }

            // The components node is added even when no inverter, string control or sensor card
            // was found.
            GeneralTreeInfoObject tioShowDevice = new GeneralTreeInfoObject();
            DataRow drShowDevice = dsNodeStruct.Tables[0].NewRow();
            tioShowDevice.SetTreeViewItemNodeText(ResourceText.GetString("ShowComponents"));
            tioShowDevice.SetTreeViewItemColorStyle(secColorStyle);
            tioShowDevice.SetDBPVSystem(pvSystem);
            tioShowDevice.SetId((int)drShowDevice["ID"]);
            tioShowDevice.SetParentId((int)drNodeActual["ID"]);
            drShowDevice["parent_id"] = drNodeActual["ID"];
            drShowDevice["ITreeInfoObject"] = tioShowDevice;
            dsNodeStruct.Tables[0].Rows.Add(drShowDevice);

            // The settings of each device and the datalogger's pages (through the config module);
            // the rebuilt tree has no datalogger pages yet, so the next refresh adds them again.
            TreeViewHasChanged = false;
            CreateSettingsTreeView();

            // The tree is bound again only after every row, including the settings rows, is in the
            // table.
            this._dataProvider = new DataProviderDatabase();
            this._dataProvider.DataTable = dsNodeStruct.treeview_data;
            this.treeNavigateMain.DataSource = this._dataProvider;

            this.treeNavigateMain.SuspendUpdate();
            this.treeNavigateMain.Fill();
            this.treeNavigateMain.ResumeUpdate();

            // prüft ob das Passwort für den Dalo gesetzt werden
            if (expandedNodes.Count == 1 && expandedNodes[0].Equals(ResourceText.GetString("frmMain.Settings")))
            {
                // If the password query throws, nothing is expanded at all, not even the settings
                // node.
                try
                {
                    // When the only expanded node is Settings, it is opened again only if the
                    // logger reports no active master password.
                    if (node.DaLoMasterPasswordActiv() == false)
                    {
                        foreach (string expandedNodeString in expandedNodes)
                        {
                            TreeNodeBase tnb = (TreeNodeBase)this.treeNavigateMain.FindNode(expandedNodeString, TreeNodeCriteria.Key);
                            try
                            {
                                tnb.Expand();
                            }
                            catch { }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // In every other case all saved keys are expanded again, whatever their number.
                foreach (string expandedNodeString in expandedNodes)
                {
                    TreeNodeBase tnb = (TreeNodeBase)this.treeNavigateMain.FindNode(expandedNodeString, TreeNodeCriteria.Key);
                    try
                    {
                        tnb.Expand();
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Clears the tree by binding it to a new, empty DataSet1. The row fields such as
        /// drNodeSettingsDalo still refer to rows of the old dataset until OnNodeActive builds the
        /// tree again.
        /// </summary>
        private void CreateAnEmptyTreeView()
        {
            dsNodeStruct = new DataSet1();
            this._dataProvider = new DataProviderDatabase();
            this._dataProvider.DataTable = dsNodeStruct.treeview_data;
            this.treeNavigateMain.DataSource = this._dataProvider;

            this.treeNavigateMain.SuspendUpdate();
            this.treeNavigateMain.Fill();
            this.treeNavigateMain.ResumeUpdate();
            // Each list box in ListBoxNodes is disposed; the collection itself is not changed
            // here.
            if (ListBoxNodes.Count > 0)
            {
                foreach (ListBox listBox in ListBoxNodes)
                {
                    listBox.Dispose();
                }
            }
        }
    }
}
