// Stand-in for the host platform's description of an event type (its type and, for some, a sub-type).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public class EventTypeData
    {
        public EventTypeData(EventType eventType, Enum subType = null)
        {
            EventType = eventType;
            SubType = subType;
        }

        public EventType EventType { get; }

        /// <summary>The event's sub-type value, or null when the event type has none.</summary>
        public Enum SubType { get; }
    }
}
