namespace Torvavel.LocalNetV3.Shared.Misc
{
	/// <summary>
	/// Generates new IDs.
	/// </summary>
	public class IDGenerator {
		private static ulong id = 0;
		private static object lockObj = new object();
		
		/// <summary>
		/// Gets the next available ID.
		/// </summary>
		/// <returns></returns>
		public static ulong GetNextID() {
			// The lock keeps concurrent callers from receiving the same id; ids start at 0.
			lock (lockObj) {
				ulong next = id;
				++id;
				return next;
			}
		}
	}
}
