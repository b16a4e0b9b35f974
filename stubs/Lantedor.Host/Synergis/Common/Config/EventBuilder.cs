// Stand-in for the host platform's event catalogue. The product's table of event names is not here: the name of an event is the text id of its number.
using System;

namespace Lantedor.Synergis.Common.Config
{
    public static class EventBuilder
    {
        /// <summary>The text id of the event's name: the custom subtype when there is one, else the event type's number.</summary>
        public static int GetSubtypeName(EventTypeData eventTypeData)
            => eventTypeData.SubType != 0 ? eventTypeData.SubType : (int)eventTypeData.EventType;
    }
}
