// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
namespace WIBUKEYLib
{
	/// <summary>
	/// How the subsystem cursor moves.
	/// </summary>
	public enum SubsystemMoveType
	{
		SUB_MOVE_ALL
	}
}
