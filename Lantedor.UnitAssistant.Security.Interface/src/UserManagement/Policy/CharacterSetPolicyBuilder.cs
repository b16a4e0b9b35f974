/*
 * Builds CharacterSetPolicy values immutably. Each With method copies the held policy, changes one
 * field and returns a new builder, so earlier builders stay unchanged and can be reused as
 * templates. Build checks that the set is not empty and that the minimum is not greater than the
 * maximum when both are set.
 */
using System;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public class CharacterSetPolicyBuilder
    {
        public const string DefaultLowerCaseCharacters = "abcdefghijklmnopqrstuvwxyz";
        public const string DefaultUpperCaseCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public const string DefaultDigitCharacters = "0123456789";
        /// <summary>
        /// The backslash and the double quote are escaped inside the literal; each stands for one
        /// character of the set.
        /// </summary>
        public const string DefaultSpecialCharacters = "`~!@#$%^&*()-+_=[]\\{}|;':\",./<>?";

        private readonly CharacterSetPolicy m_characterSetPolicy;

        public CharacterSetPolicyBuilder() : this(new CharacterSetPolicy())
        {
        }

        internal CharacterSetPolicyBuilder(CharacterSetPolicy characterSetPolicy)
        {
            m_characterSetPolicy = characterSetPolicy;
        }

        public CharacterSetPolicyBuilder WithCharacterSet(string characterSet)
        {
            var newPolicy = new CharacterSetPolicy(m_characterSetPolicy) { CharacterSet = characterSet };
            return new CharacterSetPolicyBuilder(newPolicy);
        }

        public CharacterSetPolicyBuilder WithMinimumRequired(uint minimumRequired)
        {
            var newPolicy = new CharacterSetPolicy(m_characterSetPolicy) { MinimumRequired = minimumRequired };
            return new CharacterSetPolicyBuilder(newPolicy);
        }

        public CharacterSetPolicyBuilder WithMaximumAllowed(uint maximumAllowed)
        {
            var newPolicy = new CharacterSetPolicy(m_characterSetPolicy) { MaximumAllowed = maximumAllowed };
            return new CharacterSetPolicyBuilder(newPolicy);
        }

        public CharacterSetPolicyBuilder WithoutCharacter(char forbiddenCharacter)
        {
            // Replace drops every occurrence of the character, and a character absent from the set
            // leaves it unchanged. The set must be assigned first, because calling Replace on a
            // null string throws.
            var newCharacterSet = m_characterSetPolicy.CharacterSet.Replace(new string(forbiddenCharacter, 1), string.Empty);
            var newPolicy = new CharacterSetPolicy(m_characterSetPolicy) { CharacterSet = newCharacterSet };
            return new CharacterSetPolicyBuilder(newPolicy);
        }

        public CharacterSetPolicy Build()
        {
            if (string.IsNullOrEmpty(m_characterSetPolicy.CharacterSet))
                throw new InvalidOperationException("The builder is missing the character set to be able to build a CharacterSet policy.");

            // Only checked when both bounds are set: minimum 3 with maximum 2 throws, while
            // minimum 3 with no maximum passes.
            if (m_characterSetPolicy.MinimumRequired != null && m_characterSetPolicy.MaximumAllowed != null
                && m_characterSetPolicy.MinimumRequired > m_characterSetPolicy.MaximumAllowed)
            {
                throw new InvalidOperationException(
                    $"The builder contains an invalid minimum required policy ({m_characterSetPolicy.MinimumRequired}) " +
                    $"compared to the maximum allowed policy ({m_characterSetPolicy.MaximumAllowed}). The minimum should be lesser or equal to the maximum.");
            }

            // Returns the held instance itself rather than a copy, so the caller gets the same
            // object this builder holds.
            return m_characterSetPolicy;
        }
    }
}
