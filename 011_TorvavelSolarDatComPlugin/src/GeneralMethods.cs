using System;
using System.Collections;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Plugin
{
    /// <summary>
    /// Conversions shared by the transfers of this plugin and the forms that show their values.
    /// Unit and factor ids are hex text ("1A") as in DataUnits.xml, like in Utils.GeneralMethod.
    /// </summary>
    public class GeneralMethods
    {
        /// <summary>
        /// Number to hex text in upper case, e.g. 26 gives "1A".
        /// </summary>
        public static string DecimalToBase(int value)
        {
            return GeneralMethod.DecimalToBase(value);
        }

        /// <summary>
        /// Hex text to number, e.g. "1A" gives 26.
        /// </summary>
        public static int BaseToDecimal(string value)
        {
            return GeneralMethod.BaseToDecimal(value);
        }

        /// <summary>
        /// Factor id of an exponent byte as sent by the devices: the low four bits are the factor
        /// (0 to F), the high bits are flags and not part of it.
        /// </summary>
        public static string CalculateExponent(int exponent)
        {
            return DecimalToBase(exponent & 0x0F);
        }

        /// <summary>
        /// True when both answers of a two-frame IG set or command arrived: the first with the tag
        /// of the first request (bit 7 clear), the second with the same tag plus 128.
        /// </summary>
        public static bool CheckCorrectnessOfTheAnswers(LnMessage answer1, LnMessage answer2)
        {
            if (answer1 == null || answer2 == null || answer1.Data.Count == 0 || answer2.Data.Count == 0)
            {
                return false;
            }
            return answer1.Data[0] < 128 && answer2.Data[0] == answer1.Data[0] + 128;
        }

        /// <summary>
        /// The elements a string control found on its bus: from offset on, each pair of data bytes
        /// is one subNT and its device type.
        /// </summary>
        public static ArrayList GetSubNTs(int offset, LnMessage msg)
        {
            ArrayList subNTs = new ArrayList();
            for (int i = offset; i + 1 < msg.Data.Count; i += 2)
            {
                subNTs.Add(new StrctrlSubNT(msg.Data[i], msg.Data[i + 1]));
            }
            return subNTs;
        }

        /// <summary>
        /// The bytes in reverse order, as a new array.
        /// </summary>
        public static byte[] InvertArray(byte[] bytes)
        {
            byte[] inverted = (byte[])bytes.Clone();
            Array.Reverse(inverted);
            return inverted;
        }

        /// <summary>
        /// The string control counts its sums in 1/100 Ah; 1234 gives 12.34.
        /// </summary>
        public static double CentiAmpHoursToAmpHours(int centiAmpHours)
        {
            return centiAmpHours / 100.0;
        }

        /// <summary>
        /// True for a digit or backspace (key press filter).
        /// </summary>
        public static bool IsNumeric(int keyChar)
        {
            return GeneralMethod.IsNumeric(keyChar);
        }

        /// <summary>
        /// True for a digit, backspace or the decimal separator of the current culture.
        /// </summary>
        public static bool IsDecimal(int keyChar)
        {
            return GeneralMethod.IsDecimal(keyChar);
        }
    }
}
