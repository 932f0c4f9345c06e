/*
 * Header layout shared by the serializer and deserializer: the message type byte sits at offset 0,
 * the 8-byte transaction id at 1 and the 4-byte data length at 9. Data starts at 13.
 */
using Torvavel.LocalNetV3.Shared.IO.Serialization;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	public class RemotingMessageFormatterBase
	{
		protected const int MsgTypeOffset = 0;
		protected const int MsgTypeLength = 1;
		protected const int TransIdOffset = MsgTypeOffset + MsgTypeLength;
		protected const int TransIdLength = 8;
		protected const int LengthOffset = TransIdOffset + TransIdLength;
		protected const int LengthLength = 4;
		protected const int HeaderLength = MsgTypeLength + TransIdLength + LengthLength;
		protected const int DataOffset = HeaderLength;
	}
}
