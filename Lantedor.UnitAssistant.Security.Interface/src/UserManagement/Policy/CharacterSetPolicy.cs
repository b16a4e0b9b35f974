/*
 * Describes one character-set rule for credentials: the characters in the set, plus optional
 * minimum and maximum counts that stay null until set. Instances compare by value across all three
 * fields. The copy constructor lets builders derive a changed policy without touching the source.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public sealed class CharacterSetPolicy : IEquatable<CharacterSetPolicy>
    {
        internal CharacterSetPolicy()
        {
        }

        /// <summary>
        /// Copies each field, so the builders can change the copy through the internal setters
        /// while the source policy stays as it was.
        /// </summary>
        internal CharacterSetPolicy(CharacterSetPolicy other)
        {
            MinimumRequired = other.MinimumRequired;
            MaximumAllowed = other.MaximumAllowed;
            CharacterSet = other.CharacterSet;
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor on deserialization and matches its parameters to
        /// the JSON properties by name.
        /// </summary>
        [JsonConstructor]
        internal CharacterSetPolicy(uint? minimumRequired, uint? maximumAllowed, string characterSet)
        {
            MinimumRequired = minimumRequired;
            MaximumAllowed = maximumAllowed;
            CharacterSet = characterSet;
        }

        public uint? MinimumRequired { get; internal set; }
        public uint? MaximumAllowed { get; internal set; }
        public string CharacterSet { get; internal set; }

        public bool Equals(CharacterSetPolicy other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals boxes each nullable, so two nulls compare equal while null
            // and 0 do not.
            return Equals(MinimumRequired, other.MinimumRequired)
                && Equals(MaximumAllowed, other.MaximumAllowed)
                && Equals(CharacterSet, other.CharacterSet);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var another = obj as CharacterSetPolicy;
            return another != null && Equals(another);
        }

        public override int GetHashCode()
        {
            // A constant hash still agrees with the value equality above, since equal policies
            // always get equal hashes, but every instance falls into the same hash bucket.
            return 1997;
        }
    }
}
