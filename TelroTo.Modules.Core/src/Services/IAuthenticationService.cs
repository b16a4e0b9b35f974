using System.Security.Claims;
using TelroTo.Modules.Core.Models;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Signs callers in to the update service. A refusal throws
    /// Authentication.Exceptions.AuthenticationException with the reason.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>Another update service, by its client certificate.</summary>
        ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request);

        /// <summary>A user with the update service password.</summary>
        ClaimsIdentity Authenticate(string userName, string password);

        /// <summary>A Security Center user, by the web token the directory gave them.</summary>
        ClaimsIdentity Authenticate(string securityCenterWebToken);

        /// <summary>A user with the update service password and the debug API key.</summary>
        ClaimsIdentity Authenticate(string userName, string password, string debugApiKey);

        /// <summary>Forgets the token held for the online services; the next online call asks for a new one.</summary>
        void ResetOnlineAuthenticationToken();
    }
}
