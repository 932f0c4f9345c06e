/*
 * Stores a ulong id whose get and set each lock on the instance.
 */
namespace Torvavel.LocalNetV3.Shared.Dunghill
{
	public class LockedId
	{
		private ulong id = 0;

		public LockedId(ulong id)
		{
			this.id = id;
		}

		public ulong Id
		{
			get
			{
				lock (this)
				{
					return this.id;
				}
			}
			set
			{
				lock (this)
				{
					this.id = value;
				}
			}
		}
	}
}
