using System;
using System.IO;
using System.Text;
using Torvavel.LocalNetV3.Shared.DataStructures;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Reads the DeviceVersion of a remote node (LN_GETDEVICEVERSION, 255).
	/// The request carries no data (GetDeviceVersionTransferSubNt: the sub node type). The
	/// answer keeps sender, receiver and id of the request and comes in frames as
	/// EmptyMessageTerminatedTransfer reads them: data[0] is the frame index (0, 1, ...), the
	/// rest up to 9 payload bytes; a frame holding only its index ends the answer.
	/// Payload (little endian): Version, SubVersion, Build (2), name length, name (ASCII),
	/// module count, then per module Id, NodeType, Type, Version, SubVersion,
	/// AssemblyVersion (2), name length, name.
	/// Timeouts (ms): net options "GetDeviceVersionTransferTimeout" for the first frame,
	/// "GetDeviceVersionTransferMsgTimeout" for each further one.
	/// </summary>
	public class GetDeviceVersionTransfer : LnTransfer
	{
		private const int DefaultTimeout = 1000;
		private const int DefaultMsgTimeout = 500;

		private readonly int timeout;
		private readonly int msgTimeout;
		private LnMessage request;
		private DeviceVersion deviceVersion;

		public GetDeviceVersionTransfer(LnNode node)
			: base(node, "GetDeviceVersion")
		{
			timeout = node.Net.GetOption(NetOptions.GetDeviceVersionTransferTimeout, DefaultTimeout);
			msgTimeout = node.Net.GetOption(NetOptions.GetDeviceVersionTransferMsgTimeout, DefaultMsgTimeout);
		}

		/// <summary>
		/// The version read by the last Start, null if it failed.
		/// </summary>
		public DeviceVersion DeviceVersion
		{
			get { return deviceVersion; }
		}

		/// <summary>
		/// Reads the version of node type nt; blocks until done.
		/// </summary>
		public ReturnCode Start(byte nt)
		{
			return start(new LnMessage(node.NodeType, nt, LNConstants.LnGetdeviceversion));
		}

		protected ReturnCode start(LnMessage request)
		{
			deviceVersion = null;
			this.request = request;
			start();
			// As SimpleTransfer: an inactive node sends nothing and waits out the timeout.
			if (node.IsActive)
				send(request);

			MemoryStream payload = new MemoryStream();
			int msgIndex = 0;
			int wait = timeout;
			while (ReturnCode == ReturnCode.Running)
			{
				LnMessage msg = msgQueue.Dequeue(wait);
				if (msg == null)
				{
					stop(ReturnCode.Timeout);
				}
				else if (msg.Data[0] != (byte)msgIndex)
				{
					// Frames before the first one are ignored, a gap later is an error.
					if (msgIndex != 0)
						stop(ReturnCode.SyntaxError);
				}
				else if (msg.Data.Count > 1)
				{
					payload.Write(msg.Data.ToArray(), 1, msg.Data.Count - 1);
					msgIndex++;
					wait = msgTimeout;
				}
				else
				{
					try
					{
						deviceVersion = Parse(payload.ToArray());
						stop(ReturnCode.Ok);
					}
					catch (Exception e)
					{
						log.Debug("Bad device version: " + e.Message);
						stop(ReturnCode.SyntaxError);
					}
				}
			}
			return ReturnCode;
		}

		/// <summary>
		/// Decodes the payload described above.
		/// </summary>
		public static DeviceVersion Parse(byte[] data)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			DeviceVersion version = new DeviceVersion();
			version.Version = reader.ReadByte();
			version.SubVersion = reader.ReadByte();
			version.Build = reader.ReadUInt16();
			version.Name = readName(reader);
			DeviceModul[] modules = new DeviceModul[reader.ReadByte()];
			for (int i = 0; i < modules.Length; i++)
			{
				DeviceModul modul = new DeviceModul();
				modul.Id = reader.ReadByte();
				modul.NodeType = reader.ReadByte();
				modul.Type = reader.ReadByte();
				modul.Version = reader.ReadByte();
				modul.SubVersion = reader.ReadByte();
				modul.AssemblyVersion = reader.ReadUInt16();
				modul.Name = readName(reader);
				modules[i] = modul;
			}
			version.Modules = modules;
			return version;
		}

		private static string readName(BinaryReader reader)
		{
			int length = reader.ReadByte();
			byte[] bytes = reader.ReadBytes(length);
			if (bytes.Length != length)
				throw new EndOfStreamException();
			return Encoding.ASCII.GetString(bytes);
		}

		/// <summary>
		/// Answer frames: same sender, receiver and id as the request, at least the index byte.
		/// </summary>
		protected override bool isMyMessage(LnMessage msg)
		{
			return request != null
				&& msg.Sender == request.Sender
				&& msg.Receiver == request.Receiver
				&& msg.MsgId == request.MsgId
				&& msg.Data.Count > 0;
		}
	}
}
