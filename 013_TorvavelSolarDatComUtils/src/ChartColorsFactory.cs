/*
 * Builds a list of chart colours from an XML document. One shared factory is created from a file
 * path or an already loaded document. getAllColors reads every Colors/Color/ColorId value and
 * builds a ChartColor from that id and the same document.
 */
using Torvavel.Solar.DatCom.Resource;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Xml;


namespace Torvavel.Solar.DatCom.Utils
{
    public class ChartColorsFactory : XMLFactory
    {
        private static ChartColorsFactory instance = null;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static XmlNodeList _Xmlnodelist;

        //Constructor with parameter FilePath
        public ChartColorsFactory(string FilePath) : base(FilePath) { }

        //Constructor with parameter XmlDocument
        public ChartColorsFactory(XmlDocument xml) : base(xml) { }

        /// <summary>
        /// Only the first call to either Instance overload creates the shared factory. Later calls
        /// return that same object and ignore the FilePath or document they pass.
        /// </summary>
        public static ChartColorsFactory Instance(string FilePath)
        {
            if (instance == null)
            {
                instance = new ChartColorsFactory(FilePath);
            }
            return instance;
        }

        public static ChartColorsFactory Instance(XmlDocument xml)
        {
            if (instance == null)
            {
                instance = new ChartColorsFactory(xml);
            }
            return instance;
        }

        public List<ChartColor> getAllColors()
        {
            try
            {
                // The node list is kept in a static field, so every instance shares it and each
                // call overwrites it.
                _Xmlnodelist = XmlDoc.SelectNodes("Colors/Color/ColorId");
            }
            catch (XmlException xmle)
            {
                log.Error("Error in the file " + XmlDoc.Name + ". " + xmle.Message, xmle);
                throw xmle;
            }


            List<ChartColor> ChartColorList = new List<ChartColor>();
            int i = 0;
            try
            {
                // Each ColorId text is parsed as a 16-bit integer, so "7" gives 7. Text such as
                // "abc" or "40000" raises FormatException or OverflowException, which the
                // XmlException handler does not catch or log. With no ColorId nodes the list comes
                // back empty.
                for (; i < _Xmlnodelist.Count; i++)
                {

                    //Create a new ChartColor
                    ChartColorList.Add(new ChartColor(Convert.ToInt16(_Xmlnodelist[i].InnerText), XmlDoc));
                }

                return ChartColorList;
            }
            catch (XmlException xmle)
            {
                log.Error("Creating an insance of DataUnit failed. " + xmle.Message, xmle);
                throw xmle;
            }
        }
    }
}
