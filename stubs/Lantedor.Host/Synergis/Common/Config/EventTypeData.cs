// Stand-in for the host's event type key: the event's number (negative for custom events) and its extension number. As a Guid, the number
// sits in bytes 12 to 15 and the extension in bytes 8 to 11 (the rest is zero).
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Config
{
    public sealed class EventTypeData : IEquatable<EventTypeData>
    {
        public EventTypeData(int type, int ext = 0)
        {
            Type = type;
            Ext = ext;
        }

        public EventTypeData(EventType eventType, int ext = 0)
            : this((int)eventType, ext)
        {
        }

        /// <summary>The event's sub-type number: its extension.</summary>
        public int SubType => Ext;

        /// <summary>The event number (a built-in EventType or a custom event's id).</summary>
        public int Type { get; }

        public int Ext { get; }

        /// <summary>The built-in event type; Custom for a negative number (custom events), NA for a number no built-in type has.</summary>
        public EventType EventType => Type < 0 ? EventType.Custom : (Enum.IsDefined(typeof(EventType), Type) ? (EventType)Type : EventType.NA);

        public Guid ToGuid()
        {
            var bytes = new byte[16];
            BitConverter.GetBytes(Ext).CopyTo(bytes, 8);
            BitConverter.GetBytes(Type).CopyTo(bytes, 12);
            return new Guid(bytes);
        }

        public static EventTypeData FromGuid(Guid guid)
        {
            var bytes = guid.ToByteArray();
            return new EventTypeData(BitConverter.ToInt32(bytes, 12), BitConverter.ToInt32(bytes, 8));
        }

        public bool Equals(EventTypeData other) => other != null && other.Type == Type && other.Ext == Ext;

        public override bool Equals(object obj) => Equals(obj as EventTypeData);

        public override int GetHashCode() => (Type * 397) ^ Ext;

        public override string ToString() => Ext == 0 ? Type.ToString() : $"{Type}.{Ext}";

        /// <summary>The string id of the event's name.</summary>
        public int GetSubtypeName() => EventBuilder.GetSubtypeName(this);

        public SmallImage GetIcon() => EventBuilder.GetIcon(this);
    }
}
