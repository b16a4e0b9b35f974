/*
 * Exposes the trace route settings and the advanced certificate monitoring switch as typed
 * properties over the base class's text dictionary. Each property is keyed by its own name and
 * tagged with an audit attribute. Getters parse on each read and return null for missing or
 * unparsable text; setters convert to text and store only what passes validation.
 */
namespace Lantedor.UnitAssistant.Interface.Settings
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Platform.Audit;
    using Lantedor.Platform.Audit.Attributes;
    using Lantedor.Platform.Audit.Formatters;
    using Lantedor.UnitAssistant.Interface.Command;

    /// <summary>
    /// Diagnostic settings are the category of settings allowing to activate unit diagnostic actionable such as traceroute.
    /// </summary>
    [UarMessageModel]
    public class DiagnosticSettings : Settings
    {
        public DiagnosticSettings(Dictionary<string, string> settingsList)
            : base(settingsList)
        {
        }

        [BooleanAuditAttribute("82A641E8-C0B0-4AA9-B193-270A2B11E0E0", 0x3EB1, 0x2A04, 0x1BC7)]
        public bool? TraceRouteEnabled
        {
            get
            {
                return GetBooleanValue();
            }

            set
            {
                // A null value becomes an empty string before the validity check.
                SetValue(value.ToString());
            }
        }

        [TimeSpanAuditAttribute("FBACEA93-9575-4766-8C64-2376F4909136", 0x3EB5)]
        public TimeSpan? TraceRouteExecutionTimeout
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        [StringAudit("4E3BF0FC-0AC7-43B1-93F1-4AC142AF2425", 0x3EB6)]
        public int? TraceRouteMaximumConcurrency
        {
            get
            {
                // Parsed with int.TryParse on each read, so "4" reads as 4 and "four" as null.
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        [StringAudit("6DA38EA1-E7AB-47C0-B48A-0B9951E524A8", 0x3EB8)]
        public int? TraceRouteMaximumTimedOutHops
        {
            get
            {
                return GetIntegerValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }

        [TimeSpanAuditAttribute("0B0ABAA6-FF81-457E-9BF3-54B33E0C51F9", 0x41B0)]
        public TimeSpan? TraceRouteRetentionPeriod
        {
            get
            {
                return GetTimeSpanValue();
            }

            set
            {
                // TimeSpan.ToString writes the constant format, such as "7.00:00:00" for seven
                // days, which TimeSpan.TryParse reads back unchanged.
                SetValue(value.ToString());
            }
        }

        [BooleanAuditAttribute("6D647055-D309-402B-8AB0-878B375A852C", 0x4239, 0x2A04, 0x1BC7)]
        public bool? AdvancedCertificateMonitoringEnabled
        {
            get
            {
                return GetBooleanValue();
            }

            set
            {
                SetValue(value.ToString());
            }
        }
    }
}
