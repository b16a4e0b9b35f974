/*
 * Wraps a Guid in a struct tagged by T, so identifiers for different entities cannot be mixed
 * without an explicit cast. Equality, hashing and ordering all defer to the wrapped Guid. The
 * default value wraps Guid.Empty, the same as Empty.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.Playback
{
    [DataContract]
    public readonly struct GuidId<T> : IEquatable<GuidId<T>>, IComparable<GuidId<T>>, IComparable
    {
        [DataMember] readonly Guid m_value;

        public static GuidId<T> Empty => new GuidId<T>(Guid.Empty);

        GuidId(Guid value)
        {
            m_value = value;
        }

        public override string ToString()
        {
            // Prefixes the Guid with T's short type name, in the form CameraId:<guid>.
            return $"{typeof(T).Name}:{m_value}";
        }

        public override bool Equals(object obj)
        {
            // A boxed GuidId of a different T never matches, even when it holds the same Guid.
            if (obj is GuidId<T> gid)
                return gid.Equals(this);

            return false;
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public bool Equals(GuidId<T> other)
        {
            // The two-argument call resolves to static object.Equals, which boxes both Guids and
            // compares them by value.
            return Equals(m_value, other.m_value);
        }

        public int CompareTo(GuidId<T> g)
        {
            return m_value.CompareTo(g.m_value);
        }

        public int CompareTo(object obj)
        {
            // A null argument sorts first, so every value compares greater than null; any other
            // type throws ArgumentException.
            switch (obj)
            {
                case null:
                    return 1;
                case GuidId<T> value:
                    return CompareTo(value);
                default:
                    throw new ArgumentException($"Wrong type: expected GuidId<{typeof(T).Name}> but got {obj.GetType().FullName}");
            }
        }

        public static GuidId<T> NewGuid()
        {
            return new GuidId<T>(Guid.NewGuid());
        }

        public static Guid CastFrom(GuidId<T> value)
        {
            return (Guid)value;
        }

        public static GuidId<T> CastTo(Guid value)
        {
            return (GuidId<T>)value;
        }

        public static bool operator ==(GuidId<T> left, GuidId<T> right)
        {
            // Equals(left, right) is object.Equals, which boxes both values and ends in the
            // Equals(object) override.
            return Equals(left, right);
        }

        public static bool operator !=(GuidId<T> left, GuidId<T> right)
        {
            return !Equals(left, right);
        }

        public static explicit operator Guid(GuidId<T> id)
        {
            return id.m_value;
        }

        public static explicit operator GuidId<T>(Guid value)
        {
            return new GuidId<T>(value);
        }

        /// <summary>
        /// Lifts the cast to nullables: a null Guid maps to a null GuidId, not to Empty.
        /// </summary>
        public static explicit operator GuidId<T>?(Guid? g)
        {
            return g.HasValue ? new GuidId<T>(g.Value) : (GuidId<T>?)null;
        }

        public static explicit operator Guid?(GuidId<T>? id)
        {
            return id?.m_value;
        }
    }
}
