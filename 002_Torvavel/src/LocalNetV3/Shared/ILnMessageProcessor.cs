namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// A service or transfer attached to an LnNode (see LnMessageProcessor); ILnNode lists them.
	/// </summary>
	public interface ILnMessageProcessor
	{
	}
}
