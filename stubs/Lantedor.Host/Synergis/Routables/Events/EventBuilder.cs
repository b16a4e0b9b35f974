// Stand-in for the host platform's event factory: the sub-type value of an event type.
using System;

namespace Lantedor.Synergis.Routables.Events
{
    public static class EventBuilder
    {
        /// <summary>The sub-type value of the event, or null when it has none.</summary>
        public static Enum GetSubtypeEnumValue(EventTypeData eventTypeData) => eventTypeData?.SubType;
    }
}
