// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
namespace WIBUKEYLib
{
	/// <summary>
	/// Added data of the selected box entry. No box, so no added data: both parts read 0.
	/// </summary>
	public class AddedEntry
	{
		public int AddedDataLow
		{
			get { return 0; }
		}

		public int AddedDataHigh
		{
			get { return 0; }
		}

		public void MoveToAddedDataEntry()
		{
			// No entry selected: nothing to move to.
		}
	}
}
