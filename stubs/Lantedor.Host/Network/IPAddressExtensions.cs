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

        /// <summary>Whether the address is an IPv4 one.</summary>
        public static bool IsIPv4(this IPAddress address)
            => address != null && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;

        /// <summary>The IPv4 address as a number, first byte highest (192.168.0.1 is 0xC0A80001), so ranges compare.</summary>
        public static long ToLongValue(this IPAddress address)
        {
            var bytes = address.GetAddressBytes();
            long value = 0;
            foreach (var b in bytes)
                value = (value << 8) | b;
            return value;
        }

        /// <summary>The IPv4 address of a number made by <see cref="ToLongValue"/>.</summary>
        public static IPAddress ToIpAddress(uint value)
            => new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });

        /// <summary>The IPv4 address of a number made by <see cref="ToLongValue"/> (its low 32 bits).</summary>
        public static IPAddress ToIpAddress(this long value) => ToIpAddress((uint)value);
    }
}
