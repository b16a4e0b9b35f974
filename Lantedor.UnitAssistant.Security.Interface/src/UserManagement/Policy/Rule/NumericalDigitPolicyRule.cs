/*
 * Counts the ASCII digits 0 to 9 in a credential and checks that count against optional minimum
 * and maximum bounds. The counting is done by the base class's IsRespected with this class's
 * character set. Other Unicode digit characters are not counted. The constructor only builds the
 * localized description from whichever bounds survived the base's normalization, where a minimum
 * of 0 becomes null. PolicyRulesBuilder also subtracts a policy's digit set from
 * s_numericalDigitCharacters to find the excluded digits, so this string feeds two rules.
 */
namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using Lantedor.UnitAssistant.Interface.Provider;

    /// <summary>
    /// Defines a credential policy rule with numerical digit characters.
    /// </summary>
    public sealed class NumericalDigitPolicyRule : PolicyRuleBase
    {
        /// <summary>
        /// Numerical digit characters
        /// </summary>
        public static readonly string s_numericalDigitCharacters = "0123456789";

        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="minimumRequired">The minimum numerical digit characters</param>
        /// <param name="maximumAllowed">The maximum numerical digit characters</param>
        /// <param name="localizedStringProvider">A localized string provider to build the description </param>
        public NumericalDigitPolicyRule(uint? minimumRequired, uint? maximumAllowed, ILocalizedStringProvider localizedStringProvider)
            : base(minimumRequired, maximumAllowed, s_numericalDigitCharacters, localizedStringProvider)
        {
            // Must follow the base constructor, since BuildDescription reads MinimumRequired and
            // MaximumAllowed.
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
                // Example: "Passw0rd" contains one digit, so bounds 2 and 4 fail while 1 and 1
                // pass. Equal bounds select the single-value text.
                description = this.MinimumRequired == this.MaximumAllowed
                                  ? string.Format(
                                      this.LocalizedStringProvider.GetString(15543),
                                      this.MinimumRequired)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15544),
                                      this.MinimumRequired,
                                      this.MaximumAllowed);
            }
            else if (this.MinimumRequired != null)
            {
                description = string.Format(
                    this.LocalizedStringProvider.GetString(15545),
                    this.MinimumRequired);
            }
            else if (this.MaximumAllowed != null)
            {
                // A maximum of 0 with no minimum forbids digits entirely and uses a text that
                // takes no number.
                description = this.MaximumAllowed == 0
                                  ? this.LocalizedStringProvider.GetString(15546)
                                  : string.Format(
                                      this.LocalizedStringProvider.GetString(15547),
                                      this.MaximumAllowed);
            }
            else
            {
                // Not reached by a constructed instance, because the base constructor throws when
                // both bounds are null.
                throw new System.InvalidOperationException();
            }

            return description;
        }
    }
}
