// Stand-in for the host platform's notice of a directory server found by discovery.
using System;

namespace Lantedor.Platform.Common.Core.Discovery
{
    public class DiscoveredEventArgs : EventArgs
    {
        public DiscoveredEventArgs(DirectoryService service)
        {
            Service = service;
        }

        public DirectoryService Service { get; }
    }
}
