/*
 * Pairs a decoder outcome, either a new message or one of four error kinds, with the message
 * concerned.
 */
namespace Torvavel.LocalNetV3.Shared
{
	internal struct LnDecoderEvent
	{
		public LnMessage Message;
		public Events Event;
		
		public LnDecoderEvent(Events e, LnMessage msg) {
			Message = msg;
			Event = e;
		}
		
		public override string ToString() {
			return this.Event + ": " + Message;
		}
		
		public enum Events {
			NewMessage,
			CrcError,
			EscapeError,
			LengthError,
			SyncError,
		}
	}
}
