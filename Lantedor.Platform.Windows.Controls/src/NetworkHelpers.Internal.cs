using System;
using System.Net;
using System.Net.NetworkInformation;


namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Network helper class.
    /// </summary>
    public static partial class NetworkHelpers
    {
        /// <summary>
        /// Maximum Ipv4 net mask prefix length.
        /// </summary>
        private const uint MaximumIPv4SubnetMaskPrefixLength = 32;

        /// <summary>
        /// Calculate the prefix length. An IPv4 address mask is a fixed-length 32-bit value that appears to be a dotted-decimal value.
        /// Each separator represents 8 bits and can have a maximum decimal value of 255.
        /// PrefixLength can be calculated by adding up the bits set in each byte that make up the net mask.
        /// </summary>
        /// <param name="subnetMask">The subnet MASK.</param>
        /// <returns>The prefix length.</returns>
        private static uint CalculatePrefixLength(IPAddress subnetMask)
        {
            // A null mask stops here instead of failing in GetAddressBytes.
            Guard.ArgumentNotNull(subnetMask, "subnetMask");

            uint cidr = 0;

            foreach (var octet in subnetMask.GetAddressBytes())
            {
                // Counting stops at the first zero octet, so no octet after it adds to the prefix.
                if(octet == 0)
                {
                    break;
                }

                if (octet == 255)
                {
                    cidr += 8;
                }
                else
                {
                    cidr += (8 - (uint)Math.Log((byte)~octet + 1, 2));
                }
            }

            return cidr;
        }
    }
}
