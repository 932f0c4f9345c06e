using Torvavel.LocalNetV3.Shared;

namespace Torvavel.LocalNetV3.Shared.Algorithms
{
	/// <summary>
	/// CRC16 ANSI Calculation builds on the generic CrcBase algorithm and implements
	/// the values for init, direct, polynom, crcinit, crcxor, refin and refout in order
	/// to get a CRC16 ANSI checksum
	/// </summary>
	public class Crc16: CrcBase
    {
		/// <summary>
		/// overwrite base classes abstract init method
		/// </summary>
		public override void Init()
		{
			// Polynomial 0x8005 with zero init and zero final xor, reflected in and out, gives the
			// CRC16 ANSI variant; changing any one value yields a different checksum.
			order = 16;
			direct = 1;
			polynom = 0x8005L;
			crcinit = 0x0L;
			crcxor = 0x0L;
			refin = 1;
			refout = 1;
		}	
    }
}
