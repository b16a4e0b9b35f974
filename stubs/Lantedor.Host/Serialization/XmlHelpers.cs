// Stand-in for the host platform's XML helpers (XmlSerializer based).
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Serialization
{
    public static class XmlHelpers
    {
        /// <summary>The object's XML without declaration or indentation; namespaces kept when asked.</summary>
        public static string SerializeToCompactXml(object o, bool withNamespaces)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = false };
            var ns = new XmlSerializerNamespaces();
            if (!withNamespaces) ns.Add(string.Empty, string.Empty);
            using (var sw = new StringWriter())
            {
                using (var w = XmlWriter.Create(sw, settings))
                    new XmlSerializer(o.GetType()).Serialize(w, o, ns);
                return sw.ToString();
            }
        }

        public static T Deserialize<T>(string xml, bool withNamespaces)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        /// <summary>The object read from its XML; a new empty object when the text is empty or is not such XML.</summary>
        public static T SafeDeserialize<T>(string xml) where T : new()
        {
            if (string.IsNullOrEmpty(xml))
                return new T();
            try
            {
                using (var reader = new StringReader(xml))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            catch (InvalidOperationException)
            {
                return new T();
            }
        }

        /// <summary>The object as indented XML with its declaration.</summary>
        public static string Serialize(object o)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(o.GetType());
            using (var writer = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, o);
                return writer.ToString();
            }
        }

        /// <summary>The object's XML without declaration, indentation or namespaces.</summary>
        public static string SerializeToCompactXml(object o) => SerializeToCompactXml(o, false);

        /// <summary>Reads the object from its XML; false (and the default) when the text is empty or is not such XML.</summary>
        public static bool TryDeserialize<T>(string xml, out T value)
        {
            value = default(T);
            if (string.IsNullOrEmpty(xml))
                return false;
            try
            {
                using (var reader = new StringReader(xml))
                    value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }


        /// <summary>The object read from its XML; throws when the text is not such XML.</summary>
        public static T Deserialize<T>(string xml) => Deserialize<T>(xml, false);
    }
}
