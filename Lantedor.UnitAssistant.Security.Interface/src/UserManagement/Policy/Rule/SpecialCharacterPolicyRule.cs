namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using System;

    using Lantedor.UnitAssistant.Interface.Provider;

    /// <summary>
    /// Defines a credential policy rule for special characters
    /// </summary>
    public sealed class SpecialCharacterPolicyRule : PolicyRuleBase
    {
        /// <summary>
        /// Special default characters
        /// </summary>
        public static readonly string s_defaultSpecialCharacters =
            "`~!@#$%^&*()-+_=[]\\{}|;':\",./<>? ";

        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="minimumRequired">The minimum special characters</param>
        /// <param name="maximumAllowed">The maximum special characters</param>
        /// <param name="localizedStringProvider">A localized string provider to build the description </param>
        /// <param name="characterSet">The allowed special characters. Uses <see cref="s_defaultSpecialCharacters" /> if not provided.</param>
        public SpecialCharacterPolicyRule(
            uint? minimumRequired,
            uint? maximumAllowed,
            ILocalizedStringProvider localizedStringProvider,
            string characterSet = null)
            : base(
                minimumRequired,
                maximumAllowed,
                characterSet ?? s_defaultSpecialCharacters,
                localizedStringProvider)
        {
            // A null set falls back to the default specials, so counting never measures plain
            // length.
            this.Description = this.BuildDescription();
        }

        /// <summary>
        /// Get a string description of the rule.
        /// </summary>
        public override string Description { get; }

        private string BuildDescription()
        {
            string description;
            if (this.MinimumRequired != null && this.MaximumAllowed != null)
            {
                description = this.MinimumRequired == this.MaximumAllowed
                                  ? string.Format(
                                      this.LocalizedStringProvider.GetString(15548),
                                      this.MinimumRequired)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15549),
                                      this.MinimumRequired,
                                      this.MaximumAllowed);
            }
            else if (this.MinimumRequired != null)
            {
                description = string.Format(
                    this.LocalizedStringProvider.GetString(15550),
                    this.MinimumRequired);
            }
            else if (this.MaximumAllowed != null)
            {
                // There is no separate text for a maximum of 0. PolicyRulesBuilder skips this rule
                // in that case and lets InvalidCharactersPolicyRule reject every special
                // character.
                description = string.Format(
                    this.LocalizedStringProvider.GetString(15552),
                    this.MaximumAllowed);
            }
            else
            {
                // Not reachable, because the base constructor throws when both bounds are null.
                throw new InvalidOperationException();
            }

            return description;
        }
    }
}
