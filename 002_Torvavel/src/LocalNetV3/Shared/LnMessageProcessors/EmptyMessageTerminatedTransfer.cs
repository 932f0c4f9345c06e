/*
 * Gathers a payload split across consecutive matching messages, where each message starts with a
 * running index byte. Collection ends when a message holding only the expected index arrives.
 * Start clears the buffer from any earlier run, then blocks while dequeuing from the inherited
 * queue. Decode checks each index and appends the payload to the stream read through Data. The
 * outcome is ReturnCode: Ok on the terminator, Timeout when a wait expires, and SyntaxError on a
 * wrong index once data has begun.
 */
using System.IO;
using System.Threading;

namespace Torvavel.LocalNetV3.Shared.LnMessageProcessors
{
	/// <summary>
	/// The receiver is checking incoming messages and collects their data until an empty message arrives.
	/// No Answer on timeout is handled as technically error.
	/// </summary>
	public class EmptyMessageTerminatedTransfer : LnTransfer
	{
		private byte sender = 0;
		private byte receiver = 0;
		private byte msgId = 0;
		/// <summary>
		/// In isMyMessage, zero in msgId, sender or receiver matches any value.
		/// </summary>
		private byte MsgIdAny = 0x00;
		private byte NodeTypeAny = 0x00;
		private int msgIndex = 0;
		MemoryStream ms = new MemoryStream();

		public EmptyMessageTerminatedTransfer(LnNode node) : base(node)
		{ }

		public EmptyMessageTerminatedTransfer(LnNode node,string debugName) : base(node,debugName)
		{ }

		public byte Sender { get{return(sender);} set{sender=value;} }
		public byte Receiver { get{return(receiver);} set{receiver=value;} }
		public byte MsgId { get { return (msgId); } set { msgId = value; } }
		public byte[] Data { get { return (ms.ToArray()); } }
		
		protected override bool isMyMessage(LnMessage msg)
		{
			return (
				((msg.MsgId == msgId) || (msgId == MsgIdAny)) &&
			    ((msg.Sender == sender) || (sender == NodeTypeAny)) &&
			    ((msg.Receiver == receiver) || (receiver == NodeTypeAny))
			    );
		}

		public ReturnCode Start()
		{
			base.start();
			initialize();
			receiveAnswer();
			return (ReturnCode);
		}

		private void initialize()
		{
			ms.Position = 0;
			ms.SetLength(0);
			msgIndex = 0;
		}
		
		private void receiveAnswer()
		{
			LnMessage msgRecv;
			// The first message gets a longer wait than each later one.
			int timeout = 1000;

			while (ReturnCode == ReturnCode.Running) {
				msgRecv = msgQueue.Dequeue (timeout);
				if (msgRecv != null) {
					decode (msgRecv);
				} else {
					stop (ReturnCode.Timeout);
				}
				timeout = 500;
			}
		}

		private void decode(LnMessage msg)
		{
			// count is wrong
			if (msg.Data[0] != (byte)msgIndex)
			{
				// Wrong indexes are ignored until the first data message; after that, receiving 3
				// when 2 is expected ends the transfer.
				if (msgIndex != 0) { stop (ReturnCode.SyntaxError); }
			}
			else
			{
				if (msg.Data.Count > 1) {
					writeData (msg);
				} else {
					stop(ReturnCode.Ok);
				}
			}
		}

		private void writeData(LnMessage msg)
		{
			// Skips the index byte, so only the payload is kept.
			ms.Write(msg.Data.ToArray(),1,msg.Data.Count-1);
			msgIndex++;
		}

	}
}
