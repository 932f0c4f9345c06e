/*
 * Builds a chart colour from an XML colour table: the constructor finds the Colors/Color entry
 * whose ColorId child matches the given id, converts its red, green and blue texts through
 * GeneralMethod.BaseToDecimal and stores the resulting Color, after which both id and colour stay
 * freely settable.
 */
using System;
using System.Xml;
using System.Drawing;

namespace Torvavel.Solar.DatCom.Utils
{
	[Serializable]
    public class ChartColor
    {

		/// <summary>
		/// Static, so it holds the node of the latest lookup and is shared by every instance.
		/// </summary>
		private static XmlNode _Xmlnode;
		
		private Color chColor;
        private int colorID;

        public ChartColor(int cID, XmlDocument _XmlDoc)
        {
            colorID = cID;
            try
            {
                // The id is quoted into the XPath and so matched against the ColorId element's
                // text, e.g. id 3 gives Colors/Color[ColorId='3'].
                _Xmlnode = _XmlDoc.SelectSingleNode("Colors/Color[ColorId='" + cID + "']");
                if (_Xmlnode == null)
                {
                    throw new Exception("ColorId " + cID + " not found ");
                }
                int myRed = GeneralMethod.BaseToDecimal(_Xmlnode.SelectSingleNode("red").InnerText);
                int myGreen = GeneralMethod.BaseToDecimal(_Xmlnode.SelectSingleNode("green").InnerText);
                int myBlue = GeneralMethod.BaseToDecimal(_Xmlnode.SelectSingleNode("blue").InnerText);
                // With three components FromArgb sets alpha to 255 and throws if any component
                // lies outside 0 to 255.
                ChColor = Color.FromArgb(myRed, myGreen, myBlue);
            }

            catch (Exception e)
            {
                throw e;
            }
        }

        public Color ChColor
        {
            get { return chColor; }
            set { chColor = value; }
        }

        public int ColorID
        {
            get { return colorID; }
            set { colorID = value; }
        }

    }
}
