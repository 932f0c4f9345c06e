namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Reads the DeviceVersion of a device below a node (e.g. a string control's sub node):
	/// as GetDeviceVersionTransfer, with the sub node type as the request's data byte.
	/// </summary>
	public class GetDeviceVersionTransferSubNt : GetDeviceVersionTransfer
	{
		public GetDeviceVersionTransferSubNt(LnNode node)
			: base(node)
		{
		}

		/// <summary>
		/// Reads the version of sub node subNt of node type nt; blocks until done.
		/// </summary>
		public ReturnCode Start(byte nt, byte subNt)
		{
			return start(new LnMessage(node.NodeType, nt, LNConstants.LnGetdeviceversion, subNt));
		}
	}
}
