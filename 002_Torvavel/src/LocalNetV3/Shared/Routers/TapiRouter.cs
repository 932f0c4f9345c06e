/*
 * A phone line is dialled on a separate thread so that the constructor returns at once, with the
 * net reported Connecting. TAPI call state events then drive the connection. On
 * LINECALLSTATE_CONNECTED, the call's data handle becomes a FileStream with its own receive
 * thread, and the net is reported Connected. On DISCONNECTED or IDLE, the stream is closed and the
 * net is reported Disconnected. The send thread writes queued messages to whatever stream is
 * current and drops them while there is none. lockObject ties Dial, the call events and Dispose
 * together.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;

using Torvavel.LocalNetV3.Shared.Collections;
using Torvavel.Tapi;
using TapiApi = Torvavel.Tapi.Tapi;

namespace Torvavel.LocalNetV3.Shared.Routers {

	/// <summary>
	/// Router of an lntapi net: dials the URL's host part (the phone number) with a TAPI modem
	/// line and carries the LocalNet frames over the data connection (the call's
	/// "comm/datamodem" handle). The option PreSelectedModem names the line to use; without it
	/// the first line that can do data calls is taken. Without a modem the net stays
	/// Disconnected. Connecting, Connected and Disconnected follow the call state.
	/// </summary>
	public class TapiRouter : NetRouter {
		private const string AppName = "Torvavel LocalNet";

		private readonly string phoneNumber;
		private readonly string modemName;
		private readonly Thread sendThread;
		private readonly LnMessageDecoder decoder = new LnMessageDecoder();
		private readonly LnMessageEncoder encoder = new LnMessageEncoder();
		private readonly SyncQueue inQueue = new SyncQueue();
		/// <summary>
		/// Guards tapi, call, stream and stop, which the dial, send, TAPI event and disposing
		/// threads all touch.
		/// </summary>
		private readonly object lockObject = new object();
		private TapiApi tapi;
		private Line line;
		private Call call;
		private FileStream stream;
		private volatile bool stop = false;

		public TapiRouter(LnNet net, string phoneNumber, IDictionary options)
			: base(net) {
			logger.Debug("Create TapiRouter: " + phoneNumber);
			this.phoneNumber = phoneNumber;
			if(options != null && options.Contains(RouterOptions.PreSelectedModem)) {
				modemName = (string)options[RouterOptions.PreSelectedModem];
			}
			fireConnectStateChanged(ConnectState.Connecting, ConnectStateDetail.None);
			sendThread = new Thread(new ThreadStart(SendThreadStart));
			sendThread.Name = "TapiRouter send (" + phoneNumber + ")";
			sendThread.IsBackground = true;
			sendThread.Start();
			// TAPI answers asynchronously; the net is usable (disconnected) meanwhile.
			Thread dialThread = new Thread(new ThreadStart(Dial));
			dialThread.Name = "TapiRouter dial (" + phoneNumber + ")";
			dialThread.IsBackground = true;
			dialThread.Start();
		}

		public override void ProcessMessage(LnMessage msg) {
			inQueue.Enqueue(msg);
		}

		private void Dial() {
			try {
				// Dispose reads tapi under the same lock after setting stop, so a TapiApi is
				// either made before Dispose takes it, and then disposed there, or not made at
				// all.
				lock(lockObject) {
					if(stop) {
						return;
					}
					tapi = new TapiApi(AppName);
				}
				line = FindLine(tapi);
				if(line == null) {
					logger.Info("No modem line" + (modemName != null ? " named " + modemName : "") + ".");
					fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
					return;
				}
				TapiWrapper.LineErrReturn ret = line.Open(TapiWrapper.LineCallPrivilege.LINECALLPRIVILEGE_NONE, TapiWrapper.LineMediaMode.LINEMEDIAMODE_DATAMODEM);
				if(ret != TapiWrapper.LineErrReturn.LINEERR_OK) {
					logger.Info("Cannot open line " + line.LineName + ": " + ret);
					fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
					return;
				}
				Call c = new Call();
				// The handlers are attached before dialling, so no state change of this call is
				// missed.
				c.CallStateChanged += new Call.CallStateChangedHandler(call_CallStateChanged);
				c.TapiCallStateChanged += new Call.TapiCallStateChangedHandler(call_TapiCallStateChanged);
				// Stored under the lock so that Dispose can take the call and dispose it.
				lock(lockObject) {
					call = c;
				}
				// A false result means the dial did not start. Otherwise, further progress arrives
				// only through the call state events.
				if(!c.Dial(line, phoneNumber, TapiWrapper.LineMediaMode.LINEMEDIAMODE_DATAMODEM)) {
					logger.Info("Dialing " + phoneNumber + " failed.");
					fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
				}
			} catch(Exception exc) {
				logger.Info("TAPI: " + exc.Message);
				fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
			}
		}

		/// <summary>
		/// Lines that are not valid are skipped. With modemName set, only a line of exactly that
		/// name is taken, whatever its media modes. Without it, the first line offering
		/// LINEMEDIAMODE_DATAMODEM is taken.
		/// </summary>
		private Line FindLine(TapiApi tapi) {
			foreach(Line l in tapi.Lines) {
				if(!l.IsValid) {
					continue;
				}
				if(modemName != null) {
					if(l.LineName == modemName) {
						return l;
					}
				} else if((l.MediaModes & TapiWrapper.LineMediaMode.LINEMEDIAMODE_DATAMODEM) != 0) {
					return l;
				}
			}
			return null;
		}

		private void call_CallStateChanged(Call sender, Call.States state) {
			logger.Debug("Call state: " + state);
		}

		private void call_TapiCallStateChanged(Call sender, TapiWrapper.LineCallState state) {
			logger.Debug("Line call state: " + state);
			switch(state) {
				case TapiWrapper.LineCallState.LINECALLSTATE_CONNECTED:
					OpenStream(sender);
					break;
				case TapiWrapper.LineCallState.LINECALLSTATE_DISCONNECTED:
				// Both states end the data connection. Closing the stream makes its receive
				// thread's Read fail or return 0, which ends that thread.
				case TapiWrapper.LineCallState.LINECALLSTATE_IDLE:
					CloseStream();
					fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
					break;
			}
		}

		private void OpenStream(Call c) {
			IntPtr hComm;
			string deviceName;
			// Asks the call for its data connection handle and device name. Without them the call
			// is dropped, and no stream or Connected follows.
			TapiWrapper.LineErrReturn ret = c.GetId(0, out hComm, out deviceName);
			if(ret != TapiWrapper.LineErrReturn.LINEERR_OK) {
				logger.Info("No data connection: " + ret);
				c.Drop();
				return;
			}
			// The handle is owned by the SafeFileHandle, so closing the stream also releases it. A
			// buffer size of 1 keeps writes from waiting in a FileStream buffer.
			FileStream s = new FileStream(new SafeFileHandle(hComm, true), FileAccess.ReadWrite, 1, true);
			lock(lockObject) {
				stream = s;
			}
			// The thread is bound to this stream s, not to the field, so a later connection's
			// stream does not affect it.
			Thread receiveThread = new Thread(delegate() { ReceiveThreadStart(s); });
			receiveThread.Name = "TapiRouter receive (" + deviceName + ")";
			receiveThread.IsBackground = true;
			receiveThread.Start();
			fireConnectStateChanged(ConnectState.Connected, ConnectStateDetail.None);
		}

		private void CloseStream() {
			FileStream s;
			lock(lockObject) {
				// The stream is taken out under the lock, so only one caller closes it. From then
				// on the send thread sees null.
				s = stream;
				stream = null;
			}
			if(s != null) {
				s.Close();
			}
		}

		private void SendThreadStart() {
			while(true) {
				try {
					LnMessage msg = (LnMessage)inQueue.Dequeue();
					if(msg == null) {
						return;
					}
					encoder.Add(msg);
					byte[] data = encoder.GetBytes();
					FileStream s;
					lock(lockObject) {
						s = stream;
					}
					// Messages sent while there is no data connection are lost, not kept for
					// later.
					if(s == null) {
						logger.Debug("Not connected, dropped: " + msg);
						continue;
					}
					logger.Debug("Snd: " + msg);
					s.Write(data, 0, data.Length);
					s.Flush();
				} catch(Exception exc) {
					logger.Debug(exc.ToString());
				}
			}
		}

		private void ReceiveThreadStart(FileStream s) {
			byte[] buffer = new byte[256];
			try {
				while(!stop) {
					int n = s.Read(buffer, 0, buffer.Length);
					// A read of 0 bytes ends the stream, and with it this thread.
					if(n <= 0) {
						break;
					}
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
			} catch(Exception exc) {
				// Errors caused by Dispose closing the stream are not logged.
				if(!stop) {
					logger.Debug(exc.Message);
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				TapiApi t;
				Call c;
				lock(lockObject) {
					stop = true;
					t = tapi;
					c = call;
				}
				// Disposing the queue ends the send thread, and closing the stream ends the
				// receive thread, before the call, line and TAPI instance are released in that
				// order.
				inQueue.Dispose();
				CloseStream();
				try {
					if(c != null) {
						c.Dispose();
					}
					if(line != null) {
						line.Close();
					}
					if(t != null) {
						t.Dispose();
					}
				} catch(Exception exc) {
					logger.Debug(exc.Message);
				}
			}
			base.Dispose(disposing);
		}
	}
}
