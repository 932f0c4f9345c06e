using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// Runs the program (012) as `./solaraccess` does: Main of Torvavel.Solar.DatCom.SolarAccess.exe
    /// in out/, its working folder (Main reads and rewrites its exe.config there), with its own
    /// exe.config, in an application domain of its own, against the MariaDB database of
    /// `./solaraccess setup`; and the processes beside it (device stand-in, LocalNet server). The
    /// program must not run meanwhile: its single-instance check would end the start at once.
    /// </summary>
    public static class TestProgram
    {
        public const string ExeName = "Torvavel.Solar.DatCom.SolarAccess.exe";

        public static string OutFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "out", ExeName)))
                dir = dir.Parent;
            Assert.That(dir, Is.Not.Null, "out/" + ExeName + " is not built");
            return Path.Combine(dir.FullName, "out");
        }

        /// <summary>
        /// Creates a probe of type TProbe in a new domain of the program and hands it to run with
        /// the program's path; the probe lives there and reaches the forms.
        /// </summary>
        public static TResult Run<TProbe, TResult>(Func<TProbe, string, TResult> run) where TProbe : MarshalByRefObject
        {
            string outDir = OutFolder();
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = outDir;
            setup.ConfigurationFile = Path.Combine(outDir, ExeName + ".config");
            AppDomain domain = AppDomain.CreateDomain("SolarAccess", null, setup);
            string workingFolder = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = outDir;
                TProbe probe = (TProbe)domain.CreateInstanceFromAndUnwrap(typeof(TProbe).Assembly.Location, typeof(TProbe).FullName);
                return run(probe, Path.Combine(outDir, ExeName));
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
                AppDomain.Unload(domain);
            }
        }

        public static Process Start(string exe, string args, string dir)
        {
            FileAssert.Exists(exe);
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
            psi.UseShellExecute = false;
            psi.WorkingDirectory = dir;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            p.OutputDataReceived += delegate { };
            p.BeginOutputReadLine();
            return p;
        }

        public static void Stop(Process p)
        {
            if (p == null)
                return;
            if (!p.HasExited)
                p.Kill();
            p.WaitForExit(10000);
            p.Dispose();
        }
    }

    /// <summary>
    /// A probe (TestProgram.Run) that starts the program in its domain and, once the main window
    /// shows, hands it to Shown on the window's thread and closes it.
    /// </summary>
    public abstract class ProgramProbe : MarshalByRefObject
    {
        private EventInfo idleEvent;
        private EventHandler idleHandler;

        protected void Start(string exePath)
        {
            idleEvent = Type.GetType("System.Windows.Forms.Application, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true).GetEvent("Idle");
            idleHandler = Application_Idle;
            idleEvent.AddEventHandler(null, idleHandler);
            // On a thread of its own: Main's named mutex is held until the thread that took it
            // ends (Mono), so the next start in this test process passes the single-instance check.
            Thread thread = new Thread(() => AppDomain.CurrentDomain.ExecuteAssembly(exePath));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            idleEvent.RemoveEventHandler(null, idleHandler);
        }

        protected abstract void Shown(object main);

        private void Application_Idle(object sender, EventArgs e)
        {
            Type mainType = Assembly.Load("Torvavel.Solar.DatCom.SolarAccess").GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmMain", true);
            object main = mainType.GetField("myInstance", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(null);
            if (main == null || !(bool)mainType.GetProperty("Visible").GetValue(main, null))
                return;

            idleEvent.RemoveEventHandler(null, idleHandler);
            Shown(main);
            mainType.GetMethod("Close", Type.EmptyTypes).Invoke(main, null);
        }
    }
}
