/*
 * Periodically sets the controller's clock to the current UTC time through an `IRequestSender`.
 * The constructor starts the loop on the thread pool, and the loop runs until `Dispose` sets the
 * flag. A failed send is logged and reported through `OnClockSendFailure`, and the loop keeps
 * going.
 */
using System;
using System.Threading.Tasks;

using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Services
{
    internal class ClockSyncer : IDisposable
    {
        readonly IRequestSender m_communicator;
        readonly ILogger        m_logger;
        Boolean                 m_disposed;
        readonly TimeSpan       m_frequency;

        /// <summary>
        /// Occurs when the clock communication fails.
        /// </summary>
        public event Action<Exception> OnClockSendFailure;

        public ClockSyncer(IRequestSender communicator, TimeSpan? Frequency = null)
        {
            m_communicator = communicator;
            m_disposed = false;
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            // Defaults to a 30-second interval when no frequency is given.
            m_frequency = Frequency ?? TimeSpan.FromSeconds(30);
            Task.Run(() => RunAsync());
        }

        // Set UTC time periodically (every 30 seconds by default).
        private async Task RunAsync()
        {
            while (!m_disposed)
            {
                // The delay comes before the send, so the first clock set happens one period after
                // construction, which also gives callers time to subscribe to the failure event.
                await Task.Delay(m_frequency);
                // Rechecked after the wait so that a `Dispose` during the delay prevents one more
                // request.
                if (m_disposed) break;

                try
                {
                    await m_communicator.SendRequestAndWaitAsync(SetTime.Create(DateTime.UtcNow));
                }
                catch (Exception ex)
                {
                    m_logger.TraceInformation(ex, "Unable to send clock set request: {0}", ex.Message);

                    // Notify about the error.
                    OnClockSendFailure?.Invoke(ex);
                }
            }
        }

        public void Dispose()
        {
            // The pending delay is not cancelled; the loop exits when it next checks the flag.
            m_disposed = true;
            m_logger.Dispose();
        }
    }
}
