/*
 * Counts how many of the 26 ASCII uppercase letters appear in a credential and checks that count
 * against optional minimum and maximum bounds. The counting is done by the base class's
 * IsRespected with this class's character set. Uppercase letters outside A to Z are ignored, and
 * the constructor only builds the localized description. PolicyRulesBuilder also reads
 * s_uppercaseCharacters to list the uppercase letters that a policy's own set omits, so editing
 * this string changes that excluded-character rule as well.
 */
namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using Lantedor.UnitAssistant.Interface.Provider;

    /// <summary>
    /// Defines a credential policy rule with uppercase characters.
    /// </summary>
    public sealed class UppercasePolicyRule : PolicyRuleBase
    {
        /// <summary>
        /// English uppercase characters
        /// </summary>
        public static readonly string s_uppercaseCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="minimumRequired">The minimum uppercase characters</param>
        /// <param name="maximumAllowed">The maximum uppercase characters</param>
        /// <param name="localizedStringProvider">A localized string provider to build the description </param>
        public UppercasePolicyRule(uint? minimumRequired, uint? maximumAllowed, ILocalizedStringProvider localizedStringProvider)
            : base(minimumRequired, maximumAllowed, s_uppercaseCharacters, localizedStringProvider)
        {
            // Placed after the base constructor has validated and stored the bounds that
            // BuildDescription reads.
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
                // Example: "Passw0rd" has one uppercase letter, P. Bounds 1 and 1 pass with the
                // single-value text, while bounds 2 and 3 fail with the range text.
                description = this.MinimumRequired == this.MaximumAllowed
                                  ? string.Format(
                                      this.LocalizedStringProvider.GetString(15553),
                                      this.MinimumRequired)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15554),
                                      this.MinimumRequired,
                                      this.MaximumAllowed);
            }
            else if (this.MinimumRequired != null)
            {
                description = string.Format(
                    this.LocalizedStringProvider.GetString(15555),
                    this.MinimumRequired);
            }
            else if (this.MaximumAllowed != null)
            {
                // A maximum of 0 alone means no uppercase letter is allowed, described without a
                // number.
                description = this.MaximumAllowed == 0
                                  ? this.LocalizedStringProvider.GetString(15556)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15557),
                                      this.MaximumAllowed);
            }
            else
            {
                // A constructed instance never reaches this, since the base refuses a rule with
                // neither bound.
                throw new System.InvalidOperationException();
            }

            return description;
        }
    }
}
