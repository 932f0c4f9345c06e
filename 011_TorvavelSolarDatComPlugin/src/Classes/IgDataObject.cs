using System;
using Torvavel.Solar.DatCom.Utils;

using log4net;
using System.Reflection;


namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// This data object class represents a value with a data unit.
    /// A typical data object could be "5,55 W".
    /// </summary>
    [Serializable()]
    public class IgDataObject
    {
        // logger instance
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the DataObject class by the given parameters
        /// </summary>
        /// <param name="value">value in data unit</param>
        /// <param name="dataUnit">converter</param>
        public IgDataObject(double value, DataUnit dataUnit)
        {
            this.Val = value;
            this.Unit = dataUnit;
        }

        /// <summary>
        /// Initializes a new instance of the DataObject class by the given parameters
        /// </summary>
        /// <param name="unsignedInt">value in IG unit</param>
        /// <param name="unitID">IG unitID</param>
        /// <param name="factorID">IG factorID</param>
        public IgDataObject(int unsignedInt, string unitID, string factorID)
        {
            try
            {
                Torvavel.Solar.DatCom.Resource.ResourceXML.InitializeResources();
                DataUnitFactory dataUnitFactory =
                    DataUnitFactory.Instance(
                    Torvavel.Solar.DatCom.Resource.ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));

                // A failed unit lookup is logged and rethrown, so construction fails instead of
                // leaving a unit-less object.
                this.unit = dataUnitFactory.getDataUnit(unitID, factorID);
                this.val = unsignedInt;
                // Non-base factors are scaled into the base factor "4". For example, 5 with a
                // conversion factor of 1000 becomes 5000 in the base unit.
                if (!this.unit.factorID.Equals("4"))
                {
                    //	transform val to base unit to prevent rounding issues
                    this.val *= this.unit.ConversionFactor;
                    this.unit = dataUnitFactory.getDataUnit(this.unit.unitID, "4");
                }
            }
            catch (Exception ex)
            {
                log.Warn("Unit not fount: unitID= " + unitID + ", factorID= " + factorID + ex.Message, ex);
                // throw ex resets the stack trace, but the inner details stay in the log line
                // above.
                throw ex;
            }
        }

        // double value
        private Double val;
        
        /// <summary>
        /// Value of this data object
        /// </summary>
        public double Val
        {
            get { return val; }
            set { val = value; }
        }


        // data unit
        private DataUnit unit;
        
        /// <summary>
        /// Data unit of this data object
        /// </summary>
        public DataUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }


        /// <summary>
        /// Returns a string representation for the data object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Val + " " + this.unit.Name;
        }
        /// <summary>
        /// Treats Val as minutes. For example, 135 gives "2 h 15 &lt;unit&gt;". This call
        /// overwrites Val with the leftover minutes, so calling it twice changes the result.
        /// </summary>
        public string TimeToString()
        {
            // Exactly 60 is not above 60, so it prints as "60 <unit>" and not as hours.
            if (this.Val > 60)
            {
                double hour = Val / 60;
                hour = Math.Floor(hour);
                Val = Val - (hour * 60);
                if(Val != 0){
                    return hour + " h " + this.ToString();
                }
                else
                {
                    return hour + " h ";
                }
            }
            else
            {
                return this.ToString();
            }
        }

    }
}
