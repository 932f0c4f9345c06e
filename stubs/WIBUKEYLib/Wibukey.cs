// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
namespace WIBUKEYLib
{
	/// <summary>
	/// The key object: cursors over the subsystems, the boxes, the entries of a box and their added
	/// data. Each cursor works on what the one before it selected.
	/// </summary>
	public interface Wibukey
	{
		Subsystem UsedSubsystem { get; }
		WibuBox UsedWibuBox { get; }
		BoxEntry UsedBoxEntry { get; }
		AddedEntry UsedAddedEntry { get; }

		/// <summary>
		/// Releases everything the cursors hold.
		/// </summary>
		void PurgeAll();
	}
}
