namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// A Windows PC program node (node types 16..20, LNConstants.NtWinpcPrg), e.g. the licence
	/// manager.
	/// </summary>
	public abstract class WinPcPrgNode : LnNode
	{
		/// <summary>
		/// Node types a Windows PC program may claim.
		/// </summary>
		public static readonly byte[] NodeTypes = LNConstants.NtWinpcPrg;

		protected WinPcPrgNode(LnNet net, byte deviceType)
			: base(net, NodeTypes, deviceType)
		{
		}
	}
}
