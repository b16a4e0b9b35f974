// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): request headers or query values.
using System.Collections.Generic;

namespace Microsoft.AspNet.SignalR
{
    public interface INameValueCollection : IEnumerable<KeyValuePair<string, string>>
    {
        string this[string key] { get; }
        IEnumerable<string> GetValues(string key);
    }
}
