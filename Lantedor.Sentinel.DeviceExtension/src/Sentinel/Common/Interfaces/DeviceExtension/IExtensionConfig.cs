// What the host needs to know of an extension type's configuration: where its units are discovered and its settings section.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IExtensionConfig
    {
        ushort[] DiscoveryPorts { get; }
        int ExtensionSectionId { get; }
        string FullName { get; }
    }
}
