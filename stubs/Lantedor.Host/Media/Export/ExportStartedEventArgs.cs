// Stand-in for the host media stack's start of an export file (Lantedor.Media.Export.ExportStartedEventArgs).
using System;

namespace Lantedor.Media.Export
{
    public class ExportStartedEventArgs : EventArgs
    {
        public ExportStartedEventArgs(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
