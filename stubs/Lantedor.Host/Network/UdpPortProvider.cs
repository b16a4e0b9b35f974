// Stand-in for the host platform's network library: finds a UDP port that no socket of this machine uses.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Lantedor.Network
{
    public static class UdpPortProvider
    {
        /// <summary>
        /// The first port of [minPort, maxPort], starting at startPort and wrapping, that is not in exclusions and
        /// has no UDP listener on this machine (on <paramref name="address"/> when given); -1 when none.
        /// </summary>
        public static int GetFreePort(int minPort, int maxPort, int startPort, IPAddress address, ICollection<int> exclusions)
        {
            var used = new HashSet<int>(IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners()
                .Where(e => address == null || e.Address.Equals(address) || e.Address.Equals(IPAddress.Any) || e.Address.Equals(IPAddress.IPv6Any))
                .Select(e => e.Port));
            var count = maxPort - minPort + 1;
            for (var i = 0; i < count; i++)
            {
                var port = minPort + (startPort - minPort + i) % count;
                if ((exclusions == null || !exclusions.Contains(port)) && !used.Contains(port))
                    return port;
            }
            return -1;
        }
    }
}
