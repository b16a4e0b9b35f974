// Stand-in for the host media stack's platform link over a directory connection (Lantedor.Media.Core.PlatformIntegration.DirectoryProxyPlatformAdapter).
using System;

namespace Lantedor.Media.Core.PlatformIntegration
{
    public class DirectoryProxyPlatformAdapter : IPlatformAdapter
    {
        public DirectoryProxyPlatformAdapter(object proxy)
        {
            Proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
        }

        /// <summary>The directory connection.</summary>
        public object Proxy { get; }
    }
}
