/*
 * Connects the net to an FTDI USB serial device chosen by serial number, at 57600 baud, 8 data
 * bits, one stop bit and no parity unless BaudRate is given. Received bytes go through the
 * decoder, and finished messages go to OutQueue. Outgoing messages are queued by ProcessMessage
 * and written by a dedicated thread that encodes them one at a time. A null item from the queue
 * ends that thread, and Dispose closes the device and disposes the queue.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Threading;

using Torvavel.LocalNetV3.Shared.Collections;

using Torvavel.LocalNetV3.Shared.IO.FTDI;
using static Torvavel.LocalNetV3.Shared.IO.FTDI.Consts;



namespace Torvavel.LocalNetV3.Shared.Routers {

	public class UsbRouter : NetRouter {
		private FTDIDevice ftdiDevice;
		private Thread sendThread;
		private LnMessageDecoder decoder = new LnMessageDecoder(); 
		private LnMessageEncoder encoder = new LnMessageEncoder(); 
		private SyncQueue inQueue = new SyncQueue();

		public UsbRouter(LnNet net, string serialNumber, System.Collections.IDictionary options)
			: base(net) {
				logger.Debug("Create UsbRouter: " + serialNumber);
			sendThread = new Thread(new ThreadStart(SendThreadStart));
			sendThread.Start();
			if(options.Contains(RouterOptions.BaudRate)) {
				// The option value must be a boxed int, or the cast throws InvalidCastException.
				ftdiDevice = FTDIDevice.FromSerialNumber(serialNumber, (int)options[RouterOptions.BaudRate],
					WordLength.Bits8, StopBits.StopBit1, Partity.None);
			} else {
				ftdiDevice = FTDIDevice.FromSerialNumber(serialNumber, 57600,
					WordLength.Bits8, StopBits.StopBit1, Partity.None);
			}
			ftdiDevice.RxEvt += new FTDIDevice.EvtHandler(Device_OnRxEvt);
		}

		private void Device_OnRxEvt(FTDIDevice sender, byte[] data) {
			decoder.AddRange(data);
			// Drains every event the new bytes completed; events other than whole messages are
			// only logged.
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

		public override void ProcessMessage(LnMessage msg) {
			inQueue.Enqueue(msg);
		}

		private void SendThreadStart() {
			while(true) {
				try {
					LnMessage msg = (LnMessage)inQueue.Dequeue();
					// A null item ends the send thread.
					if(msg == null) {
						return;
					}
					logger.Debug("Snd: " + msg);
					encoder.Add(msg);
					byte[] data = encoder.GetBytes();
					ftdiDevice.Write(data, data.Length);
				} catch(Exception exc) {
					logger.Debug(exc.ToString());
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				ftdiDevice.Close();
				inQueue.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
