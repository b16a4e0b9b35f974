// The port through which the example host takes the extension's events: it keeps them in order and tells each one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace SMCUnitExample.Host
{
    public sealed class HostEventPort : IOutPortOfExtensionEvents
    {
        private readonly List<ExtensionEvent> m_events = new List<ExtensionEvent>();

        /// <summary>Told of each event taken.</summary>
        public event Action<ExtensionEvent> Received;

        public IReadOnlyList<ExtensionEvent> Events { get { lock (m_events) return m_events.ToList(); } }

        public void Enqueue(ExtensionEvent m)
        {
            lock (m_events)
                m_events.Add(m);
            Received?.Invoke(m);
        }

        public Task EnqueueAsync(ExtensionEvent m)
        {
            Enqueue(m);
            return Task.FromResult(0);
        }
    }
}
