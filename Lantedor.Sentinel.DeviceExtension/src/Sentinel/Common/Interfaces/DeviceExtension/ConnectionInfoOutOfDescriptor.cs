// Credentials the host adds when it builds a unit's connection information from its descriptor.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class ConnectionInfoOutOfDescriptor
    {
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>The address the host knows the unit at, when the descriptor has none.</summary>
        public System.Net.IPAddress IPAddress { get; set; }
    }
}
