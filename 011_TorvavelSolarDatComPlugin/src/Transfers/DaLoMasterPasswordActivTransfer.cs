/*
 * Asks the master node whether it is in password mode by sending message 57 with an empty payload
 * to receiver 1, then reads the first data byte of the reply as a boolean.
 * StartDaLoMasterPasswordActiv wraps the exchange in start() and stop() and waits for a reply that
 * matches isMyMessage.
 */
using System;
using Torvavel.LocalNetV3.Shared;


namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Diese Klasse stellt ein LN-Modul zum Ueberpruefen ob sich der Master im Passwortmodus bzw. normalem Modus befindet
    /// </summary>
    public class DaLoMasterPasswordActivTransfer : LnTransfer
    {
        #region constants

        private const byte receiver = 1;
        private const byte LN_PASSWORD_ACTIV = 57;
        private const int TIME_OUT = 10000, AMOUNT_OF_TRIES = 5;

        #endregion


        public DaLoMasterPasswordActivTransfer(LnNode node)
            : base(node)
        {
        }



        public bool StartDaLoMasterPasswordActiv()
        {
            start();
            bool result;

            //Erstelle Nachricht
            LnMessage msg = new LnMessage(node.NodeType, receiver, LN_PASSWORD_ACTIV, new byte[0]);
            if (isMyMessage(msg))
                send(msg);


            LnMessage respons = null;
            // The request goes out only once; the loop just waits again, up to five TIME_OUT
            // periods in all, until a reply arrives.
            for (byte i = 0; (respons == null) && (i < AMOUNT_OF_TRIES); i++)
            {
                respons = msgQueue.Dequeue(TIME_OUT);
            }
            if (respons != null)
            {
                stop(ReturnCode.Complete);
                // Any nonzero byte reads as true. A missing reply also returns false, and only the
                // CommFailed stop code tells the two cases apart.
                result = Convert.ToBoolean(respons.Data[0]);
            }
            else
            {
                stop(ReturnCode.CommFailed);
                result = false;
            }
            return result;
        }


        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == node.NodeType) && (msg.MsgId == LN_PASSWORD_ACTIV) && (msg.Receiver == receiver);
        }


    }
}
