/*
 * The local PC node on the LocalNet bus. It reports a fixed device version and keeps track of the
 * bus configuration. Configuration pushed by BusConfigService is taken as-is and stops polling for
 * good. Until that happens, a timer-driven job runs BusInitTransfer every busConfigRefreshInterval
 * ms. Every fourth run it also reads the bus master options, and BusConfigChanged or
 * OptionsChanged is raised when something differs. Background work runs as JobQueuePool jobs keyed
 * by this node, so Dispose can cancel them. The node also offers blocking request/answer helpers
 * and an optional status stream from the bus master, which it re-raises as the StatusStream
 * remoting event.
 */
using System;
using System.Runtime.CompilerServices;
using Torvavel.LocalNetV3.Shared.Conversion;
using Torvavel.LocalNetV3.Shared.Collections;
using Torvavel.LocalNetV3.Shared.Dunghill;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared.Threading;
using Torvavel.LocalNetV3.Shared.Timers;

namespace Torvavel.LocalNetV3.Shared {
    public class WindowsPcNode : LnNode, IWindowsPcNode {
        public static readonly byte[] NodeTypes = new byte[] { 14, 15, 71, 72, 73, 74 };
        public const int DeviceType = 0;


        /// <summary>
        /// Command codes sent to remote nodes. LN_WINPC_STATUSSTREAM is the one the status stream
        /// service listens for.
        /// </summary>
        private const byte LN_WINPC_STARTSTATUSSTREAM = 1;
        private const byte LN_WINPC_STATUSSTREAM = 3;
        private const byte LN_READ_PROPERTY = 253;
        private const byte LN_READ_OPTIONS = 254;

        private readonly BusInitTransfer busInitTransfer;
        private readonly BusConfigService busConfigService;
        private LnNodeInfo[] nodes;
        /// <summary>
        /// Set on the first push from BusConfigService and never cleared here. Once it is true,
        /// busConfigRefreshElapsed stops queueing jobs, so polling of both nodes and options ends.
        /// </summary>
        private volatile bool busConfigServiceActive = false;
        private BusConfigChangedHandler eh;
        private OptionsChangedHandler ei;
        /// <summary>
        /// Milliseconds between polls. The net option "BusConfigRefreshInterval" overrides it.
        /// </summary>
        private int busConfigRefreshInterval = 2000;
        /// <summary>
        /// Holds the id of the newest refresh timer. Elapsed callbacks from older timers do not
        /// match and are ignored, so a second start of refreshBusConfig replaces the running loop
        /// instead of adding another.
        /// </summary>
        private readonly LockedId busConfigRefreshTimerId = new LockedId(0);
        /// <summary>
        /// Options are read only when the counter is above 3. Runs 1–4 take it from 0 to 4, run 5
        /// reads and resets it, and it then reads on every fourth run (runs 9, 13, and so on).
        /// </summary>
        private int optionsRefreshCounter = 0;
        private ulong busMasterOptions = 0;

        private SimpleService statusStreamService;
        private RemotingEventHandler ej;

        public WindowsPcNode(LnNet net) : base(net, NodeTypes, DeviceType) {
            ReadNetOptions(net);
            initDeviceVersion();
            busInitTransfer = new BusInitTransfer(this);
            busConfigService = new BusConfigService(this);
            busConfigService.BusConfigChanged += busConfigService_BusConfigChanged;
        }

        public override string Name {
            get {
                return "Windows PC Node";
            }
        }


        private void ReadNetOptions(LnNet net) {
            if (net.Options.Contains("BusConfigRefreshInterval")) {
                // The option value must be a boxed int, or the cast throws InvalidCastException.
                busConfigRefreshInterval = (int)net.Options["BusConfigRefreshInterval"];
            }
        }

        private void initDeviceVersion() {
            DeviceVersion.Name = "LocalNet Server v3.1";
            DeviceVersion.Version = 3;
            DeviceVersion.SubVersion = 1;
            DeviceVersion.Build = 3;
        }

        internal LnNodeInfo[] Nodes {
            get { return nodes; }
        }


        /// <summary>
        /// The results are read only after Start returns, so this call blocks for the whole
        /// transfer.
        /// </summary>
        public ReturnCode GetDeviceVersion(byte remoteNodeType, out DeviceVersion deviceVersion) {
            GetDeviceVersionTransfer transfer = new GetDeviceVersionTransfer(this);
            transfer.Start(remoteNodeType);
            deviceVersion = transfer.DeviceVersion;
            return transfer.ReturnCode;
        }


        public ReturnCode GetDeviceVersion(byte remoteNodeType, byte subNodeType, out DeviceVersion deviceVersion) {
            GetDeviceVersionTransferSubNt transfer = new GetDeviceVersionTransferSubNt(this);
            transfer.Start(remoteNodeType, subNodeType);
            deviceVersion = transfer.DeviceVersion;
            return transfer.ReturnCode;
        }

        public ReturnCode ReadOptions(byte remoteNodeType, out ulong options) {
            options = 0;
            if (!IsActive) {
                return ReturnCode.Offline;
            }
            SimpleTransfer transfer = new SimpleTransfer(this, "Read options");
            // The answer is decoded from data offset 1 as 8 little-endian bytes. Options stay 0
            // when the transfer fails.
            LnMessage cmd = new LnMessage(NodeType, remoteNodeType, LN_READ_OPTIONS, new byte[] { 0 }), ans;
            ans = transfer.Start(cmd, TimeSpan.FromMilliseconds(1000), 3, 9);
            if (transfer.IsOk && ans != null) {
                options = EndianBitConverter.Little.ToUInt64(ans.Data.ToArray(), 1);
            }
            return transfer.ReturnCode;
        }

        // ReSharper disable once InconsistentNaming
        public ReturnValue<ulong> ReadOptionsRv(byte remoteNodeType) {
            return ReadOptionsRv(remoteNodeType, TimeSpan.FromMilliseconds(1000));
        }

        public ReturnValue<ulong> ReadOptionsRv(byte remoteNodeType, TimeSpan timeout) {
            // busMasterOptions is reset before the request, so any failure leaves it 0 and returns
            // 0.
            busMasterOptions = 0;
            if (!IsActive) {
                return new ReturnValue<ulong>(ReturnCode.Offline, 0);
            }
            SimpleTransfer transfer = new SimpleTransfer(this, "Read options");
            LnMessage cmd = new LnMessage(NodeType, remoteNodeType, LN_READ_OPTIONS, new byte[] { 0 }), ans;
            ans = transfer.Start(cmd, timeout);
            if (transfer.IsOk) {
                // Any answer not exactly 9 bytes long is reported as SyntaxError.
                if (ans != null && ans.Data.Count == 9) {
                    busMasterOptions = EndianBitConverter.Little.ToUInt64(ans.Data.ToArray(), 1);
                    return new ReturnValue<ulong>(ReturnCode.Ok, busMasterOptions);
                } else {
                    return new ReturnValue<ulong>(ReturnCode.SyntaxError, 0);
                }
            } else {
                return new ReturnValue<ulong>(transfer.ReturnCode, busMasterOptions);
            }
        }

        /// <summary>
        /// The synchronized accessors lock on this while the handler field is updated.
        /// </summary>
        internal event BusConfigChangedHandler BusConfigChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { eh += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { eh -= value; }
        }

        internal event OptionsChangedHandler OptionsChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ei += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ei -= value; }
        }

        /// <summary>
        /// A pushed configuration is stored and forwarded, and it switches polling off.
        /// </summary>
        private void busConfigService_BusConfigChanged(object sender, BusConfigChangedArgs args) {
            busConfigServiceActive = true;
            nodes = args.Nodes;
            fireBusConfigChanged(args);
        }

        private void fireBusConfigChanged(BusConfigChangedArgs args) {
            if (eh != null) {
                eh(this, args);
            }
        }
        private void fireOptionsChanged(OptionsChangedArgs args) {
            if (ei != null) {
                ei(this, args);
            }
        }

        private void busConfigRefreshElapsed(Timer.ElapsedEventArgs args) {
            // Queues work only while polling is still wanted, the node is not disposed and this
            // callback comes from the current timer.
            if (!busConfigServiceActive && !disposed && busConfigRefreshTimerId.Id == args.TimerId) {
                JobQueuePool.Enqueue(this, refreshBusConfig);
            }
        }

        private void refreshBusConfig(Job job) {
            logger.Debug("RefreshBusConfig");
            // The conditions short-circuit, so BusInitTransfer runs only while the node is active.
            // The event fires only when the node array differs from the stored one.
            if (!busConfigServiceActive && IsActive && busInitTransfer.Start() == ReturnCode.Ok && !ArrayComparer.Equals(busInitTransfer.Nodes, nodes)) {
                nodes = busInitTransfer.Nodes;
                fireBusConfigChanged(new BusConfigChangedArgs(nodes));
            }
            if (IsActive && optionsRefreshCounter > 3) {
                optionsRefreshCounter = 0;
                ulong temp;
                // Only the low 32 bits are compared. For example, reading 0x1_0000_0005 while 0x5
                // is stored raises no event and keeps the stored value.
                if (ReadOptions(LNConstants.NtBusmaster[0], out temp) == ReturnCode.Ok && (temp & 0xFFFFFFFF) != (busMasterOptions & 0xFFFFFFFF)) {
                    busMasterOptions = temp;
                    fireOptionsChanged(new OptionsChangedArgs(temp));
                }
            }
            optionsRefreshCounter++;
            // Drift nicht kompensieren
            busConfigRefreshTimerId.Id = Timer.Start(busConfigRefreshInterval, busConfigRefreshElapsed);
        }

        /// <summary>
        /// Going inactive clears the node list but leaves the refresh loop running.
        /// </summary>
        protected override void OnStatusChanged(object sender, StatusChangedArgs args) {
            base.OnStatusChanged(sender, args);
            if (args.Active && !disposed) {
                // Da die OnStatusChanged Methode im Background Thread läuft,
                // wird er umgehend gestartet, wenn er im einkommenden Thread gestartet wird.
                // Das führt dazu, dass die Send/Receive Methoden von verschiedenen
                // Threads gestartet wird, was zu ObjectDisposedExceptions bei der
                // LnNetImpl{Libusb,File} Klasse führt.
                JobQueuePool.Enqueue(this, refreshBusConfig);
                // The third argument is the first retry count for CheckStatusStream.
                JobQueuePool.Enqueue(this, CheckStatusStream, 0);
            } else {
                nodes = null;
            }
        }

        protected override void OnNodeTypeChanged(NodeTypeChangedArgs args) {
            base.OnNodeTypeChanged(args);
            // Every node type change re-sends the stream start, except to 0xFF.
            if (args.NodeInfo.NodeType != 0xFF) {
                JobQueuePool.Enqueue(this, CheckStatusStream, 0);
            }
        }

        /// <summary>
        /// Runs only after EnableStatusStream. A missing answer requeues the job at once with cnt +
        /// 1, so cnt runs from 0 to 11: twelve attempts before the error is logged.
        /// </summary>
        private void CheckStatusStream(Job job) {
            int cnt = (int)job.Param;
            if (IsActive && statusStreamService != null) {
                SimpleTransfer transfer = new SimpleTransfer(this, "LN_STARTSTATUSSTREAM");
                LnMessage msg = new LnMessage(NodeType, LNConstants.NtBusmaster[0], LN_WINPC_STARTSTATUSSTREAM, new byte[] { 0x01 }),
                    ans = transfer.Start(msg);
                if (ans == null) {
                    if (cnt > 10) {
                        logger.Error("Cannot start StatusStream");
                    } else {
                        JobQueuePool.Enqueue(this, CheckStatusStream, cnt + 1);
                    }
                }
            }
        }
        protected override void Dispose(bool disposing) {
            // If Net is disposing it will deregister it's nodes itself.
            if (this != Net.CommonNode || Net.Disposing) {
                JobQueuePool.CancelAllJobs(this);
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The receiving service is started before the bus master is asked to stream, so the first
        /// status messages have a listener.
        /// </summary>
        public bool EnableStatusStream() {
            // Der Service für die Stati
            statusStreamService = new SimpleService(this, "StatusStream", LNConstants.NtBusmaster, new byte[] { LN_WINPC_STATUSSTREAM });
            statusStreamService.MessageReceived += statusStreamService_MessageRecceived;
            statusStreamService.Start();
            // Stream beim Busmaster starten
            SimpleTransfer transfer = new SimpleTransfer(this, "LN_STARTSTATUSSTREAM");
            LnMessage msg = new LnMessage(NodeType, LNConstants.NtBusmaster[0], LN_WINPC_STARTSTATUSSTREAM, new byte[] { 0x01 }),
                ans = transfer.Start(msg);
            return ans != null;
        }

        /// <summary>
        /// The stop command is sent whether or not a service existed. The result only tells whether
        /// the bus master answered.
        /// </summary>
        public bool DisableStatusStream() {
            if (statusStreamService != null) {
                statusStreamService.Stop();
                statusStreamService.MessageReceived -= statusStreamService_MessageRecceived;
                statusStreamService = null;
            }
            SimpleTransfer transfer = new SimpleTransfer(this, "LN_STARTSTATUSSTREAM");
            LnMessage msg = new LnMessage(NodeType, LNConstants.NtBusmaster[0], LN_WINPC_STARTSTATUSSTREAM, new byte[] { 0x00 }),
                ans = transfer.Start(msg);
            return ans != null;
        }

        private void statusStreamService_MessageRecceived(object sender, LnMessageHandlerArgs msg) {
            // LN_WINPC_STATUSSTREAM: Der LocalNET Message Payload hat die folgende Struktur:
            //  uint8_t StatusId
            //  uint16_t StatusCode
            //  uint16_t SubStatusCode

            byte[] data = msg.Message.Data.ToArray();
            // Payloads shorter than 5 bytes are dropped. BitConverter reads the two codes in
            // machine byte order.
            if (data.Length >= 5) {
                StatusStreamValue status = (StatusStreamValue)data[0];
                ushort error = BitConverter.ToUInt16(data, 1);
                ushort subError = BitConverter.ToUInt16(data, 3);
                fireStatusStream(status, error, subError);
            }
        }

        public event RemotingEventHandler StatusStream {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ej += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ej -= value; }
        }

        private void fireStatusStream(StatusStreamValue status, ushort error, ushort subError) {
            if (ej != null) {
                ej(this, new StatusStreamArgs(status, error, subError));
            }
        }

        // ReSharper disable once InconsistentNaming
        public ReturnCode ReadProperty(byte remoteNodeType, ushort property, out int value) {
            // The property number is sent in BitConverter byte order. The result is an unsigned
            // 16-bit value read from answer offset 2, or -1 when offline or when the transfer
            // fails.
            value = -1;
            if (!IsActive) {
                return ReturnCode.Offline;
            }
            SimpleTransfer transfer = new SimpleTransfer(this, "Read properties");
            LnMessage cmd = new LnMessage(NodeType, remoteNodeType, LN_READ_PROPERTY, BitConverter.GetBytes(property)),
                ans;
            ans = transfer.Start(cmd, TimeSpan.FromMilliseconds(500), 3, 4);
            if (transfer.IsOk && ans != null) {
                value = BitConverter.ToUInt16(ans.Data.ToArray(), 2);
            }
            return transfer.ReturnCode;
        }

    }
}
