// Stand-in for the host platform's XML business object base: an object kept as XML in the directory, serialized
// with the type its constructor names.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects
{
    [Serializable]
    public abstract class XmlBusinessObjectBase
    {
        [NonSerialized]
        private readonly Type m_serializedType;

        protected XmlBusinessObjectBase()
        {
        }

        protected XmlBusinessObjectBase(Type serializedType)
        {
            m_serializedType = serializedType;
        }

        /// <summary>The object as XML (no declaration, no namespaces).</summary>
        public virtual string Serialize()
        {
            var serializer = new XmlSerializer(m_serializedType ?? GetType());
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var text = new StringWriter())
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                serializer.Serialize(writer, this, namespaces);
                writer.Flush();
                return text.ToString();
            }
        }

        /// <summary>
        /// Reads an object of <paramref name="targetType"/> from <paramref name="xml"/>. Empty or unreadable XML gives
        /// null, or throws when <paramref name="throwOnError"/> is set.
        /// </summary>
        public static object Deserialize(string xml, Type targetType, bool throwOnError = false)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            try
            {
                using (var reader = new StringReader(xml))
                {
                    return new XmlSerializer(targetType).Deserialize(reader);
                }
            }
            catch (InvalidOperationException) when (!throwOnError)
            {
                return null;
            }
        }
    }
}
