/*
 * Sends configuration-write requests to a chosen set of inverters and reports whether both answers
 * came back as expected. Each public Start method follows the same path: it draws a sequence
 * number and turns the receiver list into thirteen 8-bit bitmaps held in instance fields. It then
 * fills two 10-byte payloads: the first holds the number, four bitmap bytes, a setting code and up
 * to four parameter bytes; the second holds the number plus 128 and nine more bitmap bytes. Both
 * frames are sent with id 0x38 to address 0x00, two answers are taken from msgQueue, and the
 * transfer is closed with stop. The bitmap fields and the last sequence number live on the
 * instance, and each Start call overwrites them.
 */
using System;
using System.Collections;
using System.Text;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// this transfer sets all configurationsettings available
    /// </summary>
    public class IgSetconfigTransfer : LnTransfer
    {

        #region Constants

        /// <summary>
        /// Message id written into both request frames; isMyMessage also compares against this
        /// value, so the two must stay the same.
        /// </summary>
        private const byte LN_WR_SETCONFIG = 0x38;

        /// <summary>
        /// Setting codes written into byte 5 of the first payload. Each Start method writes one of
        /// them, which tells the receiver how bytes 6 to 9 are to be read.
        /// </summary>
        private const byte cLN_SCC_SET_SMS_MODE = 1;
        private const byte cLN_SCC_SET_BL_MODE = 2;
        private const byte cLN_SCC_SET_CUR_FAKTOR = 3;
        private const byte cLN_SCC_SET_CUR_NAME = 4;
        private const byte cLN_SCC_SET_DC_CFG = 5;
        private const byte cLN_SCC_SET_AC_FREQ_CFG = 6;
        private const byte cLN_SCC_SET_AC_VOLT_CFG = 7;
        private const byte cLN_SCC_SET_AC_GRID_MONITOR_TIME = 8;
        private const byte cLN_SCC_SET_SK_CFG_IRRADIATION = 9;
        private const byte cLN_SCC_SET_SK_CFG_PANEL_TEMP = 10;
        private const byte cLN_SCC_SET_SK_CFG_ENV_TEMP = 11;
        private const byte cLN_SCC_SET_SK_CFG_ENERGY_MEAS = 12;
        private const byte cLN_SCC_SET_ENS_AC_FREQ_CFG = 13;
        private const byte cLN_SCC_SET_ENS_AC_VOLT_CFG = 14;
        private const byte cLN_SCC_SET_ENS_DELTA_IMP = 15;
        private const byte cLN_SCC_SET_MST_SEL_CFG = 16;
        private const byte cLN_SCC_SET_ISO_WARNING_CFG = 17;
        /// <summary>
        /// This code does not continue the 1 to 17 run; it is 0x30 (48), and it is what
        /// StartIgAcGridMonitorTimeReconnect writes into byte 5.
        /// </summary>
        private const byte cLN_SCC_SET_AC_GRID_MONITOR_TIME_RECONNECT = 0x30;

        /// <summary>
        /// Destination address of both request frames. isMyMessage tests msg.Receiver against the
        /// literal 0x00 rather than this constant, so changing only this value would make the send
        /// guards turn down every request.
        /// </summary>
        const byte receiver = 0x00;

        /// <summary>
        /// Base subtracted from each receiver's NodeType in CreateReceivers. NodeType 96 maps to
        /// bit 0 of B1D4, and node types 96 to 199 (offsets 0 to 103) cover all thirteen bitmap
        /// fields.
        /// </summary>
        const byte NT_INVERTER_MIN = 96;

        #endregion

        /// <summary>
        /// Receiver bitmaps, each covering eight consecutive offsets (NodeType minus 96): B1D4 0-7,
        /// B1D3 8-15, B1D2 16-23, B1D1 24-31, then B2D9 32-39 down to B2D1 96-103. The B1 fields go
        /// into bytes 1 to 4 of the first payload and the B2 fields into bytes 1 to 9 of the
        /// second, with the highest offset group written first.
        /// </summary>
        int B1D4, B1D3, B1D2, B1D1, B2D9, B2D8, B2D7, B2D6, B2D5, B2D4, B2D3, B2D2, B2D1;
        /// <summary>
        /// Sequence number of the previous Start call, written only after that call has waited for
        /// its answers. GetRandomNumber steers away from it, so two calls in a row never send the
        /// same number. Because it starts at 1, the first call never uses 1.
        /// </summary>
        int oldRandom = 1;

        /// <summary>
        /// Constructor, calls constructor of LnTransfer
        /// </summary>
        /// <param name="node">an LnNode</param>
        public IgSetconfigTransfer(LnNode node)
            : base(node)
        {
        }

        #region Functions

        /// <summary>
        /// Set the until now unknown receivers of the message, this is done by setting byte in the current ig send command
        /// </summary>
        /// <param name="receivers">an ArrayList containing the inverters that have to receive the message with the current ig command</param>
        private void CreateReceivers(ArrayList receivers)
        {
            // count is the bit position inside a group and wert is the offset of the node type
            // from NT_INVERTER_MIN.
            int count, wert;
            // The fields are cleared because bits are added with +=. Without the reset, receivers
            // from an earlier call would still be addressed. With an empty list, every bitmap
            // stays 0 and the frames are still built and sent.
            B1D4 = B1D3 = B1D2 = B1D1 = 0;
            B2D9 = B2D8 = B2D7 = B2D6 = B2D5 = B2D4 = B2D3 = B2D2 = B2D1 = 0;
            // Every element is cast to LnNodeInfo by the foreach. A null list throws before
            // anything is sent, and so does an element of another type.
            foreach (LnNodeInfo nodeinfo in receivers)
            {
                // Example: NodeType 105 gives wert 9, count 9 % 8 = 1, and the branch for 8 to 15
                // adds 2^1 = 2 to B1D3.
                wert = nodeinfo.NodeType - NT_INVERTER_MIN;
                // Picks the bit inside the group of eight. Together with the branch below, this
                // places offset n at bit n % 8 of the field for group n / 8.
                count = wert % 8;
                // Each branch chooses the field for one block of eight offsets and adds the bit
                // for count. Math.Pow returns an exact double for 2^0 to 2^7, so Convert.ToInt16
                // gives 1 to 128. An offset of 104 or more matches no branch, so such a node is
                // not addressed at all.
                if (wert < 8)  // B1_d4
                    B1D4 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 8 && wert < 16)  // B1_d3
                    B1D3 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 16 && wert < 24)  // B1_d2
                    B1D2 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 24 && wert < 32)  // B1_d1
                    B1D1 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 32 && wert < 40)  // B2_d9
                    B2D9 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 40 && wert < 48)  // B2_d8
                    B2D8 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 48 && wert < 56)  // B2_d7
                    B2D7 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 56 && wert < 64)  // B2_d6
                    B2D6 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 64 && wert < 72)  // B2_d5
                    B2D5 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 72 && wert < 80)  // B2_d4
                    B2D4 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 80 && wert < 88)  // B2_d3
                    B2D3 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 88 && wert < 96)  // B2_d2
                    B2D2 += Convert.ToInt16(Math.Pow(2, count));
                else if (wert >= 96 && wert < 104)  // B2_d1
                    B2D1 += Convert.ToInt16(Math.Pow(2, count));
            }
        }

        /// <summary>
        /// Get a random number between 0 and 127 that differs from the previous random number
        /// </summary>
        /// <returns>a random int number between 0 and 127 that differs from the number before</returns>
        private int GetRandomNumber()
        {
            // A fresh Random is created on every call. The callers in this file only depend on the
            // result being in 0..127 and being different from oldRandom, and the check below
            // enforces that second property, not the generator.
            Random r = new Random();
            // Next treats its upper bound as exclusive, so ret is in 0..126 at this point.
            int ret = r.Next(0, 127);
            // A repeat is moved up by one. For example, oldRandom 42 and a draw of 42 return 43.
            // Since the draw is at most 126, the incremented value is still at most 127.
            if (oldRandom == ret)
            {
                if (ret < 127)
                    ret++;
                else
                    ret--;
            }
            // The result has to stay at or below 127. Callers put it in byte 0 of the first frame
            // and add 128 for the second frame, and Convert.ToByte throws OverflowException for
            // 256 or more.
            return ret;
        }

        #endregion

        #region Start methods for the member function of the inverter

        /// <summary>
        /// Set the MST_SEL_CFG on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgMstSelCfg(ArrayList receivers, byte manMaster, byte ps)
        {
            // The number is drawn before anything else, but oldRandom is only updated after both
            // answers have been waited for. If an exception occurs earlier, the previous number
            // stays recorded.
            int r = GetRandomNumber();
            // New arrays start zeroed, so any byte a method does not set goes out as 0. Here bytes
            // 6 and 7 of the first payload stay 0.
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            // Must run before the payloads are filled, because it refreshes the shared B fields
            // from this call's receiver list.
            CreateReceivers(receivers);

            // Byte 0 of the first frame is the plain sequence number, in the range 0..127.
            content[0] = Convert.ToByte(r);
            // Bytes 1 to 4 hold B1D1, B1D2, B1D3 and B1D4 in that order, so offsets 24-31 come
            // first and 0-7 last. Example: a single receiver with NodeType 97 leaves bytes 1 to 3
            // at 0 and sets byte 4 to 0x02.
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Byte 5 carries the setting code, here 16.
            content[5] = cLN_SCC_SET_MST_SEL_CFG;
            // ps goes into byte 8 and manMaster into byte 9, which is the reverse of their order
            // in the parameter list.
            content[8] = ps;
            content[9] = manMaster;

            // The second frame repeats the sequence number with bit 7 set. For example, r = 5
            // gives 133 (0x85). The two frames of one request therefore have related but distinct
            // first bytes.
            content2[0] = Convert.ToByte(r + 128);
            // Bytes 1 to 9 carry B2D1 through B2D9, so offsets 96-103 come first and 32-39 last.
            // Example: NodeType 130 (offset 34, bit 2) sets byte 9 to 0x04.
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            // start() is called only after both payloads are complete. Any exception while
            // encoding receivers or parameters therefore happens before the transfer begins and
            // before anything is sent.
            start();
            // The sender is this node's own type, the receiver is 0x00 and the id is 0x38. These
            // are exactly the three values isMyMessage compares.
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            // The outgoing request is checked with isMyMessage before sending. It passes as long
            // as LnMessage reports the sender, receiver and id it was constructed with.
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            // The second frame is sent straight after the first, with no wait in between. Both
            // answers are collected afterwards.
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            // Both answers start as null. If one is still null after its loop, nothing arrived
            // within the attempts, and CheckCorrectnessOfTheAnswers then judges the pair.
            LnMessage answer1 = null;
            LnMessage answer2 = null;
            // Up to five Dequeue(10000) attempts, ending as soon as one returns a message.
            // Whatever message is dequeued first becomes answer1, whichever request it belongs to.
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            // answer2 is waited for in the same way only after answer1 is settled. The method can
            // therefore block for up to ten Dequeue(10000) timeouts in total.
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Recorded whether or not the answers are accepted, so the next call's GetRandomNumber
            // avoids this number either way.
            oldRandom = r;
            // The shared check alone decides the outcome. stop gets OK or ERROR, and the same
            // result is returned as a bool.
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the sms_state on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgSmsMode(ArrayList receivers, byte smsMode)
        {
            // Follows the same sequence as StartIgMstSelCfg; only the setting code and the
            // parameter bytes differ.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 1 in byte 5.
            content[5] = cLN_SCC_SET_SMS_MODE;
            // smsMode is the only parameter and goes into byte 9; bytes 6 to 8 stay 0 from the
            // array initialisation.
            content[9] = smsMode;

            // Same second-frame layout as every Start method: r + 128 followed by the nine B2
            // bitmaps.
            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            // Each normal return after this call first passes through stop, with OK or ERROR.
            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            // Each answer gets its own budget of five attempts. A late first answer does not
            // shorten the wait for the second.
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Updated before the outcome is known, so a failed call still changes which number the
            // next call avoids.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the warning_cfg on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgWarningCfg(ArrayList receivers, byte IsoWarning)
        {
            // The receiver encoding and frame order match the other Start methods.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 17 in byte 5.
            content[5] = cLN_SCC_SET_ISO_WARNING_CFG;
            // IsoWarning is copied unchanged into byte 9; bytes 6 to 8 stay 0.
            content[9] = IsoWarning;

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            // The transfer is started only now, after both 10-byte payloads exist.
            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The drawn number is kept for the next call only after both answer loops have
            // finished.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the ens_delta_imp on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgENSDeltaImp(ArrayList receivers, double DeltaImp)
        {
            // Same two-frame request as the other Start methods, with a single scaled parameter
            // byte.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 15 in byte 5.
            content[5] = cLN_SCC_SET_ENS_DELTA_IMP;
            // DeltaImp is scaled by 100 and rounded by Convert.ToByte (to nearest, halves to
            // even), so 0.25 becomes 25. Negative values, or values whose scaled result rounds
            // above 255 (anything above about 2.555), throw OverflowException. This happens before
            // start(), so nothing is sent and oldRandom is left unchanged.
            content[9] = Convert.ToByte(DeltaImp * 100d);

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            // As in every Start method, frames are only built here; the start, send and wait steps
            // that follow are identical across the methods.
            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The number recorded here is what GetRandomNumber avoids on the next call on this
            // instance.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the bl_mode on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgBlMode(ArrayList receivers, byte blMode)
        {
            // Same request pattern as the other Start methods, with one raw parameter byte.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 2 in byte 5.
            content[5] = cLN_SCC_SET_BL_MODE;
            // blMode goes into byte 9 unchanged; bytes 6 to 8 stay 0.
            content[9] = blMode;

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Stored regardless of the result of the check below.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the cur_faktor on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgCurFactor(ArrayList receivers, double curFactor)
        {
            // Same two-frame request pattern; this one carries a fixed marker byte and a 16-bit
            // scaled value.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];
            // curFactor is scaled by 100 and rounded to a UInt16, so 12.34 gives 1234. A negative
            // value, or one whose scaled result rounds above 65535, throws OverflowException here,
            // before the receivers are encoded or anything is sent.
            UInt16 cFactor = Convert.ToUInt16(curFactor * 100d);

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 3 in byte 5.
            content[5] = cLN_SCC_SET_CUR_FAKTOR;
            // Byte 7 is fixed at 1 for this setting and does not depend on curFactor.
            content[7] = 1;
            // On a little-endian host BitConverter.GetBytes returns the low byte first, so index 1
            // is the high byte and the value goes out high byte first. For example, 1234 = 0x04D2
            // gives byte 8 = 0x04 and byte 9 = 0xD2.
            content[8] = BitConverter.GetBytes(cFactor)[1];
            content[9] = BitConverter.GetBytes(cFactor)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The sequence number becomes the one to avoid next time, whatever the answers say.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the cur_name on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgCurName(ArrayList receivers, string curName)
        {
            // Same two-frame request pattern; the parameter here is three characters of text.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 4 in byte 5.
            content[5] = cLN_SCC_SET_CUR_NAME;
            // The first three ASCII bytes of curName fill bytes 6 to 8, and byte 9 stays 0. For
            // example, "EUR" gives 0x45, 0x55, 0x52. Characters after the third are dropped, and
            // Encoding.ASCII turns a non-ASCII character into '?'. A name shorter than three
            // characters throws IndexOutOfRangeException, and null throws ArgumentNullException,
            // in both cases before start().
            content[6] = Encoding.ASCII.GetBytes(curName)[0];
            content[7] = Encoding.ASCII.GetBytes(curName)[1];
            content[8] = Encoding.ASCII.GetBytes(curName)[2];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            // The transfer is started only after the text has been encoded, so a bad name never
            // leaves a transfer half started.
            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Recorded after both waits, as in the other Start methods.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the dc_cfg on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgDcCfg(ArrayList receivers, int dcVolt, bool mpp)
        {
            // Same two-frame request pattern; this one carries a flag byte and a 16-bit value.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 5 in byte 5.
            content[5] = cLN_SCC_SET_DC_CFG;
            // Byte 7 becomes 1 when mpp is true; otherwise it keeps its initial 0. Byte 6 always
            // stays 0.
            if (mpp)
                content[7] = 1;
            // Only the low 16 bits of dcVolt are sent, high byte first on a little-endian host.
            // For example, 300 (0x012C) gives byte 8 = 0x01 and byte 9 = 0x2C, while 70000
            // (0x11170) goes out as 0x1170 because the upper two bytes of the int are never read.
            // A negative value sends the low 16 bits of its two's-complement form.
            content[8] = BitConverter.GetBytes(dcVolt)[1];
            content[9] = BitConverter.GetBytes(dcVolt)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The number is kept for the next call's duplicate check.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the ac_freq_cfg on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgAcFreqCfg(ArrayList receivers, int FacMin, int FacMax)
        {
            // Same two-frame request pattern; this one carries two 16-bit limits.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 6 in byte 5.
            content[5] = cLN_SCC_SET_AC_FREQ_CFG;
            // FacMax fills bytes 6 and 7 and FacMin fills bytes 8 and 9, the opposite of the
            // parameter order. Each is the low 16 bits of the int, high byte first on a
            // little-endian host. For example, FacMax 5150 (0x141E) gives 0x14 and 0x1E. No check
            // is made that the minimum is below the maximum.
            content[6] = BitConverter.GetBytes(FacMax)[1];
            content[7] = BitConverter.GetBytes(FacMax)[0];
            content[8] = BitConverter.GetBytes(FacMin)[1];
            content[9] = BitConverter.GetBytes(FacMin)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Stored as the value to avoid, whatever the check returns.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the ens_ac_freq_cfg on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgENSAcFreqCfg(ArrayList receivers, int FacMin, int FacMax)
        {
            // Same two-frame request pattern as StartIgAcFreqCfg.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 13 in byte 5; the limit layout is the same as in StartIgAcFreqCfg.
            content[5] = cLN_SCC_SET_ENS_AC_FREQ_CFG;
            // Maximum first in bytes 6 and 7, then minimum in bytes 8 and 9, each truncated to its
            // low 16 bits.
            content[6] = BitConverter.GetBytes(FacMax)[1];
            content[7] = BitConverter.GetBytes(FacMax)[0];
            content[8] = BitConverter.GetBytes(FacMin)[1];
            content[9] = BitConverter.GetBytes(FacMin)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The number is recorded for the next call after both answer loops have finished.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the ac_volt_cfg on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgAcVoltCfg(ArrayList receivers, int UacMin, int UacMax)
        {
            // Same two-frame request pattern; this one carries two 16-bit limits.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 7 in byte 5.
            content[5] = cLN_SCC_SET_AC_VOLT_CFG;
            // UacMax fills bytes 6 and 7 and UacMin fills bytes 8 and 9, again maximum before
            // minimum. For example, UacMin 184 (0x00B8) gives byte 8 = 0x00 and byte 9 = 0xB8.
            // Values of 65536 or more lose their upper bits.
            content[6] = BitConverter.GetBytes(UacMax)[1];
            content[7] = BitConverter.GetBytes(UacMax)[0];
            content[8] = BitConverter.GetBytes(UacMin)[1];
            content[9] = BitConverter.GetBytes(UacMin)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Recorded regardless of the check's outcome.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the ens_ac_volt_cfg on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgENSAcVoltCfg(ArrayList receivers, int UacMin, int UacMax)
        {
            // Same two-frame request pattern as StartIgAcVoltCfg.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 14 in byte 5; the limit layout matches StartIgAcVoltCfg.
            content[5] = cLN_SCC_SET_ENS_AC_VOLT_CFG;
            // Maximum first in bytes 6 and 7, then minimum in bytes 8 and 9, each the low 16 bits
            // with the high byte first.
            content[6] = BitConverter.GetBytes(UacMax)[1];
            content[7] = BitConverter.GetBytes(UacMax)[0];
            content[8] = BitConverter.GetBytes(UacMin)[1];
            content[9] = BitConverter.GetBytes(UacMin)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The sequence number is stored only once both answers have been waited for.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the ac_grid_monitor_time_reconnect on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgAcGridMonitorTimeReconnect(ArrayList receivers, int StartupTime)
        {
            // Same two-frame request pattern; this one carries a single 16-bit value.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 0x30 (48) in byte 5.
            content[5] = cLN_SCC_SET_AC_GRID_MONITOR_TIME_RECONNECT;
            // Only bytes 8 and 9 carry StartupTime, as its low 16 bits with the high byte first;
            // bytes 6 and 7 stay 0. For example, 300 gives 0x01 and 0x2C.
            content[8] = BitConverter.GetBytes(StartupTime)[1];
            content[9] = BitConverter.GetBytes(StartupTime)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Recorded for the next call's duplicate check.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the ac_grid_monitor_time on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgAcGridMonitorTime(ArrayList receivers, int StartupTime)
        {
            // Same two-frame request pattern; this one carries a single 16-bit value.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 8 in byte 5; the layout matches StartIgAcGridMonitorTimeReconnect.
            content[5] = cLN_SCC_SET_AC_GRID_MONITOR_TIME;
            // StartupTime is truncated to its low 16 bits and written high byte first into bytes 8
            // and 9.
            content[8] = BitConverter.GetBytes(StartupTime)[1];
            content[9] = BitConverter.GetBytes(StartupTime)[0];

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The sequence number is kept even when the answers are rejected.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the sk_cfg_irradiation on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgSKCfgIrradiation(ArrayList receivers, byte SKNodeType, byte channel)
        {
            // Same two-frame request pattern; this one carries two raw bytes.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 9 in byte 5.
            content[5] = cLN_SCC_SET_SK_CFG_IRRADIATION;
            // channel goes into byte 8 and SKNodeType into byte 9, the reverse of the parameter
            // order; bytes 6 and 7 stay 0.
            content[8] = channel;
            content[9] = SKNodeType;

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Stored after both waits, as in every Start method.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the sk_cfg_panel_temp on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgSKCfgPanelTemp(ArrayList receivers, byte SKNodeType, byte channel)
        {
            // Same two-frame request pattern and parameter layout as StartIgSKCfgIrradiation.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 10 in byte 5.
            content[5] = cLN_SCC_SET_SK_CFG_PANEL_TEMP;
            // channel in byte 8 and SKNodeType in byte 9, copied unchanged.
            content[8] = channel;
            content[9] = SKNodeType;

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // The number is recorded for the next call.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the sk_cfg_env_temp on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgSKCfgEnvTemp(ArrayList receivers, byte SKNodeType, byte channel)
        {
            // Same two-frame request pattern and parameter layout as StartIgSKCfgIrradiation.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 11 in byte 5.
            content[5] = cLN_SCC_SET_SK_CFG_ENV_TEMP;
            // channel in byte 8 and SKNodeType in byte 9; bytes 6 and 7 stay 0.
            content[8] = channel;
            content[9] = SKNodeType;

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Stored whether the call succeeds or fails.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Set the sk_cfg_energy_meas on the inverter
        /// </summary>
        /// <param name="receivers">an ArrayList of LnNodeInfos, that will contain the previously selected inverters</param>
        /// <returns>true, if successful</returns>
        public bool StartIgSKCfgEnergyMeas(ArrayList receivers, byte SKNodeType, byte channel)
        {
            // Same two-frame request pattern and parameter layout as StartIgSKCfgIrradiation.
            int r = GetRandomNumber();
            byte[] content = new byte[10];
            byte[] content2 = new byte[10];

            CreateReceivers(receivers);

            content[0] = Convert.ToByte(r);
            content[1] = Convert.ToByte(B1D1);
            content[2] = Convert.ToByte(B1D2);
            content[3] = Convert.ToByte(B1D3);
            content[4] = Convert.ToByte(B1D4);
            // Setting code 12 in byte 5.
            content[5] = cLN_SCC_SET_SK_CFG_ENERGY_MEAS;
            // channel in byte 8 and SKNodeType in byte 9, the same order as the other three sensor
            // settings.
            content[8] = channel;
            content[9] = SKNodeType;

            content2[0] = Convert.ToByte(r + 128);
            content2[1] = Convert.ToByte(B2D1);
            content2[2] = Convert.ToByte(B2D2);
            content2[3] = Convert.ToByte(B2D3);
            content2[4] = Convert.ToByte(B2D4);
            content2[5] = Convert.ToByte(B2D5);
            content2[6] = Convert.ToByte(B2D6);
            content2[7] = Convert.ToByte(B2D7);
            content2[8] = Convert.ToByte(B2D8);
            content2[9] = Convert.ToByte(B2D9);

            start();
            LnMessage msgReq1 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content);
            if (isMyMessage(msgReq1))
            {
                send(msgReq1);
            }
            LnMessage msgReq2 = new LnMessage(node.NodeType, receiver, LN_WR_SETCONFIG, content2);
            if (isMyMessage(msgReq2))
            {
                send(msgReq2);
            }

            LnMessage answer1 = null;
            LnMessage answer2 = null;
            for (int i = 0; answer1 == null && i < 5; i++)
                answer1 = msgQueue.Dequeue(10000);
            for (int i = 0; answer2 == null && i < 5; i++)
                answer2 = msgQueue.Dequeue(10000);

            // Recorded after both waits, like every other Start method.
            oldRandom = r;
            if (GeneralMethods.CheckCorrectnessOfTheAnswers(answer1, answer2))
            {
                stop(ReturnCode.OK);
                return true;
            }
            else
            {
                stop(ReturnCode.ERROR);
                return false;
            }
        }

        #endregion

        #region protected functions
        /// <summary>
        /// Accepts a message only when all three hold: its sender equals this node's own type
        /// (compared as int), its receiver is 0x00, and its id is LN_WR_SETCONFIG. Every Start
        /// method passes both of its requests through this before sending. A null message throws
        /// NullReferenceException.
        /// </summary>
        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == (int)node.NodeType && msg.Receiver == 0x00 && msg.MsgId == LN_WR_SETCONFIG;
        }

        #endregion
    }
}
