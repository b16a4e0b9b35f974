// One address a unit can be reached at: an IP address or a host name.
using System;
using System.Net;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// The nested sealed types are the two forms an address takes, and callers tell them apart by a
    /// type test.
    /// </summary>
    public abstract class ReachableByIPUnitConnectionInfo
    {
        public sealed class IpAddressUnitConnectionInfo : ReachableByIPUnitConnectionInfo
        {
            public IpAddressUnitConnectionInfo(IPAddress address) { Address = address; }
            public IPAddress Address { get; }
            /// <summary>
            /// This returns null when Address is null, through the null-conditional call.
            /// </summary>
            public override string ToString() => Address?.ToString();
        }

        public sealed class HostnameUnitConnectionInfo : ReachableByIPUnitConnectionInfo
        {
            public HostnameUnitConnectionInfo(string hostname) { Hostname = hostname; }
            public string Hostname { get; }
            /// <summary>
            /// This returns the host name exactly as given, including null or an empty string.
            /// </summary>
            public override string ToString() => Hostname;
        }
    }
}
