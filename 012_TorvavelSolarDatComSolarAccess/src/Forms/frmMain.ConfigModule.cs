/*
 * Connects the main window to a configuration module and to a navigation tree that is filled as
 * nodes are expanded. When the module reports a status change, a config dialog is opened and
 * refreshed. Each item the dialog reports is logged and copied into a new ConfigModuleObject,
 * until a successful refresh detaches the handlers and builds the settings view. Tree children are
 * read per parent id from dsNodeStruct, and a parent with more than ten children gets one embedded
 * ListBox whose items open inverter, string controller or archive windows as MDI children. Closing
 * the form unhooks the events before it disposes connections, timers and the database session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.LocalNetv3TCP.Client.Interfaces;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Properties;
using Torvavel.Solar.DatCom.Utils;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists.Collections;
using LidorSystems.IntegralUI.Lists.Style;
using TreeNodeCollection = LidorSystems.IntegralUI.Lists.Collections.TreeNodeCollection;
using ModemType = Torvavel.Solar.DatCom.Utils.Globals.ModemType;
using SecurityLevel = Torvavel.Solar.DatCom.Utils.Globals.SecurityLevel;
using DialType = Torvavel.Solar.DatCom.Utils.Globals.DialType;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
    public partial class frmMain : Form {

        /// <summary>
        /// Receives one changed value from the config dialog, records it, and maps its ValueId onto
        /// the matching property of cModuleObject. Ids with no case below are only recorded.
        /// </summary>
        private void Dlg_OnItemChanged(Object sender, EventArgs args) {
            // The event can arrive off the UI thread, so it is re-queued with BeginInvoke and this
            // call returns, which means the body only runs on the UI thread.
            if (InvokeRequired) {
                BeginInvoke(new RemotingEventHandler(Dlg_OnItemChanged), new Object[] { sender, args });
                return;
            }
            ItemChangedArgs a = (ItemChangedArgs)args;
            // Every change is kept in configModuleValues, including ids the switch ignores.
            configModuleValues.Add(a);
            switch (a.ValueId) {
                // Ids 230 to 234 form a group with one id per modem type. Only a value of 1
                // selects a type, so a 0 reported for another option leaves the chosen modem
                // unchanged.
                case 230:
                    NumChangedArgs ncArgsInternal = (NumChangedArgs)a;
                    if (ncArgsInternal.Value == 1) {
                        cModuleObject.Modem = ModemType.Internal;
                    }
                    break;

                case 231:
                    NumChangedArgs ncArgsExternal = (NumChangedArgs)a;
                    if (ncArgsExternal.Value == 1) {
                        cModuleObject.Modem = ModemType.External;
                    }
                    break;

                case 232:
                    NumChangedArgs ncArgsInt56k = (NumChangedArgs)a;
                    if (ncArgsInt56k.Value == 1) {
                        cModuleObject.Modem = ModemType.Internal56k;
                    }
                    break;

                case 233:
                    NumChangedArgs ncArgsExt56k = (NumChangedArgs)a;
                    if (ncArgsExt56k.Value == 1) {
                        cModuleObject.Modem = ModemType.External56k;
                    }
                    break;

                case 234:
                    NumChangedArgs ncArgsGsm = (NumChangedArgs)a;
                    if (ncArgsGsm.Value == 1) {
                        cModuleObject.Modem = ModemType.UMTS;
                    }
                    break;

                case 226:
                    NumChangedArgs ncArgsMaxDialTime = (NumChangedArgs)args;
                    // The stored dial time is the reported value minus 30: a value of 90 is stored
                    // as 60, and a value below 30 gives a negative result.
                    cModuleObject.ModemMaxDialTime = ncArgsMaxDialTime.Value - 30;
                    break;

                case 227:
                    StringChangedArgs modemInitArgs = (StringChangedArgs)args;
                    cModuleObject.ModemInitializeString = modemInitArgs.Value;
                    break;

                case 613:
                    StringChangedArgs eMailDFUDialNumber = (StringChangedArgs)args;
                    cModuleObject.EmailDFUDialNumber = eMailDFUDialNumber.Value;
                    break;

                case 614:
                    StringChangedArgs eMailDFUUser = (StringChangedArgs)args;
                    cModuleObject.EmailDFUUsername = eMailDFUUser.Value;
                    break;

                case 615:
                    StringChangedArgs eMailDFUPw = (StringChangedArgs)args;
                    cModuleObject.EmailDFUPassword = eMailDFUPw.Value;
                    break;

                case 616:
                    StringChangedArgs eMailDFUserver = (StringChangedArgs)args;
                    cModuleObject.EmailSmtpServer = eMailDFUserver.Value;
                    break;

                case 617:
                    StringChangedArgs eMailSenderAddr = (StringChangedArgs)args;
                    cModuleObject.EmailSendAddress = eMailSenderAddr.Value;
                    break;

                case 626:
                    StringChangedArgs eMailDFUPop3Server = (StringChangedArgs)args;
                    cModuleObject.EmailPOP3Server = eMailDFUPop3Server.Value;
                    break;

                case 624:
                    StringChangedArgs eMailDFUPop3Username = (StringChangedArgs)args;
                    cModuleObject.EmailPOP3Username = eMailDFUPop3Username.Value;
                    break;

                case 625:
                    StringChangedArgs eMailDFUPop3Password = (StringChangedArgs)args;
                    cModuleObject.EmailPOP3Password = eMailDFUPop3Password.Value;
                    break;

                case 618:
                    // A value of 0 maps to SSL, 1 to SSTLS and 2 to TLS. Any other value leaves
                    // the previous security level in place.
                    NumChangedArgs info1 = (NumChangedArgs)args;
                    if (info1.Value == 0) {
                        cModuleObject.EmailSecurityLevel = SecurityLevel.SSL;
                    } else if (info1.Value == 1) {
                        cModuleObject.EmailSecurityLevel = SecurityLevel.SSTLS;
                    } else if (info1.Value == 2) {
                        cModuleObject.EmailSecurityLevel = SecurityLevel.TLS;
                    }
                    break;

                case 201:
                    StringChangedArgs psw = (StringChangedArgs)args;
                    cModuleObject.DaloUserPassword = psw.Value;
                    break;

                case 500: {
                    NumChangedArgs ncArgsEventLog = (NumChangedArgs)a;
                    cModuleObject.EventlogOn = ncArgsEventLog.Value == 1;
                }
                break;

                case 521:
                    NumChangedArgs ncArgsServiceLed = (NumChangedArgs)args;
                    cModuleObject.DaloServiceLedOn = ncArgsServiceLed.Value == 1;
                    // ServiceLedAvailable is set whenever id 521 arrives, whatever its value, so
                    // it records that the setting was reported at all.
                    ServiceLedAvailable = true;
                    break;

                case 101:
                    NumChangedArgs servicetime = (NumChangedArgs)args;
                    cModuleObject.DaloServiceOnOffTime = servicetime.Value;
                    break;

                case 102:
                    NumChangedArgs timezone = (NumChangedArgs)args;
                    cModuleObject.DaloTimeZone = timezone.Value;
                    break;

                case 150:
                    StringChangedArgs systemidentity = (StringChangedArgs)args;
                    cModuleObject.DaloSystemIdentity = systemidentity.Value;
                    break;

                case 100:
                    NumChangedArgs servicesmsOn = (NumChangedArgs)args;
                    cModuleObject.DaloServiceSMSOn = servicesmsOn.Value == 1;
                    break;

                case 120:
                    StringChangedArgs servicesmsnumber = (StringChangedArgs)args;
                    cModuleObject.DaloServiceSMSNumber = servicesmsnumber.Value;
                    break;

                case 601:
                    NumChangedArgs servicefaxOn = (NumChangedArgs)args;
                    cModuleObject.DaloServiceFaxOn = servicefaxOn.Value == 1;
                    break;

                case 602:
                    StringChangedArgs servicefaxnumber = (StringChangedArgs)args;
                    cModuleObject.DaloServiceFaxNumber = servicefaxnumber.Value;
                    break;

                case 611:
                    NumChangedArgs servicemailOn = (NumChangedArgs)args;
                    cModuleObject.DaloServiceMailOn = servicemailOn.Value == 1;
                    break;

                case 619:
                    StringChangedArgs servicemailnumber = (StringChangedArgs)args;
                    cModuleObject.DaloServiceMailReceiver = servicemailnumber.Value;
                    break;

                case 110:
                    StringChangedArgs smscenternumber = (StringChangedArgs)args;
                    cModuleObject.SMSCenterNumber = smscenternumber.Value;
                    break;

                case 130:
                    StringChangedArgs smscenterpassword = (StringChangedArgs)args;
                    cModuleObject.SMSCenterPassword = smscenterpassword.Value;
                    break;

                case 223:
                    // Ids 223 and 224 pair up like the modem ids: only a value of 1 selects tone
                    // or pulse dialing, and 0 changes nothing.
                    NumChangedArgs ncArgs18 = (NumChangedArgs)args;
                    if (ncArgs18.Value == 1) {
                        cModuleObject.SMSCenterDialType = DialType.Tone; //Ton-Wahlverfahren
                    }
                    break;

                case 224:
                    NumChangedArgs ncArgsPulse = (NumChangedArgs)args;
                    if (ncArgsPulse.Value == 1) {
                        cModuleObject.SMSCenterDialType = DialType.Pulse;
                    }
                    break;

                case 612:
                    NumChangedArgs ncArgs25 = (NumChangedArgs)args;
                    cModuleObject.SolarWebOn = ncArgs25.Value == 1;
                    break;

                case 623:
                    NumChangedArgs ncArgs26 = (NumChangedArgs)args;
                    cModuleObject.SolarWebSendHour = ncArgs26.Value;
                    break;

                case 620:
                    StringChangedArgs receiver = (StringChangedArgs)args;
                    cModuleObject.SolarWebReceiver = receiver.Value;
                    break;
            }
        }

        /// <summary>
        /// Runs once per subscription, because it removes itself from StatusChanged before doing
        /// any work.
        /// </summary>
        private void configModule_StatusChanged(Object sender, EventArgs args) {
            if (InvokeRequired) {
                BeginInvoke(new RemotingEventHandler(configModule_StatusChanged), new Object[] { sender, args });
                return;
            }
            // A fresh list, so values from an earlier session are not mixed with the values of
            // this refresh.
            configModuleValues = new List<ItemChangedArgs>();
            ((ILnNode)configModule).StatusChanged -= configModule_StatusChanged;
            // If Open throws, the method returns without a dialog. The handler is already
            // detached, so nothing here tries again.
            try {
                if (configDialog == null) {
                    // An existing dialog is reused. A new one is opened with node info (1, 254)
                    // and 0.
                    configDialog = configModule.Open(new LnNodeInfo(1, 254), 0);
                }
            } catch (Exception) {
                return;
            }
            // Both handlers and a new cModuleObject are set up before Refresh, so every item the
            // refresh reports lands in the new object.
            configDialog.ItemChanged += Dlg_OnItemChanged;
            configDialog.RefreshFinished += configDialog_RefreshFinished;
            cModuleObject = new Classes.ConfigModuleObject();
            configDialog.Refresh();
        }

        /// <summary>
        /// Ends the load on success and repeats it on failure.
        /// </summary>
        private void configDialog_RefreshFinished(Object sender, EventArgs args) {
            if (InvokeRequired) {
                BeginInvoke(new RemotingEventHandler(configDialog_RefreshFinished), new Object[] { sender, args });
                return;
            }

            RefreshFinishedArgs r = (RefreshFinishedArgs)args;
            if (r.Successfull) {
                ComesFromConfigModule = true;
                // Detaching both handlers after success stops later dialog events from overwriting
                // cModuleObject or adding to configModuleValues.
                configDialog.RefreshFinished -= configDialog_RefreshFinished;
                configDialog.ItemChanged -= Dlg_OnItemChanged;
                // The serial settings view is only built when the tree has not changed in the
                // meantime, using color style 2.
                if (!TreeViewHasChanged) {
                    CreateSettingsSerialDalo(GetColorStyle(2));
                }
            } else {
                // A failed refresh is repeated at once with the handlers still attached, and this
                // continues until a refresh succeeds.
                configDialog.Refresh();
            }
        }

        /// <summary>
        /// Called when a node is expanded. The node's database id becomes the parent id whose
        /// children are loaded into it.
        /// </summary>
        public void RequestNodes(TreeViewStrategy treeView, TreeNodeBase Tnode, ObjectCancelEventArgs e) {
            FillTreeView(Tnode.Nodes, ((TreeNodeDatabase)Tnode).Id);
        }

        /// <summary>
        /// Root nodes are the rows with parent_id -1.
        /// </summary>
        public void RequestRootNodes(TreeViewStrategy treeView) {
            FillTreeView(treeView.Nodes, -1);
        }

        /// <summary>
        /// Adds the children of parent_id to col, either as one tree node holding a ListBox or as
        /// one tree node per row.
        /// </summary>
        private void FillTreeView(TreeNodeCollection col, int parent_id) {
            // More than ten children switch to list mode: eleven rows give one ListBox, while
            // exactly ten give ten tree nodes.
            if (dsNodeStruct.treeview_data.Select("parent_id = " + parent_id).Length > 10) {
                ListBox lsBox = new ListBox();
                lsBox.Size = new Size(160, 120);
                ListItemColorStyle colorStyle = null;
                ArrayList lsItems = new ArrayList();
                // The Tag holds the index the box will have in ListBoxNodes once it is added
                // below. The mouse, selection and draw handlers use it to find the box again.
                lsBox.Tag = ListBoxNodes.Count;

                foreach (DataRow row in dsNodeStruct.treeview_data.Select("parent_id = " + parent_id)) {
                    DataSet1.treeview_dataRow rowNode = (DataSet1.treeview_dataRow)row;
                    // The parent row and then its parent are looked up. The grandparent's text
                    // becomes the item's ParentText, which the selection handler compares with the
                    // "Aktuell" and "Settings" resource strings.
                    DataSet1.treeview_dataRow[] rowsParentNode = (DataSet1.treeview_dataRow[])dsNodeStruct.treeview_data.Select("id = " + parent_id);
                    DataSet1.treeview_dataRow[] rowsPParentNode = (DataSet1.treeview_dataRow[])dsNodeStruct.treeview_data.Select("id = " + rowsParentNode[0].parent_id);
                    ListBoxNode newListBoxNode;

                    try {
                        newListBoxNode = new ListBoxNode(rowNode.TreeInfoObject.GetTreeViewItemNodeText(), rowNode.TreeInfoObject.GetLnNodeType(), rowNode.TreeInfoObject.GetLnDeviceType(), rowsPParentNode[0].TreeInfoObject.GetTreeViewItemNodeText(), rowNode.TreeInfoObject.GetLnSubNodeType());
                        newListBoxNode.BoxIndex = ListBoxNodes.Count;
                    } catch (Exception) {
                        // If building the full item throws, for example an
                        // IndexOutOfRangeException when no grandparent row exists, the item is
                        // built from its text and DBDevice instead.
                        newListBoxNode = new ListBoxNode(rowNode.TreeInfoObject.GetTreeViewItemNodeText(), rowNode.TreeInfoObject.GetDBDevice());
                        newListBoxNode.BoxIndex = ListBoxNodes.Count;
                    }

                    lsItems.Add(newListBoxNode);
                    // Only the color style of the last row is kept, and the tree node holding the
                    // box uses it.
                    colorStyle = rowNode.TreeInfoObject.GetTreeViewItemColorStyle();
                }

                lsBox.DataSource = lsItems;
                lsBox.DisplayMember = "Text";
                lsBox.ValueMember = "LNodeInfo";
                lsBox.ScrollAlwaysVisible = false;
                lsBox.BorderStyle = BorderStyle.None;
                // OwnerDrawVariable hands item height and painting to MeasureItem and DrawItem.
                lsBox.DrawMode = DrawMode.OwnerDrawVariable;
                lsBox.MeasureItem += ListBoxNodes_MeasureItem;
                lsBox.DrawItem += ListBoxNodes_DrawItem;
                lsBox.MouseDown += ListBoxNodes_MouseDowned;
                lsBox.SelectedIndexChanged += ListBoxNodes_SelectedIndexChanges;

                TreeNodeDatabase treeNode = new TreeNodeDatabase(lsBox, colorStyle);
                ListBoxNodes.Add(lsBox);
                col.Add(treeNode);
            } else {
                foreach (DataRow row in dsNodeStruct.treeview_data.Select("parent_id = " + parent_id)) {
                    DataSet1.treeview_dataRow rowNode = (DataSet1.treeview_dataRow)row;
                    TreeNodeDatabase treeNode = new TreeNodeDatabase(rowNode.id, rowNode.TreeInfoObject);
                    col.Add(treeNode);
                    // A dummy child makes the node expandable, so RequestNodes loads the real
                    // children on first expand.
                    if (dsNodeStruct.treeview_data.Select("parent_id = " + treeNode.Id).Length > 0) {
                        treeNode.AddDummyNode();
                    }
                }
            }
        }

        /// <summary>
        /// On a right click, finds the item under the cursor and, for deletable items, shows the
        /// Löschen menu there.
        /// </summary>
        private void ListBoxNodes_MouseDowned(Object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                ListBox lb = (ListBox)sender;
                // The Tag lookup yields the same ListBox as sender.
                int itemIndex = ListBoxNodes[(int)lb.Tag].IndexFromPoint(e.X, e.Y);
                if (itemIndex == ListBox.NoMatches) {
                    return;
                }
                // The item is stored before the check below, so ListBoxItemToDelete changes on
                // every right click on an item, even when no menu opens.
                ListBoxItemToDelete = (ListBoxNode)lb.Items[itemIndex];
                // Only items with NodeType 0 and no ParentText offer the Löschen menu.
                if (ListBoxItemToDelete.NodeType == 0 && ListBoxItemToDelete.ParentText == null) {
                    Löschen.Show(lb, new Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Opens a window for the newly selected item after closing the open forms.
        /// </summary>
        private void ListBoxNodes_SelectedIndexChanges(Object sender, EventArgs e) {
            CloseAllOpenForms();

            ListBox lb = (ListBox)sender;
            ListBoxNode obj8 = (ListBoxNode)ListBoxNodes[(int)lb.Tag].SelectedItem;

            // NodeType 96 to 195 is treated as an inverter and 3 as a string controller, which
            // uses SubNT as its receiver. Both kinds open a window only when ParentText matches
            // one of the two resource strings, and otherwise nothing opens.
            if (obj8.NodeType >= 96 && obj8.NodeType <= 195) {
                if (obj8.ParentText.Equals(ResourceText.GetString("frmMain.Aktuell"))) {
                    // Inverter now
                    new frmNowInv { Text = obj8.Text, Receiver = obj8.NodeType, LnDeviceType = obj8.DeviceType, Node = node, PvSystem = PvSystem, MdiParent = this }.Show();
                } else if (obj8.ParentText.Equals(ResourceText.GetString("frmMain.Settings"))) {
                    // Inverter tools
                    new frmToolsInverter1 { Text = obj8.Text, Receiver = obj8.NodeType, Net = net, Node = node, LnDeviceType = obj8.DeviceType, MdiParent = this }.Show();
                }
            } else if (obj8.NodeType == 3) {
                if (obj8.ParentText.Equals(ResourceText.GetString("frmMain.Aktuell"))) {
                    // Strctrl Now
                    new frmNowStrctrl { Text = obj8.Text, Receiver = obj8.SubNT, Node = node, MdiParent = this }.Show();
                } else if (obj8.ParentText.Equals(ResourceText.GetString("frmMain.Settings"))) {
                    // Strctrl Tools
                    new frmToolsStrctrl { Node = node, Receiver = obj8.SubNT, Net = net, Strctrl = allStrctrls, MdiParent = this }.Show();
                }
            } else {
                DBDevice dBDevice = obj8.DbDevice;
                // Any other item opens the archive for its device, limited to channel 0 of kind
                // "sum". That channel is the only entry in the list, and its device becomes
                // CurDevice.
                DBChannelDescription dBChannelDescription = dBDevice.GetChannelDescription(0, "sum");

                List<DBChannelDescription> al = new List<DBChannelDescription>();
                al.Add(dBChannelDescription);
                frmArchiveInverter frm7 = new frmArchiveInverter {
                    Channels = al,
                    CurDevice = al[0].Device,
                    Alltogether = false,
                    CurChannelID = 0,
                    MdiParent = this
                };

                frm7.Show();
            }
        }

        /// <summary>
        /// Paints each item on a fixed blue-grey background with a white border, drawing the item's
        /// text at the top-left of its bounds in an 8.25 pt font.
        /// </summary>
        private void ListBoxNodes_DrawItem(Object sender, DrawItemEventArgs e) {
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(192, 208, 224)), e.Bounds);
            ListBox lb = (ListBox)sender;
            e.Graphics.DrawRectangle(Pens.White, e.Bounds);
            System.Drawing.StringFormat fmt = new System.Drawing.StringFormat();
            fmt.Alignment = StringAlignment.Near;
            fmt.LineAlignment = StringAlignment.Far;
            Font fnt = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            e.Graphics.DrawString(ListBoxNodes[(int)lb.Tag].Items[e.Index].ToString(), fnt, Brushes.Black, e.Bounds.X, e.Bounds.Y);
            e.DrawFocusRectangle();
        }

        private void ListBoxNodes_MeasureItem(Object sender, MeasureItemEventArgs e) {
            // Every item gets the same height of 18 pixels.
            e.ItemHeight = (18);
        }

        /// <summary>
        /// Walks the subtree recursively and adds the FullPath of each expanded node to
        /// expandedNodes.
        /// </summary>
        private void FindExpandedTreeNodes(TreeNodeBase col) {
            if (col.IsExpanded) {
                expandedNodes.Add(col.FullPath);
            }
            foreach (TreeNodeBase node in col.Nodes) {
                if (node.IsExpanded) {
                    expandedNodes.Add(node.FullPath);
                }
                FindExpandedTreeNodes(node);
            }
        }

        private void GetExpandedTreenodes(TreeNodeCollection col) {
            // The list is replaced on each call, then filled from every root in col.
            expandedNodes = new List<string>();
            foreach (TreeNodeBase node in col) {
                FindExpandedTreeNodes(node);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Events are removed first so the connection objects do not call this form's handlers
        /// while they are disposed.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            UnregisterLnEvents();
            try {
                if (Löschen != null) {
                    Löschen.ItemClicked -= OnItemClicked;
                }
                if (Löschen != null) {
                    Löschen.Dispose();
                }
            } catch {
                Löschen = null;
            }
            // Each resource is disposed inside its own try block, and the field is set to null
            // whether Dispose succeeds or throws.
            if (configDialog != null) {
                try {
                    configDialog.Dispose();
                } catch {
                    configDialog = null;
                }
                configDialog = null;
            }
            if (configModule != null) {
                try {
                    configModule.Dispose();
                } catch {
                    configModule = null;
                }
                configModule = null;
            }
            if (node != null) {
                try {
                    node.Dispose();
                } catch {
                    node = null;
                }
                node = null;
            }
            if (net != null) {
                try {
                    net.Dispose();
                } catch {
                    net = null;
                }
                net = null;
            }
            // These three references are only dropped, not disposed.
            tcpClient = null;
            tcpClientService = null;
            server = null;
            if (lnClient != null) {
                try {
                    lnClient.Dispose();
                } catch {
                    lnClient = null;
                }
                lnClient = null;
            }

            // The timers are disposed without a null check, so they must exist when the form
            // closes.
            timerPasswordRetry.Dispose();
            timerAutoDownload.Dispose();
            timerTimeoutConnect.Dispose();

            // Window state and size are saved after all connections are released. This happens on
            // every close, including a minimized or maximized state. Mono's provider writes every
            // value, so the values other forms saved meanwhile are read first.
            userSettings.Reload();
            userSettings.WindowState = WindowState;
            userSettings.WindowSize = Size;
            userSettings.Save();

            // The database session is closed last, after the window settings are saved.
            NHibernateSessionManager.Instance.CloseSession();
            base.OnClosing(e);
        }

        /// <summary>
        /// Each removal sits in its own try block, so one failure does not stop the rest. A failure
        /// sets that field to null, and later null checks then skip the object: if removing
        /// ConnectStateChanged throws, net becomes null, BusConfigChanged and StatusChanged stay
        /// attached, and OnClosing skips net.Dispose.
        /// </summary>
        private void UnregisterLnEvents() {
            try {
                if (lnClient != null)
                    lnClient.LocalNetServerChanged -= lnClient_LocalNetServerChanged;
            } catch {
                lnClient = null;
            }
            try {
                if (tcpClient != null)
                    tcpClient.SecureSocketConnected -= tcpClient_SecureSocketConnected;
            } catch {
                tcpClient = null;
            }
            try {
                if (net != null)
                    net.ConnectStateChanged -= net_ConnectStateChanged;
            } catch {
                net = null;
            }
            try {
                if (net != null)
                    net.BusConfigChanged -= myNet_BusConfigChanged;
            } catch {
                net = null;
            }
            try {
                if (net != null)
                    net.StatusChanged -= myNet_onStatusChanged;
            } catch {
                net = null;
            }
            try {
                if (node != null)
                    node.StatusChanged -= node_StatusChanged;
            } catch {
                node = null;
            }
            try {
                if (node != null)
                    node.IsPasswordRequired -= node_IsPasswordRequired;
            } catch {
                node = null;
            }
            try {
                if (configModule != null)
                    configModule.StatusChanged -= configModule_StatusChanged;
            } catch {
                configModule = null;
            }
            try {
                if (configDialog != null)
                    configDialog.RefreshFinished -= configDialog_RefreshFinished;
            } catch {
                configDialog = null;
            }
            try {
                if (configDialog != null)
                    configDialog.ItemChanged -= Dlg_OnItemChanged;
            } catch {
                configDialog = null;
            }
        }
    }
}
