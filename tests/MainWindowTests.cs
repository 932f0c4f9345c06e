using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;

namespace Tests
{
    /// <summary>
    /// The program's start (012): Main of Torvavel.Solar.DatCom.SolarAccess.exe runs in out/, the
    /// folder `./solaraccess` starts it from, with its own exe.config (in an application domain of
    /// its own), against the MariaDB database of `./solaraccess setup`. The program must not run
    /// meanwhile: its single-instance check would end the start at once.
    /// </summary>
    [TestFixture]
    public class MainWindowTests
    {
        private const string ExeName = "Torvavel.Solar.DatCom.SolarAccess.exe";

        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        private DBPVSystem plant;

        [SetUp]
        public void CreatePlant()
        {
            plant = TestPlant.Create("main." + DateTime.Now.Ticks, "Main window test " + DateTime.Now.Ticks);
            plant.Multiplicator = 1;
            TestPlant.Save(plant);
        }

        [TearDown]
        public void DeletePlant()
        {
            TestPlant.Delete(plant);
        }

        [Test]
        public void TheStartListsThePlantsOfTheDatabaseInThePlantDropDown()
        {
            string outDir = FindOutFolder();
            string[] shown = StartProgram(outDir);

            Assert.That(shown, Is.Not.Null, "the main window did not open (does the program run already?)");
            List<string> expected = factory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending).Select(p => p.Name).ToList();
            Assert.That(shown, Is.EqualTo(expected));
            Assert.That(shown, Has.Member(plant.Name));
        }

        /// <summary>
        /// Runs the program's Main in out/ in a domain configured like the program's process and
        /// returns the texts of the plant drop-down once the main window shows.
        /// </summary>
        private static string[] StartProgram(string outDir)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = outDir;
            setup.ConfigurationFile = Path.Combine(outDir, ExeName + ".config");
            AppDomain domain = AppDomain.CreateDomain("SolarAccess", null, setup);
            string workingFolder = Environment.CurrentDirectory;
            try
            {
                // Main reads and rewrites its exe.config in the working folder.
                Environment.CurrentDirectory = outDir;
                MainWindowProbe probe = (MainWindowProbe)domain.CreateInstanceFromAndUnwrap(typeof(MainWindowProbe).Assembly.Location, typeof(MainWindowProbe).FullName);
                return probe.Run(Path.Combine(outDir, ExeName));
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
                AppDomain.Unload(domain);
            }
        }

        private static string FindOutFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "out", ExeName)))
                dir = dir.Parent;
            Assert.That(dir, Is.Not.Null, "out/" + ExeName + " is not built");
            return Path.Combine(dir.FullName, "out");
        }

        /// <summary>
        /// Lives in the program's domain: starts the program and, once its main window is shown,
        /// reads the plant drop-down (toolStripDropDownBtnSystem) and closes the window. The forms
        /// are reached by reflection (this project does not reference Windows Forms).
        /// </summary>
        public class MainWindowProbe : MarshalByRefObject
        {
            private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

            private EventInfo idleEvent;
            private EventHandler idleHandler;
            private string[] shown;

            public string[] Run(string exePath)
            {
                Type application = Type.GetType("System.Windows.Forms.Application, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true);
                idleEvent = application.GetEvent("Idle");
                idleHandler = Application_Idle;
                idleEvent.AddEventHandler(null, idleHandler);
                AppDomain.CurrentDomain.ExecuteAssembly(exePath);
                idleEvent.RemoveEventHandler(null, idleHandler);
                return shown;
            }

            private void Application_Idle(object sender, EventArgs e)
            {
                Type mainType = Assembly.Load("Torvavel.Solar.DatCom.SolarAccess").GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmMain", true);
                object main = mainType.GetField("myInstance", Members).GetValue(null);
                if (main == null || !(bool)mainType.GetProperty("Visible").GetValue(main, null))
                    return;

                idleEvent.RemoveEventHandler(null, idleHandler);
                object plants = mainType.GetField("toolStripDropDownBtnSystem", Members).GetValue(main);
                IEnumerable items = (IEnumerable)plants.GetType().GetProperty("DropDownItems").GetValue(plants, null);
                List<string> texts = new List<string>();
                foreach (object item in items)
                    texts.Add((string)item.GetType().GetProperty("Text").GetValue(item, null));
                shown = texts.ToArray();
                mainType.GetMethod("Close", Type.EmptyTypes).Invoke(main, null);
            }
        }
    }
}
