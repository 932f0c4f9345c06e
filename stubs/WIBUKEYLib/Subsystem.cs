// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
using System.Runtime.InteropServices;

namespace WIBUKEYLib
{
	/// <summary>
	/// Cursor over the WibuKey subsystems (the places boxes are attached to). None is found here.
	/// </summary>
	public class Subsystem
	{
		/// <summary>
		/// HRESULT E_FAIL, what a failed call on the COM object raises.
		/// </summary>
		private const int E_FAIL = unchecked((int)0x80004005);

		public SubsystemMoveType MoveType { get; set; }

		public void Purge()
		{
			// Nothing cached, nothing to drop.
		}

		public void MoveFirst()
		{
			// No subsystem: the cursor stays past the end.
		}

		/// <summary>
		/// Writes the modified entries to the box; there is no box to write to.
		/// </summary>
		public void CompleteBoxModify()
		{
			throw new COMException("No WibuKey box present.", E_FAIL);
		}
	}
}
