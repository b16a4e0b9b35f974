namespace TelroTo.Common.RequestHandlers
{
    /// <summary>
    /// Defines a handler for a request that gives no value back. The mediator reaches it through
    /// IRequestHandler&lt;TRequest, VoidType&gt;.
    /// </summary>
    public interface IRequestHandler<in TRequest> : IRequestHandler<TRequest, VoidType>
        where TRequest : IRequest
    {
    }
}
