/*
 * Decides from a controller's descriptor how its access decisions are handled. The method returns
 * true only when the firmware version is below 2.2 and elevator control is not reported as
 * supported. For example, firmware 2.1 without elevator support gives true, while 2.2 gives false.
 */
using System;

using Lantedor.AccessControl.Interfaces;
using Lantedor.AccessControl.Interfaces.AccessManager;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Descriptors
{
    public static class DescriptorExtensionMethods
    {
        public static Boolean HandleAccessDecisionsAsMixedMode(this SMCDescriptor descriptor)
        {
            var smcVersion =  new SMCVersion(descriptor.FirmwareVersion);

            // Firmware version >= 2.2
            Boolean fwRequiresMixedMode(SMCVersion v) => (v != null) && new Version(v.Major, v.Minor) >= new Version(2, 2);

            Boolean supportsElevatorControl = descriptor.IsSupported(UnitCapabilities.ElevatorControl, out IUnitCapabilityResponse _);
            
            Boolean result = fwRequiresMixedMode(smcVersion) || supportsElevatorControl;

            return !result;
        }
    }
}
