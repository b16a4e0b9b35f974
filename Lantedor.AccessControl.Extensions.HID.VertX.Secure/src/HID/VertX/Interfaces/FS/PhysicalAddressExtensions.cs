/*
 * Formats a MAC address as upper-case hex byte pairs joined by colons.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS
{
    public static class PhysicalAddressExtensions
    {
        /// <summary>"00:06:8E:02:20:3A", the form the descriptors keep.</summary>
        public static string ToColonSeparatedString(this PhysicalAddress address)
            => string.Join(":", address.GetAddressBytes().Select(b => b.ToString("X2")));
    }
}
