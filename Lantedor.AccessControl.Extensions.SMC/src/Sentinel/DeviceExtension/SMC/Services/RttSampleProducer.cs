/*
 * Measures round-trip time to the controller by periodically requesting `/Controller/Serial` and
 * timing the call. The period defaults to 10 seconds. Each success reports the elapsed time and
 * the response's character length through `OnSample`. Failures are logged, and once they pile up
 * they also raise attention and `OnRepeatingExceptions`. The constructor starts the loop, and
 * `Dispose` stops it at its next flag check.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.AccessControl.Common.Tools;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Services
{
    internal class RttSampleProducer : IDisposable
    {
        public event Action<TimeSpan, Int64> OnSample;
        public event Action<Exception> OnRepeatingExceptions;

        private readonly IRequestSender m_requestSender;
        private readonly ILogger  m_logger;
        private          Boolean    m_disposed;
        private readonly TimeSpan   m_period;

        public RttSampleProducer(IRequestSender requestSender, TimeSpan? period = null)
        {
            m_period        = period ?? TimeSpan.FromSeconds(10);
            m_requestSender = requestSender;
            m_disposed      = false;
            m_logger        = GlobalLogManager.CreateInstanceLogger(this);
            Task.Run(() => RunAsync());
        }

        /// <summary>
        /// The constructor already starts this loop, so calling it again runs a second, concurrent
        /// sampling loop.
        /// </summary>
        public async Task RunAsync()
        {
            // Counts consecutive failures only; it is reset on every successful sample.
            Int32 errorCount = 0;
            while(!m_disposed)
            {
                await Task.Delay(m_period);
                if (m_disposed) break;
                Debug.Assert(m_requestSender != null);
                try
                {
                    var startTime = DateTime.UtcNow;

                    // Timeouts scale with the period. With the 10-second default, the request
                    // times out after 5 seconds, allows 1 second of unit processing and has 10
                    // seconds before it counts as failed, so a slow sample cannot overlap the next
                    // one by much.
                    var getModeRequest = new RequestCountingResponseLength(startTime, Method.Get, 
                                                    @"/Controller/Serial",
                                                    RequestSettings.Pools.Default.With(priority: 0,
                                                                                       timeout: TimeSpan.FromSeconds(m_period.TotalSeconds / 2),
                                                                                       customTimeout: new Protocol.Timeout { UnitProcessingTime = TimeSpan.FromSeconds(1) },
                                                                                       timeoutBeforeFailure: m_period));
                    var length = await m_requestSender.SendRequestAndGetResponseAsync(getModeRequest);
                    var endTime = DateTime.UtcNow;
                    // Measured with wall-clock `UtcNow`, so the result includes any queueing
                    // inside the sender and can be skewed if the system clock changes mid-request.
                    var rtt = endTime - startTime;
                    errorCount = 0;
                    OnSample?.Invoke(rtt, length);
                }
                catch (Exception ex)
                {
                    // Since we use the timeout, this request might fail on occasion and we don't want
                    // this to take the entire stack down.
                    m_logger?.TraceInformation(ex, "Unable to run request to estimate RTT: {0}", ex.Message);

                    // The pre-increment makes the 11th consecutive failure the first to escalate;
                    // every further failure escalates too until a success resets the count.
                    if (++errorCount > 10)
                    {
                        Developer.RaiseAttentionWithContext(ex, "Continuously failing to get a RTT sample");

                        OnRepeatingExceptions?.Invoke(ex);
                    }
                }
            }
        }
        public void Dispose()
        {
            // The pending delay is not cancelled; the loop stops after its current wait.
            m_disposed = true;
            m_logger.Dispose();
        }
    }
}
