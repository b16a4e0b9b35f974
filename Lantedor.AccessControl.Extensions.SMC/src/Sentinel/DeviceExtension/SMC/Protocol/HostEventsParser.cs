using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads a list of the unit's events (a poll answer or an offline log chunk). An empty answer (a poll that
    /// timed out on the unit) is read as no event.
    /// </summary>
    public sealed class HostEventsParser<T> : IResponseParser<T>
    {
        private readonly Func<XElement, T> m_read;
        private readonly ILogger m_logger;

        public HostEventsParser(Func<XElement, T> read, ILogger logger)
        {
            m_read = read;
            m_logger = logger;
        }

        public string[] AcceptTypes => new[] { RequestWithXmlBody.XmlContentType };

        public async Task<T> ParseResponseAsync(string contentType, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var text = await reader.ReadToEndAsync();
                if (string.IsNullOrWhiteSpace(text))
                {
                    m_logger?.Debug?.Trace("Empty event answer");
                    return m_read(new XElement("Events"));
                }
                return m_read(XDocument.Parse(text).Root);
            }
        }
    }
}
