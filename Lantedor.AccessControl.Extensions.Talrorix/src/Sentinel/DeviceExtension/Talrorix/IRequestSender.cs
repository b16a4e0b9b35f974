using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Request sender.
    /// </summary>
    public interface IRequestSender
    {
        /// <summary>
        /// Sends the request.
        /// </summary>
        /// <remarks>The request will be transmitted eventually.</remarks>
        /// <param name="request">The HTTP request.</param>
        void SendRequest(IRequest request);

        /// <summary>
        /// Sends the request and gets the response.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task holding the result of the operation.</returns>
        /// <exception cref="System.OperationCanceledException">Thrown when cancellation was requested.</exception>
        Task<T> SendRequestAndGetResponseAsync<T>(IRequestWithResponseParser<T> request, CancellationToken cancellationToken);

        /// <summary>
        /// Sends the request and waits until the device acknowledges it.
        /// </summary>
        /// <remarks>Use only for requests for which no response is expected.</remarks>
        /// <param name="request">The HTTP request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task representing this operation.</returns>
        /// <exception cref="System.OperationCanceledException">Thrown when cancellation was requested.</exception>
        Task SendRequestAndWaitAsync(IRequest request, CancellationToken cancellationToken);
    }
}
