// Stand-in for the host platform's logging library: lets at most N traces through per period.
using System;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging
{
    public sealed class LogThrottler
    {
        private readonly ILogger m_logger;
        private readonly TimeSpan m_period;
        private readonly int m_maxCount;
        private readonly object m_lock = new object();
        private DateTime m_periodStart = DateTime.MinValue;
        private int m_count;

        public LogThrottler(ILogger logger, TimeSpan period, int maxCount)
        {
            m_logger = logger;
            m_period = period;
            m_maxCount = maxCount;
        }

        public SeverityTracer ThrottleInfo() => Throttle(LogSeverity.Information);
        public SeverityTracer ThrottleWarning() => Throttle(LogSeverity.Warning);

        /// <summary>The tracer of the severity, or null when it is off or the period's quota is used up.</summary>
        private SeverityTracer Throttle(LogSeverity severity)
        {
            if (m_logger == null || !m_logger.IsSeverityEnabled(severity))
                return null;
            lock (m_lock)
            {
                var now = DateTime.UtcNow;
                if (now - m_periodStart >= m_period)
                {
                    m_periodStart = now;
                    m_count = 0;
                }
                if (m_count >= m_maxCount)
                    return null;
                m_count++;
            }
            return new SeverityTracer(m_logger, severity);
        }
    }
}
