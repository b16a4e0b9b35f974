// Stand-in for the platform's streaming modes (Lantedor.Sentinel.Common.Config.Enumerations.StreamingMode).

namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum StreamingMode
    {
        Unicast,
        Multicast
    }
}
