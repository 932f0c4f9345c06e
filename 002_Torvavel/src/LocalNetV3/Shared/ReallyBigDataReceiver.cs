using System;
using System.Diagnostics;
using System.Threading;

using Torvavel.LocalNetV3.Shared.Algorithms;
using Torvavel.LocalNetV3.Shared.Conversion;
using Torvavel.LocalNetV3.Shared.Timers;

namespace Torvavel.LocalNetV3.Shared {
	/// <summary>
	/// This class receives really big data from a node in the LN
	/// </summary>
	public class ReallyBigDataReceiver : LnTransfer {
		#region Fields
        // The ID of the Message
		private byte msgId;

        // The sender
		private byte sender;
		
        // The current transferred data
		private byte[] data;

        // The number of the last received data
        private int currentBlock;

        // An array to check if all messages of a block had been transferred 
        private bool[] msgReceived = null;

        // The number of messages received for the current block
        private ulong receivedMessagesForBlock = 0;

        private bool passNext = true;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new instance of this class without dispatcher-object
		/// </summary>
		/// <param name="node">The node that has received this big data</param>
		public ReallyBigDataReceiver(LnNode node)
			: base(node)
        {
            // nothing to do here
		}
		#endregion

		#region Public functions
        /// <summary>
        /// The timeout for the start message
        /// </summary>
        /// <remarks>currently 10.000 milliseconds (10s)</remarks>
        private int startTimeout = 10000;
        /// <summary>
        /// This is the wait per start attempt in receiveAnswer before the start message is sent
        /// again. The option BigDataStartMsgTimeout overrides it.
        /// </summary>
        private int startMsgTimeout = 8000;

        /// <summary>
        /// The timeout for the messages
        /// </summary>
        /// <remarks>currently 10.000 milliseconds (10s)</remarks>
        private int msgTimeout = 10000;

        /// <summary>
        /// The timeout for the block transmissions
        /// </summary>
        /// <remarks>currently 120.000 milliseconds (120s)</remarks>
        private int blockTimeout = 120000;

        /// <summary>
        /// One timer is shared. It starts with the start message timeout and is restarted with the
        /// block timeout at data start and at each new block. Expiry ends the transfer with
        /// Timeout.
        /// </summary>
        private HiPerfTimeout blocktransmissionTimeout = new HiPerfTimeout();
		/// <summary>
		/// Starts to receive some data from a node in the LN.
		/// </summary>
		/// <remarks>This transfer can take a long time (depend on the size of the transferred data)
		/// and can be done asynchronously. A ReallyBigDataFinished event will be fired when the transer had
		/// been finished</remarks>
		/// <param name="sender">The sender of the big data</param>
		/// <param name="msgId">The MsgId of the transfer</param>
		/// <param name="startMessage"></param>
		/// <exception cref="System.ArgumentNullException"><paramref name="startMessage"/> is a <b>null</b> reference</exception>
		public void Start(byte sender, byte msgId, LnMessage startMessage) {
            if (startMessage == null)
				throw new ArgumentNullException("startMessage");

            // Determine the MsgId and the sender from the parameters
            this.msgId = msgId;
            this.sender = sender;

            // The option values are unboxed to int, so they must hold an int or the cast throws.
            HiPerfTimeout startTimer;
            if(node.Net.Options.Contains("BigDataStartTimeout"))
                startTimer = new HiPerfTimeout( (int) node.Net.Options["BigDataStartTimeout"] );
            else
                startTimer = new HiPerfTimeout(this.startTimeout);

			this.data = null;
			start();
            // The start message is resent each round until dataStart allocates data or the overall
            // start timeout expires. Each round clears earlier state first.
            do
            {
                initDatas();
                send(startMessage);
                this.receiveAnswer();
                // The timeout is only handled when no message had been received since the start timeout
                if (this.data == null && startTimer.Timeout) {
                    if (ReturnCode == ReturnCode.Running) {
                        fireFinished(false);
                        stop(ReturnCode.Timeout);
                    }
                    break;
                }
            } while (this.ReturnCode == ReturnCode.Running);
        }

        /// <summary>
        /// Returns early only if a wait times out before any data start. After that, a silence
        /// longer than the message timeout or expiry of the shared timer ends the transfer with
        /// Timeout.
        /// </summary>
        private void receiveAnswer()
        {
            int timeout;

            LnMessage msg;

            if(node.Net.Options.Contains("BigDataStartMsgTimeout"))
            {
                timeout = (int)node.Net.Options["BigDataStartMsgTimeout"];
                this.blocktransmissionTimeout.Start((int)node.Net.Options["BigDataStartMsgTimeout"]);
            }
            else
            {
                timeout = this.startMsgTimeout;
                this.blocktransmissionTimeout.Start(this.startMsgTimeout);
            }

            while (this.ReturnCode == ReturnCode.Running)
            {
                // The first wait uses the start message timeout and later waits use the message
                // timeout.
                msg = msgQueue.Dequeue(timeout);
                if (msg != null)
                    onMessage(msg);
                else
                {
                    if (data == null)
                        // The timout is gone and no message had been received since the start timout
                        return;
                    
                    // The timout is gone and no message had been received since the last message
                    if (this.ReturnCode == ReturnCode.Running)
                    {
                        fireFinished(false);
                        stop(ReturnCode.Timeout);
                    }
                }

                if (node.Net.Options.Contains("BigDataMsgTimeout"))
                    timeout = (int)node.Net.Options["BigDataMsgTimeout"];
                else
                    timeout = this.msgTimeout;

                // Checked after every message, so the limit holds for a whole block even with
                // steady traffic.
                if (this.blocktransmissionTimeout.Timeout)
                {
                    if (this.ReturnCode == ReturnCode.Running)
                    {
                        fireFinished(false);
                        stop(ReturnCode.Timeout);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the data that has been transferred.
        /// </summary>
        /// <remarks>This property will be <b>null</b> as long as the transfer is in progress and
        /// the last transfer had not been completed succssfully</remarks>
		public byte[] Data {
			get { return this.data; }
		}
		#endregion

		#region Progress reporting
		#region Events
		/// <summary>
		/// The event that will be fired when the progress state of the transfer changes
		/// </summary>
		public event BigDataProgressHandler BigDataProgress;
		#endregion
		
		/// <summary>
		/// Starts the transfer
		/// </summary>
		protected override void start() {
			// State is cleared before the base class starts the transfer.
			initDatas();
			base.start();
		}

        private void initDatas()
        {
            this.data = null;
            this.msgReceived = null;
            this.currentBlock = -1;
        }

		private void fireProgress(ulong receivedData) {
			if (BigDataProgress != null && this.data != null) {
                BigDataProgressArgs e = new BigDataProgressArgs();
				e.MaxProgress = (ulong) this.data.Length;
				e.Progress = receivedData;
				BigDataProgress(this, e);
			}
		}
		
		#endregion

		#region Message Handling
		/// <summary>
        /// This function tests the msg for the sender, receiver and the id of the actual message
        /// to find out if the msg is realy for this object
		/// </summary>
		/// <param name="msg">The LN-Message instance to check</param>
		/// <returns>true if this message is for this instance, otherwise false</returns>
		protected override bool isMyMessage(LnMessage msg) {
			return (msg.Sender == this.sender && msg.Receiver == node.NodeType && msg.MsgId == this.msgId);
		}

		/// <summary>
        /// This function will be called to handle a new incoming message from LN.
        /// This function will test whether a RESPONSE or a new DATA message has been received and call
        /// the corresponding functions
		/// </summary>
        /// <param name="msg">The LnMessage</param>
		private void onMessage(LnMessage msg)
        {
			//Check if Response or Data
            if (msg.Data.Count > 1)
            {
                // Bit 7 of byte 1 marks a control message, and byte 0 selects the phase. A data
                // message starts with a little-endian message number below 32768, so its high byte
                // never has bit 7 set.
                if ((msg.Data[1] & 128) != 0)
                {
                    switch (msg.Data[0])
                    {
                        case 0: dataStart(msg);
                            break;
                        case 1: blockStart(msg);
                            break;
                        case 2: blockEnd(msg);
                            break;
                        case 3: dataEnd(msg);
                            break;
                        default: break;
                    } // switch
                }
                else
                {
                    gotData(msg);
                } // if
            } // if
		}
		#region Message Handler & Helper
        /// <summary>
        /// This function is called when a Data-Start-Msg from the sending node was send.
        /// It will extract the size of the data to receive, allocate some memory to receive that data
        /// and finally send an ok to the sender
        /// </summary>
        /// <param name="Message">The LN-Message</param>
        private void dataStart(LnMessage Message)
        {
            if (Message.Data.Count == 6)
            {
                if (node.Net.Options.Contains("BigDataBlockTimeout"))
                    this.blocktransmissionTimeout.Start((int)node.Net.Options["BigDataBlockTimeout"]);
                else
                    this.blocktransmissionTimeout.Start(this.blockTimeout);

                // Bytes 2–5 hold the size in little-endian. For example, 00 80 00 10 00 00 gives
                // 4096 bytes.
                uint size_n = EndianBitConverter.Little.ToUInt32(Message.Data.Bytes, 2);
                this.data = new byte[size_n];
                this.currentBlock = -1;
                this.msgReceived = null;
                byte pMsgSender = Message.Sender;
                byte pMsgReceiver = Message.Receiver;
                byte pMsgId = Message.MsgId;
                // The acknowledgement repeats the header of the start message with payload 0, 128.
                send(new LnMessage(pMsgSender, pMsgReceiver, pMsgId, 0, 128));
                fireProgress(0);
            } // if
        }

        /// <summary>
        /// This function is called when a Block-Start-Msg from the sending node was send.
        /// It will extract the number of the block and the number of its messages, prepare
        /// the reception of that block and finally send an answer to the sender
        /// </summary>
        /// <param name="Message">The LN-Message</param>
        private void blockStart(LnMessage Message)
        {
            if (Message.Data.Count == 6)
            {
                ushort newBlockNumber = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 2);

                // Bytes 4–5 give the message count, at most 32768. At 8 bytes each that is 262144
                // bytes, the block size used by the offset formula.
                if (EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 4) <= 32768)
                {
                    // Only higher block numbers are accepted, and currentBlock starts at −1 so
                    // block 0 passes. A repeated start of the current block is neither reset nor
                    // answered.
                    if (newBlockNumber > this.currentBlock)
                    {
                        this.receivedMessagesForBlock = 0;

                        if (node.Net.Options.Contains("BigDataBlockTimeout"))
                            this.blocktransmissionTimeout.Start((int)node.Net.Options["BigDataBlockTimeout"]);
                        else
                            this.blocktransmissionTimeout.Start(this.blockTimeout);
                        this.currentBlock = newBlockNumber;
                        this.msgReceived = new bool[EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 4)];

                        // Send a block start msg ...
                        this.send(new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, Message.Data[0], Message.Data[1], Message.Data[2], Message.Data[3]));
                    } // if
                } // if
            } // if
        }

        /// <summary>
        /// This function is called when a Block-End-Msg from the sending node was send.
        /// It will test all received datas for completeness and send back all missed messages.
        /// The list of missed messages is terminated with the sequence "FF FF".
        /// </summary>
        /// <param name="Message">The LN-Message</param>
        private void blockEnd(LnMessage Message)
        {
            if (Message.Data.Count == 4)
            {
                ushort blockNr = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 2);
                if ((blockNr == this.currentBlock) && (this.msgReceived != null))
                {
                    // The reply is 2, 128 and the block number, then each missing number as a
                    // little-endian pair. It is flushed at 10 bytes, which is three numbers per
                    // message, and ends with FF FF. For example, missing 5 and 300 give 02 80 nn
                    // nn 05 00 2C 01 FF FF.
                    LnMessage pMsg = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, 2, 128, Message.Data[2], Message.Data[3]);
                    bool completelyReceived = true;

                    for (int j = 0; j < this.msgReceived.Length; j++)
                    {
                        if (!msgReceived[j])
                        {
                            completelyReceived = false;
                            pMsg.Data.Add((byte)(j));
                            pMsg.Data.Add((byte)(j >> 8));

                            if (pMsg.Data.Count == 10)
                            {
                                this.send(pMsg);
                                pMsg = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, 2, 128, Message.Data[2], Message.Data[3]);
                            } // if
                        } // if
                    } // for

                    pMsg.Data.Add(255);
                    pMsg.Data.Add(255);
                    this.send(pMsg);
                    if (completelyReceived)
                    {
                        // Progress is the bytes of the earlier blocks plus 8 bytes per message
                        // counted in this block.
                        this.fireProgress((ulong)this.currentBlock * 32768 * 8
                                             + this.receivedMessagesForBlock * 8);
                    } // if
                } // if
            } // if
        }

        /// <summary>
        /// This function is called when a Data-End-Msg from the sending node was send.
        /// It will compare the received CRC with the CRC of the received data and send back
        /// an ack if both are equal.
        /// </summary>
        /// <param name="Message">The LN-Message</param>
        private void dataEnd(LnMessage Message)
        {
            // The CRC covers the whole buffer, and bytes never received stay zero. On a mismatch
            // no answer is sent and the transfer stops with CrcError.
            if ((Message.Data.Count == 4) && (this.data != null))
            {
                ushort crc16Received = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 2);
                Crc16 crc16CalcTool = new Crc16();
                crc16CalcTool.Add(data);
                ushort crc16Calculated = (ushort)crc16CalcTool.Value;
                if (crc16Received == crc16Calculated)
                {
                    this.send(new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, 3, 128));
                    this.fireFinished(true);
                    stop(ReturnCode.Ok);
                }
                else
                {
                    this.fireFinished(false);
                    this.stop(ReturnCode.CrcError);
                } // if
            } // if
        }
		#endregion
        #region Progress Handler & Helper
		#region Events
        /// <summary>
        /// This event will be fired when the transfer had been finished. The second parameter (success)
        /// will indicate if the transfer had been completed successfully or if there where any erros
        /// during the transfer of the data.
        /// </summary>
        public event ReallyBigDataFinishedHandler ReallyBigDataFinished;
        #endregion
        /// <summary>
        /// Sends the event ReallyBigDataFinished with the current datas, to inform the caller that
        /// the transfer had finsihed
        /// </summary>
		private void fireFinished(bool successful) {
			// Success is reported only when data exists. Failure is always reported to
			// subscribers.
			if (ReallyBigDataFinished != null && (this.data != null || !successful)) {
                ReallyBigDataFinishedArgs e = new ReallyBigDataFinishedArgs();
				e.Success = successful;
                if (successful)
                {
                    e.DataSize = (ulong) this.data.Length;
                    e.Data = this.Data;
                }
                else
                {
                    e.DataSize = 0;
                    e.Data = null;
                }
                ReallyBigDataFinished(this, e);
			}
		}
        #endregion

        /// <summary>
        /// This function is called when a data msg with the MsgId has been received.
        /// This function stores the part of the data that had been received
        /// </summary>
        /// <param name="Message">The LnMessage</param>
        private void gotData(LnMessage Message)
        {
            if ((Message != null) && (Message.Data.Count > 2))
            {
                if ((this.data != null) && (this.currentBlock >= 0) && (this.msgReceived != null))
                {
                    ushort msgNr = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 0);
                    // For example, block 1 message 3 gives (32768 + 3) × 8 = 262168.
                    long offsetInDataBlock = ((long)this.currentBlock * 32768 + msgNr) * 8;
                    // The number must lie within the announced count and the payload must fit the
                    // buffer. Otherwise the message is traced and dropped, but the progress check
                    // below still runs.
                    if ((msgNr < this.msgReceived.Length) &&
                        ((offsetInDataBlock+Message.Data.Count-2) <= this.data.Length))
                    {
                        this.msgReceived[msgNr] = true;
                        this.receivedMessagesForBlock++;
                        if (this.passNext)
                            this.passNext = false;
                        Array.Copy(Message.Data.Bytes, 2, this.data, (int)offsetInDataBlock, Message.Data.Count-2);
                    }
                    else Trace.WriteLine("Received Data is outside the allocated Data space !");

                    // Progress is reported every 512 counted messages, which is 4096 bytes.
                    if (this.receivedMessagesForBlock%512 == 0)
                    {
                        fireProgress((ulong)this.currentBlock * 32768 * 8
                                             + this.receivedMessagesForBlock * 8);
                    } // if
				}
            } // if
        }
		#endregion
	}
}
