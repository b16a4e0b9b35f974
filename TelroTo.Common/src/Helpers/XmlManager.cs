/*
 * Gives small helpers over LINQ to XML for reading and writing values by XPath or element name.
 * Each lookup takes the first match in document order. Element names go through XName.Get with no
 * namespace, so only elements without a namespace are found. On a miss, GetXmlAttributeValue
 * returns null, the element and node getters return an empty string, and SetXmlElementValue
 * returns false, so callers must check for the right empty value.
 */
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace TelroTo.Common.Helpers
{
    public class XmlManager : IXmlManager
    {
        public string GetXmlAttributeValue(XDocument document, string xPath)
        {
            string propertyValue = null;

            // no need to test document for null, this sets Result to null if you pass it null
            var matchingObjects = (IEnumerable)document?.XPathEvaluate(xPath);

            if (matchingObjects != null)
            {
                // A result that is already an array is used as it is; anything else is copied to
                // an array before taking the first item.
                var firstObject = (matchingObjects as object[] ?? matchingObjects.Cast<object>().ToArray()).FirstOrDefault();
                if (firstObject is XAttribute)
                {
                    propertyValue = (firstObject as XAttribute).Value;
                }
            }
            return propertyValue;
        }

        /// <summary>
        /// Value joins the text of all descendant nodes, so an element with child elements returns
        /// their combined text.
        /// </summary>
        public string GetXmlElement(XDocument document, string elementName)
        {
            var element = document.Descendants(XName.Get(elementName)).FirstOrDefault();
            return element == null ? string.Empty : element.Value;
        }

        /// <summary>
        /// Setting Value replaces all child nodes with a single text node. A missing element is not
        /// created; the method returns false instead.
        /// </summary>
        public bool SetXmlElementValue(XDocument document, string elementName, string value)
        {
            var element = document.Descendants(XName.Get(elementName)).FirstOrDefault();
            if (element != null)
            {
                element.Value = value;
                return true;
            }

            return false;
        }

        public string GetNodeValue(XDocument doc, string xPath)
        {
            // Only the first result is cast, so an XPath whose first match is an attribute or text
            // node throws InvalidCastException.
            var node = ((IEnumerable)doc.XPathEvaluate(xPath)).Cast<XElement>().FirstOrDefault();
            return node == null ? string.Empty : node.Value;
        }

        /// <summary>
        /// Loads the file again on every call. It returns true when any result is an element or an
        /// attribute, and a missing or invalid file throws.
        /// </summary>
        public bool IsNodeInXmlFile(string filepath, string xPath)
        {
            var document = XDocument.Load(filepath);
            return ((IEnumerable)document.XPathEvaluate(xPath)).Cast<object>()
                .Any(item => item is XAttribute || item is XElement);
        }

        public XDocument Load(string fileName)
        {
            return XDocument.Load(fileName);
        }
    }
}
