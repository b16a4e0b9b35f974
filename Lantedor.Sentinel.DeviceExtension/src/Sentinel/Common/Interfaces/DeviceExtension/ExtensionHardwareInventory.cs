/*
 * Describes the hardware an extension reports: device descriptors, interface modules with a type
 * string, and a string-keyed map of connected flags. Each nested item class wraps one library
 * descriptor.
 */
using System.Collections.Generic;
using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Synergis.Common.Interfaces.AccessManager;
using Lantedor.Synergis.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public sealed class ExtensionHardwareInventory
    {
        public IEnumerable<ExtensionDeviceItem> Devices { get; set; }
        public IEnumerable<ExtensionInterfaceItem> InterfaceModules { get; set; }
        /// <summary>
        /// No link between these keys and the entries of Devices or InterfaceModules is enforced
        /// here.
        /// </summary>
        public Dictionary<string, bool> Connected { get; set; }

        public class ExtensionDeviceItem
        {
            public IDevice Descriptor { get; set; }
        }

        public class ExtensionInterfaceItem
        {
            public IInterfaceModuleInfo InterfaceModuleInfo { get; set; }

            public string InterfaceType { get; set; }
        }
    }
}
