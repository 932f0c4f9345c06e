using System;
using System.Net;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// frmMain's connection to a datalogger through the LocalNet server and the unattended
	/// (automatic) download: the members the other parts call and the first commit lacks.
	/// </summary>
	public partial class frmMain
	{
		/// <summary>
		/// Opens the connection of a plant: the LocalNet client is started, and once the server is
		/// there, lnClient_LocalNetServerChanged gets the net of uri (or, for a datalogger reached by
		/// IP, addr, through the server's TcpClientService). The connection must be up before
		/// timerTimeoutConnect runs out.
		/// </summary>
		/// <param name="conn">the plant's connection: ConnectionObject is the URL (lnusb://, lntapi://,
		/// lntcp://, ...) or the IP address of the datalogger, Comment the device or modem name</param>
		/// <param name="sysInstall">true while a plant is installed: it is saved once connected</param>
		/// <param name="msgText">the message shown when the installed plant has been saved</param>
		private void ConnectLnServer(DBConnection conn, bool sysInstall, string msgText)
		{
			// A connect while connected closes that connection first: its node would keep the new
			// net from being taken (myNet_onStatusChanged) and the timeout from giving up.
			if (node != null)
				DisconnectLnServer();
			SysInstall = sysInstall;
			this.msgText = msgText;
			conComment = conn.Comment ?? "";

			string connectionObject = conn.ConnectionObject.Trim();
			IPAddress ip;
			if (IPAddress.TryParse(connectionObject, out ip))
			{
				// a bare IP address: the datalogger's own port
				connectionObject = "tcp://" + connectionObject;
			}

			uri = new Uri(connectionObject);
			// The ln* schemes are nets of the LocalNet server itself; any other URL names a
			// datalogger reached by IP over the secured TCP client.
			if (uri.Scheme.StartsWith("ln"))
				addr = null;
			else
				addr = IPAddress.Parse(uri.Host);

			statusBarPanel1.Text = ResourceText.GetString("Offline");

			if (uri.Scheme.Equals("lntapi"))
			{
				// The dial window shows the modem's connect states (net_ConnectStateChanged).
				dial = new frmDial();
				dial.Show(this);
			}
			else if (!AutoDownloadNecessary)
			{
				UnloadFormConnecting();
				ConnectingToNet = new frmConnecting();
				ConnectingToNet.Show(this);
			}

			StartLnClient();

			timerTimeoutConnect.Enabled = true;
			timerTimeoutConnect.Start();
		}

		/// <summary>
		/// Closes the "connecting" window, if one is open.
		/// </summary>
		private void UnloadFormConnecting()
		{
			if (ConnectingToNet != null)
			{
				try
				{
					ConnectingToNet.Close();
					ConnectingToNet.Dispose();
				}
				catch (Exception)
				{
					log.Info("frmConnecting could not be closed");
				}
				ConnectingToNet = null;
			}
		}

		/// <summary>
		/// Closes the connection: the LocalNet events are detached, the config module, the node,
		/// the net, the TCP client and the LocalNet client are released, and the window shows
		/// "Offline".
		/// </summary>
		public void DisconnectLnServer()
		{
			DisconnectLnServer(true);
		}

		/// <summary>
		/// Like DisconnectLnServer, but the net object and the LocalNet client are kept (the net
		/// reported itself inactive); StartLnClient releases them on the next connect.
		/// </summary>
		private void DisconnectLnServerWithoutDisposingNet()
		{
			DisconnectLnServer(false);
		}

		private void DisconnectLnServer(bool disposeNet)
		{
			timerTimeoutConnect.Stop();
			timerTimeoutConnect.Enabled = false;
			UnloadFormConnecting();
			if (dial != null)
			{
				try
				{
					dial.Close();
				}
				catch (Exception)
				{
					log.Info("frmDial could not be closed");
				}
				dial = null;
			}

			ILnNet keptNet = net;
			UnregisterLnEvents();

			if (configDialog != null)
			{
				try
				{
					configDialog.Dispose();
				}
				catch (Exception)
				{
					log.Info("ConfigDialog could not be disposed");
				}
				configDialog = null;
			}
			if (configModule != null)
			{
				try
				{
					configModule.Dispose();
				}
				catch (Exception)
				{
					log.Info("ConfigModule could not be disposed");
				}
				configModule = null;
			}
			if (node != null)
			{
				try
				{
					node.Dispose();
				}
				catch (Exception)
				{
					log.Info("Node could not be disposed");
				}
				node = null;
			}
			if (disposeNet)
			{
				if (net != null)
				{
					try
					{
						net.Dispose();
					}
					catch (Exception)
					{
						log.Info("Net could not be disposed");
					}
				}
				net = null;
				tcpClient = null;
				tcpClientService = null;
				server = null;
				if (lnClient != null)
				{
					try
					{
						lnClient.Dispose();
					}
					catch (Exception)
					{
						log.Info("LnClient could not be disposed");
					}
					lnClient = null;
				}
				wasOnline = false;
			}
			else
			{
				net = keptNet;
			}

			// A disconnect before the automatic download ran (its login failed, the connection was
			// lost or timed out) ends that try: DoAutodownload counted it as a failed trial, and
			// the next scan of timerAutoDownload may start the next due download.
			if (AutoDownloadNecessary && !AutoDownloadIsRunning)
			{
				AutoDownloadNecessary = false;
				downloadCount = 0;
			}
			ComesFromConfigModule = false;
			SettingsNodeClicked = false;
			TreeViewHasChanged = false;
			initialBuildUp = true;
			toolStripBtnDownload.Enabled = false;
			statusBarPanel1.Text = ResourceText.GetString("Offline");
		}

		/// <summary>
		/// Called by frmDownload after a download over a modem when the user asked to hang up.
		/// </summary>
		public void DisconnectFromAway()
		{
			try
			{
				DisconnectLnServer();
			}
			catch (Exception)
			{
				log.Info("DisconnecLnServer throws an exception");
			}
		}

		/// <summary>
		/// The connection did not come up in time: it is given up. For an automatic download the
		/// failed trial is counted (FindExtendedAutodownload), and the next plant may be tried.
		/// </summary>
		private void timerTimeoutConnect_Tick(object sender, EventArgs e)
		{
			timerTimeoutConnect.Stop();
			timerTimeoutConnect.Enabled = false;

			if (node != null && node.IsActive)
				return;

			bool autoDownload = AutoDownloadNecessary;
			try
			{
				DisconnectLnServer();
			}
			catch (Exception)
			{
				log.Info("DisconnecLnServer throws an exception");
			}

			if (autoDownload)
				CreateArchiveTree(true);
		}

		/// <summary>
		/// Runs the unattended download of the connected plant (the connection was opened by
		/// DoAutodownload), then disconnects. A successful download clears the plant's failed
		/// trials.
		/// </summary>
		private void AutoDownload()
		{
			AutoDownloadIsRunning = true;
			try
			{
				frmDownload dlForm = new frmDownload();
				dlForm.Node = node;
				dlForm.PvSys = PvSystem;
				dlForm.AutoDownload = true;

				DBImport dbImport = daoFactory.GetPVSystemDao().GetLastDownload(PvSystem.ID);
				try
				{
					dlForm.StartDate = dbImport.ImportStartTime;
				}
				catch (Exception)
				{
					dlForm.StartDate = new DateTime(2000, 1, 1);
				}

				dlForm.Owner = this;
				if (WindowState == FormWindowState.Minimized)
					dlForm.WindowState = FormWindowState.Minimized;
				dlForm.ShowDialog(this);

				ExtendedAutoDownload trials = FindExtendedAutodownload(PvSystem.ID);
				if (trials != null)
					eAutoDownload.Remove(trials);
			}
			catch (Exception ex)
			{
				log.Error("Auto download of " + PvSystem.Name + " failed: " + ex.Message, ex);
			}
			finally
			{
				AutoDownloadIsRunning = false;
				AutoDownloadNecessary = false;
				downloadDate = new DateTime();
				try
				{
					DisconnectLnServer();
				}
				catch (Exception)
				{
					log.Info("DisconnecLnServer throws an exception");
				}
				CreateArchiveTree(true);
			}
		}

		/// <summary>
		/// Starts the automatic download of a plant when it is due: no import of the plant has
		/// started since the last scheduled time (downloadDate, set by the caller). The plant is
		/// selected and connected; node_StatusChanged then calls AutoDownload. Nothing starts while
		/// the user is connected or another automatic download runs.
		/// </summary>
		/// <param name="lastImport">the plant's last import, or null</param>
		/// <param name="ad">the plant's schedule</param>
		/// <param name="latest">the scheduled time before the last one</param>
		/// <returns>true when a download was started</returns>
		private bool DoAutodownload(DBImport lastImport, DBAutoDownload ad, DateTime latest)
		{
			if (AutoDownloadNecessary || AutoDownloadIsRunning || node != null || lnClient != null)
				return false;

			if (downloadDate.Equals(new DateTime()) || downloadDate > DateTime.Now)
				return false;

			if (lastImport != null && lastImport.ImportStartTime >= downloadDate)
				return false;

			DBPVSystem system = daoFactory.GetPVSystemDao().GetById(ad.PVSystem.ID, false);

			// The failed trials are counted per plant; a plant is held back after two (see
			// timerAutoDownload_Tick).
			ExtendedAutoDownload trials = FindExtendedAutodownload(system.ID);
			if (trials == null)
				eAutoDownload.Add(new ExtendedAutoDownload(system.ID, 1, DateTime.Now));
			else
			{
				trials.Trials = trials.Trials >= 2 ? 1 : trials.Trials + 1;
				trials.LastTry = DateTime.Now;
			}

			AutoDownloadNecessary = true;
			// The ticks of timerAutoDownload skipped before the plants are scanned again.
			downloadCount = QuarterOfAnHour;

			CloseAllOpenForms();
			PvSystem = system;
			CreateArchiveTree(true);

			bool connecting = false;
			foreach (DBConnection connection in system.ConnectionStrings)
			{
				if (connection.ConnectionType.Equals("3"))
					continue;
				try
				{
					ConnectLnServer(connection, false, "");
					connecting = true;
					break;
				}
				catch (Exception ex)
				{
					log.Error("Auto download: cannot connect " + connection.ConnectionObject + " " + ex.Message, ex);
				}
			}

			if (!connecting)
			{
				AutoDownloadNecessary = false;
				return false;
			}
			return true;
		}

		/// <summary>
		/// The failed-trial record of a plant's automatic download, or null.
		/// </summary>
		private ExtendedAutoDownload FindExtendedAutodownload(int pvSystemId)
		{
			foreach (ExtendedAutoDownload auto in eAutoDownload)
			{
				if (auto.SystemID == pvSystemId)
					return auto;
			}
			return null;
		}
	}
}
