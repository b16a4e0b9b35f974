// Stand-in for the host platform's Lantedor.Synergis.Reporting.ExportFullReportAttribute (whether an export of the report runs the whole report again).
using System;

namespace Lantedor.Synergis.Reporting
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ExportFullReportAttribute : Attribute
    {
        public ExportFullReportAttribute(bool exportFullReport)
        {
            ExportFullReport = exportFullReport;
        }

        public bool ExportFullReport { get; }
    }
}
