// Stand-in for the hardware: one LocalNet frame and its wire form, written from the frame format of
// 002's LnMessage/LnMessageEncoder/LnMessageDecoder/Crc8 (no code of 002 is used).
using System;
using System.Collections.Generic;
using System.Text;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// One frame: sender node type, receiver node type (0 = broadcast), message id, up to 10 data bytes.
	/// On the wire: '1', the escaped bytes sender, receiver, id, data and CRC8, then '2'. Inside the frame
	/// '1' is sent as 1B 1C, '2' as 1B 1D and 1B as 1B 1B.
	/// </summary>
	public class Frame
	{
		public const int MaxData = 10;
		private const byte Start = (byte)'1';
		private const byte End = (byte)'2';
		private const byte Esc = 0x1B;

		public readonly byte Sender;
		public readonly byte Receiver;
		public readonly byte Id;
		public readonly byte[] Data;

		public Frame(byte sender, byte receiver, byte id, params byte[] data)
		{
			if (data == null)
				data = new byte[0];
			if (data.Length > MaxData)
				throw new ArgumentException("more than " + MaxData + " data bytes: " + data.Length);
			Sender = sender;
			Receiver = receiver;
			Id = id;
			Data = data;
		}

		/// <summary>
		/// A device answers with the sender, receiver and id of the request and the request's data
		/// followed by its own.
		/// </summary>
		public Frame Answer(params byte[] more)
		{
			byte[] data = new byte[Data.Length + more.Length];
			Buffer.BlockCopy(Data, 0, data, 0, Data.Length);
			Buffer.BlockCopy(more, 0, data, Data.Length, more.Length);
			return new Frame(Sender, Receiver, Id, data);
		}

		/// <summary>
		/// An answer frame with the request's sender, receiver and id and the given data only.
		/// </summary>
		public Frame With(params byte[] data)
		{
			return new Frame(Sender, Receiver, Id, data);
		}

		public byte this[int i]
		{
			get { return i < Data.Length ? Data[i] : (byte)0; }
		}

		public byte[] Encode()
		{
			List<byte> wire = new List<byte>();
			wire.Add(Start);
			byte crc = 0;
			foreach (byte b in Header())
			{
				crc = Crc8.Add(crc, b);
				Escape(wire, b);
			}
			Escape(wire, crc);
			wire.Add(End);
			return wire.ToArray();
		}

		private IEnumerable<byte> Header()
		{
			yield return Sender;
			yield return Receiver;
			yield return Id;
			foreach (byte b in Data)
				yield return b;
		}

		private static void Escape(List<byte> wire, byte b)
		{
			if (b == Start) { wire.Add(Esc); wire.Add(0x1C); }
			else if (b == End) { wire.Add(Esc); wire.Add(0x1D); }
			else if (b == Esc) { wire.Add(Esc); wire.Add(Esc); }
			else wire.Add(b);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("S:{0} R:{1} Id:{2:X2} D:", Sender, Receiver, Id);
			foreach (byte b in Data)
				sb.AppendFormat(" {0:X2}", b);
			return sb.ToString();
		}

		/// <summary>
		/// Turns the received byte stream back into frames. Bytes outside a frame, frames with a bad
		/// escape, a bad length or a bad CRC are dropped (and counted in Errors).
		/// </summary>
		public class Decoder
		{
			private readonly List<byte> buf = new List<byte>();
			private bool inFrame;
			private bool escape;
			public int Errors;

			public List<Frame> Feed(byte[] bytes, int count)
			{
				List<Frame> frames = new List<Frame>();
				for (int i = 0; i < count; i++)
				{
					byte b = bytes[i];
					if (!inFrame)
					{
						if (b == Start) { inFrame = true; escape = false; buf.Clear(); }
						else Errors++;
					}
					else if (escape)
					{
						escape = false;
						if (b == Esc) buf.Add(Esc);
						else if (b == 0x1C) buf.Add(Start);
						else if (b == 0x1D) buf.Add(End);
						else { Errors++; inFrame = false; }
					}
					else if (b == Esc) escape = true;
					else if (b == Start) { Errors++; inFrame = false; }
					else if (b == End)
					{
						inFrame = false;
						Frame f = Parse();
						if (f != null) frames.Add(f); else Errors++;
					}
					else buf.Add(b);
				}
				return frames;
			}

			private Frame Parse()
			{
				// sender, receiver, id, data, crc
				if (buf.Count < 4 || buf.Count > 4 + MaxData)
					return null;
				byte crc = 0;
				for (int i = 0; i < buf.Count - 1; i++)
					crc = Crc8.Add(crc, buf[i]);
				if (crc != buf[buf.Count - 1])
					return null;
				byte[] data = buf.GetRange(3, buf.Count - 4).ToArray();
				return new Frame(buf[0], buf[1], buf[2], data);
			}
		}
	}

	/// <summary>
	/// The LocalNet CRC8 as 002's Crc8 computes it: each byte's entry of the LocalNet CRC table is XORed
	/// into the sum. The table is linear (the entry of a XOR b is the XOR of their entries), so it is
	/// given here by the entries of the eight single bits.
	/// </summary>
	public static class Crc8
	{
		private static readonly byte[] bitEntries = { 0x69, 0xD2, 0xCD, 0xF3, 0xE6, 0xA5, 0x4A, 0x94 };
		private static readonly byte[] table = BuildTable();

		private static byte[] BuildTable()
		{
			byte[] t = new byte[256];
			for (int i = 0; i < 256; i++)
				for (int bit = 0; bit < 8; bit++)
					if ((i & 1 << bit) != 0)
						t[i] ^= bitEntries[bit];
			return t;
		}

		public static byte Add(byte crc, byte b)
		{
			return (byte)(crc ^ table[b]);
		}
	}

	/// <summary>
	/// CRC-16/ARC (polynomial 0x8005 reflected, start 0), the checksum the big data receivers of 002
	/// compare at the end of a transfer.
	/// </summary>
	public static class Crc16
	{
		public static ushort Compute(byte[] data)
		{
			int crc = 0;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int bit = 0; bit < 8; bit++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
			}
			return (ushort)crc;
		}
	}
}
