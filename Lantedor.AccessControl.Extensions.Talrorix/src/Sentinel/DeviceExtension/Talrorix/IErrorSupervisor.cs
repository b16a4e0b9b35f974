using System;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Error Supervisor.
    /// </summary>
    public interface IErrorSupervisor
    {
        /// <summary>
        /// Processes HTTP successes.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="sendTimestampUtc">The send timestamp UTC.</param>
        /// <param name="receiveTimestampUtc">The receive timestamp UTC.</param>
        /// <param name="measuredUnitProcessingTime">The measured unit processing time.</param>
        void ProcessHttpSuccess(IRequest request, DateTime sendTimestampUtc, DateTime receiveTimestampUtc, TimeSpan measuredUnitProcessingTime);
        
        /// <summary>
        /// Processes HTTP errors.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="sendTimestampUtc">The send timestamp UTC.</param>
        /// <param name="e">Error.</param>
        void ProcessHttpError(IRequest request, DateTime sendTimestampUtc, Exception e);
        
        /// <summary>
        /// Processes unhandled exceptions from (non-Http) functions that contact the device under the hood.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="sendTimestampUtc">The send timestamp UTC.</param>
        /// <param name="exception">Exception.</param>
        void ProcessUnhandledHttpError(IRequest request, DateTime sendTimestampUtc, Exception exception);

        /// <summary>
        /// Processes polling errors.
        /// </summary>
        /// <param name="e">Error.</param>
        void ProcessPollingError(Exception e);

        /// <summary>
        /// Processing synchronization error.
        /// </summary>
        /// <param name="exception">Exception.</param>
        void ProcessSynchronizationFailed(Exception exception);

        /// <summary>
        /// Processing cardholder store error.
        /// </summary>
        /// <param name="exception">Exception.</param>
        void ProcessCardholderStoresError(Exception exception);

        /// <summary>
        /// Process unable to perform operation to poll RTT due to exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        void ProcessInabilityToPollRtt(Exception ex);
    }
}
