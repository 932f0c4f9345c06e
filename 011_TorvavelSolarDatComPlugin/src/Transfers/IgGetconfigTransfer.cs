/*
 * Reads single configuration values from another network node, one request and one reply for each
 * public Start method. Each method stores the target address in the receiver field, calls start(),
 * builds a message with id 0x39 and a one-byte subcommand, and sends it only if isMyMessage
 * accepts it; that filter compares against the same receiver field. It then calls
 * msgQueue.Dequeue(10000) up to five times until a message comes back, and counts the reply as
 * good only when byte 1 equals 6. stop is called with Success or Error before any decoding, so a
 * decoding exception is raised after the transfer is already closed. Values come from fixed reply
 * bytes, often as a 16-bit pair high*256 + low and sometimes divided by 10 or 100. Failures return
 * markers such as -1, arrays of -1, null, "-1", "Unbekannt" or default(DateTime).
 */
using System;
using Torvavel.LocalNetV3.Shared;
using System.Collections.Generic;
using System.Text;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// One instance can serve every query. The receiver field is shared by all Start methods, and
    /// the argument of the most recent call decides which receiver isMyMessage matches.
    /// </summary>
    public class IgGetconfigTransfer : LnTransfer
    {
        /// <summary>
        /// 16-bit country codes. StartIgCountryCode builds a value from reply bytes 4 and 5,
        /// compares it against these codes and maps each match to a display string. Any value not
        /// listed here makes that method throw.
        /// </summary>
        private enum CountryCodes
        {
            IG_Dummy_Europa = 0x1000,
            de_at = 0x1001, 
            ch = 0x1002,
            uk = 0x1004,
            nl = 0x1005,
            es = 0x1006,
            it = 0x1007,
            fr = 0x1008,
            pt = 0x1009,
            us = 0x2101,
            kr = 0x3001,
            Asien = 0x3002,
            au = 0x4001,
            International = 0x9001        
        };

        /// <summary>
        /// Message id for every request built in this class, and the only id isMyMessage accepts.
        /// </summary>
        private const byte LN_WR_GETCONFIG = 0x39;

        /// <summary>
        /// Inclusive bounds for byte 5 of the four sensor card replies, from 0x33 to 0x3c, which is
        /// ten values. A byte outside them yields {-1, -1}, even though the transfer has already
        /// been stopped as a success.
        /// </summary>
        private const byte NT_SENSORKARTEN_MIN = 0x33;
        private const byte NT_SENSORKARTEN_MAX = 0x3c;

        /// <summary>
        /// Subcommand codes. Each Start method sends exactly one of them as the single data byte of
        /// its request, and the reply layout it decodes depends on that code.
        /// </summary>
        private const byte cLN_SCC_GET_SMS_MODE = 0x01; 
        private const byte cLN_SCC_GET_BL_MODE = 0x02;
        private const byte cLN_SCC_GET_CUR_FAKTOR = 0x03;
        private const byte cLN_SCC_GET_CUR_NAME = 0x04;
        private const byte cLN_SCC_GET_DC_CFG = 0x05;
        private const byte cLN_SCC_GET_AC_FREQ_CFG = 0x06;
        private const byte cLN_SCC_GET_AC_VOLT_CFG = 0x07;
        private const byte cLN_SCC_GET_AC_GRID_MONITOR_TIME = 0x08;
        private const byte cLN_SCC_GET_SK_CFG_IRRADIATION = 0x09;
        private const byte cLN_SCC_GET_SK_CFG_PANEL_TEMP = 0x0A;
        private const byte cLN_SCC_GET_SK_CFG_ENV_TEMP = 0x0B;
        private const byte cLN_SCC_GET_SK_CFG_ENERGY_MEAS = 0x0C;
        private const byte cLN_SCC_GET_ERRORCOUNTERS_1 = 0x0E;
        private const byte cLN_SCC_GET_ERRORCOUNTERS_2 = 0x0F;
        private const byte cLN_SCC_GET_IG_STATUS_SUM = 0x10;
        private const byte cLN_SCC_GET_ENS_AC_FREQ_CFG = 0x11;
        private const byte cLN_SCC_GET_ENS_AC_VOLT_CFG = 0x12;
        private const byte cLN_SCC_GET_ENS_DELTA_IMP = 0x13;
        private const byte cLN_SCC_GET_AC_FREQ_LIMIT = 0x14;
        private const byte cLN_SCC_GET_AC_VOLT_LIMIT = 0x15;
        private const byte cLN_SCC_GET_AC_GRID_MONITOR_TIME_LIMIT = 0x16;
        private const byte cLN_SCC_GET_ENS_AC_VOLT_LIMIT = 0x17;
        private const byte cLN_SCC_GET_IG_CTRL_FIRMWARE = 0x18;
        private const byte cLN_SCC_GET_IG_COUNTRY_CODE = 0x19;
        private const byte cLN_SCC_GET_ENS_TIMESTAMP = 0x20;
        private const byte cLN_SCC_GET_ENS_ID = 0x21;
        private const byte cLN_SCC_GET_SIGCARD_STATUS = 0x22;
        private const byte cLN_SCC_GET_IG_CTRL_FIRMWARE_BUILD = 0x23;
        private const byte cLN_SCC_GET_MST_SEL_CFG = 0x24;
        private const byte cLN_SCC_GET_ISO_WARNING_CFG = 0x28;
        
        /// <summary>
        /// Sent only by StartIgAcGridMonitorTimeReconnect. It lies outside the 0x01 to 0x28 run
        /// used by the other queries.
        /// </summary>
        private const byte cLN_SCC_GET_AC_GRID_MONITOR_TIME_RECONNECT = 0x40;
        
        private const byte FirstParamIntHi = 4;
        private const byte FirstParamIntLo = 5;
        private const byte FirstParamChar = 5;
        private const byte SecondParamChar = 4;

        private const byte SecParamIntHi = 2;
        private const byte SecParamIntLo = 3;
        /// <summary>
        /// Target address of the current query. Every Start method assigns it first, because
        /// isMyMessage compares msg.Receiver against this field before the request may be sent.
        /// </summary>
        private byte receiver;



        /// <summary>
        /// Passes the node to LnTransfer. Every Start method casts it to NetNode to get the sender
        /// type, so a node of another type makes each query throw InvalidCastException.
        /// </summary>
        public IgGetconfigTransfer(LnNode node)
            : base(node)
        {   
        }

        /// <summary>
        /// Returns reply bytes 5 and 4 as two ints in that order. For example, Data[4] = 2 and
        /// Data[5] = 7 give {7, 2}. Both slots are -1 when no good reply arrives, and since a byte
        /// is 0 to 255, -1 cannot clash with real data.
        /// </summary>
        public int[] StartIgMstSelCfg(byte rec)
        {
            // Must be set before isMyMessage runs below, since that check reads this field and not
            // the rec argument.
            receiver = rec;

            // start() opens the transfer before the request is built. Each path below closes it
            // again with exactly one stop call.
            this.start();

            // The request carries this node's type as sender, rec as receiver, 0x39 as id, and one
            // data byte that names the value to read.
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_MST_SEL_CFG });
            // The request is built from the same node type, receiver and id that isMyMessage
            // tests, so the check passes when the message exposes them as Sender, Receiver and
            // MsgId. If it fails, nothing is sent and the wait below runs with no request out.
            if (this.isMyMessage(request))
                this.send(request);
            // Starting from null makes the loop below call Dequeue at least once.
            LnMessage resp = null;

            // Up to five Dequeue calls, each with a 10000 timeout. The loop condition checks resp
            // first, so the first non-null message ends the waiting at once.
            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            // A reply is accepted only when byte 1 equals 6. Any other value takes the error
            // branch, just as a missing reply does.
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // Byte 5 comes first in the array and byte 4 second, the reverse of their order in
                // the reply.
                return new int[] { resp.Data[5], resp.Data[4] };
            }
            else
            {
                stop(ReturnCode.Error);
                return new int[] { -1, -1 };
            }
        }

        /// <summary>
        /// Same round trip with the SMS mode subcommand. Returns byte 5 as 0 to 255, or -1 when no
        /// good reply arrives.
        /// </summary>
        public int StartIgSmsMode(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_SMS_MODE });
            if (this.isMyMessage(request))
                this.send(request);
            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ( (resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // Only byte 5 is read; bytes 2 to 4 of the reply are ignored here.
                return resp.Data[5];
            }
            else
            {
                stop(ReturnCode.Error);
                return -1;
            }
        }

        /// <summary>
        /// Same round trip with the BL mode subcommand. The result is byte 5, from 0 to 255, or -1
        /// on failure.
        /// </summary>
        public int StartIgBlMode(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_BL_MODE });
            if (this.isMyMessage(request))
                this.send(request);
            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {

                stop(ReturnCode.Success);
                return resp.Data[5];
            }
            else
            {
                stop(ReturnCode.Error);
                return -1;
            }
        }

        /// <summary>
        /// Builds a 16-bit value from bytes 4 (high) and 5 (low) and scales it by byte 3: 0 divides
        /// by 10, 1 divides by 100, and any other value gives -1. For example, bytes 4 and 5 of
        /// 0x01 and 0x2C make 300, so byte 3 = 0 returns 30.0 and byte 3 = 1 returns 3.0.
        /// </summary>
        public float StartIgCurFactor(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_CUR_FAKTOR });

            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                // stop(Success) runs before the byte 3 check, so an unknown scale byte still
                // closes the transfer as a success while the method returns -1.
                stop(ReturnCode.Success);
                int val = resp.Data[4] * 256 + resp.Data[5];
                // The value is converted to float before dividing, so the fraction is kept;
                // integer division would turn 305 / 10 into 30 instead of 30.5.
                if(resp.Data[3] == 0)
                    return Convert.ToSingle(Convert.ToSingle(val)/Convert.ToSingle(10));
                else if (resp.Data[3] == 1)
                    return Convert.ToSingle(Convert.ToSingle(val)/Convert.ToSingle(100));
                else
                    return (float)(-1);
            }
            else
            {
                stop(ReturnCode.Error);
                return (float)(-1);
            }
        }

        /// <summary>
        /// Decodes three ASCII characters from reply bytes 2, 3 and 4. The failure result is the
        /// text "-1", so callers have to compare strings, not numbers.
        /// </summary>
        public string StartIgCurName(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_CUR_NAME });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // GetString starts at offset 2 and takes a count of 3. Bytes above 127 decode as
                // '?' under Encoding.ASCII. A reply shorter than five bytes makes GetString throw
                // ArgumentOutOfRangeException.
                return (Encoding.ASCII.GetString(resp.Data.ToArray(), 2, 3));
            }
            else
            {
                stop(ReturnCode.Error);
                return "-1";
            }
        }

        /// <summary>
        /// Returns {Data[4]*256 + Data[5], Data[3]}: first a 16-bit value, then the single byte
        /// that precedes it. For example, bytes 3, 4 and 5 of 2, 0x01 and 0xF4 give {500, 2}.
        /// </summary>
        public int[] StartIgDcCfg(byte rec)
        {
            receiver = rec;
            // Preset to -1 markers, so the failure branch can return the array unchanged.
            int[] res = new int[] { -1, -1 };
            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_DC_CFG });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {

                stop(ReturnCode.Success);
                
                res[0] = (int)(resp.Data[4] * 256 + resp.Data[5]);
                res[1] = (int)(resp.Data[3]);
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                
                return res;
            }
        }

        /// <summary>
        /// Reads two 16-bit values and divides each by 100: res[0] from bytes 4 and 5, res[1] from
        /// bytes 2 and 3. For example, 0x13 and 0x88 in bytes 4 and 5 make 5000, which gives 50.0.
        /// </summary>
        public float[] StartIgAcFreqCfg(byte rec)
        {
            receiver = rec;
            // Both slots stay -1 on failure. A decoded value is never negative, so -1 stays
            // distinct from real data.
            float[] res = new float[] { -1, -1 };
            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_AC_FREQ_CFG });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                

                // Float division keeps two decimals, so 4995 becomes 49.95.
                res[0] = Convert.ToSingle(Convert.ToSingle((resp.Data[4] * 256 + resp.Data[5]))/Convert.ToSingle(100));
                res[1] = Convert.ToSingle(Convert.ToSingle((resp.Data[2] * 256 + resp.Data[3])) / Convert.ToSingle(100));
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                

                return res;
            }
        }

        /// <summary>
        /// Same byte layout as StartIgAcFreqCfg, but the values are returned unscaled as ints, each
        /// from 0 to 65535.
        /// </summary>
        public int[] StartIgAcVoltCfg(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };
            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_AC_VOLT_CFG });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // res[0] comes from bytes 4 and 5 and res[1] from bytes 2 and 3. Callers have to
                // keep this order; it is not the order the pairs have in the reply.
                res[0] = (int)(resp.Data[4] * 256 + resp.Data[5]);
                res[1] = (int)(resp.Data[2] * 256 + resp.Data[3]);
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                return res;
            }
        }

        /// <summary>
        /// Returns the 16-bit value Data[4]*256 + Data[5], from 0 to 65535, or -1 when no good
        /// reply arrives.
        /// </summary>
        public int StartIgAcGridMonitorTime(byte rec)
        {
            receiver = rec;

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_AC_GRID_MONITOR_TIME });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {

                stop(ReturnCode.Success);
                return (int)(resp.Data[4] * 256 + resp.Data[5]);
            }
            else
            {
                stop(ReturnCode.Error);
                return -1;
            }
        }

        /// <summary>
        /// Decodes exactly like StartIgAcGridMonitorTime; only the subcommand, 0x40, differs.
        /// </summary>
        public int StartIgAcGridMonitorTimeReconnect(byte rec)
        {
            receiver = rec;

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_AC_GRID_MONITOR_TIME_RECONNECT});
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                return (int)(resp.Data[4] * 256 + resp.Data[5]);
            }
            else
            {
                stop(ReturnCode.Error);

                return -1;
            }
        }

        /// <summary>
        /// Keeps the reply only if byte 5 lies within NT_SENSORKARTEN_MIN to NT_SENSORKARTEN_MAX,
        /// and then returns {Data[5], Data[4]}. For example, byte 5 = 0x35 and byte 4 = 1 give {53,
        /// 1}, while byte 5 = 0x20 gives {-1, -1}.
        /// </summary>
        public int[] StartIgSkCfgIrradiation(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_SK_CFG_IRRADIATION });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if (resp != null && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // Both bounds are inclusive, so 0x33 and 0x3c pass and 0x32 and 0x3d fail.
                if ((resp.Data[5] >= NT_SENSORKARTEN_MIN) && (resp.Data[5] <= NT_SENSORKARTEN_MAX))
                {
                    res[0] = (int)(resp.Data[5]);
                    res[1] = (int)(resp.Data[4]);
                    return res;
                }
                else
                {
                    // This branch returns the untouched -1 array after the transfer has already
                    // been stopped as a success.
                    return res;
                }
            }
            else
            {
                stop(ReturnCode.Error);
                return res;
            }
        }

        /// <summary>
        /// Here the result array starts as -1 markers. The out-of-range branch also sets the slots to
        /// -1 explicitly.
        /// </summary>
        public int[] StartIgSkCfgPanelTemp(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_SK_CFG_PANEL_TEMP });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if (resp != null && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // Same inclusive range test and output order as StartIgSkCfgIrradiation.
                if ((resp.Data[5] >= NT_SENSORKARTEN_MIN) && (resp.Data[5] <= NT_SENSORKARTEN_MAX))
                {
                    res[0] = (int)(resp.Data[5]);
                    res[1] = (int)(resp.Data[4]);
                    return res;
                }
                else
                {
                    res[0] = -1;
                    res[1] = -1;
                    return res;
                }
            }
            else
            {
                stop(ReturnCode.Error);
                return res;
            }
        }

        /// <summary>
        /// Same decoding as the other sensor card queries. From here on the request is built from
        /// the receiver field rather than rec; after the assignment above both hold the same value.
        /// </summary>
        public int[] StartIgSkCfgEnvTemp(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_SK_CFG_ENV_TEMP });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if (resp != null && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // Only byte 5 is range checked; byte 4 is copied as it is once byte 5 passes.
                if ((resp.Data[5] >= NT_SENSORKARTEN_MIN) && (resp.Data[5] <= NT_SENSORKARTEN_MAX))
                {
                    res[0] = (int)(resp.Data[5]);
                    res[1] = (int)(resp.Data[4]);
                    return res;
                }
                else
                {
                    res[0] = -1;
                    res[1] = -1;
                    return res;
                }
            }
            else
            {
                stop(ReturnCode.Error);
                return res;
            }
        }

        /// <summary>
        /// Energy measurement variant of the sensor card query, with the same range check and the
        /// same {Data[5], Data[4]} order.
        /// </summary>
        public int[] StartIgSkCfgEnergyMeas(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };
            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_SK_CFG_ENERGY_MEAS });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if (resp != null && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                if ((resp.Data[5] >= NT_SENSORKARTEN_MIN) && (resp.Data[5] <= NT_SENSORKARTEN_MAX))
                {
                    res[0] = (int)(resp.Data[5]);
                    res[1] = (int)(resp.Data[4]);
                    return res;
                }
                else
                {
                    res[0] = -1;
                    res[1] = -1;
                    return res;
                }
            }
            else
            {
                stop(ReturnCode.Error);
                return res;
            }
        }

        /// <summary>
        /// Returns every reply byte from the last one down to index 2, in reverse order. A six-byte
        /// reply gives Data[5], Data[4], Data[3], Data[2]. A reply of only two bytes gives an empty
        /// list, and failure returns null.
        /// </summary>
        public List<int> StartIgErrorconters1(byte rec)
        {
            receiver = rec;

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ERRORCOUNTERS_1 });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                List<int> res = new List<int>();
                // j counts down from Data.Count - 1, so the list order is the reverse of the order
                // in the reply, and the length follows the reply length.
                for (int j = resp.Data.Count - 1; j >= 2; j--)
                {
                    res.Add((int)(resp.Data[j]));
                }
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                return null;
            }
        }

        /// <summary>
        /// Same reversed byte list as StartIgErrorconters1, for the second subcommand. Null means
        /// failure, while an empty list means a good but short reply.
        /// </summary>
        public List<int> StartIgErrorconters2(byte rec)
        {
            receiver = rec;

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ERRORCOUNTERS_2 });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                List<int> res = new List<int>();
                for (int j = resp.Data.Count - 1; j >= 2; j--)
                    res.Add((int)(resp.Data[j]));
                    
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                 
                return null;
            }
        }
        
        /// <summary>
        /// Hands byte 5 to IgStatusSum. Failure yields null, so callers have to test for null
        /// before they use the result.
        /// </summary>
        public IgStatusSum StartIgStatusSum(byte rec)
        {
            receiver = rec;

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_IG_STATUS_SUM });
            if (this.isMyMessage(request))
                this.send(request);
            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                return new IgStatusSum(resp.Data[5]);
            }
            else
            {
                stop(ReturnCode.Error);
                return null;
            }
        }

        /// <summary>
        /// Same layout and divide-by-100 scaling as StartIgAcFreqCfg, under the ENS subcommand. For
        /// example, bytes 2 and 3 of 0x13 and 0x7E make 4990, which gives res[1] = 49.9.
        /// </summary>
        public float[] StartIgEnsAcFreqCfg(byte rec)
        {
            receiver = rec;
            float[] res = new float[] { -1, -1 };
            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ENS_AC_FREQ_CFG });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                res[0] = Convert.ToSingle((Convert.ToSingle(resp.Data[4] * 256 + resp.Data[5]) / 100));
                res[1] = Convert.ToSingle((Convert.ToSingle(resp.Data[2] * 256 + resp.Data[3]) / 100)); 
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                return res;
            }
        }

        /// <summary>
        /// Returns byte 5 as 0 to 255, or -1 on failure.
        /// </summary>
        public int StartIgIsoWarningCfg(byte rec)
        {
            receiver = rec;

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ISO_WARNING_CFG });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                return (int)(resp.Data[5]);
            }
            else
            {
                stop(ReturnCode.Error);
                 
                return -1;
            }
        }

        /// <summary>
        /// ENS counterpart of StartIgAcVoltCfg: two unscaled 16-bit ints, with bytes 4 and 5 first
        /// and bytes 2 and 3 second.
        /// </summary>
        public int[] StartIgEnsAcVoltCfg(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };
            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ENS_AC_VOLT_CFG });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                res[0] = (int)(resp.Data[4] * 256 + resp.Data[5]);
                res[1] = (int)(resp.Data[2] * 256 + resp.Data[3]);
                
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                
                return res;
            }
        }

        /// <summary>
        /// Divides byte 5 by 100 as a float, so the result lies between 0 and 2.55; for example, 25
        /// gives 0.25. Failure returns -1 converted to float.
        /// </summary>
        public float StartIgEnsDeltaImp(byte rec)
        {
            receiver = rec;

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, rec, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ENS_DELTA_IMP });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // Assigning the byte to a float before dividing makes the division fractional, not
                // integer.
                float temp = resp.Data[5];
                float div = 100;
                temp /= div;
                return temp;
            }
            else
            {
                stop(ReturnCode.Error);
                
                return -1;
            }
        }

        /// <summary>
        /// res starts as zeros rather than -1, so the failure branch sets both slots to -1 itself.
        /// On success, bytes 4 and 5 and bytes 2 and 3 are each read as high*256 + low and divided
        /// by 100; 0x13 and 0x24 make 4900, which gives 49.0.
        /// </summary>
        public float[] StartIgAcFreqLimit(byte rec)
        {
            receiver = rec;
            // Holds the two unscaled 16-bit values before they are converted to float.
            int[] temp = new int[2];
            float[] res = new float[2];

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_AC_FREQ_LIMIT });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                temp[0] = (int)(resp.Data[4] * 256 + resp.Data[5]);
                temp[1] = (int)(resp.Data[2] * 256 + resp.Data[3]);
                float div = 100;
                float a = Convert.ToSingle(temp[0]);
                float b = Convert.ToSingle(temp[1]);
                res[0] = Convert.ToSingle(a/div);
                res[1] = Convert.ToSingle(b / div);
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                res[0] = -1;
                res[1] = -1;

                return res;
            }
        }

        /// <summary>
        /// Returns two unscaled 16-bit ints: res[0] from bytes 4 and 5, res[1] from bytes 2 and 3,
        /// or {-1, -1} on failure.
        /// </summary>
        public int[] StartIgAcVoltLimit(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_AC_VOLT_LIMIT });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                res[0] = (int)(resp.Data[4] * 256 + resp.Data[5]);
                res[1] = (int)(resp.Data[2] * 256 + resp.Data[3]);
                ;
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                
                return res;
            }
        }

        /// <summary>
        /// Same two-pair layout as StartIgAcVoltLimit. The parameter here is named recr and is
        /// copied into receiver before use.
        /// </summary>
        public int[] StartIgAcGridMonitorTimeLimit(byte recr)
        {
            receiver = recr;
            int[] res = new int[] { -1, -1 };
            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_AC_GRID_MONITOR_TIME_LIMIT });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                res[0] = (int)(resp.Data[4] * 256 + resp.Data[5]);
                res[1] = (int)(resp.Data[2] * 256 + resp.Data[3]);
                ;
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                
                return res;
            }
        }

        /// <summary>
        /// ENS counterpart of StartIgAcVoltLimit, with the same layout and the same -1 markers.
        /// </summary>
        public int[] StartIgEnsAcVoltLimit(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1 };

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ENS_AC_VOLT_LIMIT });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                res[0] = (int)(resp.Data[4] * 256 + resp.Data[5]);
                res[1] = (int)(resp.Data[2] * 256 + resp.Data[3]);
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                
                return res;
            }
        }

        /// <summary>
        /// Returns three single bytes in the order Data[5], Data[4], Data[3]. For example, bytes 3,
        /// 4 and 5 of 7, 2 and 1 give {1, 2, 7}. All three slots are -1 on failure.
        /// </summary>
        public int[] StartIgCtrlFirmware(byte rec)
        {
            receiver = rec;
            int[] res = new int[] { -1, -1, -1 };

            this.start();
            
            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_IG_CTRL_FIRMWARE });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                res[0] = resp.Data[5];
                res[1] = resp.Data[4];
                res[2] = resp.Data[3];
                return res;
            }
            else
            {
                stop(ReturnCode.Error);
                
                return res;
            }
        }

        /// <summary>
        /// Maps the 16-bit value from bytes 4 and 5 to a display string through CountryCodes. For
        /// example, bytes 4 and 5 of 0x10 and 0x05 make 0x1005, which returns "Niederlande".
        /// </summary>
        public string StartIgCountryCode(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_IG_COUNTRY_CODE });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                // stop(Success) runs before the switch, so an unlisted code throws
                // ArgumentException after the transfer is already closed as a success. Callers get
                // an exception in that case, but "Unbekannt" when no good reply arrives.
                stop(ReturnCode.Success);
                int val = resp.Data[4] * 256 + resp.Data[5];
                // The enum members are cast to int for the case labels, because val is an int
                // built from two bytes and ranges from 0 to 65535.
                switch (val)
                {
                    case ((int)CountryCodes.IG_Dummy_Europa):
                        return "IG Dummy - Europa";
                    case ((int)CountryCodes.de_at):
                        return "Deutschland / Österreich";
                    case ((int)CountryCodes.ch):
                        return "Schweiz";
                    case ((int)CountryCodes.uk):
                        return "Grobritanien";
                    case ((int)CountryCodes.nl):
                        return "Niederlande";
                    case ((int)CountryCodes.es):
                        return "Spanien";
                    case ((int)CountryCodes.it):
                        return "Italien";
                    case ((int)CountryCodes.fr):
                        return "Frankreich";
                    case ((int)CountryCodes.pt):
                        return "Portugal";
                    case ((int)CountryCodes.us):
                        return "USA";
                    case ((int)CountryCodes.kr):
                        return "Südkorea";
                    case ((int)CountryCodes.Asien):
                        return "Asien";
                    case ((int)CountryCodes.au):
                        return "Australien";
                    case ((int)CountryCodes.International):
                        return "International";
                    default:
                        throw new ArgumentException("CountryCode does not exist");
                }
            }
            else
            {
                stop(ReturnCode.Error);
                
                return "Unbekannt";
            }
        }

        /// <summary>
        /// Bytes 5 (years after 2000), 4, 3 and 2 are used as year, month, day and hour, with
        /// minutes and seconds set to zero. DateTime throws if any part is out of range, for
        /// example month 0. On failure the method returns default(DateTime).
        /// </summary>
        public DateTime StartIgEnsTimestamp(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ENS_TIMESTAMP });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                // The year byte counts from 2000, as in the other device time stamps.
                return new DateTime(2000 + resp.Data[5], resp.Data[4], resp.Data[3], resp.Data[2], 0, 0);
            }
            else
            {
                stop(ReturnCode.Error);
                
                return new DateTime();
            }
        }

        /// <summary>
        /// Returns byte 5 as 0 to 255, or -1 when no good reply arrives.
        /// </summary>
        public int StartIgEnsId(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_ENS_ID });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {

                stop(ReturnCode.Success);
                return ((int)(resp.Data[5]));
            }
            else
            {
                stop(ReturnCode.Error);
                
                return -1;
            }
        }

        /// <summary>
        /// Wraps byte 5 in a SignalCardStatus. On failure it returns null instead of an object, so
        /// callers have to check for null.
        /// </summary>
        public SignalCardStatus StartSigcardStatus(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_SIGCARD_STATUS });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                return new SignalCardStatus(resp.Data[5]);
            }

            else
            {
                stop(ReturnCode.Error);
                
                return null;
            }
        }

        /// <summary>
        /// Returns byte 5 as 0 to 255, or -1. Only this single byte is read from the reply.
        /// </summary>
        public int StartIgCtrlFirmwareBuild(byte rec)
        {
            receiver = rec;

            this.start();

            LnMessage request = new LnMessage(((NetNode)node).NodeType, receiver, LN_WR_GETCONFIG, new byte[] { cLN_SCC_GET_IG_CTRL_FIRMWARE_BUILD });
            if (this.isMyMessage(request))
                this.send(request);

            LnMessage resp = null;

            for (byte i = 0; resp == null && i < 5; i++)
                resp = msgQueue.Dequeue(10000);
            if ((resp != null) && (resp.Data[1] == 6))
            {
                stop(ReturnCode.Success);
                return ((int)(resp.Data[5]));
            }
            else
            {
                stop(ReturnCode.Error);
                
                return -1;
            }
        }

        #region LnTransfer Overrides
        /// <summary>
        /// Returns true only when all three fields match: the sender equals this node's type, the
        /// receiver equals the receiver field, and the id is 0x39. Because every Start call
        /// overwrites receiver, the filter always follows the address of the most recent query on
        /// this instance.
        /// </summary>
        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == ((NetNode)this.node).NodeType && 
                    msg.Receiver == this.receiver &&
                   msg.MsgId == LN_WR_GETCONFIG;
        }
        #endregion
    }
}
