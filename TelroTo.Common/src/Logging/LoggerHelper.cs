/*
 * Adapts an ILogger from GlobalLogManager to the ILoggerHelper interface. Each public Trace method
 * picks a severity and forwards to one of four private Trace overloads, which wrap the message,
 * optional exception and format arguments in a TraceEntry. TraceOnline takes a separate path: it
 * builds an OnlineLogEntry and raises a static event shared by all instances, without touching the
 * wrapped logger. Disposing releases the wrapped logger.
 */
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using TelroTo.Common.Logging;

namespace TelroTo.Common.Logging
{
    public class LoggerHelper : ILoggerHelper, IDisposable
    {
        private readonly ILogger _logger;

        public LoggerHelper(string loggerName)
        {
            // Falls back to the null logger when creation returns null, so _logger is never null
            // afterwards and no call needs a null check.
            _logger = GlobalLogManager.CreateInstanceLogger(this, loggerName) ?? GlobalLogManager.NullLogger;
        }

        ~LoggerHelper()
        {
            // The finalizer passes false so that the wrapped logger, a managed object that may
            // already be finalized, is not touched.
            Dispose(false);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed after an explicit dispose because nothing is left for it
            // to do.
            GC.SuppressFinalize(this);
        }

        #region Debug trace
        /// <summary>
        /// Each Is...Enabled property reads straight through to the wrapped logger, so callers can
        /// check it before building a costly message.
        /// </summary>
        public bool IsDebugEnabled => _logger.IsDebugEnabled;

        public void TraceDebug(string message)
        {
            Trace(LogSeverity.Debug, message);
        }

        public void TraceDebug(string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Debug, message, messageArgs);
        }

        public void TraceDebug(Exception ex, string message)
        {
            // Public overloads take the exception first and the message second, while the private
            // Trace overloads take them the other way round. The exception-taking private overload
            // is an exact match here, so the params overload is not chosen.
            Trace(LogSeverity.Debug, message, ex);
        }

        public void TraceDebug(Exception ex, string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Debug, message, ex, messageArgs);
        }
        #endregion

        #region Error trace
        public bool IsErrorEnabled => _logger.IsErrorEnabled;

        public void TraceError(string message)
        {
            Trace(LogSeverity.Error, message);
        }

        public void TraceError(string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Error, message, messageArgs);
        }

        public void TraceError(Exception ex, string message)
        {
            Trace(LogSeverity.Error, message, ex);
        }

        public void TraceError(Exception ex, string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Error, message, ex, messageArgs);
        }
        #endregion

        #region Info trace
        public bool IsInformationEnabled => _logger.IsInformationEnabled;

        public void TraceInformation(string message)
        {
            Trace(LogSeverity.Information, message);
        }

        public void TraceInformation(string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Information, message, messageArgs);
        }

        public void TraceInformation(Exception ex, string message)
        {
            Trace(LogSeverity.Information, message, ex);
        }

        public void TraceInformation(Exception ex, string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Information, message, ex, messageArgs);
        }
        #endregion

        #region Warning trace
        public bool IsWarningEnabled => _logger.IsWarningEnabled;

        public void TraceWarning(string message)
        {
            Trace(LogSeverity.Warning, message);
        }

        public void TraceWarning(string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Warning, message, messageArgs);
        }

        public void TraceWarning(Exception ex, string message)
        {
            Trace(LogSeverity.Warning, message, ex);
        }

        public void TraceWarning(Exception ex, string message, params object[] messageArgs)
        {
            Trace(LogSeverity.Warning, message, ex, messageArgs);
        }

        #endregion

        public void TraceOnline(Modules moduleId, LogSeverityLevel level, string message, string innerMessage, Exception exception)
        {
            // Online entries bypass the wrapped logger and reach only subscribers of
            // OnlineLogEntryAdded; with no subscriber they are dropped.
            AddOnlineLogEntry(new OnlineLogEntry(moduleId, level, message, innerMessage, exception));
        }

        public void TraceOnline(Modules moduleId, LogSeverityLevel level, string message, string innerMessage)
        {
            AddOnlineLogEntry(new OnlineLogEntry(moduleId, level, message, innerMessage, null));
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the wrapped logger.
            if (disposing)
            {
                ((IDisposable)_logger)?.Dispose();
            }
        }

        private void Trace(LogSeverity logSeverity, string message)
        {
            _logger.Trace(logSeverity, new TraceEntry(message));
        }


        private void Trace(LogSeverity logSeverity, string message, params object[] messageArgs)
        {
            _logger.Trace(logSeverity, new TraceEntry(message, messageArgs));
        }

        private void Trace(LogSeverity logSeverity, string message, Exception ex)
        {
            _logger.Trace(logSeverity, new TraceEntry(ex, message));
        }

        private void Trace(LogSeverity logSeverity, string message, Exception ex, params object[] messageArgs)
        {
            _logger.Trace(logSeverity, new TraceEntry(ex, message, messageArgs));
        }

        private void AddOnlineLogEntry(OnlineLogEntry log)
        {
            // The event is raised synchronously on the calling thread, with this helper as the
            // sender.
            OnlineLogEntryAdded?.Invoke(this, log);
        }

        /// <summary>
        /// The event is static, so one subscription receives online entries from every LoggerHelper
        /// instance, and subscribers stay referenced until they unsubscribe.
        /// </summary>
        public static event EventHandler<OnlineLogEntry> OnlineLogEntryAdded;
    }

}
