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

        /// <summary>The object as XML of <paramref name="type"/>, without declaration or namespaces, indented when asked.</summary>
        public static string SerializeToCompactXml(object value, Type type, bool indent = false)
        {
            var serializer = new XmlSerializer(type);
            var settings = new XmlWriterSettings { Indent = indent, OmitXmlDeclaration = true };
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var text = new StringWriter())
            using (var writer = XmlWriter.Create(text, settings))
            {
                serializer.Serialize(writer, value, namespaces);
                writer.Flush();
                return text.ToString();
            }
        }

        /// <summary>
        /// Reads a <typeparamref name="T"/> from XML, knowing <paramref name="extraTypes"/> too, under the root
        /// <paramref name="root"/> when given. Empty XML gives default(T); unreadable XML throws, or gives default(T)
        /// when <paramref name="safe"/>.
        /// </summary>
        public static T Deserialize<T>(string xml, Type[] extraTypes = null, XmlAttributeOverrides overrides = null, XmlRootAttribute root = null, bool safe = false)
        {
            if (string.IsNullOrEmpty(xml))
                return default(T);
            var serializer = new XmlSerializer(typeof(T), overrides, extraTypes ?? Type.EmptyTypes, root, null);
            try
            {
                using (var reader = new StringReader(xml))
                    return (T)serializer.Deserialize(reader);
            }
            catch (InvalidOperationException) when (safe)
            {
                return default(T);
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
