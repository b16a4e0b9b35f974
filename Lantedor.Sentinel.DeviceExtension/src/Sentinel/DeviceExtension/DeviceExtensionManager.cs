// The host's registry of unit drivers as the Config Tool pages see it: the plug-in descriptors found on disk
// (Lantedor.AccessControl.Extensions.*.dll beside the program), by extension type. It lives here rather than
// with the host stand-ins because it hands out this SDK's descriptors.
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension
{
    public sealed class DeviceExtensionManager
    {
        private readonly DiscoverDescriptorsFromFilesService m_plugins;

        public static DeviceExtensionManager Instance { get; } = new DeviceExtensionManager(
            new DiscoverDescriptorsFromFilesService(GlobalLogManager.GetClassLogger(typeof(DeviceExtensionManager)), "Lantedor.AccessControl.Extensions.*.dll"));

        public DeviceExtensionManager(DiscoverDescriptorsFromFilesService plugins)
        {
            m_plugins = plugins;
        }

        /// <summary>The descriptor the driver of that extension type declares, or null when no driver has it.</summary>
        public IDeviceExtensionDescriptor GetUnitDescriptor(byte extensionType)
            => m_plugins.TryGetPlugin(extensionType)?.ExtensionDescriptor;

        /// <summary>A new descriptor of that extension type read from a unit's XML, or null when no driver has the type.</summary>
        public IDeviceExtensionDescriptor GetDescriptor(byte extensionType, string specificExtensionXml)
        {
            var known = GetUnitDescriptor(extensionType);
            if (known == null)
                return null;
            var descriptor = (IDeviceExtensionDescriptor)Activator.CreateInstance(known.GetType());
            if (descriptor is IDeviceSpecificXMLFormatter formatter && specificExtensionXml != null)
                formatter.XmlData = specificExtensionXml;
            return descriptor;
        }

        /// <summary>An input, output or reader of that extension type read from its XML, or null when no driver has the type.</summary>
        public IInput GetInput(byte extensionType, string deviceXml) => GetUnitDescriptor(extensionType)?.BuildDeviceFromXml(deviceXml, typeof(IInput)) as IInput;

        public IOutput GetOutput(byte extensionType, string deviceXml) => GetUnitDescriptor(extensionType)?.BuildDeviceFromXml(deviceXml, typeof(IOutput)) as IOutput;

        public IReader GetReader(byte extensionType, string deviceXml) => GetUnitDescriptor(extensionType)?.BuildDeviceFromXml(deviceXml, typeof(IReader)) as IReader;
    }
}
