/*
 * Handles one request type asynchronously; the constraint ties TRequest to IRequest of the same
 * TResponse, and in makes TRequest contravariant.
 */
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Common.RequestHandlers
{
    public interface IRequestHandler<in TRequest, TResponse> 
        where TRequest : IRequest<TResponse>
    {
        Task<TResponse> HandleAsync(
            TRequest request, 
            CancellationToken cancellationToken = default);
    }
}
