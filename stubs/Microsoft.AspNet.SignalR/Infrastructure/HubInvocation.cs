// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): one client method call a hub sends
// (hub name, method, arguments and the connections it goes to; none = all).
using System.Collections.Generic;

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public class HubInvocation
    {
        public string Hub { get; set; }
        public string Method { get; set; }
        public object[] Args { get; set; }
        public IList<string> ConnectionIds { get; set; }
    }
}
