// Stand-in for the SDK's MediaBrokerProtocol (the protocol a stream URL is built for).
namespace Lantedor.Sdk.Streaming
{
    public enum MediaBrokerProtocol
    {
        RTSP,
    }
}
