// Stand-in for the host platform's application diagnostics (Lantedor.Windows.Data): traces go to the logging stand-in.
using System;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Windows.Data.Diagnostics
{
    public static class ApplicationDiagnostic
    {
        private static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(ApplicationDiagnostic));

        public static void Trace(string message) => Logger.TraceInformation(message);

        public static void Trace(string message, Exception exception) => Logger.TraceError(exception, message);

        public static void TraceFormat(string format, params object[] args) => Logger.TraceInformation(string.Format(format, args));
    }
}
