using System;
using Lantedor.Archiver.Common.Enums;
using Lantedor.Diagnostics.Logging;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Manages all archiver logs.
    /// </summary>
    public static class ArchiverLogs
    {
        /// <summary>
        /// Occurs when an archiver log is about to be written.
        /// </summary>
        public static event EventHandler<WriteLogRequestedArgs> WriteLogRequested;

        /// <summary>
        /// Requests to write an archiver log.
        /// </summary>
        /// <param name="eventType">The event type.</param>
        /// <param name="source">The source emitting the event.</param>
        /// <param name="time">The time when the event occured.</param>
        /// <param name="notes">The notes.</param>
        public static void RequestWriteLog(OmnicastEvent eventType, UniqueSource source, DateTime time, string notes)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a null invoke.
            var writeLogRequested = WriteLogRequested;
            writeLogRequested?.Invoke(null, new WriteLogRequestedArgs(eventType, source, time, notes));

            // With no subscriber the entry would be dropped silently, so it is traced as a warning
            // with all its fields to keep a record of it.
            if (writeLogRequested == null)
            {
                // Warning is null when that level is disabled, and then the conditional call skips
                // building the entry.
                GlobalLogManager.GetClassLogger(typeof(ArchiverLogs)).Warning?.Trace(new TraceEntry(
                        "An ArchiverLog was lost because no one was listening to write it."
                    )
                    .SetDetailedMessage(
                        $"Type: {eventType}" + Environment.NewLine +
                        $"Source: {source}" + Environment.NewLine +
                        $"Time: {time}" + Environment.NewLine +
                        $"Notes: {notes}"
                    )
                );
            }
        }
    }
}
