// Stand-in for the host workspace's monitor list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Workspace.Monitors
{
    public class MonitorCollection : IEnumerable<IMonitor>
    {
        private readonly List<IMonitor> m_monitors = new List<IMonitor>();

        /// <summary>The monitor of that id, or null.</summary>
        public IMonitor this[Guid uniqueId] => m_monitors.FirstOrDefault(m => m.UniqueId == uniqueId);

        public void Add(IMonitor monitor)
        {
            m_monitors.Add(monitor);
        }

        public IEnumerator<IMonitor> GetEnumerator() => m_monitors.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
