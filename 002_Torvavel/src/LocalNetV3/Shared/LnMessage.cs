using System;
using System.Text;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// One LocalNet message: sender node type, receiver node type, message id and up to
	/// MaxDataLength data bytes. On the wire LnMessageEncoder frames it as BS, the escaped bytes,
	/// the CRC8 and BE (see LnMessageEncoder/LnMessageDecoder).
	/// An answer keeps sender and receiver of its request and adds its data.
	/// </summary>
	[Serializable]
	public class LnMessage
	{
		/// <summary>
		/// Frame start.
		/// </summary>
		public const byte BS = (byte)'1';
		/// <summary>
		/// Frame end.
		/// </summary>
		public const byte BE = (byte)'2';
		/// <summary>
		/// Escape byte inside a frame.
		/// </summary>
		public const byte AESC = 0x1B;
		/// <summary>
		/// Data bytes a message can carry (LnMessageEncoder.MAX_LNMESSAGE_LEN less the header).
		/// </summary>
		public const int MaxDataLength = 10;

		private byte sender;
		private readonly byte receiver;
		private readonly byte msgId;
		private readonly BoundedBytesCollection data = new BoundedBytesCollection(MaxDataLength);

		/// <summary>
		/// Creates a message.
		/// </summary>
		/// <param name="sender">Node type of the sender</param>
		/// <param name="receiver">Node type of the receiver (0 = broadcast)</param>
		/// <param name="msgId">Message id</param>
		/// <param name="data">Data bytes, at most MaxDataLength</param>
		public LnMessage(byte sender, byte receiver, byte msgId, params byte[] data)
		{
			this.sender = sender;
			this.receiver = receiver;
			this.msgId = msgId;
			if (data != null)
				this.data.Add(data);
		}

		/// <summary>
		/// Creates a message from its unescaped bytes: sender, receiver, msgId, data.
		/// The decoder also builds one from a broken frame, so a shorter buffer leaves the
		/// missing fields 0.
		/// </summary>
		public LnMessage(byte[] buf, int off, int len)
		{
			if (len > 0)
				sender = buf[off];
			if (len > 1)
				receiver = buf[off + 1];
			if (len > 2)
				msgId = buf[off + 2];
			if (len > 3)
				data.Add(buf, off + 3, Math.Min(len - 3, MaxDataLength));
		}

		public byte Sender
		{
			get { return sender; }
			set { sender = value; }
		}

		public byte Receiver
		{
			get { return receiver; }
		}

		public byte MsgId
		{
			get { return msgId; }
		}

		public BoundedBytesCollection Data
		{
			get { return data; }
		}

		/// <summary>
		/// Deep copy: the data bytes are copied too.
		/// </summary>
		public LnMessage Clone()
		{
			return new LnMessage(sender, receiver, msgId, data.ToArray());
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("S:{0} R:{1} Id:{2} D:", sender, receiver, msgId);
			for (int i = 0; i < data.Count; i++)
				sb.AppendFormat(" {0:X2}", data[i]);
			return sb.ToString();
		}
	}
}
