/*
 * Collects tree-view entries flagged soac="1" from an XML document into TreeViewDalo objects,
 * walking down from a given parent id. GetRelevantTreeNodes empties the result list and calls
 * SearchTreeNodes. SearchTreeNodes selects the children of one parent, adds the flagged ones, then
 * calls itself for each child so that deeper levels follow. One instance is kept in a static
 * field, created by the first Instance call.
 */
using System;
using System.Xml;
using log4net;
using System.Reflection;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Utils
{
    [Serializable]
    public class TreeViewDaloFactory : XMLFactory
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private static TreeViewDaloFactory instance = null;
        /// <summary>
        /// Static and replaced by every SearchTreeNodes call, including the recursive ones. Each
        /// foreach below reads it only once, so a nested call's replacement does not change the
        /// level being walked.
        /// </summary>
        private static XmlNodeList _Xmlnodelist;
        /// <summary>
        /// Collects results across the whole recursion. The same list object is returned every
        /// time, so a list returned earlier is emptied and refilled by the next
        /// GetRelevantTreeNodes call.
        /// </summary>
        private List<TreeViewDalo> listNodes = new List<TreeViewDalo>();


        public TreeViewDaloFactory(string filePath)
            : base(filePath) { }

        public TreeViewDaloFactory(XmlDocument xmlDoc)
            : base(xmlDoc) { }

        /// <summary>
        /// Initialzes this class with the given xml document
        /// </summary>
        public static TreeViewDaloFactory Instance(string FilePath){
            if (instance == null)
            {
                instance = new TreeViewDaloFactory(FilePath);
            }
            return instance;
        }

        public static TreeViewDaloFactory Instance(XmlDocument xmlDocument)
        {
            if (instance == null)
            {
                instance = new TreeViewDaloFactory(xmlDocument);

            }
            return instance;
        }

        /// <summary>
        /// Generates a list with all relevant soac items from the xml.
        /// </summary>
        /// <param name="language">
        ///     From this node the soac name will be extracted.
        /// </param>
        /// <param name="id">
        ///     The parent id on which the funtion will go deeper.
        /// </param>
        public List<TreeViewDalo> GetRelevantTreeNodes(string language, string id)
        {
            listNodes.Clear();
            SearchTreeNodes(language, id);
            return listNodes;
        }

        /// <summary>
        /// Traverses the xml treeview structure and creates a new ObjectList with all nodes who have soac enabled.
        /// </summary>
        /// <param name="language">
        ///     From this node the soac name will be extracted.
        /// </param>
        /// <param name="id">
        ///     The parent id on which the funtion will go deeper.
        /// </param>
        public void SearchTreeNodes(string language, string id)
        {
            try
            {
                // The id is inserted unquoted, so XPath compares parentId as a number: id "5"
                // matches parentId 5 or 05.
                string query = "treeview/node[parentId=" + id + "]";
                _Xmlnodelist = XmlDoc.SelectNodes(query);
            }
            catch (System.Xml.XmlException exc)
            {
                log.Error("Error in the file " + XmlDoc.Name + ". " + exc.Message, exc);
                throw exc;
            }

            try
            {
                XmlAttributeCollection attributeCollection;
                // Set as the attributes are read in order, so an id attribute must come before
                // soac on the element for the new entry to get that node's id.
                string treeId = "";
                foreach (XmlNode xmlnode in _Xmlnodelist)
                {
                    attributeCollection = xmlnode.Attributes;
                    foreach (XmlAttribute attribute in attributeCollection)
                    {
                        if (attribute.Name.Equals("id"))
                        {
                            treeId = attribute.Value;
                        }
                        if (attribute.Name.Equals("soac"))
                        {
                            if (attribute.Value.Equals("1"))
                            {
                                // If soaclink is missing, SelectSingleNode returns null and
                                // reading InnerText throws, so the entry is built from link
                                // instead.
                                try
                                {
                                    listNodes.Add(new TreeViewDalo(
                                        treeId,
                                        xmlnode.SelectSingleNode("soaclink").InnerText,
                                        xmlnode.SelectSingleNode(language).InnerText,
                                        Convert.ToInt32(xmlnode.SelectSingleNode("parentId").InnerText),
                                        Convert.ToInt32(xmlnode.SelectSingleNode("sort").InnerText)
                                    ));
                                }
                                catch (Exception)
                                {
                                    listNodes.Add(new TreeViewDalo(
                                        treeId,
                                        xmlnode.SelectSingleNode("link").InnerText,
                                        xmlnode.SelectSingleNode(language).InnerText,
                                        Convert.ToInt32(xmlnode.SelectSingleNode("parentId").InnerText),
                                        Convert.ToInt32(xmlnode.SelectSingleNode("sort").InnerText)
                                    ));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Xml.XmlException exc)
            {
                // Only XmlException is caught here; other failures, such as a missing node or a
                // non-numeric parentId or sort in the fallback, reach the caller without being
                // logged.
                log.Error("Creating an insance of TreeViewDalo failed. " + exc.Message, exc);
                throw exc;
            }
            string parent = "";
            // The second pass descends into every child, flagged or not, so flagged nodes under
            // unflagged parents are still found; all children of one level are added before any of
            // their own children.
            foreach (XmlNode xmlnode in _Xmlnodelist)
            {
                XmlAttributeCollection attributeCollection = xmlnode.Attributes;
                foreach (XmlAttribute attribute in attributeCollection)
                {
                    if (attribute.Name.Equals("id"))
                    {
                        parent = attribute.Value;
                    }
                }
                // The recursion ends on a level with no children.
                SearchTreeNodes(language, parent);
            }
        }
    }
}
