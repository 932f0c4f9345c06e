/*
 * Runs the program as a test would use it and checks the plant administration and the saved user
 * settings. The test starts a probe through TestProgram.Run on an STA thread of its own. The probe
 * hooks Application.Idle and runs Main. When the main window shows, it does one job through the
 * program's forms by reflection, then closes the window. The probe returns a string array: message
 * box texts, then "--", then the plant drop-down texts. Messages and DropDown split that array.
 * Setup gives each test its own settings folder. Teardown deletes the folder and every stored
 * plant whose name the test recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;

namespace Tests
{
    /// <summary>
    /// The plant administration and the user settings of the program (012), run as
    /// TestProgram runs it: Main in out/ in an application domain of its own, and once the
    /// main window shows, the job goes through the program's own forms. The user settings go to a
    /// temporary folder (XDG_DATA_HOME, where Mono keeps user.config).
    /// </summary>
    [TestFixture]
    public class AdministrationTests
    {
        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        /// <summary>
        /// Names of plants a test stores or has the program store. Teardown deletes every stored
        /// plant with one of these names, so a name is added before the program runs and the plant
        /// is removed even when an assertion fails.
        /// </summary>
        private readonly List<string> plantNames = new List<string>();
        /// <summary>
        /// DateTime.Now.Ticks of this test, which makes plant names, the settings folder and the
        /// picture path unique to each run.
        /// </summary>
        private string ticks;
        private string settingsFolder;
        /// <summary>
        /// Restored in teardown. If the variable was unset this is null, and setting it back to
        /// null removes it again.
        /// </summary>
        private string oldDataHome;

        [SetUp]
        public void UseOwnSettingsFolder()
        {
            ticks = DateTime.Now.Ticks.ToString();
            settingsFolder = Path.Combine(Path.GetTempPath(), "admin" + ticks);
            oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Environment variables belong to the process, so the program's application domain,
            // started later in this process, writes user.config under this folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", settingsFolder);
            ResourceText.InitializeResources();
        }

        [TearDown]
        public void DeletePlantsAndSettings()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            // The folder exists only if something saved settings, and Directory.Delete throws on a
            // missing folder.
            if (Directory.Exists(settingsFolder))
                Directory.Delete(settingsFolder, true);
            NHibernateSessionManager.Instance.CloseSession();
            // Matching is by name, so this finds the plant SavePlant stored and the one the
            // program inserted or renamed. The old name of a renamed plant then matches nothing.
            foreach (DBPVSystem plant in factory.GetPVSystemDao().GetAll().Where(p => plantNames.Contains(p.Name)).ToList())
                TestPlant.Delete(plant);
            plantNames.Clear();
        }

        [Test]
        public void ASecondPlantSavedThroughTheInstallFormIsSortedIntoThePlantDropDown()
        {
            // Stored first under a name that sorts after the new one, so the check below shows the
            // drop-down is sorted and not simply in insertion order.
            SavePlant("Admin B " + ticks);
            string newName = "Admin A " + ticks;
            plantNames.Add(newName);

            string[] result = StartProgram("install", newName, 0);

            Assert.That(Messages(result), Is.EqualTo(new[] { ResourceText.GetString("SystemInserted") }));
            List<string> shown = DropDown(result);
            // IndexOf gives -1 for a missing text, so ">= 0" requires the new plant to be shown.
            // The "<" check requires it before B; if B were missing, its index of -1 fails that
            // check too.
            Assert.That(shown.IndexOf(newName), Is.GreaterThanOrEqualTo(0).And.LessThan(shown.IndexOf("Admin B " + ticks)));
        }

        [Test]
        public void ARenamedPlantShowsItsNewNameInThePlantDropDown()
        {
            DBPVSystem plant = SavePlant("Admin C " + ticks);
            string newName = "Admin D " + ticks;
            plantNames.Add(newName);

            // A non-zero ID makes the form edit this stored plant instead of inserting one.
            string[] result = StartProgram("install", newName, plant.ID);

            Assert.That(Messages(result), Is.EqualTo(new[] { ResourceText.GetString("SystemModified") }));
            // plant is this domain's object, so its Name is still the old name, which must be gone
            // from the drop-down.
            Assert.That(DropDown(result), Has.Member(newName).And.No.Member(plant.Name));
        }

        [Test]
        public void SettingsSavedByAnotherFormSurviveTheMainWindowsSaveOnClose()
        {
            // The result is the picture path and the mail sender as a new Settings reads them
            // after Main has returned. They would differ if closing the main window wrote its own
            // older values over them.
            string[] result = StartProgram("settings", "/tmp/start" + ticks + ".png", 0);

            Assert.That(result, Is.EqualTo(new[] { "/tmp/start" + ticks + ".png", "s14.test@mail.example" }));
        }

        private DBPVSystem SavePlant(string name)
        {
            DBPVSystem plant = TestPlant.Create("admin." + ticks, name);
            TestPlant.Save(plant);
            plantNames.Add(name);
            return plant;
        }

        private static List<string> Messages(string[] result)
        {
            // Everything before the first "--". The settings job adds no "--", so there it is the
            // whole result.
            return result.TakeWhile(s => s != "--").ToList();
        }

        private static List<string> DropDown(string[] result)
        {
            // Everything after the first "--", or empty when there is none.
            return result.SkipWhile(s => s != "--").Skip(1).ToList();
        }

        private static string[] StartProgram(string job, string value, int plantID)
        {
            return TestProgram.Run((AdministrationProbe probe, string exe) =>
            {
                // On a thread of its own: Main's named mutex is held until the thread that took it
                // ends (Mono), so the next start in this test process passes the single-instance check.
                string[] result = null;
                // result is written on the new thread; Join below makes the value visible here.
                Thread thread = new Thread(() => result = probe.Run(exe, job, value, plantID));
                // Windows Forms expects the thread that runs its message loop, here Main's, to be
                // a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
                // result stays null when Application_Idle never found a shown main window.
                Assert.That(result, Is.Not.Null, "the main window did not open (does the program run already?)");
                return result;
            });
        }

        /// <summary>
        /// Lives in the program's domain and reaches its forms by reflection. "install" saves a
        /// plant of the given name through frmSystemInstall (a new one, or the plant of the given
        /// ID), closes the message boxes it shows and returns their texts, "--" and the texts of the
        /// plant drop-down. "settings" saves a start page picture and a mail configuration through
        /// a Settings instance of its own while the main window runs, closes the main window and
        /// returns both as read afterwards.
        /// </summary>
        public class AdministrationProbe : MarshalByRefObject
        {
            /// <summary>
            /// The probe reads private fields and calls private handlers of the program's forms, so
            /// every binding is searched.
            /// </summary>
            private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

            private Assembly program;
            /// <summary>
            /// Kept so the same delegate can be removed from the static Idle event, in the handler
            /// and after Main.
            /// </summary>
            private EventInfo idleEvent;
            private EventHandler idleHandler;
            private string job, value;
            private int plantID;
            /// <summary>
            /// The job runs on the first idle event with a shown main window. Idle events after
            /// that only close message boxes.
            /// </summary>
            private bool started;
            private List<string> result;

            public string[] Run(string exePath, string job, string value, int plantID)
            {
                this.job = job;
                this.value = value;
                this.plantID = plantID;
                // The Application type is looked up by its assembly-qualified name; true makes a
                // failed lookup throw.
                Type application = Type.GetType("System.Windows.Forms.Application, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true);
                idleEvent = application.GetEvent("Idle");
                idleHandler = Application_Idle;
                idleEvent.AddEventHandler(null, idleHandler);
                // ExecuteAssembly runs Main in this domain and returns only when Main ends. The
                // Idle handler runs on this thread inside Main's message loop.
                AppDomain.CurrentDomain.ExecuteAssembly(exePath);
                // Also removed here for the case where the main window never showed and the
                // handler never removed itself.
                idleEvent.RemoveEventHandler(null, idleHandler);
                if (result != null && job == "settings")
                {
                    // A fresh instance, so the values are the ones stored after the main window
                    // closed.
                    object settings = NewSettings();
                    object mail = Get(settings, "Mail");
                    result = new List<string> { (string)Get(settings, "StartsiteImage"), mail == null ? null : (string)Get(mail, "SenderAddress") };
                }
                return result == null ? null : result.ToArray();
            }

            private void Application_Idle(object sender, EventArgs e)
            {
                program = program ?? Assembly.Load("Torvavel.Solar.DatCom.SolarAccess");
                // Null until the main window shows; idle events before that do nothing.
                object main = TestProgram.ShownMainWindow();
                if (main == null)
                    return;
                if (started)
                {
                    // Idle events raised while a message box of the save is open reach the handler
                    // again. Closing the box here lets btnSave_Click return.
                    CloseMessageBoxes(main);
                    return;
                }
                started = true;
                result = new List<string>();
                if (job == "install")
                {
                    object form = Activator.CreateInstance(program.GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmSystemInstall", true));
                    // The form is never shown, so its Load handler is called by hand, after SysID
                    // is set so it works on that plant.
                    Set(form, "SysID", plantID);
                    Call(form, "frmSystemInstall_Load", null, EventArgs.Empty);
                    Set(Get(form, "txtBoxName"), "Text", value);
                    Set(Get(form, "txtBoxConnection"), "Text", "lntcp://127.0.0.1:50010");
                    // Country 162, time zone 16 and currency 1, as TestPlant's plants.
                    Call(form, "SelectById", Get(form, "cboCountry"), 162);
                    Call(form, "SelectById", Get(form, "cboTimeZone"), 16);
                    Call(form, "SelectById", Get(form, "cboCurrency"), 1);
                    // Message boxes the save opens are closed by the re-entered idle handler, and
                    // their texts are added to result before the "--".
                    Call(form, "btnSave_Click", null, EventArgs.Empty);
                    result.Add("--");
                    // The main window's plant drop-down is read after the save returns, so it
                    // shows the list as the save left it.
                    object plants = Get(main, "toolStripDropDownBtnSystem");
                    foreach (object item in (IEnumerable)Get(plants, "DropDownItems"))
                        result.Add((string)Get(item, "Text"));
                }
                else
                {
                    // A Settings object separate from the main window's own, so the main window
                    // does not see these values before it closes.
                    object settings = NewSettings();
                    object mail = Activator.CreateInstance(program.GetType("Torvavel.Solar.DatCom.SolarAccess.Classes.MailConfig", true));
                    Set(mail, "SenderAddress", "s14.test@mail.example");
                    Set(settings, "Mail", mail);
                    Set(settings, "StartsiteImage", value);
                    Call(settings, "Save");
                }
                // Removed before Close, so no idle event during shutdown reaches the handler.
                idleEvent.RemoveEventHandler(null, idleHandler);
                TestProgram.Call(main, "Close");
            }

            /// <summary>
            /// Closes the message boxes the save shows (Mono's MessageBoxForm), keeping their texts.
            /// </summary>
            private void CloseMessageBoxes(object main)
            {
                // OpenForms is static, so it is read with a null object from the Application type
                // of the assembly that defines main's base type.
                IEnumerable forms = (IEnumerable)Get(null, "OpenForms", main.GetType().BaseType.Assembly.GetType("System.Windows.Forms.Application"));
                // Copied first, because closing a form changes OpenForms while it is enumerated.
                foreach (object form in forms.Cast<object>().ToList())
                {
                    if (form.GetType().Name != "MessageBoxForm" || !(bool)Get(form, "Visible"))
                        continue;
                    // msgbox_text is a private field of Mono's MessageBoxForm.
                    result.Add((string)Get(form, "msgbox_text"));
                    form.GetType().GetMethod("Close", Type.EmptyTypes).Invoke(form, null);
                }
            }

            private object NewSettings()
            {
                // True lets Activator use a non-public constructor.
                return Activator.CreateInstance(program.GetType("Torvavel.Solar.DatCom.SolarAccess.Properties.Settings", true), true);
            }

            /// <summary>
            /// Fields are searched type by type with DeclaredOnly, because a private field of a
            /// base type is not found through the derived type. If no field matches, the name must
            /// be a property, otherwise GetProperty gives null and the call throws. Pass type with
            /// a null obj to read a static member.
            /// </summary>
            private static object Get(object obj, string name, Type type = null)
            {
                type = type ?? obj.GetType();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    FieldInfo field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                    if (field != null)
                        return field.GetValue(obj);
                }
                return type.GetProperty(name, Members).GetValue(obj, null);
            }

            private static void Set(object obj, string name, object value)
            {
                obj.GetType().GetProperty(name, Members).SetValue(obj, value, null);
            }

            private static object Call(object obj, string name, params object[] args)
            {
                // GetMethod by name alone throws when the name has overloads, so this reaches only
                // methods with one declaration.
                return obj.GetType().GetMethod(name, Members).Invoke(obj, args);
            }
        }
    }
}
