// Stand-in for the host platform's event type (an event type and its custom subtype).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EventTypeData
    {
        public EventTypeData(EventType eventType)
            : this(eventType, 0)
        {
        }
    
        public EventTypeData(EventType eventType, int subType)
        {
            EventType = eventType;
            SubType = subType;
        }
    
        public EventType EventType { get; }
    
        public int SubType { get; }
    }
}
