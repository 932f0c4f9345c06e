/*
 * Writes single configuration attributes to a receiver with message id 0x37. Each public method
 * stores the receiver, calls start(), builds a payload that begins with an attribute code and
 * sends it if isMyMessage accepts it. It then polls the queue up to five times with a 10000
 * timeout for one reply. A reply stops the transfer with SUCCESS, and the method returns whether
 * the reply byte at a given index equals 0x06. In every method that index equals the outgoing
 * payload length. Without a reply the transfer stops with TIMEOUT and the method returns false.
 */
using System;
using System.Text;

using Torvavel.LocalNetV3.Shared;


namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
	public class PdSetconfigTransfer : LnTransfer
	{

		private const byte	LN_GDA_SETCONFIG = 0x37;
		/// <summary>
		/// Attribute codes go in the first payload byte; StartPdTextSetconfig takes its attribute
		/// from the caller instead.
		/// </summary>
		private const byte	CURRENT_METER = 0x01;
		private const byte	SYSTEM_FACTOR = 0x02;
		private const byte	CURRENCY_FACTOR = 0x03;
		private const byte	ENERGY_OFFSET = 0x04;
		private const byte	DISPLAY_TYP = 0x05;
		private const byte	PREFERED_VALUE = 0x06;
		private const byte	CURRENCY = 0x07;
		private const byte	DISPLAY_VALUES = 0x10; 
		private const byte	DISPLAY_INTERVALL = 0x11; 
		

		/// <summary>
		/// Shared by all methods and overwritten at the start of each call, so isMyMessage always
		/// checks against the latest receiver.
		/// </summary>
		private byte 	receiver;

		public PdSetconfigTransfer(LnNode node) : base(node) {}

		/* Sends the current meter setconfig request and returns true if the logger acknowledged the values */
		public bool StartPdCurrentMeterSetconfig(byte rec, byte[] currentMeter)
		{
			receiver = rec;
			start();

			// currentMeter needs at least seven elements; indices 0 to 6 are sent in order and any
			// further elements are ignored.
			LnMessage msgout = new LnMessage(
				node.NodeType,	
				receiver,			
				LN_GDA_SETCONFIG, 
				new Byte[]
				{
					CURRENT_METER,			//Attribute
					currentMeter[0],		//AC max Peak
					currentMeter[1],		//AC max Peak
					currentMeter[2],		//AC max Peak
					currentMeter[3],		//PV volt max Peak 
					currentMeter[4],		//PV volt max Peak
					currentMeter[5],		//PV Volt Max Current Peak
					currentMeter[6],		//PV Volt Max Current Peak
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				// The payload has 8 bytes, so the acknowledgement is read at index 8.
				return (msg.Data[8] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		
		public bool StartPdDisplaytypSetconfig(byte rec, byte type)
		{
			receiver = rec;
			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					DISPLAY_TYP,			//Attribute
					type
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[2] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdDisplayIntervallSetconfig(byte rec, byte seconds)
		{
			receiver = rec;
			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					DISPLAY_INTERVALL,			//Attribute
					seconds
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[2] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdEnergyOffsetSetconfig(byte rec, Classes.PdEnergyOffset _energyOffset)
		{
			receiver = rec;
			try
			{
				// The 16-bit value goes out with buf[1] before buf[0], so on a little-endian
				// machine the high byte comes first: 1000 (0x03E8) is sent as 0x03, 0xE8.
				ushort _val = (ushort) _energyOffset.EnergyOffset;

				byte[] buf = System.BitConverter.GetBytes( _val );
  
				start();

				LnMessage msgout = new LnMessage(
					node.NodeType,	/* sender */
					receiver,			/* receiver */
					LN_GDA_SETCONFIG,/* messag-id */
					new Byte[]
					{
						ENERGY_OFFSET,			//Attribute
						buf[1],
						buf[0],
						Convert.ToByte(GeneralMethods.BaseToDecimal(_energyOffset.Unit.unitID)), //unitID
						Convert.ToByte(GeneralMethods.BaseToDecimal(_energyOffset.Unit.factorID))  //FactorID
					}); 
        
				if (isMyMessage(msgout)) 
				{
					send(msgout);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[5] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdCurrencyFactSetconfig(byte rec, float curFact)
		{
			receiver = rec;
			// The float's four bytes are sent in BitConverter order, not reversed as with the
			// energy offset; on a little-endian machine 1.0f (0x3F800000) goes out as 00 00 80 3F.
			byte[] b = System.BitConverter.GetBytes( curFact );

			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					CURRENCY_FACTOR,//Attribute
					b[0],
					b[1],
					b[2],
					b[3]
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[5] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdSystemFactSetconfig(byte rec, float sysFact)
		{
			receiver = rec;
			// Same layout as the currency factor, under attribute 0x02.
			byte[] b = System.BitConverter.GetBytes( sysFact );
		
			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					SYSTEM_FACTOR,			//Attribute
					b[0],
					b[1],
					b[2],
					b[3]
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[5] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdCurrencySetconfig(byte rec, String currency)
		{
			receiver = rec;
			// Only the first three ASCII bytes are sent, in reverse order, so "EUR" goes out as R,
			// U, E. Shorter strings throw IndexOutOfRangeException, and non-ASCII characters
			// become '?'.
			byte[] b = Encoding.ASCII.GetBytes(currency);
      
			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					CURRENCY,			//Attribute
					b[2],
					b[1],
					b[0]
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[4] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdDisplayValuesSetconfig(byte rec, int[] displayValues)
		{
			receiver = rec;
			// The buffer is always eight bytes: missing entries are sent as 0, more than eight
			// values throw IndexOutOfRangeException, and each value must fit in a byte or
			// Convert.ToByte throws.
			byte[] byteArray = new byte[8]; 

			for(int i = 0; i < displayValues.Length; i++)
			{
				byteArray[i] = Convert.ToByte(displayValues[i]);
			}

			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					DISPLAY_VALUES,	//Attribute
					byteArray[0],
					byteArray[1],
					byteArray[2],
					byteArray[3],
					byteArray[4],
					byteArray[5],
					byteArray[6],
					byteArray[7]
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[9] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdTextSetconfig(byte rec, byte command, String text)
		{
			receiver = rec;

			//the string has to be 8 Chars long
			int s;
			// Shorter text is padded with spaces, so "ABC" becomes "ABC     ". Longer text is not
			// cut, but only its first eight bytes are sent, in reverse order.
			if(text.Length != 8)
			{
				s = text.Length;
				for (int a = 0; a < 8-s; a++)
					text += " ";
			}
			
			byte[] b = Encoding.ASCII.GetBytes(text);
      
			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					command,	//Attribute
					b[7],
					b[6],
					b[5],
					b[4],
					b[3],
					b[2],
					b[1],
					b[0]
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[9] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		public bool StartPdPreferedValueSetconfig(byte rec, byte favParam)
		{
			receiver = rec;
			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GDA_SETCONFIG,/* messag-id */
				new Byte[]
				{
					PREFERED_VALUE,			//Attribute
					favParam
				}); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			for(int i = 0; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				stop(ReturnCode.SUCCESS);
				return (msg.Data[2] == 0x06);
			}

			stop(ReturnCode.TIMEOUT);
			return false; 
		}

		/// <summary>
		/// Runs on the outgoing message before sending, so it relies on each method setting
		/// receiver first.
		/// </summary>
		protected override bool isMyMessage(LnMessage msg)  
		{
			return ( (msg.Sender == node.NodeType) && //meine NodeType?
				(msg.Receiver == receiver) && 		//From receiver
				(msg.MsgId == LN_GDA_SETCONFIG) );  //And msgId = 0x37
		}
	}
}
