// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the HTTP request of a connection,
// with its OWIN environment (e.g. "ssl.ClientCertificate").
using System.Collections.Generic;

namespace Microsoft.AspNet.SignalR
{
    public interface IRequest
    {
        INameValueCollection Headers { get; }
        INameValueCollection QueryString { get; }
        IDictionary<string, object> Environment { get; }
    }
}
