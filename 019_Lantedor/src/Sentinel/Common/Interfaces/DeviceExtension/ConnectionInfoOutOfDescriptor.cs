// Credentials the host adds when it builds a unit's connection information from its descriptor.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class ConnectionInfoOutOfDescriptor
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
