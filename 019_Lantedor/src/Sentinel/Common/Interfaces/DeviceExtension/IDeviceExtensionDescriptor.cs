// Describes one kind of unit to the host: its extension type and name, and the unit's serial.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDeviceExtensionDescriptor
    {
        /// <summary>The extension type; one plug-in per type.</summary>
        byte ExtensionType { get; }

        string ExtensionName { get; }

        string SerialNumber { get; }
    }
}
