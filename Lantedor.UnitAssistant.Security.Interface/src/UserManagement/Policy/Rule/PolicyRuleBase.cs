namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using System;
    using System.Linq;

    using Lantedor.UnitAssistant.Interface.Provider;

    /// <summary>
    /// Base class for a credential policy rule
    /// </summary>
    public abstract class PolicyRuleBase : IPolicyRule
    {
        /// <summary>
        /// Base abstract constructor
        /// </summary>
        /// <param name="minimumRequired">The minimum characters required, doesn't necessarily sum up to the length of the credential</param>
        /// <param name="maximumAllowed">The maximum characters allowed, doesn't necessarily sum up to the length of the credential.</param>
        /// <param name="characterSet">An optional character set to use.</param>
        /// <param name="localizedStringProvider">A localized string provider to build the description </param>
        protected PolicyRuleBase(uint? minimumRequired, uint? maximumAllowed, string characterSet, ILocalizedStringProvider localizedStringProvider)
        {
            // A minimum of 0 is treated as no minimum. (0, 5) becomes (null, 5), while (0, null)
            // becomes (null, null) and throws below.
            if (minimumRequired == 0)
            {
                minimumRequired = null;
            }

            // This check runs after the zero minimum is turned into null. For example, (6, 4)
            // throws, but (0, 0) becomes (null, 0) and passes.
            if (minimumRequired != null && maximumAllowed != null && minimumRequired > maximumAllowed)
            {
                throw new ArgumentException(
                    "Cannot create policy: The minimum required cannot be bigger than the maximum allowed");
            }

            // With no bound at all, the rule could never fail.
            if (minimumRequired == null && maximumAllowed == null)
            {
                throw new ArgumentException(
                    "Cannot create policy: At one of the minimum required or the maximum allowed must be specified");
            }

            // Subclass constructors run after this, so their description builders can read these
            // values.
            this.MinimumRequired = minimumRequired;
            this.MaximumAllowed = maximumAllowed;
            this.CharacterSet = characterSet;
            this.LocalizedStringProvider = localizedStringProvider;
        }

        /// <summary>
        /// Get additional information about the rule.
        /// </summary>
        public virtual string AdditionalInfo => string.Empty;

        /// <summary>
        /// Get a string description of the rule.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Get the optional character set.
        /// </summary>
        protected virtual string CharacterSet { get; }

        /// <summary>
        /// Get the maximum allowed characters.
        /// </summary>
        protected uint? MaximumAllowed { get; }

        /// <summary>
        /// Get the minimum required characters.
        /// </summary>
        protected uint? MinimumRequired { get; }

        /// <summary>
        /// Get the localized string provider to be used in description
        /// </summary>
        protected ILocalizedStringProvider LocalizedStringProvider { get; }

        /// <summary>
        /// Checks if the <paramref name="credentialToValidate"/> respects the policy.
        /// </summary>
        /// <param name="credentialToValidate">The credential to validate that is respecting the policy.</param>
        /// <returns>True if it respects the policy, otherwise false.</returns>
        public virtual bool IsRespected(string credentialToValidate)
        {
            // A null credential never passes.
            if (credentialToValidate == null)
            {
                return false;
            }

            int numberOfCharacters;
            // A null set means the rule measures length. Otherwise every occurrence of a set
            // character is counted, so "aab" against the set "a" counts 2.
            if (this.CharacterSet != null)
            {
                numberOfCharacters = credentialToValidate.Count(c => this.CharacterSet.Contains(c));
            }
            else
            {
                // Length counts UTF-16 units, so a surrogate pair counts as 2.
                numberOfCharacters = credentialToValidate.Length;
            }

            return this.IsBetweenMinAndMax(numberOfCharacters);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.Description;
        }

        /// <summary>
        /// Both bounds are inclusive and a null bound is skipped. For example, with min 2 and max
        /// 4, counts 2, 3 and 4 pass.
        /// </summary>
        private bool IsBetweenMinAndMax(int numberOfCharacters)
        {
            var res = true;
            if (this.MinimumRequired != null)
            {
                // The comparison is widened to long, so the int count and the uint bound compare
                // without sign problems.
                res = res && numberOfCharacters >= (long?)this.MinimumRequired;
            }

            if (this.MaximumAllowed != null)
            {
                res = res && numberOfCharacters <= (long?)this.MaximumAllowed;
            }

            return res;
        }
    }
}
