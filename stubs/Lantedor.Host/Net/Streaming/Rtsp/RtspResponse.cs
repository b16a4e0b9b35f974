// Stand-in for the host platform's RTSP stack: a response with its status code.
namespace Lantedor.Net.Streaming.Rtsp
{
    public class RtspResponse : RtspMessage
    {
        public int StatusCode { get; set; } = 200;

        public override string GetDebugContext() => "RTSP/1.0 " + StatusCode + "; " + base.GetDebugContext();
    }
}
