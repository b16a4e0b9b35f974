// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the assemblies searched for hubs.
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IAssemblyLocator
    {
        IList<Assembly> GetAssemblies();
    }
}
