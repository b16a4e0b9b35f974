// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportConfigurationAttribute (the configuration class of a report).
using System;

namespace Lantedor.Synergis.Reporting
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ReportConfigurationAttribute : Attribute
    {
        public ReportConfigurationAttribute(Type reportConfigurationType)
        {
            ReportConfigurationType = reportConfigurationType;
        }

        public Type ReportConfigurationType { get; }
    }
}
