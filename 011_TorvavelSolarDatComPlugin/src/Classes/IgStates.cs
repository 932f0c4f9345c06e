/*
 * Decodes and holds operation status values. IgStatusSum keeps a raw status integer and tests its
 * low five bits on each call. IgStatus carries state, delay, error code and LED fields, and turns
 * them into a text colour, a quit decision and a timer interval. Both classes are Serializable and
 * keep plain fields behind get/set properties. The Boolean status properties of IgStatusSum are
 * separate from the bit-test methods: the constructor sets them false, and they change only
 * through their setters.
 */
using System;
using System.Drawing;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// Operation Status Summary SubSet1, based on IG.
    /// </summary>
    [Serializable()]
    public class IgStatusSum
    {
        /// <summary>
        /// These flags are kept apart from the raw value; nothing in this class sets them from
        /// stat.
        /// </summary>
        private Boolean statusStandBy;
        private Boolean statusConfirmError;
        private Boolean statusActiveEns;
        private Boolean statusCommError;
        private Boolean statusActiveVSR;

        /// <summary>
        /// There is one mask for each of the low five bits. Each test method ANDs the status byte
        /// with its mask and compares the result with the mask, so a flag is true only when that
        /// bit is set.
        /// </summary>
        private const Byte standBy = 0x01;
        private const Byte confirmError = 0x02;
        private const Byte activeEns = 0x04;
        private const Byte commError = 0x08;
        private const Byte activeVSR = 0x10;

        /// <summary>
        /// The raw status value is fixed at construction. Every test converts it with
        /// Convert.ToByte, which throws OverflowException unless the value is within 0 to 255.
        /// </summary>
        private int stat;

        public Boolean StatusStandBy
        {
            get { return statusStandBy; }
            set { statusStandBy = value; }
        }
        public Boolean StatusConfirmError
        {
            get { return statusConfirmError; }
            set { statusConfirmError = value; }
        }
        public Boolean StatusActiveEns
        {
            get { return statusActiveEns; }
            set { statusActiveEns = value; }
        }
        public Boolean StatusCommError
        {
            get { return statusCommError; }
            set { statusCommError = value; }
        }
        public Boolean StatusActiveVSR
        {
            get { return statusActiveVSR; }
            set { statusActiveVSR = value; }
        }

        /// <summary>
        /// Inits IgStatusSub with sub statuses of given integer value.
        /// </summary>
        /// <param name="status">integer value defining the status.</param>
        public IgStatusSum(int status)
        {
            this.stat = status;
            this.statusActiveEns = false;
            this.statusActiveVSR = false;
            this.statusCommError = false;
            this.statusConfirmError = false;
            this.statusStandBy = false;
        }

        public Boolean StandBy()
        {
            // Example: stat 0x05 makes StandBy and ENSActive (bit 0x04) true and the other three
            // tests false.
            return ((Convert.ToByte(stat) & standBy) == standBy);
        }
        public Boolean ConfirmError()
        {
            return ((Convert.ToByte(stat) & confirmError) == confirmError);
        }
        public Boolean ENSActive()
        {
            return ((Convert.ToByte(stat) & activeEns) == activeEns);
        }
        public Boolean ENSCommError()
        {
            return ((Convert.ToByte(stat) & commError) == commError);
        }
        public Boolean VSRActive()
        {
            return ((Convert.ToByte(stat) & activeVSR) == activeVSR);
        }
    }

    /// <summary>
    /// Operation Status based on IG.
    /// </summary>
    [Serializable()]
    public class IgStatus
    {
        private int state;
        private Boolean delayOk;
        private Boolean errCodeOk;
        private int delay;
        private int errCode;
        /// <summary>
        /// This field is not set in the constructor, so a new IgStatus starts at 0, which is
        /// Color.LED_OFF.
        /// </summary>
        private int _LedColor;
        private Boolean ledGlow;
        private Boolean quitState;

        public int LedColor
        {
            get { return _LedColor; }
            set { _LedColor = value; }
        }        

        public int State
        {
            get { return state; }
            set { state = value; }
        }

        public Boolean DelayOk
        {
            get { return delayOk; }
            set { delayOk = value; }
        }
        public Boolean ErrCodeOk
        {
            get { return errCodeOk; }
            set { errCodeOk = value; }
        }
        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }
        public int ErrCode
        {
            get { return errCode; }
            set { errCode = value; }
        }
        public Boolean LedGlow
        {
            get { return ledGlow; }
            set { ledGlow = value; }
        }
        public Boolean QuitState
        {
            get { return quitState; }
            set { quitState = value; }
        }
 

        public System.Drawing.Color TextColor
        {
            get
            {
                // LED_YELLOW is shown as Orange, and LED_OFF or any code outside the enum falls to
                // Black.
                switch (LedColor)
                {
                    case (int)Color.LED_RED: return System.Drawing.Color.Red;
                    case (int)Color.LED_GREEN: return System.Drawing.Color.Green;
                    case (int)Color.LED_YELLOW: return System.Drawing.Color.Orange;
                    default: return System.Drawing.Color.Black;
                }
            }
        }

        public Boolean ErrorToQuit
        {
            get
            {
                // This is true only when both the error code flag and the quit state flag are set.
                return (ErrCodeOk && QuitState);

            }
        }
        public int TimerIntervall
        {
            get
            {

                // State 7 gives 5000; every other state, including the initial -1, gives 500.
                if (State == 7) return 5000;
                else return 500;
            }
        }


        /// <summary>
        /// Inits IgStatus with default values.
        /// </summary>
        public IgStatus()
        {
            // The -1 values mark delay, error code and state as not yet filled, and their Ok flags
            // start false.
            this.delay = -1;
            this.delayOk = false;
            this.errCode = -1;
            this.errCodeOk = false;
            this.quitState = false;
            this.ledGlow = false;
            this.state = -1;
        }

        public enum Color : int
        {
            LED_OFF = 0,
            LED_RED = 1,
            LED_GREEN = 2,
            LED_YELLOW = 3
        }
    }
}
