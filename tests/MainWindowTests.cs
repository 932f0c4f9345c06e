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
    /// The program's start (012), run as TestProgram runs it.
    /// </summary>
    [TestFixture]
    public class MainWindowTests
    {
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
            string[] shown = TestProgram.Run((MainWindowProbe probe, string exe) => probe.Run(exe));

            Assert.That(shown, Is.Not.Null, "the main window did not open (does the program run already?)");
            List<string> expected = factory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending).Select(p => p.Name).ToList();
            Assert.That(shown, Is.EqualTo(expected));
            Assert.That(shown, Has.Member(plant.Name));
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
