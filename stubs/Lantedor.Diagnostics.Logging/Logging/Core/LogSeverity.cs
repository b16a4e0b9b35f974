// Stand-in for the host platform's logging library: the severities a trace is written with.
using System;

namespace Lantedor.Diagnostics.Logging.Core
{
    [Flags]
    public enum LogSeverity
    {
        Off = 0,
        Debug = 1,
        Performance = 2,
        Information = 4,
        Info = Information,
        Warning = 8,
        Error = 16,
        Fatal = 32,
        Critical = Fatal,
        Trace = 64,
        Pii = 128,
        All = Debug | Performance | Information | Warning | Error | Fatal | Trace | Pii
    }
}
