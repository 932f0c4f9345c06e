using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Tests;
using Torvavel.LocalNetV3.Plugins.ConfigModule;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.Solar.DatCom.Tests
{
    /// <summary>
    /// The configuration module (001): the parse of a device's resource texts, and a datalogger's
    /// configuration menu opened, read, changed and answered through the LocalNet server.
    /// </summary>
    [TestFixture]
    public class ConfigModuleTests
    {
        /// <summary>
        /// These are passed to LnNodeInfo to select the datalogger's dialog.
        /// </summary>
        private const byte DataloggerNodeType = 1;
        private const byte DataloggerDeviceType = 0xFE;

        /// <summary>
        /// Resource texts as a device sends them: version, title, the items (common header, then
        /// the tail of the item's kind) and the message boxes. An unknown kind stops the parse,
        /// since the length of its tail is unknown.
        /// </summary>
        [Test]
        public void ResourcesParseEachItemKindAndRejectAnUnknownOne()
        {
            // The layout is: a version byte, the title as a Pascal string, a ushort item count,
            // the items, a ushort message-box count and the boxes. BinaryWriter writes the numbers
            // little-endian.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)3);
            Pascal(w, "Menu");
            // Four items follow: a group, a string, a numeric and a bool.
            w.Write((ushort)4);
            Item(w, 1, 0, "Group", ConfigModuleItem.TypeGroup, 1);
            // A string item's tail is its ushort maximum length, here 20.
            Item(w, 10, 1, "Identity", ConfigModuleItem.TypeString, ConfigModuleItem.FlagPassword);
            w.Write((ushort)20);
            // A numeric item's tail is a Pascal unit followed by a short exponent, here "kW" and
            // -3.
            Item(w, 11, 1, "Power", ConfigModuleItem.TypeNumeric, ConfigModuleItem.FlagHexStyle);
            Pascal(w, "kW");
            w.Write((short)-3);
            // A bool item has no tail, so the message-box count comes right after its header.
            Item(w, 12, 1, "On", ConfigModuleItem.TypeBool, ConfigModuleItem.FlagButtonStyle);
            w.Write((ushort)1);
            // The box consists of a ushort id 4100, a Pascal text and ushort buttons. These
            // buttons are expected as 9 below.
            w.Write((ushort)4100);
            Pascal(w, "Delete?");
            w.Write((ushort)(ConfigModuleMessageBox.ButtonOK | ConfigModuleMessageBox.ButtonCancel));
            // This extra byte is not part of the resources.
            w.Write((byte)0xEE);
            byte[] data = ms.ToArray();

            ConfigModuleResources res;
            // FromBytes returns the number of bytes it consumed. data.Length - 1 shows the parse
            // stopped just before the trailing 0xEE.
            Assert.AreEqual(data.Length - 1, ConfigModuleResources.FromBytes(data, 0, out res));
            Assert.AreEqual(3, res.Version);
            Assert.AreEqual("Menu", res.Title);
            Assert.IsInstanceOf<ConfigModuleGroupItem>(res.Values[1]);
            ConfigModuleStringItem str = (ConfigModuleStringItem)res.Values[10];
            Assert.AreEqual(20, str.MaxLen);
            Assert.IsTrue(str.Password);
            // The master id 1 refers to the group item with id 1.
            Assert.AreEqual(1, str.MasterId);
            ConfigModuleNumericItem num = (ConfigModuleNumericItem)res.Values[11];
            Assert.AreEqual("kW", num.Unit);
            Assert.AreEqual(-3, num.Exponent);
            Assert.AreEqual(ConfigModuleNumericItem.Styles.Hex, num.Style);
            ConfigModuleBoolItem on = (ConfigModuleBoolItem)res.Values[12];
            Assert.AreEqual(ConfigModuleBoolItem.Styles.Button, on.Style);
            Assert.AreEqual("On", on.Name);
            // Item writes each description as the name plus " text".
            Assert.AreEqual("On text", on.Description);
            Assert.AreEqual("Delete?", res.MessageBoxes[4100].Text);
            Assert.AreEqual(9, res.MessageBoxes[4100].Buttons);

            // Truncating the MemoryStream also moves its position back to 0, so the same writer
            // starts a fresh blob.
            ms.SetLength(0);
            // Kind 7 is not one of the item types, and no tail is written for it.
            Item(w, 13, 1, "Odd", 7, 0);
            ConfigModuleItem item;
            Assert.Throws<SerializationException>(delegate { ConfigModuleItem.FromBytes(ms.ToArray(), 0, out item); });
        }

        /// <summary>
        /// The program's way to a datalogger's settings: the LocalNet server (out/Torvavel/LocalNetV3,
        /// with the ConfigModule in its plugins/) reaches the device stand-in (out/DeviceStandIn.exe)
        /// over lntcp; a client opens the datalogger's configuration dialog, reads its resource texts
        /// (kept in the cache under CommonApplicationData) and item values, changes a numeric and a
        /// string item, and answers the message box that deleting the log brings up.
        /// </summary>
        [Test]
        public void DialogReadsChangesAndAnswersTheDataloggersMenu()
        {
            string root = TestContext.CurrentContext.TestDirectory;
            // The search walks up from the test folder. Path.GetDirectoryName returns null past
            // the drive root, which ends the loop and fails the assertion below.
            while (root != null && !File.Exists(Path.Combine(root, "SolarAccess.sln")))
                root = Path.GetDirectoryName(root);
            Assert.IsNotNull(root, "no SolarAccess.sln above the test folder");
            string serverDir = Path.Combine(root, "out", "Torvavel", "LocalNetV3");
            // The test fails early if the ConfigModule plugin has not been built into the server's
            // plugins folder.
            FileAssert.Exists(Path.Combine(serverDir, "plugins", "Torvavel.LocalNetV3.Plugins.ConfigModule.dll"));

            Process standIn, lnServer;
            int port = TestProgram.StartDevices("", out standIn, out lnServer);
            LnClientServices clientServices = null;
            ILnNet net = null;
            IConfigurationDialog dlg = null;
            try
            {
                ILnServer server = null;
                ManualResetEvent connected = new ManualResetEvent(false);
                // The callback can fire with null. Only a non-null server is kept and releases the
                // wait.
                clientServices = new LnClientServices(delegate(ILnServer s)
                {
                    if (s != null)
                    {
                        server = s;
                        connected.Set();
                    }
                });
                Assert.IsTrue(connected.WaitOne(30000), "no LocalNet server");
                net = server.GetNet("lntcp://127.0.0.1:" + port);
                IConfigModule cm = (IConfigModule)net.GetNode(typeof(IConfigModule));
                Assert.IsTrue(WaitFor(delegate { return cm.IsActive; }, 20000), "ConfigModule node not active");

                string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torvavel");
                cache = Path.Combine(Path.Combine(cache, "ConfigModuleDb"), "Resources_BusMaster_254_1_0.dat");
                // Removing the cached resources forces the dialog to read them from the device.
                // FileAssert.Exists below then shows they were written again.
                File.Delete(cache);
                dlg = cm.Open(new LnNodeInfo(DataloggerNodeType, DataloggerDeviceType), 0);

                // the resource texts, read as big data and cached under the version the device reports
                ConfigModuleResources res = dlg.Resources;
                Assert.IsNotNull(res, "no resources");
                Assert.AreEqual("Datalogger settings", res.Title);
                Assert.AreEqual("s", ((ConfigModuleNumericItem)res.Values[226]).Unit);
                Assert.AreEqual(20, ((ConfigModuleStringItem)res.Values[150]).MaxLen);
                Assert.IsInstanceOf<ConfigModuleBoolItem>(res.Values[310]);
                Assert.AreEqual("Delete all logged data?", res.MessageBoxes[4100].Text);
                FileAssert.Exists(cache);

                // These are the values before any change: item 226 is 60 s and item 150 is "Solar
                // plant".
                Dictionary<ushort, ItemChangedArgs> values = Refresh(dlg);
                Assert.AreEqual(60, ((NumChangedArgs)values[226]).Value);
                Assert.AreEqual("Solar plant", ((StringChangedArgs)values[150]).Value);

                Assert.IsTrue(dlg.SetNumItemValue(226, 90));
                Assert.IsTrue(dlg.SetStrItemValue(150, "Roof east, row 2"));
                values = Refresh(dlg);
                Assert.AreEqual(90, ((NumChangedArgs)values[226]).Value);
                Assert.AreEqual("Roof east, row 2", ((StringChangedArgs)values[150]).Value);

                MessageBoxArgs box = null;
                ManualResetEvent shown = new ManualResetEvent(false);
                // The handler is attached before item 310 is set, so the box raised by that set
                // cannot be missed.
                dlg.ShowMessageBox += delegate(object sender, EventArgs args)
                {
                    box = (MessageBoxArgs)args;
                    shown.Set();
                };
                Assert.IsTrue(dlg.SetNumItemValue(310, 1));
                Assert.IsTrue(shown.WaitOne(10000), "no message box");
                Assert.AreEqual(4100, box.MsgBoxId);
                Assert.AreEqual("Delete all logged data?", box.Text);
                Assert.AreEqual(ConfigModuleMessageBox.ButtonOK | ConfigModuleMessageBox.ButtonCancel, box.Buttons);
                // Answers box 4100 with 2.
                Assert.IsTrue(dlg.SendMessageBoxResult(4100, 2));
                // answered, the delete button springs back
                Assert.AreEqual(0, ((NumChangedArgs)Refresh(dlg)[310]).Value);
            }
            finally
            {
                // Each part is checked for null, since a failure can come before it was created.
                if (dlg != null)
                    dlg.Dispose();
                if (net != null)
                    net.Dispose();
                if (clientServices != null)
                    clientServices.Dispose();
                TestProgram.Stop(lnServer);
                TestProgram.Stop(standIn);
            }
        }

        /// <summary>Refreshes the dialog and returns the item values it reported, by item id.</summary>
        private static Dictionary<ushort, ItemChangedArgs> Refresh(IConfigurationDialog dlg)
        {
            // The events arrive on other threads, so access to the dictionary is locked.
            Dictionary<ushort, ItemChangedArgs> values = new Dictionary<ushort, ItemChangedArgs>();
            bool ok = false;
            ManualResetEvent finished = new ManualResetEvent(false);
            // The handlers are kept in variables so the same delegates can be removed in the
            // finally block.
            RemotingEventHandler onItem = delegate(object sender, EventArgs args)
            {
                lock (values)
                    values[((ItemChangedArgs)args).ValueId] = (ItemChangedArgs)args;
            };
            RemotingEventHandler onFinished = delegate(object sender, EventArgs args)
            {
                // This flag is written on the event thread and read only after finished is set.
                ok = ((RefreshFinishedArgs)args).Successfull;
                finished.Set();
            };
            dlg.ItemChanged += onItem;
            dlg.RefreshFinished += onFinished;
            try
            {
                dlg.Refresh();
                Assert.IsTrue(finished.WaitOne(20000), "refresh did not finish");
                Assert.IsTrue(ok, "refresh failed");
                // events arrive in the order they were raised, so the values came before the end
                lock (values)
                    return new Dictionary<ushort, ItemChangedArgs>(values);
            }
            finally
            {
                // Unsubscribing keeps later refreshes from writing into this dictionary or setting
                // this event.
                dlg.ItemChanged -= onItem;
                dlg.RefreshFinished -= onFinished;
            }
        }

        /// <summary>
        /// Polls every 100 ms until the condition holds or the timeout passes. The final call is
        /// returned, so a condition that turns true at the last moment still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < ms)
                Thread.Sleep(100);
            return condition();
        }

        /// <summary>
        /// Writes the common item header: id, master id, name, description, type and flags. The
        /// caller writes the tail for the item's kind.
        /// </summary>
        private static void Item(BinaryWriter w, ushort id, ushort masterId, string name, ushort type, ushort flags)
        {
            w.Write(id);
            w.Write(masterId);
            Pascal(w, name);
            Pascal(w, name + " text");
            w.Write(type);
            w.Write(flags);
        }

        private static void Pascal(BinaryWriter w, string text)
        {
            // The length is a single byte, so the text must be under 256 characters. The text
            // bytes are plain ASCII.
            w.Write((byte)text.Length);
            w.Write(Encoding.ASCII.GetBytes(text));
        }
    }
}
