// Stand-in for the host media stack's exporter engine (Lantedor.Media.Export.IExporterEngine).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Media.Export
{
    public interface IExporterEngine : IDisposable
    {
        List<ExportFileInfo> ExportFileList { get; }

        ExportRule ExportRule { get; }

        event EventHandler<ExportEndedEventArgs> ExportEnded;

        event EventHandler<ExportStartedEventArgs> ExportStarted;

        event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        void CancelExport(bool deleteExportedFiles);

        Task ExportAsync(IExportConfiguration configuration);
    }
}
