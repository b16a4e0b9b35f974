using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The network helper interface.
    /// </summary>
    public interface INetworkHelper
    {
        /// <summary>
        /// Gets the local i p addresses.
        /// </summary>
        /// <returns>The local IP addresses.</returns>
        IEnumerable<IPAddress> GetLocalIPAddresses();

        /// <summary>
        /// Gets the local host name.
        /// </summary>
        string GetHostName();

        /// <summary>
        /// Gets the local network adapters.
        /// </summary>
        /// <returns></returns>
        IEnumerable<NetworkInterface> GetLocalNetworkAdapters();

        /// <summary>
        /// Gets the local IP addresses from a physical address.
        /// </summary>
        /// <param name="physicalAddress">The physical address.</param>
        /// <returns></returns>
        IEnumerable<IPAddress> GetLocalIPAddresses(PhysicalAddress physicalAddress);

        /// <summary>
        /// Gets the concrete i p addresses.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IPAddress> GetConcreteIPAddresses();

        /// <summary>
        /// Gets the concrete i p addresses.
        /// </summary>
        /// <param name="physicalAddress">The physical address.</param>
        /// <param name="addressFamily">The addressFamily.</param>
        /// <returns></returns>
        IEnumerable<IPAddress> GetConcreteIPAddresses(PhysicalAddress physicalAddress, AddressFamily addressFamily);
    }
}
