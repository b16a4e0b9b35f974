// Stand-in for the host platform's network library: IP address helpers.
using System.Net;
using System.Net.Sockets;

namespace Lantedor.Network
{
    public static class IPAddressExtensions
    {
        /// <summary>True for 224.0.0.0/4 and ff00::/8.</summary>
        public static bool IsMulticast(this IPAddress address)
        {
            if (address.AddressFamily == AddressFamily.InterNetworkV6)
                return address.IsIPv6Multicast;
            var bytes = address.GetAddressBytes();
            return bytes.Length == 4 && (bytes[0] & 0xF0) == 0xE0;
        }
    }
}
