// Stand-in for the host platform's well-known IP ports.
namespace Lantedor.Net
{
    public static class IpPorts
    {
        /// <summary>RTSP's registered port.</summary>
        public const int Rtsp = 554;
    }
}
