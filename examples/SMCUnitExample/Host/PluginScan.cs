// How the example hosts find a plug-in, as the role does: the plug-in folder's assemblies are scanned for the descriptor
// they map (019's DiscoverDescriptorsFromFilesService), and the plug-in's entry is the one the same assembly maps.
using System;
using System.Linq;
using System.Reflection;
using Lantedor.Diagnostics.Logging;
using Lantedor.Reflection;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;

namespace SMCUnitExample.Host
{
    public static class PluginScan
    {
        public static IDeviceExtensionPluginDescriptor Find(byte extensionType)
        {
            var known = new DiscoverDescriptorsFromFilesService(GlobalLogManager.GetClassLogger(typeof(PluginScan)), "Lantedor.AccessControl.Extensions.*.dll")
                .TryGetPlugin(extensionType) ?? throw new InvalidOperationException("No plug-in of extension type " + extensionType + " in " + GlobalDefinitions.PluginFolder);
            return (IDeviceExtensionPluginDescriptor)Activator.CreateInstance(known.SourceAssembly.GetCustomAttributes<AssemblyLevelMappingAttribute>()
                .Single(m => m.Contract == typeof(IDeviceExtensionPluginDescriptor)).Implementation);
        }
    }
}
