namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule
{
    /// <summary>
    /// Represents a login policy rule.
    /// </summary>
    public interface IPolicyRule
    {
        /// <summary>
        /// Gets the description of the login policy rule.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets additional information related to the login policy rule.
        /// </summary>
        string AdditionalInfo { get; }

        /// <summary>
        /// Checks if the specified credential complies with the login policy rule.
        /// </summary>
        /// <param name="credentialToValidate">The credential to check.</param>
        /// <returns>True if the credential complies with the login policy rule, false otherwise.</returns>
        bool IsRespected(string credentialToValidate);
    }
}
