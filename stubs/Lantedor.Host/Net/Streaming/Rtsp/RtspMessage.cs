// Stand-in for the host platform's RTSP stack: an RTSP message with headers and a body.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Net.Streaming.Rtsp
{
    public class RtspMessage
    {
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        public string ContentType { get; private set; }
        public string Body { get; private set; }

        public void SetBody(string contentType, string body)
        {
            ContentType = contentType;
            Body = body;
            Headers["Content-Type"] = contentType;
            Headers["Content-Length"] = (body?.Length ?? 0).ToString();
        }

        /// <summary>The headers and body on one line, for logs.</summary>
        public virtual string GetDebugContext()
            => string.Join("; ", Headers.Select(h => h.Key + ": " + h.Value)) + (Body == null ? string.Empty : " | " + Body);
    }
}
