// Stand-in for the host platform's logging library: hands out loggers that write to the console.
using System;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging
{
    public static class GlobalLogManager
    {
        /// <summary>Severities written by new loggers; Debug and Performance are off unless set.</summary>
        public static LogSeverity DefaultSeverity { get; set; } = LogSeverity.Information | LogSeverity.Warning | LogSeverity.Error | LogSeverity.Fatal;

        public static IInstanceLogger NullLogger { get; } = new Logger("Null", LogSeverity.Off);

        public static ILogger GetClassLogger(Type type) => new Logger(type?.FullName, DefaultSeverity);

        public static IInstanceLogger CreateInstanceLogger(object instance, string name = null)
            => new Logger(name ?? instance?.GetType().FullName, DefaultSeverity);

        /// <summary>The process's log manager.</summary>
        public static LogManager LogManager => LogManager.Instance;
    }
}
