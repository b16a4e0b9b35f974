using System;
using System.Threading.Tasks;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// <see cref="OnService"/> depends on ability to connect and disconnect frequently. This
    /// represents one <see cref="ICommunicator"/> between client and SMC.
    /// </summary>
    interface IConnection : IHealthReportService, IDisposable
    {
        /// <summary>
        /// RequestSender
        /// </summary>
        IRequestSender RequestSender { get; }

        /// <summary>
        /// IsFirstConnection
        /// </summary>
        bool IsFirstConnection { get; }

        /// <summary>
        /// Subscribes the specified <paramref name="eventProcessor"/> to receive events from the SMC.
        /// </summary>
        /// <param name="eventProcessor">The event processor.</param>
        Task<bool> TryStartEventProcessingAsync(ISMCEventProcessor eventProcessor);

        /// <summary>
        /// Suspends the polling.
        /// </summary>
        void SuspendPolling();

        /// <summary>
        /// Resumes the polling.
        /// </summary>
        void ResumePolling();

        /// <summary>
        /// Gets a value indicating whether this instance has synchronized with the <see cref="OnService"/> .
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has synchronized; otherwise, <c>false</c>.
        /// </value>
        bool HasSynchronized { get; }

        /// <summary>
        /// Processes the has synchronized.
        /// </summary>
        void ProcessHasSynchronized();

        /// <summary>
        /// Messages batch acknowledged.
        /// </summary>
        /// <param name="idBatch">The identifier batch.</param>
        void MessageBatchAcknowledged(Guid idBatch);

        /// <summary>
        /// Messages batch failed.
        /// </summary>
        /// <param name="idBatch">The identifier batch.</param>
        /// <param name="reason">Reason for the failure.</param>
        void MessageBatchFailed(Guid idBatch, string reason);
    }
}
