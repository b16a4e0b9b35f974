// Stand-in for the SDK's StreamConnectionType flags (which network paths a stream may use).
using System;

namespace Lantedor.Sdk
{
    [Flags]
    public enum StreamConnectionType
    {
        None = 0,
        ViewOnly = 1,
        RecordingOnly = 2,
        LanOnly = 4,
        WanOnly = 8,
        MobileLan = 16,
        MobileWan = 32,
        Unicast = 64,
        Multicast = 128,
        /// <summary>Let the system choose; not a flag.</summary>
        BestAvailable = int.MinValue,
    }
}
