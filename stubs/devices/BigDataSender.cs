// Stand-in for the hardware: how a device sends big data (the datalogger's flash) over LocalNet,
// written from the receivers in 002 (ReallyBigDataReceiver: new protocol, BigDataReceiver: old one).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// Sends one block of data as frames from Sender to Target with one message id, on its own thread.
	/// The receiver answers each control frame with the same sender, receiver and id (OnAnswer).
	///
	/// New protocol (control frames have 0x80 in data[1]; multi-byte numbers little endian):
	///   data start {0, 80, size(4)}             -> {0, 80}
	///   block start {1, 80, block(2), count(2)} -> {1, 80, block(2)}    (up to 32768 frames a block)
	///   data {frame number(2), up to 8 bytes}   at offset (block * 32768 + number) * 8
	///   block end {2, 80, block(2)}             -> {2, 80, block(2), missing numbers(2)..., FF FF}
	///   data end {3, 80, CRC16(2)}              -> {3, 80}
	/// Old protocol (control frames have bit 7 in data[0]):
	///   data start {80, size(4)} -> {80};  block start {81, block(2), count} -> {81, block(2)}
	///   (up to 128 frames a block); data {frame number, up to 9 bytes} at (block * 128 + number) * 9;
	///   block end {82, block(2)} -> {82, block(2), missing numbers..., FF}; data end {83, CRC16(2)} -> {83}
	/// Frames the receiver reports missing are sent again until a block is complete.
	/// </summary>
	public class BigDataSender
	{
		private const int AnswerTimeout = 3000;
		private const int Retries = 3;

		private readonly Link link;
		public readonly byte Sender;
		public readonly byte Target;
		public readonly byte MsgId;
		private readonly byte[] data;
		private readonly bool old;
		private readonly BlockingCollection<Frame> answers = new BlockingCollection<Frame>();
		private volatile bool cancelled;

		public BigDataSender(Link link, byte sender, byte target, byte msgId, byte[] data, bool oldProtocol)
		{
			this.link = link;
			Sender = sender;
			Target = target;
			MsgId = msgId;
			this.data = data;
			old = oldProtocol;
		}

		public void Start()
		{
			Thread t = new Thread(Run);
			t.IsBackground = true;
			t.Name = "big data";
			t.Start();
		}

		public void Cancel()
		{
			cancelled = true;
		}

		public void OnAnswer(Frame f)
		{
			answers.Add(f);
		}

		private void Run()
		{
			try
			{
				bool ok = old ? RunOld() : RunNew();
				Console.WriteLine("Big data to {0} ({1} bytes, {2} protocol): {3}", Target, data.Length,
					old ? "old" : "new", cancelled ? "cancelled" : ok ? "done" : "no answer");
			}
			catch (Exception e)
			{
				Console.WriteLine("Big data: " + e);
			}
		}

		private void Send(params byte[] d)
		{
			if (!cancelled)
				link.Send(new Frame(Sender, Target, MsgId, d));
		}

		/// <summary>
		/// Sends the control frame and waits for the answer that starts with the given bytes; the frame
		/// is sent again when no answer comes. Returns the answer, null if none came or cancelled.
		/// </summary>
		private Frame Request(byte[] control, params byte[] answerStart)
		{
			for (int attempt = 0; attempt < Retries && !cancelled; attempt++)
			{
				Send(control);
				Frame a = Expect(answerStart);
				if (a != null)
					return a;
			}
			return null;
		}

		private Frame Expect(byte[] answerStart)
		{
			DateTime until = DateTime.Now.AddMilliseconds(AnswerTimeout);
			while (!cancelled)
			{
				int left = (int)(until - DateTime.Now).TotalMilliseconds;
				Frame a;
				if (left <= 0 || !answers.TryTake(out a, left))
					return null;
				if (StartsWith(a.Data, answerStart))
					return a;
			}
			return null;
		}

		private static bool StartsWith(byte[] d, byte[] start)
		{
			if (d.Length < start.Length)
				return false;
			for (int i = 0; i < start.Length; i++)
				if (d[i] != start[i])
					return false;
			return true;
		}

		private static byte[] Join(byte[] head, byte[] source, int offset, int count)
		{
			byte[] d = new byte[head.Length + count];
			Buffer.BlockCopy(head, 0, d, 0, head.Length);
			Buffer.BlockCopy(source, offset, d, head.Length, count);
			return d;
		}

		private bool RunNew()
		{
			const int perFrame = 8, perBlock = 32768;
			byte[] size = BitConverter.GetBytes((uint)data.Length);
			if (Request(new byte[] { 0, 0x80, size[0], size[1], size[2], size[3] }, 0, 0x80) == null)
				return false;
			int frames = (data.Length + perFrame - 1) / perFrame;
			for (int block = 0; block * perBlock < frames; block++)
			{
				int count = Math.Min(perBlock, frames - block * perBlock);
				byte b0 = (byte)block, b1 = (byte)(block >> 8);
				if (Request(new byte[] { 1, 0x80, b0, b1, (byte)count, (byte)(count >> 8) }, 1, 0x80, b0, b1) == null)
					return false;
				List<int> toSend = new List<int>();
				for (int i = 0; i < count; i++)
					toSend.Add(i);
				while (toSend.Count > 0)
				{
					foreach (int nr in toSend)
					{
						int offset = (block * perBlock + nr) * perFrame;
						Send(Join(new byte[] { (byte)nr, (byte)(nr >> 8) }, data, offset, Math.Min(perFrame, data.Length - offset)));
					}
					toSend = MissingNew(b0, b1);
					if (toSend == null)
						return false;
				}
			}
			ushort crc = Crc16.Compute(data);
			return Request(new byte[] { 3, 0x80, (byte)crc, (byte)(crc >> 8) }, 3, 0x80) != null;
		}

		/// <summary>Block end: the frame numbers the receiver lacks, null if it does not answer.</summary>
		private List<int> MissingNew(byte b0, byte b1)
		{
			for (int attempt = 0; attempt < Retries && !cancelled; attempt++)
			{
				Send(2, 0x80, b0, b1);
				List<int> missing = new List<int>();
				Frame a;
				while ((a = Expect(new byte[] { 2, 0x80, b0, b1 })) != null)
				{
					bool last = false;
					for (int i = 4; i + 1 < a.Data.Length; i += 2)
					{
						if (a.Data[i] == 0xFF && a.Data[i + 1] == 0xFF) { last = true; break; }
						missing.Add(a.Data[i] | a.Data[i + 1] << 8);
					}
					if (last)
						return missing;
				}
			}
			return null;
		}

		private bool RunOld()
		{
			const int perFrame = 9, perBlock = 128;
			byte[] size = BitConverter.GetBytes((uint)data.Length);
			if (Request(new byte[] { 0x80, size[0], size[1], size[2], size[3] }, 0x80) == null)
				return false;
			int frames = (data.Length + perFrame - 1) / perFrame;
			for (int block = 0; block * perBlock < frames; block++)
			{
				int count = Math.Min(perBlock, frames - block * perBlock);
				byte b0 = (byte)block, b1 = (byte)(block >> 8);
				if (Request(new byte[] { 0x81, b0, b1, (byte)count }, 0x81, b0, b1) == null)
					return false;
				List<int> toSend = new List<int>();
				for (int i = 0; i < count; i++)
					toSend.Add(i);
				while (toSend.Count > 0)
				{
					foreach (int nr in toSend)
					{
						int offset = (block * perBlock + nr) * perFrame;
						Send(Join(new byte[] { (byte)nr }, data, offset, Math.Min(perFrame, data.Length - offset)));
					}
					toSend = MissingOld(b0, b1);
					if (toSend == null)
						return false;
				}
			}
			ushort crc = Crc16.Compute(data);
			return Request(new byte[] { 0x83, (byte)crc, (byte)(crc >> 8) }, 0x83) != null;
		}

		private List<int> MissingOld(byte b0, byte b1)
		{
			for (int attempt = 0; attempt < Retries && !cancelled; attempt++)
			{
				Send(0x82, b0, b1);
				List<int> missing = new List<int>();
				Frame a;
				while ((a = Expect(new byte[] { 0x82, b0, b1 })) != null)
				{
					for (int i = 3; i < a.Data.Length; i++)
					{
						if (a.Data[i] == 0xFF)
							return missing;
						missing.Add(a.Data[i]);
					}
				}
			}
			return null;
		}
	}
}
