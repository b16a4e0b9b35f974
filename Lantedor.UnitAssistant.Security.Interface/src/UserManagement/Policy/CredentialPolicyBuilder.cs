/*
 * Builds CredentialPolicy values immutably. Each With method deep-copies the held policy, sets one
 * part and returns a new builder. The default methods take a character-set policy from an empty
 * template builder, and Build needs all four character-set policies plus a valid length range.
 */
using System;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    public class CredentialPolicyBuilder
    {
        private readonly CredentialPolicy m_credentialPolicy;
        /// <summary>
        /// This stays empty, because each With call on it returns a new builder. Each default
        /// policy therefore starts from a blank template, with no minimum or maximum count set.
        /// </summary>
        private readonly CharacterSetPolicyBuilder m_characterSetPolicyBuilder = new CharacterSetPolicyBuilder();

        public CredentialPolicyBuilder()
        {
            m_credentialPolicy = new CredentialPolicy();
        }

        internal CredentialPolicyBuilder(CredentialPolicy credentialPolicy)
        {
            m_credentialPolicy = credentialPolicy;
        }

        public CredentialPolicyBuilder WithDefaultPolicy()
        {
            // Each step returns a new builder and the next call runs on that one, so the result
            // holds all four defaults. The order does not change the result.
            return WithDefaultLowerCasePolicy().WithDefaultUpperCasePolicy().WithDefaultDigitPolicy().WithDefaultSpecialCharacterPolicy();
        }

        public CredentialPolicyBuilder WithDefaultLowerCasePolicy()
        {
            // Build cannot throw here, because the default sets are non-empty and neither count is
            // set.
            var lowerCasePolicy = m_characterSetPolicyBuilder
                .WithCharacterSet(CharacterSetPolicyBuilder.DefaultLowerCaseCharacters)
                .Build();

            return WithLowerCasePolicy(lowerCasePolicy);
        }

        public CredentialPolicyBuilder WithDefaultUpperCasePolicy()
        {
            var upperCasePolicy = m_characterSetPolicyBuilder
                .WithCharacterSet(CharacterSetPolicyBuilder.DefaultUpperCaseCharacters)
                .Build();

            return WithUpperCasePolicy(upperCasePolicy);
        }

        public CredentialPolicyBuilder WithDefaultDigitPolicy()
        {
            var digitPolicy = m_characterSetPolicyBuilder
                .WithCharacterSet(CharacterSetPolicyBuilder.DefaultDigitCharacters)
                .Build();

            return WithDigitPolicy(digitPolicy);
        }

        public CredentialPolicyBuilder WithDefaultSpecialCharacterPolicy()
        {
            var specialCharacterPolicy = m_characterSetPolicyBuilder
                .WithCharacterSet(CharacterSetPolicyBuilder.DefaultSpecialCharacters)
                .Build();

            return WithSpecialCharacterPolicy(specialCharacterPolicy);
        }

        /// <summary>
        /// The copy constructor deep-copies the existing sub-policies, but the passed policy is
        /// stored as the same reference the caller gave.
        /// </summary>
        public CredentialPolicyBuilder WithLowerCasePolicy(CharacterSetPolicy lowerCasePolicy)
        {
            var newPolicy = new CredentialPolicy(m_credentialPolicy) { LowerCasePolicy = lowerCasePolicy };
            return new CredentialPolicyBuilder(newPolicy);
        }

        public CredentialPolicyBuilder WithUpperCasePolicy(CharacterSetPolicy upperCasePolicy)
        {
            var newPolicy = new CredentialPolicy(m_credentialPolicy) { UpperCasePolicy = upperCasePolicy };
            return new CredentialPolicyBuilder(newPolicy);
        }

        public CredentialPolicyBuilder WithDigitPolicy(CharacterSetPolicy digitPolicy)
        {
            var newPolicy = new CredentialPolicy(m_credentialPolicy) { DigitPolicy = digitPolicy };
            return new CredentialPolicyBuilder(newPolicy);
        }

        public CredentialPolicyBuilder WithSpecialCharacterPolicy(CharacterSetPolicy specialCharacterPolicy)
        {
            var newPolicy = new CredentialPolicy(m_credentialPolicy) { SpecialCharacterPolicy = specialCharacterPolicy };
            return new CredentialPolicyBuilder(newPolicy);
        }

        /// <summary>
        /// Replaces any earlier minimum; the check against the maximum waits until Build.
        /// </summary>
        public CredentialPolicyBuilder WithMinimumLength(uint minimumLength)
        {
            var newPolicy = new CredentialPolicy(m_credentialPolicy) { MinimumLength = minimumLength };
            return new CredentialPolicyBuilder(newPolicy);
        }

        public CredentialPolicyBuilder WithMaximumLength(uint maximumLength)
        {
            var newPolicy = new CredentialPolicy(m_credentialPolicy) { MaximumLength = maximumLength };
            return new CredentialPolicyBuilder(newPolicy);
        }

        public CredentialPolicy Build()
        {
            // All four sub-policies are required: a builder given only WithDefaultLowerCasePolicy
            // throws here, and WithDefaultPolicy satisfies this check.
            if (m_credentialPolicy.LowerCasePolicy == null || m_credentialPolicy.UpperCasePolicy == null || m_credentialPolicy.DigitPolicy == null ||
                m_credentialPolicy.SpecialCharacterPolicy == null)
                throw new InvalidOperationException("The builder is missing one or more character set policy to be able to build a CredentialPolicy.");

            // Checked only when both lengths are set: minimum 12 with maximum 8 throws, and
            // minimum 12 with no maximum passes.
            if (m_credentialPolicy.MinimumLength != null && m_credentialPolicy.MaximumLength != null
                                                         && m_credentialPolicy.MinimumLength > m_credentialPolicy.MaximumLength)
            {
                throw new InvalidOperationException(
                    $"The builder contains an invalid minimum length policy ({m_credentialPolicy.MinimumLength}) " +
                    $"compared to the maximum length policy ({m_credentialPolicy.MaximumLength}). The minimum should be lesser or equal to the maximum.");
            }

            // Returns the held instance rather than a copy.
            return m_credentialPolicy;
        }
    }
}
