using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads an XML document answered by the unit into a <typeparamref name="T"/> with the XmlSerializer;
    /// arrays are read from a root element named <paramref name="rootName"/>.
    /// </summary>
    public sealed class XmlSerializerParser<T> : IResponseParser<T>
    {
        private readonly XmlSerializer m_serializer;

        public XmlSerializerParser(string rootName = null)
        {
            m_serializer = rootName == null ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), new XmlRootAttribute(rootName));
        }

        public string[] AcceptTypes => new[] { RequestWithXmlBody.XmlContentType };

        public async Task<T> ParseResponseAsync(string contentType, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var text = await reader.ReadToEndAsync();
                using (var textReader = new StringReader(text))
                {
                    return (T)m_serializer.Deserialize(textReader);
                }
            }
        }
    }
}
