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
    }
}
