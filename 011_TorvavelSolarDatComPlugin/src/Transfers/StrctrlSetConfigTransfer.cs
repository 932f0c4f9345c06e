/*
 * Writes one configuration setting of a sensor element at the fixed receiver 0x03 using message
 * 0x5C. Each public method builds a payload of sub number, a setting selector (0x10 lines, 0x11
 * limit, 0x12 deviation, 0x13 ultrasonic) and the value. It sends the request once, waits up to
 * five TIME_OUT periods for a reply and returns true only if a specific reply byte equals 0x06. In
 * every method the checked index equals the length of the payload sent. A missing reply stops with
 * CommFailed and returns false, and a reply with any other byte stops with Complete but also
 * returns false.
 */
using System;
using System.Text;
using Torvavel.LocalNetV3.Shared;
using Convert = System.Convert;
using Torvavel.Solar.DatCom.Plugin;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Diese Klasse stellt ein LN-Modul zum Setzen der Konfiguration der Sensorelemente zur Verfügung
    /// </summary>
    public class StrctrlSetConfigTransfer : LnTransfer
    {
        #region constants
        private const byte LN_STRCTRL_SET_CONFIG = 0x5C;
        private const byte NO_OF_LINES = 0x10;
        private const byte LIMIT = 0x11;
        private const byte MAX_DEVIATION = 0x12;
        private const byte ULTRASONIC_SIGNAL = 0x13;
        private const int TIME_OUT = 10000, AMOUNT_OF_TRIES = 5;

        private const byte receiver = 0x03;

        #endregion





        public StrctrlSetConfigTransfer(LnNode node)
            : base(node)
        {
        }



        /// <summary>
        /// lines must hold at least five entries, since only the first five are sent; a shorter
        /// array throws IndexOutOfRangeException while the message is being built.
        /// </summary>
        public bool StartStrctrlLinesSetconfig(byte subNT, byte[] lines)
        {
            start();

            //Erstelle Nachricht
            LnMessage nachricht = new LnMessage(node.NodeType, receiver, LN_STRCTRL_SET_CONFIG, new byte[] { subNT, NO_OF_LINES, lines[0], lines[1], lines[2], lines[3], lines[4] });
            if (isMyMessage(nachricht))
                send(nachricht);


            LnMessage respons = null;
            for (byte i = 0; (respons == null) && (i < AMOUNT_OF_TRIES); i++)
            {
                respons = msgQueue.Dequeue(TIME_OUT);
            }
            if (respons != null)
            {
                stop(ReturnCode.Complete);

                // The request payload is 7 bytes long, and the reply byte at index 7 is the one
                // checked.
                return respons.Data[7] == 0x06;
            }
            else
            {
                stop(ReturnCode.CommFailed);

                return false;
            }

        }

        public bool StartStrctrlLimitSetconfig(byte subNT, Int16 limit)
        {
            // GetBytes follows host byte order; on a little-endian host bt[1] is the high byte, so
            // a limit of 500 (0x01F4) is sent as 0x01, 0xF4.
            byte[] bt = BitConverter.GetBytes(limit);

            start();

            //Erstelle Nachricht
            LnMessage nachricht = new LnMessage(node.NodeType, receiver, LN_STRCTRL_SET_CONFIG, new byte[] { subNT, LIMIT, bt[1], bt[0] });
            if (isMyMessage(nachricht))
                send(nachricht);


            LnMessage respons = null;
            for (byte i = 0; (respons == null) && (i < AMOUNT_OF_TRIES); i++)
            {
                respons = msgQueue.Dequeue(TIME_OUT);
            }
            if (respons != null)
            {
                stop(ReturnCode.Complete);

                return respons.Data[4] == 0x06;
            }
            else
            {
                stop(ReturnCode.CommFailed);

                return false;
            }

        }


        /// <summary>
        /// Convert.ToByte throws an OverflowException for deviations outside 0 to 255 while the
        /// message is being built.
        /// </summary>
        public bool StartStrctrlMaxDeviationSetconfig(byte subNT, int deviation)
        {

            start();

            //Erstelle Nachricht
            LnMessage nachricht = new LnMessage(node.NodeType, receiver, LN_STRCTRL_SET_CONFIG, new byte[] { subNT, MAX_DEVIATION, Convert.ToByte(deviation) });
            if (isMyMessage(nachricht))
                send(nachricht);


            LnMessage respons = null;
            for (byte i = 0; (respons == null) && (i < AMOUNT_OF_TRIES); i++)
            {
                respons = msgQueue.Dequeue(TIME_OUT);
            }
            if (respons != null)
            {
                stop(ReturnCode.Complete);

                return respons.Data[3] == 0x06;
            }
            else
            {
                stop(ReturnCode.CommFailed);

                return false;
            }
        }


        /// <summary>
        /// The flag is sent as a single byte, 1 for true and 0 for false.
        /// </summary>
        public bool StartStrctrlUltrasonicSetconfig(byte subNT, bool ultrasonic)
        {
            byte temp = 0;
            if (ultrasonic)
                temp = 1;

            start();

            //Erstelle Nachricht
            LnMessage nachricht = new LnMessage(node.NodeType, receiver, LN_STRCTRL_SET_CONFIG, new byte[] { subNT, ULTRASONIC_SIGNAL, (byte)temp });
            if (isMyMessage(nachricht))
                send(nachricht);


            LnMessage respons = null;
            for (byte i = 0; (respons == null) && (i < AMOUNT_OF_TRIES); i++)
            {
                respons = msgQueue.Dequeue(TIME_OUT);
            }
            if (respons != null)
            {
                stop(ReturnCode.Complete);

                return respons.Data[3] == 0x06;
            }
            else
            {
                stop(ReturnCode.CommFailed);

                return false;
            }
        }




        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_STRCTRL_SET_CONFIG);
        }
    }
}
