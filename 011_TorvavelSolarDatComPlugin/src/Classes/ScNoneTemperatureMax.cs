/*
 * Holds one channel reading: an integer value, a status flag and a data unit. The constructor
 * looks the unit up through a DataUnitFactory loaded from an embedded XML resource, and ToString
 * prints the value followed by the unit's name.
 */
using System;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    [Serializable]
    public class ScNoneTemperatureMax
    {
        private bool status;
        private int channelNumber;
        private int val;
        private DataUnit unit;


        public int ChannelNumber
        {
            get { return channelNumber; }
            set { channelNumber = value; }
        }

        public int Val
        {
            get { return val; }
            set { val = value; }
        }

        public DataUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }


        public ScNoneTemperatureMax(int channel, bool status, int val, int unitID, int factorID)
        {
            ResourceXML.InitializeResources();
            DataUnitFactory dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
            // The lookup uses unitID converted with DecimalToBase and factorID converted with
            // CalculateExponent, and resources are initialized again on every construction.
            this.unit = dataUnitFactory.getDataUnit(GeneralMethods.DecimalToBase(unitID), GeneralMethods.CalculateExponent(factorID));
            this.val = val;
            this.status = status;
            this.channelNumber = channel;
        }

        public override string ToString()
        {
            // Needs a non-null unit; a val of 45 prints "45 " followed by the unit's Name.
            return this.val.ToString() + " " + this.unit.Name;
        }
    }

}
