using System;
using System.Runtime.Serialization;

using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the OmnicastEvent callback.
    /// </summary>
    [DataContract]
    public class OmnicastEventArgs : System.EventArgs, IEquatable<OmnicastEventArgs>
    {
        /// <summary>
        /// Parameter-less constructor required for this object to be serialized.
        /// </summary>
        public OmnicastEventArgs()
        {
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="other">Instance to copy.</param>
        public OmnicastEventArgs(OmnicastEventArgs other)
        {
            // Copies every member compared by Equals, so a copy is equal to its source; the
            // strings are shared, which is harmless since strings are immutable.
            AgentId = other.AgentId;
            EntityId = other.EntityId;
            EventTime = other.EventTime;
            EventType = other.EventType;
            Notes = other.Notes;
            Value = other.Value;
            XmlData = other.XmlData;
            SerializedAttributes = other.SerializedAttributes;
        }

        /// <summary>
        /// The agent's guid that triggered that event.
        /// </summary>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// The guid of the entity that triggered the event (e.g. the unit's guid, the synergis device's guid...).
        /// </summary>
        [DataMember]
        public Guid EntityId { get; set; }

        /// <summary>
        /// The timestamp of the event.
        /// </summary>
        [DataMember]
        public DateTime EventTime { get; set; }

        /// <summary>
        /// The event type.
        /// </summary>
        [DataMember]
        public OmnicastEvent EventType { get; set; }

        /// <summary>
        /// An optional note associated to the event.
        /// The note is included in the contents of the event.
        /// </summary>
        [DataMember]
        public string Notes { get; set; }

        /// <summary>
        /// An optional value associated to the event.
        /// </summary>
        [DataMember]
        public int Value { get; set; }

        /// <summary>
        /// An optional xml data associated to the event.
        /// </summary>
        [DataMember]
        public string XmlData { get; set; }

        /// <summary>
        /// A serialized array of attributes.
        /// </summary>
        [DataMember]
        public string SerializedAttributes { get; set; } = "";

        #region IEquatable Members

        /// <summary>
        /// Determines whether the specified <see cref="OmnicastEventArgs"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="OmnicastEventArgs"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="OmnicastEventArgs"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(OmnicastEventArgs other)
        {
            // Returns false for null before any member is read, so comparing with null never
            // throws.
            if (other == null)
            {
                return false;
            }

            // Same instance shortcut skips the member comparisons.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The strings are compared with object.Equals so two null values count as equal; the
            // member list must match GetHashCode and the copy constructor.
            return AgentId.Equals(other.AgentId)
                && EntityId.Equals(other.EntityId)
                && EventTime.Equals(other.EventTime)
                && EventType.Equals(other.EventType)
                && object.Equals(Notes, other.Notes)
                && Value.Equals(other.Value)
                && object.Equals(XmlData, other.XmlData)
                && object.Equals(SerializedAttributes, other.SerializedAttributes);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as OmnicastEventArgs;

            // Any other type, including null, compares unequal.
            return other != null && Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Members are mixed in the same order and set as Equals uses, so equal instances hash
            // alike; null strings add 0. Overflow wraps silently in the default unchecked context.
            int result = 17; // Initializing to a prime number reduces potential collisions.

            result = result * 29 + AgentId.GetHashCode();
            result = result * 29 + EntityId.GetHashCode();
            result = result * 29 + EventTime.GetHashCode();
            result = result * 29 + EventType.GetHashCode();
            result = result * 29 + (Notes?.GetHashCode() ?? 0);
            result = result * 29 + Value.GetHashCode();
            result = result * 29 + (XmlData?.GetHashCode() ?? 0);
            result = result * 29 + (SerializedAttributes?.GetHashCode() ?? 0);

            return result;
        }

        #endregion IEquatable Members
    }
}
