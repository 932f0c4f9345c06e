/*
 * Names the two byte orders used when converting multi-byte values.
 */
namespace Torvavel.LocalNetV3.Shared.Conversion
{
	public enum Endianness
	{
		LittleEndian,
		BigEndian
	}
}
