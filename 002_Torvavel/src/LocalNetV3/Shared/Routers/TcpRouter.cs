/*
 * Carries a net's messages over one TCP connection, optionally encrypted byte by byte.
 * ProcessMessage only queues; the send thread encodes each message, then, under socketLock,
 * encrypts and writes it if a socket is connected and drops it otherwise. The receive thread does
 * the connecting: when there is no socket it connects, then reads until the stream ends or fails,
 * decrypts, and passes the bytes to the decoder, which puts complete messages on OutQueue.
 * socketLock keeps the socket field and the ciphers consistent between the two threads and
 * Dispose, and the stop flag ends the receive loop.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

using Torvavel.LocalNetV3.Shared.Collections;

namespace Torvavel.LocalNetV3.Shared.Routers {

	/// <summary>
	/// Router of an lntcp net: the LocalNet frames (LnMessageEncoder/Decoder) travel over a TCP
	/// connection to the end point. Options:
	/// UseExistingSocket - a connected Socket to use instead of connecting (it is not reconnected);
	/// UseCryptoMethod - name of a SymmetricAlgorithm (e.g. "AES"); both directions are then
	/// encrypted byte by byte (CFB, 8 bit feedback) with CryptoParamKey and CryptoParamIV (byte[]).
	/// A lost connection of its own is connected again every ReconnectInterval ms; messages sent
	/// while there is no connection are dropped.
	/// </summary>
	public class TcpRouter : NetRouter {
		/// <summary>
		/// Milliseconds waited after a failed connect or a lost connection before the next try.
		/// </summary>
		private const int ReconnectInterval = 2000;

		private readonly IPEndPoint endPoint;
		/// <summary>
		/// A socket taken from the options is never replaced, so losing it ends the receive thread
		/// for good.
		/// </summary>
		private readonly bool existingSocket;
		private readonly Thread sendThread;
		private readonly Thread receiveThread;
		private readonly LnMessageDecoder decoder = new LnMessageDecoder();
		private readonly LnMessageEncoder encoder = new LnMessageEncoder();
		private readonly SyncQueue inQueue = new SyncQueue();
		private readonly object socketLock = new object();
		private readonly string cryptoMethod;
		private readonly byte[] cryptoKey;
		private readonly byte[] cryptoIV;
		private Socket socket;
		/// <summary>
		/// Both ciphers are rebuilt from key and IV for every connection, so each new connection
		/// starts both byte streams again at the IV.
		/// </summary>
		private Cfb8 sendCipher;
		private Cfb8 receiveCipher;
		private volatile bool stop = false;

		public TcpRouter(LnNet net, IPEndPoint endPoint, IDictionary options)
			: base(net) {
			logger.Debug("Create TcpRouter: " + endPoint);
			this.endPoint = endPoint;
			if(options != null && options.Contains(RouterOptions.UseExistingSocket)) {
				socket = (Socket)options[RouterOptions.UseExistingSocket];
				existingSocket = true;
			}
			if(options != null && options.Contains(RouterOptions.UseCryptoMethod)) {
				cryptoMethod = (string)options[RouterOptions.UseCryptoMethod];
				cryptoKey = (byte[])options[RouterOptions.CryptoParamKey];
				cryptoIV = (byte[])options[RouterOptions.CryptoParamIV];
			}
			// No connect happens for an existing socket, so ciphers and the Connected state are
			// set up here; otherwise connect() does both on the receive thread.
			if(existingSocket) {
				createCiphers();
				fireConnectStateChanged(ConnectState.Connected, ConnectStateDetail.None);
			}
			sendThread = new Thread(new ThreadStart(SendThreadStart));
			sendThread.Name = "TcpRouter send (" + endPoint + ")";
			sendThread.IsBackground = true;
			sendThread.Start();
			receiveThread = new Thread(new ThreadStart(ReceiveThreadStart));
			receiveThread.Name = "TcpRouter receive (" + endPoint + ")";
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
					// A null item from the queue is the signal to end the thread.
					if(msg == null) {
						return;
					}
					byte[] data;
					lock(encoder) {
						encoder.Add(msg);
						data = encoder.GetBytes();
					}
					// Encrypting inside the lock keeps cipher and socket from the same connection:
					// connect() swaps both under this lock, and a dropped message never advances
					// the cipher.
					lock(socketLock) {
						if(socket == null || !socket.Connected) {
							logger.Debug("Not connected, dropped: " + msg);
							continue;
						}
						logger.Debug("Snd: " + msg);
						if(sendCipher != null) {
							data = sendCipher.Encrypt(data);
						}
						socket.Send(data);
					}
				} catch(Exception exc) {
					logger.Debug(exc.ToString());
				}
			}
		}

		private void ReceiveThreadStart() {
			byte[] buffer = new byte[1024];
			while(!stop) {
				// Only this thread stores a new socket, so reading the field without the lock is
				// enough here.
				Socket s = socket;
				if(s == null) {
					s = connect();
					if(s == null) {
						Thread.Sleep(ReconnectInterval);
						continue;
					}
				}
				try {
					while(!stop) {
						// Receive blocks; 0 means the peer closed the stream, and a socket closed
						// by Dispose throws, which leads to the stop checks below.
						int n = s.Receive(buffer);
						if(n <= 0) {
							break;
						}
						// Copied to exactly n bytes because Decrypt and the decoder use the whole
						// array, e.g. 37 bytes read into the 1024-byte buffer become a 37-byte
						// array.
						byte[] data = new byte[n];
						Buffer.BlockCopy(buffer, 0, data, 0, n);
						if(receiveCipher != null) {
							data = receiveCipher.Decrypt(data);
						}
						onReceived(data);
					}
				} catch(Exception exc) {
					if(!stop) {
						logger.Debug(exc.Message);
					}
				}
				// With socket null the send thread drops messages until connect() stores a new
				// socket.
				lock(socketLock) {
					socket = null;
					s.Close();
				}
				if(stop) {
					return;
				}
				fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
				if(existingSocket) {
					return;
				}
				Thread.Sleep(ReconnectInterval);
			}
		}

		private Socket connect() {
			fireConnectStateChanged(ConnectState.Connecting, ConnectStateDetail.None);
			Socket s = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			try {
				s.Connect(endPoint);
				s.NoDelay = true;
			} catch(Exception exc) {
				logger.Debug("Connect " + endPoint + ": " + exc.Message);
				s.Close();
				fireConnectStateChanged(ConnectState.Disconnected, ConnectStateDetail.None);
				return null;
			}
			// Dispose sets stop and then closes the socket under this lock; checking stop here
			// keeps a socket that connected meanwhile from being stored and left open.
			lock(socketLock) {
				if(stop) {
					s.Close();
					return null;
				}
				socket = s;
				createCiphers();
			}
			logger.Debug("Connected: " + endPoint);
			fireConnectStateChanged(ConnectState.Connected, ConnectStateDetail.None);
			return s;
		}

		private void createCiphers() {
			if(cryptoMethod != null) {
				sendCipher = new Cfb8(cryptoMethod, cryptoKey, cryptoIV);
				receiveCipher = new Cfb8(cryptoMethod, cryptoKey, cryptoIV);
			}
		}

		private void onReceived(byte[] data) {
			// Data may hold partial or several frames; the decoder buffers the bytes and yields
			// complete messages or other events.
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

		protected override void Dispose(bool disposing) {
			if(disposing) {
				stop = true;
				inQueue.Dispose();
				lock(socketLock) {
					if(socket != null) {
						socket.Close();
					}
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A block cipher in CFB mode with 8 bit feedback, so that every byte is en-/decrypted on
		/// its own and frames need no padding.
		/// </summary>
		private class Cfb8 {
			private readonly ICryptoTransform block;
			private readonly byte[] register;
			private readonly byte[] output;

			public Cfb8(string method, byte[] key, byte[] iv) {
				SymmetricAlgorithm algorithm = SymmetricAlgorithm.Create(method);
				if(algorithm == null) {
					throw new ArgumentException("Unknown crypto method: " + method);
				}
				// ECB without padding serves only as the raw block function, one register-sized
				// block per call; CFB uses the encryptor for both directions, so there is no
				// decryptor.
				algorithm.Mode = CipherMode.ECB;
				algorithm.Padding = PaddingMode.None;
				algorithm.Key = key;
				block = algorithm.CreateEncryptor();
				// BlockSize is in bits, e.g. 128 for AES gives a 16-byte register.
				register = new byte[algorithm.BlockSize / 8];
				output = new byte[register.Length];
				Buffer.BlockCopy(iv, 0, register, 0, Math.Min(iv.Length, register.Length));
			}

			public byte[] Encrypt(byte[] data) {
				byte[] result = new byte[data.Length];
				for(int i = 0; i < data.Length; i++) {
					// Each key byte is the first byte of the encrypted register; Encrypt shifts in
					// its output and Decrypt its input, both the ciphertext byte, so both peers'
					// registers stay equal.
					result[i] = (byte)(data[i] ^ nextKeyByte());
					shift(result[i]);
				}
				return result;
			}

			public byte[] Decrypt(byte[] data) {
				byte[] result = new byte[data.Length];
				for(int i = 0; i < data.Length; i++) {
					result[i] = (byte)(data[i] ^ nextKeyByte());
					shift(data[i]);
				}
				return result;
			}

			private byte nextKeyByte() {
				block.TransformBlock(register, 0, register.Length, output, 0);
				return output[0];
			}

			private void shift(byte cipherByte) {
				// Shifts left by one byte and appends the ciphertext byte, e.g. [r0, r1, …, r15]
				// becomes [r1, …, r15, c].
				Buffer.BlockCopy(register, 1, register, 0, register.Length - 1);
				register[register.Length - 1] = cipherByte;
			}
		}
	}
}
