/*
 * Requests data from a receiver with message id 0x33 and flattens the reply and its follow-up
 * messages into one ArrayList of payload bytes. The first reply sets how many follow-ups to read
 * and where its own payload starts. Each wait polls the queue with a 10000 timeout, and stop()
 * records SUCCESS or TIMEOUT.
 */
using Torvavel.LocalNetV3.Shared;
using System.Collections;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
	public class IgGetWrdataAktuellTransfer : LnTransfer
	{
		private const byte	LN_GET_WRDATA_AKTUELL = 0x33;

		private byte 		receiver;
        
		public IgGetWrdataAktuellTransfer(LnNode node) : base(node){}

		public ArrayList StartIgGetWrdataAktuell(byte rec, byte[] attributes) 
		{
			receiver = rec;
            
			ArrayList retList = new ArrayList();

			start();

			LnMessage msgout = new LnMessage(
				node.NodeType,	/* sender */
				receiver,			/* receiver */
				LN_GET_WRDATA_AKTUELL,/* messag-id */
				attributes); 
        
			if (isMyMessage(msgout)) 
			{
				send(msgout);
			}

			LnMessage msg = null;

			// i runs from 1 to 4, so the first reply gets four tries, one fewer than each
			// follow-up.
			for(int i = 1; msg == null && i < 5; i++)
				msg = (LnMessage)msgQueue.Dequeue(10000);
		
			if(msg != null)
			{
				int offset;

				byte atPos = (byte)msg.Data[1];
				// When the high bit of Data[1] is set, the offset is 6 and copying begins at index
				// 7; otherwise it begins at index 5.
				if ((atPos & 0x80) == 0x80)
					offset = 6;
				else
					offset = 4;

				for(int i = offset+1; i < msg.Data.Count; i++)
					retList.Add(msg.Data[i]);

				// The follow-up count is Data[0] divided by 0x10, so 0x35 gives 3 follow-ups.
				LnMessage[] lnMsgBuffer = new LnMessage[msg.Data[0]/0x10];
				for(int j = 0; j<lnMsgBuffer.Length;j++)
				{
					// A follow-up that never arrives leaves a null entry, and the transfer then
					// ends with a timeout, returning the data collected so far.
					for(int i = 0; lnMsgBuffer[j] == null && i < 5; i++)
						lnMsgBuffer[j] = (LnMessage)msgQueue.Dequeue(10000);

					if (lnMsgBuffer[j] == null)
					{
						stop(ReturnCode.TIMEOUT);
						return retList;
					}
					
					// Follow-ups drop only their first byte.
					for(int i = 1; i < lnMsgBuffer[j].Data.Count; i++)
						retList.Add(lnMsgBuffer[j].Data[i]);
				}

				stop(ReturnCode.SUCCESS);
			}
			else
				stop(ReturnCode.TIMEOUT); 
			return retList;
		}

		protected override bool isMyMessage(LnMessage msg)  
		{
			return ((msg.Sender == node.NodeType) && //meine NodeType?
				(msg.Receiver == receiver) && 		//From receiver
				(msg.MsgId == LN_GET_WRDATA_AKTUELL) );  //And msgId = 0x33
		}
	}
}
