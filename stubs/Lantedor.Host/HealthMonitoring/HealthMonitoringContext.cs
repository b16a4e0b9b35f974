// Stand-in for the host platform's health monitoring context: which applications report their life cycle.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.HealthMonitoring
{
    public static class HealthMonitoringContext
    {
        /// <summary>The client applications that report their start and end (Security Desk and Config Tool).</summary>
        public static bool IsSupported(ApplicationType applicationType)
            => applicationType == ApplicationType.SecurityDesk || applicationType == ApplicationType.ConfigTool;
    }
}
