// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the process-wide hub host.
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR
{
    public static class GlobalHost
    {
        public static IConnectionManager ConnectionManager { get; set; } = new ConnectionManager();
    }
}
