// Stand-in for the host's routable event: its type; subclasses declare the fields rules can filter on.
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.Events
{
    public class Event : Routable
    {
        public override RoutableType RoutableType => RoutableType.Event;

        public Event(EventType type)
        {
            Type = type;
        }

        public EventType Type { get; }

        /// <summary>True for an event that carries a location (rules can test its region).</summary>
        public virtual bool IsGeographic => false;

        public Guid SourceApplication { get; set; }

        public Guid SourceEntity { get; set; }

        public DateTime Timestamp { get; set; }

        /// <summary>The entity types that can raise the event.</summary>
        public List<EntityType> SourceEntityTypes { get; } = new List<EntityType>();
    }
}
