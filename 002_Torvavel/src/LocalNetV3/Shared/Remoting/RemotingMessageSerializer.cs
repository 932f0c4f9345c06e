/*
 * Builds the wire form of a RemotingMessage as header then data; BitConverter uses the machine's
 * byte order, the same order RemotingMessageDeserializer reads back.
 */
using System;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	public class RemotingMessageSerializer : RemotingMessageFormatterBase
	{
		public byte[] Serialize(RemotingMessage msg)
		{
			uint length = (uint)msg.Data.Length;
			byte[] buffer = new byte[HeaderLength + length];

			buffer[MsgTypeOffset] = msg.MsgType;
			Buffer.BlockCopy(BitConverter.GetBytes(msg.TransId), 0, buffer, TransIdOffset, TransIdLength);
			Buffer.BlockCopy(BitConverter.GetBytes(msg.Data.Length), 0, buffer, LengthOffset, LengthLength);
			Buffer.BlockCopy(msg.Data, 0, buffer, DataOffset, msg.Data.Length);

			return buffer;
		}
	}
}
