// The entry of a device-extension plug-in: its extension type, its descriptor and discovery types,
// the extension type to drive a given unit, and its host notifications.
using System;
using Lantedor.Sentinel.DeviceExtension;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDeviceExtensionPluginDescriptor
    {
        byte ExtensionType { get; }

        Type ExtensionDescriptorType { get; }

        Type TypeDiscovery { get; }

        /// <summary>The extension class that drives the unit reached with <paramref name="connectionInfo"/>.</summary>
        Type GetTypeExtension(IUnitConnectionInfo connectionInfo);

        IHostlifetimeAware HostlifetimeNotifications { get; }

        IHostingChangeAware HostingChangeNotifications { get; }
    }
}
