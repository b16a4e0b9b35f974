// Stand-in for the host platform's event service data (Lantedor.Sentinel.Common.Interfaces.Services.EventMonitoredEventArgs): an event a listener may ask to monitor.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public class EventMonitoredEventArgs : EventArgs
    {
        public EventMonitoredEventArgs(EventBox @event)
        {
            Event = @event;
        }

        public EventBox Event { get; }

        /// <summary>Whether a listener asked for the event to be monitored.</summary>
        public bool IsMonitored { get; private set; }

        public void MonitorEvent()
        {
            IsMonitored = true;
        }
    }
}
