using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;

namespace Tests
{
    /// <summary>
    /// The demo plant of the first start (012, frmMain.Startup.cs): with FirstStart = 1 in the registry,
    /// Main asks whether to create it and, on Yes, loads the demo's Logfile.txt (shipped in
    /// out/Demo) through frmDownload's log-file path. Main runs in out/ in an application domain of
    /// its own, as MainWindowTests starts it, with a registry of its own (MONO_REGISTRY_PATH), so
    /// that no FirstStart is left in the shared one. The program must not run meanwhile.
    /// </summary>
    [TestFixture]
    public class DemoPlantTests
    {
        private readonly IDaoFactory factory = new NHibernateDaoFactory();

        [Test]
        public void FirstStart_Yes_ImportsTheDemoLogIntoTheNewDemoPlant()
        {
            // NHibernate is set up in this domain before the program's domain loads its own copy
            NHibernateSessionManager.Instance.CloseSession();
            string outDir = TestProgram.OutFolder();
            string registry = Path.Combine(Path.GetTempPath(), "DemoPlantTests-" + Guid.NewGuid().ToString("N"));
            DemoProbe.Result result = StartProgram(outDir, registry);

            Assert.That(result.Error, Is.Null);
            Assert.That(result.Asked, Is.True, "the first start did not ask for the demo plant");
            Assert.That(result.DemoID, Is.GreaterThan(0), "no new plant in the plant drop-down");
            DBPVSystem demo = factory.GetPVSystemDao().GetById(result.DemoID, false);
            try
            {
                Assert.That(demo.Name, Is.EqualTo("Demo"));
                Assert.That(result.FirstStartAfter, Is.EqualTo(0));

                // the log's devices: inverters IG 30 and IG 40, the sensor card
                Assert.That(demo.FindDeviceByNodeType("60").DeviceType, Is.EqualTo("FC"));
                Assert.That(demo.FindDeviceByNodeType("61").DeviceType, Is.EqualTo("FD"));
                Assert.That(demo.FindDeviceByNodeType("33").DeviceGroup, Is.EqualTo("Sensorkarte"));
                Assert.That(demo.InverterDevices.Count, Is.EqualTo(2));

                // energy per day in Wh: the energy of each day's inverter records (Ws) / 3600
                DateTime day = new DateTime(2026, 6, 15);
                Assert.That(DaySums(demo.FindDeviceByNodeType("60").GetChannelDescription(0, "sum"), day),
                    Is.EqualTo(new[] { 14921.3475, 15325.7394, 21137.515 }));
                Assert.That(DaySums(demo.FindDeviceByNodeType("61").GetChannelDescription(0, "sum"), day),
                    Is.EqualTo(new[] { 19895.1319, 20434.3208, 28183.3575 }));
                Assert.That(DaySums(demo.FindDeviceByNodeType("33").GetChannelDescription(342, "sum"), day).Length, Is.EqualTo(3));
            }
            finally
            {
                TestPlant.Delete(demo);
            }
        }

        private double[] DaySums(DBChannelDescription channel, DateTime first)
        {
            List<double> sums = new List<double>();
            for (DateTime day = first; day < first.AddDays(3); day = day.AddDays(1))
            {
                DBLogDayValuesID id = new DBLogDayValuesID();
                id.ChannelID = channel.ID;
                id.LogDate = day;
                DBLogDayValues value = factory.GetLogDayValuesDao().GetById(id, false);
                if (value != null)
                    sums.Add(value.SumValue);
            }
            return sums.ToArray();
        }

        private static DemoProbe.Result StartProgram(string outDir, string registry)
        {
            string registryPath = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            // Mono reads the machine registry's folder once in each application domain.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            try
            {
                return TestProgram.Run((DemoProbe probe, string exe) => probe.Run(exe, Path.Combine(outDir, "Demo", "Logfile.txt")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registryPath);
                if (Directory.Exists(registry))
                    Directory.Delete(registry, true);
            }
        }

        /// <summary>
        /// Lives in the program's domain: writes the registry values of a new installation, starts
        /// the program, answers its demo question with Yes and, once the main window shows with a new
        /// plant in its drop-down, reads that plant's ID and closes the window. The forms are reached
        /// by reflection (this project does not reference Windows Forms).
        /// </summary>
        public class DemoProbe : MarshalByRefObject
        {
            private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

            [Serializable]
            public class Result
            {
                public bool Asked;
                public int DemoID = -1;
                public int FirstStartAfter = -1;
                public string Error;
            }

            private readonly Result result = new Result();
            private Type application;
            private EventInfo idleEvent;
            private EventHandler idleHandler;
            private List<int> plantsBefore;
            private object answered;

            public Result Run(string exePath, string shippedLog)
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Torvavel\SolarAccess");
                key.SetValue("SqlServer", "(local)");
                key.SetValue("FirstStart", 1, Microsoft.Win32.RegistryValueKind.DWord);

                // where Main looks for the demo's log (`./solaraccess setup` puts it there)
                FileInfo demoLog = new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Torvavel Austria\Solar.access\Demo\Logfile.txt");
                bool placed = !demoLog.Exists;
                if (placed)
                {
                    demoLog.Directory.Create();
                    File.Copy(shippedLog, demoLog.FullName);
                }
                try
                {
                    application = Type.GetType("System.Windows.Forms.Application, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true);
                    idleEvent = application.GetEvent("Idle");
                    idleHandler = Application_Idle;
                    idleEvent.AddEventHandler(null, idleHandler);
                    AppDomain.CurrentDomain.ExecuteAssembly(exePath);
                    idleEvent.RemoveEventHandler(null, idleHandler);
                    // Main keeps its single-instance mutex, owned by this thread, for the life of the
                    // process; released here, a later start in this process (MainWindowTests) runs.
                    using (System.Threading.Mutex instance = System.Threading.Mutex.OpenExisting("Torvavel.Solar.DatCom.SolarAccess"))
                        instance.ReleaseMutex();
                }
                finally
                {
                    if (placed)
                        demoLog.Delete();
                }
                result.FirstStartAfter = (int)key.GetValue("FirstStart");
                return result;
            }

            private void Application_Idle(object sender, EventArgs e)
            {
                Type mainType = Assembly.Load("Torvavel.Solar.DatCom.SolarAccess").GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmMain", true);
                object main = mainType.GetField("myInstance", Members).GetValue(null);
                object question = null;
                bool downloading = false;
                foreach (object form in (IEnumerable)application.GetProperty("OpenForms").GetValue(null, null))
                {
                    if (form.GetType().Name == "MessageBoxForm")
                        question = form;
                    if (form.GetType().Name == "frmDownload")
                        downloading = true;
                }

                if (question != null && question == answered)
                    return;
                if (question != null)
                {
                    object yes = null;
                    foreach (object control in (IEnumerable)question.GetType().GetProperty("Controls").GetValue(question, null))
                        if ((string)control.GetType().GetProperty("Text").GetValue(control, null) == "Yes")
                            yes = control;
                    if (yes == null || result.Asked)
                    {
                        result.Error = "an unexpected message box";
                        question.GetType().GetMethod("Close", Type.EmptyTypes).Invoke(question, null);
                        return;
                    }
                    result.Asked = true;
                    answered = question;
                    plantsBefore = PlantIDs(mainType, main);
                    yes.GetType().GetMethod("PerformClick").Invoke(yes, null);
                    return;
                }
                if (main == null || downloading || !(bool)mainType.GetProperty("Visible").GetValue(main, null))
                    return;
                if (result.Asked)
                {
                    List<int> plants = PlantIDs(mainType, main);
                    if (plants.Count == plantsBefore.Count)
                        return;
                    foreach (int id in plants)
                        if (!plantsBefore.Contains(id))
                            result.DemoID = id;
                }

                idleEvent.RemoveEventHandler(null, idleHandler);
                mainType.GetMethod("Close", Type.EmptyTypes).Invoke(main, null);
            }

            /// <summary>
            /// The IDs of the plants in the plant drop-down (toolStripDropDownBtnSystem).
            /// </summary>
            private static List<int> PlantIDs(Type mainType, object main)
            {
                object plants = mainType.GetField("toolStripDropDownBtnSystem", Members).GetValue(main);
                List<int> ids = new List<int>();
                foreach (object item in (IEnumerable)plants.GetType().GetProperty("DropDownItems").GetValue(plants, null))
                {
                    object plant = item.GetType().GetProperty("Tag").GetValue(item, null);
                    ids.Add((int)plant.GetType().GetProperty("ID").GetValue(plant, null));
                }
                return ids;
            }
        }
    }
}
