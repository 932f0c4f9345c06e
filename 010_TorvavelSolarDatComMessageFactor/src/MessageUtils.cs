using System;
using System.Collections.Generic;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    public static class MessageUtils
    {
        /// <summary>
        /// Convert Parameter into normal Phone Number Format
        /// Format: 0039 Country code Area code Number
        /// </summary>
        public static string GetPhoneNumber(string CountryCode, string AreaCode, string Number)
        {
            // Check for all values empty
            if (String.IsNullOrEmpty(CountryCode) && String.IsNullOrEmpty(AreaCode) && String.IsNullOrEmpty(Number))
                return null;
            
            string it="39";
            string ret = "";


            // Die Werte müssen angegeben werden sonst kommt eine Exception
            int x;
            if (String.IsNullOrEmpty(CountryCode) || !int.TryParse(CountryCode, out x))
                throw new Exception("No Country code");

            if (String.IsNullOrEmpty(AreaCode) || !int.TryParse(AreaCode, out x))
                throw new Exception("No Area code");

            if (!AreaCode.StartsWith("0"))
                AreaCode = "0" + AreaCode;

            if (String.IsNullOrEmpty(Number) || !int.TryParse(Number, out x))
                throw new Exception("No Number");

            // Im Ausland muss die Areacode ohne die 0 eingegeben werden
            if (!CountryCode.Equals(it))
                AreaCode = AreaCode.Remove(0, 1);

            ret = String.Format("00{0}{1}{2}", CountryCode, AreaCode, Number);

            return ret;
        }

        /// <param name="value">
        /// Energie in Wattstunden [Wh]
        /// </param>
        public static DataUnit GetDataUnit(double value)
        {
            // value Wh
            DataUnitFactory duf = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));

            string DataUnitFactorID = "4";
            if (value < 100) //W
            {
                DataUnitFactorID = "4";
            }
            else if(value >= 100 && value < 10000000) // 10 MWh ( 10 000 000 Wh)
            {
                DataUnitFactorID = "7";
            }
            else if (value >= 10000000 && value < 10000000000) // 10 GWh ( 10 000 000 kWh)
            {
                DataUnitFactorID = "A";
            }
            else{
                DataUnitFactorID = "D";
            }
               
            DataUnit du = duf.getDataUnit("1", DataUnitFactorID);

            return du;
        }

    }
}
