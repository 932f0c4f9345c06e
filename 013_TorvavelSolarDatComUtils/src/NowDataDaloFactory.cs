/*
 * Keeps one shared NowDataDaloFactory per process and builds NowDataDalo objects from its XML
 * document. The first Instance call, given either a file path or a loaded XmlDocument, creates the
 * shared factory through the XMLFactory base. setInstanceToNull clears it so that the next
 * Instance call builds a new one.
 */
using System.Xml;

namespace Torvavel.Solar.DatCom.Utils
{
    public class NowDataDaloFactory : XMLFactory
    {
        #region Constructors

        public NowDataDaloFactory(string filePath)
            : base(filePath) { }

        public NowDataDaloFactory(XmlDocument xmlDoc)
            : base(xmlDoc) { }

        #endregion

        #region Singleton pattern implementation

        private static NowDataDaloFactory instance = null;

        /// <summary>
        /// Initialzes this class with the given xml document
        /// </summary>
        public static NowDataDaloFactory Instance(XmlDocument xmlDoc)
        {
            // Once an instance exists, the argument is ignored, so a different document passed
            // later has no effect until setInstanceToNull is called.
            if (instance == null)
            {
                instance = new NowDataDaloFactory(xmlDoc);
            }
            return instance;
        }

        public static NowDataDaloFactory Instance(string FilePath)
        {
            if (instance == null)
            {
                instance = new NowDataDaloFactory(FilePath);
            }
            return instance;
        }

        #endregion

        /// <summary>
        /// Creates a new NowDataDalo object
        /// </summary>
        public NowDataDalo GetNowDataDalo()
        {
            return new NowDataDalo(XmlDoc);
        }

        public void setInstanceToNull()
        {
            instance = null;
        }

    }
}
