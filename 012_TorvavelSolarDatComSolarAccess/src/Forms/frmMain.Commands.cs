#region Namespaces

using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Database.Utils;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Properties;
using Torvavel.Solar.DatCom.Utils;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Controls;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.TreeView;
using log4net;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Torvavel.Solar.DatCom.BLDataImport;

#endregion

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Represents the main form of the application.
    /// </summary>
    public partial class frmMain : Form
    {
        #region Fields

        /// <summary>
        /// Represents the logging history of the application.
        /// </summary>
        private static readonly log4net.ILog log
            = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Represents an instance of the application.
        /// </summary>
        public static frmMain myInstance = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Downloads the necessary data from a remote serverplug-in.
        /// </summary>
        private void toolStripBtnDownload_Click_1(object sender, EventArgs e)
        {

            // Stops the automatic download so it cannot start while a manual download is being
            // prepared or is running.
            timerAutoDownload.Stop();
            timerAutoDownload.Enabled = false;

            if (this.IsConnected(false))
            {
                if (MessageBox.Show(ResourceText.GetString("StartDownload"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    SelectStartSite();
                    frmDownload frmDownload = new frmDownload();
                    frmDownload.Node = this.node;
                    frmDownload.PvSys = PvSystem;
                    frmDownload.AutoDownload = false;

                    DBImport dbImport = daoFactory.GetPVSystemDao().GetLastDownload(PvSystem.ID);

                    // A default DateTime means no manual start date was chosen, so the download
                    // resumes from the start time of the last import.
                    if(ManualDownlodDate.Equals(new DateTime()))
                    {
                        try
                        {

                            // Falls back to a fixed start date when no earlier import exists or
                            // reading its start time throws, so the first download then covers
                            // everything logged since 2000-01-01.
                            frmDownload.StartDate = dbImport.ImportStartTime;
                        }
                        catch (Exception)
                        {
                            frmDownload.StartDate = new DateTime(2000, 1, 1);
                        }
                    }
                    else
                    {
                        frmDownload.StartDate = ManualDownlodDate;
                        // Resets the manual date after one use so the next download falls back to
                        // the last import again.
                        ManualDownlodDate = new DateTime();
                    }

                    frmDownload.Owner = this;
                    // Opens the download dialog minimized when the main window is minimized, so a
                    // download started from a minimized window does not pop up on its own.
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        frmDownload.WindowState = FormWindowState.Minimized;
                    }

                    if (this.net != null)
                    {
                        try
                        {
                            // Detaches the bus configuration handler while the download dialog is
                            // modal, so bus changes raised during the download are not handled by
                            // the main form. It is reattached after the dialog closes.
                            this.net.BusConfigChanged -= new RemotingEventHandler(myNet_BusConfigChanged);
                        }
                        catch (Exception ex)
                        {
                            log.Error("LnNet liefert Fehler: " + ex.Message);
                        }
                    }

                    frmDownload.ShowDialog(this);
                    this.SettingsNodeClicked = false;

                    if (this.net != null)
                    {
                        try
                        {
                            // Reattaches the handler removed before the dialog. The two steps must
                            // stay paired, or the form either stops reacting to bus changes or
                            // handles each change twice.
                            this.net.BusConfigChanged += new RemotingEventHandler(myNet_BusConfigChanged);
                        }
                        catch (Exception ex)
                        {
                            log.Error("LnNet liefert Fehler: " + ex.Message);
                        }
                    }
                }
            }
            // Clears the download date on every path, including cancel and not connected.
            downloadDate = new DateTime();
            EnableAndStartTimerAutoDownload();
        }

        /// <summary>
        /// Establishes a connection with a remote serverplug-in.
        /// </summary>
        private void toolStripBtnConnect_Click_1(object sender, EventArgs e)
        {
            IList connStr;

            connStr = PvSystem.ConnectionStrings;
            try
            {
                // Tries every stored connection string. A failure on one is swallowed so the
                // remaining ones are still tried.
                foreach (DBConnection conn in connStr)
                {
                    try
                    {

                        if (this.SysInstall)
                        {
                            ConnectLnServer(conn, true, ResourceText.GetString("SystemInserted"));
                        }
                        else
                        {
                            ConnectLnServer(conn, false, "");
                        }

                    }
                    catch (Exception) { }
                }

            }
            catch (Exception)
            {
                // If walking the connection list fails, the plant is reloaded from the database so
                // the in-memory object matches the stored state again.
                this.PvSystem = (DBPVSystem)this.daoFactory.GetPVSystemDao().GetById(this.PvSystem.ID, false);
            }

        }

        /// <summary>
        /// Terminates a remote connectionserver.
        /// </summary>
        private void toolStripBtnDisconnect_Click_1(object sender, EventArgs e)
        {
            try
            {
                DisconnectLnServer();
            }
            catch (Exception)
            {
                // When disconnecting throws, the handler stops here and leaves the download button
                // and the archive tree unchanged.
                return;
            }
            this.toolStripBtnDownload.Enabled = false;

            try
            {

                // Refreshes the plant from the session so it reflects the stored state after the
                // disconnect.
                NHibernateSessionManager.Instance.Refresh(this.PvSystem);
            }
            catch (Exception)
            {
                log.Error("");
            }

            if (this.SysInstall == false)
            {
                // The archive tree is rebuilt only outside plant installation.
                CreateArchiveTree(true);
            }
        }
        public void ShowSystemInstall()
        {
            this.anlageAnlegeToolStripMenuItem_Click_1(this, new EventArgs());
        }
         /// <summary>
         /// Creates a new instance of frmSystemInstall and displays its MDI child window.
         /// </summary>
         ///
        private void anlageAnlegeToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            
            frmSystemInstall con = new frmSystemInstall();
            CloseAllOpenForms();
            con.MdiParent = this;
            con.Show();



        }
        public void ShowSystemModify()
        {
            this.anlageBearbeitenToolStripMenuItem_Click_1(this, new EventArgs());
        }
        /// <summary>
        /// Creates a new instance of frmSystemModify and displays its MDI child window.
        /// </summary>
        private void anlageBearbeitenToolStripMenuItem_Click_1(object sender, EventArgs e)
        {          
            frmSystemModify con = new frmSystemModify();
            CloseAllOpenForms();
            con.MdiParent = this;
            con.Show();
        }
        public void ShowSystemDelete()
        {
            this.anlageLöschenToolStripMenuItem_Click_1(this, new EventArgs());
        }
         /// <summary>
         /// Creates a new instance of frmSystemDelete and displays its MDI child window.
         /// </summary>
        
        private void anlageLöschenToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            frmSystemDelete con = new frmSystemDelete();
            CloseAllOpenForms();
            con.MdiParent = this;
            con.Show();

        }

        private void toolStripBtnDataExport_Click(object sender, EventArgs e)
        {
            // Automatic download is paused while the modal export dialog is open and resumed after
            // it closes.
            this.DisableAndStopTimerAutoDownload();

            frmDataExport con = new frmDataExport();
            con.ShowDialog();

            this.EnableAndStartTimerAutoDownload();
        }
        /// <summary>
        /// Creates a new instance of frmPark and displays its MDI child window.
        /// </summary>
        private void toolStripBtnTotalView_Click_1(object sender, EventArgs e)
        {


            // Empties the navigation tree because the plant views do not belong to a single plant.
            this.CreateAnEmptyTreeView();

            frmPark con = new frmPark();
            con.pView = ParkView.TotalView;
            con.ListSystems = new List<DBPVSystem>();
            // Assumes every item of the plant drop-down holds a DBPVSystem in its Tag. Any other
            // Tag makes the cast throw.
            foreach (ToolStripItem tsi in this.toolStripDropDownBtnSystem.DropDownItems)
            {
                con.ListSystems.Add((DBPVSystem)tsi.Tag);
            }
            CloseAllOpenForms();
            con.MdiParent = this;
            con.Show();
            this.druckenToolStripMenuItem.Enabled = true;
        }
        public void ShowParkTotalView()
        {
            this.toolStripBtnTotalView_Click_1(this, new EventArgs());
        }
        public void ShowParkCompare()
        {
            this.toolStripBtnCompare_Click_1(this, new EventArgs());
        }
        /// <summary>
        ///  Creates a new instance of frmPark and displays its MDI child window.
        /// </summary>
        private void toolStripBtnCompare_Click_1(object sender, EventArgs e)
        {
            this.CreateAnEmptyTreeView();

            frmPark con = new frmPark();
            con.pView = ParkView.CompareView;
            con.ListSystems = new List<DBPVSystem>();
            foreach (ToolStripItem tsi in this.toolStripDropDownBtnSystem.DropDownItems)
            {
                con.ListSystems.Add((DBPVSystem)tsi.Tag);
            }

            CloseAllOpenForms();
            con.MdiParent = this;
            con.Show();
            this.druckenToolStripMenuItem.Enabled = true;
        }



        /// <summary>
        /// Changes languages within the application.
        /// </summary>
        private void toolStripCboLanguage_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // Stop timer for automatic download if timer is activated
            this.timerAutoDownload.Stop();
            this.timerAutoDownload.Enabled = false;
            CultureInfo newCInfo = (CultureInfo)this.toolStripCboLanguage.ComboBox.Items[(this.toolStripCboLanguage.ComboBox.SelectedIndex)];

            // Selecting the language already in use does nothing further.
            if (cInfo.LCID == newCInfo.LCID)
            {
                EnableAndStartTimerAutoDownload();
                return;
            }
            if (MessageBox.Show(ResourceText.GetString("ChangeLanguage"), ResourceText.GetString("Torvavel.SolarAccess"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                try
                {
                    // Disconnects before the restart. A failure here is only logged, so the
                    // language change still goes ahead.
                    this.DisconnectLnServer();
                }
                catch
                {
                    log.Info("DisconnecLnServer thorows an exception");
                }
                cInfo = (CultureInfo)this.toolStripCboLanguage.ComboBox.Items[(this.toolStripCboLanguage.ComboBox.SelectedIndex)];
                // Mono's provider writes every value: the values other forms saved meanwhile are read first.
                this.userSettings.Reload();
                this.userSettings.CultureInformation = cInfo;
                this.userSettings.ChangedLng = true;
                this.userSettings.Save();
                // The new culture takes effect only after the restart, which is why the settings
                // are saved first.
                Application.Restart();
            }
            else
            {
                var cIndex = 0;
                var slectedIndex = 0;
                // On cancel, finds the entry with the current language's two-letter code. If
                // several match, the last one wins; if none does, index 0 is selected.
                foreach (CultureInfo cinfo in this.toolStripCboLanguage.ComboBox.Items)
                {
                    if (cinfo.TwoLetterISOLanguageName.Equals(cInfo.TwoLetterISOLanguageName))
                    {
                        slectedIndex = cIndex;
                    }

                    cIndex++;
                }
                // Detaches this handler while the selection is restored, so setting SelectedIndex
                // does not re-enter this method and ask again.
                this.toolStripCboLanguage.SelectedIndexChanged -= new System.EventHandler(this.toolStripCboLanguage_SelectedIndexChanged_1);
                this.toolStripCboLanguage.SelectedIndex = slectedIndex;
                this.toolStripCboLanguage.SelectedIndexChanged += new System.EventHandler(this.toolStripCboLanguage_SelectedIndexChanged_1);
                // The timer is restarted only if automatic download is switched on.
                if (this.AutoDownloadActive)
                {
                    this.timerAutoDownload.Start();
                    this.timerAutoDownload.Enabled = true;
                }
            }

        }

        private void OnItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
			DBDevice deviceToDelete;
			List<DBChannelDescription> dbChannelDescriptions = new List<DBChannelDescription>();
			try
			{
                 // Prefers the right-clicked tree node. If reading it throws, the list box item is
                 // used instead, and the channel list then stays empty.
                 deviceToDelete = NodeToDelete.treeNodeInfo.TreeInfoObject.GetDBDevice();
                 dbChannelDescriptions = NodeToDelete.treeNodeInfo.TreeInfoObject.GetChannelList();
            }
            catch(Exception)
			{
                deviceToDelete = ListBoxItemToDelete.DbDevice;
            }


			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// The device group is compared against a fixed string. Sensor cards lose only a
				// channel's data; any other device is cleared completely.
				if (deviceToDelete.DeviceGroup.Equals("Sensorkarte"))
				{
					if (MessageBox.Show(ResourceText.GetString("ClearSensorChannel"), ResourceText.GetString("Torvavel.SolarAccess"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						try
						{
							ClearDatabase clearDatabase = new ClearDatabase();
							// The node holds the channel's sum description; the import also keeps the
							// channel's detail values under a detail description, which is cleared too.
							clearDatabase.ClearDBChannel(dbChannelDescriptions[0]);
							DBChannelDescription detailChannel = deviceToDelete.GetChannelDescription(dbChannelDescriptions[0], "detail");
							if (detailChannel != null)
								clearDatabase.ClearDBChannel(detailChannel);
						}
						catch (Exception)
						{
							MessageBox.Show(ResourceText.GetString("DeleteFailed"), ResourceText.GetString("Torvavel.SolarAccess"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							// Returns without a refresh when clearing fails; the finally block
							// still restores the cursor.
							return;
						}

						// Reloads the plant after the channel is cleared, so later steps work on
						// the stored state and not on stale objects.
						PvSystem = (DBPVSystem)daoFactory.GetPVSystemDao().GetById(PvSystem.ID, false);

						ModifyDBPVSystem(PvSystem);

						CreateArchiveTree(true);
						if (IsConnected(false))
						{
							// Reapplies the live node state to the rebuilt tree, but only while
							// connected.
							OnNodeActive(this.net.Nodes);
						}
						SelectStartSite();
						MessageBox.Show(string.Format(ResourceText.GetString("DeleteChannelSuccessfull"), dbChannelDescriptions[0].Name), ResourceText.GetString("Torvavel.SolarAccess"),
							MessageBoxButtons.OK, MessageBoxIcon.Information);

					}
				}
				else
				{
					if (MessageBox.Show(ResourceText.GetString("ClearInverterChannel"), ResourceText.GetString("Torvavel.SolarAccess"),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						try
						{
							ClearDatabase clearDatabase = new ClearDatabase();
							clearDatabase.ClearDevice(deviceToDelete);
						}
						catch (Exception)
						{
							MessageBox.Show(ResourceText.GetString("DeleteFailed"), ResourceText.GetString("Torvavel.SolarAccess"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}

						// Removes the cleared device from the in-memory plant as well, so the
						// rebuilt tree no longer lists it.
						DeleteDevice(deviceToDelete);
						CreateArchiveTree(true);
						if (IsConnected(false))
						{
							OnNodeActive(this.net.Nodes);
						}

						SelectStartSite();

						MessageBox.Show(string.Format(ResourceText.GetString("DeleteInverterSuccessfull"), deviceToDelete.NameIndex), ResourceText.GetString("Torvavel.SolarAccess"),
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			finally
			{
				// Runs on every exit, including the early returns after a failed delete.
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Removes the device with the same ID from the plant's in-memory device list. It does not
		/// touch the database.
		/// </summary>
		private void DeleteDevice(DBDevice DeviceToDelete)
		{
            var idx = 0;
            var id = 0; ;

			try
			{
				// Matches by ID because the device passed in may be a different object than the
				// one in the list. If several match, the last index wins.
				foreach (DBDevice dbDevice in PvSystem.Devices)
				{
					if (DeviceToDelete.ID == dbDevice.ID)
					{
						id = idx;
					}
					idx++;
				}
			}
			catch (Exception)
			{
				return;
			}

			PvSystem.Devices.RemoveAt(id);
		}


		#endregion

		#region Private Methods

		/// <summary>
		/// Is triggered every time a node in the tree gets a mouseclick.
		/// </summary>
		private void treeNavigateMain_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				TreeNodeDatabase treeNodeDatabase;
				Point mousePoint;

				try
				{
					mousePoint = new Point(e.X, e.Y);
					treeNodeDatabase = (TreeNodeDatabase)treeNavigateMain.GetNodeAt(mousePoint);

				}
				catch (Exception)
				{
					return;
				}
				ShowMdiForm(treeNodeDatabase);
				try
				{
					treeNodeDatabase.Expand();
				}
				catch (Exception)
				{
					return;
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				Point point;
				try
				{
					point = new Point(e.X, e.Y);
                    NodeToDelete = (TreeNodeDatabase)treeNavigateMain.GetNodeAt(point);
				}
				catch (Exception)
				{
					return;
				}

                if (NodeToDelete == null)
                { return; }


                TreeNodeDatabase root = NodeToDelete;

                // Walks up to the root, which is the node whose parent id is -1, to find out which
                // module the clicked node belongs to.
                while (root.treeNodeInfo.TreeInfoObject.GetParentId() != -1)
                {
                    root = (TreeNodeDatabase)root.Parent;
                }

                // Check if parentnode is archive 
                if (root.treeNodeInfo.TreeInfoObject.GetTreeViewItemNodeText().Equals(ResourceText.GetString("frmMain.Archive")))
                {
                    // Check if the currently selected node is not on the same level as the archive module
                    // since these cannot be deleted
                    if (!NodeToDelete.treeNodeInfo.TreeInfoObject.GetTreeViewItemNodeText().Equals(ResourceText.GetString("frmMain.Inverter"))
                        && !NodeToDelete.treeNodeInfo.TreeInfoObject.GetTreeViewItemNodeText().Equals(ResourceText.GetString("frmMain.Sensor"))
                        && !NodeToDelete.treeNodeInfo.TreeInfoObject.GetTreeViewItemNodeText().Equals(ResourceText.GetString("frmMain.Archive")))
                    {

                        // The delete menu is attached only for this one Show call and then
                        // detached again, so a right click elsewhere in the tree shows no menu.
                        treeNavigateMain.ContextMenuStrip = Löschen;
                        treeNavigateMain.ContextMenuStrip.Show(treeNavigateMain, (new Point(e.X, e.Y)));
                        treeNavigateMain.ContextMenuStrip = null;
                    }
                }

            }
		}

		/// <summary>
		/// Opens the respective MDI window everytime the user selects a menuitem in the tree.
		/// </summary>
		private void treeNavigateMain_AfterSelect(object sender, ObjectEventArgs e)
		{
			TreeNodeDatabase treeNodeDatabase;
			try
			{
				treeNodeDatabase = (TreeNodeDatabase)e.Object;
			}
			catch (Exception)
			{
				treeNodeDatabase = null;
			}
			ShowMdiForm(treeNodeDatabase);
		}


		/// <summary>
		/// Necessary for comparison otherwise
		/// two bugs occur.
		/// Every time a node in the tree is selected (and the other one was selected before)
		/// the expand/collapse action takes place by design, even if you just selected another node,
		/// which means that the treeviewitem highlighting changes every time the user clicks.
		/// Second annoying bug occurs when you click on a node which was active before, you
		/// don#t get an expand / collapse event. For this reason an extra eventhandler
		/// a flag and and an event munipulate the eventhanlder so that on node which is not
		/// same as the one which is selected, fires an expand / collapse event.
		/// </summary>
		private void treeNavigateMain_BeforeCollapse(object sender, ObjectCancelEventArgs e)
		{
			// Drops the click handler as soon as a collapse starts, so the click that caused it
			// does not also open a form and expand the node again.
			treeNavigateMain.MouseClick -= new MouseEventHandler(treeNavigateMain_MouseClick);

			// Tells the next mouse down or mouse up to restore the click handler.
			comesFromBeforeExpand = true;
		}

		/// <summary>
		/// Necessary for comparison otherwise
		/// two bugs occur.
		/// Every time a node in the tree is selected (and the other one was selected before)
		/// the expand/collapse action takes place by design, even if you just selected another node,
		/// which means that the treeviewitem highlighting changes every time the user clicks.
		/// Second annoying bug occurs when you click on a node which was active before, you
		/// don#t get an expand / collapse event. For this reason an extra eventhandler
		/// a flag and and an event munipulate the eventhanlder so that on node which is not
		/// same as the one which is selected, fires an expand / collapse event.
		/// </summary>
		private void treeNavigateMain_MouseDown_1(object sender, MouseEventArgs e)
		{
			if (this.comesFromBeforeExpand == true)
			{
				// Reattaches the handler only once per collapse. Without the flag check, every
				// mouse down would add one more subscription and one click would run the handler
				// several times.
				treeNavigateMain.MouseClick += new MouseEventHandler(treeNavigateMain_MouseClick);
				this.comesFromBeforeExpand = false;
			}
		}

		/// <summary>
		/// Necessary for comparison otherwise
		/// two bugs occur.
		/// Every time a node in the tree is selected (and the other one was selected before)
		/// the expand/collapse action takes place by design, even if you just selected another node,
		/// which means that the treeviewitem highlighting changes every time the user clicks.
		/// Second annoying bug occurs when you click on a node which was active before, you
		/// don#t get an expand / collapse event. For this reason an extra eventhandler
		/// a flag and and an event munipulate the eventhanlder so that on node which is not
		/// same as the one which is selected, fires an expand / collapse event.
		/// </summary>
		private void treeNavigateMain_MouseUp_1(object sender, MouseEventArgs e)
		{
			if (this.comesFromBeforeExpand == true)
			{
				// Mirrors the mouse down handler. Whichever event runs first restores the handler
				// and clears the flag, so the other one does nothing.
				treeNavigateMain.MouseClick += new MouseEventHandler(treeNavigateMain_MouseClick);
				this.comesFromBeforeExpand = false;
			}
		}

		public void ShowMailConfig()
		{
			this.startseiteBearbeitenToolStripMenuItem_Click(this, new EventArgs());
		}
		/// <summary>
		/// Creates a new instance of frmMailConfiguration and displays its MDI child window.
		/// </summary>
		private void startseiteBearbeitenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			frmMailConfiguration con = new frmMailConfiguration();
			con.MdiParent = this;
			con.Show();
		}
		/// <summary>
		/// Creates a new instance of frmStartsiteSolarAccessModifiy and displays its MDI child window.
		/// </summary>
		private void toolStripBtnStartsite_Click(object sender, EventArgs e)
		{
			CreateAnEmptyTreeView();
			frmStartsiteSolarAccessModifiy con = new frmStartsiteSolarAccessModifiy();
			con.MdiParent = this;
			con.Show();
		}

		public void ShowStartsiteModify()
		{
			this.toolStripBtnStartsite_Click(this, new EventArgs());
		}



		/// <summary>
		/// Is triggered every time the main window gets the focus.
		/// Sets all owned forms back to the normal window state.
		/// <param name="sender"> Sender object</param>>
		/// <param name="e"> Event arguments</param>>
		/// </summary>
		private void frmMain_Activated(object sender, EventArgs e)
		{
			Form[] children = this.OwnedForms;

			foreach (Form child in children)
			{
				// Restores owned forms, such as a download dialog that was opened minimized,
				// whenever the main window becomes active again.
				child.WindowState = FormWindowState.Normal;
			}
		}

		/// <summary>
		/// Opens the dialog window of frmDataExport.
		/// <param name="sender"> Sender object</param>>
		/// <param name="e"> Event arguments</param>>
		/// </summary>
		private void datenexportInsMSExcelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.DisableAndStopTimerAutoDownload();

			frmDataExport con = new frmDataExport();
			con.ShowDialog();

			EnableAndStartTimerAutoDownload();
		}

		/// <summary>
		/// Opens the dialog window of frmExportSolarAccess.
		/// <param name="sender"> Sender object</param>>
		/// <param name="e"> Event arguments</param>>
		/// </summary>
		private void datenexportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.DisableAndStopTimerAutoDownload();

			frmExportSolarAccess con = new frmExportSolarAccess();
			con.ShowDialog();

			EnableAndStartTimerAutoDownload();
		}



		/// <summary>
		/// Opens the dialog window of frmImportMSAccessDB.
		/// <param name="sender"> Sender object</param>>
		/// <param name="e"> Event arguments</param>>
		/// </summary>
		private void importVonIGAccessDatenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.timerAutoDownload.Stop();
			this.timerAutoDownload.Enabled = false;

			this.openFileDialogImport.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			// Reloads the resources before the file filter text is read.
			ResourceText.InitializeResources();
			string resString = ResourceText.GetString("DatFiles");
			this.openFileDialogImport.Filter = resString;

			var con = new frmImportMSAccessDB();
			if (this.openFileDialogImport.ShowDialog() == DialogResult.OK)
			{
				FileInfo fileInfo = new FileInfo(this.openFileDialogImport.FileName);
				con.FileName = this.openFileDialogImport.FileName;
				con.DirectoryName = fileInfo.DirectoryName;
				// Disposes the file dialog after use.
				this.openFileDialogImport.Dispose();
			}
			else
			{
				// On cancel the timer is resumed only if automatic download is active. After a
				// confirmed import it is not restarted here.
				if (this.AutoDownloadActive)
				{
					this.timerAutoDownload.Enabled = true;
					this.timerAutoDownload.Start();
				}
				return;
			}
			con.ShowDialog(this);
		}

		/// <summary>
		/// Opens the dialog window of frmImportSolarAccessDatas.
		/// <param name="sender"> Sender object</param>>
		/// <param name="e"> Event arguments</param>>
		/// </summary>
		private void importVonDatenSolaraccessOderSolarwebToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Disconnects from the inverter network before the import dialog opens. The automatic
			// download timer stays stopped afterwards.
			this.DisconnectLnServer();
			if (this.BtnSystemClicked == true)
			{
				SelectStartSite();
			}

			timerAutoDownload.Stop();
			timerAutoDownload.Enabled = false;

			var con = new frmImportSolarAccessDatas();
            con.ShowDialog();

		}

		private void toolStripDropDownBtnSystem_DropDownClosed(object sender, EventArgs e)
		{
			// Only records that the plant drop-down was closed.
			this.DropDownClosed = true;
		}

		#endregion
	}
}
