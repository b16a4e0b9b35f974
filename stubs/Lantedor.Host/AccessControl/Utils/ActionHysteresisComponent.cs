// Stand-in for the host platform's hysteresis (debounce) component: inputs are folded into one unit of work, which is processed once no input came for the reset latency, or at the latest the time guard after the first pending input.
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.AccessControl.Utils
{
    public class ActionHysteresisComponent<TInput, TUnitOfWork> : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly string m_name;
        private readonly ILogger m_logger;
        private readonly Func<TUnitOfWork, Task> m_processChanges;
        private readonly TUnitOfWork m_initialUnitOfWork;
        private readonly TimeSpan m_resetLatency;
        private readonly TimeSpan m_timeGuardThreshold;
        private readonly Func<TUnitOfWork, TInput, TUnitOfWork> m_batchTransform;
        private readonly Timer m_timer;
        private TUnitOfWork m_pending;
        private bool m_hasPending;
        private DateTime m_firstPendingUtc;
        private bool m_disposed;

        public ActionHysteresisComponent(string name, ILogger logger, Func<TUnitOfWork, Task> processChanges, TUnitOfWork intialUnitOfWork,
            TimeSpan thresholdLatencyMs, TimeSpan partialResetLatencyMs, TimeSpan fullResetLatencyMs, TimeSpan timeGuardThreshold,
            Func<TUnitOfWork, TInput, TUnitOfWork> batchTransform)
        {
            m_name = name;
            m_logger = logger;
            m_processChanges = processChanges;
            m_initialUnitOfWork = intialUnitOfWork;
            m_pending = intialUnitOfWork;
            m_resetLatency = partialResetLatencyMs > thresholdLatencyMs ? partialResetLatencyMs : thresholdLatencyMs;
            m_timeGuardThreshold = timeGuardThreshold;
            m_batchTransform = batchTransform;
            m_timer = new Timer(_ => Flush(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Act(TInput input)
        {
            lock (m_lock)
            {
                if (m_disposed)
                    return;
                var now = DateTime.UtcNow;
                if (!m_hasPending)
                {
                    m_hasPending = true;
                    m_firstPendingUtc = now;
                }
                m_pending = m_batchTransform(m_pending, input);
                var due = m_resetLatency;
                var guardLeft = m_firstPendingUtc + m_timeGuardThreshold - now;
                if (guardLeft < due)
                    due = guardLeft < TimeSpan.Zero ? TimeSpan.Zero : guardLeft;
                m_timer.Change(due, Timeout.InfiniteTimeSpan);
            }
        }

        private void Flush()
        {
            TUnitOfWork work;
            lock (m_lock)
            {
                if (!m_hasPending || m_disposed)
                    return;
                work = m_pending;
                m_pending = m_initialUnitOfWork;
                m_hasPending = false;
            }
            m_processChanges(work).ContinueWith(t =>
            {
                if (t.IsFaulted)
                    m_logger?.TraceWarning(t.Exception, "{0}: processing failed", m_name);
            }, TaskScheduler.Default);
        }

        public void Dispose()
        {
            lock (m_lock)
                m_disposed = true;
            m_timer.Dispose();
        }
    }
}
