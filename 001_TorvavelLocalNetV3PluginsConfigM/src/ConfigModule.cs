using System;
using System.Collections;

using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
	[Torvavel.LocalNetV3.Shared.Remoting.MarshalByRef]
	public class ConfigModule : LnNode, IConfigModule
	{
		public static readonly byte[] NodeTypes = new byte[] { 0x10, 0x11, 0x12, 0x13, 0x14 };
		public static readonly byte DeviceType = 0x0F;

		private const byte LN_READ_PROPERTIES = 0xFD;
		private const ushort ConfigModuleProperty = 0;
		private readonly int readPropertiesTimeout;

		public ConfigModule(LnNet net) : base(net, NodeTypes, DeviceType)
		{
			DeviceVersion.Name = "Config Module";
			DeviceVersion.Modules = new DeviceModul[] { };
			DeviceVersion.Version = 1;
			// Timeout in milliseconds for each node's read, 500 unless the option is set; every
			// node is queried in turn.
			readPropertiesTimeout = net.GetOption("ConfigModule.TransferTimeout", 500);
		}

		#region API

		/// <summary>
		/// Returns an array of nodes that are connected to this device and
		/// that correspond to the attached configurable devices.
		/// </summary>
		public LnNodeInfo[] GetConfigurableNodes()
		{
			ArrayList configurableNodeList = new ArrayList();
			foreach (LnNodeInfo nodeInfo in Net.Nodes)
			{
				SimpleTransfer st = new SimpleTransfer(this, "ReadProperties");
				LnMessage reply = st.Start(
					new LnMessage(
						NodeType,
						nodeInfo.NodeType,
						LN_READ_PROPERTIES,
						BitConverter.GetBytes(ConfigModuleProperty)),
					TimeSpan.FromMilliseconds(readPropertiesTimeout));

				// A null reply means the node did not answer within the timeout, and it is left
				// out of the list.
				if (reply != null)
				{
					byte[] data = reply.Data.ToArray();
					// The reply is read as two little-endian ushorts, class id at bytes 0-1 and
					// property version at bytes 2-3, so a reply shorter than four bytes is skipped
					// here.
					if (data.Length < 4)
						continue;
					ushort classId = BitConverter.ToUInt16(data, 0);
					ushort propertyVersion = BitConverter.ToUInt16(data, 2);
					// Only class 0 with property version 1 counts as configurable; any other class
					// or version is skipped.
					if (classId == 0 && propertyVersion == 1)
						configurableNodeList.Add(nodeInfo);
				}
			}

			return (LnNodeInfo[])configurableNodeList.ToArray(typeof(LnNodeInfo));
		}

		/// <summary>
		/// Opens a configuration dialog for a device corresponding to the given node info.
		/// </summary>
		public IConfigurationDialog Open(LnNodeInfo nodeInfo, ushort lcid)
		{
			return new ConfigurationDialog(this, nodeInfo, lcid);
		}

		/// <summary>
		/// Called when title has changed.
		/// </summary>
		public event RemotingEventHandler TitleChanged;

		/// <summary>
		/// Called when a property or menu item changes.
		/// </summary>
		public event RemotingEventHandler ItemChanged;

		#endregion
	}
}
