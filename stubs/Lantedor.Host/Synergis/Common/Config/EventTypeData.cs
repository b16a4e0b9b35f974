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

        /// <summary>The kind of event data (0 for a standard event).</summary>
        public int Type { get; private set; }

        /// <summary>The event type an id stands for: the id holds the event type, the subtype and the kind, in that order, in its first three 4-byte fields.</summary>
        public static EventTypeData FromGuid(Guid id)
        {
            byte[] bytes = id.ToByteArray();
            return new EventTypeData((EventType)BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4)) { Type = BitConverter.ToInt32(bytes, 8) };
        }

        /// <summary>The id of the event type (see <see cref="FromGuid"/>).</summary>
        public Guid ToGuid()
        {
            var bytes = new byte[16];
            BitConverter.GetBytes((int)EventType).CopyTo(bytes, 0);
            BitConverter.GetBytes(SubType).CopyTo(bytes, 4);
            BitConverter.GetBytes(Type).CopyTo(bytes, 8);
            return new Guid(bytes);
        }
    }
}
