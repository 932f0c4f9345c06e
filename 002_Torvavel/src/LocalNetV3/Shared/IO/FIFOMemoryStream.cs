using System;
using System.IO;

namespace Torvavel.LocalNetV3.Shared.IO
{
	/// <summary>
	/// A memory stream used as a queue: Write appends at the end, Read takes from the front and
	/// removes what it read. Length is the number of bytes waiting. The buffer grows as needed.
	/// </summary>
	public class FIFOMemoryStream : Stream
	{
		private byte[] buffer;
		private int head = 0;
		private int count = 0;

		/// <summary>
		/// Creates the stream with an initial buffer of bufSize bytes.
		/// </summary>
		public FIFOMemoryStream(int bufSize)
		{
			buffer = new byte[Math.Max(bufSize, 1)];
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return true; }
		}

		/// <summary>
		/// Bytes waiting to be read.
		/// </summary>
		public override long Length
		{
			get { return count; }
		}

		public override long Position
		{
			get { return 0; }
			set { throw new NotSupportedException(); }
		}

		public override void Flush()
		{
		}

		/// <summary>
		/// Takes up to count bytes from the front.
		/// </summary>
		public override int Read(byte[] dest, int offset, int count)
		{
			int n = Math.Min(count, this.count);
			for (int i = 0; i < n; i++)
			{
				dest[offset + i] = buffer[head];
				head = (head + 1) % buffer.Length;
			}
			this.count -= n;
			return n;
		}

		/// <summary>
		/// Appends count bytes at the end.
		/// </summary>
		public override void Write(byte[] src, int offset, int count)
		{
			ensureCapacity(this.count + count);
			for (int i = 0; i < count; i++)
			{
				buffer[(head + this.count) % buffer.Length] = src[offset + i];
				this.count++;
			}
		}

		public override void WriteByte(byte value)
		{
			ensureCapacity(count + 1);
			buffer[(head + count) % buffer.Length] = value;
			count++;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		private void ensureCapacity(int needed)
		{
			if (needed <= buffer.Length)
				return;
			byte[] newBuffer = new byte[Math.Max(needed, buffer.Length * 2)];
			for (int i = 0; i < count; i++)
				newBuffer[i] = buffer[(head + i) % buffer.Length];
			buffer = newBuffer;
			head = 0;
		}
	}
}
