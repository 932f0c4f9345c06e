/*
 * Manages the main form's side of a datalogger connection and the list of PV systems.
 * node_StatusChanged reacts when the connection comes up or goes down. When the node becomes
 * active it reads the datalogger ID and checks access and the firmware version, then it either
 * saves a newly installed system, starts an automatic download, or builds the online view, starts
 * a background component job and checks the datalogger clock; when the node goes inactive the form
 * drops to offline mode. SaveDBPVSystem and the Insert, Modify and Delete methods keep the
 * database and the systems drop-down menu in step, and each menu handler re-posts itself to the UI
 * thread through BeginInvoke when it is called from another thread. StartLnClient must run before
 * a new connection so that the previous client and net are released.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Torvavel.LocalNetV3.Shared;
    using Torvavel.LocalNetV3.Shared.Remoting;
    using System.Threading;
    using log4net;
    using System.Collections.Generic;
    using System.Reflection;
    using Torvavel.Solar.DatCom.Resource;
    using Torvavel.Solar.DatCom.Database;
    using Utils;
    using Torvavel.Solar.DatCom.Plugin;
    using Torvavel.Solar.DatCom.SolarAccess.Classes;
    using LidorSystems.IntegralUI.Lists;
    using LidorSystems.IntegralUI.Lists.Style;
    using Torvavel.Solar.DatCom.SolarAccess.Properties;
    using System.Net;
    using System.IO;
    using Torvavel.LocalNetV3.Plugins.ConfigModule;

    /// <summary>
    /// Summary description for frmMain.
    /// </summary>
    public partial class frmMain : Form {

        #region private methods


		/// <summary>
		/// Saving the PVSystems with new information
		/// </summary>
        public void SaveDBPVSystem() {
			// The datalogger ID is read from the connected node before anything is written. If the
			// read throws or returns "0.0", the user gets the could-not-be-saved message, nothing
			// reaches the database, and SaveSystemWasOkay keeps its previous value.
			try {
				pvSystem.DataloggerID = node.DaLoGetId();
			}catch{
                MessageBox.Show(ResourceText.GetString("SystenCouldNotBeSaved"), ResourceText.GetString("Torvavel.SolarAccess"),	MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
				}
			if(pvSystem.DataloggerID.Equals("0.0")){
                MessageBox.Show(ResourceText.GetString("SystenCouldNotBeSaved"), ResourceText.GetString("Torvavel.SolarAccess"),	MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
				}
			// SaveOrUpdate and the DAO's CommitChanges run inside the session manager's
			// transaction, which is committed last. An exception here goes to the caller;
			// node_StatusChanged catches it and disconnects.
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory.GetPVSystemDao().SaveOrUpdate(pvSystem);
			daoFactory.GetPVSystemDao().CommitChanges();
			NHibernateSessionManager.Instance.CommitTransaction();
			ResourceText.InitializeResources();
			// The saved object is added to the end of the systems drop-down, and the list is then
			// re-sorted so the new entry moves to its alphabetical position.
			InsertDBPVSystem(pvSystem);
			this.SortSystemAlphabetically();
			this.SaveSystemWasOkay = true;
            // msgText is a form field that is shown as it is; this method does not set it.
            MessageBox.Show(msgText, ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information); 
				
		}

        /// <summary>
        /// Raised by the node when its connection state changes. When it is called off the UI
        /// thread, the handler re-posts itself with BeginInvoke and returns, so all the work below
        /// runs on the UI thread. args must be a StatusChangedArgs, or the cast throws.
        /// </summary>
        private void node_StatusChanged(object sender, EventArgs args) {
			if (this.InvokeRequired) {
                BeginInvoke(new RemotingEventHandler(node_StatusChanged), new object[]{ sender, args });
                return;
			}
			StatusChangedArgs e = (StatusChangedArgs) args;
			ResourceText.InitializeResources();
			// Active branch: every path through this block returns before the offline handling
			// that follows it, so that handling runs only for an inactive node.
			if( e.Active ){
                Cursor.Current = Cursors.WaitCursor;
				// The connection is up: the connect timeout (timerTimeoutConnect_Tick) ends here.
				timerTimeoutConnect.Stop();
				UnloadFormConnecting();
				String dataloggerVersion = "";
				int counter = 0;
				// Spins until the net publishes its node list; the counter only counts the passes.
				while(net.Nodes == null){
                    try{
                      counter ++;
                    }catch(Exception){
                        DisconnectLnServer();
                        return; 
                    }
				}
				// An ID of "0.0" is read once more. A second "0.0" disconnects and ends the
				// handler, so the steps below always see an ID other than "0.0".
				String id = node.DaLoGetId();
				if(id.Equals("0.0")){
					id = node.DaLoGetId();
					if(id.Equals("0.0")){
						DisconnectLnServer();
						return;
						}
					}
                // For IDs that do not start with "252", a GET of reauth.html is sent to the
                // datalogger's address, and only success matters because the response stream is
                // not read. Any exception, including one thrown by GetResponse for an error
                // status, falls back to PasswordCheckNewDalo; if that returns false, the handler
                // stops here.
                if (!id.StartsWith("252") && !id.Equals("0.0")) {
                    HttpWebRequest request = null;
                    HttpWebResponse response = null;
                    try {
                        request = (HttpWebRequest)WebRequest.Create("http://" + addr + "/reauth.html");
                        request.ContentType = "text/xml";
                        request.Method = "GET";
                        request.Accept = "text/xml";
                        response = (HttpWebResponse)request.GetResponse();
                        Stream resStr = response.GetResponseStream();
                        request.Abort();
                        response.Close();
                    } catch (Exception) {
                        if (request != null) request.Abort();
                        if (response != null) response.Close();
                        if (!PasswordCheckNewDalo()) {
                            return;
                        }
                    }
                }
                // A failure to read the device version becomes a ReturnValue with code -1. The
                // version block is then skipped and dataloggerVersion stays empty, so the status
                // bar shows "Online ()".
                ReturnValue<DeviceVersion> rvDeviceVersion;
                try {
                    rvDeviceVersion = node.GetDeviceVersion(1);
                } catch (Exception) {
                    rvDeviceVersion = new ReturnValue<DeviceVersion>((ReturnCode)(-1), new DeviceVersion());
                }
                if (rvDeviceVersion.ReturnCode == ReturnCode.OK) {
                    foreach (DeviceModul module in rvDeviceVersion.Value.Modules) {
                        // Modules of type 2 supply the version string; for example, Version 5,
                        // SubVersion 1 and AssemblyVersion 21 give "5.1.21". If several modules
                        // have type 2, the last one wins.
                        if (module.Type == 2) {
                            dataloggerVersion = String.Format("{0}.{1}.{2}",
                                (int)module.Version,
                                (int)module.SubVersion,
                                (int)module.AssemblyVersion
                                );
                            // The compatibility warning is shown only when no automatic download
                            // is pending and the ID is present, is not "-1" and starts with "252".
                            // The lowest version accepted is 5.1.21: 4.x, 5.0.x and 5.1.20 warn,
                            // while 5.1.21, 5.2.0 and 6.0.0 pass. The warning does not stop the
                            // connection.
                            if (!AutoDownloadNecessary) {
                                if (!String.IsNullOrEmpty(id) && !id.Equals("-1")) {
                                    if (id.StartsWith("252")) {
                                        if (module.Version < 5) {
                                            MessageBox.Show(ResourceText.GetString("VersionIsNotCompatible"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        } else if (module.Version == 5) {
                                            if (module.SubVersion < 1) {
                                                MessageBox.Show(ResourceText.GetString("VersionIsNotCompatible"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            } else if (module.SubVersion == 1) {
                                                if (module.AssemblyVersion < 21) {
                                                    MessageBox.Show(ResourceText.GetString("VersionIsNotCompatible"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                statusBarPanel1.Text = string.Format("{0} ({1})", ResourceText.GetString("Online"), dataloggerVersion);


				// ar is sorted by node type before OnNodeActive receives it.
				if(net.Nodes!= null){
					LnNodeInfo[] ar = net.Nodes;
                    Array.Sort(ar,new ObjectComparer("NodeType"));
                    // SysInstall marks a connection opened to install a system. The flag is
                    // cleared first so that a later status change does not save again, the system
                    // is saved, and the connection is closed whether or not the save succeeded;
                    // errors from DisconnectLnServer are only logged.
                    if (SysInstall) {
                        try {
                            SysInstall = false;
                            SaveDBPVSystem();
                            try {
                                DisconnectLnServer();
                            } catch {
                                log.Info("DisconnecLnServer thorows an exception");
                            }
                        } catch (Exception) {
                            try {
                                DisconnectLnServer();
                            } catch {
                                log.Info("DisconnecLnServer thorows an exception");
                            }
                            return;
                        }
                    } else {
                        // When an automatic download is pending, the system toolbar button is
                        // highlighted and AutoDownload starts unless one is already running. The
                        // online view below is not built in that case.
                        if (AutoDownloadNecessary) {
                            this.MarkToolStripButtonSystem();
                            if (AutoDownloadIsRunning == false) {
                                AutoDownload();
                            }
                        } else {
                            try {
                                // If the node reports an ID that differs from the stored system's
                                // DataloggerID and OtherDaloID returns false, the handler stops
                                // before the online view is built. An exception in this check is
                                // logged and the setup goes on.
                                if (!String.IsNullOrEmpty(id) && !id.Equals("-1") && !pvSystem.DataloggerID.Equals(id) && !this.OtherDaloID()) {
                                    return;
                                }
                            } catch {
                                log.Info("DisconnecLnServer thorows an exception");
                            }
                            // Online setup runs in this order: the tree is built from the sorted
                            // nodes, the component job starts on a background thread,
                            // initialBuildUp is set, and the clocks are compared. Only then is
                            // BusConfigChanged subscribed and a beep played.
                            this.OnNodeActive(ar);
                            try {
                                this.StartThread();
                            }catch(Exception){
                                log.Info("DisconnecLnServer thorows an exception");
                            }
                            this.initialBuildUp = true;
                            this.HandleTimeLag();
                            net.BusConfigChanged += new RemotingEventHandler(myNet_BusConfigChanged);
                            System.Media.SystemSounds.Beep.Play();
                        }
				   }
                }
                Cursor.Current = Cursors.Default;
				return;
				}
			UnloadFormConnecting();
            if ( node != null ) {
                // The net object is kept here; the next connect (StartLnClient) releases it. The
                // archive tree is rebuilt in offline mode.
                DisconnectLnServerWithoutDisposingNet();
                CreateArchiveTree(true);
            }
			// Offline mode also resets the config-module, settings-node and tree-changed flags.
			statusBarPanel1.Text = ResourceText.GetString("Offline");
            this.ComesFromConfigModule = false;
            this.SettingsNodeClicked = false;
            this.TreeViewHasChanged = false;
		}
        /// <summary>
        /// Highlights the system toolbar button: only the systems drop-down gets its _on image,
        /// while administration, park and start get _off images. Each LCID of cInfo handled here
        /// picks the image set whose resource names carry the matching language suffix, and any
        /// other LCID uses the en set. The de set uses pq_de_off for the park button.
        /// </summary>
        private void MarkToolStripButtonSystem() {
            if (cInfo.LCID == 1031) {
                this.toolStripBtnAdministration.Image = Resources.administration_de_off;
                this.toolStripBtnPark.Image = Resources.pq_de_off;
                this.toolStripBtnStart.Image = Resources.start_de_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_de_on;
            } else if (cInfo.LCID == 1033) {
                this.toolStripBtnAdministration.Image = Resources.administration_en_off;
                this.toolStripBtnPark.Image = Resources.park_en_off;
                this.toolStripBtnStart.Image = Resources.start_en_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_en_on;
            } else if (cInfo.LCID == 1040) {
                this.toolStripBtnAdministration.Image = Resources.administration_it_off;
                this.toolStripBtnPark.Image = Resources.park_it_off;
                this.toolStripBtnStart.Image = Resources.start_it_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_it_on;
            } else if (cInfo.LCID == 1036) {
                this.toolStripBtnAdministration.Image = Resources.administration_fr_off;
                this.toolStripBtnPark.Image = Resources.park_fr_off;
                this.toolStripBtnStart.Image = Resources.start_fr_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_fr_on;
            } else if (cInfo.LCID == 1042) {
                this.toolStripBtnAdministration.Image = Resources.administration_ko_off;
                this.toolStripBtnPark.Image = Resources.park_ko_off;
                this.toolStripBtnStart.Image = Resources.start_ko_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_ko_on;
            } else if (cInfo.LCID == 3082) {
                this.toolStripBtnAdministration.Image = Resources.administration_es_off;
                this.toolStripBtnPark.Image = Resources.park_es_off;
                this.toolStripBtnStart.Image = Resources.start_es_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_es_on;
            } else if (cInfo.LCID == 1029) {
                this.toolStripBtnAdministration.Image = Resources.administration_cs_off;
                this.toolStripBtnPark.Image = Resources.park_cs_off;
                this.toolStripBtnStart.Image = Resources.start_cs_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_cs_on;
            } else {
                this.toolStripBtnAdministration.Image = Resources.administration_en_off;
                this.toolStripBtnPark.Image = Resources.park_en_off;
                this.toolStripBtnStart.Image = Resources.start_en_off;
                this.toolStripDropDownBtnSystem.Image = Resources.anlagen_en_on;
            }
        }		
        /// <summary>
        /// Compares the PC clock with the datalogger's real-time clock. A non-OK code or an
        /// exception ends the method silently. A difference of more than 10 minutes either way asks
        /// the user whether to set the logger's time; for example, PC 12:00 against logger 11:45
        /// gives +15 minutes and prompts, while exactly 10 minutes does not.
        /// </summary>
        private void HandleTimeLag() {
			TimeSpan timeSpan;
			try {
				ReturnValue<DateTime> rtcDateTime = node.DaLoGetRtcTime();
				if ( rtcDateTime.ReturnCode != ReturnCode.OK ) {
					return;
				}
				timeSpan = DateTime.Now - rtcDateTime.Value;
				
			} catch(Exception) {
	            return;
			}
			if( timeSpan.TotalMinutes > (long) 10 || timeSpan.TotalMinutes < (long) -10 ) {
				if( MessageBox.Show( ResourceText.GetString("DaLoTimeSet") , ResourceText.GetString("Torvavel.SolarAccess") , MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes ) {
					// IDs starting with "252" set the time through frmDaloTimeDate, behind the
					// master password if the logger has one active. Other IDs open the
					// datalogger's own settings page in frmToolsDatalogger. Any exception in
					// either branch is swallowed.
					if(PvSystem.DataloggerID.StartsWith("252")){
                        try{
							if(node.DaLoMasterPasswordActiv()){
								// The dialog is prefilled with the stored settings password, and
								// SavePassword is pre-set when a password is stored.
								frmCheckPassword pwFrm = new frmCheckPassword();
								pwFrm.Password = pvSystem.Settingspassword;
								if(!String.IsNullOrEmpty(pvSystem.Settingspassword)){
									pwFrm.SavePassword = true;
								}
								bool correctPassword = false;
								bool abort = false;
								// Allows at most three tries (i = 0, 1, 2), and the loop stops on
								// a correct password or when the dialog is not confirmed with OK.
								// A DaLoMasterPassword result of 6 counts as correct; any other
								// result shows the password-not-correct message.
								for(int i = 0;!correctPassword && !abort && i <=2;i++){
									if(pwFrm.ShowDialog(this) == DialogResult.OK){
										if(node.DaLoMasterPassword(pwFrm.Password) == 6){
											correctPassword = true;
											if(pwFrm.SavePassword){
												// When saving is requested, the system is reloaded
												// from the database by ID, and only its
												// Settingspassword is changed and committed.
												DBPVSystem thisPVSystem = daoFactory.GetPVSystemDao().GetById(PvSystem.ID,false);
												thisPVSystem.Settingspassword = pwFrm.Password;
												NHibernateSessionManager.Instance.BeginTransaction();
												daoFactory.GetPVSystemDao().SaveOrUpdate(thisPVSystem);
												daoFactory.GetPVSystemDao().CommitChanges();
												NHibernateSessionManager.Instance.CommitTransaction();

												}
											}else{
												MessageBox.Show(ResourceText.GetString("PasswordNotCorrect"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
												}
											}else{
											abort = true;
											}
										}

								// The time dialog opens only after a correct password; three wrong
								// tries or a cancelled dialog leave the time unchanged.
								if(correctPassword){
									
                                    frmDaloTimeDate frm = new frmDaloTimeDate();
									frm.MyNode = node;
                                    frm.MdiParent = this;
									frm.Show();
									}
							}else{
                                frmDaloTimeDate frm = new frmDaloTimeDate();
								frm.MyNode = node;
                                frm.MdiParent = this;
								frm.Show();
								}
						}catch(Exception){
							}
                    }else{
                        try {
                            frmToolsDatalogger frm = new frmToolsDatalogger();
                            frm.Ip = addr.ToString();
                            frm.Link = "settings/005-1-b.html";
                            frm.MdiParent = this;
                            frm.Show();
                        } catch (Exception) {
                        }
                    }
				}
			}
		}
        /// <summary>
        /// The job thread gets the form's culture cInfo as both its UI culture and its formatting
        /// culture. It is a background thread, so it does not keep the process alive. A failure to
        /// create or start the thread is only logged.
        /// </summary>
        private void StartThread() {
			try {
                Thread thread = new Thread(new ThreadStart(this.ThreadJob));
                thread.CurrentUICulture = cInfo;
                thread.CurrentCulture = cInfo;
                thread.IsBackground = true;
                thread.Start();
			}catch(Exception) {
				log.Error("Error while getting components");
				}
		}
        /// <summary>
        /// Runs on the thread started by StartThread, and does its work only while InvokeRequired
        /// is true, that is, off the form's UI thread. HandleComponents is built from the current
        /// node list, the system name and the node. A failure in the constructor ends the job
        /// without a log entry, while errors from WriteComponentsXML are logged.
        /// </summary>
        private void ThreadJob() {
			if( this.InvokeRequired ) {
				HandleComponents hc;
				try {
                    hc = new HandleComponents(net.Nodes, PvSystem.Name, node);
				}catch(Exception) {
					return;
					}
				try {
					hc.WriteComponentsXML();
				}catch(Exception) {
					log.Error("error while getting components");
					}
 				}
		}
        /// <summary>
        /// Returns true only when the connection URI's scheme is "lntapi"; uri must be set, or this
        /// throws.
        /// </summary>
        public bool IsAModemconnection() {
            if (uri.Scheme.Equals("lntapi")) {
                return true;
            }else{
                return false;
                }
        }
        /// <summary>
        /// With inclConfigModule, it is enough that both a node and a config module object exist,
        /// whatever the node's state; otherwise the node must exist and report IsActive.
        /// </summary>
        public bool IsConnected(bool inclConfigModule) {
            if (inclConfigModule) {
                if (node != null && configModule != null) {
                    return true;
                }
                return false;
            } else {
                if (node != null && node.IsActive) {
                    return true;
                }
                return false;
            }
        }
        public void StartLnClient() {
			statusBarPanel1.Text = ResourceText.GetString("Offline");
            // The client and net that DisconnectLnServerWithoutDisposingNet kept are released first:
            // while a client holds it, the server hands that net out again for its URL, and the net
            // of a datalogger reached by IP never connects its socket again. That connection is
            // over, so the new client's first notification (no server yet) must not end this one.
            if (lnClient != null) {
                wasOnline = false;
                lnClient.LocalNetServerChanged -= this.lnClient_LocalNetServerChanged;
                try {
                    if (net != null)
                        net.Dispose();
                } catch (Exception) {
                    log.Info("Net could not be disposed");
                }
                net = null;
                lnClient.Dispose();
            }
            // The new client is subscribed here; the old client was unsubscribed before disposal,
            // so it no longer calls back into the form.
            lnClient = new LnClientServices();
            lnClient.LocalNetServerChanged+=new LocalNetServerChangedHandler(this.lnClient_LocalNetServerChanged);
        }
        /// <summary>
        /// Expands the third top-level node of treeNavigateMain and records its full path as the
        /// only entry in expandedNodes. If Clear throws, for example on a null list, a new list is
        /// created instead.
        /// </summary>
        public void OpenArchive() {
			try {
				expandedNodes.Clear();
			}catch( Exception ) {
				expandedNodes = new List<string>();
				}
			expandedNodes.Add(treeNavigateMain.Nodes[2].FullPath);
			treeNavigateMain.Nodes[2].Expand();
		}
        /// <summary>
        /// Insert, Modify and Delete each wrap the system in its event args and call their menu
        /// handler directly, and the handler re-posts itself to the UI thread when needed.
        /// </summary>
        public void InsertDBPVSystem(DBPVSystem system) {
            PVSystemInsertedEventArgs args = new PVSystemInsertedEventArgs( system );
			this.insert_DropDownBtnSystems(this, args);
		}
        public void ModifyDBPVSystem(DBPVSystem system) {
            PVSystemModifiedEventArgs args = new PVSystemModifiedEventArgs( system );
			this.modify_DropDownBtnSystems(this,args);
        }
        private void modify_DropDownBtnSystems(object sender, EventArgs args) {
            if (this.InvokeRequired) {
                BeginInvoke(new EventHandler(modify_DropDownBtnSystems), new object[] { sender, args });
                return;
            }
			PVSystemModifiedEventArgs pvArgs = (PVSystemModifiedEventArgs) args;
			// The modified object also becomes the form's current PvSystem.
			PvSystem = pvArgs.PVSystem;
			// Menu entries are matched by ID, and every entry with that ID gets the new object
			// as its tag and its name as text.
			foreach(ToolStripItem item in toolStripDropDownBtnSystem.DropDownItems){
				DBPVSystem sys = (DBPVSystem)item.Tag;
				if(sys.ID == ((PVSystemModifiedEventArgs) args).PVSystem.ID){
					item.Tag = ((PVSystemModifiedEventArgs) args).PVSystem; 
					item.Text = ((PVSystemModifiedEventArgs) args).PVSystem.Name;
					}
				}
			}
        /// <summary>
        /// Sets the status bar to the new system's name and appends a menu item whose Tag is the
        /// system; the modify and delete handlers later match this Tag by ID.
        /// </summary>
        private void insert_DropDownBtnSystems(object sender, EventArgs args) {
            if (this.InvokeRequired) {
                BeginInvoke(new EventHandler(insert_DropDownBtnSystems), new object[] { sender, args });
                return;
            }
            PVSystemInsertedEventArgs pvArgs = (PVSystemInsertedEventArgs) args;
			statusBarPanel2.Text = pvArgs.PVSystem.Name;
			ToolStripMenuItem item = new ToolStripMenuItem(pvArgs.PVSystem.Name);
			item.Tag = pvArgs.PVSystem;
			item.BackColor = Color.FromArgb( 228,234,241 );
			item.ForeColor = Color.FromArgb( 119,136,172 );
			toolStripDropDownBtnSystem.DropDownItems.Add( item );
		}
        public void DelteDBPVSystem(DBPVSystem system) {
            PVSystemDeletedEventArgs args = new PVSystemDeletedEventArgs(system);
			this.delete_DropDownBtnSystems(this,args);
        }
        private void delete_DropDownBtnSystems(object sender, EventArgs args) {
            if (this.InvokeRequired) {
                BeginInvoke(new EventHandler(delete_DropDownBtnSystems), new object[] { sender, args });
                return;
            }
            // The system is removed from AllPVSystems first. Then the last menu item whose Tag has
            // the same ID is removed; every item is cast to ToolStripMenuItem while the menu is
            // searched.
            PVSystemDeletedEventArgs pvArgs = (PVSystemDeletedEventArgs) args;
			AllPVSystems.Remove(pvArgs.PVSystem);
			ToolStripMenuItem mitem = null;
			foreach( ToolStripMenuItem item in toolStripDropDownBtnSystem.DropDownItems ) {
				DBPVSystem system = (DBPVSystem) item.Tag;
				if( system.ID == pvArgs.PVSystem.ID ) {
					mitem = item;
				}
			}
			toolStripDropDownBtnSystem.DropDownItems.Remove( mitem );

		}
        #endregion
        #region public methods

        /// <summary>
        /// Builds the administration tree only when treeview_data has no rows, so a tree that is
        /// already filled is kept.
        /// </summary>
        public void CreateAdministrationTreeView() {
			if(dsNodeStruct.treeview_data.Count==0){
				toolStripDropDownBtnSystems_DropDownOpened_1(this,new EventArgs());
				}
			}
		#region event souce treeview

        /// <summary>
        /// Rebuilds the administration tree from scratch. A new DataSet1 replaces dsNodeStruct, and
        /// four root entries (parent id -1) are added in the order install, edit, delete and mail
        /// configuration, all with colour style 0. A database data provider over treeview_data then
        /// becomes the tree's source.
        /// </summary>
        private void toolStripDropDownBtnSystems_DropDownOpened_1(object sender, EventArgs e) {
			ResourceText.InitializeResources();
			dsNodeStruct = new DataSet1();
			ListItemColorStyle colStyle;
			colStyle = GetColorStyle(0);

			dsNodeStruct.Tables.Add();
			DataRow nr1 = dsNodeStruct.Tables[0].NewRow();
            GeneralTreeInfoObject tio1 = new GeneralTreeInfoObject();
			tio1.SetParentId(-1);
			nr1["parent_id"] = -1;
			tio1.SetTreeViewItemNodeText(ResourceText.GetString("PVSystemInstall"));
			tio1.SetTreeViewItemColorStyle (colStyle);
			nr1["ITreeInfoObject"] = tio1;
			dsNodeStruct.Tables[0].Rows.Add(nr1);
			DataRow nr2 = dsNodeStruct.Tables[0].NewRow();
            GeneralTreeInfoObject tio2 = new GeneralTreeInfoObject();
			tio2.SetParentId(-1);
			nr2["parent_id"] = -1;
			tio2.SetTreeViewItemNodeText(ResourceText.GetString("PVSystemEdit"));
			tio2.SetTreeViewItemColorStyle(colStyle);
			nr2["ITreeInfoObject"] = tio2;
			dsNodeStruct.Tables[0].Rows.Add(nr2);
            DataRow nr3 = dsNodeStruct.Tables[0].NewRow();
            GeneralTreeInfoObject tio3 = new GeneralTreeInfoObject();
            tio3.SetParentId(-1);
            nr3["parent_id"] = -1;
            tio3.SetTreeViewItemNodeText(ResourceText.GetString("PVSystemDelete"));
            tio3.SetTreeViewItemColorStyle(colStyle);
            nr3["ITreeInfoObject"] = tio3;
            dsNodeStruct.Tables[0].Rows.Add(nr3);
            DataRow nr4 = dsNodeStruct.Tables[0].NewRow();
            GeneralTreeInfoObject tio4 = new GeneralTreeInfoObject();
            tio4.SetParentId(-1);
            nr4["parent_id"] = -1;
            tio4.SetTreeViewItemNodeText(ResourceText.GetString("MailConfig"));
            tio4.SetTreeViewItemColorStyle(colStyle);
            nr4["ITreeInfoObject"] = tio4;
            dsNodeStruct.Tables[0].Rows.Add(nr4);
			_dataProvider = new DataProviderDatabase();
			_dataProvider.DataTable = dsNodeStruct.treeview_data;
			treeNavigateMain.DataSource = _dataProvider;
			// The tree is filled while its updates are suspended, and it is redrawn when updates
			// resume.
			treeNavigateMain.SuspendUpdate();
			treeNavigateMain.Fill();
			treeNavigateMain.ResumeUpdate();
		}
		#endregion

		#endregion

    }
}
