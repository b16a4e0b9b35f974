// Stand-in for the host platform's logging library: writes each trace to the console with its severity.
using System;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging
{
    public class Logger : IInstanceLogger
    {
        private static readonly object s_consoleLock = new object();

        public Logger(string fullName, LogSeverity enabled)
        {
            FullName = fullName;
            Enabled = enabled;
        }

        public string FullName { get; }

        /// <summary>The name of the process's domain (service domain, role), written with every trace once set.</summary>
        public static string AppDomainName { get; set; }

        public LogSeverity Enabled { get; set; }

        public bool IsDebugEnabled => IsSeverityEnabled(LogSeverity.Debug);
        public bool IsPerformanceEnabled => IsSeverityEnabled(LogSeverity.Performance);
        public bool IsInformationEnabled => IsSeverityEnabled(LogSeverity.Information);
        public bool IsWarningEnabled => IsSeverityEnabled(LogSeverity.Warning);
        public bool IsErrorEnabled => IsSeverityEnabled(LogSeverity.Error);
        public bool IsFatalEnabled => IsSeverityEnabled(LogSeverity.Fatal);

        /// <summary>Whether the severity is on: in the logger's own set or subscribed for its name (GlobalLogManager.Subscribe).</summary>
        public bool IsSeverityEnabled(LogSeverity severity) => ((Enabled | GlobalLogManager.Subscribed(FullName)) & severity) != 0;

        public SeverityTracer Debug => Tracer(LogSeverity.Debug);
        public SeverityTracer Performance => Tracer(LogSeverity.Performance);
        public SeverityTracer Info => Tracer(LogSeverity.Information);
        public SeverityTracer Warning => Tracer(LogSeverity.Warning);
        public SeverityTracer Error => Tracer(LogSeverity.Error);
        public SeverityTracer Fatal => Tracer(LogSeverity.Fatal);

        private SeverityTracer Tracer(LogSeverity severity) => IsSeverityEnabled(severity) ? new SeverityTracer(this, severity) : null;

        public void Trace(LogSeverity severity, TraceEntry entry)
        {
            if (entry == null || !IsSeverityEnabled(severity))
                return;
            lock (s_consoleLock)
                Console.Error.WriteLine("{0:HH:mm:ss.fff} [{1}] {2}{3}: {4}", DateTime.Now, severity, AppDomainName == null ? "" : "(" + AppDomainName + ") ", FullName, entry);
        }

        private void Trace(LogSeverity severity, Exception exception, string message, object[] args)
            => Trace(severity, new TraceEntry(exception, message, args));

        public void TraceDebug(string message, params object[] args) => Trace(LogSeverity.Debug, new TraceEntry(message, args));
        public void TraceDebug(Exception exception, string message = null, params object[] args) => Trace(LogSeverity.Debug, exception, message, args);
        public void TraceDebug(TraceEntry entry) => Trace(LogSeverity.Debug, entry);
        public void TracePerformance(string message, params object[] args) => Trace(LogSeverity.Performance, new TraceEntry(message, args));
        public void TracePerformance(Exception exception, string message = null, params object[] args) => Trace(LogSeverity.Performance, exception, message, args);
        public void TracePerformance(TraceEntry entry) => Trace(LogSeverity.Performance, entry);
        public void TraceInformation(string message, params object[] args) => Trace(LogSeverity.Information, new TraceEntry(message, args));
        public void TraceInformation(Exception exception, string message = null, params object[] args) => Trace(LogSeverity.Information, exception, message, args);
        public void TraceInformation(TraceEntry entry) => Trace(LogSeverity.Information, entry);
        public void TraceWarning(string message, params object[] args) => Trace(LogSeverity.Warning, new TraceEntry(message, args));
        public void TraceWarning(Exception exception, string message = null, params object[] args) => Trace(LogSeverity.Warning, exception, message, args);
        public void TraceWarning(TraceEntry entry) => Trace(LogSeverity.Warning, entry);
        public void TraceError(string message, params object[] args) => Trace(LogSeverity.Error, new TraceEntry(message, args));
        public void TraceError(Exception exception, string message = null, params object[] args) => Trace(LogSeverity.Error, exception, message, args);
        public void TraceError(TraceEntry entry) => Trace(LogSeverity.Error, entry);
        public void TraceFatal(string message, params object[] args) => Trace(LogSeverity.Fatal, new TraceEntry(message, args));
        public void TraceFatal(Exception exception, string message = null, params object[] args) => Trace(LogSeverity.Fatal, exception, message, args);
        public void TraceFatal(TraceEntry entry) => Trace(LogSeverity.Fatal, entry);

        public void Dispose()
        {
        }
    }
}
