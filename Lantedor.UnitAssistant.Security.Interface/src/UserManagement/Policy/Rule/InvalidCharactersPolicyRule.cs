namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    using System.Linq;
    using System.Text;

    using Lantedor.UnitAssistant.Interface.Provider;

    /// <summary>
    /// Define some invalid characters that shouldn't be part of the credential
    /// </summary>
    public sealed class InvalidCharactersPolicyRule : IPolicyRule
    {
        private readonly string m_allowedSpecialCharacters;
        private readonly string m_invalidSpecialCharacters;
        private readonly bool m_areSpecialCharactersAllowed;
        private readonly ILocalizedStringProvider m_localizedStringProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="specialCharacterPolicy">A specific special character policy defining which characters are allowed as special characters, null if there is no special character policy.</param>
        /// <param name="localizedStringProvider"> A localized string provider to build the description </param>
        public InvalidCharactersPolicyRule(CharacterSetPolicy specialCharacterPolicy, ILocalizedStringProvider localizedStringProvider)
        {
            // Special characters count as allowed unless a policy exists with a maximum of exactly
            // 0. A null policy or a null maximum both allow them.
            this.m_areSpecialCharactersAllowed = specialCharacterPolicy == null || specialCharacterPolicy.MaximumAllowed != 0;
            // With no policy or no set, the whole default special set is allowed.
            this.m_allowedSpecialCharacters = specialCharacterPolicy?.CharacterSet ?? SpecialCharacterPolicyRule.s_defaultSpecialCharacters;
            // Banned characters are the default specials missing from the allowed set. Allowed
            // characters outside the default set do not change this. For example, allowed "!@"
            // bans every default special except '!' and '@'.
            this.m_invalidSpecialCharacters = new string(SpecialCharacterPolicyRule.s_defaultSpecialCharacters.Except(this.m_allowedSpecialCharacters).ToArray());
            this.m_localizedStringProvider = localizedStringProvider;
            // This must come before BuildDescription, which may reset AdditionalInfo to empty.
            this.AdditionalInfo = this.m_allowedSpecialCharacters?.StringJoin(" ");
            this.Description = this.BuildDescription();
        }

        /// <summary>
        /// Get additional information about the rule
        /// </summary>
        public string AdditionalInfo { get; private set; }

        /// <summary>
        /// Get a string description of the rule.
        /// </summary>
        public string Description { get; }

        /// <inheritdoc />
        public bool IsRespected(string credentialToValidate)
        {
            // A null credential never passes.
            if (credentialToValidate == null)
            {
                return false;
            }

            // When specials are allowed, only the banned specials fail. Non-ASCII characters fail
            // on both paths.
            if (this.m_areSpecialCharactersAllowed)
            {
                return !this.ContainsInvalidSpecialCharacters(credentialToValidate) &&
                       !this.ContainsNonAsciiUnicodeCharacters(credentialToValidate);
            }

            // When specials are not allowed, any character from the default special set fails.
            return !this.ContainsDefaultSpecialCharacters(credentialToValidate) &&
                   !this.ContainsNonAsciiUnicodeCharacters(credentialToValidate);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.Description;
        }

        private string BuildDescription()
        {
            string description;

            // An empty allowed set gets the same text as no specials allowed, and the allowed-set
            // list is cleared so that nothing follows the text.
            if (!this.m_areSpecialCharactersAllowed ||
                string.IsNullOrEmpty(this.m_allowedSpecialCharacters))
            {
                description = this.m_localizedStringProvider.GetString(15551);
                this.AdditionalInfo = string.Empty;
            }
            else
            {
                description = this.m_localizedStringProvider.GetString(15654);
            }

            return description;
        }

        private bool ContainsDefaultSpecialCharacters(string credentialToValidate)
        {
            return credentialToValidate.Any(c => SpecialCharacterPolicyRule.s_defaultSpecialCharacters.Contains(c));
        }

        private bool ContainsInvalidSpecialCharacters(string credentialToValidate)
        {
            return credentialToValidate.Any(c => this.m_invalidSpecialCharacters.Contains(c));
        }

        private bool ContainsNonAsciiUnicodeCharacters(string credentialToValidate)
        {
            // Character count is expected to be 1/2 of the byte count if the string contains only unicode characters.
            if (Encoding.Unicode.GetByteCount(credentialToValidate) > credentialToValidate.Length * 2)
            {
                return true;
            }

            // Any UTF-16 unit above 127 fails. This includes both halves of a surrogate pair and
            // accented letters.
            return credentialToValidate.Any(c => c > 127);
        }
    }
}
