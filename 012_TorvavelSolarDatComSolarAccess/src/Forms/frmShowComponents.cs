/*
 * Reads the plant's component file from a folder under Program Files named after SystemName and
 * fills a three-column list with one row per version string. The load handler walks each component
 * and its optional parts (IGCTRL, each PS, FANCTRL, ENS) and hands their strings to AddVersions,
 * which splits each one into module and value. SystemName has to be set before the form loads,
 * since the title and the file path are built from it only then.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	/// <summary>
	/// The components of a connected plant with their versions, as its Components.xml holds them.
	/// </summary>
	public class frmShowComponents : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(frmShowComponents));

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

		/// <summary>
		/// The components as the plant's Components.xml holds them (HandleComponents writes it at
		/// each connect), a component no longer found on the bus in grey.
		/// </summary>
		private void frmShowComponents_Load(object sender, EventArgs e)
		{
			// The title is set before the file is read, so it still shows when loading fails and
			// the list stays empty.
			lblTitle.Text = string.Format("{0} - {1}", ResourceText.GetString("ShowComponents"), systemName);
			string file = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
				+ "\\Torvavel Austria\\Solar.access\\" + systemName + "\\Components.xml";
			XmlDocument doc = new XmlDocument();
			try
			{
				// A missing or malformed file is only logged, and the method returns with no rows.
				doc.Load(file);
			}
			catch (Exception ex)
			{
				log.Error(file + ": " + ex.Message);
				return;
			}
			foreach (IComponent component in new ComponentsXMLFactory(doc).GetAllComponentsFromXMLFile())
			{
				// Each component passes up to five strings from its own getters; null or empty
				// ones add no row, so a component can give fewer rows than strings.
				AddVersions(component, component.GetHardwareVersion(), component.GetSoftwareVersion(),
					component.GetSoftwareComControl(), component.GetSoftwareMeasControl(), component.GetID());
				IGCTRL igctrl = component.GetIGCTRL();
				if (igctrl != null)
					AddVersions(component, igctrl.HardwareVersion, igctrl.SoftwareVersion, igctrl.Country, igctrl.Id);
				foreach (PS ps in component.GetAllPS())
					AddVersions(component, ps.HardwareVersion, ps.SoftwareVersion, ps.Id);
				if (component.GetFANCTRL() != null)
					AddVersions(component, component.GetFANCTRL().HardwareVersion, component.GetFANCTRL().SoftwareVersion);
				if (component.GetENS() != null)
					AddVersions(component, component.GetENS().SoftwareVersion);
			}
		}

		/// <summary>
		/// A row per version the file holds ("name = value"), in the component's colour.
		/// </summary>
		private void AddVersions(IComponent component, params string[] versions)
		{
			foreach (string version in versions)
			{
				if (string.IsNullOrEmpty(version))
					continue;
				// Example: "Hardware = 1.2" has the separator at index 8, so Module gets
				// "Hardware" and Version gets the text from index 11, "1.2"; a string without " =
				// " goes whole into Module with an empty Version.
				int split = version.IndexOf(" = ");
				ListViewItem item = new ListViewItem(component.GetDeviceType());
				item.SubItems.Add(split < 0 ? version : version.Substring(0, split));
				item.SubItems.Add(split < 0 ? "" : version.Substring(split + 3));
				item.ForeColor = component.GetTreeNodeColor();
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
			this.columnModule.Width = 260;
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
