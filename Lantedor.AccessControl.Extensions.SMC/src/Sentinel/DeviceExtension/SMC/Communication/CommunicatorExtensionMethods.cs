namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    /// <summary>
    ///     Extension methods for <see cref="ICommunicator"/>.
    /// </summary>
    public static class CommunicatorExtensionMethods
    {
        /// <summary>
        ///     Sends a given IRequest and gets an awaitable downloader.
        /// </summary>
        /// <typeparam name="T">The type of expected result.</typeparam>
        /// <param name="communicator">The Communicator</param>
        /// <param name="request">A request object.</param>
        /// <returns>A task for that request</returns>
        public static Task<T> SendRequestAndGetResponseAsync<T>(this IRequestSender communicator, IRequestWithResponseParser<T> request)
        {
            // Passes CancellationToken.None, so a request sent through this overload cannot be
            // cancelled by the caller and runs until the sender completes or fails it.
            return communicator.SendRequestAndGetResponseAsync(request, CancellationToken.None);
        }

        /// <summary>
        ///     Sends a given IRequest and gets an awaitable downloader.
        /// </summary>
        /// <typeparam name="T">The type of expected result.</typeparam>
        /// <param name="communicator">The Communicator</param>
        /// <param name="request">A request object.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A task for that request</returns>
        public static Task<T> SendRequestAndGetResponseAsync<T>(this IRequestSender communicator, IRequestWithResponseParser<T> request, CancellationToken cancellationToken)
        {
            // Resolves to the IRequestSender instance method, not back to this extension, because
            // C# prefers an instance method over an extension with the same signature. The call
            // therefore does not recurse.
            return communicator.SendRequestAndGetResponseAsync(request, cancellationToken);
        }

        /// <summary>
        ///     Sends a given IRequest and gets an awaitable downloader.
        /// </summary>
        /// <param name="communicator">The Communicator</param>
        /// <param name="request">A request object.</param>
        /// <returns>A task for that request</returns>
        public static Task SendRequestAndWaitAsync(this IRequestSender communicator, IRequest request)
        {
            // Same as the overload above: the wait uses CancellationToken.None, so it cannot be
            // cancelled from here.
            return communicator.SendRequestAndWaitAsync(request, CancellationToken.None);
        }
    }
}
