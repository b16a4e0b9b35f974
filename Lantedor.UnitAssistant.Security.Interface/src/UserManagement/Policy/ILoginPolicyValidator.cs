using System.Security;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    /// <summary>
    /// Provides services to validate a password against a login policy.
    /// </summary>
    public interface ILoginPolicyValidator
    {
        /// <summary>
        /// Checks if the specified password complies with the login policy.
        /// </summary>
        /// <param name="loginPolicy">The current login policy.</param>
        /// <param name="securePassword">The password to check.</param>
        /// <param name="validationDetail">Contains the details about noncompliance if the password fails to meet the policy requirements.</param>
        /// <returns>True if the password complies with the login policy. Otherwise, false.</returns>
        bool IsPasswordValid(LoginPolicy loginPolicy, SecureString securePassword, out string validationDetail);
    }
}
