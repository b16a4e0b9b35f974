// Stand-in for the platform SDK's start of an export file, reported by an export extension (Lantedor.Sdk.Media.Export.ExportStartedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class ExportStartedEventArgs : EventArgs
    {
        public ExportStartedEventArgs(string completeExportFilePath)
        {
            CompleteExportFilePath = completeExportFilePath;
        }

        public string CompleteExportFilePath { get; }
    }
}
