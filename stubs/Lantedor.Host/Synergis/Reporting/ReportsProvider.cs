// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportsProvider: the reports the loaded modules offer, by report id.
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting
{
    public static class ReportsProvider
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<Guid, ReportDescriptor> s_reports = new Dictionary<Guid, ReportDescriptor>();

        public static void RegisterReport(ReportDescriptor descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException(nameof(descriptor));
            }
            lock (s_lock)
            {
                s_reports[descriptor.Identifier] = descriptor;
            }
        }

        public static void UnregisterReport(ReportDescriptor descriptor)
        {
            lock (s_lock)
            {
                if (descriptor != null && s_reports.TryGetValue(descriptor.Identifier, out var registered) && ReferenceEquals(registered, descriptor))
                {
                    s_reports.Remove(descriptor.Identifier);
                }
            }
        }

        /// <summary>The descriptor of a registered report, or null.</summary>
        public static ReportDescriptor GetReport(Guid reportId)
        {
            lock (s_lock)
            {
                return s_reports.TryGetValue(reportId, out var descriptor) ? descriptor : null;
            }
        }

        /// <summary>The class of a registered report, or null.</summary>
        public static Type GetReportType(Guid reportId) => GetReport(reportId)?.Type;

        /// <summary>A new instance of the report's configuration class, or null when it has none.</summary>
        public static IReportConfiguration GetReportConfiguration(Guid reportId)
        {
            var configurationType = GetReport(reportId)?.ReportConfigurationAttribute?.ReportConfigurationType;
            return configurationType == null ? null : Activator.CreateInstance(configurationType) as IReportConfiguration;
        }

        /// <summary>The descriptor of a registered report as a task, or null.</summary>
        public static ReportDescriptor GetTaskDescriptor(Guid reportId) => GetReport(reportId);
    }
}
