/*
 * Static string helpers for editing a modem init string. CreateModemInitString first uses the
 * contains check, then the start-position and end-position searches, and splices a country setting
 * in or out of the string. GetValueAftertheSearchedString separately reads a run of characters
 * from a given index.
 */
using System;
using SimpleLine;
using Torvavel.Solar.DatCom.Utils;
namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class FormSupportingClass
    {


        /// <summary>
        /// Only the first "C10=" or "AT" is edited, and one character after a "C10=" match is replaced.
        /// Example: "ATC10=5E0" becomes "ATE0" for country 0 and "ATC10=3E0" for country 3. Country
        /// 0 without "C10=" returns the input unchanged.
        /// </summary>
        public static string CreateModemInitString(string  modemInitstring, int country)
        {
            // When "C10=" is absent, an "AT" with a nonzero country gets "C10=" and the country
            // inserted right after it, so "ATE0" with country 3 becomes "ATC10=3E0". If "C10="
            // ends the string, the +1 start index passes the length and Substring throws
            // ArgumentOutOfRangeException.
            if (SearchStringInString(modemInitstring, "C10="))
            {
                if (country == 0)
                    modemInitstring = modemInitstring.Substring(0, SearchStartPositionForString(modemInitstring, "C10="))
                            + modemInitstring.Substring(SearchEndPositionForString(modemInitstring, "C10=") + 1);

                else
                    modemInitstring = modemInitstring.Substring(0, SearchStartPositionForString(modemInitstring, "C10="))
                                        + "C10="+ country.ToString() + modemInitstring.Substring(SearchEndPositionForString(modemInitstring, "C10=") + 1);
            }
            else
                if (SearchStringInString(modemInitstring, "AT") && country != 0)
                modemInitstring = modemInitstring.Substring(0, SearchStartPositionForString(modemInitstring, "AT"))
                                    + "ATC10=" + country.ToString() + modemInitstring.Substring(SearchEndPositionForString(modemInitstring, "AT"));
            return modemInitstring;

        }

        /// <summary>
        /// Index of the first match, or -1 when searchFor does not occur.
        /// </summary>
        public static int SearchStartPositionForString(String scan, String searchFor)
        {           
            
            return scan.IndexOf(searchFor);
        }

        /// <summary>
        /// Index just past the first match, so "ATE0" with "AT" gives 0 + 2 = 2. When there is no
        /// match this becomes searchFor.Length - 1, so callers check SearchStringInString first.
        /// </summary>
        public static int SearchEndPositionForString(String scan, String searchFor)
        {
            int start = scan.IndexOf(searchFor);
            return start + searchFor.Length;
        }

        /// <summary>
        /// Copies characters from pos onward while GeneralMethod.IsNumeric accepts each character's
        /// code. It stops at the first rejected character or at the end, and returns an empty
        /// string when pos is at or past the end.
        /// </summary>
        public static String GetValueAftertheSearchedString(string scan, int pos)
        {
            int i = pos;
            String value = "";

            while (i < scan.Length && GeneralMethod.IsNumeric(Convert.ToInt32(scan[i])))
            {
                value += scan[i];
                i++;
            }

            return value;
        }

        /// <summary>
        /// Case-sensitive substring test that throws when scan is null.
        /// </summary>
        public static bool SearchStringInString(string scan, string searchFor)
        {
            return scan.Contains(searchFor);
        }

    }
}
