// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
namespace WIBUKEYLib
{
	/// <summary>
	/// The creatable key object. With no dongle attached every cursor is empty: the box list ends at
	/// once, entries read as zero and nothing can be written.
	/// </summary>
	public class WibukeyClass : Wibukey
	{
		private readonly Subsystem subsystem = new Subsystem();
		private readonly WibuBox wibuBox = new WibuBox();
		private readonly BoxEntry boxEntry = new BoxEntry();
		private readonly AddedEntry addedEntry = new AddedEntry();

		public Subsystem UsedSubsystem
		{
			get { return subsystem; }
		}

		public WibuBox UsedWibuBox
		{
			get { return wibuBox; }
		}

		public BoxEntry UsedBoxEntry
		{
			get { return boxEntry; }
		}

		public AddedEntry UsedAddedEntry
		{
			get { return addedEntry; }
		}

		public void PurgeAll()
		{
			// Nothing is held, so nothing is released.
		}
	}
}
