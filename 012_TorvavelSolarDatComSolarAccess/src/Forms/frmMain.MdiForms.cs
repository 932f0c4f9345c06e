/*
 * Opens one MDI child window for a clicked navigation-tree node. ShowMdiForm reads the runtime
 * type name of the node's TreeInfoObject and closes the open child forms. It then branches on that
 * name, and inside each branch on the node text against localized resource strings, on a device
 * node-type range, or on which root item of treeNavigateMain is the node's grandparent. Each
 * chosen branch creates a form and copies shared main-window state into it, such as PvSystem,
 * node, net, configDialog, the inverter and sensor lists or the password. It then sets MdiParent
 * to this and shows the form. Exceptions are caught and only written to the console.
 */
using System;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Resource;
using LidorSystems.IntegralUI.Lists;


namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Fenster für SolarAccess
    /// </summary>
    public partial class frmMain : Form
    {
        #region Methoden

        /// <summary>
        /// In MDI-Fenster wechseln
        /// </summary>
        /// <param name="selNode">angeklickter Knoten</param>
        public void ShowMdiForm(Classes.TreeNodeDatabase selNode)
        {
            // The branches compare only t.Name, the simple class name without namespace, so
            // routing depends on the exact class names of the info objects.
            Type t;

            // This outer try covers every failure in the method, such as a null node, an invalid
            // cast, a missing "ID" column, or a missing root item at Nodes[1] or Nodes[3]; the
            // user is shown nothing when it fires.
            try
            {
                // A null selNode, treeNodeInfo or TreeInfoObject throws here, before
                // CloseAllOpenForms, so in that case the existing child forms stay open.
                t = selNode.treeNodeInfo.TreeInfoObject.GetType();

                // This runs before any branch, so the previous children are closed even when the
                // node matches no branch or a later step throws, leaving the MDI area empty.
                CloseAllOpenForms();	// close any open forms

                #region DBTreeInfoObject

                // The type checks are separate ifs rather than else-if, but an object has only one
                // runtime type, so at most one block runs.
                if (t.Name.Equals("DBTreeInfoObject"))
                {
                    // Systemansicht, Steckbrief
                    if (((ListBaseItem)selNode).Text.Equals(PvSystem.Name))
                    {
                        // The system node is recognised by its display text equalling
                        // PvSystem.Name; every other DBTreeInfoObject node goes to the archive
                        // view instead.
                        frmStartsitePVSystem form = new frmStartsitePVSystem();
                        form.PvSystem = PvSystem;
                        form.MdiParent = this;
                        form.Show();
                    }
                    // Archiveinverter gesamt
                    else
                    {
                        frmArchiveInverter form = new frmArchiveInverter();
                        // The channel list is assigned before the inner try, so it is read even
                        // when the device lookup below fails.
                        form.Channels = selNode.treeNodeInfo.TreeInfoObject.GetChannelList();

                        // If fetching the device or showing the form throws, the inner catch
                        // handles it, so the outer catch is not reached and a placeholder form is
                        // opened instead.
                        try
                        {
                            form.CurDevice = selNode.treeNodeInfo.TreeInfoObject.GetDBDevice();

                            // Alltogether is true only when the node's tree text equals the
                            // localized "frmMain.Archive" string.
                            form.Alltogether = selNode.treeNodeInfo.TreeInfoObject.GetTreeViewItemNodeText().Equals(ResourceText.GetString("frmMain.Archive"));
                            // The channel is fixed at 0 here, whereas the device branches below
                            // take the node's own channel ID.
                            form.CurChannelID = 0;

                            form.MdiParent = this;
                            form.Show();
                            // Only this path changes druckenToolStripMenuItem; no other branch in
                            // this method enables or disables it.
                            druckenToolStripMenuItem.Enabled = true;

                        }
                        catch (Exception)
                        {
                            // The archive form was created but never shown, so it is disposed
                            // before frmNoDownloadAvailable takes its place.
                            form.Dispose();
                            frmNoDownloadAvailable form2 = new frmNoDownloadAvailable();
                            form2.MdiParent = this;
                            form2.Show();
                        }
                    }
                }


                #endregion DBTreeInfoObject


                #region DBDevicenInfoObject

                // NodeType is converted by BaseToDecimal before the range tests, and GetDBDevice
                // plus the conversion run again for each bound compared.
                if (t.Name.Equals("DBDeviceInfoObject"))
                {
                    // Sensorkarten 51-60
                    if (Torvavel.Solar.DatCom.Plugin.GeneralMethods.BaseToDecimal(selNode.treeNodeInfo.TreeInfoObject.GetDBDevice().NodeType) >= 51 && Torvavel.Solar.DatCom.Plugin.GeneralMethods.BaseToDecimal(selNode.treeNodeInfo.TreeInfoObject.GetDBDevice().NodeType) <= 60)
                    {
                        // Node types 51 to 60 inclusive are handled here. Unlike the
                        // DBTreeInfoObject branch, Channels and CurDevice are not set; only the
                        // channel ID is passed.
                        frmArchiveInverter form = new frmArchiveInverter();
                        form.Alltogether = false;
                        form.CurChannelID = selNode.treeNodeInfo.TreeInfoObject.GetChannelID();

                        form.MdiParent = this;
                        form.Show();
                    }

                    // Wechselrichter 96-195
                    else if (Torvavel.Solar.DatCom.Plugin.GeneralMethods.BaseToDecimal(selNode.treeNodeInfo.TreeInfoObject.GetDBDevice().NodeType) >= 96 && Torvavel.Solar.DatCom.Plugin.GeneralMethods.BaseToDecimal(selNode.treeNodeInfo.TreeInfoObject.GetDBDevice().NodeType) <= 195)
                    {
                        // For example, a NodeType that converts to 100 lands here; a value outside
                        // both 51–60 and 96–195 opens no form at all.
                        frmArchiveInverter form = new frmArchiveInverter();
                        form.Alltogether = false;
                        form.CurChannelID = selNode.treeNodeInfo.TreeInfoObject.GetChannelID();

                        form.MdiParent = this;
                        form.Show();
                    }
                }

                #endregion DBDeviceInfo

                #region GeneralTreeInfoObject

                // These nodes are routed only by display text compared with localized resource
                // strings; the first matching else-if wins, and text matching none opens nothing.
                if (t.Name.Equals("GeneralTreeInfoObject"))
                {
                    // PV-SystemInstall
                    if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("PVSystemInstall")))
                    {
                        frmSystemInstall form = new frmSystemInstall();
                        form.MdiParent = this;

                        form.Show();
                    }

                    // PV-SystemEdit
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("PVSystemEdit")))
                    {
                        frmSystemModify form = new frmSystemModify();
                        form.MdiParent = this;

                        form.Show();
                    }

                    // PV-SystemDelete
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("PVSystemDelete")))
                    {
                        frmSystemDelete form = new frmSystemDelete();
                        form.MdiParent = this;

                        form.Show();
                    }

                    // Überwachung der angewählten PV-Anlage

                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("SystemMonitoring")))
                    {
                        frmSystemMonitoring form = new frmSystemMonitoring();
                        form.PvSystem = this.PvSystem;
                        form.MdiParent = this;

                        form.Show();
                    }

                    // Aktuelle Daten-SystemView
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("frmMain.Aktuell")))
                    {
                        frmNow form = new frmNow();
                        form.PvSystem = this.PvSystem;

                        // The current-data view receives the shared connection node, both device
                        // lists and the stored password from the main window.
                        form.Node = this.node;
                        form.AllInverters = this.allInverters;
                        form.AllSensors = this.allSensorcards;
                        form.Userpassword = this.userpasswordBC;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Wechselrichter vergleichen
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("frmMain.Inverter")) && selNode.treeNodeInfo.TreeInfoObject.GetParentId() == (int)drNodeActual["ID"])
                    {
                        // The "frmMain.Inverter" text occurs under two parents. This branch is
                        // taken when the node's parent id equals the int in drNodeActual["ID"];
                        // the unboxing cast throws if that column holds another type.
                        frmInverterCompare form = new frmInverterCompare();
                        form.PvSystem = this.PvSystem;

                        form.Node = this.node;
                        form.Userpassword = this.userpasswordBC;
                        form.AllInverters = this.allInverters;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Baugruppenubersicht
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("ShowComponents")))
                    {
                        frmShowComponents form = new frmShowComponents();
                        form.Node = this.node;
                        form.AllInverters = this.allInverters;
                        // PvSystem.Name is read here, so a null PvSystem throws into the outer
                        // catch after the old forms are already closed.
                        form.SystemName = this.PvSystem.Name;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Off-line Softwareupdate des angewählten Gerätes
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("frmMain.Inverter")) && selNode.treeNodeInfo.TreeInfoObject.GetParentId() == (int)drNodeSettings["ID"])
                    {
                        // Same text as the compare branch but with drNodeSettings as parent.
                        // Because the compare branch is tested first, it wins if both rows share
                        // an ID. The pvSystem field is used here instead of the PvSystem property.
                        frmToolsInvOffline form = new frmToolsInvOffline();
                        form.PvSystem = pvSystem;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // DataLoop
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DataLoop")))
                    {
                        frmDaloLoop form = new frmDaloLoop();
                        form.Node = this.node;
                        form.ConfigDialog = configDialog;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Passwort
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloPassword")))
                    {
                        frmDaloPassword form = new frmDaloPassword();
                        form.MyNode = this.node;
                        form.ConfigDialog = configDialog;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Daten-Zeit
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloTimeDate")))
                    {
                        frmDaloTimeDate form = new frmDaloTimeDate();
                        form.MyNode = this.node;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Datalogger
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("Datalogger")))
                    {
                        frmDaloDownload form = new frmDaloDownload();
                        // The latest download record is looked up through the DAO by PvSystem.ID
                        // each time this node is clicked.
                        DBImport downloadInfo = this.daoFactory.GetPVSystemDao().GetLastDownload(this.PvSystem.ID);
                        form.Import = downloadInfo;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Modem
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloModem")))
                    {
                        frmDaloModem form = new frmDaloModem();
                        form.ConfigDialog_ = configDialog;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // SMS
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloSMS")))
                    {
                        frmDaloSMSConfig form = new frmDaloSMSConfig();
                        form.ConfigDialog = configDialog;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Systeminformation
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloSysInfo")))
                    {
                        frmSystemInformation form = new frmSystemInformation();

                        try
                        {
                            // The device-version query goes through Retrier.Retry with 3 as its
                            // count. If it still throws, the catch below supplies a NotOk result
                            // with an empty DeviceVersion, so the form still opens.
                            form.DevVersion = Retrier.Retry<DeviceVersion>(() => node.GetDeviceVersion(1), 3);
                        }
                        catch (Exception)
                        {
                            form.DevVersion = new ReturnValue<DeviceVersion>(ReturnCode.NotOk, new DeviceVersion());
                        }

                        form.MyNode = this.node;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Solar-Web
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloSolarWeb")))
                    {
                        frmDaloSolarWeb form = new frmDaloSolarWeb();
                        form.cInfo = cInfo;
                        form.ConfigDialog = configDialog;
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Service
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloService")))
                    {

                        frmDaloServiceMessages form = new frmDaloServiceMessages();
                        form.LedAvailable = ServiceLedAvailable;
                        form.MessageModem = MessagModem;
                        form.ConfigDialog = configDialog;
                        // The datalogger version is read synchronously on every click, before the
                        // form is shown.
                        form.DaloVersion_ = GetVersionFromDalo();
                        form.MdiParent = this;
                        form.Show();

                    }

                    // E-Mail
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("DaloEmail")) && selNode.treeNodeInfo.TreeInfoObject.GetParentId() != -1)
                    {
                        // Reached only when the node's parent id is not -1; an E-Mail node with
                        // parent id -1 matches no later branch and opens nothing.
                        frmDaloEmailConfig form = new frmDaloEmailConfig();
                        form.ConfigDialog = configDialog;
                        form.MdiParent = this;
                        form.Show();
                    }


                    // Einstellungen
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("frmMain.Settings")))
                    {
                        frmSettingsOverview form = new frmSettingsOverview();
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Sensor
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("frmMain.Sensor")))
                    {
                        frmSensorenOverview form = new frmSensorenOverview();
                        form.MdiParent = this;
                        form.Show();
                    }

                    // StringControlUnit
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("frmMain.Strctrl")))
                    {
                        frmStrctrlOverview form = new frmStrctrlOverview();
                        form.MdiParent = this;
                        form.Show();
                    }
                    // PublicDisplay
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("frmMain.PublicDisplay")))
                    {
                        frmPublicDisplayOverview form = new frmPublicDisplayOverview();
                        form.MdiParent = this;
                        form.Show();
                    }

                    // Notification
                    else if (((ListBaseItem)selNode).Text.Equals(ResourceText.GetString("MailConfig")))
                    {
                        frmMailConfiguration form = new frmMailConfiguration();
                        form.MdiParent = this;
                        form.Show();
                    }
                }
                #endregion GeneralTreeInfoObject

                #region LnTreeInfoObject

                // Routing uses the LN node type range first, then the grandparent node: Nodes[1]
                // of treeNavigateMain leads to current-data forms and Nodes[3] leads to tools
                // forms, compared by reference.
                if (t.Name.Equals("LnTreeInfoObject"))
                {

                    #region 96-195
                    if (selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType() >= 96 && selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType() <= 195)
                    {
                        // Aktuell
                        TreeNodeDatabase invNode = (TreeNodeDatabase)selNode.Parent;

                        // selNode.Parent is cast to TreeNodeDatabase. A grandparent that is
                        // neither Nodes[1] nor Nodes[3] opens nothing; a node has one parent, so
                        // at most one of the two forms opens.
                        if (invNode.Parent == this.treeNavigateMain.Nodes[1])
                        {
                            frmNowInv form = new frmNowInv();
                            form.Text = ((ListBaseItem)selNode).Text;

                            // Receiver is the LN node type itself, for example 100 for a node in
                            // the 96–195 range.
                            form.Receiver = selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType();

                            form.LnDeviceType = selNode.treeNodeInfo.TreeInfoObject.GetLnDeviceType();

                            form.Node = this.node;
                            form.PvSystem = selNode.treeNodeInfo.TreeInfoObject.GetDBPVSystem();
                            form.MdiParent = this;
                            form.Show();
                        }

                        // Tools
                        if (invNode.Parent == this.treeNavigateMain.Nodes[3])
                        {
                            frmToolsInverter1 form = new frmToolsInverter1();
                            form.Text = ((ListBaseItem)selNode).Text;

                            form.Receiver = selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType();

                            form.LnDeviceType = selNode.treeNodeInfo.TreeInfoObject.GetLnDeviceType();

                            form.Net = this.net;
                            form.Node = this.node;
                            form.MdiParent = this;
                            form.Show();
                        }
                    }

                    #endregion 96-195

                    #region 51-60

                    else if (selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType() >= 51 && selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType() <= 60)  // Sensorcards
                    {
                        // The current-data check below tests the node text, not the grandparent,
                        // while the tools check tests the grandparent. A node that meets both
                        // conditions therefore opens two forms.
                        TreeNodeDatabase sensorNode = (TreeNodeDatabase)selNode.Parent;

                        // Aktuell
                        if (selNode.treeNodeInfo.TreeInfoObject.GetTreeViewItemNodeText().Equals(ResourceText.GetString("frmMain.Sensor")))
                        {
                            frmNowSensor form = new frmNowSensor();
                            form.Text = ((ListBaseItem)selNode).Text;
                            form.DbSystem = selNode.treeNodeInfo.TreeInfoObject.GetDBPVSystem();
                            // The sensor view gets the LN node info list and the database PV
                            // system of the selected node rather than the main window's PvSystem.
                            form.NodeInofList = selNode.treeNodeInfo.TreeInfoObject.GetLnNodeInfoList();

                            form.Node = this.node;
                            form.MdiParent = this;
                            form.Show();
                        }

                        // Tools
                        if (sensorNode.Parent == this.treeNavigateMain.Nodes[3])
                        {
                            frmToolsSensor form = new frmToolsSensor();

                            form.Node = this.node;
                            form.Receiver = selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType();

                            form.Net = this.net;
                            // GetDBPVSystem is called here without a null check; a null result
                            // throws into the outer catch.
                            form.DbPVSysID = selNode.treeNodeInfo.TreeInfoObject.GetDBPVSystem().ID;
                            form.MdiParent = this;
                            form.Show();
                        }
                    }

                    #endregion 51-60

                    #region 32-41
                    else if (selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType() >= 32 && selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType() <= 41)
                    {
                        // Types 32 to 41 inclusive only have a tools view; under Nodes[1] nothing
                        // is opened for them.
                        TreeNodeDatabase stringctrlUnitNode = (TreeNodeDatabase)selNode.Parent;

                        // Tools
                        if (stringctrlUnitNode.Parent == this.treeNavigateMain.Nodes[3])
                        {
                            frmToolsPublicDisplay form = new frmToolsPublicDisplay();

                            form.Node = this.node;
                            form.Receiver = selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType();

                            form.Net = this.net;
                            form.MdiParent = this;
                            form.Show();
                        }
                    }
                    #endregion 32-41
                    #region 3
                    else if (selNode.treeNodeInfo.TreeInfoObject.GetLnNodeType() == 3)
                    {
                        // ControlUnit
                        TreeNodeDatabase stringctrlUnitNode = (TreeNodeDatabase)selNode.Parent;

                        // Aktuell
                        if (stringctrlUnitNode.Parent == this.treeNavigateMain.Nodes[1])
                        {
                            // Only node type exactly 3 reaches this block; its current-data and
                            // tools forms follow the same grandparent rule as the inverters.
                            frmNowStrctrl form = new frmNowStrctrl();
                            form.Text = ((ListBaseItem)selNode).Text;

                            // Receiver here is the LN sub node type, not the node type, which is
                            // always 3 in this branch.
                            form.Receiver = selNode.treeNodeInfo.TreeInfoObject.GetLnSubNodeType();

                            form.Node = this.node;
                            form.MdiParent = this;
                            form.Show();
                        }

                        // Tools
                        if (stringctrlUnitNode.Parent == this.treeNavigateMain.Nodes[3])
                        {
                            frmToolsStrctrl form = new frmToolsStrctrl();

                            form.Node = this.node;
                            form.Receiver = selNode.treeNodeInfo.TreeInfoObject.GetLnSubNodeType();

                            form.Net = this.net;
                            // Besides net and node, the tools form gets the main window's
                            // allStrctrls collection.
                            form.Strctrl = this.allStrctrls;
                            form.MdiParent = this;
                            form.Show();
                        }
                    }
                    #endregion 3
                }

                #endregion LnTreeInfoObject

                #region TreeViewXmlInfoObject

                if (t.Name.Equals("TreeViewXmlInfoObject"))
                {
                    // Every TreeViewXmlInfoObject node opens the datalogger tools form, configured
                    // only with the link and IP address taken from the info object.
                    frmToolsDatalogger form = new frmToolsDatalogger();

                    form.Link = selNode.treeNodeInfo.TreeInfoObject.GetLink();

                    form.Ip = selNode.treeNodeInfo.TreeInfoObject.GetIpAddress();
                    form.MdiParent = this;	// set this form to be the Parent MDI
                    form.Show();		            // show it
                }

                #endregion TreeViewXmlInfoObject
            }
            catch (Exception ex)
            {
                // Only the message is written, without a stack trace. Because the old forms were
                // closed at the start, a failure here can leave no child window open.
                Console.WriteLine(ex.Message);
            }
        }


        #endregion Methoden
    }
}
