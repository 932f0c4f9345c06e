// Stand-in for the WibuKey COM interop (WIBUKEYLib): no WibuKey dongle is present on this machine,
// so the licence checks that read it find no box and stay in force.
using System.Runtime.InteropServices;

namespace WIBUKEYLib
{
	/// <summary>
	/// Cursor over the entries of the selected box. With no box every entry reads as empty (codes 0,
	/// no added data) and Modify fails.
	/// </summary>
	public class BoxEntry
	{
		/// <summary>
		/// HRESULT E_FAIL, what a failed call on the COM object raises.
		/// </summary>
		private const int E_FAIL = unchecked((int)0x80004005);

		public RemoteMoveType MoveType { get; set; }

		/// <summary>
		/// Entry index that MoveToIndex moves to.
		/// </summary>
		public int Index { get; set; }

		public int FirmCode
		{
			get { return 0; }
		}

		public int UserCode
		{
			get { return 0; }
		}

		/// <summary>
		/// Kind of the entry; 0 with no entry.
		/// </summary>
		public int Type
		{
			get { return 0; }
		}

		public bool HasAddedDataEntry
		{
			get { return false; }
		}

		/// <summary>
		/// User data to be written by Modify; reads 0 with no entry.
		/// </summary>
		public int UserDataLow { get; set; }

		public int UserDataHigh { get; set; }

		public void MoveFirst()
		{
			// No box selected: nothing to move to.
		}

		public void MoveNext()
		{
		}

		public void MoveToIndex()
		{
		}

		public void Modify()
		{
			throw new COMException("No WibuKey box present.", E_FAIL);
		}
	}
}
