/*
 * Sends a byte array to one receiver node as a chain of request and reply stages. A data start
 * announces the total length. Each block of up to 128 nine-byte messages then gets a block start,
 * the data messages paced by a timer, and a block end whose reply lists messages to resend. A data
 * end carrying a CRC16 of the whole array closes the transfer. Each stage installs its reply
 * handler in msgReceiver, which processMessage calls for matching messages. One timer slot,
 * tracked by timerId, serves as both the reply timeout and the pacing clock, and only the most
 * recently started timer can act.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;

using Torvavel.LocalNetV3.Shared.Algorithms;
using Torvavel.LocalNetV3.Shared.Timers;
using Timer = Torvavel.LocalNetV3.Shared.Timers.Timer;

namespace Torvavel.LocalNetV3.Shared
{
    public class BigDataSenderAsync : LnTransferAsync
    {
        public BigDataSenderAsync(LnNode node)
            : base(node)
        { }

        public BigDataSenderAsync(LnNode node, string debugName)
            : base(node, debugName)
        { }

        /// <summary>
        /// Block currently being sent; ReceiveBlockStart and ReceiveBlockEnd compare the reply's
        /// block number against it.
        /// </summary>
        UInt16 blockNr;

        private const int bytesPerSecond = 7168;
        private const int meanBytesPerMessage = 18;
        private const int maxLoad = (bytesPerSecond / meanBytesPerMessage);
        private const int percentOfLoadToUse = 80;
        private const int interval = 100;
        /// <summary>
        /// Integer arithmetic gives 7168/18 = 398 messages per second, 80% of that is 318, and over
        /// a 100 ms interval that is 31 data messages per batch.
        /// </summary>
        private const int msgsPerInterval = maxLoad * percentOfLoadToUse / 100 * interval / 1000;

        const int MaxBytesPerMessage = 9;
        const int MaxMessagesPerBlock = 128;
        /// <summary>
        /// 9 * 128 = 1152 data bytes per block, so block n starts at byte n * 1152 of data.
        /// </summary>
        const int MaxBytesPerBlock = MaxBytesPerMessage * MaxMessagesPerBlock;
        
        
        private byte sender { get { return node.NodeType; } }
        private byte receiver;
        private byte msgId;
        private byte[] data;
        private delegate Boolean MessageHandler(LnMessage msg);
        private MessageHandler msgReceiver;
        Queue<byte> toSend = new Queue<byte>();

        int msgTimeout = 500;
        object lockObject = new object();
        /// <summary>
        /// Id of the only timer whose expiry has any effect; setting it to 0 makes any pending
        /// timeout or pacing tick do nothing.
        /// </summary>
        ulong timerId = 0;

        #region Start

        /// <summary>
        /// The fields are set before start() and DataStart because CreateMessage, isMyMessage and
        /// the size helpers all read them.
        /// </summary>
        public void Start(byte receiver, byte msgId, byte[] data)
        {
            this.receiver = receiver;
            this.msgId = msgId;
            this.data = data;

            start();
            DataStart();
        }       

        #endregion

        public event SimpleDelegate Finished;

        #region OnNodeStatusChanged

        /// <summary>
        /// Going inactive clears timerId so pending timers are ignored, and ends the transfer as
        /// Offline without raising Finished.
        /// </summary>
        public override void NodeStatusChanged(bool active)
        {
            if (active == false)
            {
                timerId = 0;
                stop(ReturnCode.Offline);
            }
        }

        #endregion

        /// <summary>
        /// Only messages with this node's type as sender, the current receiver and msgId reach
        /// processMessage.
        /// </summary>
        protected override Boolean isMyMessage(LnMessage msg)
        {
            return
                msg.Sender == node.NodeType &&
                msg.Receiver == receiver &&
                msg.MsgId == msgId;
        }


        #region Global on message

        /// <summary>
        /// The timerId snapshot shows whether the handler started a new timer itself by sending the
        /// next request or a resend batch. Only when the handler accepted the message and did not
        /// start one is the pending timeout cancelled. A rejected message leaves the timeout
        /// running.
        /// </summary>
        protected override void processMessage(LnMessage msg)
        {
            lock (lockObject)
            {
                ulong awaitedTimerId = timerId;
                if (msgReceiver(msg) && timerId == awaitedTimerId)
                {
                    timerId = 0;
                }
            }            
        }
        #endregion

        #region Data Start

        void DataStart()
        {
            SendRequest(GetDataStart(), ReceiveDataStart);
        }

        /// <summary>
        /// Code byte 128, the same value as MaxMessagesPerBlock, is followed by the four
        /// BitConverter bytes of the array length.
        /// </summary>
        LnMessage GetDataStart()
        {
            var result = CreateMessage(MaxMessagesPerBlock);
            UInt32 cnt = (UInt32)data.Length;
            result.Data.Add(BitConverter.GetBytes(cnt));

            return result;
        }

        /// <summary>
        /// The receiver must echo exactly the single code byte 128; anything else is rejected and
        /// the timeout keeps running.
        /// </summary>
        bool ReceiveDataStart(LnMessage msg)
        {
            Boolean result = false;

            if (msg.Data.Count == 1 && msg.Data[0] == MaxMessagesPerBlock)
            {
                BlockStart(0);
                result = true;
            }

            return result;
        }

        #endregion

        #region BlockStart

        private void BlockStart(UInt16 blockNr)
        {
            this.blockNr = blockNr;
            SendRequest(GetBlockStart(blockNr), ReceiveBlockStart);
        }

        /// <summary>
        /// Code 129, two block-number bytes, then the message count; for example, block 2 of a
        /// 2500-byte array announces 22 messages.
        /// </summary>
        LnMessage GetBlockStart(UInt16 blockNr)
        {
            var result = CreateMessage(129);
            result.Data.Add(BitConverter.GetBytes(blockNr));
            result.Data.Add(new byte[] { GetMessagesInBlock(blockNr) });

            return result;
        }

        /// <summary>
        /// The reply must be three bytes with the current block number in bytes 1 and 2; byte 0 is
        /// not checked.
        /// </summary>
        bool ReceiveBlockStart(LnMessage msg)
        {
            Boolean result = false;
            if (msg.Data.Count == 3 && BitConverter.ToUInt16(msg.Data.ToArray(), 1) == blockNr)
            {
                BlockData();
                result = true;
            }

            return result;
        }
        #endregion

        #region SendBlock

        /// <summary>
        /// While data messages go out, every reply is rejected. The queue holds message numbers 0
        /// to count-1, and ReceiveBlockEnd later refills it with resend requests.
        /// </summary>
        void BlockData()
        {
            msgReceiver = IgnoreMessages;
            toSend = new Queue<byte>();
            for (byte i = 0; i < GetMessagesInBlock(blockNr); i++)
            {
                toSend.Enqueue(i);
            }
           
            StartTimer(interval, delegate { SendBlockData(blockNr, toSend); });
            SendBlockData(blockNr, toSend);
        }

        /// <summary>
        /// Each call sends at most 31 queued messages, each with its message number as code byte
        /// followed by its slice of data. It then schedules the next batch after interval ms or,
        /// once the queue is empty, moves to BlockEnd. A block with zero messages, such as block 1
        /// of a 1152-byte array, goes straight to BlockEnd.
        /// </summary>
        void SendBlockData(UInt16 blockNr, Queue<byte> toSend)
        {
            if (toSend.Count == 0)
            {
                BlockEnd(blockNr);
                return;
            }
            
            int tmp = 0;
            while (tmp < msgsPerInterval && toSend.Count > 0)
            {
                Byte msgNr = toSend.Dequeue();

                LnMessage msg = CreateMessage(msgNr);                
                msg.Data.Add(data, GetOffset(blockNr, msgNr), GetCount(blockNr, msgNr));

                send(msg);
                tmp++;
            }

            if (toSend.Count == 0)
                BlockEnd(blockNr);
            else
                StartTimer(interval, delegate { SendBlockData(blockNr, toSend); });
        }

        static Boolean IgnoreMessages(LnMessage msg)
        {
            return false;
        }

        #endregion

        #region BlockEnd

        void BlockEnd(UInt16 blockNr)
        {
            SendRequest(GetBlockEnd(blockNr), ReceiveBlockEnd);
        }

        LnMessage GetBlockEnd(UInt16 blockNr)
        {
            LnMessage result = CreateMessage(130);
            result.Data.Add(BitConverter.GetBytes(blockNr));

            return result;
        }

        /// <summary>
        /// The reply carries code 130 and the block number in bytes 1 and 2; bytes from index 3 on
        /// are message numbers to resend, ended by 0xFF. For example, 5, 9, 0xFF requeues messages
        /// 5 and 9 and sends them. An empty list moves on to the next block, or to DataEnd after
        /// the last block.
        /// </summary>
        bool ReceiveBlockEnd(LnMessage msg)
        {
            Boolean result = false;

            Boolean b1 = msg.Data[0] == 130;
            Boolean b2 = BitConverter.ToUInt16(msg.Data.ToArray(), 1) == blockNr;
            if (msg.Data.Count > 3 && b1 && b2)
            {
                for (int i = 3; i < msg.Data.Count; i++)
                {
                    if (msg.Data[i] == 0xFF)
                    {
                        if (toSend.Count > 0)
                            SendBlockData(blockNr, toSend);
                        else if (blockNr < LastBlockNr)
                            BlockStart((ushort)(blockNr + 1));
                        else
                            DataEnd();
                        break;
                    }
                    toSend.Enqueue(msg.Data[i]);
                }

                result = true;
            }

            return result;
        }

        #endregion

        #region DataEnd 

        void DataEnd()
        {
            SendRequest(GetDataEnd(), ReceiveDataEnd);
        }

        /// <summary>
        /// Code 131 followed by the CRC16 of the whole array, cast to two bytes.
        /// </summary>
        LnMessage GetDataEnd()
        {
            LnMessage result = CreateMessage(131);

            Crc16 crc = new Crc16();
            crc.Add(data);
            result.Data.Add(BitConverter.GetBytes((UInt16)crc.Value));

            return result;
        }
       
        /// <summary>
        /// A single echoed 131 completes the transfer: the timeout is cleared, the base is stopped
        /// with Ok, and Finished is raised.
        /// </summary>
        bool ReceiveDataEnd(LnMessage msg)
        {
            Boolean result = msg.Data.Count == 1 && msg.Data[0] == 131;
            if (result)
            {
                timerId = 0;
                stop(ReturnCode.Ok);
                RaiseFinished();
            }

            return result;
        }
        #endregion

        #region SendDataMessage
        /// <summary>
        /// The handler is installed before sending, so a reply to this request is checked by the
        /// matching stage. The timeout started afterwards replaces whatever timer was pending.
        /// </summary>
        void SendRequest(LnMessage msg, MessageHandler msgReceiver)
        {
            this.msgReceiver = msgReceiver;
            send(msg);

            StartTimer(msgTimeout, OnTimeout);
        }

        /// <summary>
        /// Every message starts with one code byte: 128 to 131 for the control stages, or the
        /// message number for data messages.
        /// </summary>
        LnMessage CreateMessage(byte code)
        {
            return new LnMessage(sender, receiver, msgId, new byte[]{ code });
        }

        #endregion

        #region RaiseFinished
        private void RaiseFinished()
        {
            if (Finished != null)
                Finished();
        }


        #endregion

        #region Helper functions
        /// <summary>
        /// Index of the last block, data.Length / 1152; for example, 2500 bytes gives blocks 0 to
        /// 2, and an exact multiple such as 1152 adds a block with no bytes.
        /// </summary>
        int LastBlockNr
        {
            get
            {
                return data.Length / MaxBytesPerBlock;
            }
        }

        /// <summary>
        /// Number of the last message in the last block; for 2500 bytes, (2500 % 1152) / 9 = 196 /
        /// 9 = 21.
        /// </summary>
        int LastBlockMsgCount
        {
            get
            {
                return (data.Length % MaxBytesPerBlock) / 9;
            }
        }

        byte GetMessagesInBlock(UInt16 blockNr)
        {
            int tmp = GetBytesInBlock(blockNr);
            
            // Ceiling division: 196 bytes gives 21 full messages plus one for the remaining 7, so
            // 22. The result is at most 128, which fits a byte.
            return (byte)(tmp / MaxBytesPerMessage + ((tmp % MaxBytesPerMessage) > 0 ? 1 : 0));
        }

        private int GetBytesInBlock(UInt16 blockNr)
        {
            return (int)Math.Min((data.Length - GetBlockOffset(blockNr)), MaxBytesPerBlock);
        }

        static int GetBlockOffset(UInt16 blockNr)
        {
            return blockNr * MaxBytesPerBlock;
        }

        static int GetOffset(UInt16 blockNr, UInt16 msgNr)
        {
            return GetBlockOffset(blockNr) + msgNr * MaxBytesPerMessage;
        }

        /// <summary>
        /// Only the final message of the array can be short; in a 2500-byte array, block 2 message
        /// 21 carries 2500 - (2304 + 189) = 7 bytes.
        /// </summary>
        int GetCount(UInt16 blockNr, UInt16 msgNr)
        {
            if (blockNr == LastBlockNr && msgNr == LastBlockMsgCount)
            {
                return data.Length - GetOffset(blockNr, msgNr);
            }
            else
            {
                return MaxBytesPerMessage;
            }
        }

        private void StartTimer(int timeout, SimpleDelegate onTimeout)
        {
            lock (lockObject)
            {
                // Overwriting timerId under the lock makes any earlier timer stale, so its expiry
                // is ignored.
                timerId = Timer.Start(timeout, ElapsedHandler(onTimeout));
            }
        }

        /// <summary>
        /// The callback runs under lockObject, and only if its timer is still the current one, so
        /// timeouts and pacing ticks cannot interleave with processMessage.
        /// </summary>
        private Timer.ElapsedHandler ElapsedHandler(SimpleDelegate onTimeout)
        {
            return delegate(Timer.ElapsedEventArgs args)
            {
                lock (lockObject)
                {
                    if (timerId == args.TimerId)
                    {
                        onTimeout();
                    }
                }
            };
        }

        /// <summary>
        /// Only SendRequest arms this timeout, so it fires when a control reply is missing for
        /// msgTimeout ms; unlike going offline, it still raises Finished.
        /// </summary>
        void OnTimeout()
        {
            timerId = 0;
            stop(ReturnCode.Timeout);
            RaiseFinished();
        }

        #endregion
    }
}
