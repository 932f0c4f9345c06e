// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
namespace WIBUKEYLib
{
	/// <summary>
	/// Cursor over the attached boxes. No box is attached, so the list is empty and EOF is always set.
	/// </summary>
	public class WibuBox
	{
		public MoveType MoveType { get; set; }

		public bool EOF
		{
			get { return true; }
		}

		/// <summary>
		/// Port of the box under the cursor; empty with no box.
		/// </summary>
		public string PortName
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Low part of the box serial number; 0 with no box.
		/// </summary>
		public int SerialLow
		{
			get { return 0; }
		}

		public void MoveFirst()
		{
			// The list is empty: the cursor stays at EOF.
		}

		public void MoveNext()
		{
			// Already at EOF.
		}
	}
}
