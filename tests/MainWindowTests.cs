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
            // Ticks make the name unique, so Has.Member below shows that this very plant reached
            // the drop-down.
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
            // The drop-down must list every plant in the database, not just the test's, in
            // ascending name order.
            List<string> expected = factory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending).Select(p => p.Name).ToList();
            Assert.That(shown, Is.EqualTo(expected));
            Assert.That(shown, Has.Member(plant.Name));
        }

        /// <summary>
        /// Lives in the program's domain: reads the plant drop-down (toolStripDropDownBtnSystem)
        /// of the main window. The forms are reached by reflection (this project does not
        /// reference Windows Forms).
        /// </summary>
        public class MainWindowProbe : ProgramProbe
        {
            private string[] shown;

            public string[] Run(string exePath)
            {
                Start(exePath);
                // Stays null unless Shown ran during Start; the test takes null as a main window
                // that never opened.
                return shown;
            }

            protected override void Shown(object main)
            {
                // A private field of the main form read by name, so renaming it in the form breaks
                // this probe.
                object plants = main.GetType().GetField("toolStripDropDownBtnSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                IEnumerable items = (IEnumerable)plants.GetType().GetProperty("DropDownItems").GetValue(plants, null);
                List<string> texts = new List<string>();
                foreach (object item in items)
                    texts.Add((string)item.GetType().GetProperty("Text").GetValue(item, null));
                shown = texts.ToArray();
            }
        }
    }
}
