// Stand-in for the host platform's event that triggers an action: its kind and the entity it comes from.
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Routables.Actions
{
    public class SourceEvent
    {
        public EventType Type { get; set; }
        public Guid SourceEntity { get; set; }
        public override string ToString() => Type + "@" + SourceEntity;

        /// <summary>The string id of the event's name.</summary>
        public int EventName => EventBuilder.GetTypeName(Type);

        // The event the source was made from, when there is one.
        private Event m_event;

        /// <summary>The source of an action sent because of that event: its type and source entity.</summary>
        public static implicit operator SourceEvent(Event anEvent)
            => anEvent == null ? null : new SourceEvent { Type = anEvent.Type, SourceEntity = anEvent.SourceEntity, m_event = anEvent };

        /// <summary>The event the source was made from, or one of its type from its entity.</summary>
        public static implicit operator Event(SourceEvent source)
            => source == null ? null : source.m_event ?? new Event(source.Type) { SourceEntity = source.SourceEntity };
    }
}
