using System;
using System.Collections.ObjectModel;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Service for handling application logging
    /// </summary>
    public class LoggingService
    {
        // Lazy initialization for thread safety
        private static readonly Lazy<LoggingService> _instance = new Lazy<LoggingService>(() =>
        {
            // Lazy's default mode runs this factory at most once, even when several threads read
            // Instance for the first time together.
            return new LoggingService();
        });

        /// <summary>
        /// Gets the singleton instance of LoggingService
        /// </summary>
        public static LoggingService Instance => _instance.Value;

        /// <summary>
        /// Collection of log messages
        /// </summary>
        public ObservableCollection<LogMessage> Messages { get; } = new ObservableCollection<LogMessage>();

        /// <summary>
        /// Private constructor to enforce singleton pattern
        /// </summary>
        private LoggingService()
        {
            System.Console.WriteLine("LoggingService constructor called");
        }

        /// <summary>
        /// Logs a message with the specified level
        /// </summary>
        /// <param name="level">Log level</param>
        /// <param name="message">Message to log</param>
        public void Log(LogLevel level, string message)
        {
            // The timestamp is taken here on the calling thread, so an entry queued to the UI
            // thread still shows when it was logged, not when it was added.
            var logMessage = new LogMessage(level, message);
            // Only Error and Warning are sent as events. Info, Debug and Success go out as
            // breadcrumbs, with Success sent as info. Any other level is not sent but is still
            // added and echoed.
            switch (level)
            {
                case LogLevel.Error:
                    SentryReport.Error(message, null);
                    break;
                case LogLevel.Warning:
                    SentryReport.Warn(message, null);
                    break;
                case LogLevel.Info:
                    SentryReport.Crumb(message, "log", "info");
                    break;
                case LogLevel.Debug:
                    SentryReport.Crumb(message, "log", "debug");
                    break;
                case LogLevel.Success:
                    SentryReport.Crumb(message, "log", "info");
                    break;
            }

            // Make sure we're on the UI thread when adding to the collection
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            // WPF views bound to Messages expect collection changes on the dispatcher thread.
            // BeginInvoke returns at once, so a background caller goes on before the entry appears
            // in the list.
            if (dispatcher != null && dispatcher.CheckAccess())
            {
                // We're already on the UI thread
                Messages.Add(logMessage);
            }
            else if (dispatcher != null)
            {
                // We're on a background thread, dispatch to UI thread
                dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Messages.Add(logMessage);
                }));
            }
            else
            {
                // Fallback for no dispatcher or console-only scenarios
                Messages.Add(logMessage);
            }

            // Also log to console for debugging
            System.Console.WriteLine($"[{logMessage.Timestamp:HH:mm:ss}] [{level}] {message}");
        }

        /// <summary>
        /// Logs an informational message
        /// </summary>
        public void LogInfo(string message)
        {
            Log(LogLevel.Info, message);
        }

        /// <summary>
        /// Logs a warning message
        /// </summary>
        public void LogWarning(string message)
        {
            Log(LogLevel.Warning, message);
        }

        /// <summary>
        /// Logs an error message
        /// </summary>
        public void LogError(string message)
        {
            Log(LogLevel.Error, message);
        }

        /// <summary>
        /// Logs a success message
        /// </summary>
        public void LogSuccess(string message)
        {
            Log(LogLevel.Success, message);
        }

        /// <summary>
        /// Logs a debug message
        /// </summary>
        public void LogDebug(string message)
        {
            Log(LogLevel.Debug, message);
        }

        /// <summary>
        /// Clears all logged messages
        /// </summary>
        public void Clear()
        {
            // Make sure we're on the UI thread when clearing the collection
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher != null && dispatcher.CheckAccess())
            {
                // We're already on the UI thread
                Messages.Clear();
            }
            else if (dispatcher != null)
            {
                // We're on a background thread, dispatch to UI thread
                dispatcher.BeginInvoke(new System.Action(() => 
                {
                    // This runs later on the UI thread, so entries added there between the call
                    // and this point are cleared as well.
                    Messages.Clear();
                }));
            }
            else
            {
                // Fallback for no dispatcher or console-only scenarios
                Messages.Clear();
            }
        }
    }
}
