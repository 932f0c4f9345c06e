/*
 * Holds a power display energy offset and its DataUnit as one serializable pair, filled by the
 * property setters or by the two-argument constructor.
 */
using System;
using Torvavel.Solar.DatCom.Utils;
using System.Xml.Serialization;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    [Serializable()]
    public class PdEnergyOffset
    {
        private DataUnit unit;

        public DataUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        private int energyOffset;

        public int EnergyOffset
        {
            get { return energyOffset; }
            set { energyOffset = value; }
        }

        /// <summary>
        /// The defaults mark an unset value: EnergyOffset -1 and Unit null.
        /// </summary>
        public PdEnergyOffset()
        {
            this.energyOffset = -1;
            this.unit = null;
        }

        public PdEnergyOffset(int _energyOffset, DataUnit _unit)
        {
            this.energyOffset = _energyOffset;
            this.unit = _unit;
        }
    }
}
