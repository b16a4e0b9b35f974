// Stand-in for the host platform's serialization library: XML (de)serialization helpers.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Serialization
{
    public static class SerializationHelper
    {
        /// <summary>The object as XML of its own type, unindented unless asked, without declaration or namespaces unless asked.</summary>
        public static string SerializeToCompactXml(this object value, bool indent, bool includeXmlDeclaration, bool includeNamespaces)
        {
            var serializer = new XmlSerializer(value.GetType());
            var settings = new XmlWriterSettings { Indent = indent, OmitXmlDeclaration = !includeXmlDeclaration };
            using (var text = new StringWriter())
            using (var writer = XmlWriter.Create(text, settings))
            {
                if (includeNamespaces)
                {
                    serializer.Serialize(writer, value);
                }
                else
                {
                    var namespaces = new XmlSerializerNamespaces();
                    namespaces.Add(string.Empty, string.Empty);
                    serializer.Serialize(writer, value, namespaces);
                }
                writer.Flush();
                return text.ToString();
            }
        }

        /// <summary>Reads a <typeparamref name="T"/> from XML; empty or unreadable XML gives default(T).</summary>
        public static T SafeDeserialize<T>(this string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return default(T);
            }

            try
            {
                using (var reader = new StringReader(xml))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return default(T);
            }
        }
    }
}
