using System;
using System.IO;
using System.Text;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.IO
{
	/// <summary>
	/// BinaryWriter whose byte order is that of its EndianBitConverter. The serialization
	/// formatters write with it.
	/// </summary>
	public class EndianBinaryWriter
	{
		private readonly EndianBitConverter converter;
		private readonly Stream stream;
		private readonly Encoding encoding;

		public EndianBinaryWriter(EndianBitConverter converter, Stream stream, Encoding encoding)
		{
			this.converter = converter;
			this.stream = stream;
			this.encoding = encoding;
		}

		public Stream BaseStream
		{
			get { return stream; }
		}

		public Encoding Encoding
		{
			get { return encoding; }
		}

		public void Write(byte value)
		{
			stream.WriteByte(value);
		}

		public void Write(bool value)
		{
			stream.WriteByte(value ? (byte)1 : (byte)0);
		}

		public void Write(short value)
		{
			Write(converter.GetBytes(value));
		}

		public void Write(ushort value)
		{
			Write(converter.GetBytes(value));
		}

		public void Write(int value)
		{
			Write(converter.GetBytes(value));
		}

		public void Write(uint value)
		{
			Write(converter.GetBytes(value));
		}

		public void Write(long value)
		{
			Write(converter.GetBytes(value));
		}

		public void Write(ulong value)
		{
			Write(converter.GetBytes(value));
		}

		public void Write(byte[] value)
		{
			stream.Write(value, 0, value.Length);
		}

		/// <summary>
		/// Writes value 7 bits per byte, lowest group first, high bit set on all but the last
		/// byte (as System.IO.BinaryWriter does).
		/// </summary>
		public void Write7BitEncodedInt(int value)
		{
			uint v = (uint)value;
			while (v >= 0x80)
			{
				stream.WriteByte((byte)(v | 0x80));
				v >>= 7;
			}
			stream.WriteByte((byte)v);
		}
	}
}
