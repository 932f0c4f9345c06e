using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
        public const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        public const string Forms = "System.Windows.Forms.{0}, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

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
            // Mono keeps a named mutex after the domain that made it is gone: an earlier start of
            // Main in this process leaves Main's single-instance mutex, owned by this thread, and
            // its check would end this start at once.
            try
            {
                Mutex earlier = Mutex.OpenExisting("Torvavel.Solar.DatCom.SolarAccess");
                earlier.ReleaseMutex();
                earlier.Close();
            }
            catch (Exception)
            {
            }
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

        // The probes reach the forms in the program's domain by reflection, as the program joins
        // them: a Windows Forms timer on the UI thread, and members by name.
        public static object NewTimer(EventHandler tick, int interval)
        {
            Type timerType = Type.GetType(string.Format(Forms, "Timer"), true);
            object timer = Activator.CreateInstance(timerType);
            Set(timer, "Interval", interval);
            timerType.GetEvent("Tick").AddEventHandler(timer, tick);
            Set(timer, "Enabled", true);
            return timer;
        }

        /// <summary>The program's main window (frmMain.myInstance) once it shows, else null.</summary>
        public static object ShownMainWindow()
        {
            Type mainType = Assembly.Load("Torvavel.Solar.DatCom.SolarAccess").GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmMain", true);
            object main = mainType.GetField("myInstance", Members).GetValue(null);
            return main != null && (bool)Get(main, "Visible") ? main : null;
        }

        private static MemberInfo Member(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MemberInfo[] found = type.GetMember(name, MemberTypes.Field | MemberTypes.Property, Members | BindingFlags.DeclaredOnly);
                if (found.Length > 0)
                    return found[0];
            }
            throw new MissingMemberException(name);
        }

        public static object Get(object o, string name)
        {
            MemberInfo m = Member(o.GetType(), name);
            return m is FieldInfo ? ((FieldInfo)m).GetValue(o) : ((PropertyInfo)m).GetValue(o, null);
        }

        public static void Set(object o, string name, object value)
        {
            MemberInfo m = Member(o.GetType(), name);
            if (m is FieldInfo)
                ((FieldInfo)m).SetValue(o, value);
            else
                ((PropertyInfo)m).SetValue(o, value, null);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (Type type = o.GetType(); type != null; type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(Members | BindingFlags.DeclaredOnly))
                    if (method.Name == name && method.GetParameters().Length == args.Length)
                        return method.Invoke(o, args);
            throw new MissingMethodException(o.GetType().Name, name);
        }

        /// <summary>
        /// Starts the device stand-in with args on a free loopback port, and the LocalNet server;
        /// returns the port.
        /// </summary>
        public static int StartDevices(string args, out Process standIn, out Process lnServer)
        {
            string outDir = OutFolder();
            int port = FreePort();
            standIn = Start(Path.Combine(outDir, "DeviceStandIn.exe"), port + " " + args, outDir);
            string serverDir = Path.Combine(outDir, "Torvavel", "LocalNetV3");
            lnServer = Start(Path.Combine(serverDir, "LocalNetServer.exe"), "", serverDir);
            return port;
        }

        /// <summary>A loopback port that is free now.</summary>
        public static int FreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// The SMTP server of data/message/mailsink.py on 127.0.0.1:port, saving every mail in folder.
        /// </summary>
        public static Process StartMailSink(int port, string folder)
        {
            Directory.CreateDirectory(folder);
            string script = Path.Combine(TestContext.CurrentContext.TestDirectory, "..", "..", "data", "message", "mailsink.py");
            ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "\"" + script + "\" " + port + " \"" + folder + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            Process sink = Process.Start(start);
            Assert.AreEqual("ready", sink.StandardOutput.ReadLine());
            return sink;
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
            idleEvent = Type.GetType(string.Format(TestProgram.Forms, "Application"), true).GetEvent("Idle");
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
            object main = TestProgram.ShownMainWindow();
            if (main == null)
                return;

            idleEvent.RemoveEventHandler(null, idleHandler);
            Shown(main);
            TestProgram.Call(main, "Close");
        }
    }
}
