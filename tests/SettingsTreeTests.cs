/*
 * Runs the program once and drives it from inside, and every test checks the result of that one
 * run. The one-time setup starts the device processes and saves a plant whose TCP connection uses
 * the port they return. It then hands TestProgram.Run a callback that calls SettingsProbe.Run with
 * the program's path. The probe works through a fixed order of steps on its timers and records
 * each value in one serializable Outcome. The tests only assert on that shared Outcome. If an
 * early step fails, Error is set and each test fails at its Error check, while the teardown
 * removes the plant, the Components folder and the processes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using NUnit.Framework;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using static Tests.TestProgram;

namespace Tests
{
    /// <summary>
    /// The settings tree (012): the program (Main in out/, as TestProgram starts it) connects to
    /// a plant on the device stand-in (an old datalogger, "252.x", whose connect asks no password)
    /// through the LocalNet server; the connect builds the settings tree with a node per device kind
    /// and, once the config module's refresh ended, the datalogger's pages. Then a string control's
    /// limit (frmToolsStrctrl), the inverters' logging interval (frmDaloLoop) and the modem type
    /// (frmDaloModem) are changed through the forms' own save buttons and read back by a new form
    /// from the stand-in, the modem after a second connect. The connects write the plant's
    /// Components.xml (HandleComponents). The program must not run meanwhile (its single-instance
    /// check).
    /// </summary>
    [TestFixture]
    public class SettingsTreeTests
    {
        private const string DaloId = "252.66051";

        private DBPVSystem plant;
        private Process standIn;
        private Process lnServer;
        /// <summary>
        /// Filled once by the one-time setup and only read by the tests. It is null when the main
        /// window never opened, because Run returns null while its step is still 0.
        /// </summary>
        private SettingsProbe.Outcome outcome;

        [OneTimeSetUp]
        public void ConnectTheProgram()
        {
            // Returns the port the plant's lntcp connection must use. The two processes are kept
            // so that StopAll can end them.
            int port = TestProgram.StartDevices("--dalo-id " + DaloId, out standIn, out lnServer);

            // The ticks make the name unique per run. This matters because the probe picks the
            // plant by its exact text in the System drop-down, and the Components folder is named
            // after it.
            plant = TestPlant.Create(DaloId, "Settings tree " + DateTime.Now.Ticks);
            plant.Multiplicator = 1;
            TestPlant.AddConnection(plant, "TCP", "lntcp://127.0.0.1:" + port);
            // Saved before the program starts, so the plant is already in the database when the
            // program reads it.
            TestPlant.Save(plant);

            // The callback gets a probe and the program's path and returns the probe's Outcome,
            // which every test then reads.
            outcome = TestProgram.Run((SettingsProbe probe, string exe) => probe.Run(exe, plant.Name));
            // the general text table (another test may have left a named one active)
            ResourceText.InitializeResources();
        }

        [OneTimeTearDown]
        public void StopAll()
        {
            // Null when setup failed before the plant was created.
            if (plant != null)
                TestPlant.Delete(plant);
            // ComponentsFolder is set only once the probe reached step 4. The file is deleted
            // first because Directory.Delete without recursion throws on a folder that is not
            // empty.
            if (outcome != null && outcome.ComponentsFolder != null)
            {
                File.Delete(outcome.ComponentsFolder + "\\Components.xml");
                Directory.Delete(outcome.ComponentsFolder);
            }
            TestProgram.Stop(lnServer);
            TestProgram.Stop(standIn);
        }

        [Test]
        public void TheConnectBuildsANodePerDeviceKindAndTheDataloggersPages()
        {
            // Each test repeats these two checks. All tests read the same Outcome, and a null
            // Outcome or a set Error means the run stopped before the values were collected.
            Assert.That(outcome, Is.Not.Null, "the main window did not open (does the program run already?)");
            Assert.That(outcome.Error, Is.Null);
            // Maps each node's text to the texts of its children, as collected in step 1. The keys
            // are localized texts, so the expected values are looked up through ResourceText as
            // well.
            Dictionary<string, List<string>> tree = outcome.Children;
            // SupersetOf lets the Settings node have further children besides the five device
            // kinds.
            Assert.That(tree[ResourceText.GetString("frmMain.Settings")], Is.SupersetOf(new[]
            {
                ResourceText.GetString("Datalogger"), ResourceText.GetString("frmMain.Inverter"),
                ResourceText.GetString("frmMain.Strctrl"), ResourceText.GetString("frmMain.Sensor"),
                ResourceText.GetString("frmMain.PublicDisplay")
            }));
            // EquivalentTo demands exactly these nine pages, in any order.
            Assert.That(tree[ResourceText.GetString("Datalogger")], Is.EquivalentTo(new[]
            {
                ResourceText.GetString("DaloPassword"), ResourceText.GetString("DaloTimeDate"), ResourceText.GetString("DaloSolarWeb"),
                ResourceText.GetString("DaloEmail"), ResourceText.GetString("DaloService"), ResourceText.GetString("DataLoop"),
                ResourceText.GetString("DaloModem"), ResourceText.GetString("DaloSMS"), ResourceText.GetString("DaloSysInfo")
            }));
            // the inverters appear twice (Present and Settings), the string control's measuring elements too
            Assert.That(tree[ResourceText.GetString("frmMain.Inverter")], Has.Count.EqualTo(4));
            // Besides the count of eight, the formatted text with device 1 must be among the
            // children.
            Assert.That(tree[ResourceText.GetString("frmMain.Strctrl")], Has.Count.EqualTo(8)
                .And.Contains(string.Format(ResourceText.GetString("frmMain.Strctrldevice"), 1)));
            // Exactly one sensor card child and one public display child, each formatted with 0.
            Assert.That(tree[ResourceText.GetString("frmMain.Sensor")], Is.EqualTo(new[] { string.Format(ResourceText.GetString("frmMain.Sk"), 0) }));
            Assert.That(tree[ResourceText.GetString("frmMain.PublicDisplay")], Is.EqualTo(new[] { string.Format(ResourceText.GetString("frmMain.PublicDisplayDevice"), 0) }));
        }

        [Test]
        public void TheStringControlsLimitIsWrittenAndReadBack()
        {
            Assert.That(outcome, Is.Not.Null, "the main window did not open (does the program run already?)");
            Assert.That(outcome.Error, Is.Null);
            // The limit is compared as text, because the probe reads and writes the text box. Both
            // 12 and 7.25 are formatted in the current culture, the same way the probe writes the
            // new value.
            Assert.That(outcome.LimitBefore, Is.EqualTo(12.ToString(CultureInfo.CurrentCulture)));
            // The text of the message box the save button showed, as AnswerMessageBoxes kept it.
            Assert.That(outcome.LimitBox, Is.EqualTo(ResourceText.GetString("ChangesAssumed")));
            Assert.That(outcome.LimitAfter, Is.EqualTo(7.25.ToString(CultureInfo.CurrentCulture)));
        }

        [Test]
        public void TheDataloggersLoggingIntervalIsWrittenAndReadBack()
        {
            Assert.That(outcome, Is.Not.Null, "the main window did not open (does the program run already?)");
            Assert.That(outcome.Error, Is.Null);
            // 15 minutes (index 2) to 5 minutes (index 0)
            Assert.That(outcome.LoopBefore, Is.EqualTo(2));
            // The text of the message box btnAccept_Click showed.
            Assert.That(outcome.LoopBox, Is.EqualTo(ResourceText.GetString("ChangesAssumed")));
            Assert.That(outcome.LoopAfter, Is.EqualTo(0));
        }

        [Test]
        public void TheModemTypeIsReadBackAfterAConnect()
        {
            Assert.That(outcome, Is.Not.Null, "the main window did not open (does the program run already?)");
            Assert.That(outcome.Error, Is.Null);
            // GSM, the last of the screen's five types (datalogger item 234)
            Assert.That(outcome.ModemAfter, Is.EqualTo(4));
        }

        [Test]
        public void TheComponentsFileIsWrittenOnTheFirstConnectAndComparedOnTheSecond()
        {
            Assert.That(outcome, Is.Not.Null, "the main window did not open (does the program run already?)");
            Assert.That(outcome.Error, Is.Null);
            // The expected entries of the first Components.xml in document order, as Components
            // formats them. The string control appears four times, and no entry carries the "
            // without version" suffix.
            List<string> found = new List<string> { "Datenlogger 1 black", "StringControl 3 black", "StringControl 3 black",
                "StringControl 3 black", "StringControl 3 black", "PublicDisplay 32 black", "SensorCard 51 black",
                "Inverter 96 black", "Inverter 97 black" };
            // EqualTo on lists compares item by item, so the element order in the file matters.
            Assert.That(Components(outcome.ComponentsFirst), Is.EqualTo(found));
            // the copy of an inverter under node type 98, which the plant does not have
            found.Add("Inverter 98 grey");
            // After the second connect the added copy under 98 must be the last element and be
            // marked grey. All earlier entries must stay unchanged.
            Assert.That(Components(outcome.ComponentsSecond), Is.EqualTo(found));
        }

        /// <summary>
        /// Per component: element, node type and colour, and whether it lacks a software version.
        /// </summary>
        private static List<string> Components(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            List<string> components = new List<string>();
            // Every child element of the root counts as one component. For example, an Inverter
            // element with color black and a NodeType child of 96 gives "Inverter 96 black". An
            // element without a NodeType child would make the indexer return null and throw here.
            foreach (XmlElement e in doc.DocumentElement.ChildNodes)
                components.Add(e.Name + " " + e["NodeType"].InnerText + " " + e.GetAttribute("color")
                    + (e.SelectSingleNode(".//*[starts-with(name(), 'Software')]") == null ? " without version" : ""));
            return components;
        }

        /// <summary>
        /// Lives in the program's domain and drives it on its UI thread with two timers (the forms
        /// are reached by reflection: this project does not reference Windows Forms): one picks the
        /// plant, waits for the tree and uses the forms; the other answers each message box the
        /// forms show and keeps its text.
        /// </summary>
        public class SettingsProbe : MarshalByRefObject
        {

            /// <summary>
            /// Serializable, so that Run can hand a copy back to the calling domain while the probe
            /// itself is a MarshalByRefObject.
            /// </summary>
            [Serializable]
            public class Outcome
            {
                /// <summary>
                /// Keyed by the parent's text, so two parents with equal text share one list.
                /// </summary>
                public Dictionary<string, List<string>> Children = new Dictionary<string, List<string>>();
                public string LimitBefore, LimitAfter, LimitBox, Error;
                /// <summary>
                /// -1 marks a value that was never read, so a run that stopped early fails the
                /// index assertions.
                /// </summary>
                public int LoopBefore = -1, LoopAfter = -1, ModemAfter = -1;
                public string LoopBox, ComponentsFolder, ComponentsFirst, ComponentsSecond;
            }

            private readonly Outcome outcome = new Outcome();
            /// <summary>
            /// Loaded in step 0; the forms' types are looked up in it.
            /// </summary>
            private Assembly program;
            /// <summary>
            /// The program's main window. The tree data, the fields the forms need and the System
            /// drop-down are all read from it by reflection.
            /// </summary>
            private object main;
            /// <summary>
            /// The timers are held as object because their type is only reached by reflection.
            /// Finish disables driver, but closer stays enabled and keeps answering message boxes.
            /// </summary>
            private object driver, closer;
            /// <summary>
            /// Values 0 to 5 are the steps Step runs, and 6 means finished. Run treats any value
            /// above 0 as an Outcome worth returning.
            /// </summary>
            private int step;
            /// <summary>
            /// Guards against a tick that arrives while a step is still running, for example while
            /// a modal message box pumps messages inside a button handler.
            /// </summary>
            private bool busy;
            /// <summary>
            /// The cModuleObject of the first connect. Step 5 waits until the second connect has
            /// replaced it.
            /// </summary>
            private object firstConnect;
            /// <summary>
            /// Set by AnswerMessageBoxes and read by the step right after a button click. It is
            /// cleared before each click so that an older box's text is not taken.
            /// </summary>
            private string lastBox;
            /// <summary>
            /// Started with the probe and never reset, so the 240 s limit in Drive covers the whole
            /// run, not a single step.
            /// </summary>
            private readonly Stopwatch clock = Stopwatch.StartNew();

            public Outcome Run(string exePath, string plantName)
            {
                this.plantName = plantName;
                // ExecuteAssembly blocks for the program's whole run, so both timers are created
                // before it is called.
                driver = NewTimer(Drive, 300);
                closer = NewTimer(AnswerMessageBoxes, 300);
                AppDomain.CurrentDomain.ExecuteAssembly(exePath);
                // step stays 0 when the main window was never found, and the caller then gets
                // null.
                return step > 0 ? outcome : null;
            }

            private string plantName;

            private void Drive(object sender, EventArgs e)
            {
                if (busy)
                    return;
                busy = true;
                try
                {
                    // A step that returns false is tried again on the next tick. Waiting counts as
                    // a failure only once 240 s have passed since the probe was created.
                    if (!Step() && clock.Elapsed.TotalSeconds > 240)
                        throw new TimeoutException("step " + step + " did not finish");
                }
                catch (Exception ex)
                {
                    // Any exception, the timeout included, ends the run. Its text goes to Error,
                    // and Finish stops the driver and closes the main window.
                    outcome.Error = ex.ToString();
                    Finish();
                }
                finally
                {
                    busy = false;
                }
            }

            /// <summary>Runs the next step; false while it still waits.</summary>
            private bool Step()
            {
                switch (step)
                {
                    case 0:
                        program = Assembly.Load("Torvavel.Solar.DatCom.SolarAccess");
                        main = ShownMainWindow();
                        // The main window is not shown yet; try again on the next tick.
                        if (main == null)
                            return false;
                        ConnectThePlant();
                        step = 1;
                        return true;
                    case 1:
                        // the datalogger's pages come once the config module's refresh ended
                        DataTable rows = ((DataSet)Get(main, "dsNodeStruct")).Tables[0];
                        // Waits for the config module object and for a node whose text is the
                        // DaloSysInfo page's text.
                        if (Get(main, "cModuleObject") == null || !Texts(rows).ContainsValue(ResourceText.GetString("DaloSysInfo")))
                            return false;
                        Dictionary<int, string> texts = Texts(rows);
                        foreach (DataRow row in rows.Rows)
                        {
                            int parent = Convert.ToInt32(row["parent_id"]);
                            // Rows whose parent has no entry in texts are skipped. A child row
                            // without a tree info object would throw KeyNotFoundException below,
                            // which Drive records as Error.
                            if (!texts.ContainsKey(parent))
                                continue;
                            if (!outcome.Children.ContainsKey(texts[parent]))
                                outcome.Children[texts[parent]] = new List<string>();
                            outcome.Children[texts[parent]].Add(texts[Convert.ToInt32(row["ID"])]);
                        }
                        step = 2;
                        return true;
                    case 2:
                        {
                            // as ShowMdiForm opens a string control's settings (its first measuring element)
                            object form = StringControlForm();
                            // The limit is read and written through the text box's Text, so both
                            // values are culture-formatted strings.
                            object limit = Get(form, "txtLimit");
                            outcome.LimitBefore = (string)Get(limit, "Text");
                            Set(limit, "Text", 7.25.ToString(CultureInfo.CurrentCulture));
                            lastBox = null;
                            // The click handler is invoked directly with a null sender. The
                            // message box it shows is answered by the closer timer, which sets
                            // lastBox.
                            Call(form, "btnOK_Click", null, EventArgs.Empty);
                            outcome.LimitBox = lastBox;
                            Call(form, "Close");
                            // A new form is opened, so the value read back comes from the form's
                            // own load and not from the edited box.
                            form = StringControlForm();
                            outcome.LimitAfter = (string)Get(Get(form, "txtLimit"), "Text");
                            Call(form, "Close");
                            step = 3;
                            return true;
                        }
                    case 3:
                        {
                            object form = LoopForm();
                            object inverters = Get(form, "cboLoopInverters");
                            // The interval is compared by its combo box index, not by its text.
                            outcome.LoopBefore = (int)Get(inverters, "SelectedIndex");
                            Set(inverters, "SelectedIndex", 0);
                            lastBox = null;
                            // Saved through the form's own accept handler; its message box text is
                            // kept in the same way as for the limit.
                            Call(form, "btnAccept_Click", null, EventArgs.Empty);
                            outcome.LoopBox = lastBox;
                            Call(form, "Close");
                            form = LoopForm();
                            outcome.LoopAfter = (int)Get(Get(form, "cboLoopInverters"), "SelectedIndex");
                            Call(form, "Close");
                            step = 4;
                            return true;
                    }
                    case 4:
                        {
                            // the components the first connect wrote; a copy of an inverter's entry
                            // under another node type; GSM saved on the modem screen; connect again
                            outcome.ComponentsFolder = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                                + "\\Torvavel Austria\\Solar.access\\" + plantName);
                            string file = outcome.ComponentsFolder + "\\Components.xml";
                            // Waits until the file exists and ends with the closing root tag, so a
                            // file that is only partly written is not read.
                            if (!File.Exists(file) || !File.ReadAllText(file).EndsWith("</Components>"))
                                return false;
                            outcome.ComponentsFirst = File.ReadAllText(file);
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(outcome.ComponentsFirst);
                            // Deep copy of the first Inverter element; only its NodeType is
                            // changed to 98 before it is appended.
                            XmlNode copy = doc.DocumentElement["Inverter"].CloneNode(true);
                            copy["NodeType"].InnerText = "98";
                            doc.DocumentElement.AppendChild(copy);
                            // The changed file is saved before the second connect, so that connect
                            // finds the extra entry.
                            doc.Save(file);
                            object form = ModemForm();
                            // Index 4 is selected and saved; no message box text is kept for the
                            // modem.
                            Set(Get(form, "cboDaloModem"), "SelectedIndex", 4);
                            Call(form, "btnSave_Click", null, EventArgs.Empty);
                            Call(form, "Close");
                            // Remembered so that step 5 can recognise the second connect's object
                            // by reference.
                            firstConnect = Get(main, "cModuleObject");
                            ConnectThePlant();
                            step = 5;
                            return true;
                        }
                    case 5:
                        {
                            // a new refresh of the datalogger's menu ended, the components were compared
                            object modemObject = Get(main, "cModuleObject");
                            // Waits until cModuleObject is a new object (a reference comparison),
                            // ComesFromConfigModule is true and the file contains grey.
                            if (modemObject == firstConnect || !(bool)Get(main, "ComesFromConfigModule")
                                || !File.ReadAllText(outcome.ComponentsFolder + "\\Components.xml").Contains("grey"))
                                return false;
                            outcome.ComponentsSecond = File.ReadAllText(outcome.ComponentsFolder + "\\Components.xml");
                            object form = ModemForm();
                            // Read from a new form after the reconnect, so the index shows the
                            // stored modem type.
                            outcome.ModemAfter = (int)Get(Get(form, "cboDaloModem"), "SelectedIndex");
                            Call(form, "Close");
                            // Last step: after Finish, the value of step is 6.
                            Finish();
                            return true;
                        }
                }
                // Step 6 and any other value do nothing and count as done, so ticks after Finish
                // never run into the timeout.
                return true;
            }

            private void ConnectThePlant()
            {
                // Clicks every item of the System drop-down whose text equals the plant name. If
                // no item matches, nothing connects and the next step waits until the timeout.
                foreach (object item in (IEnumerable)Get(Get(main, "toolStripDropDownBtnSystem"), "DropDownItems"))
                    if (plantName.Equals(Get(item, "Text")))
                        Call(item, "PerformClick");
            }

            private object ModemForm()
            {
                object form = Activator.CreateInstance(program.GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmDaloModem", true));
                // The cast throws if the main window's configDialog is not an
                // IConfigurationDialog.
                Set(form, "ConfigDialog_", (IConfigurationDialog)Get(main, "configDialog"));
                return Show(form);
            }

            private object StringControlForm()
            {
                object form = Activator.CreateInstance(program.GetType("Torvavel.Solar.DatCom.SolarAccess.frmToolsStrctrl", true));
                Set(form, "Node", Get(main, "node"));
                // Receiver 1 together with the main window's node, net and string control list.
                Set(form, "Receiver", (byte)1);
                Set(form, "Net", Get(main, "net"));
                Set(form, "Strctrl", Get(main, "allStrctrls"));
                return Show(form);
            }

            private object LoopForm()
            {
                object form = Activator.CreateInstance(program.GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmDaloLoop", true));
                Set(form, "Node", Get(main, "node"));
                Set(form, "ConfigDialog", (IConfigurationDialog)Get(main, "configDialog"));
                return Show(form);
            }

            private object Show(object form)
            {
                // Each form opens as an MDI child of the main window.
                Set(form, "MdiParent", main);
                Call(form, "Show");
                return form;
            }

            private void Finish()
            {
                // Set before the timer is disabled, so a tick that is still queued finds step 6
                // and does nothing.
                step = 6;
                Set(driver, "Enabled", false);
                Call(main, "Close");
            }

            /// <summary>Answers an open message box with OK and keeps its text.</summary>
            private void AnswerMessageBoxes(object sender, EventArgs e)
            {
                // Forms, from TestProgram, is formatted with the type name. The true argument
                // makes a missing type throw.
                Type application = Type.GetType(string.Format(Forms, "Application"), true);
                // OpenForms is copied into an ArrayList first, because closing a box can change
                // the collection during the loop.
                foreach (object form in new ArrayList((ICollection)application.GetProperty("OpenForms").GetValue(null, null)))
                {
                    // Message boxes are recognised by their type name; every other open form is
                    // left alone.
                    if (!form.GetType().Name.Contains("MessageBox"))
                        continue;
                    // If several boxes are open at once, lastBox keeps the text of the last one in
                    // the list.
                    lastBox = (string)Get(form, "msgbox_text");
                    // Setting DialogResult on a modal form closes it with that result, as if OK
                    // had been pressed.
                    Set(form, "DialogResult", Enum.Parse(Type.GetType(string.Format(Forms, "DialogResult"), true), "OK"));
                }
            }

            private static Dictionary<int, string> Texts(DataTable rows)
            {
                Dictionary<int, string> texts = new Dictionary<int, string>();
                foreach (DataRow row in rows.Rows)
                    if (row["ITreeInfoObject"] != DBNull.Value)
                        texts[Convert.ToInt32(row["ID"])] = (string)Call(row["ITreeInfoObject"], "GetTreeViewItemNodeText") ?? "";
                return texts;
            }
        }
    }
}
