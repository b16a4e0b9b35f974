/*
 * Checks a password against the password part of a login policy. It expands that policy into rule
 * objects through PolicyRulesBuilder, tests every rule, and collects one localized line for each
 * rule that fails. The same string provider is given to the builder, so rule descriptions and the
 * failure prefix come from one source.
 */
namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    using System.Security;
    using System.Text;

    using Lantedor.UnitAssistant.Interface.Provider;
    using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule;

    /// <summary>
    /// Provides login policy validator
    /// </summary>
    public class LoginPolicyValidator : ILoginPolicyValidator
    {
        private readonly ILocalizedStringProvider m_localizedStringProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="localizedStringProvider">A <see cref="ILocalizedStringProvider"/> to get localize string for specific object</param>
        public LoginPolicyValidator(ILocalizedStringProvider localizedStringProvider)
        {
            this.m_localizedStringProvider = localizedStringProvider;
        }

        /// <inheritdoc />
        public bool IsPasswordValid(LoginPolicy loginPolicy, SecureString securePassword, out string validationDetail)
        {
            Guard.ArgumentNotNull(loginPolicy, nameof(loginPolicy));
            Guard.ArgumentNotNull(securePassword, nameof(securePassword));

            // Converted to a plain string because each rule's IsRespected takes a string.
            var password = SecureStringUtilities.ToUnsecureString(securePassword);
            var validationDetailBuilder = new StringBuilder(string.Empty);
            var isValid = true;
            // When PasswordPolicy is null, Build falls back to the default credential policy, so
            // rules are still produced.
            foreach (var rule in new PolicyRulesBuilder(this.m_localizedStringProvider)
                                 .WithPolicy(loginPolicy.PasswordPolicy)
                                 .Build())
            {
                if (rule.IsRespected(password))
                {
                    // There is no early exit, so the detail lists every failed rule, not only the
                    // first.
                    continue;
                }

                isValid = false;
                validationDetailBuilder.AppendLine(
                    $"{this.m_localizedStringProvider.GetString(13782)} : {rule}{rule.AdditionalInfo}");
            }

            // This is empty when every rule passed. Otherwise each line is the localized prefix,
            // the rule's Description through ToString, then its AdditionalInfo.
            validationDetail = validationDetailBuilder.ToString();
            return isValid;
        }
    }
}
