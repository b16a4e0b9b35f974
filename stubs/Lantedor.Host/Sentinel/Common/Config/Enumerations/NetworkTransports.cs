// Stand-in for the host platform's configuration enumerations: how a stream travels.
using System;

namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    [Flags]
    public enum NetworkTransports
    {
        None = 0,
        UnicastUdp = 1,
        UnicastTcp = 2,
        Multicast = 4,
    }
}
