/*
 * Starts a bus search for sensor elements at a given receiver and collects the sub numbers
 * reported back. After message 0x5A is sent, the first reply is parsed with
 * GeneralMethods.GetSubNTs(3, ...) and each follow-up with GetSubNTs(1, ...). Parsing continues as
 * long as the previous reply had exactly 10 data bytes.
 */
using System;
using System.Collections.Generic;

using Torvavel.LocalNetV3.Shared;

using System.Collections;

using Torvavel.Solar.DatCom.Plugin;



namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Diese Klasse repräsentiert die Datenübertragung, welche zum Start der Suche der Sensorelemente gebraucht wird.
    /// </summary>
    public class StrctrlBusinitTransfer : LnTransfer
    {
        #region constants

        private const byte LN_STRCTRL_BUSINIT = 0x5A;
        private const int TIME_OUT = 10000, AMOUNT_OF_TRIES = 5;
        private byte receiver;

        #endregion

        public StrctrlBusinitTransfer(LnNode node)
            : base(node)
        {
        }



        public ArrayList StartStrctrlBusinit(byte rec)
        {
            receiver = rec;
            
            // Returned empty when no first reply arrives.
            ArrayList sensorigeGeraete = new ArrayList();

            start();

            //Erstelle Nachricht
            LnMessage nachricht = new LnMessage(node.NodeType, receiver, LN_STRCTRL_BUSINIT, new byte[] { 0x00, node.NodeType, 0x00 });

            if (isMyMessage(nachricht))
                send(nachricht);

            LnMessage respons = null;
            for (byte i = 0; (respons == null) && (i < AMOUNT_OF_TRIES); i++)
            {
                respons = msgQueue.Dequeue(TIME_OUT);
            }

            if (respons != null)
            {
                sensorigeGeraete = GeneralMethods.GetSubNTs(3, respons);

                Int32 len = respons.Data.Count;

                // A 10-byte reply means more replies follow: replies of 10, 10 and 6 bytes give
                // three parses, and the loop ends after the third. Each follow-up wait gets a
                // single TIME_OUT with no retries, and a timeout ends the loop but still stops
                // with Complete.
                while (len == 10)
                {
                    respons = msgQueue.Dequeue(TIME_OUT);
                    if (respons != null)
                    {
                        sensorigeGeraete.AddRange(GeneralMethods.GetSubNTs(1, respons));
                        len = respons.Data.Count;
                    }
                    else
                        break;
                }
                stop(ReturnCode.Complete);
            }
            else
                stop(ReturnCode.CommFailed);

            return sensorigeGeraete;
        }





        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_STRCTRL_BUSINIT);
        }
    }
}
