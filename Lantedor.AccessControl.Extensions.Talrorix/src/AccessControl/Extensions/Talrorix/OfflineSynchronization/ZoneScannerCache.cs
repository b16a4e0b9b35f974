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
    public sealed class ZoneScannerCache : IZoneScanner
    {
        private readonly IZoneScanner m_inner;
        private List<Zone> m_GetZonesToSync;

        public ZoneScannerCache(IZoneScanner inner)
        {
            m_inner = inner;
        }

        public IEnumerable<Zone> GetZonesToSync() => m_GetZonesToSync ?? (m_GetZonesToSync = m_inner.GetZonesToSync().ToList());
    }
}
