#region "File Scope Using Directives"


using Torvavel.Solar.DatCom.Database;

using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Utils;

using log4net;

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using System.IO;
using System.Data;
using System.Windows.Forms;

using System.Drawing.Printing;

using System.Net;

using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.LocalNetv3TCP.Client.Interfaces;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.ImportExport;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Properties;

	#endregion

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Mainform for frmSolarAccess
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Fields and Properties

		private const int sqlServerAuth = 2;
		private const byte FirstLevelActual = 1;
		private const byte FirstLevelSettings = 3;
		private const int ROOT_NODE = -1;
		private const int TenSeconds = 10000;
		private const int ThirtySeconds = 30000;
		private const int QuarterOfAnHour = 15;

		private frmDial dial;

		private DataSet1 dsNodeStruct = new DataSet1();
		private DBPVSystem pvSystem;
		private List<string> expandedNodes;
		private bool comesFromBeforeExpand;

		private DataRow drNodePvSystem; // Data of a PVSystem Node
		private DataRow drNodeActual; // Data of a aktual measured values Node
		private DataRow drNodeSettings; // Data of the settings node
		private DataRow drNodeActualInverter; // Data of the Inverternode
		private DataRow drNodeSettingsInverter; //  Datarow with Settings from Inverters
		private DataRow drNodeSettingsSensor; //  Datarow with Settings from SensorCards
		private DataRow drNodeActualStrctrl; // Data of a STRCTRLNODE
		private DataRow drNodeSettingsStrctrl; // Data of a settings STRCTRLNODE
		private DataRow drNodeSettingsPublicDisplay; // Data of the settings PR_DISP Node
        private DataRow drNodeSettingsDalo; // Data of a settings DataLogger Node

		private DataProviderDatabase _dataProvider;

		private LnClientServices lnClient;
		private ILnServer server;
		private ILnNet net;
		private ISolarAccessPlugin node;

		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ImageList imageList1;
		private Uri uri;
		private IPAddress addr;
		private ISecuredTcpClientService tcpClientService;
		private ISecuredTcpClient tcpClient;
		private List<DBPVSystem> AllPVSystems;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem energiereportÖffnenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem servicemailÖffnenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportierenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem druckenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem hilfeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem rolandToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem benderToolStripMenuItem;
		private bool BtnStartClicked;
		private bool BtnAdminClicked;
		private bool BtnParkClicked;
		private bool BtnSystemClicked;
		private System.Windows.Forms.Timer timerPasswordRetry;
		private LnNodeInfo[] NodesBeforeBusConfigChanges;
		private static CultureInfo cInfo;
		private System.Windows.Forms.ToolStripMenuItem importierenToolStripMenuItem;
		private System.Windows.Forms.OpenFileDialog openFileDialogImport;
		private Settings userSettings;
		private System.Windows.Forms.Timer timerAutoDownload;
		private string conComment;
		private bool AutoDownloadActive;
		private bool AutoDownloadNecessary;
		private DateTime downloadDate;
		private System.Windows.Forms.Timer timerTimeoutConnect;
		private int downloadCount;
		private IConfigModule configModule;
		private IConfigurationDialog configDialog;
		public bool MessagModem;
		private frmConnecting ConnectingToNet;
		private bool SysInstall;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripButton toolStripBtnDataExport;
		private System.Windows.Forms.ToolStripComboBox toolStripCboLanguage;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripBtnStart;
		private System.Windows.Forms.ToolStripButton toolStripBtnAdministration;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownBtnSystem;
		private System.Windows.Forms.ToolStripButton toolStripBtnPark;
		private System.Windows.Forms.ToolStrip toolStrip3;
		private System.Windows.Forms.ToolStripButton toolStripBtnConnect;
		private System.Windows.Forms.ToolStripButton toolStripBtnDisconnect;
		private System.Windows.Forms.ToolStripButton toolStripBtnDownload;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownBtnSystems;
		private System.Windows.Forms.ToolStripMenuItem anlageAnlegeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem anlageBearbeitenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem anlageLöschenToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton toolStripBtnTotalView;
		private System.Windows.Forms.ToolStripButton toolStripBtnCompare;
		private System.Windows.Forms.Panel panel2;
		private TreeViewStrategy treeNavigateMain;
		private System.Windows.Forms.Label lblSolarAccess;
		private System.Windows.Forms.WebBrowser webBrowser1;
		private System.Windows.Forms.ToolStripMenuItem startseiteBearbeitenToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton toolStripBtnStartsite;
		private bool wasOnline;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemHelp;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemWWW;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemInfo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private bool ComesFromConfigModule;
		private bool SaveSystemWasOkay;
		private System.Windows.Forms.ContextMenuStrip Löschen;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
		public ConfigModuleObject cModuleObject;
		private System.Windows.Forms.OpenFileDialog openFileDialogEnergyReport;
		private DateTime ManualDownlodDate;
		private bool SettingsNodeClicked;
		private bool TreeViewHasChanged;
		private TreeNodeDatabase NodeToDelete;
		private bool ServiceLedAvailable;
		private System.Windows.Forms.ToolStripMenuItem datenexportInsMSExcelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem datenexportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importVonIGAccessDatenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importVonDatenSolaraccessOderSolarwebToolStripMenuItem;
		private string userpasswordBC;
		private ListBoxNode ListBoxItemToDelete;
		private bool AutoDownloadIsRunning;

		private ArrayList allStrctrls = new ArrayList();
		private readonly ArrayList allSensorcards = new ArrayList();
		private readonly ArrayList allPublicDisplays = new ArrayList();
		private readonly ArrayList allInverters = new ArrayList();

		private readonly List<ListBox> ListBoxNodes = new List<ListBox>(); // For LNConfig

		private bool initialBuildUp = true; // is used only to initialise comparing needed in Event OnBusConfigChanged

		private List<ItemChangedArgs> configModuleValues = new List<ItemChangedArgs>(); // Is used to save all the parameters, wich are set in the configModule


		private readonly NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
		private readonly List<DBAutoDownload> downloads = new List<DBAutoDownload>(); // AutoDownload

		private bool NoPasswordRequired = true; // AutoDownload

		/// <summary>
		/// Gets or sets a value indicating whether [B TN system clicked].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [B TN system clicked]; otherwise, <c>false</c>.
		/// </value>
		public bool BtnSystemClicked_
		{
			get
			{
				return BtnSystemClicked;
			}
			set
			{
				BtnSystemClicked = value;
			}
		}

		/// <summary>
		/// Gets or sets the manual download date_.
		/// </summary>
		/// <value>The manual download date_.</value>
		public DateTime ManualDownlodDate_
		{
			get
			{
				return ManualDownlodDate;
			}
			set
			{
				ManualDownlodDate = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance [save system was okay_].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [save system was okay_]; otherwise, <c>false</c>.
		/// </value>
		public bool SaveSystemWasOkay_
		{
			get
			{
				return SaveSystemWasOkay;
			}
			set
			{
				SaveSystemWasOkay = value;
			}
		}

		private readonly List<ExtendedAutoDownload> eAutoDownload = new List<ExtendedAutoDownload>(); // For AutoDownload, because you need more informations about a node

		/// <summary>
		/// IP Address
		/// </summary>
		/// <value>The IP Address</value>
		public IPAddress IPAddress
		{
			get
			{
				return addr;
			}
			set
			{
				addr = value;
			}
		}

		/// <summary>
		/// Gets or sets the pv system.
		/// </summary>
		/// <value>The pv system.</value>
		public DBPVSystem PvSystem
		{
			get
			{
				return pvSystem;
			}
			set
			{
				pvSystem = value;
			}
		}

		/// <summary>
		/// Gets or sets the treeView.
		/// </summary>
		/// <value>The treeView.</value>
		public TreeViewStrategy TreeNavigateMain
		{
			get
			{
				return treeNavigateMain;
			}
			set
			{
				treeNavigateMain = value;
			}
		}

		/// <summary>
		/// Sets the download date.
		/// </summary>
		/// <value>The download date.</value>
		public DateTime DownloadDate
		{
			set
			{
				downloadDate = value;
			}
		}

		/// <summary>
		/// Returns current LN Net
		/// </summary>
		/// <value></value>
		public ILnNet Net
		{
			get
			{
				return net;
			}
		}

		/// <summary>
		/// Returns current SolarAccess Node
		/// </summary>
		/// <value></value>
		public ISolarAccessPlugin Node
		{
			get
			{
				return node;
			}
		}

		private string msgText = "";

		private bool DropDownClosed = true;
		#endregion
		#region private methods

		/// <summary>
		/// Initializes a new instance of the <see cref="frmMain"/> class.
		/// </summary>
		public frmMain()
		{
			myInstance = this;
			InitializeComponent();
		}

		/// <summary>
		/// Gets the net from dialing.
		/// </summary>
		/// <param name="dialNet">The dial net.</param>
		/// <param name="dialNode">The dial node.</param>
		/// <param name="dialServer">The dial server.</param>
		public void GetNetFromDialing(ILnNet dialNet, ISolarAccessPlugin dialNode, ILnServer dialServer)
		{
			server = dialServer;
			net = dialNet;
			node = dialNode;
			node_StatusChanged(this, new EventArgs());
		}

		/// <summary>
		/// Runs on the UI thread and handles server arrival and loss. A known IP address selects
		/// the TCP path. Otherwise the uri scheme picks USB, modem (lntapi) or a default local net.
		/// Losing a server that was online disconnects and falls back to the archive tree.
		/// </summary>
		private void lnClient_LocalNetServerChanged(ILnServer lnServer)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new LocalNetServerChangedHandler(lnClient_LocalNetServerChanged), new object[] { lnServer });
				return;
			}

			if (lnServer != null)
			{
				wasOnline = true;

				server = lnServer;

				if (null != addr)
				{
					// The TCP path does not create the net here. The net is created in
					// tcpClient_SecureSocketConnected once the secure socket has been verified,
					// which is why this branch sets no status handler.
					tcpClientService = (ISecuredTcpClientService)lnClient.GetWellKnownObject("TcpClientService");
					tcpClient = tcpClientService.CreateNewClient();
					tcpClient.SecureSocketConnected += tcpClient_SecureSocketConnected;
					try
					{
						// Only the port comes from uri. The host is always addr, so uri must be
						// set whenever addr is.
						tcpClient.ConnectTo(addr.ToString(), uri.Port);
					}
					catch (Exception ex)
					{
						log.Error("Can't parse Ip-Address: " + addr + " " + ex.Message, ex);
					}
				}
				else
					if (null != server)
					{
						try
						{
							if (uri.Scheme.Equals("lnusb"))
								if (conComment.Equals("Datalogger2"))
								{
									IDictionary nli = new ListDictionary();

									nli["BaudRate"] = 230400; // no validation => not possible to check validity

									net = server.GetNet(uri.ToString(), createNetOptsLocal(), nli);
								}
								else
									net = server.GetNet(uri.ToString(), createNetOptsLocal());
							else if (uri.Scheme.Equals("lntapi"))
							{
								// Parameter for accessing the selected modem
								IDictionary nli = new ListDictionary();
								nli["PreSelectedModem"] = conComment;
								net = (ILnNet)server.GetNet(uri.ToString(), createNetOptsRemote(), nli);

								// The current state is shown before ConnectStateChanged is
								// subscribed, so the dial form does not stay blank if no state
								// change follows. dial must be non-null on this path.
								ConnectStateChangedArgs connArg = (ConnectStateChangedArgs)net.GetCurrentConnectState();

								dial.ShowConnectionStatus(connArg.State);

								net.ConnectStateChanged += net_ConnectStateChanged;


							}
							else
								net = server.GetNet(uri.ToString(), createNetOptsLocal());

						}
						catch (Exception ex)
						{
							log.Error("Can't connect to " + uri + " " + ex.Message, ex);
							// Returning here skips the status subscription, so a failed GetNet
							// leaves net unchanged and no node is ever created.
							return;
						}

						// The handler is subscribed before the net is asked whether it is active
						// already: a net that turns active in between still reaches it (it creates
						// the node only once).
						net.StatusChanged += myNet_onStatusChanged;

						if (net.IsActive)
							myNet_onStatusChanged(this, new StatusChangedArgs(true));

					}
			}
			else
			{
				// The wasOnline guard makes sure a repeated null server notification tears down
				// and rebuilds the archive tree only once.
				if (wasOnline)
				{
					wasOnline = false;

					try
					{
						DisconnectLnServer();
					}
					catch
					{
						log.Info("DisconnecLnServer thorows an exception");
					}


					CreateArchiveTree(true);
				}

			}
		}

		private void net_ConnectStateChanged(object sender, EventArgs args)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new RemotingEventHandler(net_ConnectStateChanged), new object[] { sender, args });
				return;
			}

			ConnectStateChangedArgs connArg = (ConnectStateChangedArgs)args;

			dial.ShowConnectionStatus(connArg.State);
		}

		/// <summary>
		/// Creates the net opts remote.
		/// </summary>
		/// <returns></returns>
		private static IDictionary createNetOptsRemote()
		{
			IDictionary netOpts = new ListDictionary();

			netOpts["BusInitTimeout"] = 15000; // prevent rei tap hangup while busconfig initialization

			netOpts["BusInitMsgTimeout"] = 15000;

			netOpts["BusConfigRefreshInterval"] = 7000;

			netOpts["GetDeviceVersionTransferTimeout"] = 5000;
			netOpts["GetDeviceVersionTransferMsgTimeout"] = 5000;

			// higher timeout for reit-tap datalogger[2]
			netOpts["BigDataBlockTimeout"] = 25000; // prevent read errors
			netOpts["BigDataMsgTimeout"] = 25000;
			netOpts["BigDataStartMsgTimeout"] = 25000; // prevent hangup
			netOpts["BigDataStartTimeout"] = 25000; // prevent hangup

			netOpts["ConfigModule.TransferTimeout"] = 5000;

			return netOpts;
		}

		/// <summary>
		/// Creates the net opts local.
		/// </summary>
		/// <returns></returns>
		private static IDictionary createNetOptsLocal()
		{
			IDictionary netOpts = new ListDictionary();

			netOpts["BusInitTimeout"] = 3500; // faster busconfig initialization when no inverters available anymore

			netOpts["BusInitMsgTimeout"] = 3500;

			netOpts["BusConfigRefreshInterval"] = 3000;

			netOpts["GetDeviceVersionTransferTimeout"] = 5000;
			netOpts["GetDeviceVersionTransferMsgTimeout"] = 2000;

			netOpts["BigDataBlockTimeout"] = 15000; // higher timeout for reit-tap datalogger[2]
			netOpts["BigDataMsgTimeout"] = TenSeconds;
			netOpts["BigDataStartMsgTimeout"] = 5000; // prevent hangup
			netOpts["BigDataStartTimeout"] = 6000; // prevent hangup

			return netOpts;
		}

		private void tcpClient_SecureSocketConnected(object sender, EventArgs args)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new RemotingEventHandler(tcpClient_SecureSocketConnected), new object[] { sender, args });
				return;
			}

			LocalNetv3TCP.Common.EvtArgs.ConnectionVerificationFinishedEventArgs e = (LocalNetv3TCP.Common.EvtArgs.ConnectionVerificationFinishedEventArgs)args;

			// The handler detaches itself first, so a repeated verification event cannot create a
			// second net.
			tcpClient.SecureSocketConnected -= tcpClient_SecureSocketConnected;

			if (e.Successful)
			{
				try
				{
					net = tcpClient.CreateSecuredNet(server, createNetOptsRemote());

				}
				catch (Exception)
				{
					DisconnectLnServer();
					toolStripBtnConnect_Click_1(sender, args);
				}
				try
				{
					net.StatusChanged += myNet_onStatusChanged;

					if (net.IsActive)
						myNet_onStatusChanged(this, new StatusChangedArgs(true));
				}
				catch
				{
					log.Info("DisconnecLnServer thorows an exception");
				}
			}
			else
			{
				// When verification fails, the TCP client, the server and the lnClient are all
				// dropped, so the next connect starts from scratch.
				tcpClientService = null;
				tcpClient = null;
				server = null;

				if (null != lnClient)
				{
					lnClient.Dispose();
					lnClient = null;
				}
			}
		}

		private void myNet_BusConfigChanged(object sender, EventArgs args)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new RemotingEventHandler(myNet_BusConfigChanged), new object[] { sender, args });
				return;
			}

			BusConfigChangedArgs busArgs = (BusConfigChangedArgs)args;

			if (false == initialBuildUp)
			{
				// Only a diff of the node sets counts: each node present in just one of the new or
				// previous snapshot is a change. The first event after startup has no previous
				// snapshot, so it only records the nodes and rebuilds nothing.
				List<LnNodeInfo> modifiedNodes = GetModifiedNodes(TurnArrayToGenericList(busArgs.Nodes), TurnArrayToGenericList(NodesBeforeBusConfigChanges));

				if (CheckIfTreeViewMustBeChanged(modifiedNodes))
				{
					LnNodeInfo[] dataloggers = busArgs.Nodes;
					// The nodes are sorted by NodeType before the rebuild. Note that this sorts
					// busArgs.Nodes in place, because the array is not copied, and that sorted
					// array becomes the next snapshot.
					Array.Sort(dataloggers, new ObjectComparer(new[] { "NodeType" }));

					// While an auto download runs, bus changes still update the snapshot but do
					// not rebuild the tree.
					if (AutoDownloadNecessary == false)
					{
						// Both flags are cleared before OnNodeActive so the rebuild is not
						// suppressed after a config module session or a click on the settings
						// node.
						ComesFromConfigModule = false; // Otherwise tryintialiseNode wouldn't start
						SettingsNodeClicked = false;   // In case the user has clicked the settings node, data must be reloaded
						OnNodeActive(dataloggers);
					}
				}
			}
			else
			{
				initialBuildUp = false;
			}

			// The snapshot is stored on every event, including the first and those that change no
			// tree node, so the next diff is always against the latest bus state.
			NodesBeforeBusConfigChanges = busArgs.Nodes;
		}

		/// <summary>
		/// Returns true if any changed node is one the tree shows: NodeType 96..195, 51..60,
		/// 32..41, or exactly 3. Any other node type is ignored, and an empty list gives false.
		/// </summary>
		private static bool CheckIfTreeViewMustBeChanged(IEnumerable<LnNodeInfo> nodeInfo)
		{
			// Are there modified nodes we want to know about?
			foreach (LnNodeInfo node in nodeInfo)
			{
				if ((node.NodeType >= 96 && node.NodeType <= 195) || // Inverter V1 - V255
					(node.NodeType >= 51 && node.NodeType <= 60) || // SensorCard 1 - 10
					(node.NodeType >= 32 && node.NodeType <= 41) || // Public Display 1 - 10
					node.NodeType == 3) // Log.Interface
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Builds the symmetric difference of both collections using Contains, so it relies on the
		/// equality of LnNodeInfo. A node that changed in place counts twice, once from each side.
		/// Both arguments must be non-null.
		/// </summary>
		private static List<LnNodeInfo> GetModifiedNodes(ICollection<LnNodeInfo> newNodes, ICollection<LnNodeInfo> oldNodes)
		{
			List<LnNodeInfo> modifiedNodes = new List<LnNodeInfo>();

			foreach (LnNodeInfo node in newNodes)
			{
				if (oldNodes.Contains(node) == false)
				{
					modifiedNodes.Add(node);
				}
			}

			foreach (LnNodeInfo node in oldNodes)
			{
				if (newNodes.Contains(node) == false)
				{
					modifiedNodes.Add(node);
				}
			}

			return modifiedNodes;
		}

		/// <summary>
		/// Throws on a null array. This matters on the first diff only if initialBuildUp has
		/// already been cleared without a snapshot being stored.
		/// </summary>
		private static List<LnNodeInfo> TurnArrayToGenericList(LnNodeInfo[] array)
		{
			List<LnNodeInfo> nodes = new List<LnNodeInfo>();
			foreach (LnNodeInfo node in array)
			{
				nodes.Add(node);
			}

			return nodes;
		}

		private void myNet_onStatusChanged(object sender, EventArgs args)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new RemotingEventHandler(myNet_onStatusChanged), new object[] { sender, args });
				return;
			}

			StatusChangedArgs statusArgs = (StatusChangedArgs)args;
			// The null check on node means the plugin node is taken from the net only once per
			// connection, even though StatusChanged can fire repeatedly. The connect timeout runs
			// on until the node reports active (node_StatusChanged).
			if (statusArgs.Active && null == node)
			{
				node = (ISolarAccessPlugin)net.GetNode(typeof(ISolarAccessPlugin));
				node.IsPasswordRequired += node_IsPasswordRequired;
				// The password handler is attached before StartPwCheckService so that a password
				// request raised right away is not lost.
				node.StartPwCheckService();

				if (node.IsActive)
					node_StatusChanged(this, new StatusChangedArgs(true));

				node.StatusChanged += node_StatusChanged;
			}
		}

		/// <summary>
		/// Returns true only when the logger accepts the password. On the auto download path, the
		/// stored master password, with trailing spaces trimmed, is tried once and any failure
		/// disconnects. Otherwise the dialog repeats until result 6, until the user cancels
		/// (disconnect), or until result 255 (disconnect and stop).
		/// </summary>
		private bool PasswordCheckNewDalo()
		{
			bool passwordCorrect = false;

			if (AutoDownloadNecessary)
			{
				int result;

				try
				{
					// A null master password throws here: the login has failed as well.
					result = node.DaLoPassword(pvSystem.Masterpassword.TrimEnd(' '));
				}
				catch (Exception)
				{
					result = -1;
				}
				if (result != 6) // 6 = KeyOkPasswordOkay
				{
					try
					{
						DisconnectLnServer();
					}
					catch
					{
						log.Info("DisconnecLnServer throws an exception");
					}
					return false;
				}
				passwordCorrect = true;
			}
			else
			{
				frmCheckPassword fCheck = new frmCheckPassword();
				fCheck.Password = PvSystem.Masterpassword;

				if (!String.IsNullOrEmpty(pvSystem.Masterpassword))
					fCheck.SavePassword = true;

				bool disconnect = false;
				bool timer = false;
				while (!passwordCorrect && !disconnect && !timer)
				{
					if (fCheck.ShowDialog(this) == DialogResult.OK)
					{
						int result;

						try
						{
							result = node.DaLoPassword(fCheck.Password);
						}
						catch (Exception)
						{
							// -1 matches none of the known codes, so after a call failure the loop
							// simply shows the dialog again.
							result = -1;
						}

						if (result == 21) //21 = KeyNokPasswordNok
							MessageBox.Show(ResourceText.GetString("PasswordNotCorrect"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						else if (result == 255) // 255 = KeyUnavailable
						{
							try
							{
								DisconnectLnServer();
							}
							catch
							{
								log.Info("DisconnecLnServer thorows an exception");
							}

							timer = true;
						}
						else if (result == 6) // 6 = KeyOkPasswordOkay
						{
							userpasswordBC = fCheck.Password; // Quick fix for CS-User Password Check

							DBPVSystem pvSys;
							// ID 0 marks a plant not yet saved. A fresh DBPVSystem is used in that
							// case instead of loading it by ID.
							if (PvSystem.ID == 0)
								pvSys = new DBPVSystem();
							else
								pvSys = daoFactory.GetPVSystemDao().GetById(PvSystem.ID, false);

							// A plant that is not being installed is saved to the database right
							// away. During installation only the in-memory record is updated, and
							// it is stored with the plant later.
							if (!SysInstall)
							{ // the password contained in pvSystem maybe incorrect or not set at all
								if (fCheck.SavePassword)
								{
									try
									{
										pvSys.Masterpassword = fCheck.Password;
										NHibernateSessionManager.Instance.BeginTransaction();
										daoFactory.GetPVSystemDao().SaveOrUpdate(pvSys);
										daoFactory.GetPVSystemDao().CommitChanges();
										NHibernateSessionManager.Instance.CommitTransaction();
										// The in-memory copy is updated only after the commit, so
										// a failed save leaves it at its old value.
										PvSystem.Masterpassword = pvSys.Masterpassword;
									}
									catch
									{
										log.Info("PVSystem could not be saved");
									}
								}

							}
							else
							{// this is a new PVSystem
								if (fCheck.SavePassword)
									pvSystem.Masterpassword = fCheck.Password;
							}

							passwordCorrect = true;
						}
					}
					else
					{
						disconnect = true;

						try
						{
							DisconnectLnServer();
						}
						catch (Exception)
						{
							log.Info("DisconnecLnServer thorows an exception");
						}
					}
				}
			}
			return passwordCorrect;
		}

		/// <summary>
		/// Same password flow as PasswordCheckNewDalo, but driven by the node's event. Result 255
		/// here starts a 60 second retry timer instead of disconnecting. A failed save or
		/// disconnect returns silently.
		/// </summary>
		private void node_IsPasswordRequired(object sender, EventArgs args)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new RemotingEventHandler(node_IsPasswordRequired), new object[] { sender, args });
				return;
			}

			try
			{
				// If stopping the check service fails, the handler returns while still subscribed,
				// so a later request comes back here.
				node.StopPwCheckService();
			}
			catch (Exception)
			{
				return;
			}

			// The handler unsubscribes before any dialog so that a second request cannot open a
			// nested password loop.
			node.IsPasswordRequired -= node_IsPasswordRequired;

			if (AutoDownloadNecessary)
			{
				int result;
				try
				{
					// A null master password throws here: the login has failed as well.
					result = node.DaLoPassword(pvSystem.Masterpassword.TrimEnd(' '));
				}
				catch (Exception)
				{
					result = -1;
				}
				if (result != 6) // 6 = KeyOkPasswordOkay
					try
					{
						DisconnectLnServer();
					}
					catch (Exception)
					{
						log.Info("DisconnecLnServer thorows an exception");
					}

				return;
			}
			// The datalogger asks for the password: the connect timeout does not end a connect
			// that waits for the user's answer.
			timerTimeoutConnect.Stop();
			frmCheckPassword fCheck = new frmCheckPassword();
			fCheck.Password = PvSystem.Masterpassword;

			if (!String.IsNullOrEmpty(pvSystem.Masterpassword))
				fCheck.SavePassword = true;

			bool passwordCorrect = false;
			bool disconnect = false;
			bool timer = false;
			while (!passwordCorrect && !disconnect && !timer)
			{
				if (fCheck.ShowDialog(this) == DialogResult.OK)
				{
					int result;

					try
					{
						result = node.DaLoPassword(fCheck.Password);
					}
					catch (Exception)
					{
						result = -1;
					}

					if (result == 21) //21 = KeyNokPasswordNok
						MessageBox.Show(ResourceText.GetString("PasswordNotCorrect"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					else
						if (result == 255) // 255 = KeyUnavailable
						{
							MessageBox.Show(ResourceText.GetString("PasswordRetry"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							timer = true;
							// The interval is set to 60000 ms right after Enabled is set, so that
							// value applies when Start runs.
							timerPasswordRetry.Enabled = true;
							timerPasswordRetry.Interval = 60000;
							timerPasswordRetry.Start();
						}
						else
							if (result == 6) // 6 = KeyOkPasswordOkay
							{
								DBPVSystem pvSys;
								if (PvSystem.ID == 0)
									pvSys = new DBPVSystem();
								else
									pvSys = daoFactory.GetPVSystemDao().GetById(PvSystem.ID, false);

								if (!SysInstall)
								{ // the password contained in pvSystem maybe incorrect or not set at all
									if (fCheck.SavePassword)
									{
										try
										{
											pvSys.Masterpassword = fCheck.Password;
											NHibernateSessionManager.Instance.BeginTransaction();
											daoFactory.GetPVSystemDao().SaveOrUpdate(pvSys);
											daoFactory.GetPVSystemDao().CommitChanges();
											NHibernateSessionManager.Instance.CommitTransaction();
											PvSystem.Masterpassword = pvSys.Masterpassword;
										}
										catch
										{
											// If the database save fails, the loop ends before
											// passwordCorrect is set. The logger has already
											// accepted the password at this point.
											return;
										}
									}
								}
								else
								{// this is a new PVSystem
									if (fCheck.SavePassword)
										pvSystem.Masterpassword = fCheck.Password;
								}

								passwordCorrect = true;
							}
				}
				else
				{
					disconnect = true;
					try
					{
						DisconnectLnServer();
					}
					catch (Exception)
					{
						return;
					}
				}
			}

		}
		#endregion
	}
}
