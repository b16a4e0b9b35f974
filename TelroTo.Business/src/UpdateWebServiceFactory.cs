/*
 * Obtains update web services that carry an authentication token, and tracks whether the system is
 * verified. GetUpdateWebService picks a peer proxy or a direct connection with the decrypted web
 * proxy, then gets, refreshes or reuses the cached _token. GetNewToken is the only place that
 * rewrites _systemVerificationResult, and GetUpdateWebService compares that result with a snapshot
 * to raise SystemVerificationResultChanged on master machines. VerifySystem and a change of
 * updater parameters drop the cached token so the next call authenticates again.
 */
using TelroTo.Common.Logging;
using System;
using TelroTo.Common.Helpers;
using TelroTo.Business.Model;
using TelroTo.OnlineServiceProxy;
using TelroTo.Common.Resources;
using TelroTo.Business.Exceptions;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Interfaces;
using System.Collections.Generic;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Models;
using TelroTo.Business.Helpers;

namespace TelroTo.Business
{
    public class UpdateWebServiceFactory : IUpdateWebServiceFactory
    {
        /// <summary>
        /// Fields set once in the constructor; _token and _systemVerificationResult are the only
        /// mutable state and are shared by every call on this instance.
        /// </summary>
        private readonly ILoggerHelper _logger;
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IApplicationParameters _applicationParameters;
        private readonly IComputerManager _computerManager;
        private readonly IPeerFinder _peerFinder;
        private readonly ISecurityCenterInfoManagerResolver _securityCenterInformationManagerResolver;
        private readonly IDataObfuscator _dataObfuscator;
        private readonly IScRestManager _scRestManager;
        private readonly IMasterGusParameters _masterGusParameters;
        private readonly IAuthenticationServiceFactory _authenticationServiceFactory;
        private Token _token;
        private SystemVerificationResult _systemVerificationResult;

        public event EventHandler SystemVerificationResultChanged;

        public UpdateWebServiceFactory(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper,
            IUpdaterServiceParameters updaterServiceParameters, IApplicationParameters applicationParameters,
            IComputerManager computerManager, IPeerFinder peerFinder, ISecurityCenterInfoManagerResolver securityCenterInformationManagerResolver,
            IDataObfuscator dataObfuscator, IScRestManager scRestManager, IMasterGusParameters masterGusParameters, IAuthenticationServiceFactory authenticationServiceFactory)
        {
            _mappingHelper = mappingHelper;
            _computerManager = computerManager;
            _peerFinder = peerFinder;
            _securityCenterInformationManagerResolver = securityCenterInformationManagerResolver;
            _updaterServiceParameters = updaterServiceParameters;
            _applicationParameters = applicationParameters;
            _logHelperFactory = logHelperFactory;
            _dataObfuscator = dataObfuscator;
            _scRestManager = scRestManager;
            _masterGusParameters = masterGusParameters;
            _authenticationServiceFactory = authenticationServiceFactory;

            // Subscribing here ties this factory to later edits of the saved System ID, so a token
            // issued for another System ID is not kept.
            _updaterServiceParameters.Change += OnUpdaterServiceParametersChanged;

            _logger = _logHelperFactory.CreateLoggerHelper(nameof(UpdateWebServiceFactory));
            // Starts as Undetermined with IsSystemVerified left at its default, so the first
            // successful or failed authentication counts as a change in
            // HasSystemVerificationResultChanged.
            _systemVerificationResult = new SystemVerificationResult
            {
                ErrorCode = SystemVerificationErrorCodes.Undetermined,
                Timestamp = DateTime.UtcNow
            };
        }

        /// <summary>
        /// Runs when the updater parameters change. It only clears the token; the new one is
        /// fetched lazily by the next GetUpdateWebService call.
        /// </summary>
        private void OnUpdaterServiceParametersChanged(object sender, EventArgs args)
        {
            if (!IsTokenSystemIdValid())
            {
                // If the System ID used for the current token differs from the saved one, 
                // we need to reset the token so that it's reacquired later
                ResetToken();
            }
        }

        public IUpdateWebService GetUpdateWebService()
        {
            // Null when no active peer proxy is found, which means the service is reached
            // directly.
            Uri proxyBaseAddress = GetPeerProxyBaseAddress();

            // The same dictionary instance is handed to both option objects, so the
            // CollectionPolicy header is sent on authentication and update requests alike.
            var headers = new Dictionary<string, string>
            {
                { "CollectionPolicy", _updaterServiceParameters.GetCollectionPolicy().ToString() }
            };

            var updateWebServiceOptions = new UpdateWebServiceOptions
            {
                BaseAddress = new Uri(_applicationParameters.AuthenticateServiceUrl),
                ProxyBaseAddress = proxyBaseAddress,
                Headers = headers
            };

            var authenticationServiceOptions = new AuthenticationServiceOptions
            {
                BaseAddress = new Uri(_applicationParameters.AuthenticateServiceUrl),
                ProxyBaseAddress = proxyBaseAddress,
                Headers = headers
            };

            // No need to set the WebProxy on the peer URL, it's on localhost
            if (proxyBaseAddress == null)
            {
                // The decrypted proxy is fetched once and shared by both option objects.
                WebProxy webProxy = _updaterServiceParameters.GetDecryptedWebProxy();
                updateWebServiceOptions.WebProxy = webProxy;
                authenticationServiceOptions.WebProxy = webProxy;
            }

            // Snapshot taken before GetToken, because GetNewToken replaces
            // _systemVerificationResult in its finally block and the old values would otherwise be
            // lost.
            bool hasOldIsSystemVerified = _systemVerificationResult.IsSystemVerified;
            SystemVerificationErrorCodes oldErrorCode = _systemVerificationResult.ErrorCode;

            // May store null when authentication fails; the returned service then receives a null
            // token.
            _token = GetToken(authenticationServiceOptions);

            // Peer machines never raise the event, even though their result can still change from
            // Undetermined to SubscribedToCloud.
            if (_masterGusParameters.IsMaster && HasSystemVerificationResultChanged(hasOldIsSystemVerified, oldErrorCode))
            {
                SystemVerificationResultChanged?.Invoke(this, EventArgs.Empty);
            }

            return new UpdateWebService(_logHelperFactory, _mappingHelper, updateWebServiceOptions, _token);
        }

        public SystemVerificationResult GetSystemVerificationResult()
        {
            return _systemVerificationResult;
        }

        /// <summary>
        /// Allowed only on the master machine; elsewhere it throws before touching the token.
        /// </summary>
        public void VerifySystem()
        {
            if (!_masterGusParameters.IsMaster)
            {
                throw new GenericException(
                    new Error<int>(2),
                    "Unable to verify System Id on non-Main GUS machine.",
                    null);
            }

            _logger.TraceInformation("Refreshing GUS web service token");
            // Clearing the token makes GetToken take the GetNewToken path, which is what updates
            // the verification result.
            ResetToken();

            // Simply calling that method should force a check to the authentication endpoint
            // that will refresh the token and change the token's IsSystemVerified flag
            using (GetUpdateWebService())
            {
            }
        }

        /// <summary>
        /// Also called from the parameters change handler; the next GetUpdateWebService
        /// authenticates from scratch.
        /// </summary>
        public void ResetToken()
        {
            _logger.TraceDebug("Resetting GUS web service token");
            _token = null;
        }

        /// <summary>
        /// Returns true when there is no token, since there is nothing to reset. With no saved
        /// System ID only an anonymous token matches. Otherwise the IDs are compared ignoring case,
        /// so a saved "ABC" matches a token's "abc", while a saved "ABC" and a token's "XYZ"
        /// trigger a reset.
        /// </summary>
        private bool IsTokenSystemIdValid()
        {
            if (_token == null)
            {
                return true;
            }

            string systemId = _updaterServiceParameters.SystemIdInformation?.SystemId;
            if (string.IsNullOrWhiteSpace(systemId) && _token.IsAnonymous)
            {
                return true;
            }

            return !string.IsNullOrWhiteSpace(systemId)
                    && systemId.Equals(_token.SystemId, StringComparison.CurrentCultureIgnoreCase);
        }

        private Uri GetPeerProxyBaseAddress()
        {
            // A null active proxy gives a null string, TryCreate fails and the out value is null;
            // a relative or malformed value also yields null.
            Uri.TryCreate(_peerFinder.GetActiveProxy()?.ToString(), UriKind.Absolute, out Uri proxyBaseAddress);
            return proxyBaseAddress;
        }

        /// <summary>
        /// Three cases: no token authenticates, an expired token is refreshed, and a valid token is
        /// reused as is.
        /// </summary>
        private Token GetToken(AuthenticationServiceOptions authenticationServiceOptions)
        {
            if (_token == null)
            {
                return GetNewToken(authenticationServiceOptions);
            }

            if (_token.IsExpired)
            {
                return GetRefreshedToken(authenticationServiceOptions);
            }

            return _token;
        }

        private Token GetNewToken(AuthenticationServiceOptions authenticationServiceOptions)
        {
            // IsSystemVerified stays false unless a token is returned, and ErrorCode is always
            // filled in before the finally block publishes the result.
            SystemVerificationResult result = new SystemVerificationResult
            {
                Timestamp = DateTime.UtcNow
            };

            try
            {
                GetTokenRequest getTokenRequest = GetTokenRequest();

                using (IAuthenticationService authenticationService =
                    _authenticationServiceFactory.GetAuthenticationService(authenticationServiceOptions))
                {
                    Token token = authenticationService.GetToken(getTokenRequest);

                    result.IsSystemVerified = IsSystemVerified(token);
                    result.ErrorCode = GetSystemVerificationErrorCode(token);

                    return token;
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_RETRIEVE_WEB_SERVICE_TOKEN);
                // A failure maps to ConnectivityFailed on the master and SubscribedToCloud on a
                // peer.
                result.ErrorCode = GetSystemVerificationErrorCode(null);
                return null;
            }
            finally
            {
                // Runs on both success and failure, so every new-token attempt replaces the stored
                // verification result.
                _systemVerificationResult = result;
            }
        }

        private Token GetRefreshedToken(AuthenticationServiceOptions authenticationServiceOptions)
        {
            // A missing refresh token is not caught here; the ArgumentNullException propagates out
            // of GetUpdateWebService.
            if (string.IsNullOrWhiteSpace(_token?.RefreshToken))
            {
                throw new ArgumentNullException(nameof(_token.RefreshToken));
            }

            try
            {
                GetRefreshedTokenRequest getRefreshedTokenRequest = new GetRefreshedTokenRequest
                {
                    RefreshToken = _token.RefreshToken
                };

                using (IAuthenticationService authenticationService =
                    _authenticationServiceFactory.GetAuthenticationService(authenticationServiceOptions))
                {
                    // There's no need to check the system verification result here, we assume that it hasn't changed since getting the original token

                    return authenticationService.GetToken(getRefreshedTokenRequest);
                }
            }
            catch (WebServiceException wsEx)
            {
                // Error code 0 means the refresh token itself has expired, so a full
                // authentication follows and also refreshes the verification result. Other service
                // errors return null without touching the result.
                _logger.TraceError(wsEx, wsEx.Message);
                // Refresh token has expired, reauthenticate
                if (wsEx.ErrorCode == 0)
                {
                    return GetNewToken(authenticationServiceOptions);
                }

                return null;
            }
            catch (Exception ex)
            {
                // Any other failure leaves the verification result unchanged and returns null,
                // which clears the cached token.
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_RETRIEVE_WEB_SERVICE_TOKEN);
                return null;
            }
        }

        private GetTokenRequest GetTokenRequest()
        {
            SecurityCenterInformation scInformation = GetSecurityCenterInformation();
            string validationKey = GetSecurityCenterValidationKey();
            string windowsSid = GetWindowsSID();

            GetTokenRequest getTokenRequest = new GetTokenRequest
            {
                SecurityCenterSystemId = scInformation.SystemId,
                SecurityCenterSystemIdHash = scInformation.SystemIdHash,
                WindowsSIDHash = _dataObfuscator.ObfuscateString(windowsSid),
                MachineNameHash = _dataObfuscator.ObfuscateString(Environment.MachineName),
                SecurityCenterValidationKey = validationKey,
            };
            return getTokenRequest;
        }

        private SecurityCenterInformation GetSecurityCenterInformation()
        {
            // A new manager is created on each call and refreshed before reading, so the request
            // uses current data rather than a cached copy.
            ISecurityCenterSystemInfoManager securityCenterInformationManager = _securityCenterInformationManagerResolver.Create();

            securityCenterInformationManager.RefreshSecurityCenterInformation();
            return securityCenterInformationManager.GetSecurityCenterInformation();
        }

        private string GetWindowsSID()
        {
            // Null when the computer manager returns no identifier.
            return _computerManager.GetWindowsSecurityIdentifier()?.Value;
        }

        private string GetSecurityCenterValidationKey()
        {
            // Peers send no validation key, and any exception from the REST call is swallowed and
            // also gives null, so a failed lookup never blocks authentication.
            if (!_masterGusParameters.IsMaster)
            {
                return null;
            }

            try
            {
                return _scRestManager.GetServerAdmin()?.ValidationKey;
            }
            catch
            {
                return null;
            }
        }

        private bool IsSystemVerified(Token token)
        {
            // A null token, from a failed request, counts as not verified.
            return token != null && token.SystemVerified;
        }

        /// <summary>
        /// On the master: null token gives ConnectivityFailed, an unverified token gives
        /// NotLinkedToCloudAccount, otherwise Success. On a peer the result is SubscribedToCloud
        /// whatever the token.
        /// </summary>
        private SystemVerificationErrorCodes GetSystemVerificationErrorCode(Token token)
        {
            if (_masterGusParameters.IsMaster)
            {
                if (token == null)
                {
                    // Token is null only when an exception occured while getting it from the Cloud service
                    return SystemVerificationErrorCodes.ConnectivityFailed;
                }

                if (!token.SystemVerified)
                {
                    return SystemVerificationErrorCodes.NotLinkedToCloudAccount;
                }

                // The system is verified
                return SystemVerificationErrorCodes.Success;
            }

            // This is a peer GUS, system is verified by record subscription policy
            return SystemVerificationErrorCodes.SubscribedToCloud;
        }

        /// <summary>
        /// Compares the snapshot with the current result. For example, old false/Undetermined
        /// against new false/ConnectivityFailed returns true through the error code check.
        /// </summary>
        private bool HasSystemVerificationResultChanged(bool oldIsSystemVerified, SystemVerificationErrorCodes oldErrorCode)
        {
            if (oldIsSystemVerified != _systemVerificationResult.IsSystemVerified)
            {
                return true;
            }

            if (oldErrorCode != _systemVerificationResult.ErrorCode)
            {
                return true;
            }

            return false;
        }
    }
}
