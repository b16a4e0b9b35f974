using Lantedor.Archiver.Common.EventArgs;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using System;
using System.Threading;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Accessor for global delegate in the archiver
    /// </summary>
    public static class GlobalArchiverEvents
    {
        #region Events

        /// <summary>
        /// Occurs when a video file is closed
        /// </summary>
        public static event EventHandler<Lantedor.Archiver.Common.EventArgs.FileClosedEventArgs> FileClosed;

        /// <summary>
        /// Occurs when a video file has been deleted
        /// </summary>
        public static event EventHandler<FileDeletedEventArgs> FileDeleted;

        #endregion Events

        #region Methods

        /// <summary>
        /// Raises the <see cref="FileClosed"/> event
        /// </summary>
        /// <param name="e">The event arguments</param>
        public static void OnFileClosed(Lantedor.Archiver.Common.EventArgs.FileClosedEventArgs e)
        {
            // The arguments are logged on the calling thread before the handlers are queued, so
            // the trace order follows the order of the calls.
            Logger.TraceInformation(new TraceEntry(nameof(OnFileClosed)) { DetailedMessage = e.ToString() });
            // Handlers run on a pool thread, so the caller returns before any handler has run and
            // handlers for two files can run in any order.
            ThreadPool.QueueUserWorkItem(_ => FileClosed.RaiseWithExceptionHandling(null, e));
        }

        /// <summary>
        /// Raises the <see cref="FileDeleted"/> event
        /// </summary>
        /// <param name="e">The event arguments</param>
        public static void OnFileDeleted(FileDeletedEventArgs e)
        {
            Logger.TraceInformation(new TraceEntry(nameof(OnFileDeleted)) { DetailedMessage = e.ToString() });
            // As with FileClosed, handlers run later on a pool thread and the caller does not wait
            // for them.
            ThreadPool.QueueUserWorkItem(_ => FileDeleted.RaiseWithExceptionHandling(null, e));
        }

        #endregion Methods

        private static ILogger Logger { get; } = LogManager.Instance.GetClassLogger(typeof(GlobalArchiverEvents));
    }
}
