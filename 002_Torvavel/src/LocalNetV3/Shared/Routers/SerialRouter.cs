/*
 * LocalNet messages from the net are queued in inQueue and written to the serial port by the send
 * thread, one encoded frame per message. The receive thread reads the port, feeds the bytes to the
 * decoder and passes each decoded message to the net through OutQueue. The net is reported
 * Connected as soon as the port is open. Dispose sets stop, disposes inQueue and closes the port,
 * which ends both threads.
 */
using System;
using System.IO.Ports;
using System.Threading;

using Torvavel.LocalNetV3.Shared.Collections;

namespace Torvavel.LocalNetV3.Shared.Routers {

	/// <summary>
	/// Router of an lncom net: the LocalNet frames go over a serial port (the URL's host part is
	/// the port name) at 57600 baud, 8 data bits, 1 stop bit, no parity, as UsbRouter's default.
	/// A thread reads the port (Mono has no DataReceived event), another writes it.
	/// </summary>
	public class SerialRouter : NetRouter {
		private const int BaudRate = 57600;

		private readonly SerialPort port;
		private readonly Thread sendThread;
		private readonly Thread receiveThread;
		private readonly LnMessageDecoder decoder = new LnMessageDecoder();
		private readonly LnMessageEncoder encoder = new LnMessageEncoder();
		private readonly SyncQueue inQueue = new SyncQueue();
		private volatile bool stop = false;

		public SerialRouter(LnNet net, string portName)
			: base(net) {
			logger.Debug("Create SerialRouter: " + portName);
			port = new SerialPort(portName, BaudRate, Parity.None, 8, StopBits.One);
			// Read gives up after 500 ms with a TimeoutException, so the receive loop gets back to
			// checking stop regularly even when the line is silent.
			port.ReadTimeout = 500;
			port.Open();
			fireConnectStateChanged(ConnectState.Connected, ConnectStateDetail.None);
			sendThread = new Thread(new ThreadStart(SendThreadStart));
			sendThread.Name = "SerialRouter send (" + portName + ")";
			sendThread.IsBackground = true;
			sendThread.Start();
			receiveThread = new Thread(new ThreadStart(ReceiveThreadStart));
			receiveThread.Name = "SerialRouter receive (" + portName + ")";
			receiveThread.IsBackground = true;
			receiveThread.Start();
		}

		public override void ProcessMessage(LnMessage msg) {
			inQueue.Enqueue(msg);
		}

		private void SendThreadStart() {
			while(true) {
				try {
					LnMessage msg = (LnMessage)inQueue.Dequeue();
					if(msg == null) {
						// A null from the queue ends the send thread.
						return;
					}
					logger.Debug("Snd: " + msg);
					encoder.Add(msg);
					byte[] data = encoder.GetBytes();
					port.Write(data, 0, data.Length);
				} catch(Exception exc) {
					logger.Debug(exc.ToString());
				}
			}
		}

		private void ReceiveThreadStart() {
			byte[] buffer = new byte[256];
			while(!stop) {
				int n;
				try {
					n = port.Read(buffer, 0, buffer.Length);
				} catch(TimeoutException) {
					// A timeout only means no bytes arrived; the loop goes on.
					continue;
				} catch(Exception exc) {
					// When Dispose has set stop, the error comes from closing the port and is not
					// reported as a disconnect.
					if(!stop) {
						logger.Debug(exc.Message);
						fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
					}
					return;
				}
				// Only the n bytes just read are added, and every event the decoder has queued is
				// handled before the next read: messages go to the net, all other events are only
				// logged.
				decoder.AddRange(buffer, 0, n);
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
				stop = true;
				inQueue.Dispose();
				port.Close();
			}
			base.Dispose(disposing);
		}
	}
}
