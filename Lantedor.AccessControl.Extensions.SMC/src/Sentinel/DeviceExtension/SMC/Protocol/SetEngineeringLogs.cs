using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Turns the unit's engineering (diagnostic) logs on, for at least the given number of days when the
    /// firmware supports a duration (-1 otherwise), or off.
    /// </summary>
    public static class SetEngineeringLogs
    {
        public static IRequest Enable(int minimumDurationInDays)
            => new Request(DateTime.UtcNow, Method.Put,
                "/Diagnostics/EngineeringLogs/Set?enabled=true" + (minimumDurationInDays >= 0 ? "&minimumDuration=" + minimumDurationInDays : string.Empty),
                RequestSettings.Default);

        public static IRequest Disable()
            => new Request(DateTime.UtcNow, Method.Put, "/Diagnostics/EngineeringLogs/Set?enabled=false", RequestSettings.Default);
    }
}
