using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Scans once: the first call of each question asks the scanner it wraps and keeps the answer for the
    /// rest of the synchronisation.
    /// </summary>
    public sealed class TopologyLinkScannerCache : ITopologyLinkScanner
    {
        private readonly ITopologyLinkScanner m_inner;
        private List<TopologyLink> m_GetTopologyLinks;

        public TopologyLinkScannerCache(ITopologyLinkScanner inner)
        {
            m_inner = inner;
        }

        public IEnumerable<TopologyLink> GetTopologyLinks() => m_GetTopologyLinks ?? (m_GetTopologyLinks = m_inner.GetTopologyLinks().ToList());
    }
}
