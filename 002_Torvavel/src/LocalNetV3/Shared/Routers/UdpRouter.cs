using System;
using System.Net;

using Torvavel.LocalNetV3.Shared.Networking;

namespace Torvavel.LocalNetV3.Shared.Routers {

	/// <summary>
	/// Router of an lnudp net: each message goes as one datagram holding its LocalNet frame
	/// (LnMessageEncoder) to the end point; frames in datagrams from the end point's address
	/// come into the net. The local port is any free one; the device answers to it.
	/// </summary>
	public class UdpRouter : NetRouter {
		private readonly IPEndPoint endPoint;
		private readonly UdpClient udpClient = new UdpClient();
		private readonly LnMessageDecoder decoder = new LnMessageDecoder();
		private readonly LnMessageEncoder encoder = new LnMessageEncoder();

		public UdpRouter(LnNet net, IPEndPoint endPoint)
			: base(net) {
			logger.Debug("Create UdpRouter: " + endPoint);
			this.endPoint = endPoint;
			udpClient.PacketReceived += new UdpClient.PacketReceivedHandler(udpClient_PacketReceived);
			udpClient.Start(0);
			// There is no connection to wait for.
			fireConnectStateChanged(ConnectState.Connected, ConnectStateDetail.None);
		}

		public override void ProcessMessage(LnMessage msg) {
			byte[] data;
			lock(encoder) {
				encoder.Add(msg);
				data = encoder.GetBytes();
			}
			logger.Debug("Snd: " + msg);
			udpClient.SendTo(endPoint, data);
		}

		private void udpClient_PacketReceived(UdpClient sender, IPEndPoint remoteEP, byte[] data) {
			if(!remoteEP.Address.Equals(endPoint.Address)) {
				logger.Debug("Datagram from unknown " + remoteEP + " dropped.");
				return;
			}
			lock(decoder) {
				decoder.AddRange(data);
				while(decoder.Count > 0) {
					LnDecoderEvent e = decoder.Dequeue();
					if(e.Event == LnDecoderEvent.Events.NewMessage) {
						logger.Debug("Rcv: " + e.Message);
						OutQueue.Enqueue(e.Message);
					} else {
						logger.Debug(e);
					}
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				udpClient.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
