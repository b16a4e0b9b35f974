using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Wrapper around HttpClient responsible for creating the HTTP request and sending it.
    /// All PowerByLantedor requests implement this interface and are processed asynchronously using the SendPoweredByLantedorRequestAndGetResponse function.
    /// An example is a request to upgrade certificates.
    /// </summary>
    public interface IPoweredByLantedorRequest : IRequest
    {
        /// <summary>
        /// Gets the request executor.
        /// </summary>
        /// <value>
        /// The request executor.
        /// </value>
        Func<HttpClient, IRequest, CancellationToken, Task<HttpResponseMessage>> RequestExecutor { get; }
    }
}
