using System;
using System.Threading;
using Torvavel.LocalNetV3.Shared.Conversion;
using Torvavel.LocalNetV3.Shared.Algorithms;
using Torvavel.LocalNetV3.Shared.Timers;

namespace Torvavel.LocalNetV3.Shared
{
    /// <summary>
    /// A class that manages the incoming data transfer of a so called big data transmission
    /// </summary>
    public class BigDataReceiver : LnTransfer
    {
        /// <summary>
        /// The received data
        /// </summary>
        private byte[] data = null;

        /// <summary>
        /// The message id to watch
        /// </summary>
        private byte msgId;

        /// <summary>
        /// The sender to watch
        /// </summary>
        private byte sender;

        private BigDataProgressHandler progressHandler;

        /// <summary>
        /// The current block nr.
        /// </summary>
        int currentBlock = -1;

        /// <summary>
        /// Default timeouts, used when the matching BigData option key is missing from
        /// node.Net.Options.
        /// </summary>
        private int startTimeout = 11000;
        private int startMsgTimeout = 500;
        private int msgTimeout = 5500;
        private int blockTimout = 11000;

        private HiPerfTimeout blocktransmissionTimeout = new HiPerfTimeout();

        /// <summary>
        /// Largest transfer that can be addressed: 16 bit block numbers, 128 messages per block, 9 data bytes per message
        /// </summary>
        private const long maxDataSize = 65536L * 128 * 9;

        /// <summary>
        /// Used to track received messages in current block
        /// </summary>
        private bool[] msgReceived = null;

        /// <summary>
        /// Creates a receiver instance which uses the specified node to communicate on the LocalNet
        /// </summary>
        /// <param name="node">The node to use</param>
        public BigDataReceiver(LnNode node)
            : base(node)
        { }

        #region Public methods
        /// <summary>
        /// Starts waiting to receive
        /// </summary>
        /// <param name="sender">Sender to watch for message</param>
        /// <param name="msgId">The message id to watch</param>
        public void Start(byte sender, byte msgId, LnMessage startMessage)
        {
            if (startMessage == null)
                throw new ArgumentNullException("startMessage");

            this.msgId = msgId;
            this.sender = sender;
            int timeout;

            //set default timeout
            if (node.Net.Options.Contains("BigDataStartTimeout"))
                timeout = (int)node.Net.Options["BigDataStartTimeout"];
            else
                timeout = startTimeout;


            // One deadline covers every resend of the start message, and it only ends the loop
            // while no data start has arrived.
            HiPerfTimeout totalTimeout = new HiPerfTimeout(timeout);

            data = null;

            start();
            // Each pass clears the receive state and sends the start message again. Repeats while
            // receiveAnswer comes back still Running, which happens only after a quiet
            // start-message wait with no data start.
            do
            {
                initDatas();
                send(startMessage);
                receiveAnswer();
                //Check if we timed out waiting for the data start message
                if (data == null && totalTimeout.Timeout)
                {
                    // Reports Timeout only if nothing else has already ended the transfer.
                    if (ReturnCode == ReturnCode.Running)
                    {
                        stop(ReturnCode.Timeout);
                    }
                    break;
                }
            } while (ReturnCode == ReturnCode.Running);
        }

        /// <summary>
        /// Gets the data as a byte array or null if not available
        /// </summary>
        public byte[] Data { get { return data; } }
        #endregion

        /// <summary>
        /// Wait for start and handle incoming messages
        /// </summary>
        private void receiveAnswer()
        {
            // The first wait uses the short start-message timeout. After the first pass, the
            // longer per-message timeout applies.
            int currentTimeout;
            if (node.Net.Options.Contains("BigDataStartMsgTimeout"))
                currentTimeout = (int)node.Net.Options["BigDataStartMsgTimeout"];
            else
                currentTimeout = startMsgTimeout;

            // Bounds the exchange until dataStart or blockStart restart this timer with the block
            // timeout.
            blocktransmissionTimeout.Start(currentTimeout);

            // wait for valid answer
            while (ReturnCode == ReturnCode.Running)
            {
                LnMessage incoming = msgQueue.Dequeue(currentTimeout);
                if (incoming != null)
                {
                    onMessage(incoming);
                }

                //Message timeout only for start message
                else
                {
                    // Before a data start, a quiet wait returns to Start, which sends the start
                    // message again. After a data start, a silent gap of currentTimeout ends the
                    // transfer with Timeout.
                    if (data == null) //Timeout only valid when we did not receive a start message
                        break;

                    if (ReturnCode == ReturnCode.Running)
                    {
                        stop(ReturnCode.Timeout);
                    }
                }

                if (node.Net.Options.Contains("BigDataMsgTimeout"))
                    currentTimeout = (int)node.Net.Options["BigDataMsgTimeout"];
                else
                    currentTimeout = msgTimeout;

                // Checked on every pass, so a sender that keeps talking without starting a new
                // block still times out.
                if (blocktransmissionTimeout.Timeout)
                {
                    if (ReturnCode == ReturnCode.Running)
                    {
                        stop(ReturnCode.Timeout);
                    }
                }


            }
        }

        #region BigDataProgress Event
        /// <summary>
        /// Eventhandler for progress of data transmission
        /// </summary>
        public event BigDataProgressHandler BigDataProgress
        {
            // Synchronized on an instance accessor locks this instance, so adding and removing
            // handlers are serialized.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { progressHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { progressHandler -= value; }
        }

        /// <summary>
        /// Started timer when receiving first message
        /// </summary>
        protected override void start()
        {
            // Receive state is cleared before the base start runs.
            initDatas();
            base.start();
        }
        #endregion

        /// <summary>
        /// Initial datas before message processing
        /// </summary>
        private void initDatas()
        {
            data = null;
            msgReceived = null;
            currentBlock = -1;
        }


        /// <summary>
        /// Fires progress event
        /// </summary>
        /// <param name="receivedData">Received data in bytes</param>
        private void fireProgress(ulong receivedData)
        {
            // No event fires before a data start, because MaxProgress is taken from data.Length.
            if (progressHandler != null && data != null)
            {
                BigDataProgressArgs args = new BigDataProgressArgs();
                args.MaxProgress = (ulong)data.Length;
                args.Progress = receivedData;
                progressHandler(this, args);
            }
        }

        /// <summary>
        /// Called to determine whether this instance should process this message
        /// </summary>
        /// <param name="msg">Message received</param>
        /// <returns>true, when should process</returns>
        protected override bool isMyMessage(LnMessage msg)
        {
            // Only messages from the watched sender, addressed to this node type and carrying the
            // watched id, are accepted.
            return msg.Sender == this.sender && msg.Receiver == node.NodeType && msg.MsgId == this.msgId;
        }

        /// <summary>
        /// Handles incoming message
        /// </summary>
        /// <param name="msg">Received message</param>
        private void onMessage(LnMessage msg)
        {
            // Empty payloads are ignored.
            if (msg.Data.Count > 0)
            {
                // A set high bit marks a control message, and unknown 0x8x codes are dropped.
                // Otherwise the first byte is the message index within the block.
                if ((msg.Data[0] & 0x80) != 0)
                {
                    switch (msg.Data[0])
                    {
                        case 0x80: dataStart(msg); break;
                        case 0x81: blockStart(msg); break;
                        case 0x82: blockEnd(msg); break;
                        case 0x83: dataEnd(msg); break;
                    }
                }
                else
                {
                    gotData(msg);
                }
            }
        }

        /// <summary>
        /// Processes the Start Message defined in Localnet spec.
        /// </summary>
        /// <param name="Message">Message to process</param>
        private void dataStart(LnMessage Message)
        {
            // Layout is the type byte, then the total size as a 32-bit little-endian value. Any
            // other length is ignored.
            if (Message.Data.Count == 5)
            {
                uint size = EndianBitConverter.Little.ToUInt32(Message.Data.Bytes, 1);
                // An oversized transfer gets no acknowledge at all.
                if (size > maxDataSize)
                    return;

                if (node.Net.Options.Contains("BigDataBlockTimeout"))
                    blocktransmissionTimeout.Start((int)node.Net.Options["BigDataBlockTimeout"]);
                else
                    blocktransmissionTimeout.Start(blockTimout);
                
                // A repeated data start discards everything received so far and begins again
                // before block 0.
                data = new byte[size];
                currentBlock = -1;
                msgReceived = null;
                send(new LnMessage(Message.Sender, Message.Receiver, Message.MsgId,
                    new byte[] { 0x80 }));
                fireProgress(0);
            }
        }

        /// <summary>
        /// Processes the Start Message Block defined in Localnet spec.
        /// </summary>
        /// <param name="Message">Message to process</param>
        private void blockStart(LnMessage Message)
        {
            // Layout is the type byte, a 16-bit little-endian block number, then the message count
            // of the block.
            if (Message.Data.Count == 4)
            {
                ushort block = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);
                // At most 128 messages per block. The block number must not go backwards, and an
                // equal number restarts that block with cleared flags.
                if (Message.Data[3] <= 128 && block >= currentBlock)
                {
                    if (node.Net.Options.Contains("BigDataBlockTimeout"))
                        blocktransmissionTimeout.Start((int)node.Net.Options["BigDataBlockTimeout"]);
                    else
                        blocktransmissionTimeout.Start(blockTimout);

                    currentBlock = block;
                    // A count of 0 gives an empty array, so blockEnd reports the block complete at
                    // once.
                    msgReceived = new bool[Message.Data[3]];
                    // The acknowledge echoes the raw block number bytes.
                    send(new LnMessage(Message.Sender, Message.Receiver, Message.MsgId,
                        new byte[] { 0x81, Message.Data[1], Message.Data[2] }));
                }
            }
        }

        /// <summary>
        /// Processes the End Message Block defined in Localnet spec.
        /// </summary>
        /// <param name="Message">Message to process</param>
        private void blockEnd(LnMessage Message)
        {
            // Layout is the type byte plus the block number. Only the block opened by the last
            // accepted block start is answered.
            if (Message.Data.Count == 3)
            {
                ushort block = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);
                if (block == currentBlock && msgReceived != null)
                {
                    LnMessage nmsg = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId,
                        new byte[] { 0x82, Message.Data[1], Message.Data[2] });
                    // The reply lists missing indices after the 3-byte header, at most 7 per
                    // message. Example: 9 missing gives one message with 7 indices, then one with
                    // 2 indices followed by 0xff.
                    bool complete = true;
                    for (int i = 0; i < msgReceived.Length; i++)
                    {
                        if (!msgReceived[i])
                        {
                            complete = false;
                            nmsg.Data.Add(new byte[] { (byte)i });
                            if (nmsg.Data.Count == 10)
                            {
                                send(nmsg);
                                nmsg = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId,
                                    new byte[] { 0x82, Message.Data[1], Message.Data[2] });
                            }
                        }
                    }
                    // 0xff terminates the list, so a complete block is answered with just the
                    // header and 0xff.
                    nmsg.Data.Add(new byte[] { 0xff });
                    send(nmsg);
                    if (complete)
                    {
                        // Reports currentBlock * 1152 bytes, e.g. 3456 once block 3 is complete.
                        fireProgress((ulong)currentBlock * 128 * 9);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the End Message Data defined in Localnet spec.
        /// </summary>
        /// <param name="Message">Message to process</param>
        private void dataEnd(LnMessage Message)
        {
            // Layout is the type byte plus a 16-bit little-endian CRC. Ignored before a data
            // start.
            if (Message.Data.Count == 3 && data != null)
            {
                ushort crc = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);
                Crc16 check = new Crc16();
                // The CRC covers the whole buffer, including bytes never received, which are still
                // zero.
                check.Add(data);
                if (check.Value == crc)
                {
                    send(new LnMessage(Message.Sender, Message.Receiver, Message.MsgId,
                        new byte[] { 0x83 }));
                    fireProgress((ulong)data.Length);
                    stop(ReturnCode.Ok);
                }
                else
                {
                    // On a mismatch no acknowledge is sent, and Data keeps the buffer.
                    stop(ReturnCode.CrcError);
                }
            }
        }

        /// <summary>
        /// Handles incoming data message
        /// </summary>
        /// <param name="Message">Message to process</param>
        private void gotData(LnMessage Message)
        {
            // Data is ignored until both a data start and a block start have been accepted.
            if (Message.Data.Count > 1 && data != null && currentBlock >= 0 && msgReceived != null)
            {
                // Each message holds up to 9 bytes after its index byte. Example: block 2, index 5
                // gives (256 + 5) * 9 = 2349.
                int offset = (currentBlock * 128 + Message.Data[0]) * 9;
                // A message reaching past the end is dropped without being marked, so blockEnd
                // asks for it again.
                if (offset + Message.Data.Count - 1 <= data.Length)
                {
                    msgReceived[Message.Data[0]] = true;
                    Array.Copy(Message.Data.Bytes, 1, data, offset, Message.Data.Count - 1);
                }
            }
        }
    }
}
