// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the name clients use for a hub.
using System;

namespace Microsoft.AspNet.SignalR.Hubs
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class HubNameAttribute : Attribute
    {
        public HubNameAttribute(string hubName)
        {
            if (string.IsNullOrEmpty(hubName)) throw new ArgumentNullException(nameof(hubName));
            HubName = hubName;
        }

        public string HubName { get; }
    }
}
