using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers
{
    public static class NetworkHelper
    {
        /// <summary>The directed broadcast address of each IPv4 address of the machine's interfaces that are up.</summary>
        public static IEnumerable<IPAddress> GetAllBroadcasts()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                .SelectMany(nic => nic.GetIPProperties().UnicastAddresses)
                .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork && ua.IPv4Mask != null)
                .Select(ua =>
                {
                    var address = ua.Address.GetAddressBytes();
                    var mask = ua.IPv4Mask.GetAddressBytes();
                    return new IPAddress(address.Select((b, i) => (byte)(b | ~mask[i])).ToArray());
                })
                .Distinct()
                .ToList();
        }
    }
}
