/*
 * Starts the desktop program and prepares its main window. Main allows only one running instance
 * unless a language change flagged a restart. It writes the database server found in the machine
 * registry into both connection strings of the program's config file, picks a supported UI culture
 * and runs the form. When the form loads, it restores the window settings, fills the language box
 * and the system menu from the database, and starts the auto-download timer. On the first start it
 * offers to create and download a demo system, and if the database cannot be read it may switch
 * the SQL Server login mode before closing. Helpers sort scanned network nodes into device lists
 * by node type, check stored devices for a node-type range and read a datalogger's version,
 * sharing fields such as cInfo, node, daoFactory and the device lists.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Configuration;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;
using System.Drawing;
using Timer = System.Windows.Forms.Timer;
using log4net;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Database;
using Microsoft.Win32;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmMain : Form
    {
        #region Startup
        /// <summary>
        /// Entry point of the program; Windows Forms needs its UI thread to run in a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool isNewInstance;
            // The mutex is created as owned; isNewInstance comes back false when another process
            // already holds the same name, and the file lock on the next line must also succeed.
            Mutex instanceFlag = new Mutex(true, "Torvavel.Solar.DatCom.SolarAccess", out isNewInstance);
            // Mono does not share named mutexes between processes; the file lock tells it there.
            isNewInstance = SingletonApp.TryLock("Torvavel.Solar.DatCom.SolarAccess") && isNewInstance;

            Torvavel.Solar.DatCom.SolarAccess.Properties.Settings userSettings = new Torvavel.Solar.DatCom.SolarAccess.Properties.Settings();
            // A pending language change lets this start go ahead even while another instance holds
            // the mutex. The flag is cleared and saved at once, so the exception applies to one
            // start only.
            if (userSettings.ChangedLng)
            {
                userSettings.ChangedLng = false;
                userSettings.Save();
            }
            else
            {
                if (!isNewInstance)
                {
                    // A second instance without a language change exits here, before it touches
                    // the config file or the database.
                    return;
                }
            }

            // Resources are loaded first because the error dialogs below read their texts through
            // ResourceText.
            ResourceText.InitializeResources();

            //error messages. connect to hibernate and adolibrary database
            Configuration configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            //SQLExpress or SQLServer
            RegistryKey localmachine = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Torvavel\\SolarAccess");
            // If the key is absent, OpenSubKey returns null and this call throws. If the key has
            // no value named SqlServer, the position stays 0 and the first value of the key is
            // read as the server.
            string[] localMachineValueNames = localmachine.GetValueNames();
            int localMachineValueCounter = 0;
            int sqlServerPosition = 0;
            foreach (string Name in localMachineValueNames)
            {
                if (Name.Equals("SqlServer"))
                {
                    sqlServerPosition = localMachineValueCounter;
                }

                ++localMachineValueCounter;
            }
              
                //SQL Express/SQL Server
                string dataBaseName = (string)localmachine.GetValue(localMachineValueNames[sqlServerPosition]);
                
                //changing config.File
                dataBaseName = dataBaseName.Replace("(local)", "LOCALHOST");
                // The server part comes from the registry value with "(local)" replaced, so
                // "(local)\SQLEXPRESS" becomes "LOCALHOST\SQLEXPRESS".
                ConnectionStringSettings myConn = new ConnectionStringSettings("Torvavel.Solar.DatCom.BLDataImport.Properties.Settings.AdoDBConnection",
                                                                                 "User ID=solaccess;Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;Data Source=" + dataBaseName,
                                                                                     "System.Data.SqlClient");

                // Changes are made to the in-memory configuration and reach the file only with the
                // Save call below.
                ConnectionStringsSection connections = configFile.ConnectionStrings;
                try
                {
                    // An entry of an earlier start is replaced, so it follows the current server.
                    connections.ConnectionStrings.Remove(myConn.Name);
                    connections.ConnectionStrings.Add(myConn);
                }
                catch (Exception)
                {
                    // A failure only shows the message; startup continues with the old
                    // configuration.
                    MessageBox.Show(ResourceText.GetString("CouldNotOpenDB"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                try
                {
                    // Modified mode writes only the changed parts; on failure the same message is
                    // shown and startup still goes on.
                    configFile.Save(ConfigurationSaveMode.Modified);
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceText.GetString("CouldNotOpenDB"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Load the document.
                XmlDocument doc = new XmlDocument();
                // The file is read as plain XML after the Save above, so the ADO entry just
                // written is kept when this document is saved back. The relative name is resolved
                // against the current working directory.
                doc.Load("Torvavel.Solar.DatCom.SolarAccess.exe.config");

                // Get the root.
                XmlNode root = doc.SelectSingleNode("configuration");


                // The walk goes configuration, then hibernate-configuration, then each of its
                // children, then their child elements. Any element with an attribute whose value
                // is connection.connection_string gets its text replaced with a string for the
                // same server.
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name.Equals("hibernate-configuration"))
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            //<session-factory>
                            foreach (XmlNode nodeAtr in node2.ChildNodes)
                            {
                                // Attributes is null for nodes that are not elements, such as
                                // comments and text, so those are skipped.
                                if (nodeAtr.Attributes != null)
                                {
                                    foreach (XmlAttribute name in nodeAtr.Attributes)
                                    {
                                        if (name.Value.Equals("connection.connection_string"))
                                        {
                                            nodeAtr.InnerXml = ("Persist Security Info=False;User ID=solaccess;Password=DB_PASSWORD_PLACEHOLDER;Initial Catalog=solarweb;Server=" + dataBaseName);
                                            // The break leaves only the attribute loop of this
                                            // element; the remaining elements are still checked.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The file is written before the form is created, so anything that reads the
                // config file after this point sees the new server.
                doc.Save("Torvavel.Solar.DatCom.SolarAccess.exe.config");

                // Any exception in this block leaves the thread cultures unchanged and sets cInfo
                // to the current culture.
                try
                {
                    // Load user specified culture settings
                    // http://www.w3.org/WAI/ER/IG/ert/iso639.htm
                    cInfo = userSettings.CultureInformation;

                    // A stored culture with LCID 0x7f is replaced by the thread's current culture.
                    if (cInfo.LCID == 0x7f)
                        cInfo = Thread.CurrentThread.CurrentCulture;

                    // Only these seven LCIDs are kept as they are; any other culture is mapped by
                    // its language. For example, de-AT (0x0c07) fails all seven tests, has the
                    // language name "de" and becomes 0x0407, while pt-BR matches no branch and
                    // becomes 0x409.
                    if (cInfo.LCID != 0x0409 &&   //English - United States
                        cInfo.LCID != 0x0407 &&   //German - Germany
                        cInfo.LCID != 0x040c &&   //French - France
                        cInfo.LCID != 0x0410 &&   //Italian - Italy
                        cInfo.LCID != 0x0c0a &&    //Spanish - Spain
                        cInfo.LCID != 0x0405 &&
                        cInfo.LCID != 0x0412)
                    {
                        if (cInfo.TwoLetterISOLanguageName.Equals("de"))
                            cInfo = new CultureInfo(0x0407);
                        else if (cInfo.TwoLetterISOLanguageName.Equals("fr"))
                            cInfo = new CultureInfo(0x040c);
                        else if (cInfo.TwoLetterISOLanguageName.Equals("it"))
                            cInfo = new CultureInfo(0x0410);
                        else if (cInfo.TwoLetterISOLanguageName.Equals("es"))
                            cInfo = new CultureInfo(0x0c0a);
                        else if (cInfo.TwoLetterISOLanguageName.Equals("cs"))
                            cInfo = new CultureInfo(0x0405);
                        else if (cInfo.TwoLetterISOLanguageName.Equals("ko"))
                            cInfo = new CultureInfo(0x0412);
                        else
                            cInfo = new CultureInfo(0x409);
                    }

                    // Both cultures are set, so number formatting and resource lookup follow the
                    // same language.
                    Thread.CurrentThread.CurrentCulture = cInfo;
                    Thread.CurrentThread.CurrentUICulture = cInfo;
                }
                catch (Exception)
                {
                    // Use system culture information
                    cInfo = Thread.CurrentThread.CurrentCulture;
                }

                // GemBox Spreadsheet needs SetLicense before its first use, so it is called before
                // the form starts.
                GemBox.Spreadsheet.SpreadsheetInfo.SetLicense("GEMBOX_LICENSE_KEY_PLACEHOLDER");

                // Run blocks until the main form closes.
                Application.Run(new frmMain());
                // Keeping the mutex reachable until here stops garbage collection from releasing
                // it while the form runs, which would let a second instance start.
                GC.KeepAlive(instanceFlag);
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// ArrayList.Contains compares by Equals, so the result depends on how LnNodeInfo defines
        /// equality with the entry built from 3 and 0xFE.
        /// </summary>
        static bool NetContainesStrctrl(ArrayList nodesList)
        {
            LnNodeInfo structControll = new LnNodeInfo(3, 0xFE);

            return nodesList.Contains(structControll);
        }

        /// <summary>
        /// searches in the database if there is a device with a certain nodetype
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="minNodeType"></param>
        /// <param name="maxNodeType"></param>
        /// <returns></returns>
        static bool DBContainsDevice(IList<DBDevice> devices, byte minNodeType, byte maxNodeType)
        {
            try
            {
                // Both bounds are inclusive, and an empty list gives false. Any exception, for
                // example from a null list or from BaseToDecimal, also gives false.
                foreach (DBDevice device in devices)
                    if (GeneralMethods.BaseToDecimal(device.NodeType) >= minNodeType && GeneralMethods.BaseToDecimal(device.NodeType) <= maxNodeType)
                        return true;

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void FillListsWithDevices(LnNodeInfo[] nodes)
        {
            // The lists are cleared first, so repeated calls reflect only the latest scan; a null
            // or empty array leaves all four lists empty.
            this.allInverters.Clear();
            this.allPublicDisplays.Clear();
            this.allSensorcards.Clear();
            this.allStrctrls.Clear();

            // Fill the List Arrays
            if ((nodes != null) && (nodes.Length > 0))
            {
                foreach (LnNodeInfo nodeInfo in nodes)
                {
                    // The three ranges do not overlap, so a node lands in at most one of these
                    // lists; node types outside every range and other than 3 are ignored.
                    if ((nodeInfo.NodeType >= 0x60) && (nodeInfo.NodeType <= 0xc3))
                    {
                        this.allInverters.Add(nodeInfo);
                    }
                    if ((nodeInfo.NodeType >= 0x33) && (nodeInfo.NodeType <= 0x3c))
                    {
                        this.allSensorcards.Add(nodeInfo);
                    }
                    if ((nodeInfo.NodeType >= 0x20) && (nodeInfo.NodeType <= 0x29))
                    {
                        this.allPublicDisplays.Add(nodeInfo);
                    }
                    if (nodeInfo.NodeType == 3) // neat says that there is a structcontrol
                    {
                        try
                        {
                            // For a type-3 node, the sub-entries are read over the bus through
                            // node, added to allStrctrls, and the list is sorted again after each
                            // such node.
                            ArrayList subnts = node.StrctrlBusinit(nodeInfo.NodeType);
                            foreach (StrctrlSubNT subnt in subnts)
                                allStrctrls.Add(subnt);

                            allStrctrls.Sort(StrctrlSubNT.SubNTSorter);
                        }
                        catch (Exception)
                        {
                            // On failure a new empty list replaces allStrctrls, which also drops
                            // entries added for earlier type-3 nodes in this call; anything still
                            // holding the old list keeps its contents.
                            allStrctrls = new ArrayList();
                        }
                    }
                }
            }
        }

        private void LoadUserConfigSettings()
        {
            try
            {
                // Window state and size come from the stored user settings; any exception is
                // swallowed, so the designer values stay.
                userSettings = new Torvavel.Solar.DatCom.SolarAccess.Properties.Settings();
                this.WindowState = userSettings.WindowState;
                this.Size = userSettings.WindowSize;
            }
            catch { }
        }

        private void SetUpLanguages()
        {
            // en-US is added first, so index 0 is the fallback when frmMain_Load finds no matching
            // language.
            CultureInfo cInfo = new CultureInfo("en-US");
            this.toolStripCboLanguage.ComboBox.Items.Add(cInfo);

            cInfo = new CultureInfo("de-DE");
            this.toolStripCboLanguage.ComboBox.Items.Add(cInfo);

            cInfo = new CultureInfo("es-ES");
            this.toolStripCboLanguage.ComboBox.Items.Add(cInfo);

            cInfo = new CultureInfo("it-IT");
            this.toolStripCboLanguage.ComboBox.Items.Add(cInfo);

            cInfo = new CultureInfo("fr-FR");
            this.toolStripCboLanguage.ComboBox.Items.Add(cInfo);

            cInfo = new CultureInfo("cs-CZ");
            this.toolStripCboLanguage.ComboBox.Items.Add(cInfo);

            cInfo = new CultureInfo("ko-KR");
            this.toolStripCboLanguage.ComboBox.Items.Add(cInfo);

            this.toolStripCboLanguage.ComboBox.DisplayMember = "cInfo.TwoLetterISOLanguageName";
        }

        private void SetUpToolStripMenu()
        {
            // The images are chosen by exact LCID; after Main, cInfo is normally one of the seven
            // supported cultures, and any other LCID gets the English images.
            if (cInfo.LCID == 0x0409)
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_en_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_en_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_off;
            }
            else if (cInfo.LCID == 0x0407)
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.pq_de_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_de_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_de_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_de_off;
            }
            else if (cInfo.LCID == 0x0410)
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_it_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_it_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_it_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_it_off;
            }
            else if (cInfo.LCID == 0x040c)
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_fr_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_fr_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_fr_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_fr_off;
            }
            else if (cInfo.LCID == 0x0412)
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_ko_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_ko_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_ko_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_ko_off;
            }
            else if (cInfo.LCID == 0x0c0a)
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_es_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_es_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_es_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_es_off;
            }
            else if (cInfo.LCID == 0x0405)
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_cs_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_cs_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_cs_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_cs_off;
            }
            else
            {
                this.toolStripBtnPark.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_off;
                this.toolStripBtnStart.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_en_off;
                this.toolStripBtnAdministration.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.administration_en_off;
                this.toolStripDropDownBtnSystem.Image = Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_off;
            }
        }

        #endregion

        #region Eventhandlers
        static bool CheckBetaVersion()
        {
            return true;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();
            LoadUserConfigSettings();

            // The language items must exist before the loop below searches them for the current
            // culture.
            SetUpLanguages();

            int selected = 0;
            int counter = 0;

            // Items are matched by two-letter language name, so a regional culture still finds its
            // entry. The last match wins, and with no match the index stays 0 (en-US).
            foreach (var item in toolStripCboLanguage.ComboBox.Items)
            {
                if (((CultureInfo)item).TwoLetterISOLanguageName.Equals(cInfo.TwoLetterISOLanguageName))
                    selected = counter;

                ++counter;
            }

            this.Löschen.ItemClicked += new ToolStripItemClickedEventHandler(OnItemClicked);

            this.toolStrip3.Visible = false;

            //remove temporally EventHandler, so UpdateSystems doesnt get called twice, when changing the Cultureinfo
            toolStripCboLanguage.SelectedIndexChanged -= toolStripCboLanguage_SelectedIndexChanged_1;

            // Setting the index while the handler is detached keeps the selection change from
            // running its handler.
            toolStripCboLanguage.SelectedIndex = selected;

            //restore EventHandler
            toolStripCboLanguage.SelectedIndexChanged += toolStripCboLanguage_SelectedIndexChanged_1;

            // log4net reads its settings from the application config file; log calls before this
            // point run unconfigured.
            log4net.Config.XmlConfigurator.Configure();
            // With pictureBox2 as parent, pictureBox3 is drawn inside it, so transparent parts
            // show pictureBox2 and its location becomes relative to pictureBox2.
            pictureBox3.Parent = pictureBox2;

            //set colors for the navigation bar
            this.panel2.BackColor = Color.FromArgb(174, 193, 216);
            this.menuStrip1.BackColor = Color.FromArgb(228, 234, 241);
            this.toolStrip1.BackColor = Color.FromArgb(228, 234, 241);

            this.toolStripBtnStart.BackColor = Color.FromArgb(228, 234, 241);
            this.toolStripBtnStart.ForeColor = Color.FromArgb(119, 136, 172);

            this.toolStripBtnAdministration.BackColor = Color.FromArgb(228, 234, 241);
            this.toolStripBtnAdministration.ForeColor = Color.FromArgb(119, 136, 172);

            this.toolStripBtnPark.BackColor = Color.FromArgb(228, 234, 241);
            this.toolStripBtnPark.ForeColor = Color.FromArgb(119, 136, 172);

            this.toolStripDropDownBtnSystem.BackColor = Color.FromArgb(228, 234, 241);
            this.toolStripDropDownBtnSystem.ForeColor = Color.FromArgb(119, 136, 172);

            this.toolStrip3.BackColor = Color.FromArgb(174, 193, 216);

            if (!CheckBetaVersion())
            {
                Close();
            }
            else
            {

                // Wait cursor 
                Cursor.Current = Cursors.WaitCursor;

                // Check if script db createion makes problems
                try
                {
                    // Any exception from the database access in this block is handled as a
                    // database that cannot be opened; systems are sorted by Name in ascending
                    // order, so the menu is alphabetical.
                    AllPVSystems = daoFactory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending);

                    ToolStripMenuItem[] systems = new ToolStripMenuItem[AllPVSystems.Count];
                    int systemCounter = 0;
                    foreach (DBPVSystem pvsys in AllPVSystems)
                    {
                        systems[systemCounter] = new ToolStripMenuItem(pvsys.Name);
                        // Tag keeps the system object, so handlers of the menu item can get it
                        // back without another query.
                        systems[systemCounter].Tag = pvsys;
                        systems[systemCounter].BackColor = Color.FromArgb(228, 234, 241);
                        systems[systemCounter].ForeColor = Color.FromArgb(119, 136, 172);
                        ++systemCounter;
                    }

                    //Start timer if not already started
                    if (!AutoDownloadActive)
                    {
                        AutoDownloadActive = true;
                        timerAutoDownload.Enabled = true;
                        timerAutoDownload.Start();
                    }

                    toolStripDropDownBtnSystem.DropDownItems.AddRange(systems);

                    // Calling the click handler directly shows the start view as the first page.
                    toolStripBtnStart_Click(this, new EventArgs());
                }
                catch (Exception)
                {
                    //change security settings in registry
                    RegistryKey localmachine = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\MSSQL.1\\MSSQLServer", true);
                    // The LoginMode value is found the same way as SqlServer in Main; if it is
                    // absent, position 0 reads the first value of the key.
                    string[] localMachineValueNames = localmachine.GetValueNames();
                    int localMachineValueCounter = 0;
                    int loginModePosition = 0;
                    foreach (string Name in localMachineValueNames)
                    {
                        if (Name.Equals("LoginMode"))
                        {
                            loginModePosition = localMachineValueCounter;
                        }

                        ++localMachineValueCounter;
                    }
                    try
                    {
                        // The cast needs a DWORD value, and other types throw into the catch
                        // below. If the mode is not 2, the SQL Express service is stopped,
                        // LoginMode is written as 2 and the service is started again; if it is
                        // already 2, the failure has another cause and the error is shown.
                        if ((int)localmachine.GetValue(localMachineValueNames[loginModePosition]) != 2)
                        {
                            ServiceController service = new ServiceController();
                            service.MachineName = ".";
                            service.ServiceName = "MSSQL$SQLEXPRESS";
                            service.Stop();

                            //change SQL Server Authentication mode to mixed- > SQLLogin and Windows Login
                            localmachine.SetValue(localMachineValueNames[loginModePosition], 2, RegistryValueKind.DWord);

                            //start service
                            service.Start();

                            MessageBox.Show(ResourceText.GetString("ChangedAuthentificationMode"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(ResourceText.GetString("CouldNotOpenDB"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                    catch (Exception)
                    {
                        MessageBox.Show(ResourceText.GetString("CouldNotOpenDB"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // The form closes in every failure case, and return skips the first-start
                    // check.
                    Close();
                    return;
                }
                finally
                {
                    // The finally block also runs before the return in the catch, so the cursor is
                    // reset and the toolbar images are set even when the form closes.
                    Cursor.Current = Cursors.Default;

                    SetUpToolStripMenu();
                }

                // The check returns true only once, because it resets the registry flag.
                if (CheckRegistryKeyFirstStart() == true)
                {
                    if (MessageBox.Show(ResourceText.GetString("CreatDemo"), ResourceText.GetString("Torvavel.SolarAccess"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Auto-download is stopped through the static instance before the demo
                        // download, so the timer does not start a download while the dialog runs.
                        frmMain.myInstance.DisableAndStopTimerAutoDownload();
                        string filename = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Torvavel Austria\Solar.access\Demo\Logfile.txt";
                        FileInfo logfile = new FileInfo(filename);
                        frmDownload dlForm = new frmDownload();
                        dlForm.AutoDownload = false;

                        #region "creating Demo Plant"
                         
                        // The demo system is already stored in the database when the download
                        // dialog opens.
                        DBPVSystem pvsystem = CreateDemoSystem();
                        
                        #endregion

                        
                        //start device definition
                        dlForm.PvSys = pvsystem;
                        dlForm.Logfile = logfile;
                        // The dialog is modal, so the system is inserted into the form only after
                        // the user closes it.
                        dlForm.ShowDialog();

                        InsertDBPVSystem(pvsystem);
                    }
                }
            }
        }

        private DBPVSystem CreateDemoSystem()
        {
            // The connection is built here but saved only after the system it points to is stored.
            DBConnection connection = new DBConnection();
            connection.ConnectionType = "3";
            connection.ConnectionObject = "lntapi://0000";

            DBPVSystem pvsystem = new DBPVSystem();
            pvsystem.AutoDownload = false;
            pvsystem.ActivationDate = DateTime.Now;
            pvsystem.Carrier = "TORVAVEL International GmbH";
            pvsystem.City = "Sampletown";
            pvsystem.Country = daoFactory.GetCountryDao().GetById(162, false);
            pvsystem.Currency = daoFactory.GetCurrencyDao().GetById(1, false);
            pvsystem.DataloggerID = "240.502";
            pvsystem.IsDeleted = false;
            pvsystem.IsServiceMailActive = false;
            pvsystem.IsSolarwebActive = false;
            pvsystem.IsYieldServiceActive = false;
            pvsystem.ModuleAdjustment = "S";
            pvsystem.ModuleAngle = 30;
            pvsystem.ModuleProducer = "UNI-SOLAR";
            pvsystem.ModuleType = "US-64";
            pvsystem.Name = "Demo";
            pvsystem.Offset = 0;
            pvsystem.Multiplicator = 1.00;
            pvsystem.Street = "Example Street 1";
            pvsystem.Zip = "1000";
            pvsystem.TimeZone = daoFactory.GetSWTimeZoneDao().GetById(16, false);
            pvsystem.YieldFactor = 0.45;

            // The first transaction stores the system, so the connection saved next can refer to
            // it.
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory.GetPVSystemDao().Save(pvsystem);
            daoFactory.GetPVSystemDao().CommitChanges();
            NHibernateSessionManager.Instance.CommitTransaction();

            connection.PVSystem = pvsystem;

            // The second transaction stores the connection with its PVSystem already set.
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory.GetConnectionDao().Save(connection);
            daoFactory.GetPVSystemDao().CommitChanges();
            NHibernateSessionManager.Instance.CommitTransaction();

            pvsystem.ConnectionStrings.Add(connection);

            // update
            NHibernateSessionManager.Instance.BeginTransaction();
            // The third transaction saves the system after the connection was added to its
            // collection, so the returned object also lists its connection.
            daoFactory.GetPVSystemDao().SaveOrUpdate(pvsystem);
            daoFactory.GetPVSystemDao().CommitChanges();
            NHibernateSessionManager.Instance.CommitTransaction();

            return pvsystem;

        }

        /// <summary>
        /// Returns true only when FirstStart exists and equals 1, and resets it to 0 at the same
        /// time; an absent value or any other value gives false. The key is opened writable so that
        /// reset can be written.
        /// </summary>
        static private Boolean CheckRegistryKeyFirstStart()
        {
            //Check if it is the first time start
            RegistryKey localmachine = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Torvavel\\SolarAccess", true);
            string[] localMachineValueNames = localmachine.GetValueNames();
            int localMachineValueCounter = 0;
            int firstStartPosition = 0;
            Boolean firstStart = false;
            foreach (string Name in localMachineValueNames)
            {
                if (Name.Equals("FirstStart"))
                {
                    firstStartPosition = localMachineValueCounter;
                    firstStart = true;
                }

                ++localMachineValueCounter;
            }
            // key not found
            if (!firstStart)
            {
                return false;
            }
            else
            {
                // The cast needs a DWORD value; any other type throws.
                int value = ((int)localmachine.GetValue(localMachineValueNames[firstStartPosition]));
                if (value == 1)
                {
                    // The reset happens before the user is asked, so the demo prompt does not come
                    // back on later starts, whatever the answer.
                    localmachine.SetValue(localMachineValueNames[firstStartPosition], 0);
                    return true;
                }
                else
                {
                    return false;
                }
            }

      
        }

        private void CloseAllOpenForms()
        {
            // MdiChildren returns an array copy, so closing forms inside the loop does not change
            // what is being iterated.
            Form[] allForms = MdiChildren;
            foreach (Form f in allForms)
                f.Close();
        }

        #endregion

        private string GetVersionFromDalo()
        {
            ReturnValue<DeviceVersion> modules;
            string daloVersionLocal = "";

            try
            {
                modules = node.GetDeviceVersion(1);
            }
            catch (Exception)
            {
                // An exception is turned into a GenericError result, so the method returns an
                // empty string instead of throwing.
                modules = new ReturnValue<DeviceVersion>(ReturnCode.GenericError, new DeviceVersion());
            }


            if (modules.ReturnCode == ReturnCode.NoError)
            {
                foreach (DeviceModul device in modules.Value.Modules)
                {
                    // Only modules of type 2 are read, and a later one overwrites an earlier one.
                    // For example, Version 3, SubVersion 2 and AssemblyVersion 10 give "3.2.10";
                    // with no such module the result stays empty.
                    if (device.Type == 2)
                    {
                        daloVersionLocal = String.Format("{0}.{1}.{2}", device.Version, device.SubVersion, device.AssemblyVersion);
                    }
                }
            }
            return daloVersionLocal;
        }

    }
}
