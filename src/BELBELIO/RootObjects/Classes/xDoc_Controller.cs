using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BELBELIO.RootObjects.Classes
{
    /// <summary>
    /// XML helpers for the theme documents. Paths are XPath, evaluated against the node given.
    /// </summary>
    static class xDoc_Controller
    {
        /// <summary>
        /// A file that can't be read or parsed gives an empty document.
        /// </summary>
        public static XDocument loadDocumentFile(string path)
        {
            try
            {
                return XDocument.Load(path);
            }
            catch (Exception) { }
            return new XDocument();
        }
        /// <summary>
        /// Text that isn't XML gives an empty document.
        /// </summary>
        public static XDocument loadDocumentString(string text)
        {
            try
            {
                return XDocument.Parse(text);
            }
            catch (Exception) { }
            return new XDocument();
        }
        public static IEnumerable<XElement> nodesReturn(string xpath, XNode node) => node.XPathSelectElements(xpath);
        /// <summary>
        /// The first element the path matches, or null.
        /// </summary>
        public static XElement? nodeReturn(string xpath, XNode node) => nodesReturn(xpath, node).FirstOrDefault();
        public static string? nodeValue(XElement? node) => node?.Value;
        /// <summary>
        /// The text of the first match, or defaultValue where the path matches nothing.
        /// </summary>
        public static string nodeValue(string xpath, string defaultValue, XNode node) => nodeValue(nodeReturn(xpath, node)) ?? defaultValue;
        /// <summary>
        /// Sets the text of the first match. A path that matches nothing changes nothing.
        /// </summary>
        public static void nodeUpdate(string xpath, string value, XNode node)
        {
            XElement? element = nodeReturn(xpath, node);
            if (element != null)
                element.Value = value;
        }
    }
}
