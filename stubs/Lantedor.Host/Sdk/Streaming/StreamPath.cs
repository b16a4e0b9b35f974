// Stand-in for the SDK's StreamPath: one network path of a video stream, to the stream's source address.
using System;

namespace Lantedor.Sdk.Streaming
{
    public class StreamPath
    {
        private readonly Guid m_stream;

        public StreamPath(string ipAddress, string preferredTransportType, Guid stream)
        {
            IPAddress = ipAddress;
            PreferredTransportType = preferredTransportType;
            m_stream = stream;
        }

        public string IPAddress { get; }
        public string PreferredTransportType { get; }

        /// <summary>The URL of this stream through the media broker of the given host.</summary>
        public Uri BuildUrl(string host, MediaBrokerProtocol protocol) =>
            new Uri($"{protocol.ToString().ToLowerInvariant()}://{host}:554/{m_stream}");
    }
}
