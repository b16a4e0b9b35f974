/*
 * Holds diagnostic settings read from the "Diagnostic" configuration section, mainly limits for
 * trace-route runs; each property is marked required and carries a default value.
 */
using Lantedor.Configuration;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    [ConfigurationClass(DefaultName = ConfigurationRootSectionName)]
    public class DiagnosticModuleConfiguration
    {
        public const string ConfigurationRootSectionName = "Diagnostic";

        [ConfigurationProperty(Name = "EnableTraceRoute", IsRequired = true, DefaultValue = false)]
        public bool EnableTraceRoute { get; set; }

        /// <summary>
        /// Default 10; the unit is not stated here.
        /// </summary>
        [ConfigurationProperty(Name = "TraceRouteExecutionTimeout", IsRequired = true, DefaultValue = 10)]
        public int TraceRouteExecutionTimeout { get; set; }

        [ConfigurationProperty(Name = "TraceRouteMaximumConcurrency", IsRequired = true, DefaultValue = 30)]
        public int TraceRouteMaximumConcurrency { get; set; }

        /// <summary>
        /// Caps the time-to-live, and so the hop count, a trace route may probe; default 64.
        /// </summary>
        [ConfigurationProperty(Name = "TraceRouteMaximumTimeToLive", IsRequired = true, DefaultValue = 64)]
        public int TraceRouteMaximumTimeToLive { get; set; }

        /// <summary>
        /// Default 3 hops may time out.
        /// </summary>
        [ConfigurationProperty(Name = "TraceRouteMaximumTimedOutHops", IsRequired = true, DefaultValue = 3)]
        public int TraceRouteMaximumTimedOutHops { get; set; }
    }
}
