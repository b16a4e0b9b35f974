/*
 * Limits the total number of characters in a credential. A null character set is passed to the
 * base, so IsRespected compares the whole string length against the bounds. The constructor then
 * picks one of four localized descriptions depending on which bounds are set. Before this body
 * runs, the base has already turned a minimum of 0 into null and rejected both a minimum above the
 * maximum and two missing bounds.
 */
namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using System;

    using Lantedor.UnitAssistant.Interface.Provider;

    /// <summary>
    /// Defines a credential policy rule with length.
    /// </summary>
    public sealed class LengthPolicyRule : PolicyRuleBase
    {
        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="minimumRequired">The minimum characters length</param>
        /// <param name="maximumAllowed">The maximum characters length</param>
        /// <param name="localizedStringProvider">A localized string provider to build the description </param>
        public LengthPolicyRule(uint? minimumRequired, uint? maximumAllowed, ILocalizedStringProvider localizedStringProvider)
            : base(minimumRequired, maximumAllowed, null, localizedStringProvider)
        {
            // This runs after the base constructor, so a zero maximum is caught even when the
            // minimum is null. The character-count rules accept a zero maximum as "none allowed",
            // but a length of at most 0 is refused here.
            if (this.MaximumAllowed == 0)
            {
                throw new ArgumentException("Cannot create policy: Maximum length must be bigger than 0");
            }

            // Built after the base has stored the bounds, which BuildDescription reads.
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
                // Example: bounds 8 and 8 use the single-value text with 8, while bounds 8 and 32
                // use the range text with 8 and 32.
                description = this.MinimumRequired == this.MaximumAllowed
                                  ? string.Format(
                                      this.LocalizedStringProvider.GetString(15529),
                                      this.MinimumRequired)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15530),
                                      this.MinimumRequired,
                                      this.MaximumAllowed);
            }
            else if (this.MinimumRequired != null)
            {
                description = string.Format(
                    this.LocalizedStringProvider.GetString(15531),
                    this.MinimumRequired);
            }
            else if (this.MaximumAllowed != null)
            {
                // A requested minimum of 0 with maximum 32 lands here, because the base stored the
                // 0 as null.
                description = string.Format(
                    this.LocalizedStringProvider.GetString(15532),
                    this.MaximumAllowed);
            }
            else
            {
                // A constructed instance never reaches this, since the base constructor rejects a
                // rule with neither bound.
                throw new InvalidOperationException();
            }

            return description;
        }
    }
}
