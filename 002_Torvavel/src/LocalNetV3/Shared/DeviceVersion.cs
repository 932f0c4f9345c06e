using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Version of a LocalNet device: name, version, sub version, build and the modules
	/// (hardware, software, id ...) it is made of. GetDeviceVersionTransfer reads it from a
	/// device; local nodes fill their own.
	/// </summary>
	[Serializable]
	public class DeviceVersion
	{
		private string name = "";
		private byte version;
		private byte subVersion;
		private ushort build;
		private DeviceModul[] modules = new DeviceModul[0];

		public string Name
		{
			get { return name; }
			set { name = value; }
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

		public ushort Build
		{
			get { return build; }
			set { build = value; }
		}

		public DeviceModul[] Modules
		{
			get { return modules; }
			set { modules = value; }
		}

		public override string ToString()
		{
			return string.Format("{0} {1}.{2}.{3}", name, version, subVersion, build);
		}
	}
}
