/*
 * Lets a handler be written as a synchronous void Handle and still be called through the async
 * IRequestHandler<TRequest, VoidType> interface. The explicit HandleAsync runs Handle on the
 * calling thread, ignores the cancellation token and returns VoidType.Task. An exception from
 * Handle is thrown from HandleAsync itself rather than stored in a returned task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Common.RequestHandlers
{
    public abstract class RequestHandler<TRequest> : IRequestHandler<TRequest>, IRequestHandler<TRequest, VoidType>
        where TRequest : IRequest
    {
        protected abstract void Handle(TRequest request);

        Task<VoidType> IRequestHandler<TRequest, VoidType>.HandleAsync(TRequest request, CancellationToken cancellationToken)
        {
            Handle(request);
            return VoidType.Task;
        }
    }
}
