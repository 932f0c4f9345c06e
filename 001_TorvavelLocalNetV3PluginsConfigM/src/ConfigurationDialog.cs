/*
 * Turns a remote node's configuration into events for a local client, and sends value changes back
 * to that node. The constructor reads the transfer timeout and starts a data receiver. Refresh
 * queues a background job, or waits for the module to become active first. That job loads the
 * resources, listens for the refresh reply, sends the request, and hands the reply to Parse, which
 * raises TitleChanged and ItemChanged before RefreshFinished. The resources field is filled lazily
 * by either Resources getter or by the refresh job, and the static db is shared by every dialog in
 * the process.
 */
namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    using System;
    using System.IO;
    using System.Text;
    using Torvavel.LocalNetV3.Shared;
    using Torvavel.LocalNetV3.Shared.Remoting;
    using Torvavel.LocalNetV3.Shared.Threading;

    [MarshalByRef]
    public class ConfigurationDialog : IConfigurationDialog, IDisposable
    {
        #region Constants
          
        // Messages
        private const byte LN_CM_REFRESH_REQUEST                = 101;
        /// <summary>
        /// RefreshBg's BigDataReceiverAsync waits for the refresh reply under this message id.
        /// </summary>
        private const byte LN_CM_REFRESH_DATA                   = 102;

        /// <summary>
        /// Message ids for the synchronous set transfers and the message box answer sent below.
        /// </summary>
        private const byte LN_CM_STRITEM_VALUE_CHANGED          = 104;
        private const byte LN_CM_NUMITEM_VALUE_CHANGED          = 103;
        private const byte LN_CM_MSGBOX_RESULT                  = 102;

        /// <summary>
        /// GetResourcesVersion sends this id and expects a two-byte version in the answer.
        /// </summary>
        private const byte LN_CM_RESOURCE_VERSION               = 106;

        /// <summary>
        /// Bits of the per-item change mask read by Parse; they are distinct powers of two, so one
        /// mask can carry several, e.g. 3 means value and name both changed.
        /// </summary>
        private const ushort ChangeValue = 1;
        private const ushort ChangeName = 2;
        private const ushort ChangeDescription = 4;
        private const ushort ChangeFlags = 8;
        private const ushort ChangeUnit = 16;
        private const ushort ChangeExponent = 32;

        #endregion

        #region Member

        private readonly ConfigModule                   configModule;
        private readonly LnNodeInfo                     nodeInfo;
        private readonly UInt16                         lcid;

        /// <summary>
        /// Null until the first Resources access or refresh; Parse and RaiseShowMessageBox index
        /// into it without loading it themselves.
        /// </summary>
        private ConfigModuleResources                   resources;            
        /// <summary>
        /// Started in the constructor and stopped only by Dispose(true).
        /// </summary>
        private ConfigModuleDataReceiver                receiver;
  
        /// <summary>
        /// Milliseconds; every synchronous transfer in this class uses it as its wait.
        /// </summary>
        private readonly Int32                          transferTimeout;

        #endregion
        
        #region Static

        /// <summary>
        /// One cache for all dialogs, created when the type initializes, using the folder from
        /// dbPath.
        /// </summary>
        private static readonly ConfigModuleDb db = new ConfigModuleDb(dbPath);

        private static string dbPath
        {
            get
            {
                // The common application data folder with two subfolders appended, e.g.
                // ...\Torvavel\ConfigModuleDb on Windows.
                string str = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                str = Path.Combine(str, "Torvavel");
                str = Path.Combine(str, "ConfigModuleDb");

                return str;
            }
        }

        #endregion

        #region Constructor

        public ConfigurationDialog(ConfigModule cm, LnNodeInfo nodeInfo, ushort lcid)
        {
            System.Diagnostics.Trace.WriteLine("Creating new Dialog");
            configModule = cm;
            this.nodeInfo = nodeInfo;
            this.lcid = lcid;
            // The option name is looked up on the net object, and 1000 is passed along with it.
            transferTimeout = cm.Net.GetOption<Int32>("ConfigModule.TransferTimeout", 1000);

            // The receiver is bound to the remote node type and to this dialog, and it runs from
            // construction until disposal.
            receiver = new ConfigModuleDataReceiver(nodeInfo.NodeType, this);
            receiver.Start();
        }
        #endregion

        #region Destructor
        private bool disposed = false;
        /// <summary>
        /// The finalizer passes false, so the receiver and the event handler are left alone, since
        /// other managed objects may already be finalized.
        /// </summary>
        ~ConfigurationDialog()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls do nothing once disposed is set. Only an explicit Dispose stops the
        /// receiver and detaches the status handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (receiver != null) 
                    {
                        receiver.Stop();
                    }
                    // This also detaches a handler that a pending Refresh attached while the
                    // module was inactive, so a later activation cannot queue a refresh for a
                    // disposed dialog.
                    configModule.StatusChanged -= ConfigModule_StatusChanged;

                    System.Diagnostics.Trace.WriteLine("Disposing Dialog");
                }

                // No unmanaged resources to release otherwise release them here
            }
            disposed = true;
        }

        /// <summary>
        /// Throws ObjectDisposedException, named with the runtime type, once Dispose has run.
        /// </summary>
        protected void throwIfDisposed()
        {
            if (disposed) 
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        #endregion
        
        #region Propertys

        public byte NodeType
        {
            get
            {
                return nodeInfo.NodeType;
            }
        }

        public ushort Lcid
        {
            get
            {
                return lcid;
            }
        }

        public ConfigModule ConfigModule
        {
            get
            {
                return configModule;
            }
        }

        /// <summary>
        /// The first access blocks while GetResources queries the node version and the database,
        /// and it may read the resources from the node.
        /// </summary>
        public ConfigModuleResources Resources
        {
            get
            {
                if (resources == null)
                {
                    resources = GetResources();
                }

                return resources;
            }
        }

        /// <summary>
        /// An explicit interface implementation with the same lazy load, sharing the same field as
        /// the public property.
        /// </summary>
        ConfigModuleResources IConfigurationDialog.Resources
        {
            get
            {
                if (resources == null)
                {
                    resources = GetResources();
                }

                return resources;
            }
        }

        #endregion

        #region Public Handlers

        /// <summary>
        /// On an event, field: puts NonSerialized on the backing delegate field, so subscribers are
        /// left out when this object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event RemotingEventHandler TitleChanged;

        [field: NonSerialized]
        public event RemotingEventHandler ItemChanged;

        [field: NonSerialized]
        public event RemotingEventHandler NameChanged;

        [field: NonSerialized]
        public event RemotingEventHandler DescriptionChanged;

        [field: NonSerialized]
        public event RemotingEventHandler FlagsChanged;

        [field: NonSerialized]
        public event RemotingEventHandler UnitChanged;

        [field: NonSerialized]
        public event RemotingEventHandler ExpChanged;

        [field: NonSerialized]
        public event RemotingEventHandler RefreshFinished;

        [field: NonSerialized]
        public event RemotingEventHandler ShowMessageBox;

        [field: NonSerialized]
        public event RemotingEventHandler Beep;

        #endregion

        #region Public Refresh methods

        public void Refresh()
        {
            // While the module is inactive the refresh waits for StatusChanged. The handler is
            // attached once and detached by the switch to active that queues the refresh.
            if (!configModule.IsActive)
            {
                configModule.StatusChanged -= ConfigModule_StatusChanged;
                configModule.StatusChanged += ConfigModule_StatusChanged;
            }
            else
            {
                // The refresh runs on the job queue pool, keyed by this dialog, so Refresh returns
                // at once and results arrive only through events.
                configModule.Net.JobQueuePool.Enqueue(this, delegate(Job job)
                {
                    RefreshBg();
                });
            }
        }

        /// <summary>
        /// The cast expects StatusChangedArgs. An inactive notification leaves the handler attached
        /// and keeps waiting.
        /// </summary>
        private void ConfigModule_StatusChanged(object sender, EventArgs args)
        {
            StatusChangedArgs statusArgs = (StatusChangedArgs) args;
            if (statusArgs.Active)
            {
                configModule.StatusChanged -= ConfigModule_StatusChanged;
                configModule.Net.JobQueuePool.Enqueue(this, delegate(Job job)
                {
                    RefreshBg();
                });  
            }
        }

        /// <summary>
        /// The order matters: resources are loaded before any reply is parsed, because Parse looks
        /// up item types in resources.Values. The receiver is started before the request is sent,
        /// so the reply has a listener waiting for it.
        /// </summary>
        private void RefreshBg()
        {
            if (resources == null)
            {
                resources = GetResources();
            }

            System.Diagnostics.Trace.WriteLine("Resources: " + (resources != null));

            BigDataReceiverAsync dataReceiver =
                new BigDataReceiverAsync(
                    configModule,
                    "RefreshData",
                    nodeInfo.NodeType,
                    configModule.NodeType,
                    LN_CM_REFRESH_DATA);

            // RefreshFinished is raised, with true, only when the transfer reports Ok, and only
            // after Parse has raised all title and item events.
            dataReceiver.BigDataFinished +=
                delegate(object sender, BigDataFinishedArgs args)
                {
                    if (args.Ok)
                    {
                        Parse(args.Data);
                        RaiseRefreshFinished(true);
                    }
                };

            dataReceiver.Start();

            LnMessage message = new LnMessage(
                configModule.NodeType,
                nodeInfo.NodeType,
                LN_CM_REFRESH_REQUEST);

            configModule.SendMessage(message);
        }
        #endregion

        #region Public Raise Event methods

        /// <summary>
        /// The message box text and buttons come from resources by id, so resources must already be
        /// loaded.
        /// </summary>
        internal void RaiseShowMessageBox(ushort msgBoxId)
        {
            ConfigModuleMessageBox cmMsgBox = resources.MessageBoxes[msgBoxId];
            MessageBoxArgs msgBoxArgs = new MessageBoxArgs(msgBoxId, cmMsgBox.Text, cmMsgBox.Buttons);

            RaiseShowMessageBox(msgBoxArgs);
        }

        internal void RaiseShowMessageBox(MessageBoxArgs e)
        {
            if (ShowMessageBox != null)
            {
                ShowMessageBox(this, e);
            }
        }

        /// <summary>
        /// Raised with EventArgs.Empty; it carries no data.
        /// </summary>
        internal void RaiseBeep()
        {
            if (Beep != null)
            {
                Beep(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Public Set methods

        /// <summary>
        /// Sets the value of an item (Sync)
        /// </summary>
        /// <param name="itemId">The id of the item to change</param>
        /// <param name="value">The new value</param>
        public bool SetStrItemValue(ushort itemId, string value)
        {
            // An indexed transfer addressed to the remote node type.
            IndexedTransfer transfer = new IndexedTransfer(configModule);
            transfer.Receiver = nodeInfo.NodeType;
            transfer.MsgId = LN_CM_STRITEM_VALUE_CHANGED;

            // ASCII encodes one byte per character, so the count fits the single length byte;
            // anything above 255 throws before anything is sent.
            int valueLength = Encoding.ASCII.GetByteCount(value);
            if (valueLength > 255)
            {
                throw new ArgumentException("String value to long. Max 255 characters.");
            }

            // Layout is id, length, text. For id 7 and "abc" that is 6 bytes: two id bytes in
            // BitConverter's machine order, then 3, then the three ASCII bytes.
            byte[] data = new byte[2 + valueLength + 1];
            BitConverter.GetBytes(itemId).CopyTo(data, 0);
            data[2] = (byte)valueLength;
            Encoding.ASCII.GetBytes(value).CopyTo(data, 3);

            transfer.Data = data;

            // True only when Start returns ReturnCode.Ok within transferTimeout milliseconds.
            return transfer.Start(transferTimeout) == ReturnCode.Ok;
        }

        /// <summary>
        /// Sets the value of an item (Sync)
        /// </summary>
        /// <param name="itemId">The id of the item to change</param>
        /// <param name="value">The new value</param>
        public bool SetNumItemValue(ushort itemId, ushort value)
        {
            // The payload is two two-byte fields, the item id then the value, each in
            // BitConverter's machine order.
            SimpleTransfer setNumItemTransfer = new SimpleTransfer(this.configModule);
            LnMessage message = new LnMessage(
                configModule.NodeType,
                nodeInfo.NodeType,
                LN_CM_NUMITEM_VALUE_CHANGED);

            message.Data.Add(BitConverter.GetBytes(itemId));
            message.Data.Add(BitConverter.GetBytes(value));

            setNumItemTransfer.Start(message, TimeSpan.FromMilliseconds(transferTimeout));

            return setNumItemTransfer.IsOk;
        }

        /// <summary>
        /// Same layout as SetNumItemValue: message box id, then the chosen result, each two bytes.
        /// </summary>
        public bool SendMessageBoxResult(ushort msgBoxId, ushort result)
        {
            SimpleTransfer mbxTransfer = new SimpleTransfer(configModule, "SendMessageBoxResult");

            LnMessage message = new LnMessage(
                this.configModule.NodeType,
                nodeInfo.NodeType,
                LN_CM_MSGBOX_RESULT);

            message.Data.Add(BitConverter.GetBytes(msgBoxId));
            message.Data.Add(BitConverter.GetBytes(result));

            mbxTransfer.Start(message, TimeSpan.FromMilliseconds(transferTimeout));

            return mbxTransfer.IsOk;
        }

        #endregion
        
        #region Internal Raise methods

        /// <summary>
        /// The event is raised on the calling thread, which for refreshes is a job queue thread;
        /// the null check skips it when there are no subscribers.
        /// </summary>
        internal void RaiseTitleChanged(TitleChangedArgs args)
        {
            if (TitleChanged != null)
            {
                TitleChanged(this, args);
            }
        }

        internal void RaiseItemChanged(ItemChangedArgs args)
        {
            if (ItemChanged != null)
            {
                ItemChanged(this, args);
            }
        }

        internal void RaiseRefreshFinished(bool successfull)
        {
            if (RefreshFinished != null)
            {
                RefreshFinished(this, new RefreshFinishedArgs(successfull));
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns 0 when no answer arrives or the answer is not exactly two bytes. GetResources
        /// then uses that 0 as its cache key like any other version.
        /// </summary>
        private ushort GetResourcesVersion(byte nt)
        {
            UInt16 version = 0;
            SimpleTransfer resVsnTransfer = new SimpleTransfer(configModule, "GetResourcesVersion");
            LnMessage message = new LnMessage(configModule.NodeType, nt, LN_CM_RESOURCE_VERSION);
            LnMessage answer = resVsnTransfer.Start(message, TimeSpan.FromMilliseconds(transferTimeout));

            if (answer != null && answer.Data.Count == 2)
            {
                version = BitConverter.ToUInt16(answer.Data.ToArray(), 0);
            }

            return version;
        }

        /// <summary>
        /// Resources are cached by node group, device type, version and lcid. On a miss they are
        /// read from the node and saved, so a changed version or language reloads them once.
        /// </summary>
        private ConfigModuleResources GetResources()
        {
            ConfigModuleResources resources;
            ushort version = GetResourcesVersion(nodeInfo.NodeType);
            LnNodeInfo.NodeGroup ng = LnNodeInfo.GetNodeGroup(nodeInfo.NodeType);

            resources = db.GetResources(ng, nodeInfo.DeviceType, version, this.lcid);
            if (resources == null)
            {
                resources = ConfigModuleResourcesReader.ReadResources(configModule, nodeInfo.NodeType, lcid);
                db.SaveConfigModuleResources(ng, nodeInfo.DeviceType, version, this.lcid, resources);
            }

            return resources;
        }

        /// <summary>
        /// Layout: a skipped message id byte, a title length byte, the ASCII title, a two-byte item
        /// count, then per item a two-byte id, a two-byte change mask and the fields that mask
        /// selects. Truncated data ends parsing silently, keeping the events already raised.
        /// Example: 99,0, 1,0, 5,0, 1,0, 10,0 on a little-endian machine gives no title and one
        /// item, id 5 with mask 1, raising NumChangedArgs(5, 10).
        /// </summary>
        private void Parse(byte[] xlData)
        {
            int ptr = 0;

            if (!HasBytes(xlData, ptr, 2))
            {
                return;
            }

            ptr++; // Skip message id
            byte titleLength = xlData[ptr++];
            // A zero length means no title text follows, and no TitleChanged is raised.
            if (titleLength != 0)
            {
                if (!HasBytes(xlData, ptr, titleLength))
                {
                    return;
                }

                string title = Encoding.ASCII.GetString(xlData, ptr, titleLength);
                ptr += titleLength;

                RaiseTitleChanged(new TitleChangedArgs(title));
            }

            if (!HasBytes(xlData, ptr, 2))
            {
                return;
            }

            UInt16 itemCount = BitConverter.ToUInt16(xlData, ptr);
            ptr += 2;

            // Every item needs at least its four header bytes, id and mask, before any value.
            for (int i = 0; i < itemCount; i++)
            {
                if (!HasBytes(xlData, ptr, 4))
                {
                    return;
                }

                UInt16 itemId = BitConverter.ToUInt16(xlData, ptr);
                ptr += 2;
                UInt16 propsChanged = BitConverter.ToUInt16(xlData, ptr);
                ptr += 2;

                #region Content was changed
                if ((propsChanged & ChangeValue) == ChangeValue)
                {
                    // The item type in resources decides how its value is encoded. A string item
                    // is a length byte plus ASCII, and a bool or numeric item is two bytes. Any
                    // other type consumes no value bytes.
                    ConfigModuleItem cmItem = resources.Values[itemId];
                    if (cmItem is ConfigModuleStringItem)
                    {
                        ConfigModuleStringItem cmStrItem = (ConfigModuleStringItem) cmItem;
                        if (!HasBytes(xlData, ptr, 1))
                        {
                            return;
                        }

                        titleLength = xlData[ptr++];
                        if (!HasBytes(xlData, ptr, titleLength))
                        {
                            return;
                        }

                        string value = Encoding.ASCII.GetString(xlData, ptr, titleLength);
                        ptr += titleLength;

                        RaiseItemChanged(new StringChangedArgs(itemId, value));
                    }
                    else if (cmItem is ConfigModuleBoolItem || cmItem is ConfigModuleNumericItem)
                    {
                        if (!HasBytes(xlData, ptr, 2))
                        {
                            return;
                        }

                        UInt16 value = BitConverter.ToUInt16(xlData, ptr);
                        ptr += 2;

                        RaiseItemChanged(new NumChangedArgs(itemId, value));
                    }
                }
                #endregion
                #region Name was changed
                // A name entry is a length byte plus ASCII text. ptr moves past it so the next
                // item's header is read from the right offset.
                if ((propsChanged & ChangeName) == ChangeName)
                {
                    if (!HasBytes(xlData, ptr, 1))
                    {
                        return;
                    }

                    titleLength = xlData[ptr++];
                    if (!HasBytes(xlData, ptr, titleLength))
                    {
                        return;
                    }

                    string value = Encoding.ASCII.GetString(xlData, ptr, titleLength);
                    ptr += titleLength;
                }
                #endregion
            }
        }

        /// <summary>
        /// True when count bytes remain from offset, and false for null data or a negative offset
        /// or count. E.g. a length of 10 with offset 8 allows count 2 but not 3.
        /// </summary>
        private static bool HasBytes(byte[] data, int offset, int count)
        {
            return data != null && offset >= 0 && count >= 0 && data.Length - offset >= count;
        }
        #endregion
    }
}
