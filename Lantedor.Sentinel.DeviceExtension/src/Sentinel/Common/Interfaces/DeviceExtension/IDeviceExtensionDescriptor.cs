// Describes one kind of unit to the host: its extension type and name, and the unit's serial.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDeviceExtensionDescriptor : IDeviceSpecificXMLFormatter
    {
        /// <summary>The extension type; one plug-in per type.</summary>
        byte ExtensionType { get; }

        string ExtensionName { get; }

        string SerialNumber { get; }

        /// <summary>The unit's MAC address.</summary>
        string PhysicalAddress { get; }

        /// <summary>Model variant within the extension type.</summary>
        byte ExtensionSubType { get; }

        string FirmwareVersion { get; set; }

        bool IsDHCP { get; set; }

        /// <summary>UDP port the unit answers discovery on.</summary>
        int DiscoveryPort { get; set; }

        /// <summary>Access decisions are taken by the host and the unit together.</summary>
        bool MixedMode { get; }
    }
}
