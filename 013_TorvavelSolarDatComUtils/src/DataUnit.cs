using System;
using System.Xml;
using System.Globalization;
using log4net;
using System.Reflection;
 
namespace Torvavel.Solar.DatCom.Utils
 {
    [Serializable]
    public class DataUnit
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Read by the constructor only; ConversionFactor uses the Conversion text copied into
        /// conversion, which is kept per unit and also survives serialization.
        /// </summary>
        [NonSerialized]
        private XmlNode _Xmlnode;
        private string conversion;
        private string _unitID;
        private string _factorID;
        private string name;
        private string displayValue;

        /// <summary>
        /// Constructor for class DataUnit
        /// DOM Link to  DcomDataText1.0.xml
        /// </summary>
        /// <param name="UnitID">UnitID</param> 
        /// <param name="FactorID">FactorID</param>
        /// <param name="_XmlDoc">XMLDocument</param>
        public DataUnit(string UnitID, string FactorID, XmlDocument _XmlDoc)
        {
            _unitID = UnitID;
            _factorID = FactorID;

            try
            {
                _Xmlnode = _XmlDoc.SelectSingleNode("DataUnits/Unit[UnitID='" + UnitID + "']/Factor[FactorID='" + FactorID + "']");

                // A missing unit or factor throws, so no object is created for an unknown pair.
                if (_Xmlnode == null)
                    throw new Exception("class DataUnitID: UnitID " + UnitID + " oder Faktor " + FactorID + " nicht gefunden ");

                name = _Xmlnode.SelectSingleNode("Name").InnerText;
                // DisplayValue comes from the parent Unit, so all factors of one unit share it.
                displayValue = _Xmlnode.ParentNode.SelectSingleNode("DisplayValue").InnerText;
                XmlNode conversionNode = _Xmlnode.SelectSingleNode("Conversion");
                conversion = conversionNode == null ? null : conversionNode.InnerText;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get the DisplayValue (z. B. DC, AC) of this DataUnit
        /// </summary>
        public string DisplayValue
        {
            get
            {
                return displayValue;
            }
        }

        /// <summary>
        /// Get the UnitID oft his DataUnit
        /// </summary>
        public string unitID
        {
            get { return _unitID; }
        }
        
        /// <summary>
        /// Get the FactorID of this DataUnit
        /// </summary>
        public string factorID
        {
            get { return _factorID; }
        }

        /// <summary>
        /// Get the conversion factor of this DataUnit
        /// </summary>
        public double ConversionFactor
        {
            get
            {
                NumberFormatInfo CurrentNumInfo;
                string strConversionFactor;
                double result;
                try
                {
                    // A fresh NumberFormatInfo uses culture-independent settings, so "0.001"
                    // parses to 0.001 even where the system uses a comma as the decimal separator.
                    CurrentNumInfo = new NumberFormatInfo();
                    lock (typeof(DataUnit))
                    {

                        strConversionFactor = conversion;
                        result = double.Parse(strConversionFactor, NumberStyles.Float, CurrentNumInfo);
                    }
                }
                catch (Exception e)
                {
                    log.Error("Fehler in Property DataUnit.ConversionFactor", e);
                    // A missing Conversion element or unparsable text is logged and yields 1,
                    // leaving values unscaled.
                    result = 1;
                }

                return result;
            }
        }

        /// <summary>
        /// Get the name of this DataUnit
        /// </summary>
        public String Name
        {
            get { return name; }
        }

        /// <summary>
        /// Get the base unit of this DataUnit
        /// </summary>
        public Int32 BaseUnit
        {
            get {
                Int32 result;

                lock (typeof(DataUnit))
                {
                    // UnitID is read as hexadecimal, so "1A" gives 26. Text that is not hex throws
                    // from this getter.
                    result = System.Convert.ToInt32(this._unitID, 16); 
                }
                return result;
            }
        }

    }
}
