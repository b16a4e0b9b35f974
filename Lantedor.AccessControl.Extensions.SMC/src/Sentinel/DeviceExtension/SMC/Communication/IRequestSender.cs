namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    /// <summary>
    ///     Represents light communicator that can send requests.
    /// </summary>
    public interface IRequestSender
    {
        /// <summary>
        ///     Sends a given IRequest and does not wait for the result.
        ///     Best effort will be made to process the result, but the caller has no way confirming that the result was received,
        ///     or perform custom action upon success/failure.
        ///     To wait for the request to be acknowledged, and be able to perform custom actions upon success/failure, use one of
        ///     the other overloaded methods.
        /// </summary>
        /// <param name="request">A request object.</param>
        void SendRequest(IRequest request);

        /// <summary>
        ///     Sends a given IRequest and gets an awaitable downloader.
        /// </summary>
        /// <typeparam name="T">The type of expected result.</typeparam>
        /// <param name="request">A request object.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A task for that request</returns>
        Task<T> SendRequestAndGetResponseAsync<T>(IRequestWithResponseParser<T> request, CancellationToken cancellationToken);

	    /// <summary>
        ///     Sends a given IRequest and gets an awaitable downloader.
        /// </summary>
        /// <param name="request">A request object.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A task for that request</returns>
        Task SendRequestAndWaitAsync(IRequest request, CancellationToken cancellationToken);
    }
}
