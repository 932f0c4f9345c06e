/*
 * Builds the router for a net from its URL and provides the common base for routers. CreateRouter
 * picks a concrete router by URL scheme, and the host part names an address or a device. Routers
 * read their settings from a dictionary keyed by the RouterOptions names. Each router gets a
 * logger named after its type and host, and reports connection changes through one shared
 * ConnectStateChangedArgs instance.
 */
using System;
using System.Net;
using System.Collections;

using log4net;

using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared.Routers;
using Torvavel.LocalNetV3.Shared.Networking;

namespace Torvavel.LocalNetV3.Shared {
	/// <summary>
	/// Keys for the options dictionary handed to routers; UsbRouter, for one, reads BaudRate and
	/// unboxes it as an int.
	/// </summary>
	public class RouterOptions {
		public const string UseExistingSocket = "UseExistingSocket";
		public const string UseCryptoMethod = "UseCryptoMethod";
		public const string CryptoParamIV = "CryptoParamIV";
		public const string CryptoParamKey = "CryptoParamKey";
		public const string BaudRate = "BaudRate";
		public const string PreSelectedModem = "PreSelectedModem";
	}

	[Serializable]
	public class LicenceCodeSetArgs : EventArgs {
		public const byte LicCode_KeyError = 0;
		public const byte LicCode_OK = 1;
		public const byte LicCode_Busy = 2;
		public const byte LicCode_Offline = 3;
		public const byte LicCode_NoKey = 4;
		public const byte LicCode_WriteError = 5;

		/// <summary>
		/// Holds one of the LicCode_ values, widened from byte to int.
		/// </summary>
		public readonly int LicCodeStatus;
		public LicenceCodeSetArgs(int licCodeStatus) {
			LicCodeStatus = licCodeStatus;
		}
	}

	public abstract class NetRouter : NetNode {
		protected ILog logger;

		public static NetRouter CreateRouter(LnNet net, string netUrl, System.Collections.IDictionary routerOptions) {
			NetRouter router = null;

			//analyze netUrl
			Uri uri = new Uri(netUrl);
			if(uri.Scheme == "lnudp") {
				router = CreateUdpRouter(net, uri);
			} else if(uri.Scheme == "lncom") {
				// The serial router gets no options, only the host part of the URL.
				return CreateSerialRouter(net, uri); //pseudo-serielle Schnittstelle
			} else if(uri.Scheme == "lntcp") {
				router = CreateTcpRouter(net, uri, routerOptions);
			} else if(uri.Scheme == "lnusb") {
				router = CreateUsbRouter(net, uri, routerOptions);
			} else if(uri.Scheme == "lntapi") {
				router = CreateTapiRouter(net, uri, routerOptions);
			} else if(uri.Scheme == "lnloop") {
				router = CreateLocalLoopRouter(net, uri, routerOptions);
			}

			// Null when the scheme matches none of the branches.
			return router;
		}

		public string LoggerName {
			get {
				// Parsed on every access; the constructor reads it after base(net) has run, so
				// Net.NetUrl must be available by then.
				Uri uri = new Uri(Net.NetUrl);
				return this.GetType().Name + "." + uri.Host;
			}
		}

		private static NetRouter CreateLocalLoopRouter(LnNet net, Uri uri, IDictionary options) {
			return new LocalLoopRouter(net);
		}

		private static NetRouter CreateUsbRouter(LnNet net, Uri uri, IDictionary options) {
				//pseudo-serielle schnittstelle
			return new UsbRouter(net, uri.Host, options);
		}

		private static NetRouter CreateTapiRouter(LnNet net, Uri uri, IDictionary options) {
			//pseudo-serielle schnittstelle
			return new TapiRouter(net, uri.Host, options);
		}

		private static NetRouter CreateTcpRouter(LnNet net, Uri uri, IDictionary routerOptions) {
			NetRouter router;
			IPAddress addr;
			switch(uri.HostNameType) {
				case UriHostNameType.Dns:
                    // Resolves the name with a blocking DNS lookup and lets IPAddressUtil pick an
                    // IPv4 address from the results.
                    addr = IPAddressUtil.GetIPV4Address(Dns.GetHostAddresses(uri.Host));
					break;
				default:
					//ip adress
					addr = IPAddress.Parse(uri.Host);
					break;
			}
			// With no port in the URL, Uri.Port is -1 for these schemes and IPEndPoint throws
			// ArgumentOutOfRangeException.
			router = new TcpRouter(net, new IPEndPoint(addr, uri.Port), routerOptions);

			return router;
		}

		private static NetRouter CreateSerialRouter(LnNet net, Uri uri) {
			NetRouter router = new SerialRouter(net, uri.Host);
			return router;
		}

		private static NetRouter CreateUdpRouter(LnNet net, Uri uri) {
			NetRouter router;
			IPAddress addr;
			switch(uri.HostNameType) {
				case UriHostNameType.Dns:
                    addr = IPAddressUtil.GetIPV4Address(Dns.GetHostAddresses(uri.Host));
					break;
				default:
					//ip adress
					addr = IPAddress.Parse(uri.Host);
					break;
			}
			router = new UdpRouter(net, new IPEndPoint(addr, uri.Port));
			return router;
		}

		public NetRouter(LnNet net)
			: base(net) {
			logger = LogManager.GetLogger(LoggerName);
		}

		public override byte NodeType {
			get {
				return 0;
			}
		}

		/// <summary>
		/// The same instance is updated and passed on every change, so a handler that keeps the
		/// args will see later states.
		/// </summary>
		public ConnectStateChangedArgs CurrentConnectState = new ConnectStateChangedArgs(ConnectState.Disconnected);
		public event RemotingEventHandler ConnectStateChanged;

		protected void fireConnectStateChanged(ConnectState state, ConnectStateDetail detail) {
			CurrentConnectState.State = state;
			CurrentConnectState.Detail = detail;
			// Handlers run synchronously on the thread that reports the change.
			if(ConnectStateChanged != null) ConnectStateChanged(this, CurrentConnectState);
		}
	}

}
