/*
 * LINQ to XML helpers: load a file, read attributes, elements and node values by XPath, set an
 * element by name, test a file for a node.
 */
using System.Xml.Linq;

namespace TelroTo.Common.Helpers
{
    public interface IXmlManager
    {
        string GetXmlAttributeValue(XDocument document, string xPath);
        string GetXmlElement(XDocument document, string xPath);

        bool SetXmlElementValue(XDocument document, string elementName, string value);
        
        string GetNodeValue(XDocument doc, string xPath);
        
        bool IsNodeInXmlFile(string filepath, string xPath);

        XDocument Load(string fileName);
    }
}
