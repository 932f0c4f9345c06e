/*
 * Names timing options as string constants whose values match their field names. They are grouped
 * into bus configuration refresh, bus initialization, big-data transfer and device-version
 * transfer settings.
 */
namespace Torvavel.LocalNetV3.Shared.DataStructures
{
	public class NetOptions
	{
		public const string BusConfigRefreshInterval = "BusConfigRefreshInterval";

		public const string BusInitTimeout = "BusInitTimeout";
		public const string BusInitTransferTimeout = "BusInitTransferTimeout";
		public const string BusInitMsgTimeout = "BusInitMsgTimeout";

		public const string BigDataStartTimeout = "BigDataStartTimeout";
		public const string BigDataStartMsgTimeout = "BigDataStartMsgTimeout";
		public const string BigDataMsgTimeout = "BigDataMsgTimeout";
		public const string BigDataBlockTimeout = "BigDataBlockTimeout";

		public const string GetDeviceVersionTransferTimeout = "GetDeviceVersionTransferTimeout";
		public const string GetDeviceVersionTransferMsgTimeout = "GetDeviceVersionTransferMsgTimeout";

		/// <summary>
		/// The constructor does nothing, and the constants can be used without an instance.
		/// </summary>
		public NetOptions()
		{
		}
	}
}
