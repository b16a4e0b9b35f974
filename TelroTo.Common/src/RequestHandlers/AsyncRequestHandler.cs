using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Common.RequestHandlers
{
  /// <summary>
  /// Defines a handler for a request
  /// </summary>
  /// <typeparam name="TRequest">The type of request being handled</typeparam>
  public abstract class AsyncRequestHandler<TRequest> : IRequestHandler<TRequest>, IRequestHandler<TRequest, VoidType>
      where TRequest : IRequest
  {
    /// <summary>
    /// Override in a derived class for the handler logic
    /// </summary>
    /// <param name="request">Incoming request</param>
    protected abstract Task Handle(TRequest request, CancellationToken cancellationToken);

    /// <summary>
    /// Explicit interface member, reached only through IRequestHandler&lt;TRequest, VoidType&gt;;
    /// derived classes override Handle instead.
    /// </summary>
    async Task<VoidType> IRequestHandler<TRequest, VoidType>.HandleAsync(TRequest request, CancellationToken cancellationToken)
    {
      // ConfigureAwait(false) lets the continuation run without the caller's synchronization
      // context.
      await Handle(request, cancellationToken).ConfigureAwait(false);
      return VoidType.Value;
    }
  }

  public struct VoidType
  {
    private static readonly VoidType Void = new VoidType();
    public static VoidType Value => Void;

    /// <summary>
    /// One completed task shared by all callers.
    /// </summary>
    public static Task<VoidType> Task { get; } = System.Threading.Tasks.Task.FromResult(Value);
  }
}
