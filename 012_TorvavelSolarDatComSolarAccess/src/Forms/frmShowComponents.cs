using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// The components of a connected plant: the datalogger's and each inverter's modules with
	/// their versions, as the devices report them (GetDeviceVersion).
	/// </summary>
	public class frmShowComponents : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(frmShowComponents));

		private const byte DataloggerNodeType = 1;

		private Label lblTitle;
		private ListView listViewComponents;
		private ColumnHeader columnDevice;
		private ColumnHeader columnModule;
		private ColumnHeader columnVersion;

		private ISolarAccessPlugin node;
		private ArrayList allInverters = new ArrayList();
		private string systemName;

		public frmShowComponents()
		{
			InitializeComponent();
			Load += new EventHandler(frmShowComponents_Load);
		}

		public ISolarAccessPlugin Node
		{
			get { return node; }
			set { node = value; }
		}

		/// <summary>
		/// The inverters on the bus (LnNodeInfo).
		/// </summary>
		public ArrayList AllInverters
		{
			get { return allInverters; }
			set { allInverters = value; }
		}

		public string SystemName
		{
			get { return systemName; }
			set { systemName = value; }
		}

		private void frmShowComponents_Load(object sender, EventArgs e)
		{
			lblTitle.Text = string.Format("{0} - {1}", ResourceText.GetString("ShowComponents"), systemName);
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				AddComponents(ResourceText.GetString("Datalogger"), DataloggerNodeType);
				foreach (LnNodeInfo inverter in allInverters)
					AddComponents(string.Format("{0} {1}", ResourceText.GetString("frmMain.Inverter"), inverter.NodeType - 0x5F), inverter.NodeType);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void AddComponents(string device, byte receiver)
		{
			ReturnValue<DeviceVersion> version;
			try
			{
				version = Retrier.Retry<DeviceVersion>(() => node.GetDeviceVersion(receiver), 3);
			}
			catch (Exception ex)
			{
				log.Error("GetDeviceVersion(" + receiver + "): " + ex.Message);
				return;
			}
			if (version.ReturnCode != ReturnCode.OK || version.Value == null || version.Value.Modules == null)
			{
				ListViewItem unknown = new ListViewItem(device);
				unknown.SubItems.Add(ResourceText.GetString("DeviceUnknown"));
				unknown.SubItems.Add("");
				listViewComponents.Items.Add(unknown);
				return;
			}

			foreach (DeviceModul module in version.Value.Modules)
			{
				ListViewItem item = new ListViewItem(device);
				item.SubItems.Add(module.Name);
				item.SubItems.Add(string.Format("{0}.{1}.{2}", module.Version, module.SubVersion, module.AssemblyVersion));
				listViewComponents.Items.Add(item);
			}
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.listViewComponents = new ListView();
			this.columnDevice = new ColumnHeader();
			this.columnModule = new ColumnHeader();
			this.columnVersion = new ColumnHeader();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = DockStyle.Top;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.FromArgb(119, 136, 172);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new Padding(12, 12, 0, 0);
			this.lblTitle.Size = new Size(600, 44);
			// 
			// columns
			// 
			this.columnDevice.Text = ResourceText.GetString("Device");
			this.columnDevice.Width = 160;
			this.columnModule.Text = ResourceText.GetString("Module");
			this.columnModule.Width = 220;
			this.columnVersion.Text = ResourceText.GetString("Softwareversion");
			this.columnVersion.Width = 120;
			// 
			// listViewComponents
			// 
			this.listViewComponents.Columns.AddRange(new ColumnHeader[] { this.columnDevice, this.columnModule, this.columnVersion });
			this.listViewComponents.Dock = DockStyle.Fill;
			this.listViewComponents.FullRowSelect = true;
			this.listViewComponents.Name = "listViewComponents";
			this.listViewComponents.View = View.Details;
			// 
			// frmShowComponents
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.listViewComponents);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmShowComponents";
			this.Text = ResourceText.GetString("ShowComponents");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
