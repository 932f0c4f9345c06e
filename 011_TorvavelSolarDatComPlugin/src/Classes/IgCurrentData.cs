/*
 * Requests a chosen set of current readings from a device through
 * ISolarAccessPlugin.IgGetWrdataAktuell and decodes the answer bytes into typed values. Each
 * requested flag sets a bit in a BitField mask and is appended to flagList. GetStartPoints then
 * gives every flag a byte offset by adding up 3, 4 or 6 byte widths in the order the flags were
 * added. The mask is sent and the answer is kept in answerList. Property getters look up their
 * flag's offset in starts and decode the bytes there through HandleUnit and the Handle*Value
 * helpers. They return null, or an empty array, when the flag was not requested or the read fails.
 * With the parameterless constructor, StartLnMessage must run after the flags are added and before
 * any getter, because it fills both starts and answerList.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Torvavel.Solar.DatCom.Utils;
using log4net;

#endregion

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// Summary description for IGCurrentData.
    /// Calculation of byte offsets relating to fields in the data buffer is clearly documented in the
    /// grid specific information PDF documents.
    /// </summary>
    [Serializable]
    public class IgCurrentData
    {
        #region declarations

        /// <summary>
        /// Logger shared by all instances. Every decoding failure below is written here before a
        /// fallback value is returned.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Field widths in bytes, which also act as the selector in HandleUnit. A width of 4 means
        /// a two-byte value followed by a unit byte at offset 2 and an exponent byte at offset 3.
        /// </summary>
        private const byte unsignedInt = 4;
        /// <summary>
        /// A width of 6 means a four-byte value followed by the unit and exponent bytes at offsets
        /// 4 and 5 of the field.
        /// </summary>
        private const byte unsignedLong = 6;
        /// <summary>
        /// A width of 3 means a one-byte value with the unit pair at offsets 1 and 2. HandleUnit
        /// reaches this case through its default branch, not through a case label.
        /// </summary>
        private const byte unsignedChar = 3;
        /// <summary>
        /// Requested flags in the order they were added. This order alone fixes each field's offset
        /// in the answer, so it has to follow the layout of the answer. The reference is readonly,
        /// but Add and AddRange keep growing the contents.
        /// </summary>
        private readonly ArrayList flagList;

        /// <summary>
        /// Raw answer of the last request. Every element is unboxed as a byte, so an element that
        /// is not a boxed byte makes the reading helpers fall into their catch blocks.
        /// </summary>
        private ArrayList answerList = new ArrayList();
        /// <summary>
        /// Collects every requested flag as one bit. Its Mask is the value turned into request
        /// bytes by the constructor and by StartLnMessage.
        /// </summary>
        private readonly BitField _BitField = new BitField();
        /// <summary>
        /// Maps each flag to the offset of its first byte in answerList. Only the constructor and
        /// StartLnMessage rebuild it, so a flag added later stays invisible to the getters until
        /// StartLnMessage runs again.
        /// </summary>
        private Hashtable starts = new Hashtable();

        #endregion

        #region constructor/destructor

        /// <summary>
        /// Initializes a new Instance of the IGCurrentData class based on flags
        /// The Data of the member Properties are filled with the corresponding
        /// values from the inverter.
        /// 
        /// </summary>
        /// <param name="node">ISolarAccessPlugin</param>
        /// <param name="receiver">Receiver adress</param>
        /// <param name="flags">Flags representing data locations</param>
        /// <exception cref="System.Exception">Generic Exception</exception>
        /// <exception cref="InvalidCastException">Conversion exception</exception>
        /// <exception cref="OverflowException">Conversion exception</exception>
        public IgCurrentData(ISolarAccessPlugin node, byte receiver, IEnumerable<BitField.Flag> flags)
        {
            #region build flags etc for Lnrequest

            flagList = new ArrayList();
            // Each flag is both switched on in the mask and appended to flagList. The mask tells
            // which fields are asked for, and flagList decides the order in which offsets are
            // handed out.
            foreach (BitField.Flag flag in flags)
            {
                _BitField.SetOn(flag);
                flagList.Add(flag);
            }

            // Offsets are computed from the complete flag list before the request goes out. A flag
            // passed twice makes the Hashtable.Add inside GetStartPoints throw ArgumentException
            // here, so no request is sent.
            starts = GetStartPoints();

            #endregion

            #region build Lnrequests

            // BitConverter lays the mask out in host byte order. Indexes 0 through 7 are read
            // below, so the array has at least eight entries.
            byte[] tmpBytes = BitConverter.GetBytes(_BitField.Mask);
            // From here on the request bytes come from the result of GeneralMethods.InvertArray.
            // StartLnMessage instead works on the raw BitConverter bytes, so the two entry points
            // build their requests differently.
            tmpBytes = GeneralMethods.InvertArray(tmpBytes);

            // When the first four prepared bytes are all zero, a five-byte request goes out: a
            // leading zero followed by bytes 4 through 7. If any of the first four bytes is
            // nonzero, the whole prepared array is sent unchanged.
            if (tmpBytes[0] == 0 && tmpBytes[1] == 0 && tmpBytes[2] == 0 && tmpBytes[3] == 0) {
                byte[] sendBytes = {0, tmpBytes[4], tmpBytes[5], tmpBytes[6], tmpBytes[7]};
                // The answer replaces answerList. Nothing in the constructor catches, so a failing
                // call propagates straight to whoever constructs the object.
                answerList = node.IgGetWrdataAktuell(receiver, sendBytes);
            }
            else
            {
                answerList = node.IgGetWrdataAktuell(receiver, tmpBytes);
            }

            #endregion
        }

        /// <summary>
        /// Initializes a new Instance of the IGCurrentData class.
        /// </summary>
        public IgCurrentData()
        {
            // Leaves starts and answerList empty. Until flags are added and StartLnMessage has
            // run, every getter returns null, or an empty array for ISOLATION.
            flagList = new ArrayList();
        }

        #endregion

        #region private functions

        /// <summary>
        /// Tells whether a flag takes six bytes in the answer. For the value flags that means a
        /// four-byte value plus a unit and an exponent byte; for IGSTATUS it means six status
        /// bytes. Only the table's keys are checked, and a new table is built on every call.
        /// </summary>
        private static bool SixBytes(BitField.Flag flag)
        {
            var sixByteHash = new Hashtable();

            sixByteHash.Add(BitField.Flag.IGSTATUS, "IGSTATUS");
            sixByteHash.Add(BitField.Flag.YEAR_Energy, "YEAR_Energy");
            sixByteHash.Add(BitField.Flag.YEAR_CASH, "YEAR_CASH");
            sixByteHash.Add(BitField.Flag.YEAR_OPERATION_TIME, "YEAR_OPERATION_TIME");
            sixByteHash.Add(BitField.Flag.TOTAL_Energy, "TOTAL_Energy");
            sixByteHash.Add(BitField.Flag.TOTAL_CASH, "TOTAL_CASH");
            // The key decides membership; the string stored with it plays no part in the lookup.
            sixByteHash.Add(BitField.Flag.TOTAL_OPERATION_TIME, "OPERATION_TIME");

            return sixByteHash.Contains(flag);
        }

        /// <summary>
        /// Tells whether a flag takes four bytes: a two-byte value followed by a unit byte and an
        /// exponent byte. A flag listed here moves the offset of every later flag by 4.
        /// </summary>
        private static bool FourBytes(BitField.Flag flag)
        {
            var fourByteHash = new Hashtable();

            fourByteHash.Add(BitField.Flag.PAC, "PAC");
            fourByteHash.Add(BitField.Flag.IAC, "IAC");
            fourByteHash.Add(BitField.Flag.UAC, "UAC");
            fourByteHash.Add(BitField.Flag.FAC, "FAC");
            fourByteHash.Add(BitField.Flag.IDC, "IDC");
            fourByteHash.Add(BitField.Flag.UDC, "UDC");
            fourByteHash.Add(BitField.Flag.DAY_Energy, "DAY_Energy");
            fourByteHash.Add(BitField.Flag.DAY_CASH, "DAY_CASH");
            fourByteHash.Add(BitField.Flag.DAY_PMAX, "DAY_PMAX");
            fourByteHash.Add(BitField.Flag.DAY_UACMAX, "DAY_UACMAX");
            fourByteHash.Add(BitField.Flag.DAY_UACMIN, "DAY_UACMIN");
            fourByteHash.Add(BitField.Flag.DAY_UDCMAX, "DAY_UCDMAX");
            fourByteHash.Add(BitField.Flag.DAY_OPERATION_TIME, "DAY_OPERATION_TIME");
            fourByteHash.Add(BitField.Flag.YEAR_PMAX, "YEAR_PMAX");
            fourByteHash.Add(BitField.Flag.YEAR_UACMAX, "YEAR_UACMAX");
            fourByteHash.Add(BitField.Flag.YEAR_UACMIN, "YEAR_UACMIN");
            fourByteHash.Add(BitField.Flag.YEAR_UDCMAX, "YEAR_UDCMAX");
            fourByteHash.Add(BitField.Flag.TOTAL_PMAX, "TOTAL_PMAX");
            fourByteHash.Add(BitField.Flag.TOTAL_UACMAX, "TOTAL_UACMAX");
            fourByteHash.Add(BitField.Flag.TOTAL_UACMIN, "TOTAL_UACMIN");
            fourByteHash.Add(BitField.Flag.TOTAL_UDCMAX, "TOTAL_UDCMAX");
            fourByteHash.Add(BitField.Flag.IAC_L1, "IAC_L1");
            fourByteHash.Add(BitField.Flag.IAC_L2, "IAC_L2");
            fourByteHash.Add(BitField.Flag.IAC_L3, "IAC_L3");
            fourByteHash.Add(BitField.Flag.UAC_L1, "UAC_L1");
            fourByteHash.Add(BitField.Flag.UAC_L2, "UAC_L2");
            fourByteHash.Add(BitField.Flag.UAC_L3, "UAC_L3");
            fourByteHash.Add(BitField.Flag.ROTATION_SPEED_FAN_FL, "ROTATION_SPEED_FAN_FL");
            fourByteHash.Add(BitField.Flag.ROTATION_SPEED_FAN_FR, "ROTATION_SPEED_FAN_FR");
            fourByteHash.Add(BitField.Flag.ROTATION_SPEED_FAN_BL, "ROTATION_SPEED_FAN_BL");
            fourByteHash.Add(BitField.Flag.ROTATION_SPEED_FAN_BR, "ROTATION_SPEED_FAN_BR");

            return fourByteHash.Contains(flag);
        }

        /// <summary>
        /// Tells whether a flag takes three bytes. IMPEDANCE and T_AMBIENT read one value byte plus
        /// a unit pair. ISOLATION reads the same three bytes through HandleIsolation and
        /// HandleUnsignedCharValue instead.
        /// </summary>
        private static bool ThreeBytes(BitField.Flag flag)
        {
            var threeByteHash = new Hashtable();

            threeByteHash.Add(BitField.Flag.IMPEDANCE, "IMPEDANCE");
            threeByteHash.Add(BitField.Flag.ISOLATION, "ISOLATION");
            threeByteHash.Add(BitField.Flag.T_AMBIENT, "T_AMBIENT");

            return threeByteHash.Contains(flag);
        }

        /// <summary>
        /// Walks flagList in add order, giving each flag the running index and then advancing the
        /// index by the flag's width. Example: PAC, IGSTATUS, T_AMBIENT, TOTAL_Energy get offsets
        /// 0, 4, 10 and 13, and a next field would start at 19.
        /// </summary>
        private Hashtable GetStartPoints()
        {
            var ht = new Hashtable();
            var index = 0;
            // The local is the same list object as the field, not a copy.
            var coll = flagList;

            // The three width tests are separate ifs rather than else-ifs. A flag found in none of
            // the tables advances the index by zero, so the flag after it gets the same offset.
            foreach (BitField.Flag flag in coll) {
                // Hashtable.Add throws ArgumentException if the flag is already present, so a flag
                // added twice makes the whole offset table fail.
                ht.Add(flag, index);
                if (ThreeBytes(flag)) {
                    index += 3;
                }
                if (FourBytes(flag)) {
                    index += 4;
                }
                if (SixBytes(flag)) {
                    index += 6;
                }
            }

            return ht;
        }

        /// <summary>
        /// Reads the two-byte big-endian value at the flag's offset as high byte times 256 plus low
        /// byte. Example: bytes 0x01 and 0x2C give 256 + 44 = 300. Results run from 0 to 65535,
        /// which keeps -1 free as the failure result.
        /// </summary>
        private int HandleUnsignedIntValue(BitField.Flag flag)
        {
            int returnVal;

            // This lookup is outside the try. A flag missing from starts unboxes null and throws
            // NullReferenceException to the caller, which is why every getter checks
            // starts.Contains before calling.
            int start = (int) starts[flag];
            try {
                var tmp1 = (byte) answerList[start];
                // The byte is promoted to int before the multiplication, so 255 * 256 = 65280
                // stays in range for ToInt32.
                returnVal = Convert.ToInt32(tmp1 * 256);
                returnVal += (byte) answerList[start + 1];
            }
            catch (Exception ex) {
                log.Error("ArrayList answerList contains no elements", ex);
                returnVal = -1;
            }
            return returnVal;
        }

        /// <summary>
        /// Returns the single byte at the flag's offset as a value from 0 to 255, or -1 when it
        /// cannot be read.
        /// </summary>
        private int HandleUnsignedCharValue(BitField.Flag flag)
        {
            int start = (int) starts[flag];
            try
            {
                var tmp1 = (byte)answerList[start];
                return Convert.ToInt16(tmp1);
            }
            catch (Exception ex) {
                log.Error("ArrayList answerList contains no elements", ex);
                return -1;
            }
        }

        /// <summary>
        /// Reads the four bytes at the offset as a big-endian number. It copies them in reverse
        /// order and hands them to BitConverter.ToInt32, which on a little-endian host then treats
        /// the first answer byte as the most significant. Example: 00 00 01 2C becomes {2C, 01, 00,
        /// 00} and yields 300.
        /// </summary>
        private int HandleUnsignedLongValue(BitField.Flag flag)
        {
            int returnVal;

            int start = (int) starts[flag];
            try {
                var t = new[] { (byte)answerList[start + 3], (byte)answerList[start + 2], (byte)answerList[start + 1], (byte)answerList[start] };
                // ToInt32 is signed, so when the first answer byte is 0x80 or above the result
                // comes out negative.
                returnVal = BitConverter.ToInt32(t, 0);
            }
            catch (Exception ex) {
                log.Error("ArrayList answerList contains no elements", ex);
                returnVal = -1;
            }
            return returnVal;
        }

        /// <summary>
        /// Has no try block, so reading past the end of the answer throws to the ISOLATION getter,
        /// which turns that into an empty array. Slot 2 is left at -1 for the caller to fill with
        /// the byte at offset 0.
        /// </summary>
        private int[] HandleIsolation(BitField.Flag flag)
        {
            int start = (int) starts[flag];
            var returnArr = new int[3];
            returnArr[0] = Convert.ToInt16((byte) answerList[start + 1]);
            returnArr[1] = Convert.ToInt16((byte) answerList[start + 2]);
            returnArr[2] = -1;

            return returnArr;
        }

        /// <summary>
        /// Returns the unit and exponent bytes that follow a field's value, located by the width
        /// passed in type. Width 4 reads offsets 2 and 3, width 6 reads offsets 4 and 5, and any
        /// other width, including 3, reads offsets 1 and 2. Example: a four-byte PAC field at
        /// offset 8 yields answerList[10] and answerList[11].
        /// </summary>
        private int[] HandleUnit(BitField.Flag flag, int type)
        {
            int start;
            int[] unit;
            int[] returnval;

            // Like the value helpers, this lookup sits outside the try and needs the flag to be
            // present in starts.
            start = (int) starts[flag];
            switch (type)
            {
                case unsignedInt:
                    try
                    {
                        unit = new int[] { Convert.ToInt16((byte)answerList[start + 2]), Convert.ToInt16((byte)answerList[start + 3]) };
                        returnval = unit;
                    }
                    catch (Exception ex)
                    {
                        // A one-element array signals failure. Callers then index unit[1], get
                        // IndexOutOfRangeException, and handle it in their own catch.
                        returnval = new int[1];
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                    }
                    break;

                case unsignedLong:
                    try
                    {
                        // Offsets 4 and 5 sit directly after the four value bytes that
                        // HandleUnsignedLongValue reads.
                        unit = new int[] { Convert.ToInt16((byte)answerList[start + 4]), Convert.ToInt16((byte)answerList[start + 5]) };
                        returnval = unit;
                    }
                    catch (Exception ex)
                    {
                        returnval = new int[1];
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                    }
                    break;

                // Covers unsignedChar and any unrecognised width alike; both read offsets 1 and 2.
                default:
                    try
                    {
                        unit = new int[] { Convert.ToInt16((byte)answerList[start + 1]), Convert.ToInt16((byte)answerList[start + 2]) };
                        returnval = unit;
                    }
                    catch (Exception ex)
                    {
                        returnval = new int[1];
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                    }
                    break;
            }
            return returnval;
        }

        #endregion

        #region public functions

        /// <summary>
        /// Add flag.
        /// </summary>
        /// <param name="flag">BitField flag</param>
        public void Add(BitField.Flag flag)
        {
            // Nothing checks for duplicates here. Adding a flag that is already present throws
            // later, when StartLnMessage rebuilds the offsets. starts is not touched, so the new
            // flag cannot be read until StartLnMessage runs.
            _BitField.SetOn(flag);
            flagList.Add(flag);
        }

        /// <summary>
        /// Add range of flags.
        /// </summary>
        /// <param name="flags">BitField flags</param>
        public void AddRange(object[] flags)
        {
            // Each element is unboxed to BitField.Flag. An element that cannot be unboxed throws
            // InvalidCastException, and the elements before it stay in the mask and in flagList.
            foreach (BitField.Flag flag in flags)
            {
                _BitField.SetOn(flag);
                flagList.Add(flag);
            }
        }

        /// <summary>
        /// Starts a message.
        /// </summary>
        /// <param name="node">SolarAccessPlugin</param>
        /// <param name="receiver">Receiver</param>
        public void StartLnMessage(ISolarAccessPlugin node, byte receiver)
        {
            // Offsets are rebuilt first so they cover every flag added so far, including flags
            // added through Add and AddRange after construction.
            starts = GetStartPoints();
            // Unlike the constructor, these bytes are used exactly as BitConverter returns them,
            // in host order. On a little-endian host, bytes 3 down to 0 give the low 32 bits of
            // the mask, most significant first.
            byte[] tmpBytes = BitConverter.GetBytes(_BitField.Mask);
            try {
                // Bit 7 of byte 3 decides the request length. Example on a little-endian host:
                // mask 0x80000001 gives bytes 01 00 00 80 00 00 00 00, the bit is set, and {0, 80,
                // 00, 00, 01, 00, 00} is sent. Mask 0x05 sends {0, 00, 00, 00, 05}.
                if ((tmpBytes[3] & 128) == 128)
                {
                    // The long form appends bytes 4 and 5 in ascending order after the four
                    // reversed low bytes.
                    answerList = node.IgGetWrdataAktuell(receiver, new byte[] { 0, tmpBytes[3], tmpBytes[2], tmpBytes[1], tmpBytes[0], tmpBytes[4], tmpBytes[5] });
                }
                else
                {
                    answerList = node.IgGetWrdataAktuell(receiver, new byte[] { 0, tmpBytes[3], tmpBytes[2], tmpBytes[1], tmpBytes[0] });
                }
            }
            catch (Exception ex) {
                // The failure is logged and rethrown as ObjectDisposedException with the original
                // as its inner exception, so callers have to catch that type. answerList keeps its
                // earlier content while starts already holds the new offsets.
                log.Error(ex.Message, ex);
                throw new ObjectDisposedException(ex.Message, ex);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the IGSTATUS.
        /// 
        /// Offset Value
        /// 0      Status: Usually 4
        /// 1-2    Delay: Time remaining to restart (in seconds).
        /// 3-4    Errorcode: An error has occured if value larger than zero.
        /// 5      LED:
        ///        Bit 0+1: LED color:
        ///        0: Green
        ///        1: Orange
        ///        2: Red
        ///        Bit 2:
        ///        0: LED is glowing
        ///        1: LED is flashing
        ///        Bit 3:
        ///        1: Error. The connection must be terminated by the client(PC)
        /// </summary>
        public IgStatus IGSTATUS
        {
            // Decodes the six IGSTATUS bytes into a new IgStatus on each read. It returns null
            // when the flag was not requested or when any byte cannot be read.
            get
            {
                byte IgState, Delay, ErrCode;
                IgStatus _ret;

                if (starts.Contains(BitField.Flag.IGSTATUS))
                {
                    int start = (int)starts[BitField.Flag.IGSTATUS];
                    try
                    {
                        _ret = new IgStatus();
                        // Byte 0 packs three things: the low four bits are the state, bit 6 sets
                        // DelayOk and bit 7 sets ErrCodeOk. Example: 0xC4 gives State 4 with both
                        // flags true, while 0x04 gives State 4 with both false.
                        IgState = (byte)answerList[start];
                        _ret.State = IgState & 15; // 0xF
                        _ret.DelayOk = ((IgState & 64) == 64);
                        _ret.ErrCodeOk = ((IgState & 128) == 128);
                        Delay = (byte)answerList[start + 1];
                        // Delay comes from bytes 1 and 2, big-endian. Convert.ToInt16 throws
                        // OverflowException once the high byte reaches 128, because 128 * 256 =
                        // 32768 is beyond Int16, and the getter then returns null.
                        _ret.Delay = Convert.ToInt16(Delay * 256);
                        _ret.Delay = _ret.Delay + (byte)answerList[start + 2];
                        ErrCode = (byte)answerList[start + 3];
                        // The error code comes from bytes 3 and 4, read the same way and subject
                        // to the same limit of 128 on its high byte.
                        _ret.ErrCode = Convert.ToInt16(ErrCode * 256);
                        _ret.ErrCode = _ret.ErrCode + (byte)answerList[start + 4];
                        // Byte 5 holds the LED state. Bits 0 and 1 give the colour, a clear bit 2
                        // makes LedGlow true, and bit 3 gives QuitState. Example: 0x0E gives
                        // colour 2, LedGlow false and QuitState true.
                        _ret.LedColor = (byte)answerList[start + 5] & 3;
                        _ret.LedGlow = (((byte)answerList[start + 5] & 4) != 4);
                        _ret.QuitState = (((byte)answerList[start + 5] & 8) == 8);
                        return _ret;
                    }
                    catch (Exception ex)
                    {
                        // A short answer or a non-byte element ends here with null, so a partly
                        // filled IgStatus never reaches the caller.
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the PAC.
        /// </summary>
        public IgDataObject PAC
        {
            // Returns a new IgDataObject built from the field's value and unit bytes, or null.
            get
            {
                // A flag that was not requested and a failed read both return null; only the log
                // tells them apart.
                if (starts.Contains(BitField.Flag.PAC))
                {
                    try
                    {
                        // For this four-byte field the value comes from offsets 0 and 1 and the
                        // unit pair from offsets 2 and 3. Example: PAC at offset 0 with bytes 0B
                        // B8 gives the value 3000. unit[0] goes to DecimalToBase and unit[1] goes
                        // to CalculateExponent.
                        int[] unit = HandleUnit(BitField.Flag.PAC, unsignedInt);
                        // A failed value read gives -1 and the object is still built with that
                        // value. Only a failed unit read, which returns a one-element array, turns
                        // into null through the catch.
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(BitField.Flag.PAC), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the IAC.
        /// </summary>
        public IgDataObject IAC
        {
            get
            {
                // Same four-byte layout as PAC, at IAC's own offset. Example: if PAC and IAC were
                // added in that order, IAC starts at offset 4.
                const BitField.Flag flag = BitField.Flag.IAC;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the UAC.
        /// </summary>
        public IgDataObject UAC
        {
            get
            {
                // UAC is in the four-byte table, so any flag added after it moves by 4.
                const BitField.Flag flag = BitField.Flag.UAC;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        // Example: bytes 00 E6 at UAC's offset give the raw value 230 before the
                        // unit pair is applied.
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the FAC.
        /// </summary>
        public IgDataObject FAC
        {
            get
            {
                // Four-byte field like PAC. Example: value bytes 13 88 give 5000.
                const BitField.Flag flag = BitField.Flag.FAC;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the IDC.
        /// </summary>
        public IgDataObject IDC
        {
            get
            {
                // The IDC value is limited to 0 to 65535 by its two value bytes.
                const BitField.Flag flag = BitField.Flag.IDC;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the UDC.
        /// </summary>
        public IgDataObject UDC
        {
            get
            {
                // Read like IDC from its own four-byte slot.
                const BitField.Flag flag = BitField.Flag.UDC;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the IMPEDANCE.
        /// </summary>
        public IgDataObject IMPEDANCE
        {
            get
            {
                // Three-byte field: the value is byte 0 and the unit pair comes from bytes 1 and 2
                // through HandleUnit's default branch.
                const BitField.Flag flag = BitField.Flag.IMPEDANCE;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedChar);
                        IgDataObject d = new IgDataObject(HandleUnsignedCharValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        // Unlike most getters, this one logs and then rethrows, so callers get the
                        // exception rather than null.
                        throw;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the ISOLATION.
        /// </summary>
        public int[] ISOLATION
        {
            // Returns {byte 1, byte 2, byte 0} of the three-byte field instead of an IgDataObject.
            // Example: bytes 05 02 FA give {2, 250, 5}.
            get
            {
                const BitField.Flag flag = BitField.Flag.ISOLATION;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] val = HandleIsolation(flag);
                        // Overwrites the -1 placeholder left by HandleIsolation.
                        val[2] = HandleUnsignedCharValue(flag);
                        return val;
                    }
                    catch (Exception)
                    {
                        // Both a failure and a flag that was not requested yield an empty array
                        // rather than null, so callers should test Length.
                        return new int[0];
                    }
                }
                else
                {
                    return new int[0];
                }
            }
        }

        /// <summary>
        /// Gets the DayEnergy.
        /// </summary>
        public IgDataObject DayEnergy
        {
            get
            {
                // DAY_Energy is four bytes wide, while YEAR_Energy and TOTAL_Energy are six. The
                // daily raw value therefore ends at 65535 before the unit is applied.
                const BitField.Flag flag = BitField.Flag.DAY_Energy;
                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the DayCash.
        /// </summary>
        public IgDataObject DayCash
        {
            get
            {
                const BitField.Flag flag = BitField.Flag.DAY_CASH;

                if (starts.Contains(flag))
                {
                    // HandleUnit is called before the try here. It catches its own errors, so
                    // nothing escapes from it, and a one-element result still fails inside the try
                    // at unit[1].
                    int[] unit = HandleUnit(flag, unsignedInt);
                    try
                    {
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the DayPmax.
        /// </summary>
        public IgDataObject DayPmax
        {
            get
            {
                // Four-byte field; the raw maximum spans offsets 0 and 1 of its slot.
                const BitField.Flag flag = BitField.Flag.DAY_PMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the DayUacmax.
        /// </summary>
        public IgDataObject DayUacmax
        {
            get
            {
                // Read with the same four-byte layout as the other DAY_ flags.
                const BitField.Flag flag = BitField.Flag.DAY_UACMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the DayUacmin.
        /// </summary>
        public IgDataObject DayUacmin
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.DAY_UACMIN;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the DayUdcmax.
        /// </summary>
        public IgDataObject DayUdcmax
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.DAY_UDCMAX;
                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the DayOperationTime.
        /// </summary>
        public IgDataObject DayOperationTime
        {
            get
            {
                // Four bytes wide, unlike the YEAR_ and TOTAL_ operation time fields, which take
                // six.
                const BitField.Flag flag = BitField.Flag.DAY_OPERATION_TIME;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the YearEnergy.
        /// </summary>
        public IgDataObject YearEnergy
        {
            get
            {
                // Six-byte field: the value comes from bytes 0 to 3 through
                // HandleUnsignedLongValue, and the unit pair from bytes 4 and 5. Example: at
                // offset 13 the value spans 13 to 16 and the unit bytes are 17 and 18.
                const BitField.Flag flag = BitField.Flag.YEAR_Energy;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedLong);
                        IgDataObject d = new IgDataObject(HandleUnsignedLongValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the YearCash.
        /// </summary>
        public IgDataObject YearCash
        {
            get
            {
                // Six bytes, read like YearEnergy. A first value byte of 0x80 or more gives a
                // negative value.
                const BitField.Flag flag = BitField.Flag.YEAR_CASH;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedLong);
                        IgDataObject d = new IgDataObject(HandleUnsignedLongValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the YearPmax.
        /// </summary>
        public IgDataObject YearPmax
        {
            get
            {
                // Four bytes, although several YEAR_ fields take six. Example: YEAR_Energy
                // followed by YEAR_PMAX gives offsets 0 and 6.
                const BitField.Flag flag = BitField.Flag.YEAR_PMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the YearUacmax.
        /// </summary>
        public IgDataObject YearUacmax
        {
            get
            {
                // Four-byte field; its slot follows the widths of every flag added before it.
                const BitField.Flag flag = BitField.Flag.YEAR_UACMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the YearUacmin.
        /// </summary>
        public IgDataObject YearUacmin
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.YEAR_UACMIN;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the YearUdcmax.
        /// </summary>
        public IgDataObject YearUdcmax
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.YEAR_UDCMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the YearOperationTime.
        /// </summary>
        public IgDataObject YearOperationTime
        {
            get
            {
                // Six-byte field read with HandleUnsignedLongValue and the unit bytes at offsets 4
                // and 5.
                const BitField.Flag flag = BitField.Flag.YEAR_OPERATION_TIME;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedLong);
                        IgDataObject d = new IgDataObject(HandleUnsignedLongValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the TotalEnergy.
        /// </summary>
        public IgDataObject TotalEnergy
        {
            get
            {
                // Six-byte field. Example: with only PAC added before it, it starts at offset 4
                // and its unit bytes are 8 and 9.
                const BitField.Flag flag = BitField.Flag.TOTAL_Energy;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedLong);
                        IgDataObject d = new IgDataObject(HandleUnsignedLongValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the TotalCash.
        /// </summary>
        public IgDataObject TotalCash
        {
            get
            {
                // Six-byte field, read like TotalEnergy.
                const BitField.Flag flag = BitField.Flag.TOTAL_CASH;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedLong);
                        IgDataObject d = new IgDataObject(HandleUnsignedLongValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the TotalPMax.
        /// </summary>
        public IgDataObject TotalPMax
        {
            get
            {
                // Four bytes, unlike TOTAL_Energy and TOTAL_CASH, which take six.
                const BitField.Flag flag = BitField.Flag.TOTAL_PMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the TotalUacmax.
        /// </summary>
        public IgDataObject TotalUacmax
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.TOTAL_UACMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the TotalUacmin.
        /// </summary>
        public IgDataObject TotalUacmin
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.TOTAL_UACMIN;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the TotalUdcmax.
        /// </summary>
        public IgDataObject TotalUdcmax
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.TOTAL_UDCMAX;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the TotalOperationTime.
        /// </summary>
        public IgDataObject TotalOperationTime
        {
            get
            {
                // Six-byte field; the value is signed after ToInt32, as for the other six-byte
                // fields.
                const BitField.Flag flag = BitField.Flag.TOTAL_OPERATION_TIME;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedLong);
                        IgDataObject d = new IgDataObject(HandleUnsignedLongValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the IAC_L1.
        /// </summary>
        public IgDataObject IAC_L1
        {
            get
            {
                // Four-byte field. Example: IAC_L1, IAC_L2 and IAC_L3 added in that order with
                // nothing before them sit at 0, 4 and 8.
                const BitField.Flag flag = BitField.Flag.IAC_L1;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the IAC_L2.
        /// </summary>
        public IgDataObject IAC_L2
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.IAC_L2;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the IAC_L3.
        /// </summary>
        public IgDataObject IAC_L3
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.IAC_L3;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the T_AMBIENT.
        /// </summary>
        public IgDataObject T_AMBIENT
        {
            get
            {
                // Three-byte field read like IMPEDANCE, but a failure here returns null instead of
                // rethrowing.
                const BitField.Flag flag = BitField.Flag.T_AMBIENT;

                if (starts.Contains(flag))
                {
                    try
                    {
                        // The value byte ranges from 0 to 255, or -1 when it cannot be read.
                        int[] unit = HandleUnit(flag, unsignedChar);
                        IgDataObject d = new IgDataObject(HandleUnsignedCharValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the UAC_L1.
        /// </summary>
        public IgDataObject UAC_L1
        {
            get
            {
                // Four-byte field. Example: UAC_L1, UAC_L2 and UAC_L3 added in that order with
                // nothing before them sit at 0, 4 and 8.
                const BitField.Flag flag = BitField.Flag.UAC_L1;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the UAC_L2.
        /// </summary>
        public IgDataObject UAC_L2
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.UAC_L2;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the UAC_L3.
        /// </summary>
        public IgDataObject UAC_L3
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.UAC_L3;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the ROTATION_SPEED_FAN_FL.
        /// </summary>
        public IgDataObject ROTATION_SPEED_FAN_FL
        {
            get
            {
                // Four-byte field whose raw value ranges from 0 to 65535 before the unit pair is
                // applied.
                const BitField.Flag flag = BitField.Flag.ROTATION_SPEED_FAN_FL;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the ROTATION_SPEED_FAN_FR.
        /// </summary>
        public IgDataObject ROTATION_SPEED_FAN_FR
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.ROTATION_SPEED_FAN_FR;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the ROTATION_SPEED_FAN_BL.
        /// </summary>
        public IgDataObject ROTATION_SPEED_FAN_BL
        {
            get
            {
                // Four-byte field at its own offset.
                const BitField.Flag flag = BitField.Flag.ROTATION_SPEED_FAN_BL;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the ROTATION_SPEED_FAN_BR.
        /// </summary>
        public IgDataObject ROTATION_SPEED_FAN_BR
        {
            get
            {
                // Four-byte field. As the last listed flag, its offset is the sum of the widths of
                // all flags added before it.
                const BitField.Flag flag = BitField.Flag.ROTATION_SPEED_FAN_BR;

                if (starts.Contains(flag))
                {
                    try
                    {
                        int[] unit = HandleUnit(flag, unsignedInt);
                        IgDataObject d = new IgDataObject(HandleUnsignedIntValue(flag), GeneralMethods.DecimalToBase(unit[0]), GeneralMethods.CalculateExponent(unit[1]));
                        return d;
                    }
                    catch (Exception ex)
                    {
                        log.Error("ArrayList answerList contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion        
    }
}
