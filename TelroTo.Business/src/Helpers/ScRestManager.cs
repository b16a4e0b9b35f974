/*
 * Wraps a directory server's REST API, in both its /v1 and /REST/v2 forms, behind IScRestManager.
 * Every call gets a base URI from GetDirectoryBaseUri, which first reconciles the saved endpoint
 * (port and API version) in IMasterGusParameters, then sends an HttpWebRequest through
 * ExecuteRequest and turns the JSON body into model objects through ScRestFactory. Requests use
 * the in-memory web token when one is set; otherwise they use Basic credentials for user "service"
 * with a password lazily decrypted from the parameters store. The directory name, password, token
 * and endpoint live both in IMasterGusParameters and in fields, so the Set/Save methods must be
 * used to keep the two in step. Polling helpers wait for the server to answer, and other members
 * check licenses, test group membership recursively and sign a JWT locally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model;
using TelroTo.Business.Model.SecurityCenterRest;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json.Linq;
using Claim = TelroTo.Business.Model.SecurityCenterRest.Claim;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Not thread-safe: lazily loaded fields and the endpoint recheck are read and written without
    /// locking.
    /// </summary>
    public class ScRestManager : IScRestManager
    {
        private const string DEFAULT_DIRECTORY_NAME = "localhost";
        private const string DEFAULT_SERVER_ADMIN_USER = "service";
        private const string DEFAULT_SERVER_ADMIN_PASSWORD = "";
        private const string ENTITIES = "Entities";
        private const string TOKENS = "Tokens";
        private const string _oldRestUri = "https://{0}:{1}/v1";
        private const string _newRestUri = "https://{0}:{1}/REST/v2";
        /// <summary>
        /// The same value is passed to both GetEncryptedString and DecryptCipher, so changing it
        /// would make previously saved passwords undecryptable.
        /// </summary>
        private const int NUMBER_OF_CHARACTERS_FOR_CIPHER = 8;
        private const string SERVER_ADMIN = "ServerAdmin";
        private const string SERVERS = "Servers";
        private const string MEMBERS = "Members";
        /// <summary>
        /// Query string appended to the servers listing request in GetServers.
        /// </summary>
        private const string DISPLAY_FULL_SERVER_INFORMATION = "ValidFlags=All";
        private const string USERS = "Users";
        private const string TOKEN_CHALLENGE = "TokenChallenge";
        private const string CURRENT_USER_INFO = "CurrentUserInfo";
        private const string PRIVILEGES = "Privileges";
        private readonly ILoggerHelper _logger;
        private readonly IMasterGusParameters _masterGusparameters;
        private readonly ICryptographyHelper _cryptographicHelper;
        private readonly ScRestFactory _scRestFactory;
        /// <summary>
        /// Replaced with a fresh instance whenever SecurityCenterDirectory is assigned;
        /// ManageServerAdminEndpoint asks it whether the endpoint must be probed again.
        /// </summary>
        private RestUriStatus _restUriStatus;
        /// <summary>
        /// HttpWebRequest timeouts are in milliseconds, so 600000 gives the servers listing 10
        /// minutes, against 60 seconds for every other request.
        /// </summary>
        private const int GET_SERVERS_TIMEOUT = 600000;
        private const int DEFAULT_TIMEOUT = 60000;
        private string _securityCenterDirectory;
        private string _serverAdminPassword;
        /// <summary>
        /// When non-blank, ExecuteRequest switches from Basic to token authorization; only
        /// SaveServerAdminWebToken sets it, the constructor starts it at null.
        /// </summary>
        private string _serverAdminWebToken;

        public string SecurityCenterDirectory
        {
            get
            {
                // Lazy load on first read. SetDirectoryMachineName writes back through the setter,
                // which also resets _restUriStatus; if loading throws, the error is logged and an
                // empty value is returned.
                if (string.IsNullOrEmpty(_securityCenterDirectory))
                {
                    SetDirectoryMachineName();
                }
                return _securityCenterDirectory;
            }
            set
            {
                _securityCenterDirectory = value;
                // A new directory may expose a different API version or port, so the endpoint
                // check state starts over.
                _restUriStatus = new RestUriStatus();
            }
        }

        public string ServerAdminPassword
        {
            get
            {
                // Only null triggers loading. If decryption fails, the field stays null and the
                // next read tries again; once any string is assigned, it is reused without reading
                // the parameters again.
                if (_serverAdminPassword == null)
                {
                    if (!string.IsNullOrEmpty(_masterGusparameters.ServerAdminPassword))
                    {
                        DecryptServerAdminPassword();
                    }
                    else
                    {
                        // Persists the encrypted default and also sets the field, so the getter
                        // returns a non-null value after this branch.
                        SetDefaultCredentials();
                    }
                }
                return _serverAdminPassword;
            }
            set
            {
                _serverAdminPassword = value;
            }
        }

        public string ServerAdminCredentials
        {
            get
            {
                // Produces "user:password"; the Basic branch of ExecuteRequest Base64-encodes this
                // text before sending it.
                return GetFormattedCredentials(DEFAULT_SERVER_ADMIN_USER, ServerAdminPassword);
            }
        }

        public ScRestManager(IMasterGusParameters masterGusParameters,
                             ILogHelperFactory logHelperFactory,
                             ICryptographyHelper cryptographicHelper)
        {
            _masterGusparameters = masterGusParameters;
            _cryptographicHelper = cryptographicHelper;
            _scRestFactory = new ScRestFactory();
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ScRestManager));

            _serverAdminPassword = null; // Will force it to be read from parameters
            _serverAdminWebToken = null; // Will force server to generate it
            _restUriStatus = new RestUriStatus();
        }

        #region ISecurityCenterRestManager

        /// <summary>
        /// ExecuteRequest yields null when no HTTP response came back at all, and that case is
        /// reported as ServiceUnavailable.
        /// </summary>
        public SecurityCenterRestResponse GetSecurityCenterRestResponse()
        {
            var response = ExecuteRequest(GetDirectoryBaseUri(), ENTITIES, "GET");

            var securityCenterRestResponse = new SecurityCenterRestResponse
            {
                StatusCode = response?.StatusCode ?? HttpStatusCode.ServiceUnavailable
            };
            // Only the status is needed, so the response is released here without reading the
            // body.
            response?.Close();
            response?.Dispose();

            return securityCenterRestResponse;
        }

        public IEnumerable<Server> GetServers()
        {
            // If no response arrives, GetResponseMessage returns null and the JArray.Parse below
            // throws.
            var responseMessage = GetResponseMessage(ExecuteRequest(
                GetDirectoryBaseUri(),
                $"{ENTITIES}/{SERVERS}?{DISPLAY_FULL_SERVER_INFORMATION}",
                "GET",
                timeout: GET_SERVERS_TIMEOUT));

            var jsonArrayOfServers = JArray.Parse(responseMessage);
            return _scRestFactory.GetServers(jsonArrayOfServers);
        }

        public LicenseDetails GetLicenseDetails()
        {
            // The request runs outside the try, so only parse or factory failures are turned into
            // a CustomException.
            var responseMessage = GetResponseMessage(ExecuteRequest(GetDirectoryBaseUri(), $"{SERVER_ADMIN}/{_scRestFactory.LicenseDetails}", "GET"));
            try
            {
                var jsonLicenseDetails = JObject.Parse(responseMessage);
                return _scRestFactory.GetLicenseDetailsInstance(jsonLicenseDetails);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_LICENSE_DETAILS);
                throw new CustomException(CommonResources.STE_LOG_FAILURE_GET_LICENSE_DETAILS, new CustomFault(CommonResources.STE_LOG_FAILURE_GET_LICENSE_DETAILS));
            }
        }

        /// <summary>
        /// Any failure, whether network, parse or a rejected license, yields false, so callers
        /// can't tell an invalid license from an unreachable server.
        /// </summary>
        public bool IsLicenseValidOrDefault(string license)
        {
            try
            {
                var licenseValidation = new JObject
                {
                    { _scRestFactory.PostLicense, license }
                };

                var responseMessage = GetResponseMessage(ExecuteRequest(GetDirectoryBaseUri(), $"{SERVER_ADMIN}/{_scRestFactory.LicenseValidity}", "POST", licenseValidation.ToString()));
                var serverAdminLicenseValidation = JObject.Parse(responseMessage);
                return _scRestFactory.IsLicenseValid(serverAdminLicenseValidation);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_LICENSE_VALIDITY);
                return false;
            }
        }

        public ServerAdmin GetServerAdmin()
        {
            var response = ExecuteRequest(GetDirectoryBaseUri(), SERVER_ADMIN, "GET");
            return GetServerAdminResponse(response);
        }

        /// <summary>
        /// Any non-null response other than 503 or 404, even 401 or 500, counts as responding; only
        /// no response at all, 503 or 404 counts as down.
        /// </summary>
        public bool IsDirectoryResponding()
        {
            var response = ExecuteRequest(GetDirectoryBaseUri(), ENTITIES, "GET");
            var isResponding = (response != null && response.StatusCode != HttpStatusCode.ServiceUnavailable && 
                                response.StatusCode != HttpStatusCode.NotFound);
            response?.Close();
            response?.Dispose();
            return isResponding;
        }

        public bool IsServerAdminResponding()
        {
            var response = ExecuteRequest(GetDirectoryBaseUri(), SERVER_ADMIN, "GET");
            var isResponding = (response != null && response.StatusCode != HttpStatusCode.ServiceUnavailable &&
                                response.StatusCode != HttpStatusCode.NotFound);
            response?.Close();
            response?.Dispose();
            return isResponding;
        }
        /// <summary>
        /// GetServerAdminResponse reads and closes the response and throws a CustomException if the
        /// body can't be parsed, for example when there is no response. So this method can throw
        /// rather than return false.
        /// </summary>
        public bool IsServerAdminValid()
        {
            var response = ExecuteRequest(GetDirectoryBaseUri(), SERVER_ADMIN, "GET");
            var isServerAdminValid = (response != null && response.StatusCode == HttpStatusCode.OK);
            var serverAdmin = GetServerAdminResponse(response);

            return (isServerAdminValid && serverAdmin != null);
        }

        public bool IsConfigToolUserAdministrator(string configToolUsername, 
                                                  string configToolPassword)
        {
            return IsConfigToolUserAdministrator(SecurityCenterDirectory, configToolUsername, configToolPassword);
        }

        public bool IsConfigToolUserAdministrator(string directoryName, 
                                                  string configToolUsername,
                                                  string configToolPassword)
        {
            // Fixed group id used as the root of the recursive membership search in IsUserInGroup.
            var administratorsGuid = new Guid("00000000-0000-0000-0000-000000000002");

            if (!IsDirectoryResponding()) // Server Admin is not called on purpose. It can be reach and still issue a 405.
            {
                throw new ScDirectoryUnreachableException(CommonResources.STE_CONFIG_TOOL_CREDENTIALS_VALIDATION_FAILED);
            }
            return IsUserInGroup(directoryName, administratorsGuid, configToolUsername, configToolPassword);
        }

        /// <summary>
        /// Depth-first search: lists the members of groupId, returns true if the username appears
        /// directly, otherwise recurses into each member group id. Any stops at the first group
        /// that contains the user.
        /// </summary>
        private bool IsUserInGroup(string directoryName, Guid groupId, string username, string password)
        {
            var directoryBaseUri = GetDirectoryBaseUri(directoryName);
            // Authenticates with the caller's credentials, not the stored service credentials, so
            // a 401 here means those credentials were rejected.
            var response = ExecuteRequest(directoryBaseUri, $"{ENTITIES}/{groupId}/{MEMBERS}", "GET", AuthorizationType.Basic,
                GetFormattedCredentials(username, password));

            if (response == null)
            {
                var message = string.Format(CommonResources.STE_LOG_CONFIG_TOOL_CREDENTIA_SERVER_ADMIN_CONNECTION_FAILED, directoryName);
                _logger.TraceInformation(message);

                var exceptionMessage = string.Format(CommonResources.STE_CONFIG_TOOL_CREDENTIA_SERVER_ADMIN_CONNECTION_FAILED, directoryName);
                throw new CustomException(exceptionMessage, new CustomFault(exceptionMessage));
            }
            // The status is captured before GetResponseMessage, because that call closes and
            // disposes the response.
            var statusCode = response.StatusCode;
            var responseMessage = GetResponseMessage(response);

            if (statusCode == HttpStatusCode.Unauthorized)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_CONFIG_TOOL_CREDENTIALS_ARE_NOT_VALID);
                throw new CustomException(CommonResources.STE_CONFIG_TOOL_CREDENTIALS_INVALID, new CustomFault(CommonResources.STE_CONFIG_TOOL_CREDENTIALS_INVALID));
            }

            // An empty body means no members, so the user is not in this group.
            if (string.IsNullOrEmpty(responseMessage))
            {
                return false;
            }
            var jsonArrayOfUserSubGroups = JArray.Parse(responseMessage);

            // The comparison is case-insensitive and culture-invariant, so "Admin" matches
            // "admin".
            if (IsUserMemberOfAdministratorGroup(_scRestFactory.GetUserNames(jsonArrayOfUserSubGroups), username))
            {
                return true;
            }

            return _scRestFactory.GetUserGroupIds(jsonArrayOfUserSubGroups)
                                                     .Any(userGroupId => IsUserInGroup(directoryName, userGroupId, username, password));
        }

        private static bool IsUserMemberOfAdministratorGroup(IEnumerable<string> usernames, string configToolUsername)
        {
            return usernames.Any(user => user.Equals(configToolUsername, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Validation is skipped for installed versions below 5.5 (see SkipRestLicenseValidation);
        /// for 5.5 and above, or a null version, an invalid license stops the update before any PUT
        /// is sent.
        /// </summary>
        public bool TrySetNewLicense(string newLicense, Version installedVersion)
        {
            if (!SkipRestLicenseValidation(installedVersion) && !IsLicenseValidOrDefault(newLicense))
            {
                return false;
            }
            try
            {
                var licenseSetup = new JObject
                {
                    {_scRestFactory.LicenseProperty, newLicense}
                };

                var webResponse = ExecuteRequest(GetDirectoryBaseUri(), SERVER_ADMIN, "PUT", licenseSetup.ToString());
                // A missing response gives null, which is not equal to OK, so the result is false.
                var setNewLicenseResult = webResponse?.StatusCode == HttpStatusCode.OK;
                 
                // The body is discarded; the call is there to close and dispose the response.
                GetResponseMessage(webResponse);

                return setNewLicenseResult;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_SET_LICENSE);
                return false;
            }
        }

        public void SetDefaultDirectoryMachineName()
        {
            SetSecurityCenterDirectory(DEFAULT_DIRECTORY_NAME);
        }

        public void SetDefaultCredentials()
        {
            SaveServerAdminPassword(DEFAULT_SERVER_ADMIN_PASSWORD);
        }

        public void SetSecurityCenterDirectory(string directory)
        {
            SecurityCenterDirectory = directory;
            // The value is re-read through the getter, so what gets persisted is what the field
            // now holds.
            _masterGusparameters.SaveSecurityCenterDirectory(SecurityCenterDirectory);
        }

        public void SaveServerAdminPassword(string password)
        {
            // Only the encrypted form goes to the parameters store; the plain password stays in
            // memory through the property setter.
            _masterGusparameters.SaveServerAdminPassword(_cryptographicHelper.GetEncryptedString(password, NUMBER_OF_CHARACTERS_FOR_CIPHER));
            // Save in memory
            ServerAdminPassword = password;
        }

	    /// <summary>
	    /// With the defaults this makes up to 3 attempts and sleeps 5000 ms only between them, so
	    /// at most about 10 s of sleeping plus up to 60 s of request timeout per attempt.
	    /// Exceptions count as not ready, and a retry count of 0 or less makes no attempt and
	    /// returns false.
	    /// </summary>
	    public bool WaitForServerAdminToBeReady(int millisecondsWait = 5000, int maxNumberOfRetries = 3)
	    {
		    var serverAdminIsWorking = false;
		    var retryNumber = 0;
			while (serverAdminIsWorking == false && retryNumber < maxNumberOfRetries)
			{
				try
				{
					serverAdminIsWorking = IsServerAdminValid();
				}
				catch
				{
					serverAdminIsWorking = false;
				}
				retryNumber++;
                if (serverAdminIsWorking || retryNumber >= maxNumberOfRetries)
                {
                    break;
                }
                // The break above skips this sleep after the last attempt, so a failure is
                // reported without a final idle wait.
                Thread.Sleep(millisecondsWait);
			}
		 return serverAdminIsWorking;
	    }

	    /// <summary>
	    /// Same loop as WaitForServerAdminToBeReady but uses the looser IsServerAdminResponding
	    /// test, where any reply except 404 or 503 counts.
	    /// </summary>
	    public bool WaitForServerAdminToRespond(int millisecondsWait = 5000, int numberOfRetries = 3)
	    {
	        var serverAdminIsResponding = false;
		    var retryNumber = 0;
			while (serverAdminIsResponding == false && retryNumber < numberOfRetries)
			{
				try
				{
					serverAdminIsResponding = IsServerAdminResponding();
				}
				catch
				{
					serverAdminIsResponding = false;
				}
				retryNumber++;
                if (serverAdminIsResponding || retryNumber >= numberOfRetries)
                {
                    break;
                }
                Thread.Sleep(millisecondsWait);
			}
			return serverAdminIsResponding;
		}

        /// <summary>
        /// Polls IsDirectoryResponding; with the defaults, at most two 10000 ms sleeps separate the
        /// three attempts.
        /// </summary>
        public bool WaitForDirectoryToRespond(int millisecondsWait = 10000, int numberOfRetries = 3)
        {
            var directoryServerIsResponding = false;
            var retryNumber = 0;
            while (directoryServerIsResponding == false && retryNumber < numberOfRetries)
            {
                try
                {
                    directoryServerIsResponding = IsDirectoryResponding();
                }
                catch
                {
                    directoryServerIsResponding = false;
                }
                retryNumber++;

                if (directoryServerIsResponding || retryNumber >= numberOfRetries)
                {
                    break;
                }
                Thread.Sleep(millisecondsWait);
            }
            return directoryServerIsResponding;
        }

        /// <summary>
        /// Tries v2 before v1 on the given port, using the directory stored in the parameters
        /// rather than the property. The probes build their URIs directly, so GetDirectoryBaseUri
        /// and its endpoint reconciliation are not triggered. Returns null when neither version
        /// answers with 200.
        /// </summary>
        public ServerAdminEndpoint GetActiveServerAdminEndpoint(int port)
        {
            if (IsNewRestUriResponding(_masterGusparameters.SecurityCenterDirectory, port))
            {
                return new ServerAdminEndpoint { Port = port, Type = ServerAdminEndpointType.Rest_V2 };
            }
            else if (IsOldRestUriResponding(_masterGusparameters.SecurityCenterDirectory, port))
            {
                return new ServerAdminEndpoint { Port = port, Type = ServerAdminEndpointType.Rest_V1 };
            }

            return null;
        }

        public bool SaveServerAdminEndpointPort(int port)
        {
            var serverAdminEndpoint = GetActiveServerAdminEndpoint(port);
            if (serverAdminEndpoint == null)
            {
                return false;
            }
            // Persists whichever API version answered, so later GetDirectoryBaseUri calls target
            // it.
            return SaveServerAdminEndpoint(serverAdminEndpoint.Port, serverAdminEndpoint.Type);
        }

        public bool ValidateServerAdminCredentials(string password)
        {
            var credentials = GetFormattedCredentials(DEFAULT_SERVER_ADMIN_USER, password);
            // Tests a candidate password with Basic authorization without changing the stored
            // password or token.
            var response = ExecuteRequest(GetDirectoryBaseUri(), SERVER_ADMIN, "GET", AuthorizationType.Basic, credentials);
            var isValid = response != null && response.StatusCode == HttpStatusCode.OK;
            response?.Close();
            response?.Dispose();
            return isValid;
        }

        public CurrentUserInfo GetCurrentUserInfo(string webToken)
        {
            // Authorizes with the caller's token rather than the stored credentials.
            var responseMessage = GetResponseMessage(ExecuteRequest(GetDirectoryBaseUri(), $"{ENTITIES}/{USERS}/{CURRENT_USER_INFO}", "GET", AuthorizationType.Token_v2, webToken));
            var webTokenResponse = JObject.Parse(responseMessage);
            return _scRestFactory.GetCurrentUserInfo(webTokenResponse);
        }

        public User GetUser(Guid userId)
        {
            // Two requests, one for the entity and one for its privileges; the factory combines
            // them into one User.
            var responseMessage = GetResponseMessage(ExecuteRequest(GetDirectoryBaseUri(), $"{ENTITIES}/{userId}", "GET"));
            var userResponse = JObject.Parse(responseMessage);
            var privilegesResponseMessage = GetResponseMessage(ExecuteRequest(GetDirectoryBaseUri(), $"{ENTITIES}/{userId}/{PRIVILEGES}", "GET"));
            var privilegesArray = JArray.Parse(privilegesResponseMessage);
            return _scRestFactory.GetUser(userResponse, privilegesArray);
        }

        public bool ValidateServerAdminWebToken(string serverAdminWebToken)
        {
            var response = ExecuteRequest(GetDirectoryBaseUri(), SERVER_ADMIN, "GET", AuthorizationType.Token_v2, serverAdminWebToken);
            var isValid = response != null && response.StatusCode == HttpStatusCode.OK;
            response?.Close();
            response?.Dispose();
            return isValid;
        }

        public void SaveServerAdminWebToken(string serverAdminWebToken)
        {
            _logger.TraceInformation("Saving new Server Admin Web Token.");
            // Persisted first and then cached, after which every request made through the shorter
            // ExecuteRequest overload uses token authorization.
            _masterGusparameters.SaveServerAdminWebToken(serverAdminWebToken);
            // Save in memory
            _serverAdminWebToken = serverAdminWebToken;
        }

        /// <summary>
        /// Fetches the token challenge without authorization, finds the named signing certificate
        /// in the LocalMachine store, and signs a JWT carrying the returned issuer, audience and
        /// claims, with no practical expiry (DateTime.MaxValue). Returns null if the certificate is
        /// missing or any step throws. The token is not stored; requests only use it after
        /// SaveServerAdminWebToken.
        /// </summary>
        public string GetServerAdminWebTokenOrDefault()
        {
            try
            {
                var rawTokenDetails = GetServerAdminRawTokenDetails();
                var signingCertificate = CertificateHelper.GetCertificateFromStore(StoreLocation.LocalMachine, rawTokenDetails.SigningCertificate);
                if (signingCertificate != null)
                {
                    var tokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
                    var securityToken = tokenHandler.CreateToken(new SecurityTokenDescriptor
                    {
                        Issuer = rawTokenDetails.Issuer,
                        Audience = rawTokenDetails.Audience,
                        IssuedAt = DateTime.UtcNow,
                        Expires = DateTime.MaxValue,
                        Subject = new ClaimsIdentity(rawTokenDetails.Claims.Select(c => new System.Security.Claims.Claim(c.Type, c.Value))),
                        SigningCredentials = new X509SigningCredentials(signingCertificate)
                    });
                    return tokenHandler.WriteToken(securityToken);
                }
            }
            catch (Exception ex)
            {
                _logger.TraceWarning(ex, "Failed to get Server Admin Web Token");
            }

            return null;
        }

        private RawTokenDetails GetServerAdminRawTokenDetails()
        {
            // AuthorizationType.None hits the default branch in ExecuteRequest, so no
            // Authorization header is sent.
            var responseMessage = GetResponseMessage(ExecuteRequest(GetDirectoryBaseUri(), $"{TOKENS}/{TOKEN_CHALLENGE}", "GET", AuthorizationType.None, null));
            var requestChallenge = JObject.Parse(responseMessage);
            return _scRestFactory.GetServerAdminRawTokenDetails(requestChallenge);
	    }

        #endregion

        #region Private Methods

        private bool SkipRestLicenseValidation(Version version)
        {
            if (version == null)
            {
                return false;
            }
            return new Version(version.Major, version.Minor) < new Version(5, 5);
        }
        /// <summary>
        /// Every failure, including a null response whose null body fails to parse, is logged and
        /// rethrown as a CustomException.
        /// </summary>
        private ServerAdmin GetServerAdminResponse(WebResponse webResponse)
        {
            var responseMessage = GetResponseMessage(webResponse);
            try
            {
                var jsonServerAdmin = JObject.Parse(responseMessage);
                return _scRestFactory.GetServerAdminInstance(jsonServerAdmin);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_GET_SERVER_ADMIN_INFO);
                throw new CustomException(CommonResources.STE_FAILURE_GETTING_SERVER_ADMIN, new CustomFault(CommonResources.STE_FAILURE_GETTING_SERVER_ADMIN));
            }
        }

        /// <summary>
        /// Reads the whole body and then closes and disposes the response, so the caller must not
        /// touch the response afterwards.
        /// </summary>
        private static string GetResponseMessage(WebResponse response)
        {
            if (response == null)
            {
                return null;
            }
            string responseMessage;
            using (var webResponseStream = response.GetResponseStream())
            {
                using (var streamReader = new StreamReader(webResponseStream))
                {
                    responseMessage = streamReader.ReadToEnd();
                }
            }
            response.Close();
            response.Dispose();
            return responseMessage;
        }

        private void DecryptServerAdminPassword()
        {
            try
            {
                // Assigning through the property caches the value; if DecryptCipher throws, the
                // field stays null and the error is only logged.
                ServerAdminPassword = _cryptographicHelper.DecryptCipher(_masterGusparameters.ServerAdminPassword, NUMBER_OF_CHARACTERS_FOR_CIPHER);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_FAILURE_DECRYPTING_SC_REST_CREDENTIALS);
            }
        }

        /// <summary>
        /// Chooses token authorization when a web token is cached, otherwise Basic with
        /// ServerAdminCredentials, which may first load and decrypt the password.
        /// </summary>
        private HttpWebResponse ExecuteRequest(string host, string pathAndQuery, string method, string body = null, int timeout = DEFAULT_TIMEOUT)
        {
            if (!string.IsNullOrWhiteSpace(_serverAdminWebToken))
            {
                // Use the token approach
                return ExecuteRequest(host, pathAndQuery, method, AuthorizationType.Token_v2, _serverAdminWebToken, body, timeout);
            }
            // Fallback on the basic authorization
            return ExecuteRequest(host, pathAndQuery, method, AuthorizationType.Basic, ServerAdminCredentials, body, timeout);
        }

        private HttpWebResponse ExecuteRequest(string host, string pathAndQuery, string method, AuthorizationType authorizationType, string token, string body = null, int timeout = DEFAULT_TIMEOUT)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(host + "/" + pathAndQuery);
                request.Timeout = timeout;
                request.Method = method;

                switch (authorizationType)
                {
                    case AuthorizationType.Basic:
                        // For Basic, token holds "user:password"; it is UTF-8 encoded and then
                        // Base64-encoded.
                        var encodedCredentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(token));
                        request.Headers.Add("Authorization", "Basic " + encodedCredentials);
                        break;
                    case AuthorizationType.Token_v2:
                        request.Headers.Add("Authorization", "Token " + token);
                        break;
                    default: break;
                }
                // Every request carries this fixed application header, whatever the authorization
                // type.
                request.Headers.Add("RestAppName", "LorleTro");

                // A body is only written for POST and PUT; for GET it is ignored. Writing it opens
                // the request stream, so this has to come after the method and headers are set.
                if (!string.IsNullOrEmpty(body))
                {
                    if (request.Method == "POST" || request.Method == "PUT")
                    {
                        request.ContentType = "text/json";

                        using (var dataStream = request.GetRequestStream())
                        {
                            using (var writer = new StreamWriter(dataStream))
                            {
                                writer.Write(body);
                            }
                        }
                    }
                }

                request.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => { return true; };
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_COMMUNICATE_REST);
                // For HTTP error statuses (401, 404, 503 and others), WebException.Response holds
                // the error response, so callers can still inspect StatusCode. For connection or
                // timeout failures it is null, which callers treat as no response. Other exception
                // types are not caught here.
                return (HttpWebResponse)ex.Response;
            }
        }

        public string GetDirectoryBaseUri(string directory = null)
        {
            if (string.IsNullOrEmpty(directory))
            {
                directory = SecurityCenterDirectory;
            }

            ManageServerAdminEndpoint(directory);

            var serverAdminEndpoint = _masterGusparameters.ServerAdminEndpoint;
            if (serverAdminEndpoint.Type == ServerAdminEndpointType.Rest_V2)
            {
                return GetNewDirectoryBaseUri(directory, serverAdminEndpoint.Port);
            }
            return GetOldDirectoryBaseUri(directory, serverAdminEndpoint.Port);
        }

        private void SetDirectoryMachineName()
        {
            try
            {
                // Both branches assign through the property setter, which resets _restUriStatus;
                // only the default branch also persists the name.
                if (string.IsNullOrEmpty(_masterGusparameters.SecurityCenterDirectory))
                {
                    SetDefaultDirectoryMachineName();
                }
                else
                {
                    SecurityCenterDirectory = _masterGusparameters.SecurityCenterDirectory;
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_FAILURE_GETTING_DIRECTORY_MACHINE_NAME);
            }
        }

        private string GetFormattedCredentials(string user, string password)
        {
            // No escaping is done, so a colon inside the user name would move where the password
            // appears to start once the server splits the string.
            return $"{user}:{password}";
        }

        /// <summary>
        /// Probes the bare v2 base URI with a 3000 ms timeout; only 200 counts. ExecuteRequest is
        /// called with an explicit URI, so it does not re-enter GetDirectoryBaseUri.
        /// </summary>
        private bool IsNewRestUriResponding(string directory, int port)
        {
            try
            {
                var response = ExecuteRequest(GetNewDirectoryBaseUri(directory, port), string.Empty, "GET", timeout: 3000);
                var isResponding = response != null && response.StatusCode == HttpStatusCode.OK;
                _logger.TraceInformation(CommonResources.STE_LOG_IS_NEW_REST_URI_RESPONDING, isResponding);
                response?.Close();
                response?.Dispose();
                return isResponding;
            }
            catch (Exception ex)
            {
                _logger.TraceWarning(ex, CommonResources.STE_LOG_FAILED_TO_PING_NEW_REST_URI);
                return false;
            }
        }

        private bool IsOldRestUriResponding(string directory, int port)
        {
            try
            {
                // The v1 probe asks for ServerAdmin instead of the bare base, again with a 3000 ms
                // timeout and only 200 counting.
                var response = ExecuteRequest(GetOldDirectoryBaseUri(directory, port), SERVER_ADMIN, "GET", timeout: 3000);
                var isResponding = response != null && response.StatusCode == HttpStatusCode.OK;
                _logger.TraceInformation(CommonResources.STE_LOG_IS_NEW_REST_URI_RESPONDING, isResponding);
                response?.Close();
                response?.Dispose();
                return isResponding;
            }
            catch (Exception ex)
            {
                _logger.TraceWarning(ex, CommonResources.STE_LOG_FAILED_TO_PING_NEW_REST_URI);
                return false;
            }
        }

        private string GetOldDirectoryBaseUri(string directory, int port)
        {
            return string.Format(_oldRestUri, directory, port);
        }

        private string GetNewDirectoryBaseUri(string directory, int port)
        {
            return string.Format(_newRestUri, directory, port);
        }

        private bool SaveServerAdminEndpoint(int port, ServerAdminEndpointType type)
        {
            var serverAdminEndpoint = new ServerAdminEndpoint
            {
                Port = port,
                Type = type
            };
            // Returns whatever the parameters store reports, so a false here means the endpoint
            // was not saved.
            return _masterGusparameters.SaveServerAdminEndpoint(serverAdminEndpoint); // Save the port number.
        }

        private void ManageServerAdminEndpoint(string directory)
        {
            var serverAdminEndpoint = _masterGusparameters.ServerAdminEndpoint;
            // With no usable saved endpoint, port 4592 with Rest_V1 is seeded and re-read, so the
            // code below always has an endpoint to work with.
            if (serverAdminEndpoint == null || serverAdminEndpoint.Type == ServerAdminEndpointType.UNKNOWN)
            {
                SaveServerAdminEndpoint(4592, ServerAdminEndpointType.Rest_V1);
                serverAdminEndpoint = _masterGusparameters.ServerAdminEndpoint;
            }
            // Check if we have to update the security store:
            //     * Port has changed
            //     * Upgrade
            if (_restUriStatus.IsRecheckRequired())
            {
                if (serverAdminEndpoint.Type == ServerAdminEndpointType.Rest_V1)
                {
                    // We are using the old REST API. Let's check if the new REST API responds on standard port 443.
                    if (IsNewRestUriResponding(directory, 443))
                    {
                        SaveServerAdminEndpoint(443, ServerAdminEndpointType.Rest_V2);
                    }
                    else
                    {
                        // Maybe the user has set a different port.
                        if (IsNewRestUriResponding(directory, serverAdminEndpoint.Port))
                        {
                            SaveServerAdminEndpoint(serverAdminEndpoint.Port, ServerAdminEndpointType.Rest_V2);
                        }
                    }
                }
                else if (serverAdminEndpoint.Type == ServerAdminEndpointType.Rest_V2)
                {
                    // We are already using the new API.
                    if (serverAdminEndpoint.Port == 4592 && IsNewRestUriResponding(directory, 443))
                    {
                        // Series 5 upgraded to Maestro. Only if the user has not changed the default port,
                        // we can assume that we have to change the port to 443.
                        SaveServerAdminEndpoint(443, ServerAdminEndpointType.Rest_V2);
                    }
                }
            }
        }
        #endregion
    }
}
