using System;

using Torvavel.LocalNetV3.Shared.Timers;
using Torvavel.LocalNetV3.Shared.Algorithms;


namespace Torvavel.LocalNetV3.Shared
{

public class BigDataReceiverAsync: LnTransferAsync
{
	byte[] sender=null;
	byte receiver=0;
	byte msgId=0;
	readonly int startTimeout=0;
	readonly int msgTimeout=0;
	readonly int blockTimeout=0;

	byte[] data=null;
	int currentBlock=0;

	readonly Torvavel.LocalNetV3.Shared.Timers.HiPerfTimeout blocktransmissionTimeout=new Torvavel.LocalNetV3.Shared.Timers.HiPerfTimeout();

	bool[] msgReceived=null;

	// groesste Datenmenge, die ueber Blocknummer (16 Bit), 128 Datagrams je Block
	// und 9 Byte je Datagram adressiert werden kann
	const UInt32 maxDataLength=(UInt32)(UInt16.MaxValue+1)*128*9;

	public BigDataReceiverAsync(LnNode node, byte sender, byte receiver, byte msgId)
		: this(node, new byte[] {sender}, receiver, msgId)
	{
	}

	public BigDataReceiverAsync(LnNode node, byte[] sender, byte receiver, byte msgId)
		: base (node)
	{
		this.sender=sender;
		this.receiver=receiver;
		this.msgId=msgId;

		startTimeout=node.Net.GetOption<int>("BigDataStartTimeout", 1000);
		msgTimeout=node.Net.GetOption<int>("BigDataMsgTimeout", 500);
		blockTimeout=node.Net.GetOption<int>("BigDataBlockTimeout", 11000);
	}

	public BigDataReceiverAsync(LnNode node, string debugName, byte sender, byte receiver, byte msgId)
		: this(node, debugName, new byte[] {sender}, receiver, msgId)
	{
	}

	public BigDataReceiverAsync(LnNode node, string debugName, byte[] sender, byte receiver, byte msgId)
		: base (node, debugName)
	{
		this.sender=sender;
		this.receiver=receiver;
		this.msgId=msgId;

		startTimeout=node.Net.GetOption<int>("BigDataStartTimeout", 1000);
		msgTimeout=node.Net.GetOption<int>("BigDataMsgTimeout", 500);
		blockTimeout=node.Net.GetOption<int>("BigDataBlockTimeout", 11000);
	}


	public void Start()
	{
		Start(true);
	}

	public void Start(bool timeoutOnStart)
	{
		start();

		// Without this timer nothing times out until the first message arrives.
		if (timeoutOnStart)
		{
			timerId=Timer.Start(startTimeout, OnTimeout);
		}
	}

	public byte[] Data
	{
		get
		{
			return data;
		}
	}



	object lockObject=new Object();

	ulong timerId=0;

	/// <summary>
	/// Every message restarts the timer and replaces timerId, so only the latest timer can end the
	/// transfer. Earlier ones are ignored.
	/// </summary>
	private void OnTimeout(Timer.ElapsedEventArgs args)
	{
		ulong currentTimerId;

		lock(lockObject)
		{
			currentTimerId=timerId;
		}

		if (currentTimerId==args.TimerId)
		{
			_Stop(ReturnCode.Timeout);
		}
	}


	private void _Stop(ReturnCode retCode)
	{
		timerId=0;

		bool ok=(retCode==ReturnCode.Ok);

		fireFinished(ok, ok ? data : null);

		stop(retCode);
	}



	protected override bool isMyMessage(LnMessage msg)
	{
		return (Array.IndexOf(sender, msg.Sender)>=0 && msg.Receiver==receiver && msg.MsgId==msgId);
	}

	protected override void processMessage(LnMessage msg)
	{
		lock(lockObject)
		{
			// The transfer times out once msgTimeout passes without a matching message. Even an
			// empty or unknown message restarts the timer.
			timerId=Timer.Start(msgTimeout, OnTimeout);
		}

		if (msg.Data.Count>0)
		{
			if ((msg.Data[0]&0x80)!=0x00)
			{
				switch (msg.Data[0])
				{
					case 0x80:
						dataStart(msg);
						break;
					case 0x81:
						blockStart(msg);
						break;
					case 0x82:
						blockEnd(msg);
						break;
					case 0x83:
						dataEnd(msg);
						break;
				}
			}
			else
			{
				gotData(msg);
			}
		}
	}

	private void blockStart(LnMessage Message)
	{
		//4 byte data
		//byte 0: id=0x81
		//byte 1-2: start = block number (times 128 datagrams)
		//byte 3: block size (in datagrams)

		if (Message.Data.Count==4)
		{
			UInt16 block=Conversion.EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);

			// wird ein block2-Datagram mehrmals gesendet, so wird befohlen
			// die Datagrams in diesem bereits erhaltenen Block neu zu sende
			// darauf haben wir keine lust, certifizierungen koennen auch fehlerfreie
			// wiederholte Datagrams bemaengeln, also sollen diese bereits von ihnen
			// selbst gefiltert worden sein

			if (Message.Data[3]<=128 && block>currentBlock)
			{
				blocktransmissionTimeout.Start(blockTimeout);
				currentBlock=block;
				msgReceived=new bool[Message.Data[3]];

				LnMessage msg=new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new byte[] {0x81, Message.Data[1], Message.Data[2]});

				send(msg);
			}
		}
	}

	private void blockEnd(LnMessage Message)
	{
		//3-13 byte data
		//byte 0: id=0x82 (3 bytes)
		//byte 1-2: block number (times 128 datagrams)
		//[byte 0: # of lost datagram]
		//[255: message end, only send if no lost datagrams]

		// sende nur, falls wir gerade im letzten empfangenen Block sind
		// ansonsten ist es evtl ein verspaetetes Resend und wir senden
		// nicht den bereits fertigen Block erneut

		if (Message.Data.Count==3)
		{
			UInt16 block=Conversion.EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);

			if (block==currentBlock && msgReceived!=null)
			{
				LnMessage msg=new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new byte[] {0x82, Message.Data[1], Message.Data[2]});

				bool allReceived=true;

				// Each lost index is appended after the 3-byte header. At 10 bytes the reply is
				// sent, so one reply carries at most 7 indexes. For example, 9 lost gives one
				// reply with 7, then one with 2 plus 0xFF.
				for (int i=0; i<msgReceived.Length; ++i)
				{
					if (!(msgReceived[i]))
					{
						allReceived=false;
						msg.Data.Add(new byte[] {(byte)i});

						if (msg.Data.Count==10)
						{
							send(msg);
							msg=new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new byte[] {0x82, Message.Data[1], Message.Data[2]});
						}
					}
				}

				msg.Data.Add(new byte[] {0xff});
				send(msg);

				// Fortschritt nur melden, wenn der Block vollstaendig ist
				if (allReceived)
				{
					// Reports the offset where this block starts. For example, block 3 gives
					// 3*128*9 = 3456 bytes.
					fireProgress((UInt64)currentBlock*128*9);
				}
			}
		}
	}

	private void dataStart(LnMessage Message)
	{
		//5 byte data
		//byte 0: id=0x80 (5 bytes)
		//byte 1-4: length

		if (Message.Data.Count==5)
		{
			UInt32 length=Conversion.EndianBitConverter.Little.ToUInt32(Message.Data.Bytes, 1);

			// A length above maxDataLength is ignored without a reply.
			if (length>maxDataLength)
			{
				return;
			}

			blocktransmissionTimeout.Start(blockTimeout);

			data=new byte[length];
			// -1 lets block 0 be accepted next. Datagrams are dropped until a block start creates
			// msgReceived.
			currentBlock=-1;
			msgReceived=null;

			LnMessage msg=new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new byte[] {0x80});

			send(msg);

			fireProgress(0);
		}
	}

	private void dataEnd(LnMessage Message)
	{
		//3 byte data
		//byte 0: id=0x83 (3 bytes)
		//byte 1-2: payload crc

		if (Message.Data.Count==3 && data!=null)
		{
			UInt16 crc=Conversion.EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);
			Crc16 checkCrc=new Crc16();

			// The whole buffer is checked, so datagrams never received count as zero bytes.
			checkCrc.Add(data);

			if (checkCrc.Value==crc)
			{
				LnMessage msg=new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new byte[] {0x83});

				send(msg);

				_Stop(ReturnCode.Ok);
			}
			else
			{
				_Stop(ReturnCode.CrcError);
			}
		}
	}

	private void gotData(LnMessage Message)
	{
		if (Message.Data.Count>1 && data!=null && currentBlock>=0 && msgReceived!=null)
		{
			// Byte offset of a datagram is (block*128 + index)*9. For example, block 2 with index
			// 5 gives (256+5)*9 = 2349.
			int idx=((currentBlock*128+Message.Data[0])*9);

			// The index must lie within the size announced by the block start, and the payload
			// must fit the buffer. A shorter last datagram is allowed, and a repeated one just
			// overwrites the same bytes.
			if (Message.Data[0]<msgReceived.Length && idx+Message.Data.Count-1<=data.Length)
			{
				msgReceived[Message.Data[0]]=true;
				Array.Copy(Message.Data.Bytes, 1, data, idx, Message.Data.Count-1);
			}
		}
	}



	public event BigDataProgressHandler BigDataProgress;
	public event BigDataFinishedHandler BigDataFinished;

	private void fireProgress(UInt64 receivedData)
	{
		if (BigDataProgress!=null && data!=null)
		{
			BigDataProgressArgs args=new BigDataProgressArgs();

			args.MaxProgress=(UInt64)data.Length;
			args.Progress=receivedData;

			BigDataProgress(this, args);
		}
	}

	private void fireFinished(bool ok, byte[] data)
	{
		if (BigDataFinished!=null)
		{
			BigDataFinishedArgs args=new BigDataFinishedArgs(ok, data);

			BigDataFinished(this, args);
		}
	}


	public override void NodeStatusChanged(bool active)
	{
	}
}

}
