using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Exceptions
{
	/// <summary>
	/// Thrown by an ITreeInfoObject for a member that does not apply to its kind of tree node
	/// (e.g. the channel list of a LocalNet node).
	/// </summary>
	public class TreeNodeInfoException : Exception
	{
		public TreeNodeInfoException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
