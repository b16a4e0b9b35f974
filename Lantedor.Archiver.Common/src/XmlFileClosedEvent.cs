using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common
{
    public class XmlFileClosedEvent
    {
        /// <summary>
        /// The properties use one-letter attribute names so that the payload stays short.
        /// </summary>
        [XmlAttribute("F")]
        public int FileNo { get; set; }

        [XmlAttribute("P")]
        public string Path { get; set; }

        [XmlAttribute("S")]
        public int SourceNo { get; set; }

        [XmlAttribute("C")]
        public Guid CollectionId { get; set; }

        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        public XmlFileClosedEvent()
        {
            // -1 marks a file number or source number that was never set.
            FileNo = -1;
            SourceNo = -1;
            Path = string.Empty;
        }

        public static XmlFileClosedEvent Deserialize(string xml)
        {
            // Parsing reads the attributes F, S, P and C that the serializer
            // writes; if any of them is missing, Attribute returns null and reading its Value
            // throws.
            var element = XElement.Parse(xml);
            var fileNo = int.Parse(element.Attribute("F").Value);
            var sourceNo = int.Parse(element.Attribute("S").Value);
            var path = element.Attribute("P").Value;
            var collectionId = Guid.Parse(element.Attribute("C").Value);
            return new XmlFileClosedEvent { FileNo = fileNo, SourceNo = sourceNo, Path = path, CollectionId = collectionId };
        }
    }
}
