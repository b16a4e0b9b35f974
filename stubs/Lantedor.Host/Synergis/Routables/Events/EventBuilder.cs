// Stand-in for the host's event catalogue. It knows the built-in event types of the EventType stand-in: each is
// visible, named by the text id of its number (the product's table of event names is not here), and its source entity types come from the table below (events
// not listed have no source). Custom events (negative numbers) are not built; their source comes from the system configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public static class EventBuilder
    {
        private static readonly Dictionary<EventType, EntityType[]> s_sources = new Dictionary<EventType, EntityType[]>
        {
            { EventType.AccessGranted, new[] { EntityType.Door, EntityType.Area, EntityType.Elevator, EntityType.Cardholder } },
            { EventType.AccessDenied, new[] { EntityType.Door, EntityType.Area, EntityType.Elevator, EntityType.Cardholder } },
            { EventType.DoorForced, new[] { EntityType.Door } },
            { EventType.DoorHeld, new[] { EntityType.Door } },
            { EventType.DoorHeldOpen, new[] { EntityType.Door } },
            { EventType.DoorAlarm, new[] { EntityType.Door } },
            { EventType.Entry, new[] { EntityType.Area } },
            { EventType.TamperDetected, new[] { EntityType.Unit, EntityType.Device } },
            { EventType.ActionTriggerCameraLiveCamera, new[] { EntityType.Camera } },
            { EventType.ActionTriggerCameraPlayback, new[] { EntityType.Camera } },
        };

        /// <summary>An event of the type (a VehicleCheckInEvent for Entry), or null for a type that is not a built-in event.</summary>
        public static Event Build(EventTypeData eventTypeData, bool isMention)
        {
            var type = eventTypeData.EventType;
            if (type == EventType.NA || type == EventType.Unknown)
            {
                return null;
            }

            return type == EventType.Entry ? new VehicleCheckInEvent(type) : new Event(type);
        }

        public static bool IsVisible(EventTypeData eventTypeData) => eventTypeData.EventType != EventType.NA && eventTypeData.EventType != EventType.Unknown;

        public static int GetSubtypeName(EventTypeData eventTypeData) => eventTypeData.Type;

        /// <summary>The text id of the event's name.</summary>
        public static int GetName(EventType eventType) => (int)eventType;

        /// <summary>The event's sub-type value: the stand-in knows no sub-type enumeration, so none.</summary>
        public static Enum GetSubtypeEnumValue(EventTypeData eventTypeData) => null;

        /// <summary>Whether the event is raised by a camera.</summary>
        public static bool IsCameraEvent(EventType eventType) => eventType == EventType.MotionPercentagesOptimized;

        public static SmallImage GetIcon(EventTypeData eventTypeData) => eventTypeData.EventType == EventType.Custom ? SmallImage.EventCustom : SmallImage.None;

        /// <summary>The source entity types of the event (empty when it has none).</summary>
        public static IEnumerable<EntityType> GetSourceEntityTypes(EventTypeData eventTypeData) => GetSourceEntityTypes(eventTypeData.EventType);

        public static IEntityTypeCollection GetSourceEntityTypes(EventType eventType)
        {
            return new EntityTypeCollectionData(s_sources.TryGetValue(eventType, out var types) ? types : new EntityType[0]);
        }

        /// <summary>Adds the entity types that can be the event's recipients (its sources); no role subtypes.</summary>
        public static void GetEventEntityTypes(EventTypeData eventTypeData, ref EntityTypeCollectionData recipients, ref List<Guid> roleSubTypes)
        {
            recipients.AddRange(GetSourceEntityTypes(eventTypeData.EventType));
        }

        /// <summary>The built-in event types that an entity of the type can source.</summary>
        internal static IEnumerable<EventType> GetEventsOf(EntityType entityType) => s_sources.Where(p => p.Value.Contains(entityType)).Select(p => p.Key);

        /// <summary>The string id of the event type's name.</summary>
        public static int GetTypeName(EventType eventType) => (int)eventType;

        /// <summary>The events of that type (none for a type that is not one).</summary>
        public static IEnumerable<Event> BuildAllEvents(EventType eventType)
        {
            var anEvent = Build(new EventTypeData(eventType), false);
            return anEvent == null ? Enumerable.Empty<Event>() : new[] { anEvent };
        }

        public static SmallImage GetIcon(EventType eventType) => eventType == EventType.Custom ? SmallImage.EventCustom : SmallImage.None;

        public static int GetName(EventTypeData eventTypeData) => GetName(eventTypeData.EventType);

        public static Event Build(EventType eventType, int subType, bool isMention) => Build(new EventTypeData(eventType, subType), isMention);

        /// <summary>An event of the type with no subtype (see Build(EventTypeData, bool)).</summary>
        public static Event Build(EventType eventType, bool isMention) => Build(new EventTypeData(eventType), isMention);

        /// <summary>The text id of the name of the event of that type and sub-type: the stand-in knows no sub-type names, so the type's.</summary>
        public static int GetName(EventType eventType, int eventSubType) => GetName(eventType);
    }
}
