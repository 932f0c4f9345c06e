using System;
using System.Collections;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// IgWrCommand-Transfer class description
    /// </summary>
    public class IgWrCommandTransfer : LnTransfer
    {
        #region protocol constants

        private const byte cLN_SCC_ACTION_CONFIRM_WARNING = 0x01;
        private const byte cLN_SCC_ACTION_ENTER_STANDBY = 0x02;
        private const byte cLN_SCC_ACTION_LEAVE_STANDBY = 0x03;
        private const byte cLN_SCC_ACTION_ENABLE_ENS = 0x04;
        private const byte cLN_SCC_ACTION_DISABLE_ENS = 0x05;
        private const byte cLN_SCC_ACTION_MINMAX_RESET = 0x06;
        private const byte cLN_SCC_ACTION_RESET_IGCTRL = 0x07;
        private const byte cLN_SCC_ACTION_ERRCNT_RESET = 0x08;
        private const byte cLN_SCC_ACTION_SIGCARD_SET_ALARM = 0x09;
        /// <summary>
        /// The action codes are not contiguous in decimal: after 0x09 the next code is 0x10, which
        /// is 16.
        /// </summary>
        private const byte cLN_SCC_ACTION_SIGCARD_RESET_ALARM = 0x10;
        private const byte cLN_SCC_ACTION_ENABLE_VSR = 0x11;
        private const byte cLN_SCC_ACTION_DISABLE_VSR = 0x12;

        private const byte LN_WR_COMMAND = 0x37;
        /// <summary>
        /// The command is sent to receiver 0 and aims at the inverters through the bit masks in the
        /// data, not through the receiver field.
        /// </summary>
        private const byte receiver = 0x00;
        /// <summary>
        /// defines message offset for inverter messages
        /// </summary>
        private const byte NT_INVERTER_MIN = 0x60;
        #endregion

        #region protocol variables
        /// <summary>
        /// Mask bytes for inverter offsets 0 to 31, in groups of eight: B1D4 for 0–7, B1D3 for
        /// 8–15, B1D2 for 16–23 and B1D1 for 24–31.
        /// </summary>
        private int B1D4;
        private int B1D3;
        private int B1D2;
        private int B1D1;

        /// <summary>
        /// Mask bytes for offsets 32 to 103: B2D9 for 32–39, and so on down to B2D1 for 96–103.
        /// </summary>
        private int B2D9;
        private int B2D8;
        private int B2D7;
        private int B2D6;
        private int B2D5;
        private int B2D4;
        private int B2D3;
        private int B2D2;
        private int B2D1;
        #endregion

        /// <summary>
        /// The random number used for the previous command. The next one is made to differ from it.
        /// </summary>
        private int oldRandom = 1;
        #region "constructor and destructor"
        /// <summary>
        /// Initializes a new instance of the <see cref="IgWrCommandTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public IgWrCommandTransfer(LnNode node)
            : base(node)
        {
            
        }
        #endregion

        #region "private methods "
        /// <summary>
        /// Creates the receivers.
        /// </summary>
        /// <param name="receivers">The receivers.</param>
        private void CreateReceivers(ArrayList receivers)
        {
            int tmpModulo, tmpCalc;
            B1D4 = B1D3 = B1D2 = B1D1 = 0;
            B2D9 = B2D8 = B2D7 = B2D6 = B2D5 = B2D4 = B2D3 = B2D2 = B2D1 = 0;

            foreach (LnNodeInfo node_info in receivers)
            {
                // The offset from the first inverter type picks the byte, and offset mod 8 picks
                // the bit. For example, node type 0x6A gives offset 10, so bit 2 of B1D3 is set by
                // adding 4.
                tmpCalc = node_info.NodeType - NT_INVERTER_MIN;
                tmpModulo = tmpCalc % 8;
                if (tmpCalc < 8)
                {
                    // Bits are added, not ORed. The fields are cleared at the start of each call, so
                    // each bit is only correct while it has not already been set.
                    B1D4 = B1D4 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 8) && (tmpCalc < 16))
                {
                    B1D3 = B1D3 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 16) && (tmpCalc < 24))
                {
                    B1D2 = B1D2 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 24) && (tmpCalc < 32))
                {
                    B1D1 = B1D1 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 32) && (tmpCalc < 40))
                {
                    B2D9 = B2D9 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 40) && (tmpCalc < 48))
                {
                    B2D8 = B2D8 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 48) && (tmpCalc < 56))
                {
                    B2D7 = B2D7 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 56) && (tmpCalc < 64))
                {
                    B2D6 = B2D6 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 64) && (tmpCalc < 72))
                {
                    B2D5 = B2D5 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 72) && (tmpCalc < 80))
                {
                    B2D4 = B2D4 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 80) && (tmpCalc < 88))
                {
                    B2D3 = B2D3 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 88) && (tmpCalc < 96))
                {
                    B2D2 = B2D2 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
                else if ((tmpCalc >= 96) && (tmpCalc < 104))
                {
                    // Offsets of 104 or more, and node types below 0x60, set no bit at all.
                    B2D1 = B2D1 + Convert.ToInt16(Math.Pow(2, tmpModulo));
                }
            }
        }
        /// <summary>
        /// Get a Random Number.
        /// </summary>
        /// <returns>A Random Number</returns>
        private int GetRandomNumber()
        {
            Random tmpRandom = new Random();
            // The upper bound is exclusive, so the result is 0 to 126.
            int tmpInt = tmpRandom.Next(0x00, 0x7F);
            // Keeps the number different from the previous command's. A repeat is moved up by one.
            if (oldRandom == tmpInt)
            {
                if (tmpInt < 0x7F)
                {
                    tmpInt = tmpInt + 1;
                }
                else
                {
                    tmpInt = tmpInt - 1;
                }
            }
            return tmpInt;
        }
        #endregion

        #region "public methods "
        /// <summary>
        /// starts Transfer - Confirm Warning.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionConfirmWarning(ArrayList receivers)
        {
            
            return StartWrCommand(receivers, cLN_SCC_ACTION_CONFIRM_WARNING);
        }

        /// <summary>
        /// starts Transfer - Enter Standby.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionEnterStandby(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_ENTER_STANDBY);
        }

        /// <summary>
        /// starts Transfer - Leave Standby.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionLeaveStandby(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_LEAVE_STANDBY);
        }

        /// <summary>
        /// starts Transfer - Enable ENS.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionEnableENS(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_ENABLE_ENS);
        }

        /// <summary>
        /// starts Transfer - Disable ENS.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionDisableENS(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_DISABLE_ENS);
        }

        /// <summary>
        /// starts Transfer - Minmax Reset.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionMinMaxReset(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_MINMAX_RESET);
        }

        /// <summary>
        /// starts Transfer - Reset IG control.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionResetIgCtrl(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_RESET_IGCTRL);
        }

        /// <summary>
        /// starts Transfer - ERRCNT Reset.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionErrcntReset(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_ERRCNT_RESET);
        }

        /// <summary>
        /// starts Transfer - sigcard set alarm.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionSigCardSetAlarm(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_SIGCARD_SET_ALARM);
        }

        /// <summary>
        /// starts Transfer - sigcard reset alarm.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionSigCardResetAlarm(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_SIGCARD_RESET_ALARM);
        }

        /// <summary>
        /// starts Transfer - enable vsr.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionEnableVSR(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_ENABLE_VSR);
        }

        /// <summary>
        /// starts Transfer - disable vsr.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        public bool StartIgActionDisableVSR(ArrayList receivers)
        {
            return StartWrCommand(receivers, cLN_SCC_ACTION_DISABLE_VSR);
        }
        #endregion

        /// <summary>
        /// Starts Transfer - Standard WR-Command-Transfer.
        /// </summary>
        /// <param name="receivers">a arraylist including the receivers.</param>
        /// <param name="command">the protocol command.</param>
        private bool StartWrCommand(ArrayList receivers, byte command)
        {
            // The same random number tags both messages. The second one adds 128 and so has bit 7
            // set, which tells the two frames apart; the largest value is 126 + 128 = 254, which
            // still fits in a byte.
            int tmpRandomInt = GetRandomNumber();

            byte[] bDataStream1 = new byte[10];
            byte[] bDataStream2 = new byte[10];
            // The masks must be built before they are copied into the two data streams.
            CreateReceivers(receivers);

            bDataStream1[0] = Convert.ToByte(tmpRandomInt);
            bDataStream1[1] = Convert.ToByte(B1D1);
            bDataStream1[2] = Convert.ToByte(B1D2);
            bDataStream1[3] = Convert.ToByte(B1D3);
            bDataStream1[4] = Convert.ToByte(B1D4);
            // Bytes 6 to 9 of the first stream stay 0.
            bDataStream1[5] = command;

            bDataStream2[0] = Convert.ToByte(tmpRandomInt + 128);
            // The second stream carries the masks for the higher offsets, starting with B2D1 for
            // offsets 96–103.
            bDataStream2[1] = Convert.ToByte(B2D1);
            bDataStream2[2] = Convert.ToByte(B2D2);
            bDataStream2[3] = Convert.ToByte(B2D3);
            bDataStream2[4] = Convert.ToByte(B2D4);
            bDataStream2[5] = Convert.ToByte(B2D5);
            bDataStream2[6] = Convert.ToByte(B2D6);
            bDataStream2[7] = Convert.ToByte(B2D7);
            bDataStream2[8] = Convert.ToByte(B2D8);
            bDataStream2[9] = Convert.ToByte(B2D9);
            // Started before sending, so that both answers are queued for the waits below.
            start();

            LnMessage msg1 = new LnMessage(node.NodeType, receiver, LN_WR_COMMAND, bDataStream1);
            if (isMyMessage(msg1))
            {
                send(msg1);
            }
            LnMessage msg2 = new LnMessage(node.NodeType, receiver, LN_WR_COMMAND, bDataStream2);
            if (isMyMessage(msg2))
            {
                send(msg2);
            }
            LnMessage tmpLnMess1 = null;
            LnMessage tmpLnMess2 = null;

            int i;
            // Two answers are expected. Each may take up to five 10-second waits.
            for (i = 0; tmpLnMess1 == null && i < 5; i++)
            {
                tmpLnMess1 = msgQueue.Dequeue(10000);
            }
            for (i = 0; tmpLnMess2 == null && i < 5; i++)
            {
                tmpLnMess2 = msgQueue.Dequeue(10000);
            }
            // Stored whatever the outcome, so that the next command uses a different number.
            oldRandom = tmpRandomInt;
            // Success depends on both answers passing GeneralMethods.CheckCorrectnessOfTheAnswers.
            // When either one is missing, this is reported as RETURN_NO_ANSWER.
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(tmpLnMess1, tmpLnMess2))
                {
                    stop(ReturnCode.RETURN_OK);
                    return true;
                }
                else
                {
                    stop(ReturnCode.RETURN_NO_ANSWER);
                    return false;
                }
        }

        #region "private methods "
        /// <summary>
        /// By the user activated transfer: checks whether msg-parameter is a answer to send message.
        /// </summary>
        /// <param name="msg">the message</param>
        /// <returns>true, if msg matches the transfermessage</returns>
        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_WR_COMMAND);
        }
        #endregion
    }
}
