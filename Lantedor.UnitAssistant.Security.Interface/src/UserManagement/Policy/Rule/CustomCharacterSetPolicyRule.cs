namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using System;

    using Lantedor.UnitAssistant.Interface.Provider;

    /// <summary>
    /// Defines a credential policy rule with a custom character set.
    /// </summary>
    public sealed class CustomCharacterSetPolicyRule : PolicyRuleBase
    {
        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="minimumRequired">The minimum allowed characters from the set</param>
        /// <param name="maximumAllowed">The maximum allowed characters from the set</param>
        /// <param name="characterSet">The custom character set </param>
        /// <param name="localizedStringProvider">A localized string provider to build the description</param>
        public CustomCharacterSetPolicyRule(uint? minimumRequired, uint? maximumAllowed, string characterSet, ILocalizedStringProvider localizedStringProvider)
            : base(minimumRequired, maximumAllowed, characterSet, localizedStringProvider)
        {
            // An empty set would always count zero matches, so both null and empty sets are
            // rejected. The base constructor has already thrown if the bounds are invalid.
            if (string.IsNullOrEmpty(characterSet))
            {
                throw new ArgumentException(
                    "Cannot create policy: To create rules with custom character set, the set must be provided");
            }

            // Both texts are built here because the base constructor has already stored the bounds
            // and the set by this point.
            this.Description = this.BuildDescription();
            this.AdditionalInfo = this.BuildAdditionalInfo();
        }

        /// <summary>
        /// Get a string description of the rule.
        /// </summary>
        public override string Description { get; }

        /// <summary>
        /// Get additional information about the rule
        /// </summary>
        public override string AdditionalInfo { get; }

        private string BuildDescription()
        {
            string description;
            if (this.MinimumRequired != null && this.MaximumAllowed != null)
            {
                // Equal bounds use the single-value text. For example, min 2 and max 2 print only
                // the 2.
                description = this.MinimumRequired == this.MaximumAllowed
                                  ? string.Format(
                                      this.LocalizedStringProvider.GetString(15533),
                                      this.MinimumRequired)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15534),
                                      this.MinimumRequired,
                                      this.MaximumAllowed);
            }
            else if (this.MinimumRequired != null)
            {
                description = string.Format(
                    this.LocalizedStringProvider.GetString(15535),
                    this.MinimumRequired);
            }
            else if (this.MaximumAllowed != null)
            {
                // A maximum of 0 means no character from the set is allowed. PolicyRulesBuilder
                // creates the excluded-characters rule in exactly this form (null, 0).
                description = this.MaximumAllowed == 0
                                  ? this.LocalizedStringProvider.GetString(15536)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15537),
                                      this.MaximumAllowed);
            }
            else
            {
                // Not reachable, because the base constructor throws when both bounds are null,
                // including a minimum of 0 that it turns into null.
                throw new InvalidOperationException();
            }

            return description;
        }

        private string BuildAdditionalInfo()
        {
            // The set is shown after the description with a space between characters.
            return this.CharacterSet?.StringJoin(" ");
        }
    }
}
