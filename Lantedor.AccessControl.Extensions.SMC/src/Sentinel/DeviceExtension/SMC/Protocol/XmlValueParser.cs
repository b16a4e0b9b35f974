using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads a single value answered by the unit as the text of the document's root element,
    /// e.g. <c>&lt;Serial&gt;SMC-0001&lt;/Serial&gt;</c>.
    /// </summary>
    public sealed class XmlValueParser<T> : IResponseParser<T>
    {
        private readonly Func<string, T> m_convert;

        public XmlValueParser(Func<string, T> convert)
        {
            m_convert = convert;
        }

        public string[] AcceptTypes => new[] { RequestWithXmlBody.XmlContentType };

        public async Task<T> ParseResponseAsync(string contentType, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var text = await reader.ReadToEndAsync();
                return m_convert(XDocument.Parse(text).Root.Value.Trim());
            }
        }
    }

    /// <summary>The value parsers of the unit's scalar answers.</summary>
    public static class XmlValueParsers
    {
        public static XmlValueParser<string> Text { get; } = new XmlValueParser<string>(s => s);

        public static XmlValueParser<int> Int32 { get; } = new XmlValueParser<int>(s => int.Parse(s, CultureInfo.InvariantCulture));

        public static XmlValueParser<bool> Boolean { get; } = new XmlValueParser<bool>(s => bool.Parse(s));
    }
}
