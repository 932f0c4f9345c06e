/*
 * Passes the given initial state and true to LightEventBase's constructor, adding nothing else.
 */
namespace Torvavel.Tapi.Threading {
	public class LightAutResetEvent : LightEventBase {
		public LightAutResetEvent( bool initialState ) : base( initialState, true ) {
		}
	}
}
