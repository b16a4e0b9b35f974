/*
 * Describes a credential rule made of optional minimum and maximum lengths and four character-set
 * policies: lower case, upper case, digits and special characters. The copy constructor
 * deep-copies the four sub-policies, so a policy derived by a builder never shares
 * CharacterSetPolicy objects with its source. Equality compares the lengths and each sub-policy by
 * value.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public sealed class CredentialPolicy : IEquatable<CredentialPolicy>
    {
        internal CredentialPolicy()
        {
        }

        internal CredentialPolicy(CredentialPolicy other)
        {
            MinimumLength = other.MinimumLength;
            MaximumLength = other.MaximumLength;

            // Makes a new CharacterSetPolicy for each non-null sub-policy, and a null sub-policy
            // stays null in the copy.
            LowerCasePolicy = other.LowerCasePolicy != null ? new CharacterSetPolicy(other.LowerCasePolicy) : null;
            UpperCasePolicy = other.UpperCasePolicy != null ? new CharacterSetPolicy(other.UpperCasePolicy) : null;
            DigitPolicy = other.DigitPolicy != null ? new CharacterSetPolicy(other.DigitPolicy) : null;
            SpecialCharacterPolicy = other.SpecialCharacterPolicy != null ? new CharacterSetPolicy(other.SpecialCharacterPolicy) : null;
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor to deserialize, and it stores the given sub-policy
        /// references without copying them.
        /// </summary>
        [JsonConstructor]
        internal CredentialPolicy(uint? minimumLength, uint? maximumLength, CharacterSetPolicy lowerCasePolicy, CharacterSetPolicy upperCasePolicy,
            CharacterSetPolicy digitPolicy, CharacterSetPolicy specialCharacterPolicy)
        {
            MinimumLength = minimumLength;
            MaximumLength = maximumLength;
            LowerCasePolicy = lowerCasePolicy;
            UpperCasePolicy = upperCasePolicy;
            DigitPolicy = digitPolicy;
            SpecialCharacterPolicy = specialCharacterPolicy;
        }

        public uint? MinimumLength { get; internal set; }
        public uint? MaximumLength { get; internal set; }

        public CharacterSetPolicy LowerCasePolicy { get; internal set; }
        public CharacterSetPolicy UpperCasePolicy { get; internal set; }
        public CharacterSetPolicy DigitPolicy { get; internal set; }
        public CharacterSetPolicy SpecialCharacterPolicy { get; internal set; }

        public bool Equals(CredentialPolicy other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static Equals handles nulls and then calls the CharacterSetPolicy override, so
            // the sub-policies are compared by value, not by reference.
            return Equals(MinimumLength, other.MinimumLength) && Equals(MaximumLength, other.MaximumLength) && Equals(LowerCasePolicy, other.LowerCasePolicy) &&
                   Equals(UpperCasePolicy, other.UpperCasePolicy) && Equals(DigitPolicy, other.DigitPolicy) &&
                   Equals(SpecialCharacterPolicy, other.SpecialCharacterPolicy);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var another = obj as CredentialPolicy;
            return another != null && Equals(another);
        }

        public override int GetHashCode()
        {
            // The constant hash is consistent with the value equality but puts every instance in
            // one hash bucket.
            return 1997;
        }
    }
}
