// Stand-in for the host platform's Lantedor.Synergis.Reporting.PageLayout (the print layout of a report: orientation and the image bands it prints).
using System;

namespace Lantedor.Synergis.Reporting
{
    [Flags]
    public enum PageLayout
    {
        Portrait = 0,
        Landscape = 1,
        Transposed = 2,
        Subreport = 4,
        BarCodes = 8,
        LprWheel = 16,
        LprContext = 32,
        LprDuplicateReadsReportLayout = 64,
        AnnotationReport = 128
    }
}
