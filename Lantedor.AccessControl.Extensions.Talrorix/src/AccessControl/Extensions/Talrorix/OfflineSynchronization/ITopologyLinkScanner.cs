using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the links between the areas of the unit.
    /// </summary>
    public interface ITopologyLinkScanner
    {
        IEnumerable<TopologyLink> GetTopologyLinks();
    }
}
