using System;
using System.IO;
using System.Text;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.IO
{
	/// <summary>
	/// BinaryReader whose byte order is that of its EndianBitConverter. The serialization
	/// formatters read with it.
	/// </summary>
	public class EndianBinaryReader
	{
		private readonly EndianBitConverter converter;
		private readonly Stream stream;
		private readonly Encoding encoding;
		private readonly byte[] buffer = new byte[8];

		public EndianBinaryReader(EndianBitConverter converter, Stream stream, Encoding encoding)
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

		public byte ReadByte()
		{
			fill(1);
			return buffer[0];
		}

		public bool ReadBoolean()
		{
			return ReadByte() != 0;
		}

		public short ReadInt16()
		{
			fill(2);
			return converter.ToInt16(buffer, 0);
		}

		public ushort ReadUInt16()
		{
			fill(2);
			return converter.ToUInt16(buffer, 0);
		}

		public int ReadInt32()
		{
			fill(4);
			return converter.ToInt32(buffer, 0);
		}

		public uint ReadUInt32()
		{
			fill(4);
			return converter.ToUInt32(buffer, 0);
		}

		public long ReadInt64()
		{
			fill(8);
			return converter.ToInt64(buffer, 0);
		}

		public ulong ReadUInt64()
		{
			fill(8);
			return converter.ToUInt64(buffer, 0);
		}

		/// <summary>
		/// Reads an int written 7 bits per byte, lowest group first, high bit set on all but the
		/// last byte (as System.IO.BinaryWriter writes it).
		/// </summary>
		public int Read7BitEncodedInt()
		{
			int result = 0;
			int shift = 0;
			byte b;
			do
			{
				if (shift == 35)
					throw new FormatException("Bad 7 bit encoded int.");
				b = ReadByte();
				result |= (b & 0x7F) << shift;
				shift += 7;
			} while ((b & 0x80) != 0);
			return result;
		}

		/// <summary>
		/// Reads count bytes; fewer at the end of the stream.
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			byte[] result = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(result, read, count - read);
				if (n <= 0)
					break;
				read += n;
			}
			if (read < count)
			{
				byte[] shorter = new byte[read];
				Buffer.BlockCopy(result, 0, shorter, 0, read);
				result = shorter;
			}
			return result;
		}

		private void fill(int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
					throw new EndOfStreamException();
				read += n;
			}
		}
	}
}
