// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the attribute that limits a hub or
// hub method to authenticated callers, optionally to given users or roles. It only marks; nothing here
// enforces it.
using System;

namespace Microsoft.AspNet.SignalR
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class AuthorizeAttribute : Attribute
    {
        /// <summary>Comma-separated roles allowed, or empty for any authenticated caller.</summary>
        public string Roles { get; set; }

        /// <summary>Comma-separated user names allowed, or empty for any authenticated caller.</summary>
        public string Users { get; set; }

        /// <summary>Whether the check also applies to messages sent to the client.</summary>
        public bool RequireOutgoing { get; set; }
    }
}
