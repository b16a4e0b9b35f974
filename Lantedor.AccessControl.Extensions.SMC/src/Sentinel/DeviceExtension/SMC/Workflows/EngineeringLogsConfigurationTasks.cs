/*
 * Builds the SetEngineeringLogs requests that turn a unit's engineering logs on or off, gated by
 * the firmware version in its descriptor. Both public methods follow the Try pattern: below
 * version 10.1 they return false with a null request. From 10.2, enabling also carries a minimum
 * duration in days.
 */
using System;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    internal class EngineeringLogsConfigurationTasks
    {
        private static SMCVersion s_minSupportedVersion = new SMCVersion("10.1");
        private static SMCVersion s_setMinimumDurationSupportedVersion = new SMCVersion("10.2");

        private static SMCVersion GetVersion(IDeviceExtensionDescriptor descriptor)
        {
            return new SMCVersion(descriptor.FirmwareVersion);
        }

        private static bool SupportsChanging(IDeviceExtensionDescriptor descriptor)
        {
            return GetVersion(descriptor).CompareTo(s_minSupportedVersion) >= 0;
        }

        public static bool TryGetDisableRequest(IDeviceExtensionDescriptor descriptor, out IRequest disableRequest)
        {
            bool supported = SupportsChanging(descriptor);

            disableRequest = supported ? SetEngineeringLogs.Disable() : null;

            return supported;
        }

        /// <summary>
        /// For a supported unit at 10.2 or later, a durationInDays of 365 gives 180. A null
        /// duration gives the default: 30 on an IM500 and 7 on an IC2500. At 10.1 the duration sent
        /// is -1, whatever was asked.
        /// </summary>
        public static bool TryGetEnableRequest(IDeviceExtensionDescriptor descriptor, int? durationInDays, out IRequest enableRequest, out int minimumDuration)
        {
            if (!SupportsChanging(descriptor))
            {
                enableRequest = null;
                minimumDuration = -1;

                return false;
            }

            bool isSetMinimumDurationSupported = GetVersion(descriptor).CompareTo(s_setMinimumDurationSupportedVersion) >= 0;

            minimumDuration = isSetMinimumDurationSupported ? Math.Min(180, durationInDays ?? (int)CalculateDefaultEngineeringLogsDuration(descriptor).TotalDays) : -1;

            enableRequest = SetEngineeringLogs.Enable(minimumDuration);

            return true;
        }

        /// <summary>
        /// Only IM500 gets 30 days; IC2500 and every other subtype get 7. The result is used only
        /// when the caller passes no duration.
        /// </summary>
        private static TimeSpan CalculateDefaultEngineeringLogsDuration(IDeviceExtensionDescriptor descriptor)
        {
            switch (descriptor.ExtensionSubType)
            {
                case (int)DeviceSubType.IC2500:
                    return TimeSpan.FromDays(7);
                case (int)DeviceSubType.IM500:
                    return TimeSpan.FromDays(30);
                default:
                    return TimeSpan.FromDays(7);
            }
        }
    }
}
