// Stand-in for the host platform's XML helpers: one XmlSerializer kept per type (XmlHelpers<T>).
using System;
using System.Xml.Serialization;

namespace Lantedor.Serialization
{
    public static class XmlHelpers<T>
    {
        public static XmlSerializer Serializer { get; } = new XmlSerializer(typeof(T));
    }
}
