// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): one recorded audit entry (values as
// text), and the XML (de)serialization formatters use to store objects in it.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Platform.Audit
{
    public class AuditData
    {
        public AuditData(Guid entityId, Guid propertyId, string oldValue, string newValue)
        {
            EntityId = entityId;
            PropertyId = propertyId;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Guid EntityId { get; }

        public Guid PropertyId { get; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        /// <summary>Extra value a formatter stores with the entry.</summary>
        public string ValueEx { get; set; }

        public static string Serialize(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var serializer = new XmlSerializer(value.GetType());
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var text = new StringWriter())
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                serializer.Serialize(writer, value, namespaces);
                writer.Flush();
                return text.ToString();
            }
        }

        /// <summary>Reads back what <see cref="Serialize"/> wrote; throws on text that is not such XML.</summary>
        public static T Deserialize<T>(string value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(value ?? string.Empty))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>An entry whose values a formatter fills in afterwards (as text or in <see cref="ValueEx"/>).</summary>
        public AuditData(Guid entityId, Guid propertyId)
            : this(entityId, propertyId, null, null)
        {
        }
    }
}
