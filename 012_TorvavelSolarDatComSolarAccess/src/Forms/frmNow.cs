/*
 * Shows the devices passed in through AllInverters and AllSensors in a details list once the form
 * loads, and tags each row with its LnNodeInfo. A double click reads that tag back and opens a
 * current-values child form in the same MDI parent, passing on Node and PvSystem. Callers must set
 * these properties before the form is shown, because the list is built only in the Load handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// Current values of a connected plant (the tree's "actual" entry): lists the inverters and
	/// sensor cards on the bus; a double click opens the current values of the device
	/// (frmNowInv, frmNowSensor).
	/// </summary>
	public class frmNow : Form
	{
		private Label lblTitle;
		private ListView listViewDevices;
		private ColumnHeader columnDevice;
		private ColumnHeader columnNodeType;
		private ColumnHeader columnDeviceType;

		private DBPVSystem pvSystem;
		private ISolarAccessPlugin node;
		private ArrayList allInverters = new ArrayList();
		private ArrayList allSensors = new ArrayList();
		private string userpassword;

		public frmNow()
		{
			InitializeComponent();
			// The list is filled on Load, not in the constructor, so it sees properties that are
			// assigned after construction, such as in an object initializer.
			Load += new EventHandler(frmNow_Load);
		}

		public DBPVSystem PvSystem
		{
			get { return pvSystem; }
			set { pvSystem = value; }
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

		/// <summary>
		/// The sensor cards on the bus (LnNodeInfo).
		/// </summary>
		public ArrayList AllSensors
		{
			get { return allSensors; }
			set { allSensors = value; }
		}

		/// <summary>
		/// The user password the datalogger accepted on connecting.
		/// </summary>
		public string Userpassword
		{
			get { return userpassword; }
			set { userpassword = value; }
		}

		private void frmNow_Load(object sender, EventArgs e)
		{
			if (pvSystem != null)
				lblTitle.Text = pvSystem.Name;

			// The shown number is the node type minus 0x5F, so node type 0x60 shows as inverter 1.
			// Every entry must be an LnNodeInfo, or the foreach cast throws.
			foreach (LnNodeInfo inverter in allInverters)
				AddDevice(string.Format("{0} {1}", ResourceText.GetString("frmMain.Inverter"), inverter.NodeType - 0x5F), inverter);
			// Sensor cards subtract 0x32, so node type 0x33 shows as sensor card 1.
			foreach (LnNodeInfo sensor in allSensors)
				AddDevice(string.Format("{0} {1}", ResourceText.GetString("frmMain.Sensorcard"), sensor.NodeType - 0x32), sensor);
		}

		private void AddDevice(string text, LnNodeInfo info)
		{
			ListViewItem item = new ListViewItem(text);
			item.SubItems.Add(info.NodeType.ToString());
			item.SubItems.Add(info.DeviceType.ToString());
			// The tag keeps the node info so the double-click handler can recover it from the
			// selected row.
			item.Tag = info;
			listViewDevices.Items.Add(item);
		}

		private void listViewDevices_DoubleClick(object sender, EventArgs e)
		{
			if (listViewDevices.SelectedItems.Count == 0)
				return;

			ListViewItem item = listViewDevices.SelectedItems[0];
			LnNodeInfo info = (LnNodeInfo)item.Tag;
			// Node types 0x60 through 0xC3 (96 to 195, shown as 1 to 100) open the inverter form.
			// Any other type is treated as a sensor card.
			if (info.NodeType >= 0x60 && info.NodeType <= 0xc3)
			{
				new frmNowInv { Text = item.Text, Receiver = info.NodeType, LnDeviceType = info.DeviceType, Node = node, PvSystem = pvSystem, MdiParent = MdiParent }.Show();
			}
			else
			{
				// frmNowSensor takes a list, which here holds only the selected card.
				List<LnNodeInfo> sensors = new List<LnNodeInfo>();
				sensors.Add(info);
				new frmNowSensor { Text = item.Text, DbSystem = pvSystem, NodeInofList = sensors, Node = node, MdiParent = MdiParent }.Show();
			}
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.listViewDevices = new ListView();
			this.columnDevice = new ColumnHeader();
			this.columnNodeType = new ColumnHeader();
			this.columnDeviceType = new ColumnHeader();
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
			this.lblTitle.Text = ResourceText.GetString("frmMain.Aktuell");
			// 
			// columns
			// 
			this.columnDevice.Text = ResourceText.GetString("Device");
			this.columnDevice.Width = 200;
			this.columnNodeType.Text = "Node type";
			this.columnNodeType.Width = 100;
			this.columnDeviceType.Text = "Device type";
			this.columnDeviceType.Width = 100;
			// 
			// listViewDevices
			// 
			this.listViewDevices.Columns.AddRange(new ColumnHeader[] { this.columnDevice, this.columnNodeType, this.columnDeviceType });
			this.listViewDevices.Dock = DockStyle.Fill;
			this.listViewDevices.FullRowSelect = true;
			this.listViewDevices.MultiSelect = false;
			this.listViewDevices.Name = "listViewDevices";
			this.listViewDevices.View = View.Details;
			this.listViewDevices.DoubleClick += new EventHandler(this.listViewDevices_DoubleClick);
			// 
			// frmNow
			// 
			this.ClientSize = new Size(600, 400);
			this.Controls.Add(this.listViewDevices);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmNow";
			this.Text = ResourceText.GetString("frmMain.Aktuell");
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
	}
}
