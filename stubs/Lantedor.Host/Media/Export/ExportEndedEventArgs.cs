// Stand-in for the host media stack's end of an export (Lantedor.Media.Export.ExportEndedEventArgs).
using System;

namespace Lantedor.Media.Export
{
    public class ExportEndedEventArgs : EventArgs
    {
        public ExportEndedEventArgs(ExportResult result)
        {
            Result = result;
        }

        public ExportEndedEventArgs(ExportResult result, Exception exception)
            : this(result)
        {
            Exception = exception;
            Message = exception?.Message;
        }

        public ExportEndedEventArgs(ExportResult result, string message)
            : this(result)
        {
            Message = message;
        }

        public ExportResult Result { get; }

        public Exception Exception { get; }

        public string Message { get; }

        public IExportConfiguration Configuration { get; set; }
    }
}
