// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the clients of a hub, all or some.
using System.Collections.Generic;

namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IHubConnectionContext<T>
    {
        T All { get; }
        T Client(string connectionId);
        T Clients(IList<string> connectionIds);
    }
}
