using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Torvavel.Solar.DatCom.Utils
{
    /// <summary>
    /// Conversions and input checks shared by the import and the forms. Node types, device types
    /// and unit ids are kept as hex text ("1A"), so BaseToDecimal and DecimalToBase work in base 16.
    /// </summary>
    public class GeneralMethod
    {
        /// <summary>
        /// Character code of the backspace key; the KeyPress filters must let it through so that
        /// a digit can be deleted again.
        /// </summary>
        private const int BACKSPACE = 8;

        private static readonly Regex EmailPattern =
            new Regex(@"^[\w.%+-]+@([\w-]+\.)+[A-Za-z]{2,}$");

        /// <summary>
        /// Hex text to number, e.g. "1A" gives 26. Text that is not hex throws.
        /// </summary>
        public static int BaseToDecimal(string value)
        {
            return Convert.ToInt32(value, 16);
        }

        /// <summary>
        /// Number to hex text in upper case without leading zeros, e.g. 26 gives "1A" and 1 gives
        /// "1".
        /// </summary>
        public static string DecimalToBase(int value)
        {
            return value.ToString("X");
        }

        /// <summary>
        /// True for the digits 0 to 9 and for backspace. Takes the character code, so both a
        /// KeyChar and (int)KeyChar can be passed.
        /// </summary>
        public static bool IsNumeric(int keyChar)
        {
            return (keyChar >= '0' && keyChar <= '9') || keyChar == BACKSPACE;
        }

        /// <summary>
        /// Like IsNumeric, and also the decimal separator of the current culture, with which the
        /// forms parse the text afterwards.
        /// </summary>
        public static bool IsDecimal(int keyChar)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return IsNumeric(keyChar) || separator.IndexOf((char)keyChar) >= 0;
        }

        /// <summary>
        /// True when the whole text is a non-negative whole number that fits a long, so that the
        /// callers' Convert calls that follow succeed. Empty text is not numeric.
        /// </summary>
        public static bool IsStringNumeric(string value)
        {
            long result;
            return long.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// True when the text parses as a number with the given format, e.g. "1.5" with a
        /// NumberFormatInfo whose decimal separator is ".".
        /// </summary>
        public static bool IsStringDecimal(string value, NumberFormatInfo numberFormat)
        {
            double result;
            return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, numberFormat, out result);
        }

        /// <summary>
        /// True when every character is a digit, whatever the length (fax and phone numbers).
        /// </summary>
        public static bool IsEveryCharInStringNumeric(string value)
        {
            foreach (char c in value)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Matches a mail address; callers test Success.
        /// </summary>
        public static Match ValidateEmailAddress(string address)
        {
            return EmailPattern.Match(address == null ? "" : address.Trim());
        }

        /// <summary>
        /// value as percent of maximum, e.g. 1500 of 3000 gives 50. A maximum of 0 (no rated power
        /// known) gives 0.
        /// </summary>
        public static double CalcPercentage(double value, double maximum)
        {
            if (maximum == 0)
            {
                return 0;
            }
            return value / maximum * 100;
        }
    }
}
