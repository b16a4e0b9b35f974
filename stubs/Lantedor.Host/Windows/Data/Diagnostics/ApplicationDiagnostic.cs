// Stand-in for the host platform's application diagnostics (Lantedor.Windows.Data.Diagnostics.ApplicationDiagnostic): traces go to the logging stand-in.
using System;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Windows.Data.Diagnostics
{
    public static class ApplicationDiagnostic
    {
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(ApplicationDiagnostic));

        public static void Trace(string message, Exception exception)
        {
            s_logger.TraceError(exception, message);
        }
    }
}
