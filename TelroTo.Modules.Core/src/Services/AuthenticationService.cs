/*
 * Every successful overload returns a ClaimsIdentity built by CreateIdentity, with the type "Gus",
 * one name claim and one role claim; every refusal is the module's AuthenticationException
 * carrying an error code. The password overloads compare the secret with IsValidHash. The debug
 * overload runs the password check first and then adds a second role. The web token path asks a
 * directory proxy created for each call, and ResetOnlineAuthenticationToken only forwards to the
 * report service factory.
 */
using System;
using System.Security.Claims;
using TelroTo.Business.Model;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Modules.Core.Authentication.Exceptions;
using TelroTo.Modules.Core.CertificateManager;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.Core.PrivilegeManager;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Checks the update service password against the hash in the service parameters, web tokens with the
    /// directory (unless the master parameters turned the Security Center integration off), the debug API
    /// key against its hash in the constants, and client certificates with the certificate validator.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// A ClaimsIdentity with a non-empty authentication type reports IsAuthenticated as true,
        /// so every identity made here counts as authenticated.
        /// </summary>
        public const string AuthenticationType = "Gus";

        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IMasterGusParameters _masterGusParameters;
        private readonly ISecurityCenterProxyFactory _securityCenterProxyFactory;
        private readonly ISystemReportServiceFactory _systemReportServiceFactory;
        /// <summary>
        /// Created by the constructor rather than injected.
        /// </summary>
        private readonly ClientCertificateValidator _certificateValidator;

        public AuthenticationService(IUpdaterServiceParameters updaterServiceParameters, IMasterGusParameters masterGusParameters,
            ISecurityCenterProxyFactory securityCenterProxyFactory, ISystemReportServiceFactory systemReportServiceFactory)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _masterGusParameters = masterGusParameters;
            _securityCenterProxyFactory = securityCenterProxyFactory;
            _systemReportServiceFactory = systemReportServiceFactory;
            _certificateValidator = new ClientCertificateValidator();
        }

        public ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request)
        {
            // A null request is refused the same way as a certificate that does not match its
            // GusId.
            if (request == null || !_certificateValidator.IsValid(request.Certificate, request.GusId))
            {
                throw new AuthenticationException(AuthenticationErrorCode.InvalidCertificate, "The client certificate does not identify the update service.");
            }

            return CreateIdentity(request.GusId, GusRoles.UpdateService);
        }

        public ClaimsIdentity Authenticate(string userName, string password)
        {
            // Only the password is compared; the user name plays no part in the check and simply
            // becomes the identity's name.
            if (!IsValidHash(password, _updaterServiceParameters.Password))
            {
                throw new AuthenticationException(AuthenticationErrorCode.InvalidCredentials, "Invalid user name or password.");
            }

            return CreateIdentity(userName, GusRoles.Administrator);
        }

        public ClaimsIdentity Authenticate(string securityCenterWebToken)
        {
            // Checked before any directory call, so with the integration disabled no proxy is
            // created.
            if (_masterGusParameters.IsScGusIntegrationDisabled)
            {
                throw new AuthenticationException(AuthenticationErrorCode.ScGusIntegrationDisabled, "The Security Center integration of the update service is disabled.");
            }

            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    var user = proxy.ValidateWebToken(securityCenterWebToken).GetAwaiter().GetResult();
                    // The directory's IsAdministrator flag picks Administrator; any other user
                    // gets User.
                    return CreateIdentity(user.Name, user.IsAdministrator ? GusRoles.Administrator : GusRoles.User);
                }
            }
            catch (System.Security.Authentication.AuthenticationException exception)
            {
                // The framework's System.Security.Authentication.AuthenticationException, a type
                // apart from the module's own, marks a refused token.
                throw new AuthenticationException(AuthenticationErrorCode.InvalidToken, "The directory refused the web token.", exception);
            }
            catch (Exception exception) when (!(exception is AuthenticationException))
            {
                // Any other failure, such as a network error or a null user reaching user.Name,
                // becomes ServerUnavailable; the filter lets the module's own
                // AuthenticationException pass on unchanged.
                throw new AuthenticationException(AuthenticationErrorCode.ServerUnavailable, "The directory could not check the web token.", exception);
            }
        }

        public ClaimsIdentity Authenticate(string userName, string password, string debugApiKey)
        {
            // A wrong password fails with InvalidCredentials before the debug key is looked at.
            var identity = Authenticate(userName, password);
            if (!IsValidHash(debugApiKey, GlobalConstants.GetGusHashedDebugApiKey()))
            {
                throw new AuthenticationException(AuthenticationErrorCode.InvalidDebugApiKey, "Invalid debug API key.");
            }

            // The identity then carries two role claims, Administrator and Debug.
            identity.AddClaim(new Claim(identity.RoleClaimType, GusRoles.Debug));
            return identity;
        }

        public void ResetOnlineAuthenticationToken()
        {
            _systemReportServiceFactory.ResetToken();
        }

        private static ClaimsIdentity CreateIdentity(string name, string role)
        {
            var identity = new ClaimsIdentity(AuthenticationType);
            // Claim refuses a null value, so a null name becomes an empty one.
            identity.AddClaim(new Claim(identity.NameClaimType, name ?? string.Empty));
            identity.AddClaim(new Claim(identity.RoleClaimType, role));
            return identity;
        }

        private static bool IsValidHash(string secret, string hash)
        {
            // A null or empty stored hash accepts nothing, and the protection helper is never
            // called with an empty secret.
            if (string.IsNullOrEmpty(secret) || string.IsNullOrEmpty(hash))
            {
                return false;
            }

            try
            {
                return Protection.ValidatePassword(secret, hash);
            }
            catch (Exception)
            {
                // A hash that is not in the expected form matches no secret.
                return false;
            }
        }
    }
}
