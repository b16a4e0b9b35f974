using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;

namespace TelroTo.Business.Helpers
{
    public class NetworkHelper : INetworkHelper
    {
        public string GetHostName()
        {
            return Dns.GetHostName();
        }

        public IEnumerable<IPAddress> GetLocalIPAddresses()
        {
            // Only IPv4 and IPv6 addresses are kept; addresses from other families that DNS
            // resolves are dropped.
            var localIp = Dns.GetHostAddresses(Dns.GetHostName()).Where(x => x.AddressFamily == AddressFamily.InterNetwork || x.AddressFamily == AddressFamily.InterNetworkV6);
            return localIp.ToList();
        }

        public IEnumerable<NetworkInterface> GetLocalNetworkAdapters()
        {
            var result = new List<NetworkInterface>();
            // Stops a second interface with the same MAC from being returned; only the first one
            // enumerated is kept.
            var physicalAddressesUsedByPreviousNetworkInterface = new HashSet<string>();
            NetworkInterface[] interfaces;

            // The standard method refresh Win32_NetworkAdapterConfiguration, which is sometimes very slow, has a known bug and cannot be aborted.
            // Usually the second try succeed if the WMI database is refresh by the first.
            try
            {
                interfaces = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch
            {
                // Not wrapped, so a second failure reaches the caller.
                interfaces = NetworkInterface.GetAllNetworkInterfaces();
            }

            // Since Win32_NetworkAdapterConfiguration is sometimes wrong, we have to check again.
            foreach (NetworkInterface networkInterface in interfaces)
            {
                try
                {
                    string physicalAddress = networkInterface.GetPhysicalAddress().ToString();

                    // Discard these type of interface
                    if (networkInterface.OperationalStatus != OperationalStatus.Up ||
                        networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                        string.IsNullOrEmpty(networkInterface.Name) ||
                        string.IsNullOrEmpty(physicalAddress) ||
                        !physicalAddressesUsedByPreviousNetworkInterface.Add(physicalAddress))
                    {
                        // HashSet.Add returns false for a MAC already seen, so this check also
                        // records the address.
                        continue;
                    }

                    // A good interface has been found !!!
                    result.Add(networkInterface);
                }
                catch
                {
                }
            }

            return result;
        }


        /// <summary>
        /// Returns all IP address for a MAC address.
        /// </summary>
        /// <param name="physicalAddress">The physical address of the network adapter.</param>
        public IEnumerable<IPAddress> GetLocalIPAddresses(PhysicalAddress physicalAddress)
        {
            if (physicalAddress == null)
            {
                throw new System.ArgumentNullException(nameof(physicalAddress));
            }

            var ipAddresses = new List<IPAddress>();

            // Only adapters that passed the filters above are searched; an adapter that is down or
            // a loopback gives an empty list.
            NetworkInterface networkInterface = GetLocalNetworkAdapters()
                .FirstOrDefault(n => n.GetPhysicalAddress().Equals(physicalAddress));

            if (networkInterface == null)
            {
                return ipAddresses;
            }

            var allIpInter = networkInterface.GetIPProperties().UnicastAddresses
                .Where(ip => ip.Address.AddressFamily == AddressFamily.InterNetwork || ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                .ToList();

            // Check if there are non-APIPA IP, if so we must discard the APIPA ones
            bool nonApipaAddressFound = allIpInter.Any(ipInfo => !ipInfo.Address.IsAutoConfiguration());

            foreach (UnicastIPAddressInformation ipAddr in allIpInter)
            {
                // Randomly generated addresses are skipped on the first pass.
                if (!ipAddr.IsRandomlyGenerated())
                {
                    // An APIPA address is dropped only when a non-APIPA address also exists.
                    if ((nonApipaAddressFound && ipAddr.Address.IsAutoConfiguration()) == false)
                    {
                        ipAddresses.Add(ipAddr.Address);
                    }
                }
            }

            // When the filters leave nothing, every IPv4 and IPv6 address of the adapter is
            // returned unfiltered instead of an empty list.
            if (ipAddresses.Count == 0)
            {
                foreach (UnicastIPAddressInformation ipAddr in allIpInter)
                {
                    ipAddresses.Add(ipAddr.Address);
                }
            }
            return ipAddresses;
        }

        /// <summary>
        /// Will return all IP on the device who are active no 0.0.0, no loopbacks, up and not uplink disconnect...
        /// </summary> 
        public IEnumerable<IPAddress> GetConcreteIPAddresses()
        {
            List<PhysicalAddress> physicalAddresses = GetLocalNetworkAdapters().Select(mac => mac.GetPhysicalAddress()).ToList();

            if (physicalAddresses.Count > 0)
            {
                // 'Win32_NetworkAdapterConfiguration' is refreshed for physical addresses, but sometimes a physical address is missing !
                // (It happened when the MAC address was modified by VMWare virtual network adapter). The filter below fix this issue.
                for (int i = 0; i < physicalAddresses.Count; i++)
                {
                    // An adapter with no address is dropped; the index steps back so the next item
                    // is not skipped after RemoveAt.
                    if (!GetLocalIPAddresses(physicalAddresses[i]).Any())
                    {
                        physicalAddresses.RemoveAt(i);
                        i--;
                    }
                }
            }


            //******* End of the fix ********
            List<IPAddress> result = new List<IPAddress>();

            // IPV4
            result.AddRange(physicalAddresses.SelectMany(mac => GetConcreteIPAddresses(mac, AddressFamily.InterNetwork)));

            // IPV6
            result.AddRange(physicalAddresses.SelectMany(mac => GetConcreteIPAddresses(mac, AddressFamily.InterNetworkV6).Where(ip => !ip.IsIPv6LinkLocal)));
            // All IPv4 addresses come first, then IPv6 addresses other than link-local.
            return result;
        }

        /// <summary>
        /// Returns all IP address of the given family for a MAC address.
        /// </summary>
        /// <param name="physicalAddress">The physical address of the network adapter.</param>
        /// <param name="addressFamily">The IP version, use AddressFamily.InterNetwork for IP v4 and AddressFamily.InterNetworkV6 for IP v6.</param>
        public IEnumerable<IPAddress> GetConcreteIPAddresses(PhysicalAddress physicalAddress, AddressFamily addressFamily)
        {
            if (physicalAddress == null)
            {
                throw new System.ArgumentNullException(nameof(physicalAddress));
            }

            // Re-enumerates the adapters on every call, which is expensive when called once per
            // MAC and family.
            IEnumerable<IPAddress> localIpAddresses = GetLocalIPAddresses(physicalAddress);

            //We filter out the APIPA IP if there are some other.
            var filterApipaOut = localIpAddresses.Any(ip => ip.IsAutoConfiguration() == false);

            // The APIPA check covers every family, so a non-APIPA IPv6 address also removes APIPA
            // IPv4 addresses.
            return localIpAddresses.Where(o => o.AddressFamily == addressFamily && (!filterApipaOut || o.IsAutoConfiguration() == false)).ToList();
        }
    }
}
