using Torvavel.LocalNetV3.Shared;using Torvavel.LocalNetV3.Shared.Timers;using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// Data receiver based on indexed datagrams.
    /// </summary>
    public class IndexedDataReceiver:LnTransferAsync
    {
        private int startTimeout = 2000;
        private int msgTimeout = 1000;
        /// <summary>
        /// Constructor of indexed data receiver.
        /// </summary>
        /// <param name="node">local net interface.</param>
        /// <param name="sender">node type of sender</param>
        /// <param name="receiver">node type of receiver.</param>
        /// <param name="msgId">DataReceiver receives a message of other indexed
        ///datagrams if Sender, Receiver and MsgId are equal.</param>
        public IndexedDataReceiver(LnNode node, byte sender, byte receiver, byte msgId)
            : base(node)
        {
            this.sender = sender;
            this.receiver = receiver;
            this.msgId = msgId;
            // Restart gives a fresh buffer and index 0. The sender, receiver and message id are
            // kept from the fields set above, not from the arguments.
            Restart(sender, receiver, msgId);
        }
        /// <summary>
        /// Constructor of indexed data receiver.
        /// </summary>
        /// <param name="node">local net interface.</param>
        /// <param name="debugName">Used for debugging</param>
        /// <param name="sender">node type of sender</param>
        /// <param name="receiver">node type of receiver.</param>
        /// <param name="msgId">DataReceiver receives a message of other indexed
        ///datagrams if Sender, Receiver and MsgId are equal.</param>
        public IndexedDataReceiver(LnNode node, string debugName, byte sender, byte receiver, byte msgId)
            : base(node, debugName)
        {
            this.sender = sender;
            this.receiver = receiver;
            this.msgId = msgId;
            Restart(sender, receiver, msgId);
        }
        /// <summary>
        /// Start data transfer.
        /// </summary>
        public void Start()
        {
            start();
            // The first message must arrive within startTimeout (2000 ms). After that, each
            // message re-arms the timer with msgTimeout (1000 ms).
            timerId = Timer.Start(this.startTimeout, OnTimeout);
        }
        /// <summary>
        /// Restarts data receiver for a new transfer.
        /// </summary>
        /// <param name="sender">node type of sender</param>
        /// <param name="receiver">node type of receiver.</param>
        /// <param name="msgId">DataReceiver receives a message of other indexed
        ///datagrams if Sender, Receiver and MsgId are equal.</param>
        public void Restart(byte sender, byte receiver, byte msgId)
        {
            this.ms = new MemoryStream();
            this.msgIndex = 0;
        }
        /// <summary>
        /// Received data.
        /// </summary>
        public byte[] Data
        {
            get { return this.ms.ToArray(); }
        }
        /// <seealso cref="LnService.isMyMessage(LnMessage)"/>
        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == this.sender && msg.Receiver == this.receiver && msg.MsgId == this.msgId;
        }

        /// <summary>
        /// Event handler of FinishedHandler.
        /// </summary>
        /// <param name="receiver">sending instance</param>
        /// <param name="args">data and status</param>
        public delegate void FinishedHandler(IndexedDataReceiver receiver, FinishedArgs args);
        /// <summary>
        /// Event that arguments are used to communicate.
        /// </summary>
        public class FinishedArgs:System.EventArgs
        {
            private byte[] data;
            private bool ok;
            /// <summary>
            /// Event that arguments are used to communicate.
            /// </summary>
            /// <param name="data">Data received with indexed datagrams.</param>
            /// <param name="error">if false a timeout occurs or a message is missing.</param>
            public FinishedArgs(byte[] data, bool error)
            {
                this.data = data;
                // The parameter named error is stored as Ok, so callers pass true for success.
                this.ok = error;
            }

            /// <summary>
            /// Data received with indexed datagrams.
            /// </summary>
            public byte[] Data
            {
                get { return this.data; }
            }

            /// <summary>
            /// if false a timeout occurs or a message is missing.
            /// </summary>
            public bool Ok
            {
                get { return this.ok; }
            }
        }

        /// <summary>
        /// Event is fired when data transfer finishes.
        /// </summary>
        public event FinishedHandler Finished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.finished += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.finished -= value; }
        }

        private void FireFinished(FinishedArgs args)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // cannot turn it null between the check and the call.
            FinishedHandler Handler = this.finished;
            if (Handler != null)
            {
                Handler(this, args);
            }
        }

        /// <summary>
        /// Event that is fired when new data received with indexed datagrams.
        /// </summary>
        /// <param name="receiver">sending instance</param>
        /// <param name="msgIndex">message index</param>
        public delegate void ProgressHandler(IndexedDataReceiver receiver, int msgIndex);

        /// <summary>
        /// Event is fired when new data is received.
        /// </summary>
        public event ProgressHandler ProgressChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.progressChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.progressChanged -= value; }
        }

        private void FireProgressChanged(int msgIndex)
        {
            ProgressHandler Handler = this.progressChanged;
            if (Handler != null)
            {
                Handler(this, msgIndex);
            }
        }

        /// <seealso cref="LnService.processMessage(LnMessage)"/>
        protected override void processMessage(LnMessage msg)
        {
            lock (lockObject)
            {
                // Every message of this stream replaces the timer id, so only the latest timer can
                // report a timeout. An earlier timer that fires later is ignored in OnTimeout.
                this.timerId = Timer.Start(this.msgTimeout, OnTimeout);
            }
            if (msg.Data.Count <= 0)
                return;
            // The first byte is a running index starting at 0. A payload of the index alone ends
            // the stream, and any other index ends it with Ok false.
            if (msg.Data[0] == (byte)msgIndex)
            {
                if (msg.Data.Count > 1)
                {
                    byte[] data = msg.Data.ToArray();
                    this.ms.Write(data, 1, data.Length - 1);
                    FireProgressChanged(msgIndex);
                }
                else
                {
                    lock (lockObject)
                    {
                        this.timerId = 0;
                    }
                    stop(ReturnCode.Ok);
                    FireFinished(new FinishedArgs(this.ms.ToArray(), true));
                }
                // The index grows as an int here. It is compared as a byte, so it follows the
                // data byte when that wraps after 255.
                this.msgIndex++;
            }
            else
            {
                lock (lockObject)
                {
                    this.timerId = 0;
                }
                stop(ReturnCode.SyntaxError);
                FireFinished(new FinishedArgs(this.ms.ToArray(), false));
            }
        }

        private void OnTimeout(Timer.ElapsedEventArgs args)
        {
            ulong lastTimerId;
            lock (lockObject)
            {
                lastTimerId = this.timerId;
            }
            // Only the timer started most recently may stop the transfer. Older timers still fire
            // but have no effect.
            if (lastTimerId == args.TimerId)
            {
                stop(ReturnCode.Timeout);
                FireFinished(new FinishedArgs(this.ms.ToArray(), false));
            }
        }

        /// <seealso cref="LnService.NodeStatusChanged(Boolean)"/>
        public override void NodeStatusChanged(bool active)
        {
        }

        private MemoryStream ms;
        private byte sender, msgId, receiver;
        private int msgIndex;
        private FinishedHandler finished;
        private ProgressHandler progressChanged;
        private ulong timerId = 0;
        private object lockObject = new object();
    }
}
