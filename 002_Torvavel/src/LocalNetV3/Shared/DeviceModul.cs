using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// One module of a device. Type tells what it describes (the callers read 1 = hardware,
	/// 2 = software, 3 = id); AssemblyVersion is a 16-bit value (board letter or build).
	/// </summary>
	[Serializable]
	public class DeviceModul
	{
		private byte id;
		private string name = "";
		private byte nodeType;
		private byte type;
		private byte version;
		private byte subVersion;
		private ushort assemblyVersion;

		public byte Id
		{
			get { return id; }
			set { id = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public byte NodeType
		{
			get { return nodeType; }
			set { nodeType = value; }
		}

		public byte Type
		{
			get { return type; }
			set { type = value; }
		}

		public byte Version
		{
			get { return version; }
			set { version = value; }
		}

		public byte SubVersion
		{
			get { return subVersion; }
			set { subVersion = value; }
		}

		public ushort AssemblyVersion
		{
			get { return assemblyVersion; }
			set { assemblyVersion = value; }
		}

		public override string ToString()
		{
			return string.Format("{0} ({1}) {2}.{3}.{4}", name, type, version, subVersion, assemblyVersion);
		}
	}
}
