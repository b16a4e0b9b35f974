using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace TelroTo.Common.Extensions
{
    public static class IPAddressExtensions
    {
        private static readonly IPAddress AutoAddressLowerBound = IPAddress.Parse("169.254.0.0");
        private static readonly IPAddress AutoAddressUpperBound = IPAddress.Parse("169.254.255.255");

        /// <summary>
        /// The address-family test runs first, so IPv6 addresses return false instead of making
        /// ToLongValue throw.
        /// </summary>
        public static bool IsAutoConfiguration(this IPAddress ipAddress)
        {
            return ipAddress.AddressFamily == AddressFamily.InterNetwork &&
                   ToLongValue(ipAddress).IsInRange(ToLongValue(AutoAddressLowerBound), ToLongValue(AutoAddressUpperBound));
        }

        public static long ToLongValue(this IPAddress ipAddress)
        {
            if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
            {
                throw new InvalidOperationException(
                    $"This operation is not supported for IPv6 addresses.");
            }

            var bytes = ipAddress.GetAddressBytes();
            return (16777216L*Convert.ToInt64(bytes[0])) + (65536L*Convert.ToInt64(bytes[1])) + (256L*Convert.ToInt64(bytes[2])) +
                   Convert.ToInt64(bytes[3]);
        }

        /// <summary>
        /// IPv6 text is wrapped in brackets so that a colon inside the address is not taken as a
        /// port separator. For example, "::1" becomes "[::1]", which ends in "]" and so keeps its
        /// last colon group. IPv4 text without a colon passes through unchanged.
        /// </summary>
        public static string GetFormattedAddress(this IPAddress ipAddress)
        {
            string formattedAddress = ipAddress.ToString();

            if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6 && !formattedAddress.StartsWith("["))
            {
                formattedAddress = $"[{formattedAddress}]";
            }
            
            formattedAddress = RemovePort(formattedAddress);

            return formattedAddress;
        }

        private static string RemovePort(string address)
        {
            // Matches a colon followed by one or more digits at the very end of the text.
            var extremeIpRegex = new Regex("((?::))(?:[0-9]+)$");

            var match = extremeIpRegex.Match(address);
            if (!match.Success)
            {
                return address;  // No port found
            }

            address = address.Replace(match.Value, string.Empty);
            return address;
        }
    }
}
