/*
 * File formats a report can be exported to, PDF or Excel, each with a display resource id.
 */
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    public enum ReportExportFormat
    {
        [Enumeration(ResourceId = 2275)]
        Pdf,
        [Enumeration(ResourceId = 2276)]
        Excel
    }
}
