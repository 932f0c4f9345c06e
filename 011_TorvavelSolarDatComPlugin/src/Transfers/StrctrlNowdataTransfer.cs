/*
 * Reads up to five current values for a sub node type from node type 3, using message id 99. The
 * values are 16-bit big-endian numbers spread over one reply and an optional second one.
 */
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    public class StrctrlNowdataTransfer : LnTransfer
    {
        private const byte LN_STRCTRL_GET_NOWDATA = 99;
        /// <summary>
        /// Destination NodeTpye: 3
        /// </summary>
        private const byte receiver = 3;

        /// <summary>
        /// Initializes a new instance of the StrctrlNowdataTransfer class.
        /// </summary>
        /// <param name="node"></param>
        public StrctrlNowdataTransfer(LnNode node)
            : base(node)
        {
        }

        #region Interface Methods
        /// <summary>
        /// gets strctrl now data for a given subNT
        /// </summary>
        public int[] StartStrctrlNowdata(byte subNT)
        {
            // Slots that are not filled stay -1, and on a timeout all five slots stay -1.
            int[] nowdata = new int[5] { -1, -1, -1, -1, -1};
            start();
            LnMessage tx = new LnMessage(node.NodeType, receiver, LN_STRCTRL_GET_NOWDATA, new byte[] { (byte)subNT });
            if (isMyMessage(tx))
            { send(tx); }

            LnMessage rx = null;
            for (byte i = 0; rx == null && i < 5; i++)
            {
                rx = msgQueue.Dequeue(10 * 1000);
            }

            if (rx != null)
            {
                LnMessage rxAd = null;
                // The second message is waited for over up to five Dequeue calls. If none comes,
                // only the first message's values are kept.
                for (byte i = 0; rxAd == null && i < 5; i++)
                {
                    rxAd = msgQueue.Dequeue(10 * 1000);
                }

                int counter = 0;
                // Data[0] and Data[1] are skipped, and each later pair gives high*256+low. For
                // example, an eight-byte message fills three slots from Data[2] to Data[7].
                for(int i= 2; i < rx.Data.Count; i=i+2)
                {
                    nowdata[counter] = rx.Data[i] * 256 + rx.Data[i + 1];
                    counter++;
                }

                if (rxAd != null)
                {

                    // Filling continues from where the first message stopped, so the two messages
                    // together must hold at most five pairs.
                    for (int i = 2; i < rxAd.Data.Count; i = i + 2)
                    {
                        nowdata[counter] = rxAd.Data[i] * 256 + rxAd.Data[i + 1];
                        counter++;
                    }
                }
                stop(ReturnCode.RC_OK);
                return nowdata;
            }
            else
            {
                // error
                stop(ReturnCode.RC_Error);
                return nowdata;
            }
        }
        #endregion

        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == node.NodeType
                && msg.Receiver == receiver
                && msg.MsgId == LN_STRCTRL_GET_NOWDATA;
        }
    }
}
