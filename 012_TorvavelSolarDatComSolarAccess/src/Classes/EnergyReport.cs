/*
 * Holds a pair of strings, text and val, which the constructor sets together and the read-write
 * properties expose without checks or conversion.
 */
using System.Xml.Serialization;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class EnergyReport
    {
        private string _text;
        private string _val;

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string val
        {
            get { return _val; }
            set { _val = value; }
        }

        public EnergyReport(string _text, string _val)
        {
            this._text = _text;
            this._val = _val;
        }
    }
}
