using System;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// Request mask of IgGetWrdataAktuell: one bit per current value of an inverter. IgCurrentData
    /// switches a bit on for each value it asks for and sends the mask bytes; the inverter answers
    /// the fields in ascending bit order.
    /// </summary>
    [Serializable()]
    public class BitField
    {
        /// <summary>
        /// Bit positions of the values. frmNowInv asks for bits 0 to 8 (values of every inverter),
        /// the day, year and total rows (bits 9 to 29, without the cash bits 10, 17 and 24, as cash
        /// is computed from energy) and, for central inverters, bits 31 to 43. Bit 30 is asked for
        /// by no one. Bit 31 carries no value: StartLnMessage sends mask bytes 4 and 5 only when it
        /// is set, so the values from bit 32 on come only together with it. Bit 43 names no value
        /// of IgCurrentData. A bit without a name adds no field to the answer.
        /// </summary>
        [Flags]
        public enum Flag : long
        {
            PAC = 1L << 0,
            IAC = 1L << 1,
            UAC = 1L << 2,
            FAC = 1L << 3,
            IDC = 1L << 4,
            UDC = 1L << 5,
            IGSTATUS = 1L << 6,
            ISOLATION = 1L << 7,
            IMPEDANCE = 1L << 8,

            DAY_Energy = 1L << 9,
            DAY_CASH = 1L << 10,
            DAY_PMAX = 1L << 11,
            DAY_UACMAX = 1L << 12,
            DAY_UACMIN = 1L << 13,
            DAY_UDCMAX = 1L << 14,
            DAY_OPERATION_TIME = 1L << 15,

            YEAR_Energy = 1L << 16,
            YEAR_CASH = 1L << 17,
            YEAR_PMAX = 1L << 18,
            YEAR_UACMAX = 1L << 19,
            YEAR_UACMIN = 1L << 20,
            YEAR_UDCMAX = 1L << 21,
            YEAR_OPERATION_TIME = 1L << 22,

            TOTAL_Energy = 1L << 23,
            TOTAL_CASH = 1L << 24,
            TOTAL_PMAX = 1L << 25,
            TOTAL_UACMAX = 1L << 26,
            TOTAL_UACMIN = 1L << 27,
            TOTAL_UDCMAX = 1L << 28,
            TOTAL_OPERATION_TIME = 1L << 29,

            IAC_L1 = 1L << 32,
            IAC_L2 = 1L << 33,
            IAC_L3 = 1L << 34,
            UAC_L1 = 1L << 35,
            UAC_L2 = 1L << 36,
            UAC_L3 = 1L << 37,
            T_AMBIENT = 1L << 38,
            ROTATION_SPEED_FAN_FL = 1L << 39,
            ROTATION_SPEED_FAN_FR = 1L << 40,
            ROTATION_SPEED_FAN_BL = 1L << 41,
            ROTATION_SPEED_FAN_BR = 1L << 42
        }

        private long mask;

        /// <summary>
        /// The bits switched on so far, lowest value in bit 0.
        /// </summary>
        public long Mask
        {
            get { return mask; }
        }

        /// <summary>
        /// Switches the bit (or bits) of flag on; a bit already on stays on.
        /// </summary>
        public void SetOn(Flag flag)
        {
            mask |= (long)flag;
        }
    }
}
