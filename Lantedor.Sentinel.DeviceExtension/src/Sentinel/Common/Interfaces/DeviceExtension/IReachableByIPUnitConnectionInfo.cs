// A unit's connection information that lists the IP addresses it can be reached at.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IReachableByIPUnitConnectionInfo
    {
        IEnumerable<ReachableByIPUnitConnectionInfo> Addresses { get; }
    }
}
