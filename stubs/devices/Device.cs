// Stand-in for the hardware: what every device on the stand-in's bus answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// A device on the bus. Every device answers the read options request (0xFE: the request's data and 8
	/// option bytes, little endian) and the device version request (0xFF); the rest is the device's own
	/// (Handle).
	/// </summary>
	public abstract class Device
	{
		public const byte ReadOptions = 0xFE;
		public const byte GetDeviceVersion = 0xFF;
		public const byte Ack = 0x06;
		public const byte Nak = 0x15;

		protected readonly Plant plant;
		public readonly byte NodeType;
		public readonly byte DeviceType;
		public readonly string Name;
		protected byte version = 1;
		protected byte subVersion = 0;
		protected ushort build = 1;

		protected Device(Plant plant, byte nodeType, byte deviceType, string name)
		{
			this.plant = plant;
			NodeType = nodeType;
			DeviceType = deviceType;
			Name = name;
		}

		/// <summary>Options the device reports (0xFE), none set.</summary>
		public virtual ulong Options
		{
			get { return 0; }
		}

		/// <summary>
		/// Answers the requests all devices know; false if the request is none of them.
		/// </summary>
		public bool HandleCommon(Frame f, Link link)
		{
			switch (f.Id)
			{
				case ReadOptions:
					link.Send(f.Answer(BitConverter.GetBytes(Options)));
					return true;
				case GetDeviceVersion:
					SendVersion(f, link, f.Data.Length > 0 ? VersionOf(f[0]) : VersionOf(null));
					return true;
			}
			return false;
		}

		/// <summary>
		/// The device's requests (sender: a PC node, receiver: this device). Unknown ones go unanswered.
		/// </summary>
		public abstract void Handle(Frame f, Link link);

		/// <summary>
		/// The version payload (as 002's GetDeviceVersionTransfer reads it, little endian): version, sub
		/// version, build (2), name length, name, module count, per module id, node type, type, version,
		/// sub version, assembly version (2), name length, name. subNt is the sub node asked for, if any.
		/// A module's type is 1 for a board, 2 for a firmware and 3 for an id, as the program reads them.
		/// </summary>
		protected virtual byte[] VersionOf(byte? subNt)
		{
			return VersionPayload(Name, version, subVersion, build,
				new Module(1, NodeType, 2, version, subVersion, build, Name + " firmware"));
		}

		protected struct Module
		{
			public byte Id, NodeType, Type, Version, SubVersion;
			public ushort AssemblyVersion;
			public string Name;

			public Module(byte id, byte nodeType, byte type, byte version, byte subVersion, ushort assemblyVersion, string name)
			{
				Id = id; NodeType = nodeType; Type = type; Version = version; SubVersion = subVersion;
				AssemblyVersion = assemblyVersion; Name = name;
			}
		}

		protected static byte[] VersionPayload(string name, byte version, byte subVersion, ushort build, params Module[] modules)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(version);
			w.Write(subVersion);
			w.Write(build);
			WriteName(w, name);
			w.Write((byte)modules.Length);
			foreach (Module m in modules)
			{
				w.Write(m.Id);
				w.Write(m.NodeType);
				w.Write(m.Type);
				w.Write(m.Version);
				w.Write(m.SubVersion);
				w.Write(m.AssemblyVersion);
				WriteName(w, m.Name);
			}
			w.Flush();
			return ms.ToArray();
		}

		private static void WriteName(BinaryWriter w, string name)
		{
			byte[] b = Encoding.ASCII.GetBytes(name);
			w.Write((byte)b.Length);
			w.Write(b);
		}

		/// <summary>
		/// The answer frames: data[0] the frame index (0, 1, ...), then up to 9 payload bytes; a frame
		/// holding only its index ends the answer.
		/// </summary>
		private static void SendVersion(Frame f, Link link, byte[] payload)
		{
			int index = 0;
			for (int pos = 0; pos < payload.Length; pos += 9, index++)
			{
				int n = Math.Min(9, payload.Length - pos);
				byte[] data = new byte[n + 1];
				data[0] = (byte)index;
				Buffer.BlockCopy(payload, pos, data, 1, n);
				link.Send(f.With(data));
			}
			link.Send(f.With((byte)index));
		}

		/// <summary>Big-endian bytes of the low 16 bits.</summary>
		protected static byte Hi(int v) { return (byte)(v >> 8); }
		protected static byte Lo(int v) { return (byte)v; }

		protected static byte[] Be32(int v)
		{
			return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}
	}
}
