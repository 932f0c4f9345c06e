/*
 * Holds one enumerated FTDI device's index, description and serial number. The constructor sets
 * them once, and read-only properties expose them.
 */
namespace Torvavel.LocalNetV3.Shared.IO.FTDI {
	public class FTDIDeviceInfo {
		private int index;
		private string description;
		private string serialNumber;

		public FTDIDeviceInfo(int index, string description, string serialNumber)
			: base() {
			this.index = index;
			this.description = description;
			this.serialNumber = serialNumber;
		}

		public int Index {
			get {
				return index;
			}
		}

		public string Description {
			get {
				return description;
			}
		}

		public string SerialNumber {
			get {
				return serialNumber;
			}
		}

		public override string ToString() {
			// A description of "Dev" with serial "A1" formats as "Dev (A1)".
			return string.Format("{0} ({1})", description, serialNumber);
		}
	}
}
