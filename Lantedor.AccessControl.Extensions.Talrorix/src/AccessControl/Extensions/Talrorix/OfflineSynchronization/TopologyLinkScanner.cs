/*
 * Turns each given area into links to its perimeter doors and included areas, resolved through the
 * proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>How the given areas are laid out: one link per perimeter door and per area an area includes.</summary>
    public sealed class TopologyLinkScanner : ITopologyLinkScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IReadOnlyList<Area> m_areas;

        public TopologyLinkScanner(IDatastoreProxy proxy, IEnumerable<Area> areas)
        {
            m_proxy = proxy;
            m_areas = areas.ToList();
        }

        public IEnumerable<TopologyLink> GetTopologyLinks()
            => ProxyEntities.Get<IBOArea>(m_proxy, m_areas.Select(a => a.EntityGuid))
                .SelectMany(a => ProxyEntities.Get<IBOEntity>(m_proxy, (a.PerimeterDoors ?? new List<Guid>()).Concat(a.IncludedAreas ?? new List<Guid>()))
                    .Select(linked => new TopologyLink(linked.EntityGuid, a.Name + "/" + linked.Name)))
                .ToList();
    }
}
