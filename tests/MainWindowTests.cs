/*
 * Starts the real program with a test plant in the database and a configuration file holding a
 * stale connection entry, then checks both the main window's plant drop-down and the entry written
 * back. TestProgram.Run gives a MainWindowProbe the executable path; the probe's Start opens the
 * program, and its Shown override receives the main window and reads the drop-down texts by
 * reflection. The result is compared with all plant names from the database, ordered by Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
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
            // Ticks make the name and ID unique, so neither collides with plants already in the
            // database.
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
            // the connection entry an earlier start wrote, when the server had another name
            const string entry = "Torvavel.Solar.DatCom.BLDataImport.Properties.Settings.AdoDBConnection";
            // The program's .config file in the output folder.
            string config = Path.Combine(TestProgram.OutFolder(), TestProgram.ExeName + ".config");
            XDocument doc = XDocument.Load(config);
            // Every connectionStrings element is removed, and a single one holding the stale entry
            // is placed right after configSections.
            doc.Descendants("connectionStrings").Remove();
            doc.Root.Element("configSections").AddAfterSelf(new XElement("connectionStrings", new XElement("add",
                new XAttribute("name", entry), new XAttribute("connectionString", "Data Source=OLDSERVER"))));
            doc.Save(config);

            string[] shown = TestProgram.Run((MainWindowProbe probe, string exe) => probe.Run(exe));

            // shown stays null when Shown was never called, that is, when no main window appeared.
            Assert.That(shown, Is.Not.Null, "the main window did not open (does the program run already?)");
            XElement written = XDocument.Load(config).Descendants("add").FirstOrDefault(a => (string)a.Attribute("name") == entry);
            Assert.That(written, Is.Not.Null, "the start dropped the connection entry");
            // Only the end is checked: the rewritten string must end with the local server's data
            // source.
            StringAssert.EndsWith("Data Source=LOCALHOST", (string)written.Attribute("connectionString"));
            // The drop-down must list every plant in the database in ascending name order, not
            // just the test's own.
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
            /// <summary>
            /// Filled by Shown and null until the main window has been shown.
            /// </summary>
            private string[] shown;

            /// <summary>
            /// Returns once Start returns, with whatever Shown stored.
            /// </summary>
            public string[] Run(string exePath)
            {
                Start(exePath);
                return shown;
            }

            protected override void Shown(object main)
            {
                // A private instance field of the main form, looked up by name; if GetField finds
                // no such field it returns null and this line throws.
                object plants = main.GetType().GetField("toolStripDropDownBtnSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                IEnumerable items = (IEnumerable)plants.GetType().GetProperty("DropDownItems").GetValue(plants, null);
                List<string> texts = new List<string>();
                // Each item's Text is read by reflection, in drop-down order.
                foreach (object item in items)
                    texts.Add((string)item.GetType().GetProperty("Text").GetValue(item, null));
                shown = texts.ToArray();
            }
        }
    }
}
