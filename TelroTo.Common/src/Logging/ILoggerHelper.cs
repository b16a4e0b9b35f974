/*
 * Logging with four levels, debug, error, information and warning, each with an IsXEnabled check
 * and four Trace overloads: message, message with arguments, exception with message, and exception
 * with message and arguments. TraceOnline takes a Modules value and a LogSeverityLevel instead,
 * with or without an exception. The helper is IDisposable, so its owner disposes it.
 */
using System;

namespace TelroTo.Common.Logging
{
    public interface ILoggerHelper : IDisposable
    {
        /// <summary>
        /// Checking an IsXEnabled property first lets a caller skip building costly message
        /// arguments when that level is off.
        /// </summary>
        bool IsDebugEnabled { get; }

        void TraceDebug(string message);

        void TraceDebug(string message, params object[] messageArgs);

        void TraceDebug(Exception ex, string message);

        void TraceDebug(Exception ex, string message, params object[] messageArgs);

        bool IsErrorEnabled { get; }

        void TraceError(string message);

        void TraceError(string message, params object[] messageArgs);

        void TraceError(Exception ex, string message);

        void TraceError(Exception ex, string message, params object[] messageArgs);

        bool IsInformationEnabled { get; }

        void TraceInformation(string message);

        void TraceInformation(string message, params object[] messageArgs);

        void TraceInformation(Exception ex, string message);

        void TraceInformation(Exception ex, string message, params object[] messageArgs);

        bool IsWarningEnabled { get; }

        void TraceWarning(string message);

        void TraceWarning(string message, params object[] messageArgs);

        void TraceWarning(Exception ex, string message);

        void TraceWarning(Exception ex, string message, params object[] messageArgs);

        void TraceOnline(Modules moduleId, LogSeverityLevel level, string message, string innerMessage, Exception exception);

        void TraceOnline(Modules moduleId, LogSeverityLevel level, string message, string innerMessage);
    }
}
