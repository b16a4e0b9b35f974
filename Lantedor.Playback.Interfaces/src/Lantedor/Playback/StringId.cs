/*
 * Wraps a string as an identifier typed by T, so identifiers for different kinds of entity can't
 * be mixed up without an explicit cast. Equality, hashing and the string cast treat a null value
 * as empty, so default(StringId<T>) equals Empty, while ordering compares the raw values
 * ordinally.
 */
namespace Lantedor.Playback
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public readonly struct StringId<T> : IEquatable<StringId<T>>, IComparable<StringId<T>>, IComparable
    {
        /// <summary>
        /// default(StringId&lt;T&gt;) holds null here, since it skips the constructor.
        /// </summary>
        [DataMember]
        private readonly string m_value;

        public static StringId<T> Empty => new(string.Empty);

        private StringId(string value) => this.m_value = value ?? throw new ArgumentNullException(nameof (value));

        public override bool Equals(object obj) => obj is StringId<T> other && this.Equals(other);

        public override int GetHashCode() => (this.m_value ?? string.Empty).GetHashCode();

        /// <summary>
        /// For T named Track and value "a1", this gives "Track:a1".
        /// </summary>
        public override string ToString() => typeof (T).Name + ":" + this.m_value;

        public bool Equals(StringId<T> other) => string.Equals(this.m_value ?? string.Empty, other.m_value ?? string.Empty);

        public int CompareTo(object obj)
        {
            int num;
            // Any instance sorts after null.
            if (obj == null)
            {
              num = 1;
            }
            else
            {
                if (!(obj is StringId<T> other))
                  throw new ArgumentException("Wrong type: expected StringId<" + typeof (T).Name + "> but got " + obj.GetType().FullName);
                num = this.CompareTo(other);
            }
            return num;
        }

        public int CompareTo(StringId<T> other) => string.Compare(this.m_value, other.m_value, StringComparison.Ordinal);

        public static explicit operator string(StringId<T> id) => id.m_value ?? string.Empty;

        /// <summary>
        /// Goes through the constructor, so casting a null string throws ArgumentNullException.
        /// </summary>
        public static explicit operator StringId<T>(string value) => new(value);

        public static string CastFrom(StringId<T> value) => (string) value;

        public static StringId<T> CastTo(string value) => (StringId<T>) value;

        /// <summary>
        /// object.Equals boxes both values and ends in Equals(object), then
        /// Equals(StringId&lt;T&gt;).
        /// </summary>
        public static bool operator ==(StringId<T> left, StringId<T> right) => object.Equals(left, right);

        public static bool operator !=(StringId<T> left, StringId<T> right) => !object.Equals(left, right);
    }
}
