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
    public sealed class ScheduleScannerCache : IScheduleScanner
    {
        private readonly IScheduleScanner m_inner;
        private List<Schedule> m_GetSchedules;

        public ScheduleScannerCache(IScheduleScanner inner)
        {
            m_inner = inner;
        }

        public IEnumerable<Schedule> GetSchedules() => m_GetSchedules ?? (m_GetSchedules = m_inner.GetSchedules().ToList());
    }
}
