/*
 * Supplies a fixed ten-step colour scale, one static property per tenth from Percent10 to
 * Percent100; every read parses its HTML hex code again through ColorTranslator and returns a new
 * Color value.
 */
using System.Drawing;

namespace Torvavel.Solar.DatCom.Utils
{
    public class ColorsForCompare
    {

        /// <summary>
        /// Top step; nothing here maps an arbitrary percentage to a step, so a caller holding 73
        /// percent decides itself between Percent70 and Percent80.
        /// </summary>
        public static Color Percent100
        {
          get { return ColorTranslator.FromHtml("#39900E");}
        }

        public static Color Percent90
        {
          get { return ColorTranslator.FromHtml("#58B101");}
        }

        public static Color Percent80
        {
          get { return ColorTranslator.FromHtml("#88CB00");}
        }

        public static Color Percent70
        {
          get { return ColorTranslator.FromHtml("#C0E700");}
        }

        public static Color Percent60
        {
            get { return ColorTranslator.FromHtml("#FCFF1C");}
        }

        public static Color Percent50
        {
            get { return ColorTranslator.FromHtml("#FFD71D");}
        }

        public static Color Percent40
        {
            get { return ColorTranslator.FromHtml("#F3A100");}
        }

        public static Color Percent30
        {
            get { return ColorTranslator.FromHtml("#CC6601");}
        }

        public static Color Percent20
        {
            get { return ColorTranslator.FromHtml("#BC3E01");}
        }

        public static Color Percent10
        {
            // Lowest step; there is no zero-percent entry.
            get { return ColorTranslator.FromHtml("#AC2A12");}
        }
    }
}
