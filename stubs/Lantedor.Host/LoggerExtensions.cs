// Stand-in for the host platform's static logging helpers (Lantedor.LoggerExtensions): each writes through the logger's own method.
using System;
using Lantedor.Diagnostics.Logging;

namespace Lantedor
{
    public static class LoggerExtensions
    {
        public static void TraceDebug(ILogger logger, string message, params object[] args) => logger?.TraceDebug(message, args);

        public static void TraceInformation(ILogger logger, string message, params object[] args) => logger?.TraceInformation(message, args);

        public static void TraceError(ILogger logger, Exception exception, string message, params object[] args) => logger?.TraceError(exception, message, args);

        public static void TraceError(ILogger logger, string message, params object[] args) => logger?.TraceError(message, args);

        public static void TracePerformance(ILogger logger, string message, params object[] args) => logger?.TracePerformance(message, args);
    }
}
