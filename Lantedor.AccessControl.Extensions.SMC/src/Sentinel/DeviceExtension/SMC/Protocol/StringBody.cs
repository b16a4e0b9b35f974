/*
 * Encodes the text once at construction, so the predicted length is exactly the byte count written
 * later, and repeated writes send the same bytes.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// A UTF-8 text body of a given media type.
    /// </summary>
    public sealed class StringBody : IBodyProvider
    {
        /// <summary>
        /// Writes no byte-order mark, so the bytes and the predicted length cover the text alone.
        /// </summary>
        private static readonly Encoding Utf8 = new UTF8Encoding(false);
        private readonly byte[] m_bytes;

        public StringBody(string contentType, string text, bool canLogBody = true)
        {
            ContentType = contentType;
            // A null text becomes an empty body of length 0.
            Text = text ?? string.Empty;
            m_bytes = Utf8.GetBytes(Text);
            CanLogBody = canLogBody;
        }

        public string Text { get; }

        public string ContentType { get; }

        public int? PredictedContentLength => m_bytes.Length;

        public bool CanLogBody { get; }

        public Task WriteToRequestStreamAsync(Stream stream) => stream.WriteAsync(m_bytes, 0, m_bytes.Length);
    }
}
