// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the base of a hub. The host sets
// Context and Clients before it calls the hub.
using System;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
    public abstract class Hub : IDisposable
    {
        public HubCallerContext Context { get; set; }
        public IHubCallerConnectionContext<dynamic> Clients { get; set; }

        public virtual Task OnConnected() => Task.FromResult(0);
        public virtual Task OnReconnected() => Task.FromResult(0);
        public virtual Task OnDisconnected(bool stopCalled) => Task.FromResult(0);

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public abstract class Hub<T> : Hub where T : class
    {
        public new IHubCallerConnectionContext<T> Clients { get; set; }
    }
}
