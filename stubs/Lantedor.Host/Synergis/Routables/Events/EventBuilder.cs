// Stand-in for the host platform's event descriptions. The resource ids of event names are this stand-in's own
// (a base plus the event's number), not the platform's.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public static class EventBuilder
    {
        private const int EventNameResourceBase = 100000;

        private static readonly HashSet<EventType> s_cameraEvents = new HashSet<EventType> { EventType.MotionPercentagesOptimized };

        /// <summary>Whether the event is raised by a camera.</summary>
        public static bool IsCameraEvent(EventType eventType) => s_cameraEvents.Contains(eventType);

        /// <summary>The resource id of the event's name.</summary>
        public static int GetName(EventType eventType) => EventNameResourceBase + (int)eventType;
    }
}
