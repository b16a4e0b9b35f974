/*
 * Sends a request and awaits its typed response; the token defaults to CancellationToken.None.
 */
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Common.RequestHandlers
{
    public interface IMediator
    {
        Task<TResponse> SendAsync<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default);
    }
}
