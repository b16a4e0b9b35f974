// Stand-in for the host platform's event service data (Lantedor.Sentinel.Common.Interfaces.Services.EventReceivedEventArgs): the monitored events received.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public class EventReceivedEventArgs : EventArgs
    {
        public EventReceivedEventArgs(IList<EventBox> events)
        {
            Events = events;
        }

        public IList<EventBox> Events { get; }
    }
}
