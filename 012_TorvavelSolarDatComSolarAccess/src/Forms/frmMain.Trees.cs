/*
 * Builds the main form's navigation tree as rows of one DataSet table. Each row holds its own ID,
 * a parent_id (-1 for a root) and an info object that the tree shows. CreateArchiveTree replaces
 * the data set and adds the root nodes, group nodes and database device nodes.
 * CreateSettingsTreeView then appends settings nodes for the live devices, plus datalogger pages
 * that loadDaloNodes builds from XML fetched over HTTP; it needs the settings, datalogger and
 * inverter group rows that CreateArchiveTree creates when needShowComps is true. Both methods end
 * by binding the table to the tree control through a new data provider. tree_reload moves to the
 * UI thread and falls back to an archive tree when the live nodes can't be processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;

using LidorSystems.IntegralUI.Tree;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;

using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Utils;
using System.Xml;
using System.Net;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.Solar.DatCom.MessageFactory;
using Torvavel.Solar.DatCom.BLDataImport;
using Torvavel.Solar.DatCom.ChartBL;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	public partial class frmMain : Form
	{
		#region createSettingsTreeview
		
		/// <summary>
		/// The fct. creates the settings tree (inverters, strings, dalo, ...)
		/// </summary>
		private void CreateSettingsTreeView()
		{
			// Style 2 colours the device leaves and style 1 the group nodes added below.
			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle ItemStyleStrctrl = this.GetColorStyle(2);
			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle ItemStyleStrctrl1 = this.GetColorStyle(1);
						
			// With a datalogger address, its page tree is read from the device. Without one, the
			// config module plugin is looked up and hooked to its status event instead.
			if (addr != null)
			{
				// Datalogger (ICM)
				HttpWebRequest httpWReq = null;
				HttpWebResponse httpWResp = null;
				Stream sr = null;
				XmlTextReader reader = null;

				try
				{
					// Fetches xml/treeview.xml from the datalogger with the fixed user name and
					// the stored password. Any failure in this block goes to the catch, which
					// closes what was opened and only logs a warning, so the rest of the settings
					// tree is still built, just without datalogger pages.
					httpWReq = (HttpWebRequest)WebRequest.Create("http://" + addr + "/" + "xml/treeview.xml");
					httpWReq.Credentials = new NetworkCredential("user", this.userpasswordBC);
					httpWReq.ContentType = "text/xml";
					httpWReq.Method = "GET";
					httpWReq.Accept = "text/xml";

					httpWResp = (HttpWebResponse)httpWReq.GetResponse();
                    sr = httpWResp.GetResponseStream();

					reader = new XmlTextReader(sr);
					// With no resolver, the reader does not fetch external entities or DTDs
					// referenced by the downloaded document.
					reader.XmlResolver = null;
					XmlDocument doc = new XmlDocument();
					doc.Load(reader);

					TreeViewDaloFactory tvdf = TreeViewDaloFactory.Instance(doc);
					// Pages are filtered by the UI thread's two-letter culture name, for example
					// "de", and by the marker "5", which loadDaloNodes also treats as meaning a
					// top-level page.
					List<TreeViewDalo> tvdList = tvdf.GetRelevantTreeNodes((string)System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName, "5");
					// drNodeSettingsDalo is only set when CreateArchiveTree ran with needShowComps
					// true; the top-level pages are placed under that row.
					this.loadDaloNodes(tvdList, (int)this.drNodeSettingsDalo["id"], addr.ToString());
					// Resources are released in the same order here as in the catch block.
					httpWReq.Abort();
					reader.Close();
					sr.Close();
					httpWResp.Close();
				}
				catch (Exception ex)
				{
					if (httpWReq != null)
					{
						httpWReq.Abort();
					}
					if (reader != null)
					{
						reader.Close();
					}
					if (sr != null)
					{
                        sr.Close();
					}
					if (httpWResp != null)
					{
						httpWResp.Close();
					}
					log.Warn("File http:" + addr + "/" + "xml/treeview.xml" + " couldn't be found." + ex.Message, ex);
				}
			}
			else
			{
				// check if configModule plugin has already started
				if (this.configModule == null)
				{
					// The module is resolved from the network once and kept in the field for later
					// calls.
					this.configModule = (IConfigModule)this.Net.GetNode(typeof(IConfigModule));
                }

				// If the module is already active, the handler runs directly, because no
				// StatusChanged event would report a state that already holds.
				if (this.configModule.IsActive)
				{
					this.configModule_StatusChanged(this, new StatusChangedArgs(true));
				}

				// The handler is removed first so that it stays subscribed only once.
				this.configModule.StatusChanged -= new RemotingEventHandler(configModule_StatusChanged);
				this.configModule.StatusChanged += new RemotingEventHandler(configModule_StatusChanged);
			}
			
			// One row and one info object per entry of allInverters, all under the inverter
			// settings group.
			DataRow[] drArrInverters = new DataRow[allInverters.Count];
			LnTreeInfoObject[] LnTreeInfoObjectInverters = new LnTreeInfoObject[allInverters.Count];

			Torvavel.Solar.DatCom.Utils.DeviceFactory df;
			try
			{
				// A missing or unreadable Devices.xml leaves df null. Inverter rows are still
				// added, but without node text.
				ResourceXML.InitializeResources();
				df = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
			}
			catch (Exception ex)
			{

				df = null;
				log.Error("File Devices.xml could not be found" + ex.Message,ex);
			}
			  

			Device purDev = null;
			int i = 0;
			// i keeps the array slot in step with the position in allInverters.
			foreach (LnNodeInfo lnNodeInfo in this.allInverters)
			{
				try
				{
					if (df!= null)
					{
						// If the lookup throws, the catch sets purDev to null, so this inverter
						// gets no node text.
						purDev = df.getDevice(lnNodeInfo.NodeType, lnNodeInfo.DeviceType);

					}
				}
				catch (Exception ex)
				{
					purDev = null;
					log.Error("Device " + lnNodeInfo.NodeType + " " + lnNodeInfo.DeviceType + " could not be found: " + ex.Message,ex);
				}
				
				LnTreeInfoObjectInverters[i] = new LnTreeInfoObject();
				drArrInverters[i] = dsNodeStruct.Tables[0].NewRow();

				if (purDev != null)
				{
					// The shown number is NodeType minus 96, so a node type of 97 is shown as
					// inverter 1.
					LnTreeInfoObjectInverters[i].SetTreeViewItemNodeText(
						string.Format(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Wr"), lnNodeInfo.NodeType - 96, purDev.Name));
				}

				LnTreeInfoObjectInverters[i].SetLnNodeInfo(lnNodeInfo);
				LnTreeInfoObjectInverters[i].SetTreeViewItemColorStyle(ItemStyleStrctrl);
				// The ID is read from the new row before it is added, so the table must hand out
				// the ID in NewRow. The info object and the row share that ID.
				LnTreeInfoObjectInverters[i].SetId((int)drArrInverters[i]["Id"]);
				drArrInverters[i]["parent_id"] = this.drNodeSettingsInverter["id"];
				drArrInverters[i]["ITreeInfoObject"] = LnTreeInfoObjectInverters[i];
				
				this.dsNodeStruct.Tables[0].Rows.Add(drArrInverters[i]);
				i++;
			}


			// The string control group and its children are only added when a string control is
			// among the current network nodes.
			if (NetContainesStrctrl(ArrayList.Adapter(net.Nodes)))
			{
				this.drNodeSettingsStrctrl = this.dsNodeStruct.Tables[0].NewRow();
				GeneralTreeInfoObject GeneralTreeInfoObjectStrctrl = new GeneralTreeInfoObject();
				GeneralTreeInfoObjectStrctrl.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Strctrl"));
				GeneralTreeInfoObjectStrctrl.SetTreeViewItemColorStyle(ItemStyleStrctrl1);
				GeneralTreeInfoObjectStrctrl.SetId((int)this.drNodeSettingsStrctrl["ID"]);
				this.drNodeSettingsStrctrl["parent_id"] = this.drNodeSettings["id"];
				this.drNodeSettingsStrctrl["ITreeInfoObject"] = GeneralTreeInfoObjectStrctrl;
				this.dsNodeStruct.Tables[0].Rows.Add(this.drNodeSettingsStrctrl);

				DataRow[] drArrStrctrl = new DataRow[allStrctrls.Count];
				LnTreeInfoObject[] LnTreeInfoObjectStrctrl = new LnTreeInfoObject[allStrctrls.Count];

				int j = 0;
				foreach (StrctrlSubNT strctrl in allStrctrls)
				{
					drArrStrctrl[j] = this.dsNodeStruct.Tables[0].NewRow();
					LnTreeInfoObjectStrctrl[j] = new LnTreeInfoObject();
					LnTreeInfoObjectStrctrl[j].SetTreeViewItemNodeText(string.Format(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Strctrldevice"), strctrl.SubNT));
					LnTreeInfoObjectStrctrl[j].SetTreeViewItemColorStyle(ItemStyleStrctrl);
					// The main node info carries the STRCTRL node type; the sub-node info carries
					// the device's own sub number. Both use the device's type byte.
					LnTreeInfoObjectStrctrl[j].SetLnNodeInfo ( new LnNodeInfo( (byte)Torvavel.LocalNetV3.Shared.NodeType.STRCTRL, (byte)strctrl.DeviceType_));
					LnTreeInfoObjectStrctrl[j].SetLnSubNodeInfo(new LnNodeInfo((byte)strctrl.SubNT, (byte)strctrl.DeviceType_));
					LnTreeInfoObjectStrctrl[j].SetId((int)drArrStrctrl[j]["ID"]);
					drArrStrctrl[j]["parent_id"] = this.drNodeSettingsStrctrl["id"];
					drArrStrctrl[j]["ITreeInfoObject"] = LnTreeInfoObjectStrctrl[j];

					this.dsNodeStruct.Tables[0].Rows.Add(drArrStrctrl[j]);
					j++;
				}
			}

			// The sensor group exists only with at least one sensor card. Cards are numbered
			// NodeType minus 51, so type 52 shows as 1.
			if (this.allSensorcards.Count > 0)
			{
				GeneralTreeInfoObject GeneralTreeInfoObjectSensor = new GeneralTreeInfoObject();
				this.drNodeSettingsSensor = this.dsNodeStruct.Tables[0].NewRow();
				GeneralTreeInfoObjectSensor.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Sensor"));
				GeneralTreeInfoObjectSensor.SetTreeViewItemColorStyle(ItemStyleStrctrl1);
				GeneralTreeInfoObjectSensor.SetId((int)this.drNodeSettingsSensor["ID"]);
				this.drNodeSettingsSensor["parent_id"] = this.drNodeSettings["id"];
				this.drNodeSettingsSensor["ITreeInfoObject"] = GeneralTreeInfoObjectSensor;

				this.dsNodeStruct.Tables[0].Rows.Add(this.drNodeSettingsSensor);
				
				DataRow[] drArrSensor = new DataRow[allSensorcards.Count];
								
				LnTreeInfoObject[] LnTreeInfoObjectSensor = new LnTreeInfoObject[allSensorcards.Count];

				int k = 0;

				foreach (LnNodeInfo lnNodeInfo in this.allSensorcards)
				{
					drArrSensor[k] = this.dsNodeStruct.Tables[0].NewRow();
					LnTreeInfoObjectSensor[k] = new LnTreeInfoObject();
					LnTreeInfoObjectSensor[k].SetTreeViewItemNodeText(string.Format(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Sk"), lnNodeInfo.NodeType - 51));
					LnTreeInfoObjectSensor[k].SetTreeViewItemColorStyle(ItemStyleStrctrl);
					LnTreeInfoObjectSensor[k].SetLnNodeInfo(lnNodeInfo);
					// Of the live device leaves in this method, only the sensor cards also get the
					// PV system.
					LnTreeInfoObjectSensor[k].SetDBPVSystem(this.pvSystem);
					LnTreeInfoObjectSensor[k].SetId((int)drArrSensor[k]["ID"]);
					drArrSensor[k]["parent_id"] = this.drNodeSettingsSensor["id"];
					drArrSensor[k]["ITreeInfoObject"] = LnTreeInfoObjectSensor[k];
					this.dsNodeStruct.Tables[0].Rows.Add(drArrSensor[k]);
					k++;
				}
			}
			
			// Display devices are numbered NodeType minus 32, so type 33 shows as display 1.
			if (this.allPublicDisplays.Count > 0)
			{
				this.drNodeSettingsPublicDisplay = this.dsNodeStruct.Tables[0].NewRow();
				GeneralTreeInfoObject GeneralTreeInfoObjectPublicDisplay = new GeneralTreeInfoObject();
				GeneralTreeInfoObjectPublicDisplay.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.PublicDisplay"));
				GeneralTreeInfoObjectPublicDisplay.SetTreeViewItemColorStyle(ItemStyleStrctrl1);
				GeneralTreeInfoObjectPublicDisplay.SetId((int)this.drNodeSettingsPublicDisplay["ID"]);
				this.drNodeSettingsPublicDisplay["parent_id"] = this.drNodeSettings["id"];
				this.drNodeSettingsPublicDisplay["ITreeInfoObject"] = GeneralTreeInfoObjectPublicDisplay;
				this.dsNodeStruct.Tables[0].Rows.Add(this.drNodeSettingsPublicDisplay);

				int z = 0;
				
				DataRow[] drArrPublicDisplay = new DataRow[allPublicDisplays.Count];
				LnTreeInfoObject[] LnTreeInfoObjectPublicDisplay = new LnTreeInfoObject[allPublicDisplays.Count];

				foreach (LnNodeInfo lnNodeInfo in this.allPublicDisplays)
				{
					drArrPublicDisplay[z] = this.dsNodeStruct.Tables[0].NewRow();
					LnTreeInfoObjectPublicDisplay[z] = new LnTreeInfoObject();
					LnTreeInfoObjectPublicDisplay[z].SetTreeViewItemNodeText(string.Format(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.PublicDisplayDevice"), lnNodeInfo.NodeType - 32));
					LnTreeInfoObjectPublicDisplay[z].SetLnNodeInfo(lnNodeInfo);
					LnTreeInfoObjectPublicDisplay[z].SetTreeViewItemColorStyle(ItemStyleStrctrl);
					LnTreeInfoObjectPublicDisplay[z].SetId((int)drArrPublicDisplay[z]["ID"]);
					drArrPublicDisplay[z]["parent_id"] = this.drNodeSettingsPublicDisplay["id"];
					drArrPublicDisplay[z]["ITreeInfoObject"] = LnTreeInfoObjectPublicDisplay[z];
					this.dsNodeStruct.Tables[0].Rows.Add(drArrPublicDisplay[z]);
					z++;
				}
			}
			
			// The tree control is only refilled when the datalogger ID does not start with "252"
			// and a password is required. Otherwise the rows are added to the table but the
			// control is not refilled here.
			if (!this.PvSystem.DataloggerID.StartsWith("252") && !this.NoPasswordRequired)
			{
				this._dataProvider = new DataProviderDatabase();

				// A new provider is bound on each fill, so the control reads the current table.
				this._dataProvider.DataTable = dsNodeStruct.treeview_data;
				this.treeNavigateMain.DataSource = this._dataProvider;

				// Fill runs between SuspendUpdate and ResumeUpdate, so the control updates once
				// after all rows are loaded.
				this.treeNavigateMain.SuspendUpdate();
				this.treeNavigateMain.Fill();
				this.treeNavigateMain.ResumeUpdate();

				// Re-expands nodes by name. A name that is not found yields null, and the
				// exception from Expand is swallowed, as are all other failures, so the rest of
				// the names are still tried.
				foreach (string nodeName in this.expandedNodes)
				{
					TreeNodeBase node = (TreeNodeBase)this.treeNavigateMain.FindNode(nodeName, TreeNodeCriteria.Name);
					try
					{
						node.Expand();
					}
					catch
					{
					}
				}
			}
			
		}

		/// <summary>
		/// Public entry point. It takes the same path as the event handler, including the move to
		/// the UI thread.
		/// </summary>
		public void ReloadTree()
		{
			this.tree_reload(this, new EventArgs());
		}

		/// <summary>
		/// The fct. reloads the tree of a live site (if necessary) 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tree_reload(object sender, EventArgs e)
		{
			// Called from another thread, the handler re-posts itself to the UI thread with
			// BeginInvoke and returns at once, so the rebuild runs later.
			if (this.InvokeRequired)
			{
				BeginInvoke(new EventHandler(tree_reload), new object[] { sender, e });
				return;
			}

			try
			{
				LnNodeInfo[] lnnodes = this.net.Nodes;
				// Nodes are sorted ascending by NodeType before OnNodeActive handles them.
				Array.Sort(lnnodes, new ObjectComparer(new string[] { "NodeType" }));

				this.OnNodeActive(lnnodes);
			}
			catch (Exception)
			{
				// Any failure while reading or handling the live nodes rebuilds the tree from the
				// database, with component nodes shown.
				this.CreateArchiveTree(true);
			}
		}
		
		/// <summary>
		/// The fct. creates the dalo nodes 
		/// </summary>
		/// <param name="listDalo">list of dalo nodes</param>
		/// <param name="parent">parent id of the dalo nodes</param>
		/// <param name="ipAddress">ip address</param>
		private void loadDaloNodes(List<TreeViewDalo> listDalo, int parent, string ipAddress)
		{
            LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle ItemStyleDALO = this.GetColorStyle(2);

			DataRow[] drArr = new DataRow[listDalo.Count];
			TreeViewXmlInfoObject[] TreeViewXmlInfoObject = new TreeViewXmlInfoObject[listDalo.Count];

			int i = 0;
			// Entries are handled in list order, so a page can only find its parent among the
			// entries before it.
			foreach (TreeViewDalo dalo in listDalo)
			{
				drArr[i] = this.dsNodeStruct.Tables[0].NewRow();
				TreeViewXmlInfoObject[i] = new TreeViewXmlInfoObject();
				TreeViewXmlInfoObject[i].IpAddress = ipAddress;
				// The info object keeps the XML id, not the row ID. The parent search below
				// matches on this id.
				TreeViewXmlInfoObject[i].SetId(Convert.ToInt32(dalo.Id));
				TreeViewXmlInfoObject[i].SetTreeViewItemNodeText(dalo.NodeText);				
				TreeViewXmlInfoObject[i].SetTreeViewItemColorStyle(ItemStyleDALO);
				TreeViewXmlInfoObject[i].SetLink(dalo.Link);			

				// A parent of 5 marks a top-level page, which goes directly under the given parent
				// row.
				if (dalo.Parent != 5)
				{
					int iIndex = 0;
					// The last earlier entry with a matching id wins. If none matches, iIndex
					// stays 0 and the page goes under the first entry's row. Example: A (Id 10,
					// Parent 5) goes under parent; B (Id 11, Parent 10) finds A at j = 0 and takes
					// A's row ID.
					for (int j = 0; j < i; j++)
					{
						if (TreeViewXmlInfoObject[j].GetId() == Convert.ToInt32(dalo.Parent))
						{
							iIndex = j;
						}
						
					}
					// The parent is stored as the matched entry's row ID, because parent_id links
					// rows, not XML ids.
					TreeViewXmlInfoObject[i].SetParentId((int)drArr[iIndex]["ID"]);
					drArr[i]["parent_id"] = drArr[iIndex]["ID"];
				}
				else
				{
					TreeViewXmlInfoObject[i].SetParentId(parent);
					drArr[i]["parent_id"] = parent;
				}

				drArr[i]["ITreeInfoObject"] = TreeViewXmlInfoObject[i];

				this.dsNodeStruct.Tables[0].Rows.Add(drArr[i]);

				i++;
			}
		}

		/// <summary>
		/// The fct. creates the archive nodes 
		/// </summary>
		/// <param name="needShowComps">need the user to see the components of his pv system</param>
        private void CreateArchiveTree(bool needShowComps)
		{
            // Shows the connection toolbar. Download stays disabled while the connect, disconnect
            // and download buttons are visible.
            toolStrip3.Visible = true;

            this.toolStripBtnDownload.Enabled = false;

            this.toolStripBtnConnect.Visible = true;
            this.toolStripBtnDisconnect.Visible = true;
            this.toolStripBtnDownload.Visible = true;

			DBTreeInfoObject DBTreeInfoObjectPV = new DBTreeInfoObject();
            Torvavel.Solar.DatCom.Resource.ResourceText.InitializeResources();

            // A new data set drops every row of an earlier build. Settings nodes from
            // CreateSettingsTreeView must be appended again after this call.
            this.dsNodeStruct = new DataSet1();
			LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle ItemStyleDB = this.GetColorStyle(0);
            LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle ItemStyleGroup = this.GetColorStyle(1);
            LidorSystems.IntegralUI.Lists.Style.ListItemColorStyle ItemStyleDevice = this.GetColorStyle(2);

            // root node is pvSystem . 
            this.drNodePvSystem = this.dsNodeStruct.Tables[0].NewRow();

            DBTreeInfoObjectPV.SetTreeViewItemColorStyle(ItemStyleDB);
            DBTreeInfoObjectPV.SetTreeViewItemNodeText(this.PvSystem.Name);
            DBTreeInfoObjectPV.SetDBPVSystem(this.PvSystem);
            try
            {
                // A failure to build the channel list is only logged; the node is still added,
                // without channels.
                DBTreeInfoObjectPV.SetChannelList(this.PvSystem.InverterDevices, 0, "sum");
            }
            catch (Exception dbException)
            {
                log.Error(dbException.Message);
            }
            DBTreeInfoObjectPV.SetId((int)this.drNodePvSystem["ID"]);
            DBTreeInfoObjectPV.SetParentId(-1);
			DBTreeInfoObjectPV.SetBold(true);
			// The status bar shows the PV system name.
			this.statusBarPanel2.Text = this.PvSystem.Name;

            // Roots use parent_id -1: the PV system, "actual", "archive" and "settings".
            this.drNodePvSystem["parent_id"] = -1;
            this.drNodePvSystem["ITreeInfoObject"] = DBTreeInfoObjectPV;
            this.dsNodeStruct.Tables[0].Rows.Add(this.drNodePvSystem);

            // "actual"
            this.drNodeActual = this.dsNodeStruct.Tables[0].NewRow();

            GeneralTreeInfoObject GeneralTreeInfoObjectActual = new GeneralTreeInfoObject();
            GeneralTreeInfoObjectActual.SetTreeViewItemColorStyle(ItemStyleDB);
            GeneralTreeInfoObjectActual.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Aktuell"));
            GeneralTreeInfoObjectActual.SetParentId(-1);
            GeneralTreeInfoObjectActual.SetDBPVSystem(this.pvSystem);
            GeneralTreeInfoObjectActual.SetParentId(-1);
            GeneralTreeInfoObjectActual.SetId((int)this.drNodeActual["ID"]);

            this.drNodeActual["parent_id"] = -1;
            this.drNodeActual["ITreeInfoObject"] = GeneralTreeInfoObjectActual;
            this.dsNodeStruct.Tables[0].Rows.Add(this.drNodeActual);

            // The "show components" entry goes under "actual" only when needShowComps is true.
            if (needShowComps)
            {
                GeneralTreeInfoObject GeneralTreeInfoObjectPVComp = new GeneralTreeInfoObject();

                // "show components"
                DataRow dr3 = this.dsNodeStruct.Tables[0].NewRow();

                GeneralTreeInfoObjectPVComp.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("ShowComponents"));
                GeneralTreeInfoObjectPVComp.SetTreeViewItemColorStyle(ItemStyleGroup);
                GeneralTreeInfoObjectPVComp.SetDBPVSystem(this.pvSystem);
                GeneralTreeInfoObjectPVComp.SetId((int)dr3["ID"]);
                GeneralTreeInfoObjectPVComp.SetParentId((int)this.drNodeActual["ID"]);

                dr3["parent_id"] = (int)this.drNodeActual["ID"];
                dr3["ITreeInfoObject"] = GeneralTreeInfoObjectPVComp;
                this.dsNodeStruct.Tables[0].Rows.Add(dr3);
            }

            // "archive"
			DataRow dr = this.dsNodeStruct.Tables[0].NewRow();

			// The archive root is the parent of the inverter and sensor groups added further down.
			DBTreeInfoObject tioArchive = new DBTreeInfoObject();
			tioArchive.SetTreeViewItemColorStyle(ItemStyleDB);
			tioArchive.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Archive"));
			tioArchive.SetId((int)dr["ID"]);
			try
			{
				tioArchive.SetChannelList(this.PvSystem.InverterDevices, 0, "sum");
			}
			catch (Exception dbException)
			{
				log.Error(dbException.Message);
			}
			tioArchive.SetDBPVSystem(this.PvSystem);
			tioArchive.SetParentId(-1);

			dr["parent_id"] = -1;
			dr["ITreeInfoObject"] = tioArchive;
			this.dsNodeStruct.Tables[0].Rows.Add(dr);

            // "settings"
			this.drNodeSettings = this.dsNodeStruct.Tables[0].NewRow();

			// drNodeSettings stays in a field, because CreateSettingsTreeView hangs its groups
			// under it.
			GeneralTreeInfoObject GeneralTreeInfoObjectSettings = new GeneralTreeInfoObject();
			GeneralTreeInfoObjectSettings.SetTreeViewItemColorStyle(ItemStyleDB);
			GeneralTreeInfoObjectSettings.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Settings"));
			GeneralTreeInfoObjectSettings.SetParentId(-1);
			GeneralTreeInfoObjectSettings.SetId((int)this.drNodeSettings["ID"]);
			GeneralTreeInfoObjectSettings.SetParentId(-1);

			this.drNodeSettings["parent_id"] = -1;
			this.drNodeSettings["ITreeInfoObject"] = GeneralTreeInfoObjectSettings;
            this.dsNodeStruct.Tables[0].Rows.Add(this.drNodeSettings);

            // "system monitoring"
			DataRow drSystemMonitoring = this.dsNodeStruct.Tables[0].NewRow();

			GeneralTreeInfoObject GeneralTreeInfoObjectSystemMonitoring = new GeneralTreeInfoObject();
			GeneralTreeInfoObjectSystemMonitoring.SetTreeViewItemColorStyle(ItemStyleGroup);
			GeneralTreeInfoObjectSystemMonitoring.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("SystemMonitoring"));
			GeneralTreeInfoObjectSystemMonitoring.SetDBPVSystem(this.pvSystem);
            GeneralTreeInfoObjectSystemMonitoring.SetParentId((int)this.drNodeSettings["ID"]);
            GeneralTreeInfoObjectSystemMonitoring.SetId((int)drSystemMonitoring["ID"]);
            GeneralTreeInfoObjectSystemMonitoring.SetParentId((int)this.drNodeSettings["ID"]);

			drSystemMonitoring["parent_id"] = this.drNodeSettings["ID"];
			drSystemMonitoring["ITreeInfoObject"] = GeneralTreeInfoObjectSystemMonitoring;
			this.dsNodeStruct.Tables[0].Rows.Add(drSystemMonitoring);



			// The datalogger and inverter settings groups exist only with needShowComps.
			// CreateSettingsTreeView reads both fields.
			if (needShowComps)
			{
				// "dalo"
				this.drNodeSettingsDalo = this.dsNodeStruct.Tables[0].NewRow();

				GeneralTreeInfoObject GeneralTreeInfoObjectDaloSettings = new GeneralTreeInfoObject();
				GeneralTreeInfoObjectDaloSettings.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("Datalogger"));
				GeneralTreeInfoObjectDaloSettings.SetTreeViewItemColorStyle(ItemStyleGroup);
				GeneralTreeInfoObjectDaloSettings.SetDBPVSystem(this.pvSystem);
				GeneralTreeInfoObjectDaloSettings.SetId((int)this.drNodeSettingsDalo["ID"]);
				GeneralTreeInfoObjectDaloSettings.SetParentId( (int)this.drNodeSettings["id"]);

				this.drNodeSettingsDalo["parent_id"] = this.drNodeSettings["id"];
				this.drNodeSettingsDalo["ITreeInfoObject"] = GeneralTreeInfoObjectDaloSettings;

				this.dsNodeStruct.Tables[0].Rows.Add(this.drNodeSettingsDalo);
								
                // "inverter"
				GeneralTreeInfoObject GeneralTreeInfoObjectInv = new GeneralTreeInfoObject();

				this.drNodeSettingsInverter = this.dsNodeStruct.Tables[0].NewRow();

				GeneralTreeInfoObjectInv.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Inverter"));
				GeneralTreeInfoObjectInv.SetTreeViewItemColorStyle(ItemStyleGroup);
				GeneralTreeInfoObjectInv.SetDBPVSystem(this.pvSystem);
				GeneralTreeInfoObjectInv.SetParentId((int)this.drNodeSettings["id"]);
				GeneralTreeInfoObjectInv.SetId((int)this.drNodeSettingsInverter["ID"]);
				GeneralTreeInfoObjectInv.SetParentId((int)this.drNodeSettings["id"]);

				this.drNodeSettingsInverter["parent_id"] = this.drNodeSettings["id"];
				this.drNodeSettingsInverter["ITreeInfoObject"] = GeneralTreeInfoObjectInv;
				this.dsNodeStruct.Tables[0].Rows.Add(this.drNodeSettingsInverter);
			} 
				
			// Database device nodes go under the archive root, and only when the PV system has
			// devices.
			if (this.PvSystem.Devices.Count > 0)
			{
                // These hold the row IDs of the two groups. If a group is not created, its ID
                // stays 0 and the device rows point to parent_id 0.
                int drIDInverter = 0;
                int drIDSensorcard = 0;

            /////// Inverter devices //////

            if (DBContainsDevice(this.PvSystem.Devices, (int)NodeType.INVERTER, (int)NodeType.INVERTER + 100 - 1))
            {
					// Inverter device
					DBTreeInfoObject DBTreeInfoObjectInverter = new DBTreeInfoObject();
					// This group is only built when a device's type falls in INVERTER to INVERTER
					// + 99.
					DBTreeInfoObjectInverter.SetTreeViewItemColorStyle(ItemStyleGroup);
					DBTreeInfoObjectInverter.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Inverter"));
					try
					{
						DBTreeInfoObjectInverter.SetChannelList(this.PvSystem.InverterDevices, 0, "sum");
					}
					catch (Exception dbException)
					{
						log.Error(dbException.Message);
					}
					DBTreeInfoObjectInverter.SetDBPVSystem(this.PvSystem);

					DataRow drInverter = this.dsNodeStruct.Tables[0].NewRow();
                    // The group's row ID is kept for the inverter device rows below.
                    drIDInverter = (int)drInverter["ID"];
					DBTreeInfoObjectInverter.SetId((int)drInverter["ID"]);
					DBTreeInfoObjectInverter.SetParentId((int)dr["ID"]);

					drInverter["parent_id"] = dr["ID"];
					drInverter["ITreeInfoObject"] = DBTreeInfoObjectInverter;
					this.dsNodeStruct.Tables[0].Rows.Add(drInverter);
            }			
                /////// Sensors //////
				if (DBContainsDevice(this.PvSystem.Devices, (int)NodeType.SENSORCARD, (int)NodeType.SENSORCARD + 10-1))
				{
					/// Sensor group ///
					GeneralTreeInfoObject GeneralTreeInfoObjectSensor = new GeneralTreeInfoObject();
					// This group is only built for types SENSORCARD to SENSORCARD + 9.
					GeneralTreeInfoObjectSensor.SetTreeViewItemColorStyle(ItemStyleGroup);
					GeneralTreeInfoObjectSensor.SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Sensor"));		
					
                                            DataRow drSensor = this.dsNodeStruct.Tables[0].NewRow();
                                            drIDSensorcard = (int)drSensor["ID"];
					

					GeneralTreeInfoObjectSensor.SetId((int)drSensor["ID"]);
                                            GeneralTreeInfoObjectSensor.SetParentId((int)dr["ID"]);

                                            drSensor["parent_id"] = dr["ID"];
					drSensor["ITreeInfoObject"] = GeneralTreeInfoObjectSensor;
					this.dsNodeStruct.Tables[0].Rows.Add(drSensor);
				}

                int iCount = 0;

                IList<DBDevice> lDBDevice;
                try
                {
                    lDBDevice = this.PvSystem.InverterDevices;
                }
                catch (Exception)
                {
                    // If the inverter list can't be read, the method returns here. The tree
                    // control is then not rebound to the new data set.
                    return;
                }

                DataRow[] drArr = new DataRow[lDBDevice.Count];
                DBTreeInfoObject[] dbTioArr = new DBTreeInfoObject[lDBDevice.Count];

                try
                {
                    // Only devices with a "sum" channel description for channel 0 get a node.
                    // iCount advances for every device, so array slots match list positions and
                    // skipped devices leave empty slots.
                    foreach (DBDevice dbDevice in lDBDevice)
                    {
                        if (dbDevice.GetChannelDescription(0, "sum") != null)
                        {

                            drArr[iCount] = this.dsNodeStruct.Tables[0].NewRow();
                            dbTioArr[iCount] = new DBTreeInfoObject();

                            dbTioArr[iCount].SetId((int)drArr[iCount]["ID"]);
                            dbTioArr[iCount].SetParentId(drIDInverter);
                            drArr[iCount]["parent_id"] = drIDInverter;

                            ///Inverter devices
                            dbTioArr[iCount].SetTreeViewItemNodeText(String.Format("{0} {1} - {2}", Torvavel.Solar.DatCom.Resource.ResourceText.GetString("frmMain.Inverter"), dbDevice.NameIndex, dbDevice.DeviceDescription));
                            dbTioArr[iCount].SetChannelList(dbDevice, 0, "sum");
                            dbTioArr[iCount].SetTreeViewItemColorStyle(ItemStyleDevice);

                            drArr[iCount]["ITreeInfoObject"] = dbTioArr[iCount];
                            this.dsNodeStruct.Tables[0].Rows.Add(drArr[iCount]);
                        }
                        iCount++;
                    }
                }
                catch (Exception)
                {
                    // An exception here also returns before the tree is rebound.
                    return;
                }


                /////// Sensor devices //////
                IList<DBChannelDescription> lDBChannelDescription;

                try
                {
				// Channels are queried per sensor device, but every "sum" channel row goes
				// directly under the sensor group, not under its device.
				foreach (DBDevice dbDevice in this.PvSystem.SensorDevices)
				{
                    lDBChannelDescription =
                        this.daoFactory.GetChannelDescriptionDao().QueryChannelDesc(dbDevice.ID);


                    // The arrays are replaced for each device. Here iCount only advances for "sum"
                    // channels, so the slots are packed.
                    drArr = new DataRow[lDBChannelDescription.Count];
                    dbTioArr = new DBTreeInfoObject[lDBChannelDescription.Count];

                    //SensorDevice
                    iCount = 0;
                    foreach (DBChannelDescription dbCh in lDBChannelDescription)
                    {
						if (dbCh.ChannelLevel.Equals("sum"))
						{
							drArr[iCount] = this.dsNodeStruct.Tables[0].NewRow();
							dbTioArr[iCount] = new DBTreeInfoObject();
							drArr[iCount]["parent_id"] = drIDSensorcard;

							// For the six channel IDs handled, the localized text from ResID is
							// used only while the stored name still equals the listed default; a
							// renamed channel keeps its own name. Other channel IDs get no text
							// here.
							switch (dbCh.ChannelID)
							{
								case 340:
									if (dbCh.Name.Equals("Temperatur 1"))
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString(dbCh.ResID));
									}
									else
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(dbCh.Name);
									}
									break;
								case 341:
									if (dbCh.Name.Equals("Temperatur 2"))
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString(dbCh.ResID));
									}
									else
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(dbCh.Name);
									}
									break;
								case 342:
									if (dbCh.Name.Equals("Einstrahlung"))
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString(dbCh.ResID));
									}
									else
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(dbCh.Name);
									}
									break;
								case 343:
									if (dbCh.Name.Equals("Digital 1"))
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString(dbCh.ResID));
									}
									else
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(dbCh.Name);
									}
									break;
								case 344:
									if (dbCh.Name.Equals("Digital 2"))
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString(dbCh.ResID));
									}
									else
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(dbCh.Name);
									}
									break;
								case 345:
									if (dbCh.Name.Equals("Strom"))
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(Torvavel.Solar.DatCom.Resource.ResourceText.GetString(dbCh.ResID));
									}
									else
									{
										dbTioArr[iCount].SetTreeViewItemNodeText(dbCh.Name);
									}
									break;
							}

							// This node's channel list is just this one channel description.
							dbTioArr[iCount].SetChannelList(dbCh);
							dbTioArr[iCount].SetTreeViewItemColorStyle(ItemStyleDevice);
							dbTioArr[iCount].SetId((int)drArr[iCount]["ID"]);
							dbTioArr[iCount].SetParentId(drIDSensorcard);
							drArr[iCount]["ITreeInfoObject"] = dbTioArr[iCount];
							this.dsNodeStruct.Tables[0].Rows.Add(drArr[iCount]);

							iCount++;
						}
                    }
                }
                }
                catch (Exception)
                {
                    // A failure in the sensor part returns before the rebind, like the inverter
                    // part.
                    return;
                }
            }
			
			// The final bind runs only when no earlier return was taken.
			this._dataProvider = new DataProviderDatabase();

			this._dataProvider.DataTable = dsNodeStruct.treeview_data;
			this.treeNavigateMain.DataSource = this._dataProvider;

			this.treeNavigateMain.SuspendUpdate();
			this.treeNavigateMain.Fill();
			this.treeNavigateMain.ResumeUpdate();
		}

		/// <summary>
		/// The fct. selects start site (after selecting a node in the tree)
		/// </summary>
		private void SelectStartSite()
		{
			//  select node to load start site
			this.treeNavigateMain.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(treeNavigateMain_AfterSelect);
			// The handler is attached only around this assignment. Selecting the first node runs
			// it once to load the start site, and later selections don't reach it through this
			// subscription. The tree must hold at least one node.
			this.treeNavigateMain.SelectedNode = this.treeNavigateMain.Nodes[0];
			this.treeNavigateMain.AfterSelect -= new LidorSystems.IntegralUI.ObjectEventHandler(treeNavigateMain_AfterSelect);  
		}
		#endregion
	}
}
