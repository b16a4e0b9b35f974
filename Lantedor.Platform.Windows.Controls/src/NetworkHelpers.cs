using System;
using System.Linq;
using System.Net;


namespace Lantedor.Platform.Windows.Controls
{
    public static partial class NetworkHelpers
    {
        /// <summary>
        /// Method to check IP ADDRESS, Subnet Mask and Getaway Address are combinated correctly.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="subnetMask"></param>
        /// <param name="gateway"></param>
        /// <returns></returns>
        public static bool IsNetworkSettingsCombinationValid(IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway)
        {
            uint numericGatewayAddress = BitConverter.ToUInt32(Enumerable.Reverse(gateway.GetAddressBytes()).ToArray(), 0);
            uint numericIpAddress = BitConverter.ToUInt32(Enumerable.Reverse(ipAddress.GetAddressBytes()).ToArray(), 0);
            uint cidr = CalculatePrefixLength(subnetMask);

            // Shifting all ones left by 32 minus the prefix builds the mask, e.g. a prefix of 24
            // gives 0xFFFFFF00.
            uint shiftedCidr = UInt32.MaxValue << (Int32)(MaximumIPv4SubnetMaskPrefixLength - cidr);

            // If gateway is not set, that's fine, it's valid
            if (numericGatewayAddress == 0)
                return true;

            // If gateway and interface are not on the same network
            if ((numericGatewayAddress & shiftedCidr) != (numericIpAddress & shiftedCidr))
                return false;

            return true;
        }
    }
}
