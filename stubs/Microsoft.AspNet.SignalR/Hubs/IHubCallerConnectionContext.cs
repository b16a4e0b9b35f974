// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the clients of a hub seen from a hub method, with the caller.
namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IHubCallerConnectionContext<T> : IHubConnectionContext<T>
    {
        T Caller { get; }
    }
}
