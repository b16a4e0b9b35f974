/*
 * Wraps an int counter in a comparable value type that the data contract serializer can write.
 * Next yields the following counter, and both ordering and equality follow the number.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Counts the restarts of a stream (seek, reconnection): data of an older generation is stale.
    /// </summary>
    [DataContract]
    public readonly struct Generation : IEquatable<Generation>, IComparable<Generation>
    {
        /// <summary>
        /// The data contract serializer writes this private readonly field, so the count survives a
        /// round trip.
        /// </summary>
        [DataMember]
        private readonly int m_value;

        public Generation(int value) => m_value = value;

        public int Value => m_value;

        /// <summary>
        /// Returns a new value and leaves this one unchanged. Unless checked arithmetic is enabled,
        /// int.MaxValue wraps to int.MinValue, which then orders before every earlier value.
        /// </summary>
        public Generation Next() => new Generation(m_value + 1);

        public bool Equals(Generation other) => m_value == other.m_value;
        public override bool Equals(object obj) => obj is Generation other && Equals(other);
        public override int GetHashCode() => m_value;
        public int CompareTo(Generation other) => m_value.CompareTo(other.m_value);
        public static bool operator ==(Generation left, Generation right) => left.Equals(right);
        public static bool operator !=(Generation left, Generation right) => !left.Equals(right);
        /// <summary>
        /// A value of 3 prints as "Gen3".
        /// </summary>
        public override string ToString() => "Gen" + m_value;
    }
}
