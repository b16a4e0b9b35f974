/*
 * Defines the XML form used to export a set of map objects. A MapObjects root carries a
 * georeference flag and repeated MapObject elements. Each element holds a type id, position, size,
 * points, entity id and the object's data string as CDATA. MapObjectsSerializer converts the whole
 * set to and from text, returning an empty string or null on any failure instead of throwing.
 */
namespace Lantedor.Platform.Maps.MapObjects
{
    using Lantedor.Platform.Interfaces.Maps;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlInclude lets a MapObject element carry the ImageSerializer subtype, so it round-trips as
    /// that type.
    /// </summary>
    [XmlRoot("MapObject")]
    [XmlInclude(typeof(ImageSerializer))]
    public class MapObjectSerializer
    {
        private string m_data;

        [XmlElement("Type")]
        public Guid Type { get; set; }

        [XmlElement("Position")]
        public Point Position { get; set; }

        [XmlElement("Width")]
        public double Width { get; set; }

        [XmlElement("Height")]
        public double Height { get; set; }

        [XmlElement("Points")]
        public List<Point> Points { get; set; }

        [XmlElement("Data")]
        public XmlCDataSection Data
        {
            // Wrapping the text in CDATA keeps markup inside the data string from being escaped.
            // On read, the section's text is stored back.
            get { return new XmlDocument().CreateCDataSection(m_data); }
            set { m_data = value.Value; }
        }

        /// <summary>
        /// Plain-string access to the same field, hidden from the serializer.
        /// </summary>
        [XmlIgnore]
        public string XmlData
        {
            get => m_data;
            set => m_data = value;
        }

        [XmlElement("EntityId")]
        public Guid EntityId { get; set; }

        public MapObjectSerializer()
        {
        }

        /// <summary>
        /// Only Data is read from the map object; every other value comes from the caller.
        /// </summary>
        public MapObjectSerializer(MapObject mapObject, Guid type, Guid entityId, double width, double height, Point position, List<Point> points)
        {
            XmlData = mapObject.Data;
            Type = type;
            EntityId = entityId;
            Width = width;
            Height = height;
            Position = position;
            Points = points;
        }
    }

    [XmlRoot("MapObjects")]
    public class MapObjectsSerializer
    {
        [XmlElement("IsGeoreferenced")]
        public bool IsGeoreferenced { get; set; }

        [XmlElement("MapObject")]
        public List<MapObjectSerializer> MapObjects { get; set; }

        public MapObjectsSerializer()
        {
        }

        public string Serialize()
        {
            try
            {
                var writerSettings = new XmlWriterSettings();
                writerSettings.OmitXmlDeclaration = true;
                writerSettings.Indent = true;
                // Without this, the writer throws on characters invalid in XML, and the whole
                // export returns an empty string.
                writerSettings.CheckCharacters = false;
                writerSettings.Encoding = new System.Text.UTF8Encoding(false);

                var xmlNamespaces = new XmlSerializerNamespaces();
                xmlNamespaces.Add(string.Empty, string.Empty);

                var xmlSerializer = new XmlSerializer(typeof(MapObjectsSerializer));

                using (var writer = new System.IO.StringWriter())
                {
                    using (var xmlWriter = XmlWriter.Create(writer, writerSettings))
                    {
                        xmlSerializer.Serialize(xmlWriter, this, xmlNamespaces);

                        return writer.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached only when serialization throws.
            return string.Empty;
        }

        public static MapObjectsSerializer Deserialize(string xml)
        {
            // Stays null for null or empty input and for XML that cannot be read.
            MapObjectsSerializer deserializedMapObjects = null;

            if (!string.IsNullOrEmpty(xml))
            {
                try
                {
                    var xmlSerializer = new XmlSerializer(typeof(MapObjectsSerializer));

                    // Serialize writes control characters in Data as they are, which no XML reader
                    // takes, so they are dropped before reading and the map objects still load.
                    using (var reader = new System.IO.StringReader(Regex.Replace(xml, @"[\x00-\x08\x0B\x0C\x0E-\x1F]", string.Empty)))
                    {
                        deserializedMapObjects = xmlSerializer.Deserialize(reader) as MapObjectsSerializer;
                    }
                }
                catch (Exception)
                {
                }
            }

            return deserializedMapObjects;
        }
    }
}
