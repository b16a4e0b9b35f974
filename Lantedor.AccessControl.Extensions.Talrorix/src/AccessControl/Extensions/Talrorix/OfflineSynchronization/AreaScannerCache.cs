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
    public sealed class AreaScannerCache : IAreaScanner
    {
        private readonly IAreaScanner m_inner;
        private List<Area> m_GetAreas;

        public AreaScannerCache(IAreaScanner inner)
        {
            m_inner = inner;
        }

        public IEnumerable<Area> GetAreas() => m_GetAreas ?? (m_GetAreas = m_inner.GetAreas().ToList());
    }
}
