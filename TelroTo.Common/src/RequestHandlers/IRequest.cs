namespace TelroTo.Common.RequestHandlers
{
    /// <summary>
    /// A request that gives no value back; its handlers answer <see cref="VoidType"/>.
    /// </summary>
    public interface IRequest : IRequest<VoidType>
    {
    }

    /// <summary>
    /// A request whose handler answers a <typeparamref name="TResponse"/>; the mediator finds the
    /// handler from the request type and this response type.
    /// </summary>
    public interface IRequest<out TResponse>
    {
    }
}
