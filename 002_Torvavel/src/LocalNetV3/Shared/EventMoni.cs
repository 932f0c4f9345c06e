using System;
using System.Security.Permissions;
using System.Windows.Forms;
using log4net;


namespace Torvavel.LocalNetV3.Shared
{
	#region public class StatusChangedArgs : EventArgs

	/// <summary>
	/// Defines parameters passed to the CommChanged event.
	/// </summary>
	[Serializable]
	public class StatusChangedArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// Is the communication channel open?
		/// </summary>
		public bool Active;	

		#endregion Fields


		/// <summary>
		/// Create a StatusChangedArgs object.
		/// </summary>
		/// <param name="active">Is the communication channel open.</param>
		public StatusChangedArgs(bool active)
		{
			// Stored as a public field rather than a property; the class is serializable so
			// receivers get a copy of this flag.
			this.Active = active;
		}
	}
	#endregion public class StatusChangedArgs : EventArgs
}
