/*
 * Answers read-options requests addressed to this node by appending an 8-byte option value to the
 * request and sending it back. Without the presence flag the value is zero. With it, an
 * asynchronous request with a one-second timeout is issued, and when that succeeds the reply's
 * value is returned with its top bit set.
 */
using System;

namespace Torvavel.LocalNetV3.Shared {

	public class ReallyBigDataFinishedArgs : EventArgs {
		public ulong DataSize;
		public bool Success;
		public byte[] Data;
	}

	public class ReadOptionsService : LnService {

		private const byte LN_READ_OPTIONS = 0xfe;
		private const byte LN_EXL_READ_OPTIONS = 0x03;

		private volatile bool wibuPresent = false;

		private SimpleTransferAsync readExlOptions;

		public ReadOptionsService(LnNode node) : base(node, "Read options service") {
			
		}

		public bool WibuPresent {
			get {
				return wibuPresent;
			}
			set {
				wibuPresent = value;
			}
		}

		private bool IsReadExlOptionsAnswer(LnMessage msg) {
			// Matches replies sent from this node type to receiver 1.
			return (msg.Sender == node.NodeType && msg.Receiver == 1 && msg.MsgId == LN_EXL_READ_OPTIONS);
		}

		#region LnService 

		protected override bool isMyMessage (LnMessage msg) {
			return (msg.Receiver == node.NodeType && msg.MsgId == LN_READ_OPTIONS);
		}

		protected override void processMessage (LnMessage msg) {

			if (!wibuPresent) {
				msg.Data.Add(BitConverter.GetBytes((ulong)0));
				send(msg);
			}
			else {
				ReadExlOption(msg);
			}
		}

		#endregion 

		private void ReadExlOption(LnMessage msg) {
			this.readExlOptions = SimpleTransferAsync.Start(node, "ReadExlOptions", new LnMessage(node.NodeType, 1, LN_EXL_READ_OPTIONS, new byte[1]), IsReadExlOptionsAnswer,new TimeSpan(0,0,1));
			readExlOptions.Finished += delegate() {
				if (readExlOptions.IsOk) {
					// Reads eight bytes starting at offset 1 of the reply data; the constant
					// 9223372036854775808 below is 1UL << 63.
					ulong value1 = BitConverter.ToUInt64(readExlOptions.Reply.Data.ToArray(),1);
					if(wibuPresent) {
						ulong opt = 9223372036854775808;
						value1 = value1 | opt;
					}
					msg.Data.Add(BitConverter.GetBytes(value1));
					send(msg);
				}
			};
		}

	}
}
