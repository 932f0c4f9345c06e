/*
 * Hosts the local network server. The constructor scans its own assembly and every DLL in the
 * plugins folder for NetNode subclasses and IPluginInit implementations, then loads saved licence
 * bindings. Start publishes the instance over remoting under a well-known name before calling each
 * plugin's OnStart. Nets are created on demand by URL through GetNet, cached in a shared
 * collection, and removed when they raise Disposed. Licence bindings map an integer box serial to
 * a net URL; for each bound net a background thread polls its licence nodes every five seconds and
 * raises LicenceKeyStatus until the net is disposed.
 */
#region using

using Torvavel.LocalNetV3.Shared.Collections;
using Torvavel.LocalNetV3.Shared.Misc;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared.Threading;
using Torvavel.Wibukey;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace Torvavel.LocalNetV3.Shared
{
    [MarshalByRef]
    public class LnServer : ILnServer,  IDisposable
    {
        /// <summary>
        /// Used when the override file is missing, or when its first line cannot be parsed; see
        /// GetLnPort.
        /// </summary>
        public const int DefaultPort = 50003;
        public const string LnServerWellKnownName = "LnServer";
        /// <summary>
        /// IsProcessRunning and CanStart both pass this name to SingletonApp, so the two checks
        /// refer to the same single-instance guard.
        /// </summary>
        private const string LnServerMutexName = @"Global\Torvavel_LocalNetServer";

		/// <summary>
		/// Compared with LnNodeInfo.DeviceType when CheckLicenceKeys selects the nodes that carry
		/// an external licence.
		/// </summary>
		private const byte dtExternalLicence = 1;

        public JobQueuePool JobQueuePool;
        private bool disposed = false;
        

        private RemotingServer remotingServer;

        internal TypeList nodeTypes = new TypeList();
        private List<IPluginInit> pluginInits = new List<IPluginInit>();

        private LnNetsCollection nets = new LnNetsCollection();
        /// <summary>
        /// Maps a box serial number to a net URL. LoadLicenceBindings replaces it as a whole. It is
        /// read and extended under lockObject.
        /// </summary>
        private IDictionary<int, string> licenceBindings = new SortedList<int, string>();
        private readonly object lockObject = new object();

		/// <summary>
		/// Holds only the most recently started polling thread. Earlier threads keep running, each
		/// until its URL leaves licCheck.
		/// </summary>
		private Thread checkLicenceKeys = null;
		/// <summary>
		/// URLs of the nets being polled. CheckLicenceKeys loops while its URL is present, and
		/// net_Disposed removes it. It is locked on itself because polling threads read it
		/// concurrently.
		/// </summary>
		private readonly List<string> licCheck = new List<string>();
		/// <summary>
		/// Node types treated as licence nodes, together with dtExternalLicence, in
		/// CheckLicenceKeys.
		/// </summary>
		private readonly List<byte> ntExternalLicence = new List<byte>(new byte[] { 67, 68, 69, 70 });

        #region public API

        /// <summary>
        /// The steps run in order. The plugins folder is added to the probing path before plugin
        /// assemblies load, so their dependencies there can resolve. Plugins are parsed before
        /// Start iterates pluginInits. Bindings load last, and they replace the empty default
        /// dictionary only if the file deserializes.
        /// </summary>
        public LnServer()
        {
            JobQueuePool = new JobQueuePool("LnServer JobQueuePool");

            AppDomain.CurrentDomain.AppendPrivatePath("plugins");
            ParseAssembly(typeof(LnServer).Assembly);

            LoadPlugins();

            LoadLicenceBindings();
        }

        /// <summary>
        /// The RemotingServer is created here, so the RemotingServer property is null before Start,
        /// and reading ClientCount before Start throws. Plugins are notified only after this
        /// instance has been registered under its well-known name.
        /// </summary>
        public void Start()
        {
            remotingServer = new RemotingServer();
            remotingServer.Start(LnServer.GetLnPort());
            
            remotingServer.Environment.RegisterWellKnownObject(LnServerWellKnownName, this);

            foreach (IPluginInit pl in this.pluginInits)
            {
                pl.OnStart(this);
            }
        }

        public RemotingServer RemotingServer
        {
            get { return this.remotingServer; }
        }

        /// <summary>
        /// Reads the first line of LocalNetServerPort.txt in the shared application data folder. An
        /// empty file or non-numeric text falls back to DefaultPort, because the exception is
        /// swallowed. For example, a first line of 50010 yields port 50010.
        /// </summary>
        public static int GetLnPort()
        {
            int port = DefaultPort;

			// common app data path: /Library/Application Support/Torvavel or C:\ProgramData\Torvavel
			string commonAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torvavel");
			string f = Path.Combine(commonAppDataPath, "LocalNetServerPort.txt");
            if (File.Exists(f))
            {
                try
                {
                    port = Int32.Parse(File.ReadAllLines(f)[0]);
                }
                catch
                {
                }
            }

            return port;
        }

        public static bool IsProcessRunning
        {
            get 
            {
                return SingletonApp.IsAlreadyRunning(LnServerMutexName);
            }
        }

        /// <summary>
        /// Each read calls SingletonApp.TryStart again, so read it once at the point where start-up
        /// is decided.
        /// </summary>
        public static bool CanStart
        {
            get
            {
                return SingletonApp.TryStart(LnServerMutexName);
            }
        }

        public int ClientCount
        {
            get { return this.remotingServer.ClientCount; }
        }

        /// <summary>
        /// Stops remoting only; nets, plugins and the JobQueuePool stay alive until Dispose. Does
        /// nothing if Start was never called.
        /// </summary>
        public void Stop()
        {
            if (remotingServer != null)
            {
                remotingServer.Stop();
            }
        }

        public string[] NetUrls
        {
            // Builds a fresh array on each read, so a caller can keep it while nets are added or
            // removed.
            get
            {
                List<string> urls = new List<string>();
                foreach (LnNet net in this.nets)
                {
                    urls.Add(net.NetUrl);
                }

                return urls.ToArray();
            }
        }

        public delegate void NetHandler(LnNet net);

        public event NetHandler NetAdded;
        public event NetHandler NetRemoved;

        /// <summary>
        /// These two overloads fill the missing option dictionaries with empty ListDictionary
        /// instances, so they never pass null options on.
        /// </summary>
        public ILnNet GetNet(string netUrl)
        {
            return GetNet(netUrl, new ListDictionary(), new ListDictionary());
        }

        public ILnNet GetNet(string netUrl, IDictionary netOptions)
        {
            return GetNet(netUrl, netOptions, new ListDictionary());
        }

        /// <summary>
        /// Returns an existing net with the same URL that is not disposing, or creates and
        /// registers a new one. Options are used only when a net is created, so a second call with
        /// different options gets the first net unchanged.
        /// </summary>
        public ILnNet GetNet(string netUrl, IDictionary netOptions, IDictionary routerOptions)
        {
            LnNet rv = null;

            if (Uri.IsWellFormedUriString(netUrl, UriKind.Absolute))
            {
                Uri u = new Uri(netUrl);
                netUrl = u.ToString();
            }

            // Search and creation run under one lock, so two concurrent GetNet calls for the same
            // URL cannot each create a net.
            lock (nets)
            {
                foreach (LnNet net in nets)
                {
                    // A disposing net is skipped, so a replacement is created while the old one is
                    // still in the collection.
                    if (net.NetUrl == netUrl && !net.Disposing)
                    {
                        rv = net;
                        break;
                    }
                }

                if (rv == null)
                {
                    rv = this.createNet(netUrl, netOptions, routerOptions);
                    this.addNet(rv);
                }
            }

            return rv;
        }

        /// <summary>
        /// Probes the licence hardware by constructing a Wibu and disposing it at once. Any
        /// exception becomes an error status carrying its message instead of propagating.
        /// </summary>
        public WibuStatus GetWibuStatus()
        {
            try
            {
                using (Wibu w = new Wibu())
                { }

                return WibuStatus.Ok();
            }
            catch (Exception ex)
            {
                return WibuStatus.Error(ex.Message);
            }
        }

        /// <summary>
        /// Returns the serials of attached boxes as decimal strings, the form expected as the first
        /// field of a SetLicenceKeyBindings entry.
        /// </summary>
        public string[] GetLicenceKeys()
        {
            List<string> ids = new List<string>();
            int[] boxes = Wibu.GetBoxes().ToArray();
            foreach (int id in boxes)
            {
                ids.Add(id.ToString());
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Each binding is "serial;url". Only serials not already bound are added; an existing
        /// serial keeps its old URL. For example, with 1234 already bound, the input {"1234;a",
        /// "5678;b"} adds only 5678. If a net with URL b is open, it is licensed at once and gets a
        /// polling thread.
        /// </summary>
        public void SetLicenceKeyBindings(string[] bindings)
        {
            lock (lockObject)
            {
                IDictionary<int, string> newBindings = toDictionary(bindings);
                List<KeyValuePair<int, string>> rebindings = new List<KeyValuePair<int, string>>();
                foreach (KeyValuePair<int, string> item in newBindings)
                {
                    if (!licenceBindings.ContainsKey(item.Key))
                    {
                        licenceBindings[item.Key] = item.Value;
                        rebindings.Add(item);
                    }
                }

                foreach (LnNet net in nets)
                {
                    // Find returns a default pair with key 0 when nothing matches, hence the test
                    // against 0 below. The URL match here is exact string equality, whereas
                    // createNet compares parsed Uri values.
                    KeyValuePair<int, string> pair = rebindings.Find(delegate(KeyValuePair<int, string> p)
                    {
                        return p.Value == net.NetUrl;
                    });

                    if (pair.Key != 0)
                    {
                        net.CreateExternalLicense(pair.Key);
						CheckWibuKeyAvailable(net, pair.Key);
                    }
                }

                // The file receives only the bindings passed in this call.
                SaveLicenceBindings(newBindings);
            }
        }

        #endregion

        #region private member

        /// <summary>
        /// A later entry with the same serial overwrites an earlier one. Fields after the second
        /// are ignored. A non-numeric serial or an entry without ';' throws before
        /// SetLicenceKeyBindings changes any binding.
        /// </summary>
        private static IDictionary<int, string> toDictionary(string[] bindings)
        {
            SortedList<int, string> dict = new SortedList<int, string>();
            foreach (string binding in bindings)
            {
                string[] items = binding.Split(';');
                dict[Int32.Parse(items[0])] = items[1];
            }

            return dict;
        }

        /// <summary>
        /// Subscribes to Disposed first, so the net leaves the collection however it gets disposed.
        /// Bindings are copied under lockObject and scanned without holding the lock. Only absolute
        /// URLs can match a binding, and the lowest matching serial wins because the copy is sorted
        /// by key.
        /// </summary>
        private LnNet createNet(string netUrl, IDictionary netOptions, IDictionary routerOptions)
        {
            LnNet net = new LnNet(this, netUrl, netOptions, routerOptions);
            net.Disposed += new DisposedHandler(this.net_Disposed);

            IDictionary bindings;
            lock (lockObject)
            {
                bindings = new SortedList<int, string>(licenceBindings);
            }

            foreach (DictionaryEntry de in bindings)
            {
                string uri = (string)de.Value;
                if (Uri.IsWellFormedUriString(netUrl, UriKind.Absolute) &&
                    Uri.IsWellFormedUriString(uri, UriKind.Absolute))
                {
                    Uri u1 = new Uri(netUrl);
                    Uri u2 = new Uri(uri);
                    if (u1 == u2)
                    {
                        net.CreateExternalLicense((int)de.Key);
						CheckWibuKeyAvailable(net, (int)de.Key);
                        break;
                    }
                }
            }

            return net;
        }

        /// <summary>
        /// Runs while GetNet holds the nets lock, so NetAdded handlers run inside that lock.
        /// </summary>
        private void addNet(LnNet net)
        {
            if (!nets.Contains(net))
            {
                nets.Add(net);
                this.onNetAdded(net);
            }
        }

        private void onNetAdded(LnNet net)
        {
            if (NetAdded != null)
            {
                NetAdded(net);
            }
        }

        /// <summary>
        /// The Contains check means a second removal of the same net does nothing and raises no
        /// event.
        /// </summary>
        private void removeNet(LnNet net)
        {
            if (nets.Contains(net))
            {
                nets.Remove(net);
                this.onNetRemoved(net);
            }
        }

        private void onNetRemoved(LnNet net)
        {
            if (NetRemoved != null)
            {
                NetRemoved(net);
            }
        }

        /// <summary>
        /// Adds every NetNode subclass as a node type, and instantiates each IPluginInit
        /// implementation through its parameterless constructor. An exception, such as a type load
        /// failure or a throwing constructor, is printed and ends the scan of this assembly. Types
        /// found before the exception are kept.
        /// </summary>
        private void ParseAssembly(System.Reflection.Assembly assembly)
        {
            System.Console.Out.WriteLine("Loading " + assembly.FullName);
            try
            {
                Type[] types = assembly.GetTypes();
                foreach (Type type in types)
                {
                    if (type.IsSubclassOf(typeof(NetNode)))
                    {
                        this.nodeTypes.Add(type);
                        System.Console.WriteLine("  Node: " + type.Name);
                    }

                    if (Array.Exists<Type>(type.GetInterfaces(), delegate(Type t)
                    {
                        return t == typeof(IPluginInit);
                    }))
                    {
                        IPluginInit pl = (IPluginInit)Activator.CreateInstance(type);
                        this.pluginInits.Add(pl);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex);
            }
        }

        /// <summary>
        /// Without a plugins folder beside the executable, no plugins load. LoadFrom errors are not
        /// caught here, so a file that fails to load aborts construction.
        /// </summary>
        private void LoadPlugins()
        {
            // Application path is /Library/Application Support/Torvavel/LocalNetServer/LocalNetServer on Mac
            // or C:\Program Files (x86)\Torvavel\LocalNetServer\LocalNetServer.exe on Win
            string appPath = Path.GetDirectoryName(Application.ExecutablePath);
            DirectoryInfo di = new DirectoryInfo(Path.Combine(appPath, "plugins"));
            if (di.Exists)
            {
                foreach (FileInfo fi in di.GetFiles("*.dll"))
                {
                    Assembly asm = Assembly.LoadFrom(fi.FullName);
                    this.ParseAssembly(asm);
                }
            }
        }

        /// <summary>
        /// Removing the URL from licCheck ends that net's polling loop at its next check, within
        /// about five seconds.
        /// </summary>
        private void net_Disposed(IDisposable sender)
        {
            LnNet net = (LnNet)sender;
            this.removeNet(net);

			lock (licCheck)
			{
				licCheck.Remove(net.NetUrl);
			}
        }

        #endregion

        #region load and save licence bindings

		/// <summary>
		/// Creates the LocalNetV3 folder on every read if it is missing, so callers can open the
		/// file directly.
		/// </summary>
		private static string LicenseBindingsPath
		{
			get
			{
				// common app data path: /Library/Application Support/Torvavel or C:\ProgramData\Torvavel
				string commonAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torvavel");
				// license bindings path: /Library/Application Support/Torvavel/LocalNetV3 or C:\ProgramData\Torvavel\LocalNetV3
				string licenseBindingsPath = Path.Combine(commonAppDataPath, "LocalNetV3");
				if (!Directory.Exists(licenseBindingsPath))
				{
					Directory.CreateDirectory(licenseBindingsPath);
				}

				// license bindings file is /Library/Application Support/Torvavel/LocalNetV3/wibu.dat or C:\ProgramData\Torvavel\LocalNetV3\wibu.dat
				string licenseBindingsFile = Path.Combine(licenseBindingsPath, "wibu.dat");
				return licenseBindingsFile;
			}
		}

        /// <summary>
        /// OpenOrCreate makes a first run create an empty file. Deserializing that file fails, the
        /// exception is only traced, and the empty default bindings stay in place.
        /// </summary>
        private void LoadLicenceBindings()
        {
            try
            {
				using (FileStream fs = new FileStream(LicenseBindingsPath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new LicenceBindingsBinder();
                    this.licenceBindings = (IDictionary<int, string>)bf.Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Could not load license bindings: " + ex);
            }
        }

        /// <summary>
        /// Static and independent of the in-memory dictionary: it writes whatever dictionary it is
        /// given.
        /// </summary>
        private static void SaveLicenceBindings(IDictionary<int, string> licenceBindings)
        {
            try
            {
				// allow to overwrite existing file
				if (File.Exists(LicenseBindingsPath))
				{
					// Clears the read-only, hidden and system attributes set by the previous save,
					// since a read-only file cannot be opened for writing.
					File.SetAttributes(LicenseBindingsPath, FileAttributes.Normal);
				}

				using (FileStream fs = new FileStream(LicenseBindingsPath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, licenceBindings);
                }

				// protect file
				File.SetAttributes(LicenseBindingsPath, FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Could not save license bindings: " + ex);
            }
        }

        /// <summary>
        /// Accepts only core-library types that are primitive, string, or in
        /// System.Collections.Generic. Any other type aborts deserialization with
        /// SerializationException, which LoadLicenceBindings traces.
        /// </summary>
        private sealed class LicenceBindingsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolves the names as an assembly-qualified type without throwing, so an unknown
                // type reaches the check below as null.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null ||
                    type.Assembly != typeof(object).Assembly ||
                    !(type.IsPrimitive || type == typeof(string) || type.Namespace == "System.Collections.Generic"))
                {
                    throw new SerializationException("Unexpected type in license bindings: " + typeName);
                }

                return type;
            }
        }
		#endregion

		#region Check WiBu State Changes

		/// <summary>
		/// Marks the URL as polled and starts a thread for it; as a background thread, it does not
		/// keep the process alive.
		/// </summary>
		private void CheckWibuKeyAvailable(LnNet net, int serNr)
		{
			lock (licCheck)
			{
				licCheck.Add(net.NetUrl);
			}

			checkLicenceKeys = new Thread(delegate()
			{
				CheckLicenceKeys(net, serNr);
			});
			checkLicenceKeys.IsBackground = true;
			checkLicenceKeys.Start();
		}

		/// <summary>
		/// Each pass starts with status true, then reads the options of every licence node of an
		/// active net. A successful read with the top bit clear sets status to false. For example,
		/// a value of 0x1 reports unavailable, while 0x8000000000000001 does not. A failed read, an
		/// inactive net or a net without such nodes reports true.
		/// </summary>
		private void CheckLicenceKeys(LnNet net, int serNr)
		{
			string url = net.NetUrl;
			while (ShouldCheck(url))
			{
				bool status = true;
				if (net.IsActive && net.Nodes != null)
				{
					LnNodeInfo[] licNodes = Array.FindAll(net.Nodes, delegate(LnNodeInfo ni)
					{
						return ntExternalLicence.Contains(ni.NodeType) && ni.DeviceType == dtExternalLicence;
					});

					foreach (LnNodeInfo ni in licNodes)
					{
						ReturnValue<ulong> rv = net.ReadOptionsRv(ni.NodeType);
						if (rv.ReturnCode == ReturnCode.Ok)
						{
							const ulong UNIT_ON = 0x8000000000000000; // unit is available
							if ((rv.Value & UNIT_ON) == 0)
							{
								// overwriting return value sets license unavailable
								status = false;
								break;
							}
						}
					}
				}

				// Raised on this worker thread on every pass, not only when the status changes.
				// The loop then waits five seconds before ShouldCheck is consulted again.
				fireLicenceKeyStatus(new LicenceKeyStatusArgs(net.NetUrl, serNr, status));
				Thread.Sleep(5000);
			}
		}

		private bool ShouldCheck(string url)
		{
			lock (licCheck)
			{
				return licCheck.Contains(url);
			}
		}

		public delegate void LicenceKeyStatusHandler(LnServer server, LicenceKeyStatusArgs args);

		public event LicenceKeyStatusHandler LicenceKeyStatus;

		/// <summary>
		/// Handlers run synchronously on the calling polling thread, not on any UI thread.
		/// </summary>
		private void fireLicenceKeyStatus(LicenceKeyStatusArgs args)
		{
			if (LicenceKeyStatus != null)
			{
				LicenceKeyStatus(this, args);
			}
		}
		#endregion

		#region IDisposable Members

		~LnServer()
		{
			// Passes false, so finalization leaves the managed JobQueuePool alone.
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases only the JobQueuePool; nets, the remoting server and polling threads are not
		/// touched. The disposed flag makes repeated calls do nothing.
		/// </summary>
		private void Dispose(bool disposing) 
		{
			// Check to see if Dispose has already been called.
			if(!this.disposed)
			{
				// If disposing equals true, dispose all managed 
				// and unmanaged resources.
				if(disposing)
				{
					JobQueuePool.Dispose();
				}
			}

			disposed = true;
		}

		#endregion
    }
}
