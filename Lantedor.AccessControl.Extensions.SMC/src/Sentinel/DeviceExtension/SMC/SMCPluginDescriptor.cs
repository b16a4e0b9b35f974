/*
 * Gives the host the SMC driver's entry points: the discovery, descriptor and extension types and
 * the lifetime and hosting-change listeners. The assembly attributes map the descriptor and
 * plug-in interfaces to these concrete types.
 */
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using System;

// The host's plug-in scan finds this driver by its descriptor, then takes this entry from the same assembly.
[assembly: Lantedor.Reflection.AssemblyLevelMapping(typeof(IDeviceExtensionDescriptor), typeof(Lantedor.Sentinel.DeviceExtension.SMC.SMCDescriptor))]
[assembly: Lantedor.Reflection.AssemblyLevelMapping(typeof(IDeviceExtensionPluginDescriptor), typeof(Lantedor.Sentinel.DeviceExtension.SMC.SMCPluginDescriptor))]

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    public sealed class SMCPluginDescriptor : IDeviceExtensionPluginDescriptor
    {
        public Type TypeDiscovery => typeof(SMCDiscovery);

        public byte ExtensionType => 8;

        public Type ExtensionDescriptorType => typeof(SMCDescriptor);

        /// <summary>
        /// The connection info is not consulted; every unit gets SMCExtension.
        /// </summary>
        public Type GetTypeExtension(IUnitConnectionInfo connectionInfo) => typeof(SMCExtension);

        public IHostlifetimeAware HostlifetimeNotifications => SMCHostlifetimeAware.Instance;

        public IHostingChangeAware HostingChangeNotifications => SMCHostingChangeNotifications.Instance;
    }
}
