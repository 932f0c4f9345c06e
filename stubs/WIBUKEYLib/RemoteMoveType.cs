// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
namespace WIBUKEYLib
{
	/// <summary>
	/// How the box entry cursor moves.
	/// </summary>
	public enum RemoteMoveType
	{
		BXE_MOVE_NO_SYS
	}
}
