// Stand-in for the host platform's network entity (its addresses, sub-networks and routes).
using System;
using System.Collections.Generic;
using System.Net;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBONetwork : IBOEntity
    {
        List<Guid> Subnetworks { get; }

        IList<Guid> Routes { get; }

        /// <summary>The route to the parent network (empty for the root network).</summary>
        Guid ParentRoute { get; }

        IPAddress IPv4AddressPrefix { get; set; }

        IPAddress IPv4NetworkMask { get; set; }

        IPAddress IPv6Prefix { get; set; }

        int IPv6PrefixLength { get; set; }

        NetworkTransports SupportedTransports { get; set; }

        /// <summary>Adds a sub-network (and the route to it when asked); false when it was one already.</summary>
        bool AddSubNetwork(Guid network, bool createRoute);

        /// <summary>Removes a sub-network; false when it was not one.</summary>
        bool RemoveSubNetwork(Guid network);
        IList<Guid> Servers { get; }
        void AddServer(Guid server);
        void RemoveServer(Guid server);
    }
}
