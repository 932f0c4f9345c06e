namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	partial class frmMain
	{
		// The control fields and Dispose(bool) stand in frmMain.cs and frmMain.ConfigModule.cs.

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.energiereportÖffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.servicemailÖffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importVonIGAccessDatenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importVonDatenSolaraccessOderSolarwebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.datenexportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.datenexportInsMSExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.druckenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemWWW = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.rolandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.benderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timerPasswordRetry = new System.Windows.Forms.Timer(this.components);
			this.openFileDialogImport = new System.Windows.Forms.OpenFileDialog();
			this.timerAutoDownload = new System.Windows.Forms.Timer(this.components);
			this.timerTimeoutConnect = new System.Windows.Forms.Timer(this.components);
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.toolStripBtnDataExport = new System.Windows.Forms.ToolStripButton();
			this.toolStripCboLanguage = new System.Windows.Forms.ToolStripComboBox();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripBtnStart = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtnAdministration = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownBtnSystem = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripBtnPark = new System.Windows.Forms.ToolStripButton();
			this.toolStrip3 = new System.Windows.Forms.ToolStrip();
			this.toolStripBtnConnect = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtnDisconnect = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtnDownload = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownBtnSystems = new System.Windows.Forms.ToolStripDropDownButton();
			this.anlageAnlegeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.anlageBearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.anlageLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.startseiteBearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripBtnTotalView = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtnCompare = new System.Windows.Forms.ToolStripButton();
			this.toolStripBtnStartsite = new System.Windows.Forms.ToolStripButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.treeNavigateMain = new Torvavel.Solar.DatCom.SolarAccess.TreeViewStrategy();
			this.lblSolarAccess = new System.Windows.Forms.Label();
			this.Löschen = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialogEnergyReport = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.toolStrip3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.Löschen.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar1
			// 
			this.statusBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.statusBarPanel1,
				this.statusBarPanel2,
				this.statusBarPanel3});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(1016, 22);
			this.statusBar1.TabIndex = 0;
			this.statusBar1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.statusBar1_MouseDoubleClick);
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.Name = "statusBarPanel1";
			this.statusBarPanel1.Text = Torvavel.Solar.DatCom.Resource.ResourceText.GetString("Offline");
			this.statusBarPanel1.Width = 250;
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel2.Name = "statusBarPanel2";
			// 
			// statusBarPanel3
			// 
			// The text tells whether the auto download is on (statusBar1_MouseDoubleClick compares it); it
			// starts in frmMain_Load.
			this.statusBarPanel3.Name = "statusBarPanel3";
			this.statusBarPanel3.Text = Torvavel.Solar.DatCom.Resource.ResourceText.GetString("AutoDownloadActive");
			this.statusBarPanel3.Width = 200;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.dateiToolStripMenuItem,
				this.hilfeToolStripMenuItem});
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.Top;
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.TabIndex = 1;
			// 
			// dateiToolStripMenuItem
			// 
			this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.energiereportÖffnenToolStripMenuItem,
				this.servicemailÖffnenToolStripMenuItem,
				this.importierenToolStripMenuItem,
				this.exportierenToolStripMenuItem,
				this.druckenToolStripMenuItem,
				this.beendenToolStripMenuItem});
			this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
			resources.ApplyResources(this.dateiToolStripMenuItem, "dateiToolStripMenuItem");
			// 
			// energiereportÖffnenToolStripMenuItem
			// 
			this.energiereportÖffnenToolStripMenuItem.Name = "energiereportÖffnenToolStripMenuItem";
			resources.ApplyResources(this.energiereportÖffnenToolStripMenuItem, "energiereportÖffnenToolStripMenuItem");
			this.energiereportÖffnenToolStripMenuItem.Click += new System.EventHandler(this.energiereportÖffnenToolStripMenuItem_Click);
			// 
			// servicemailÖffnenToolStripMenuItem
			// 
			this.servicemailÖffnenToolStripMenuItem.Name = "servicemailÖffnenToolStripMenuItem";
			resources.ApplyResources(this.servicemailÖffnenToolStripMenuItem, "servicemailÖffnenToolStripMenuItem");
			this.servicemailÖffnenToolStripMenuItem.Click += new System.EventHandler(this.servicemailÖffnenToolStripMenuItem_Click);
			// 
			// importierenToolStripMenuItem
			// 
			this.importierenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.importVonIGAccessDatenToolStripMenuItem,
				this.importVonDatenSolaraccessOderSolarwebToolStripMenuItem});
			this.importierenToolStripMenuItem.Name = "importierenToolStripMenuItem";
			resources.ApplyResources(this.importierenToolStripMenuItem, "importierenToolStripMenuItem");
			this.importierenToolStripMenuItem.Click += new System.EventHandler(this.importierenToolStripMenuItem_Click);
			// 
			// importVonIGAccessDatenToolStripMenuItem
			// 
			this.importVonIGAccessDatenToolStripMenuItem.Name = "importVonIGAccessDatenToolStripMenuItem";
			resources.ApplyResources(this.importVonIGAccessDatenToolStripMenuItem, "importVonIGAccessDatenToolStripMenuItem");
			this.importVonIGAccessDatenToolStripMenuItem.Click += new System.EventHandler(this.importVonIGAccessDatenToolStripMenuItem_Click);
			// 
			// importVonDatenSolaraccessOderSolarwebToolStripMenuItem
			// 
			this.importVonDatenSolaraccessOderSolarwebToolStripMenuItem.Name = "importVonDatenSolaraccessOderSolarwebToolStripMenuItem";
			resources.ApplyResources(this.importVonDatenSolaraccessOderSolarwebToolStripMenuItem, "importVonDatenSolaraccessOderSolarwebToolStripMenuItem");
			this.importVonDatenSolaraccessOderSolarwebToolStripMenuItem.Click += new System.EventHandler(this.importVonDatenSolaraccessOderSolarwebToolStripMenuItem_Click);
			// 
			// exportierenToolStripMenuItem
			// 
			this.exportierenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.datenexportToolStripMenuItem,
				this.datenexportInsMSExcelToolStripMenuItem});
			this.exportierenToolStripMenuItem.Name = "exportierenToolStripMenuItem";
			resources.ApplyResources(this.exportierenToolStripMenuItem, "exportierenToolStripMenuItem");
			this.exportierenToolStripMenuItem.Click += new System.EventHandler(this.exportierenToolStripMenuItem_Click);
			// 
			// datenexportToolStripMenuItem
			// 
			this.datenexportToolStripMenuItem.Name = "datenexportToolStripMenuItem";
			resources.ApplyResources(this.datenexportToolStripMenuItem, "datenexportToolStripMenuItem");
			this.datenexportToolStripMenuItem.Click += new System.EventHandler(this.datenexportToolStripMenuItem_Click);
			// 
			// datenexportInsMSExcelToolStripMenuItem
			// 
			this.datenexportInsMSExcelToolStripMenuItem.Name = "datenexportInsMSExcelToolStripMenuItem";
			resources.ApplyResources(this.datenexportInsMSExcelToolStripMenuItem, "datenexportInsMSExcelToolStripMenuItem");
			this.datenexportInsMSExcelToolStripMenuItem.Click += new System.EventHandler(this.datenexportInsMSExcelToolStripMenuItem_Click);
			// 
			// druckenToolStripMenuItem
			// 
			this.druckenToolStripMenuItem.Name = "druckenToolStripMenuItem";
			resources.ApplyResources(this.druckenToolStripMenuItem, "druckenToolStripMenuItem");
			this.druckenToolStripMenuItem.Enabled = false;
			this.druckenToolStripMenuItem.Click += new System.EventHandler(this.druckenToolStripMenuItem_Click);
			// 
			// beendenToolStripMenuItem
			// 
			this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
			resources.ApplyResources(this.beendenToolStripMenuItem, "beendenToolStripMenuItem");
			this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
			// 
			// hilfeToolStripMenuItem
			// 
			this.hilfeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.ToolStripMenuItemHelp,
				this.toolStripSeparator1,
				this.ToolStripMenuItemWWW,
				this.toolStripSeparator2,
				this.ToolStripMenuItemInfo,
				this.rolandToolStripMenuItem,
				this.benderToolStripMenuItem});
			this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
			resources.ApplyResources(this.hilfeToolStripMenuItem, "hilfeToolStripMenuItem");
			// 
			// ToolStripMenuItemHelp
			// 
			this.ToolStripMenuItemHelp.Name = "ToolStripMenuItemHelp";
			resources.ApplyResources(this.ToolStripMenuItemHelp, "ToolStripMenuItemHelp");
			this.ToolStripMenuItemHelp.Click += new System.EventHandler(this.ToolStripMenuItemHelp_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// ToolStripMenuItemWWW
			// 
			this.ToolStripMenuItemWWW.Name = "ToolStripMenuItemWWW";
			resources.ApplyResources(this.ToolStripMenuItemWWW, "ToolStripMenuItemWWW");
			this.ToolStripMenuItemWWW.Click += new System.EventHandler(this.ToolStripMenuItemWWW_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			// 
			// ToolStripMenuItemInfo
			// 
			this.ToolStripMenuItemInfo.Name = "ToolStripMenuItemInfo";
			resources.ApplyResources(this.ToolStripMenuItemInfo, "ToolStripMenuItemInfo");
			this.ToolStripMenuItemInfo.Click += new System.EventHandler(this.ToolStripMenuItemInfo_Click);
			// 
			// rolandToolStripMenuItem
			// 
			this.rolandToolStripMenuItem.Name = "rolandToolStripMenuItem";
			resources.ApplyResources(this.rolandToolStripMenuItem, "rolandToolStripMenuItem");
			this.rolandToolStripMenuItem.Visible = false;
			// 
			// benderToolStripMenuItem
			// 
			this.benderToolStripMenuItem.Name = "benderToolStripMenuItem";
			resources.ApplyResources(this.benderToolStripMenuItem, "benderToolStripMenuItem");
			this.benderToolStripMenuItem.Visible = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.toolStrip1);
			this.panel2.Controls.Add(this.toolStrip2);
			this.panel2.Controls.Add(this.pictureBox2);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1016, 44);
			this.panel2.TabIndex = 2;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripBtnStart,
				this.toolStripBtnAdministration,
				this.toolStripDropDownBtnSystem,
				this.toolStripBtnPark});
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.TabIndex = 0;
			// 
			// toolStripBtnStart
			// 
			this.toolStripBtnStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnStart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnStart.Name = "toolStripBtnStart";
			resources.ApplyResources(this.toolStripBtnStart, "toolStripBtnStart");
			this.toolStripBtnStart.Click += new System.EventHandler(this.toolStripBtnStart_Click);
			this.toolStripBtnStart.MouseEnter += new System.EventHandler(this.toolStripBtnStart_MouseEnter);
			this.toolStripBtnStart.MouseLeave += new System.EventHandler(this.toolStripBtnStart_MouseLeave);
			// 
			// toolStripBtnAdministration
			// 
			this.toolStripBtnAdministration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnAdministration.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnAdministration.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnAdministration.Name = "toolStripBtnAdministration";
			resources.ApplyResources(this.toolStripBtnAdministration, "toolStripBtnAdministration");
			this.toolStripBtnAdministration.Click += new System.EventHandler(this.toolStripBtnAdministration_Click);
			this.toolStripBtnAdministration.MouseEnter += new System.EventHandler(this.toolStripBtnAdministration_MouseEnter);
			this.toolStripBtnAdministration.MouseLeave += new System.EventHandler(this.toolStripBtnAdministration_MouseLeave);
			// 
			// toolStripDropDownBtnSystem
			// 
			this.toolStripDropDownBtnSystem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripDropDownBtnSystem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripDropDownBtnSystem.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripDropDownBtnSystem.Name = "toolStripDropDownBtnSystem";
			resources.ApplyResources(this.toolStripDropDownBtnSystem, "toolStripDropDownBtnSystem");
			this.toolStripDropDownBtnSystem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDropDownBtnSystem_DropDownItemClicked_1);
			this.toolStripDropDownBtnSystem.DropDownOpening += new System.EventHandler(this.toolStripDropDownBtnSystem_DropDownOpening);
			this.toolStripDropDownBtnSystem.DropDownClosed += new System.EventHandler(this.toolStripDropDownBtnSystem_DropDownClosed);
			this.toolStripDropDownBtnSystem.MouseEnter += new System.EventHandler(this.toolStripDropDownBtnSystem_MouseEnter);
			this.toolStripDropDownBtnSystem.MouseLeave += new System.EventHandler(this.toolStripDropDownBtnSystem_MouseLeave);
			// 
			// toolStripBtnPark
			// 
			this.toolStripBtnPark.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnPark.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnPark.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnPark.Name = "toolStripBtnPark";
			resources.ApplyResources(this.toolStripBtnPark, "toolStripBtnPark");
			this.toolStripBtnPark.Click += new System.EventHandler(this.toolStripBtnPark_Click);
			this.toolStripBtnPark.MouseEnter += new System.EventHandler(this.toolStripBtnPark_MouseEnter);
			this.toolStripBtnPark.MouseLeave += new System.EventHandler(this.toolStripBtnPark_MouseLeave);
			// 
			// toolStrip2
			// 
			this.toolStrip2.AutoSize = false;
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStrip2.Size = new System.Drawing.Size(240, 44);
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripBtnDataExport,
				this.toolStripCboLanguage});
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.TabIndex = 1;
			// 
			// toolStripBtnDataExport
			// 
			this.toolStripBtnDataExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnDataExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnDataExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnDataExport.Name = "toolStripBtnDataExport";
			resources.ApplyResources(this.toolStripBtnDataExport, "toolStripBtnDataExport");
			this.toolStripBtnDataExport.Click += new System.EventHandler(this.toolStripBtnDataExport_Click);
			// 
			// toolStripCboLanguage
			// 
			this.toolStripCboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripCboLanguage.Name = "toolStripCboLanguage";
			this.toolStripCboLanguage.Size = new System.Drawing.Size(100, 25);
			this.toolStripCboLanguage.SelectedIndexChanged += new System.EventHandler(this.toolStripCboLanguage_SelectedIndexChanged_1);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Controls.Add(this.pictureBox3);
			this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Right;
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(120, 44);
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox3
			// 
			this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox3.Location = new System.Drawing.Point(0, 0);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(120, 44);
			this.pictureBox3.TabStop = false;
			// 
			// toolStrip3
			// 
			this.toolStrip3.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripBtnConnect,
				this.toolStripBtnDisconnect,
				this.toolStripBtnDownload,
				this.toolStripDropDownBtnSystems,
				this.toolStripBtnTotalView,
				this.toolStripBtnCompare,
				this.toolStripBtnStartsite});
			this.toolStrip3.Name = "toolStrip3";
			this.toolStrip3.TabIndex = 3;
			// 
			// toolStripBtnConnect
			// 
			this.toolStripBtnConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnConnect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnConnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnConnect.Name = "toolStripBtnConnect";
			resources.ApplyResources(this.toolStripBtnConnect, "toolStripBtnConnect");
			this.toolStripBtnConnect.Click += new System.EventHandler(this.toolStripBtnConnect_Click_1);
			// 
			// toolStripBtnDisconnect
			// 
			this.toolStripBtnDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnDisconnect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnDisconnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnDisconnect.Name = "toolStripBtnDisconnect";
			resources.ApplyResources(this.toolStripBtnDisconnect, "toolStripBtnDisconnect");
			this.toolStripBtnDisconnect.Click += new System.EventHandler(this.toolStripBtnDisconnect_Click_1);
			// 
			// toolStripBtnDownload
			// 
			this.toolStripBtnDownload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnDownload.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnDownload.Name = "toolStripBtnDownload";
			resources.ApplyResources(this.toolStripBtnDownload, "toolStripBtnDownload");
			this.toolStripBtnDownload.Enabled = false;
			this.toolStripBtnDownload.Click += new System.EventHandler(this.toolStripBtnDownload_Click_1);
			// 
			// toolStripDropDownBtnSystems
			// 
			this.toolStripDropDownBtnSystems.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.anlageAnlegeToolStripMenuItem,
				this.anlageBearbeitenToolStripMenuItem,
				this.anlageLöschenToolStripMenuItem,
				this.startseiteBearbeitenToolStripMenuItem});
			this.toolStripDropDownBtnSystems.Name = "toolStripDropDownBtnSystems";
			resources.ApplyResources(this.toolStripDropDownBtnSystems, "toolStripDropDownBtnSystems");
			this.toolStripDropDownBtnSystems.DropDownOpened += new System.EventHandler(this.toolStripDropDownBtnSystems_DropDownOpened_1);
			// 
			// anlageAnlegeToolStripMenuItem
			// 
			this.anlageAnlegeToolStripMenuItem.Name = "anlageAnlegeToolStripMenuItem";
			resources.ApplyResources(this.anlageAnlegeToolStripMenuItem, "anlageAnlegeToolStripMenuItem");
			this.anlageAnlegeToolStripMenuItem.Click += new System.EventHandler(this.anlageAnlegeToolStripMenuItem_Click_1);
			// 
			// anlageBearbeitenToolStripMenuItem
			// 
			this.anlageBearbeitenToolStripMenuItem.Name = "anlageBearbeitenToolStripMenuItem";
			resources.ApplyResources(this.anlageBearbeitenToolStripMenuItem, "anlageBearbeitenToolStripMenuItem");
			this.anlageBearbeitenToolStripMenuItem.Click += new System.EventHandler(this.anlageBearbeitenToolStripMenuItem_Click_1);
			// 
			// anlageLöschenToolStripMenuItem
			// 
			this.anlageLöschenToolStripMenuItem.Name = "anlageLöschenToolStripMenuItem";
			resources.ApplyResources(this.anlageLöschenToolStripMenuItem, "anlageLöschenToolStripMenuItem");
			this.anlageLöschenToolStripMenuItem.Click += new System.EventHandler(this.anlageLöschenToolStripMenuItem_Click_1);
			// 
			// startseiteBearbeitenToolStripMenuItem
			// 
			this.startseiteBearbeitenToolStripMenuItem.Name = "startseiteBearbeitenToolStripMenuItem";
			resources.ApplyResources(this.startseiteBearbeitenToolStripMenuItem, "startseiteBearbeitenToolStripMenuItem");
			this.startseiteBearbeitenToolStripMenuItem.Click += new System.EventHandler(this.startseiteBearbeitenToolStripMenuItem_Click);
			// 
			// toolStripBtnTotalView
			// 
			this.toolStripBtnTotalView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnTotalView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnTotalView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnTotalView.Name = "toolStripBtnTotalView";
			resources.ApplyResources(this.toolStripBtnTotalView, "toolStripBtnTotalView");
			this.toolStripBtnTotalView.Click += new System.EventHandler(this.toolStripBtnTotalView_Click_1);
			// 
			// toolStripBtnCompare
			// 
			this.toolStripBtnCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnCompare.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnCompare.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnCompare.Name = "toolStripBtnCompare";
			resources.ApplyResources(this.toolStripBtnCompare, "toolStripBtnCompare");
			this.toolStripBtnCompare.Click += new System.EventHandler(this.toolStripBtnCompare_Click_1);
			// 
			// toolStripBtnStartsite
			// 
			this.toolStripBtnStartsite.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.toolStripBtnStartsite.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripBtnStartsite.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolStripBtnStartsite.Name = "toolStripBtnStartsite";
			resources.ApplyResources(this.toolStripBtnStartsite, "toolStripBtnStartsite");
			this.toolStripBtnStartsite.Click += new System.EventHandler(this.toolStripBtnStartsite_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.treeNavigateMain);
			this.panel1.Controls.Add(this.lblSolarAccess);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(220, 600);
			this.panel1.TabIndex = 4;
			// 
			// lblSolarAccess
			// 
			this.lblSolarAccess.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSolarAccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblSolarAccess.ForeColor = System.Drawing.Color.FromArgb(119, 136, 172);
			this.lblSolarAccess.Name = "lblSolarAccess";
			this.lblSolarAccess.Size = new System.Drawing.Size(220, 24);
			this.lblSolarAccess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			resources.ApplyResources(this.lblSolarAccess, "lblSolarAccess");
			// 
			// treeNavigateMain
			// 
			this.treeNavigateMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeNavigateMain.Name = "treeNavigateMain";
			this.treeNavigateMain.TabIndex = 1;
			this.treeNavigateMain.BeforeCollapse += new LidorSystems.IntegralUI.ObjectCancelEventHandler(this.treeNavigateMain_BeforeCollapse);
			this.treeNavigateMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeNavigateMain_MouseClick);
			this.treeNavigateMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeNavigateMain_MouseDown_1);
			this.treeNavigateMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeNavigateMain_MouseUp_1);
			// 
			// splitter1
			// 
			this.splitter1.Name = "splitter1";
			this.splitter1.Location = new System.Drawing.Point(220, 0);
			this.splitter1.Size = new System.Drawing.Size(3, 600);
			this.splitter1.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.Name = "panel3";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// Löschen
			// 
			this.Löschen.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemDelete});
			this.Löschen.Name = "Löschen";
			// 
			// toolStripMenuItemDelete
			// 
			this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
			resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
			// 
			// timerPasswordRetry
			// 
			this.timerPasswordRetry.Interval = 60000;
			this.timerPasswordRetry.Tick += new System.EventHandler(this.timerPasswordRetry_Tick);
			// 
			// timerAutoDownload
			// 
			// One tick a minute: the plants are scanned for a due download (timerAutoDownload_Tick).
			this.timerAutoDownload.Interval = 60000;
			this.timerAutoDownload.Tick += new System.EventHandler(this.timerAutoDownload_Tick);
			// 
			// timerTimeoutConnect
			// 
			// The time a connection has to come up (timerTimeoutConnect_Tick).
			this.timerTimeoutConnect.Interval = 60000;
			this.timerTimeoutConnect.Tick += new System.EventHandler(this.timerTimeoutConnect_Tick);
			// 
			// openFileDialogImport
			// 
			this.openFileDialogImport.RestoreDirectory = true;
			// 
			// openFileDialogEnergyReport
			// 
			this.openFileDialogEnergyReport.RestoreDirectory = true;
			// 
			// frmMain
			// 
			resources.ApplyResources(this, "$this");
			this.IsMdiContainer = true;
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolStrip3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.statusBar1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.Activated += new System.EventHandler(this.frmMain_Activated);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip3.ResumeLayout(false);
			this.toolStrip3.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.Löschen.ResumeLayout(false);
			this.Löschen.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
