using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Domain.Interfaces;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The topology as the data model's repositories give it: each area the unit keeps is a link of its own
    /// (the repositories hold no door-to-area links).
    /// </summary>
    public sealed class TopologyLinkRepoBasedScanner : ITopologyLinkScanner
    {
        private readonly IReadOnlyList<Area> m_areas;

        public TopologyLinkRepoBasedScanner(IAccessControlDataModelWithRepositories dataModel, IEnumerable<Area> areas)
        {
            m_areas = areas.ToList();
        }

        public IEnumerable<TopologyLink> GetTopologyLinks() => m_areas.Select(a => new TopologyLink(a.EntityGuid, a.Name)).ToList();
    }
}
