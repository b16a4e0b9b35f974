namespace TelroTo.Modules.Core.Models
{
    /// <summary>
    /// Why an authentication was refused.
    /// </summary>
    public enum AuthenticationErrorCode
    {
        None,
        InvalidCredentials,
        InvalidToken,
        InvalidCertificate,
        InvalidDebugApiKey,
        ScGusIntegrationDisabled,
        ServerUnavailable
    }
}
