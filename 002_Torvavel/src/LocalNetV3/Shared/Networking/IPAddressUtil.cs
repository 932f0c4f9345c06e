/*
 * Returns the first IPv4 address in array order, and throws ApplicationException when there is
 * none, including for an empty array.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Torvavel.LocalNetV3.Shared.Networking
{
	public static class IPAddressUtil
	{
		public static IPAddress GetIPV4Address(IPAddress[] addresses)
		{
			foreach(IPAddress add in addresses)
			{
				if (add.AddressFamily == AddressFamily.InterNetwork)
				{
					return (add);
				}
			}
			throw new ApplicationException("No IPV4 Address found.");
		}

	}
}
