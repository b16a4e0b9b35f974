using System.Collections.Generic;
using System.Reflection;
using Microsoft.AspNet.SignalR.Hubs;

namespace TelroTo.Business.SignalR
{
    /// <summary>Tells the SignalR host to look for hubs (Master, Web, SignalrHub) in this assembly only.</summary>
    public class AssemblyLocator : IAssemblyLocator
    {
        public IList<Assembly> GetAssemblies()
        {
            return new List<Assembly> { typeof(AssemblyLocator).Assembly };
        }
    }
}
