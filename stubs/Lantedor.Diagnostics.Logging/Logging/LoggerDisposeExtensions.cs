// Stand-in for the host platform's logging library: disposing a logger held as ILogger releases it when it is an instance logger.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public static class LoggerDisposeExtensions
    {
        public static void Dispose(this ILogger logger) => (logger as IDisposable)?.Dispose();
    }
}
