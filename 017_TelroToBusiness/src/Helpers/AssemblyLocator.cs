using Microsoft.AspNet.SignalR.Hubs;
using System.Collections.Generic;
using System.Reflection;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Tells SignalR where the update service's hubs are: this assembly (LegacyHub, WebHub,
    /// MasterHub).
    /// </summary>
    public class AssemblyLocator : IAssemblyLocator
    {
        public IList<Assembly> GetAssemblies()
        {
            return new List<Assembly> { typeof(AssemblyLocator).Assembly };
        }
    }
}
