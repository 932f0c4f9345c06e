using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// EventArgs class for LnMessageEvents.
	/// </summary>
	[Serializable]
	public class LnMessageHandlerArgs : EventArgs
	{
		/// <summary/>
		public LnMessage Message; 
			
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="msg"></param>
		public LnMessageHandlerArgs(LnMessage msg) {
			Message = msg;
		}
	}
	
	/// <summary>
	/// EventArgs class for ConnectEvents.
	/// </summary>
	[Serializable]
	public class ConnectStateChangedArgs : EventArgs
	{
		private ConnectState state;
		private ConnectStateDetail detail;
		
		/// <summary/>
		public ConnectState State {
			get {
				return state;
			}
			set {
				state = value;
			}
		}
		/// <summary/>
		public ConnectStateDetail Detail {
			get {
				return detail;
			}
			set {
				detail = value;
			}
		}

		/// <summary/>
		public ConnectStateChangedArgs(ConnectState state, ConnectStateDetail detail) {
			this.state = state;
			this.detail = detail;
		}
		
		/// <summary/>
		public ConnectStateChangedArgs(ConnectState state) {
			this.state = state;
			// Used when a state change has no further detail.
			this.detail = ConnectStateDetail.None;
		}
		
		/// <summary/>
		public override string ToString()
		{
			return state + " - " + detail;
		}
	}
}
