namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;

    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    /// <summary>
    /// Supervises the health report errors
    /// </summary>
    public interface IErrorSupervisor
    {
        /// <summary>
        /// Processes a successful http coms
        /// </summary>
        /// <param name="request">The request that led to a successful http exchange.</param>
        /// <param name="sendTimestampUtc">The timestamp (could be null) of when the request was made initially.</param>
        /// <param name="receiveTimestampUtc">The timestamp (could be null) of when the response was received.</param>
        void ProcessHttpSuccess(IRequest request, DateTime sendTimestampUtc, DateTime receiveTimestampUtc);

        /// <summary>
        /// Processes an http error
        /// </summary>
        /// <param name="request">The request that led to an http error.</param>
        /// <param name="sendTimestampUtc">The timestamp of when the request was made.</param>
        /// <param name="e">The exception generated.</param>
        void ProcessHttpError(IRequest request, DateTime sendTimestampUtc, Exception e);

        /// <summary>
        /// Processes an unhandled error that was received.
        /// </summary>
        /// <param name="request">The request that led to an http error.</param>
        /// <param name="sendTimestampUtc">The timestamp of when the request was made.</param>
        /// <param name="exception">The exception generated.</param>
        void ProcessUnhandledHttpError(IRequest request, DateTime sendTimestampUtc, Exception exception);

        /// <summary>
        /// Processes an error that occured during polling of unit status.
        /// </summary>
        /// <param name="e"></param>
        void ProcessPollingError(Exception e);

        /// <summary>
        /// Processes an error during synchronization.
        /// </summary>
        /// <param name="exception"></param>
        void ProcessSynchronizationFailed(Exception exception);

        /// <summary>
        /// Processes an error that occured pertaining to the model/polling.
        /// </summary>
        /// <param name="exception">The exception</param>
        void ProcessCardholderStoresError(Exception exception);

        /// <summary>
        /// Processes an exception that occurred while attempting to poll rtt data
        /// </summary>
        /// <param name="ex">The exception that was thrown</param>
        void ProcessInabilityToPollRtt(Exception ex);
    }
}
