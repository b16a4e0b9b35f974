// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): a hub's clients, reached from outside the hub.
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
    public interface IHubContext
    {
        IHubConnectionContext<dynamic> Clients { get; }
    }

    public interface IHubContext<T>
    {
        IHubConnectionContext<T> Clients { get; }
    }
}
