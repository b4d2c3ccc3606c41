using System.Collections.Generic;
using System.Xml;

namespace SymeTec.Common
{
    public static class XmlHelper
    {
        /// <summary>
        /// Parses XML text (not a file path) into a document.
        /// </summary>
        public static XmlDocument LoadXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// Loads the XML file.
        /// </summary>
        public static XmlDocument LoadXmlDoc(string filePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            return doc;
        }

        /// <summary>
        /// Writes a new file holding &lt;rootName&gt;&lt;childName /&gt;&lt;/rootName&gt;; false when it
        /// cannot be written.
        /// </summary>
        public static bool CreateXML(string filePath, string rootName, string childName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement root = doc.CreateElement(rootName);
                root.AppendChild(doc.CreateElement(childName));
                doc.AppendChild(root);
                doc.Save(filePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The texts of the children of root's child nodeName, in order and without repeats; null
        /// when root has no such child.
        /// </summary>
        public static List<string> GetNodesToList(XmlNode root, string nodeName)
        {
            XmlNode node = root.SelectSingleNode(nodeName);
            if (node == null)
            {
                return null;
            }
            List<string> list = new List<string>();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (!list.Contains(child.InnerText))
                {
                    list.Add(child.InnerText);
                }
            }
            return list;
        }
    }
}
