/*
 * Measures how long a block takes and logs the result when disposed. The stopwatch starts in the
 * constructor and stops in OnDispose, and the elapsed time picks the log level, so wrapping work
 * in a using block times exactly that block.
 */
using System;
using System.Diagnostics;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Archiver.Common
{
    public class LogTimer : Disposable
    {
        readonly ILogger m_logger;
        readonly string m_actionName;
        readonly Stopwatch m_stopwatch;
        readonly TimeSpan m_infoLevelThreshold;
        readonly TimeSpan m_warningLevelThreshold;

        /// <summary>
        /// With the defaults, a run over 10 s logs a warning, a run over 1 s logs an info entry,
        /// and anything shorter logs a performance trace.
        /// </summary>
        public LogTimer(ILogger logger, string actionName) : this(logger, actionName, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(10))
        {
        }

        /// <summary>
        /// With both thresholds equal, the info band is empty, so a run goes either to Warning or
        /// to Performance.
        /// </summary>
        public LogTimer(ILogger logger, string actionName, TimeSpan warningLevelThreshold) : this(logger, actionName, warningLevelThreshold, warningLevelThreshold)
        {
        }

        public LogTimer(ILogger logger, string actionName, TimeSpan infoLevelThreshold, TimeSpan warningLevelThreshold)
        {
            m_stopwatch = Stopwatch.StartNew();
            m_logger = logger;
            m_actionName = actionName;
            m_infoLevelThreshold = infoLevelThreshold;
            m_warningLevelThreshold = warningLevelThreshold;
        }

        protected override void OnDispose()
        {
            m_stopwatch.Stop();
            var logMessage = $"LogTimer {m_actionName} took {m_stopwatch.ElapsedMilliseconds} ms to execute";
            // The comparisons are strictly greater: with the defaults, exactly 1000 ms goes to
            // Performance and 3500 ms goes to Info. The ?. skips tracing when that level's tracer
            // is null.
            if (m_stopwatch.Elapsed > m_warningLevelThreshold)
            {
                m_logger.Warning?.Trace(logMessage);
            }
            else if (m_stopwatch.Elapsed > m_infoLevelThreshold)
            {
                m_logger.Info?.Trace(logMessage);
            }
            else
            {
                m_logger.Performance?.Trace(logMessage);
            }
        }
    }
}
