using System.Diagnostics.Tracing;
using EtwLog;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Listeners find this provider by its Name and Guid, so changing either breaks existing trace
    /// sessions and collection settings.
    /// </summary>
    [EventSource(Name = "Lantedor-AM-Extension-HID-VertX", Guid = "9D3198CE-BC41-4129-B316-293A786CEF17")]
    public sealed class VertXLogger : EventSource, IEtwLogger
    {
        /// <summary>
        /// The global main log object.
        /// </summary>
        public static readonly VertXLogger Log = new VertXLogger();

        /// <summary>
        /// Trace messages used for debugging the application.
        /// </summary>
        /// <param name="msg">A string containing the debug message</param>
        [Event(1)]
        public void Debug(string msg)
        {
            // Each method's Event attribute id must equal the id passed to WriteEvent. EventSource
            // builds its manifest from the attributes, and a mismatch makes the events invalid.
            // The empty catch keeps a logging failure from ever reaching the caller, so a failed
            // write is silently lost.
            try { WriteEvent(1, msg); } catch { }
        }

        /// <summary>
        /// Trace messages used for debugging the application.
        /// </summary>
        /// <param name="msg">A string containing the exception message.</param>
        [Event(2)]
        public void DebugException(string msg)
        {
            // Exception variants use their own even ids so listeners can filter them apart from
            // plain messages of the same level.
            try { WriteEvent(2, msg); } catch { }
        }

        /// <summary>
        /// Information messages that do not indicate an error in the application
        /// are written using the Information level. Typically, the application
        /// is designed to log this level and above.
        /// </summary>
        /// <param name="msg">A string containing the information message.</param>
        [Event(3)]
        public void Information(string msg)
        {
            // Ids 1 to 11 are fixed as they are recorded in traces. New events need new ids rather
            // than reused or renumbered ones, or old traces will decode wrongly.
            try { WriteEvent(3, msg); } catch { }
        }

        /// <summary>
        /// Information messages that do not indicate an error in the application
        /// are written using the Information level. Typically, the application
        /// is designed to log this level and above.
        /// </summary>
        /// <param name="msg">A string containing the exception message.</param>
        [Event(4)]
        public void InformationException(string msg)
        {
            try { WriteEvent(4, msg); } catch { }
        }

        /// <summary>
        /// Trace messages used by the designers to measure the performance of the application.
        /// </summary>
        /// <param name="msg">A string containing the debug message</param>
        [Event(5)]
        public void Performance(string msg)
        {
            try { WriteEvent(5, msg); } catch { }
        }

        /// <summary>
        /// Trace messages used by the designers to measure the performance of the application.
        /// </summary>
        /// <param name="msg">A string containing the exception message.</param>
        [Event(6)]
        public void PerformanceException(string msg)
        {
            try { WriteEvent(6, msg); } catch { }
        }

        /// <summary>
        /// Warning messages are written using the Warning level to log
        /// unexpected or recoverable errors in the application when these errors
        /// may lead to more unexpected errors later on.
        /// </summary>
        /// <param name="msg">A string containing the warning message</param>
        [Event(7)]
        public void Warning(string msg)
        {
            try { WriteEvent(7, msg); } catch { }
        }

        /// <summary>
        /// Warning messages are written using the Warning level to log
        /// unexpected or recoverable errors in the application when these errors
        /// may lead to more unexpected errors later on.
        /// </summary>
        /// <param name="msg">A string containing the exception message.</param>
        [Event(8)]
        public void WarningException(string msg)
        {
            try { WriteEvent(8, msg); } catch { }
        }

        /// <summary>
        /// Error messages are logged to indicate an error that is not
        /// necessarily unrecoverable. For example, the failure to write an event
        /// log entry might be logged as an error, but would not require the application to shut down.
        /// </summary>
        /// <param name="msg">A string containing the error message</param>
        [Event(9)]
        public void Error(string msg)
        {
            try { WriteEvent(9, msg); } catch { }
        }

        /// <summary>
        /// Fatal messages are logged to indicate an error condition
        /// in which an application is about to perform an emergency shut down.
        /// </summary>
        /// <param name="msg">A string containing the fatal message.</param>
        [Event(10)]
        public void Fatal(string msg)
        {
            // Fatal follows the same swallow-on-failure pattern, so it logs only and never stops
            // the process itself.
            try { WriteEvent(10, msg); } catch { }
        }

        /// <summary>
        /// Assert messages are logged to indicate that an assumption
        /// doesn't hold in a piece of the tested code.
        /// </summary>
        /// <param name="msg">A string containing the assertion message</param>
        [Event(11)]
        public void Assert(string msg)
        {
            // Assert only records the message; it does not break into a debugger or throw.
            try { WriteEvent(11, msg); } catch { }
        }
    }
}
