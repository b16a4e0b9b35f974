// Stand-in for the host platform's logging library: a logger and a severity known to be on, with the name of the
// instance the traces are about.
using System;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging
{
    public readonly struct EnabledLogger
    {
        public EnabledLogger(ILogger logger, LogSeverity severity, string instanceName)
        {
            Logger = logger;
            Severity = severity;
            InstanceName = instanceName;
        }

        public ILogger Logger { get; }
        public LogSeverity Severity { get; }
        public string InstanceName { get; }

        public void Trace(string message, params object[] args)
            => Logger.Trace(Severity, new TraceEntry(InstanceName == null ? message : "[" + InstanceName + "] " + message, args));

        public void Trace(Exception exception, string message, params object[] args)
            => Logger.Trace(Severity, new TraceEntry(InstanceName == null ? message : "[" + InstanceName + "] " + message, args) { Exception = exception });
    }
}
