using System;

namespace Lantedor.Synergis.Reporting.AutoVu.Exporting
{
    /// <summary>
    /// A report result whose rows can be exported: tells when an export starts, when its rows are
    /// being converted and when it is complete, so the plate images can be fetched for it.
    /// </summary>
    public interface IExportableReportResult
    {
        event EventHandler ExportStarted;

        event EventHandler<ConversionStartedEventargs> ConversionStarted;

        event EventHandler ExportCompleted;
    }
}
