// Stand-in for the host platform's RTSP stack: sends RTP packets interleaved on the RTSP TCP connection.
namespace Lantedor.Net.Streaming.Rtsp
{
    public interface IRtspInterleavedSender
    {
        void SendInterleaved(int channel, byte[] data, int offset, int count);
    }
}
