/*
 * Turns an integer code into a localized label by building a fresh Hashtable of resource strings
 * on every call and looking the code up in it. Only codes 1 to 14 and 255 have entries.
 */
using System.Text;
using System.Collections;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class PublicDisplayDislplayValues
    {
        /// <summary>
        /// The constructor is protected and every member is static, so callers use the class
        /// without creating an instance.
        /// </summary>
        protected PublicDisplayDislplayValues()
        {
        }

        public static string getDisplayValue(int _iVal)
        {
            Hashtable objValues = getHash();
            // An unmapped code, for example 20, makes the indexer return null, and ToString then
            // throws a NullReferenceException. A mapped code such as 3 returns the string for key
            // 3.
            return objValues[_iVal].ToString();
        }

        private static Hashtable getHash()
        {
            Hashtable objValues = new Hashtable();
            // Resources are initialized before any GetString call in the table below.
            ResourceText.InitializeResources();
            objValues.Add(1, ResourceText.GetString("frmToolsPublicDisplay.Leistung"));
            objValues.Add(2, ResourceText.GetString("frmToolsPublicDisplay.Gesamtenergie"));
            objValues.Add(3, ResourceText.GetString("frmToolsPublicDisplay.Jahrenergie"));
            objValues.Add(4, ResourceText.GetString("frmToolsPublicDisplay.Tagesenergie"));
            objValues.Add(5, ResourceText.GetString("frmToolsPublicDisplay.Co2Gesamt"));
            objValues.Add(6, ResourceText.GetString("frmToolsPublicDisplay.Co2Jahr"));
            objValues.Add(7, ResourceText.GetString("frmToolsPublicDisplay.Co2Tag"));
            objValues.Add(8, ResourceText.GetString("frmToolsPublicDisplay.ErtragGesamt"));
            objValues.Add(9, ResourceText.GetString("frmToolsPublicDisplay.ErtragJahr"));
            objValues.Add(10, ResourceText.GetString("frmToolsPublicDisplay.ErtragTag"));
            objValues.Add(11, ResourceText.GetString("frmToolsPublicDisplay.DatumZeit"));
            objValues.Add(12, ResourceText.GetString("frmToolsPublicDisplay.Einstrahlung"));
            objValues.Add(13, ResourceText.GetString("frmToolsPublicDisplay.Aussentemperatur"));
            objValues.Add(14, ResourceText.GetString("frmToolsPublicDisplay.Modultemperatur"));
            // Hashtable.Add throws on a repeated key, so each code may appear only once.
            objValues.Add(255, ResourceText.GetString("frmToolsPublicDisplay.Deaktiviert"));

            return objValues;           
        }
    }
}
