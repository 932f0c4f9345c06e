using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	/// <summary>
	///   Attribute used to identify asynchronous interfaces and their associated synchronous interface.
	/// </summary>
	public class AsyncInterfaceForAttribute : Attribute
	{
		/// <summary>
		///   System.Type des Interfaces, an dem diese Klasse als Async Interface hängt.
		/// </summary>
		public Type SyncInterface;

		/// <summary>
		///   Initializes a new instance of the AsyncInterfaceForAttribute class.
		/// </summary>
		/// <param name="syncInterface"> The synchronous interface <see cref="AsyncInterfaceForAttribute.SyncInterface" /> </param>
		public AsyncInterfaceForAttribute(Type syncInterface)
		{
			// Stored as given; the constructor accepts any Type, including null, so readers of
			// SyncInterface should not assume an interface.
			SyncInterface = syncInterface;
		}
	}
}
