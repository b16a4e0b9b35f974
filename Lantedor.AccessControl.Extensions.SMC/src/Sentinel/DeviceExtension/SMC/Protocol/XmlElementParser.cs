/*
 * Reads the whole answer as text, parses it, and hands the root element to the function given at
 * construction, which maps it to the result.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads an XML answer of the unit through a function of its root element.</summary>
    public sealed class XmlElementParser<T> : IResponseParser<T>
    {
        private readonly Func<XElement, T> m_read;

        public XmlElementParser(Func<XElement, T> read)
        {
            m_read = read;
        }

        public string[] AcceptTypes => new[] { RequestWithXmlBody.XmlContentType };

        public async Task<T> ParseResponseAsync(string contentType, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var text = await reader.ReadToEndAsync();
                // An empty or malformed answer makes XDocument.Parse throw before the function
                // runs. Errors raised by the function itself also reach the caller.
                return m_read(XDocument.Parse(text).Root);
            }
        }
    }
}
