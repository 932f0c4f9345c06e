/*
 * Converts between LnMessage objects and raw bytes in both directions. Messages passed to
 * ProcessMessage are encoded and their bytes handed to OnReadBytes subscribers. Bytes passed to
 * WriteBytes are decoded, and every completed message is put on OutQueue.
 */
using System;
using System.Runtime.CompilerServices;

using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// LnV2Router erbt von NetRouter und fügt die Methoden WriteBytes &
	/// OnReadBytes zum Übertragen einer ganzen LnMessage hinzu
	/// </summary>
	[MarshalByRef]
	public class LnV2Router : NetRouter,
	                          ILnV2Router
	{
		/// <summary>
		/// Each router owns its own encoder and decoder for its whole lifetime.
		/// </summary>
		private readonly LnMessageEncoder encoder;
		private readonly LnMessageDecoder decoder;

		public LnV2Router(LnNet net) : base(net)
		{
			encoder = new LnMessageEncoder();
			decoder = new LnMessageDecoder();
		}

		/// <summary>
		/// The message is added to the encoder even when nobody is subscribed. Bytes are fetched
		/// from the encoder only when OnReadBytes has subscribers.
		/// </summary>
		public override void ProcessMessage(LnMessage msg)
		{
			encoder.Add(msg);
			if (readBytes != null)
			{
				readBytes.Invoke(this,
				                 new ReadBytesArgs(encoder.GetBytes()));
			}
		}

		/// <summary>
		/// Bytes are appended to the decoder, and then all events it reports are drained. Only
		/// NewMessage events reach OutQueue; every other event is only logged.
		/// </summary>
		public void WriteBytes(byte[] bytes)
		{
			decoder.AddRange(bytes);
			while (decoder.Count > 0)
			{
				LnDecoderEvent evt = decoder.Dequeue();
				if (evt.Event == LnDecoderEvent.Events.NewMessage)
				{
					logger.Debug("LnV2Router outqueue: " + evt.Message);
					OutQueue.Enqueue(evt.Message);
				}
				else
				{
					logger.Debug(evt);
				}
			}
		}

		/// <summary>
		/// Backing delegate for OnReadBytes, combined and removed under the instance lock.
		/// </summary>
		private RemotingEventHandler readBytes;

		public event RemotingEventHandler OnReadBytes
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { readBytes = (RemotingEventHandler)Delegate.Combine(readBytes,
			                                                         value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { readBytes = (RemotingEventHandler)Delegate.Remove(readBytes,
			                                                           value); }
		}
	}
}
