// Stand-in for the host media stack's error of an export, with its result (Lantedor.Media.Export.ExportException).
using System;

namespace Lantedor.Media.Export
{
    [Serializable]
    public class ExportException : Exception
    {
        public ExportException(ExportResult result, string message, Exception innerException = null)
            : base(message, innerException)
        {
            Result = result;
        }

        public ExportResult Result { get; }
    }
}
