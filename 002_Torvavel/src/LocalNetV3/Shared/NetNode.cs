/*
 * Base for nodes attached to an LnNet: each keeps its net, owns an outgoing queue created with the
 * node, reaches the net's job queue pool, and raises Disposed once on explicit disposal.
 */
using System;

namespace Torvavel.LocalNetV3.Shared
{
	public abstract class NetNode : IDisposable
	{
		public NetNode (LnNet net)
		{
			this.net = net;
		}

		public LnNet Net
		{
			get
			{
				return net;
			}
		}

		public NetNodeQueue OutQueue
		{
			get
			{
				return queue;
			}
		}

		private LnNet net;
		public abstract byte NodeType 
		{
			get;
		}
		public abstract void ProcessMessage (LnMessage msg);
		private NetNodeQueue queue = new NetNodeQueue ();

		protected Torvavel.LocalNetV3.Shared.Threading.JobQueuePool JobQueuePool
		{
			get
			{
				// Reads through the stored net, so a node built with a null net throws here.
				return net.JobQueuePool;
			}
		}

		#region IDisposable Members
		protected bool disposed = false;
		~NetNode()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public event DisposedHandler Disposed;

		/// <summary>
		/// Disposed fires only via Dispose(), never from the finalizer, and only on the first call,
		/// since the flag blocks later ones.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					// dispose managed resources
					if (Disposed != null)
						Disposed (this);
				}
				// the base class has nothing to dispose and has a destructor
				// so is not necessary to call it
			}
			this.disposed = true;
		}
		#endregion
	}
}
