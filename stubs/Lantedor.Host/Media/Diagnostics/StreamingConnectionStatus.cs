// Stand-in for the host media stack's connection states of a stream (Lantedor.Media.Diagnostics.StreamingConnectionStatus).

namespace Lantedor.Media.Diagnostics
{
    public enum StreamingConnectionStatus
    {
        Unknown,
        Connecting,
        Connected,
        Disconnected
    }
}
