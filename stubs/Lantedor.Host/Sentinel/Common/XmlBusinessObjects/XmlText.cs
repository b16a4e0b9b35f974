// Stand-in helper of the host platform's XML business objects: an object to and from its XmlSerializer text.
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects
{
    internal static class XmlText
    {
        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static string Serialize<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
