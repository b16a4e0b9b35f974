namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Lantedor.UnitAssistant.Interface.Provider;

    using static LowercasePolicyRule;
    using static NumericalDigitPolicyRule;
    using static SpecialCharacterPolicyRule;
    using static UppercasePolicyRule;

    /// <summary>
    /// Builder for <see cref="IPolicyRule"/>
    /// </summary>
    public class PolicyRulesBuilder
    {
        private readonly ILocalizedStringProvider m_localizedStringProvider;
        /// <summary>
        /// Stays null until WithPolicy is called, and Build then falls back to the default.
        /// </summary>
        private CredentialPolicy m_credentialPolicy;

        /// <summary>
        /// Minimal constructor
        /// </summary>
        /// <param name="localizedStringProvider">The localized string provider to build the description</param>
        public PolicyRulesBuilder(ILocalizedStringProvider localizedStringProvider)
        {
            this.m_localizedStringProvider = localizedStringProvider;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="policyRulesBuilder">An existing policy rules builder</param>
        /// <exception cref="ArgumentNullException"></exception>
        public PolicyRulesBuilder(PolicyRulesBuilder policyRulesBuilder)
        {
            if (policyRulesBuilder == null)
            {
                throw new ArgumentNullException(nameof(policyRulesBuilder));
            }

            this.m_localizedStringProvider = policyRulesBuilder.m_localizedStringProvider;
            this.m_credentialPolicy = policyRulesBuilder.m_credentialPolicy;
        }

        /// <summary>
        /// Build a sequence of credential policy rule
        /// </summary>
        /// <returns>A IReadOnlyCollection of credential policy rules.</returns>
        public IReadOnlyCollection<IPolicyRule> Build()
        {
            var policyRules = new List<IPolicyRule>();
            // The default is stored in this builder, so later Build calls reuse it.
            if (this.m_credentialPolicy == null)
            {
                this.m_credentialPolicy = new CredentialPolicyBuilder().WithDefaultPolicy().Build();
            }

            // This order is also the order of the lines in LoginPolicyValidator's detail text.
            this.AddLengthPolicyRule(policyRules);
            this.AddLowerCasePolicyRule(policyRules);
            this.AddUpperCasePolicyRule(policyRules);
            this.AddDigitPolicyRule(policyRules);
            this.AddSpecialCharacterPolicyRule(policyRules);
            this.AddInvalidCharacterPolicyRule(policyRules);
            this.AddExcludedCharactersPolicyRule(policyRules);

            return policyRules.AsReadOnly();
        }

        /// <summary>
        /// Set the credential policy to build the policy rules with
        /// </summary>
        /// <param name="credentialPolicy">The credential policy</param>
        /// <returns>A builder with the expected credential policy</returns>
        public PolicyRulesBuilder WithPolicy(CredentialPolicy credentialPolicy)
        {
            // The original builder is left unchanged, and the new one shares its string provider.
            return new PolicyRulesBuilder(this) { m_credentialPolicy = credentialPolicy };
        }

        /// <summary>
        /// A rule is created for a non-zero minimum or for any maximum, including 0. A minimum of 0
        /// with no maximum creates none, because PolicyRuleBase would reject (null, null).
        /// </summary>
        private static bool ShouldCreateCharacterSetRule(CharacterSetPolicy characterSetPolicy)
        {
            return (characterSetPolicy?.MinimumRequired != null && characterSetPolicy.MinimumRequired != 0) ||
                   characterSetPolicy?.MaximumAllowed != null;
        }

        private void AddLengthPolicyRule(List<IPolicyRule> policyRules)
        {
            // The length is only included in the policy if at least one value has been specified
            if (this.m_credentialPolicy.MinimumLength != null || this.m_credentialPolicy.MaximumLength != null)
            {
                // LengthPolicyRule throws for a maximum length of 0.
                policyRules.Add(
                    new LengthPolicyRule(
                        this.m_credentialPolicy.MinimumLength,
                        this.m_credentialPolicy.MaximumLength,
                        this.m_localizedStringProvider));
            }
        }

        private void AddLowerCasePolicyRule(List<IPolicyRule> policyRules)
        {
            // The lower case rule is only included in the policy if at least one value has been specified
            if (ShouldCreateCharacterSetRule(this.m_credentialPolicy.LowerCasePolicy))
            {
                policyRules.Add(
                    new LowercasePolicyRule(
                        this.m_credentialPolicy.LowerCasePolicy.MinimumRequired,
                        this.m_credentialPolicy.LowerCasePolicy.MaximumAllowed,
                        this.m_localizedStringProvider));
            }
        }

        private void AddUpperCasePolicyRule(List<IPolicyRule> policyRules)
        {
            // The upper case rule is only included in the policy if at least one value has been specified
            if (ShouldCreateCharacterSetRule(this.m_credentialPolicy.UpperCasePolicy))
            {
                policyRules.Add(
                    new UppercasePolicyRule(
                        this.m_credentialPolicy.UpperCasePolicy.MinimumRequired,
                        this.m_credentialPolicy.UpperCasePolicy.MaximumAllowed,
                        this.m_localizedStringProvider));
            }
        }

        private void AddDigitPolicyRule(List<IPolicyRule> policyRules)
        {
            // The digit rule is only included in the policy if at least one value has been specified
            if (ShouldCreateCharacterSetRule(this.m_credentialPolicy.DigitPolicy))
            {
                policyRules.Add(
                    new NumericalDigitPolicyRule(
                        this.m_credentialPolicy.DigitPolicy.MinimumRequired,
                        this.m_credentialPolicy.DigitPolicy.MaximumAllowed,
                        this.m_localizedStringProvider));
            }
        }

        private void AddSpecialCharacterPolicyRule(List<IPolicyRule> policyRules)
        {
            // The special character rule is only included in the policy if at least one value has been specified
            // and the maximum is not 0, otherwise it defaults to no special characters.
            if (ShouldCreateCharacterSetRule(this.m_credentialPolicy.SpecialCharacterPolicy) &&
                this.m_credentialPolicy.SpecialCharacterPolicy.MaximumAllowed != 0)
            {
                policyRules.Add(
                    new SpecialCharacterPolicyRule(
                        this.m_credentialPolicy.SpecialCharacterPolicy.MinimumRequired,
                        this.m_credentialPolicy.SpecialCharacterPolicy.MaximumAllowed,
                        this.m_localizedStringProvider,
                        this.m_credentialPolicy.SpecialCharacterPolicy.CharacterSet));
            }
        }

        private void AddInvalidCharacterPolicyRule(List<IPolicyRule> policyRules)
        {
            // Always added, even with no special character policy, so non-ASCII characters are
            // never accepted.
            policyRules.Add(
                new InvalidCharactersPolicyRule(
                    this.m_credentialPolicy.SpecialCharacterPolicy,
                    this.m_localizedStringProvider));
        }

        /// <summary>
        /// Characters of a standard set that are missing from the policy's own set become banned.
        /// For example, a digit set of "0123" bans "456789". Characters in the policy set outside
        /// the standard set are ignored.
        /// </summary>
        private void AddExcludedCharactersPolicyRule(List<IPolicyRule> policyRules)
        {
            var excludedChar = new List<char>();
            // A null or empty set leaves the whole standard set allowed.
            if (!string.IsNullOrEmpty(this.m_credentialPolicy?.DigitPolicy?.CharacterSet))
            {
                excludedChar.AddRange(
                    s_numericalDigitCharacters.Except(this.m_credentialPolicy.DigitPolicy.CharacterSet));
            }

            if (!string.IsNullOrEmpty(this.m_credentialPolicy?.LowerCasePolicy?.CharacterSet))
            {
                excludedChar.AddRange(
                    s_lowercaseCharacters.Except(this.m_credentialPolicy.LowerCasePolicy.CharacterSet));
            }

            if (!string.IsNullOrEmpty(this.m_credentialPolicy?.UpperCasePolicy?.CharacterSet))
            {
                excludedChar.AddRange(
                    s_uppercaseCharacters.Except(this.m_credentialPolicy.UpperCasePolicy.CharacterSet));
            }

            // Added only when something is banned, because CustomCharacterSetPolicyRule throws on
            // an empty set.
            if (excludedChar.Count > 0)
            {
                // No minimum and a maximum of 0, so any banned character fails the credential.
                policyRules.Add(
                   new CustomCharacterSetPolicyRule(
                       null,
                       0,
                       new string(excludedChar.ToArray()),
                       this.m_localizedStringProvider));
            }
        }
    }
}
