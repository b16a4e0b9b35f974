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

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, LogSeverity> s_subscribed = new System.Collections.Concurrent.ConcurrentDictionary<string, LogSeverity>();

        /// <summary>Turns the severities on for every logger of that name, beside their own.</summary>
        public static void Subscribe(string loggerName, LogSeverity severities)
            => s_subscribed.AddOrUpdate(loggerName ?? string.Empty, severities, (_, current) => current | severities);

        /// <summary>Takes back severities turned on by Subscribe for that name.</summary>
        public static void Unsubscribe(string loggerName, LogSeverity severities)
            => s_subscribed.AddOrUpdate(loggerName ?? string.Empty, LogSeverity.Off, (_, current) => current & ~severities);

        /// <summary>The severities subscribed for that name.</summary>
        public static LogSeverity Subscribed(string loggerName)
            => s_subscribed.TryGetValue(loggerName ?? string.Empty, out var severities) ? severities : LogSeverity.Off;

        /// <summary>The process's log manager.</summary>
        public static LogManager LogManager => LogManager.Instance;
    }
}
