using System;

namespace Torvavel.LocalNetV3.Shared {
	/// <summary>
	/// Event-Argument-Class for indicating value-changes
	/// </summary>
	public class CountChangedArgs : EventArgs {
		#region Fields
		/// <summary>
		/// The current value
		/// </summary>
		public int Count;

		/// <summary>
		/// The delta to the last-received value count
		/// </summary>
		public int Delta;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new instance of this Event-Argument-Class
		/// </summary>
		/// <param name="count">The current value</param>
		/// <param name="delta">The delta to the last-received value count</param>
		public CountChangedArgs(int count, int delta) {
			// Delta is stored as given. Nothing here checks it against Count.
			this.Count = count;
			this.Delta = delta;
		}
		#endregion
	}
}
