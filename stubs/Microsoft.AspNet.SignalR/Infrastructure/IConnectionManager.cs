// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): gives the context of a hub.
namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        IHubContext GetHubContext<T>() where T : Hub;
        IHubContext<TClient> GetHubContext<T, TClient>() where T : Hub<TClient> where TClient : class;
    }
}
