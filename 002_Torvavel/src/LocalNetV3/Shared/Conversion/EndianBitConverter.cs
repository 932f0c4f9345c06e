/*
 * Converts 2-, 4- and 8-byte integers to and from byte arrays in one fixed byte order. The
 * constructor is private, so callers pick the shared Little or Big instance. Every typed method
 * funnels into FromBytes or ToBytes, which work on a ulong that is then cast to, or truncated
 * from, the requested width.
 */
using System;

namespace Torvavel.LocalNetV3.Shared.Conversion
{
	/// <summary>
	/// BitConverter with a fixed byte order: Little reads and writes least significant byte
	/// first (as the LocalNet devices do), Big most significant byte first.
	/// </summary>
	public class EndianBitConverter
	{
		public static readonly EndianBitConverter Little = new EndianBitConverter(Endianness.LittleEndian);
		public static readonly EndianBitConverter Big = new EndianBitConverter(Endianness.BigEndian);

		private readonly Endianness endianness;

		private EndianBitConverter(Endianness endianness)
		{
			this.endianness = endianness;
		}

		public short ToInt16(byte[] value, int startIndex)
		{
			return (short)FromBytes(value, startIndex, 2);
		}

		public ushort ToUInt16(byte[] value, int startIndex)
		{
			return (ushort)FromBytes(value, startIndex, 2);
		}

		public int ToInt32(byte[] value, int startIndex)
		{
			return (int)FromBytes(value, startIndex, 4);
		}

		public uint ToUInt32(byte[] value, int startIndex)
		{
			return (uint)FromBytes(value, startIndex, 4);
		}

		public long ToInt64(byte[] value, int startIndex)
		{
			return (long)FromBytes(value, startIndex, 8);
		}

		public ulong ToUInt64(byte[] value, int startIndex)
		{
			return FromBytes(value, startIndex, 8);
		}

		public byte[] GetBytes(short value)
		{
			// The signed value is sign-extended to ulong, but only the low bytes are written: -2
			// becomes 0xFFFF...FFFE, and little endian yields FE FF. ToInt16 casts 0xFFFE back to
			// -2.
			return ToBytes((ulong)value, 2);
		}

		public byte[] GetBytes(ushort value)
		{
			return ToBytes(value, 2);
		}

		public byte[] GetBytes(int value)
		{
			return ToBytes((ulong)value, 4);
		}

		public byte[] GetBytes(uint value)
		{
			return ToBytes(value, 4);
		}

		public byte[] GetBytes(long value)
		{
			return ToBytes((ulong)value, 8);
		}

		public byte[] GetBytes(ulong value)
		{
			return ToBytes(value, 8);
		}

		private ulong FromBytes(byte[] value, int startIndex, int bytes)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// The whole width must fit in the array: a 2-byte array with startIndex 1 and width 2
			// throws.
			if (startIndex < 0 || startIndex + bytes > value.Length)
				throw new ArgumentOutOfRangeException("startIndex");
			ulong result = 0;
			for (int i = 0; i < bytes; i++)
			{
				// Bytes are shifted in most significant first, so little endian walks backwards:
				// {0x34, 0x12} reads index 1 (0x12), then index 0, giving 0x1234.
				int index = endianness == Endianness.LittleEndian ? startIndex + bytes - 1 - i : startIndex + i;
				result = (result << 8) | value[index];
			}
			return result;
		}

		private byte[] ToBytes(ulong value, int bytes)
		{
			byte[] result = new byte[bytes];
			for (int i = 0; i < bytes; i++)
			{
				// Byte i always holds bits 8*i and up. Little endian stores it at i, giving 0x1234
				// → {0x34, 0x12}; big endian mirrors that to {0x12, 0x34}.
				int index = endianness == Endianness.LittleEndian ? i : bytes - 1 - i;
				result[index] = (byte)(value >> (8 * i));
			}
			return result;
		}
	}
}
