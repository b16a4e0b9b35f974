/*
 * Wraps a SCIM-style REST service for mobile access credentials (users, invitations, credential
 * containers, credentials, part numbers, callbacks and photos) behind IMobileCredentialClient.
 * Each public call first waits on the Ready event, then sends a request whose relative path starts
 * with CustomerId through the shared HttpClient built by HIDOrigoHttpClientFactory. The response
 * goes through GetOrigoResponseStringContent, which throws HIDOrigoException on any non-success
 * status, and the JSON is mapped from the Hid* transfer types into the common Mobile* models.
 * AuthenticateClientWithToken runs one at a time under a semaphore: it resets Ready, fetches a
 * token, installs it as the client's Authorization header, records TokenExpiryDate and sets Ready
 * again. A three-minute timer and an optional background loop keep the token current until Dispose
 * stops both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Lantedor.AccessControl.MobileCredential.Common.Extensions;
using Lantedor.AccessControl.MobileCredential.Common.Interfaces;
using Lantedor.Diagnostics.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{
    // Inside the namespace, so that the type wins over the namespace Lantedor.AccessControl.MobileCredential.
    using MobileCredential = global::Lantedor.AccessControl.MobileCredential.Common.Interfaces.MobileCredential;

    /// <summary>
    /// Holds one authenticated HttpClient per customer and client ID pair. Public methods can be
    /// called concurrently, but all of them block until the first successful authentication has set
    /// Ready.
    /// </summary>
    internal class HIDOrigoClient : IMobileCredentialClient, IDisposable
    {
        #region Private members

        /// <summary>
        /// Every log call uses the null-conditional operator, so a null logger or a disabled level
        /// only skips the message and never throws.
        /// </summary>
        private static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(HIDOrigoClient));

        // Content Types
        private readonly string m_photoContentType = "application/vnd.assaabloy.ma.credential-management-2.2+png";

        // Schemas
        private const string m_userSchema = "urn:ietf:params:scim:schemas:core:2.0:User";
        /// <summary>
        /// Sent as the only entry of "schemas" in the user search body and in both credential
        /// search bodies.
        /// </summary>
        private const string m_searchSchema = "urn:ietf:params:scim:api:messages:2.0:SearchRequest";
        /// <summary>
        /// Used twice in each create-user, invitation and issue body: once as an entry of "schemas"
        /// and once as the property name of the nested object that carries the Y/N action flags.
        /// </summary>
        private const string m_userActionSchema = "urn:hid:scim:api:ma:2.2:UserAction";
        /// <summary>
        /// Used the same way as the user action schema: once in "schemas" and once as the name of
        /// the object that holds callbackUrl.
        /// </summary>
        private const string m_callbackRegistrationSchema = "urn:hid:scim:api:ma:2.2:CallbackRegistration";

        // URLS
        private const string LEGACY_IDP_FORMAT = "{0}/authn/token";
        /// <summary>
        /// Token endpoint used when the client ID part after its first '-' starts with "o". {0} is
        /// Configuration.IdpUrl and {1} is CustomerId. Every other client ID goes to
        /// LEGACY_IDP_FORMAT built on Configuration.LegacyIdpUrl.
        /// </summary>
        private const string IDP_FORMAT = "{0}/authentication/customer/{1}/token";

        /// <summary>
        /// Shared by every public call. Requests pass relative URIs starting with CustomerId, which
        /// HttpClient resolves against its BaseAddress. Its default Authorization header is
        /// replaced on each authentication, and Dispose sets the field to null.
        /// </summary>
        private HttpClient Client;
        private HidOrigoConfiguration Configuration { get; }
        /// <summary>
        /// UTC instant at which the current token runs out. It stays DateTime.MinValue until the
        /// first authentication, and the background loop reads it to decide when to refresh.
        /// </summary>
        private DateTime TokenExpiryDate { get; set; }
        private string CustomerId { get; }
        private string ClientId { get; }
        /// <summary>
        /// Held as a SecureString and turned into plain text only while the token request form is
        /// built.
        /// </summary>
        private SecureString ClientSecret { get; }

        // Access to the HidOrigoClient member functions is forbidden until the client is ready for use.
        private ManualResetEventSlim Ready {get;} = new ManualResetEventSlim();
        /// <summary>
        /// Initial and maximum count of 1, so only one token request is in flight at a time. The
        /// explicit AuthenticateClient call, the background loop and the delegate handed to the
        /// factory all pass through it.
        /// </summary>
        private readonly SemaphoreSlim m_semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Volatile because the background loop reads it on a thread-pool thread while Dispose
        /// writes it on the caller's thread.
        /// </summary>
        private volatile bool m_isDisposed;
        /// <summary>
        /// Fires every three minutes from construction until Dispose. Each tick issues a cheap
        /// authenticated request.
        /// </summary>
        private readonly System.Timers.Timer m_tokenKeepAliveTimer;
        /// <summary>
        /// Cancelling this source ends the background loop's delays and the keep-alive request.
        /// Dispose cancels it and then disposes it.
        /// </summary>
        private readonly CancellationTokenSource m_authCancellationTokenSource= new CancellationTokenSource();

        #endregion

        #region Public members

        /// <summary>
        /// Stores the identity values and builds the shared client. The constructor itself starts
        /// authentication only when doAutoReAuthenticateToken is true. Otherwise Ready stays unset,
        /// and every public call blocks in Ready.Wait until AuthenticateClient, or the delegate
        /// given to the factory, completes a token request. The keep-alive timer starts at once
        /// either way, and its ticks do nothing while Ready is unset.
        /// </summary>
        public HIDOrigoClient(
            HidOrigoConfiguration configuration,
            string customerId,
            string clientId,
            SecureString clientSecret,
            bool doAutoReAuthenticateToken = false)
        {
            CustomerId = customerId;
            ClientId = clientId;
            ClientSecret = clientSecret;
            Configuration = configuration;
            // MinValue marks that no token has been obtained yet.
            TokenExpiryDate = DateTime.MinValue;

            var httpClientFactory = new HIDOrigoHttpClientFactory(Configuration, Logger);

            // The literal 3 is passed through unchanged. A null RequestLimit or RequestWindow
            // falls back to 300 requests per five minutes. AuthenticateClientWithToken is passed
            // as a delegate, so authentication the factory triggers shares the same semaphore and
            // Ready handling.
            Client = httpClientFactory.CreateClient(3, Configuration.RequestLimit ?? 300, Configuration.RequestWindow ?? TimeSpan.FromMinutes(5), AuthenticateClientWithToken);

            if (doAutoReAuthenticateToken)
            {
                // Fire-and-forget loop. Its task is discarded, so failures must be handled inside
                // the lambda; nothing awaits or observes it.
                _ = Task.Run(async () =>
                {
                    while (!m_isDisposed)
                    {
                        try
                        {
                            // Checked again inside the try so that a Dispose arriving between the
                            // loop test and this point skips the request.
                            if (!m_isDisposed)
                            {
                                // On success this sets Ready and TokenExpiryDate, so the next line
                                // schedules the refresh from the token that was just received.
                                await AuthenticateClient(m_authCancellationTokenSource.Token);
                                var tokenExpiryDate = TokenExpiryDate;
                                // Sleeps until two minutes before expiry. Example: a token with
                                // Expiry 3600 sets TokenExpiryDate about 60 minutes ahead, so the
                                // loop waits about 58 minutes and then authenticates again. If
                                // less than two minutes remain, the span is negative; Task.Delay
                                // rejects that with ArgumentOutOfRangeException, which goes to the
                                // catch block.
                                await Task.Delay(tokenExpiryDate - DateTime.UtcNow - TimeSpan.FromMinutes(2), m_authCancellationTokenSource.Token);
                            }
                        }
                        catch (Exception exception)
                        {
                            // After Dispose, cancelling the token makes the delay throw
                            // OperationCanceledException. This check keeps that shutdown from
                            // being logged as an error, and the while condition then ends the
                            // loop.
                            if (!m_isDisposed)
                            {
                                Logger?.Error?.Trace(exception, "Failed to Re-Authenticate Client Token. CustomerId: {0}, ClientId: {1}", CustomerId, ClientId);
                                // Waits 30 seconds before retrying a failed authentication. This
                                // delay sits outside the try, so an exception thrown here leaves
                                // the lambda and ends the loop.
                                await Task.Delay(TimeSpan.FromSeconds(30), m_authCancellationTokenSource.Token);
                            }
                        }
                    }
                });
            }

            // The HID Origo authentication token needs occasionally be refreshed to avoid expiration.
            m_tokenKeepAliveTimer = new System.Timers.Timer(TimeSpan.FromMinutes(3).TotalMilliseconds);
            // Dispose detaches this handler before disposing the timer, so no tick runs the
            // handler after Dispose.
            m_tokenKeepAliveTimer.Elapsed += OnTokenKeepAliveTimer;
            m_tokenKeepAliveTimer.Start();
        }

        /// <summary>
        /// Public entry point that discards the token object. Callers only learn success or
        /// failure, and on success Ready is set.
        /// </summary>
        public Task AuthenticateClient(CancellationToken cancellationToken)
        {
            return AuthenticateClientWithToken(cancellationToken);
        }

        #region User

        /// <summary>
        /// Fetches one user by its service ID and maps it. Nested devices, invitations, credentials
        /// and photos are mapped lazily when the caller enumerates them.
        /// </summary>
        public async Task<MobileUser> GetUser(string userId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting user {0}.", userId);

            // Blocks the calling thread rather than awaiting. It throws OperationCanceledException
            // if the token is cancelled first, and ObjectDisposedException once Dispose has
            // disposed Ready.
            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/users/" + userId, cancellationToken);
            // A failure status throws HIDOrigoException before any deserialization. A body that
            // deserializes to null becomes a null user through GetMobileUser.
            var hidUser = JsonConvert.DeserializeObject<HidMobileUser>(await GetOrigoResponseStringContent(responseMessage));

            return GetMobileUser(hidUser);
        }

        /// <summary>
        /// Works in two steps. A search by external ID returns resources whose Data.Location ends
        /// in a user ID, and each of those users is then fetched with its own GET. Because the
        /// search body asks for ACTIVE users with a count of 20, at most 20 users come back.
        /// </summary>
        public async Task<IEnumerable<MobileUser>> GetUsers(string externalId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting users by external id {0}.", externalId);

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructSearchUserByExternalIdJson(externalId));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);
            var responseMessage = await Client.PostAsync(CustomerId + "/users/.search", content, cancellationToken);
            var hidUserListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));

            // Takes the text after the last slash. Example: a Location ending in "/users/ab12"
            // gives "ab12". A Location without any slash has LastIndexOf -1, so Substring(0) keeps
            // the whole string. Entries with a null or empty Location are dropped first.
            var userIds = hidUserListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            // A null Resources list leaves userIds null. That case and an empty result both return
            // an empty sequence instead of null.
            if (userIds == null || !userIds.Any())
            {
                Logger?.Warning?.Trace("No user found with external id {0}.", externalId);
                return Enumerable.Empty<MobileUser>();
            }

            // All GETs are started together. ToList materializes the deferred query so each
            // request is sent exactly once. If any user's status is a failure,
            // GetOrigoResponseStringContent throws and the whole call fails.
            var userResponses = await Task.WhenAll(userIds.Select(x => Client.GetAsync(CustomerId + "/users/" + x, cancellationToken)).ToList());
            // This is still a lazy projection; the ToList below starts the body reads.
            var users = userResponses.Select(async x => (await GetOrigoResponseStringContent(x)));

            // Empty strings come only from null responses and are skipped. The rest are
            // deserialized and mapped, again lazily.
            return (await Task.WhenAll(users.ToList())).Where(x => !string.IsNullOrEmpty(x))
                .Select(x => JsonConvert.DeserializeObject<HidMobileUser>(x))
                .Select(x => GetMobileUser(x));
        }

        /// <summary>
        /// Runs the same search as GetUsers but returns only the IDs. Unlike GetUsers, it returns
        /// null when the response has no Resources list.
        /// </summary>
        public async Task<IEnumerable<string>> GetUserIds(string externalId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting users ids by external id {0}.", externalId);

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructSearchUserByExternalIdJson(externalId));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/users/.search", content, cancellationToken);
            var hidUserListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));

            var userIds = hidUserListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            // Returns a deferred query over the already deserialized response. Enumerating it
            // again repeats only the string work and sends no request.
            return userIds;
        }

        /// <summary>
        /// Issues one GET on the users collection and returns the IDs from that single response.
        /// There is no paging loop here, unlike GetAllMobileIds.
        /// </summary>
        public async Task<IEnumerable<string>> GetAllUserIds(CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting all user ids.");

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/users", cancellationToken);
            var hidCredentialListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));

            var userIds = hidCredentialListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            return userIds;
        }

        /// <summary>
        /// The body is read only so that a failure status raises HIDOrigoException. On success
        /// nothing is returned.
        /// </summary>
        public async Task DeleteUser(string userId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Deleting user {0}.", userId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.DeleteAsync(CustomerId + "/users/" + userId, cancellationToken);
            await GetOrigoResponseStringContent(responseMessage);
        }

        /// <summary>
        /// Builds the create body with every action flag "N" and an empty partNumber, so only the
        /// user record is created.
        /// </summary>
        public async Task<MobileUser> CreateUser(string givenName, string familyName, Guid userExternalID, string email, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Creating user with external id {0}.", userExternalID);

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructCreateUserJson(givenName, familyName, userExternalID, email));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/users", content, cancellationToken);
            var hidUser = JsonConvert.DeserializeObject<HidMobileUser>(await GetOrigoResponseStringContent(responseMessage));

            return GetMobileUser(hidUser);
        }

        /// <summary>
        /// Same request as the shorter overload, but the three flags and the part number are sent
        /// as given, with each flag written as "Y" or "N".
        /// </summary>
        public async Task<MobileUser> CreateUser(string givenName, string familyName, Guid userExternalID, string email, bool createInvitationCode, bool assignCredential, bool sendInvitationEmail, string partNumber, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Creating user with external id {0}.", userExternalID);

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructCreateUserJson(givenName, familyName, userExternalID, email, partNumber, createInvitationCode, assignCredential, sendInvitationEmail));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/users", content, cancellationToken);
            var hidUser = JsonConvert.DeserializeObject<HidMobileUser>(await GetOrigoResponseStringContent(responseMessage));

            return GetMobileUser(hidUser);
        }

        #endregion

        #region Invitation

        /// <summary>
        /// Returns null when the service answers 404. Every other failure status still throws
        /// HIDOrigoException.
        /// </summary>
        public async Task<MobileInvitation> GetInvitation(string invitationId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting invitation {0}.", invitationId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/invitation/" + invitationId, cancellationToken);
            // Replaced by the body on success. The only path on which it stays empty is the 404
            // return.
            var responseAsString = string.Empty;

            try
            {
                responseAsString = await GetOrigoResponseStringContent(responseMessage);
            }
            catch (HIDOrigoException exception) when (exception.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return null;
            }

            // The response wraps invitations in a list; only the first one is mapped, and an
            // absent or empty list gives null.
            var hidInvitations = JsonConvert.DeserializeObject<HidMobileInvitationWrapper>(responseAsString).Invitations;
            var hidInvitation = hidInvitations?.FirstOrDefault();

            return GetMobileInvitation(hidInvitation);
        }

        /// <summary>
        /// The body always sets createInvitationCode to "Y" and the other flags to "N".
        /// </summary>
        public async Task<MobileInvitation> CreateInvitation(string userId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Creating invitation for user {0}.", userId);

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructCreateInvitationJson());
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/users/" + userId + "/invitation", content, cancellationToken);
            var hidInvitations = JsonConvert.DeserializeObject<HidMobileInvitationWrapper>(await GetOrigoResponseStringContent(responseMessage)).Invitations;
            var hidInvitation = hidInvitations?.FirstOrDefault();

            return GetMobileInvitation(hidInvitation);
        }

        /// <summary>
        /// Sends the caller's flags and part number with createInvitationCode "Y". The response may
        /// carry both invitations and credentials. Each element of the tuple is the first entry of
        /// its list, or null when that list is absent or empty.
        /// </summary>
        public async Task<(MobileInvitation, MobileCredential)> CreateInvitation(string userId, string partNumber, bool sendInvitationEmail, bool assignCredential, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Creating invitation for user {0}.", userId);

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructCreateInvitationJson(sendInvitationEmail: sendInvitationEmail, assignCredential: assignCredential, partNumber: partNumber));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/users/" + userId + "/invitation", content, cancellationToken);
            var hidInvitationWrapper = JsonConvert.DeserializeObject<HidMobileInvitationWrapper>(await GetOrigoResponseStringContent(responseMessage));

            var hidCredential = hidInvitationWrapper.Credentials?.FirstOrDefault();
            var hidInvitation = hidInvitationWrapper.Invitations?.FirstOrDefault();

            return (GetMobileInvitation(hidInvitation), GetMobileCredential(hidCredential));
        }

        /// <summary>
        /// Cancels by deleting the invitation resource. A failure status throws; success returns
        /// nothing.
        /// </summary>
        public async Task CancelInvitation(string invitationId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Cancelling invitation {0}.", invitationId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.DeleteAsync(CustomerId + "/invitation/" + invitationId, cancellationToken);
            await GetOrigoResponseStringContent(responseMessage);
        }

        /// <summary>
        /// Posts with no content to ask the service to email the invitation again. A failure status
        /// throws.
        /// </summary>
        public async Task SendInvitation(string invitationId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Sending invitation {0}.", invitationId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.PostAsync(CustomerId + "/invitation/" + invitationId + "/email", null, cancellationToken);
            await GetOrigoResponseStringContent(responseMessage);
        }

        #endregion

        #region Device

        /// <summary>
        /// Reads a single credential container and maps the first entry of the wrapper's Devices
        /// list. An empty list gives null.
        /// </summary>
        public async Task<MobileDevice> GetDevice(string deviceId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting device {0}.", deviceId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/credential-container/" + deviceId, cancellationToken);
            var hidDevice = JsonConvert.DeserializeObject<HidMobileDeviceWrapper>(
                await GetOrigoResponseStringContent(responseMessage)).Devices.FirstOrDefault();

            return GetMobileDevice(hidDevice);
        }

        /// <summary>
        /// Lists the user's credential containers and returns the IDs taken after the last slash of
        /// each Location, or null when Resources is absent.
        /// </summary>
        public async Task<IEnumerable<string>> GetUserDevices(string userId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting all devices for user {0}.", userId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/users/" + userId + "/credential-container", cancellationToken);
            var hidCredentialListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));
            var deviceIds = hidCredentialListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            return deviceIds;
        }

        /// <summary>
        /// Deletes the credential container. A failure status throws HIDOrigoException.
        /// </summary>
        public async Task DeleteDevice(string deviceId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Deleting device {0}.", deviceId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.DeleteAsync(CustomerId + "/credential-container/" + deviceId, cancellationToken);
            await GetOrigoResponseStringContent(responseMessage);
        }

        #endregion

        #region Credential

        /// <summary>
        /// Posts to the container's credential collection. The response is one credential object
        /// rather than a wrapper list, so it is deserialized directly.
        /// </summary>
        public async Task<MobileCredential> IssueMobileId(string deviceId, bool assignCredential, string partNumber, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Issuing device {0}.", deviceId);

            Ready.Wait(cancellationToken);

            // The issue body has only assignCredential, partNumber and an empty credential, with
            // no meta block.
            var json = ConstructIssueMobileIDJson(assignCredential, partNumber);
            var content = new StringContent(json);
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/credential-container/" + deviceId + "/credential", content, cancellationToken);
            var mobileCredential = JsonConvert.DeserializeObject<HidMobileCredential>(await GetOrigoResponseStringContent(responseMessage));

            return GetMobileCredential(mobileCredential);
        }

        /// This request queries Origo to retrieve detailes of a mobile credential.
        /// <param name="credentialId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<MobileCredential> GetMobileCredential(string credentialId, CancellationToken cancellationToken)
        {
            // Unlike IssueMobileId, this response wraps credentials in a list, and the first entry
            // is mapped.
            Logger?.Debug?.Trace("Getting mobile credential {0}.", credentialId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/credential/" + credentialId, cancellationToken);
            var mobileCredential = JsonConvert.DeserializeObject<HidMobileCredentialWrapper>(await GetOrigoResponseStringContent(responseMessage)).Credentials.FirstOrDefault();

            return GetMobileCredential(mobileCredential);
        }

        /// <summary>
        /// Revocation is a DELETE on the credential resource. A failure status throws.
        /// </summary>
        public async Task RevokeId(string credentialId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Revoking mobile credential {0}.", credentialId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.DeleteAsync(CustomerId + "/credential/" + credentialId, cancellationToken);
            await GetOrigoResponseStringContent(responseMessage);
        }

        /// <summary>
        /// Lists the credentials of one container and returns the IDs after the last slash of each
        /// Location.
        /// </summary>
        public async Task<IEnumerable<string>> GetMobileIdsByDevice(string deviceId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting mobile ids for device {0}.", deviceId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/credential-container/" + deviceId + "/credential", cancellationToken);
            var hidCredentialListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));
            var mobileCredentialIds = hidCredentialListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            return mobileCredentialIds;
        }

        /// <summary>
        /// Lists the credentials under a part number by GET, returning IDs the same way, or null
        /// without Resources.
        /// </summary>
        public async Task<IEnumerable<string>> GetMobileIdsByPartNumber(string partNumber, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting mobile ids for part number id {0}.", partNumber);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/part-number/" + partNumber + "/credential", cancellationToken);
            var hidMobileIdListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));
            var mobileCredentialIds = hidMobileIdListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            return mobileCredentialIds;
        }

        /// <summary>
        /// Sends one search page of up to maxCount records starting at index "0", filtered with the
        /// SCIM "sw" (starts with) operator on the status. No further pages are requested.
        /// </summary>
        public async Task<IEnumerable<string>> GetActiveMobileIds(int maxCount, string partNumberId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting active mobile ids for part number id {0}.", partNumberId);

            Ready.Wait(cancellationToken);

            // Used as a prefix, so any status beginning with ISSUED matches.
            const string CREDENTIAL_STATUS_ISSUED = "ISSUED";

            var content = new StringContent(ConstructMobileIdSearchJson(maxCount, CREDENTIAL_STATUS_ISSUED));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/part-number/" + partNumberId + "/credential/.search", content, cancellationToken);
            var hidMobileCredentialListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));
            var mobileCredentialIds = hidMobileCredentialListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            return mobileCredentialIds;
        }

        /// <summary>
        /// The same single-page search as GetActiveMobileIds, but the status filter starts with
        /// REVOKED.
        /// </summary>
        public async Task<IEnumerable<string>> GetRevokedMobileIds(int maxCount, string partNumberId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting revoked mobile ids for part number id {0}.", partNumberId);

            Ready.Wait(cancellationToken);

            const string CREDENTIAL_STATUS_REVOKED = "REVOKED";

            var content = new StringContent(ConstructMobileIdSearchJson(maxCount, CREDENTIAL_STATUS_REVOKED));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/part-number/" + partNumberId + "/credential/.search", content, cancellationToken);
            var hidMobileCredentialListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));
            var mobileCredentialIds = hidMobileCredentialListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            return mobileCredentialIds;
        }

        /// <summary>
        /// This request queries Origo to retrieve a list of mobile credentials existing in a partnumber.
        /// This endpoint will return a count of up to the maxCount variable specified.
        /// It it will return all the existing mobile ids the users could have dragged and dross in the UI, even if the id has never been issued.
        /// That is why we need to get the ids status using the GET /credential/{credentialId} to get the status individually, as these ids could end up not bound
        /// to the user as that id has never been issued
        /// Using paging we need to call the API until we get the entire list
        /// </summary>
        /// <param name="maxCount"></param>
        /// <param name="partNumberId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<IEnumerable<MobileCredential>> GetAllMobileIds(int maxCount, string partNumberId, CancellationToken cancellationToken)
        {
            // Collects id and status for every credential under the part number whose status is
            // not UNBOUND, one page per request, until the collected count reaches the reported
            // total or a page comes back empty.
            Logger?.Debug?.Trace("Getting all mobile ids for part number id {0}.", partNumberId);

            Ready.Wait(cancellationToken);

            // Only Id and Status are filled in on these credentials; the other fields stay at
            // their defaults.
            List<MobileCredential> mobileCredentials = new List<MobileCredential>();
            // Starts as the caller's page size and is then replaced by the itemsPerPage value from
            // each response.
            int itemsPerPage = maxCount;
            int pageIndex = 0;

            // A cancellation noticed between pages ends the loop and returns what has been
            // collected so far. A cancellation during a request throws from PostAsync instead.
            while (!cancellationToken.IsCancellationRequested)
            {
                // startIndex is 1-based. Example: with maxCount 100 the pages start at 1, 101 and
                // 201. If the first response reports itemsPerPage 50, the second request asks for
                // 50 items from index 1*50+1 = 51.
                var content = new StringContent(ConstructMobileIdSearchJsonForNotUnbound(itemsPerPage, pageIndex * itemsPerPage + 1));
                content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);
                var responseMessage = await Client.PostAsync(CustomerId + "/part-number/" + partNumberId + "/credential/.search", content, cancellationToken);
                var responseAsString = await GetOrigoResponseStringContent(responseMessage);
                // Parsed as a raw JObject and not through a transfer type, so the field names
                // below are read exactly as written.
                var parsedResponse = JObject.Parse(responseAsString);
                var hidMobileCredentialListResponse = (JArray)parsedResponse["Resources"];
                // The explicit int casts require both itemsPerPage and totalResults to be present
                // in every page.
                itemsPerPage = (int)parsedResponse["itemsPerPage"];
                var totalResults = (int)parsedResponse["totalResults"];

                // The null-conditional Count is null for a missing array, so the comparison is
                // false and nothing is added.
                if (hidMobileCredentialListResponse?.Count > 0)
                {
                    mobileCredentials.AddRange(hidMobileCredentialListResponse.Select(resource => new MobileCredential()
                    {
                        Id = resource["id"].ToString(),
                        Status = resource["status"].ToString(),
                    }));
                }

                // Example: totalResults 230 with pages of 100 stops after the third page, once 230
                // >= 230. An empty or missing page also stops the loop, even if fewer than
                // totalResults items were collected.
                if (mobileCredentials.Count >= totalResults || hidMobileCredentialListResponse == null || hidMobileCredentialListResponse.Count == 0)
                {
                    break;
                }

                pageIndex++;
            }

            return mobileCredentials;
        }

        /// <summary>
        /// Lists the customer's part numbers and returns their IDs from the Location values, or
        /// null without Resources.
        /// </summary>
        public async Task<IEnumerable<string>> GetAllPartNumbers(CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting all part numbers.");

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/part-number", cancellationToken);
            var hidPartNumberListResponse = JsonConvert.DeserializeObject<HidMobileListResponse>(await GetOrigoResponseStringContent(responseMessage));

            var partNumberIds = hidPartNumberListResponse
                .Resources?.Select(x => x.Data?.Location)
                ?.Where(x => !string.IsNullOrEmpty(x))
                ?.Select(x => x.Substring(x.LastIndexOf("/") + 1));

            return partNumberIds;
        }

        /// <summary>
        /// The response wraps part numbers in a list; the first entry is mapped.
        /// </summary>
        public async Task<PartNumber> GetPartNumberDetails(string partNumberId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting part number details for part number id {0}.", partNumberId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/part-number/" + partNumberId, cancellationToken);
            var hidPartNumberDetails = JsonConvert.DeserializeObject<HidPartNumberWrapper>(
                await GetOrigoResponseStringContent(responseMessage)).PartNumbers.FirstOrDefault();

            return GetPartNumber(hidPartNumberDetails);
        }

        /// <summary>
        /// The relative URI is CustomerId alone, and a null CustomerId becomes an empty string,
        /// which targets the base address itself. The keep-alive timer uses this call to exercise
        /// the token.
        /// </summary>
        public async Task<CustomerInfo> GetCustomerInfo(CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting customer info for customer {0}.", CustomerId);

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId ?? "", cancellationToken);
            var customerInfo = JsonConvert.DeserializeObject<HidCustomer>(await GetOrigoResponseStringContent(responseMessage));

            return GetCustomerInfo(customerInfo);
        }

        #endregion

        #region Callback

        /// <summary>
        /// Registers the URL for notifications and returns the new registration ID, taken after the
        /// last slash of meta.location in the response.
        /// </summary>
        public async Task<string> RegisterForCallback(string url, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Register for callback.");

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructJsonBodyForCallback(url));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PostAsync(CustomerId + "/callback-registration", content, cancellationToken);

            var result = JObject.Parse(await GetOrigoResponseStringContent(responseMessage));
            // Reads meta.location from the response.
            var callbackId = result["meta"]["location"].ToString();

            return callbackId.Substring(callbackId.LastIndexOf("/") + 1);
        }

        /// <summary>
        /// Replaces the registered URL with a PUT that carries the same body shape as registration.
        /// </summary>
        public async Task UpdateCallback(string callbackId, string url, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Update callback.");

            Ready.Wait(cancellationToken);

            var content = new StringContent(ConstructJsonBodyForCallback(url));
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(Configuration.ContentType);

            var responseMessage = await Client.PutAsync(CustomerId + "/callback-registration/" + callbackId, content, cancellationToken);
            await GetOrigoResponseStringContent(responseMessage);
        }

        /// <summary>
        /// Reads a callback registration and returns its callbackUrl.
        /// </summary>
        public async Task<string> GetCallbackUrl(string callbackId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Getting callback url.");

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.GetAsync(CustomerId + "/callback-registration/" + callbackId, cancellationToken);
            var responseAsString = await GetOrigoResponseStringContent(responseMessage);
            var parsedResponse = JObject.Parse(responseAsString);
            // Searches every descendant, because callbackUrl sits inside the object named after
            // the callback schema rather than at the top level. The first property with that name
            // at any depth wins.
            var destinationUrlLocation = parsedResponse.Descendants()
                .Where(t => t.Type == JTokenType.Property && ((JProperty)t).Name == "callbackUrl")
                .Select(p => ((JProperty)p).Value).FirstOrDefault();

            // ToString on the string value returns the raw text without quotes.
            return destinationUrlLocation.ToString();
        }

        /// <summary>
        /// Deletes the registration. A failure status throws.
        /// </summary>
        public async Task UnregisterFromCallback(string callbackId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Unregister from callback.");

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.DeleteAsync(CustomerId + "/callback-registration/" + callbackId, cancellationToken);
            await GetOrigoResponseStringContent(responseMessage);
        }

        #endregion

        #region Photo

        /// <summary>
        /// Uploads raw image bytes under the vendor PNG media type in m_photoContentType. It
        /// returns the new photo ID, or an empty string when the response has no ID.
        /// </summary>
        public async Task<string> PostPhotoAsync(string userId, byte[] photo, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Post photo.");

            Ready.Wait(cancellationToken);

            var content = new ByteArrayContent(photo);
            content.Headers.ContentType = new MediaTypeWithQualityHeaderValue(m_photoContentType);

            var responseMessage = await Client.PostAsync($"{CustomerId}/users/{userId}/photo", content, cancellationToken);

            var hidPhotoId = JsonConvert.DeserializeObject<HidPhotoPostResponse>(await GetOrigoResponseStringContent(responseMessage));

            if (hidPhotoId == null || string.IsNullOrEmpty(hidPhotoId.Id))
            {
                return string.Empty;
            }

            return hidPhotoId.Id;
        }

        /// <summary>
        /// Approves the photo by PUTting {"status":"APPROVE"} to its status resource.
        /// </summary>
        public async Task PutApprovePhotoAsync(string userId, string photoId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Put photo.");

            Ready.Wait(cancellationToken);

            var approveJson = new JObject(new JProperty("status", "APPROVE")).ToString();
            var content = new StringContent(approveJson);
            content.Headers.ContentType = new MediaTypeHeaderValue(Configuration.ContentType);

            // The response is not passed to GetOrigoResponseStringContent, so a failure status
            // does not raise HIDOrigoException here.
            await Client.PutAsync($"{CustomerId}/users/{userId}/photo/{photoId}/status", content, cancellationToken);
        }

        /// <summary>
        /// Deletes the photo. A failure status throws.
        /// </summary>
        public async Task DeletePhotoAsync(string userId, string photoId, CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Delete photo.");

            Ready.Wait(cancellationToken);

            var responseMessage = await Client.DeleteAsync($"{CustomerId}/users/{userId}/photo/{photoId}", cancellationToken);

            await GetOrigoResponseStringContent(responseMessage);
        }

        #endregion

        public HidOrigoConfiguration GetHidOrigoConfiguration()
        {
            return Configuration;
        }

        /// <summary>
        /// Shuts down in an order that keeps background work quiet. The flag is set first, then
        /// timer ticks are stopped, then the loop's delays are cancelled, and finally the client
        /// field and Ready are released. After this, any call to Ready.Wait throws
        /// ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            Logger?.Debug?.Trace("Disposing client.");

            // Set before the cancellation below so that the loop and its catch block treat the
            // resulting exception as shutdown and do not log it.
            m_isDisposed = true;

            if (m_tokenKeepAliveTimer != null)
            {
                m_tokenKeepAliveTimer.Elapsed -= OnTokenKeepAliveTimer;
                m_tokenKeepAliveTimer.Dispose();
            }

            // Cancels before disposing, because a source cannot be cancelled once it has been
            // disposed.
            m_authCancellationTokenSource.Cancel();
            m_authCancellationTokenSource.Dispose();
            Client = null;
            Ready.Dispose();
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Timer ticks arrive on thread-pool threads. An exception escaping an async void handler
        /// would be rethrown there and could end the process, so every failure is swallowed.
        /// </summary>
        private async void OnTokenKeepAliveTimer(object sender, ElapsedEventArgs e)
        {
            Logger?.Debug?.Trace("Executing a call to keep the HID Origo authentication token alive.");

            try
            {
                // Without a current token there is nothing to keep alive, so the tick is skipped
                // instead of waiting for authentication.
                if (!Ready.IsSet)
                {
                    // Skips the tick while authentication is in progress or has not yet succeeded,
                    // instead of blocking a pool thread in Ready.Wait.
                    return;
                }

                // Any action against the client would achieve this purpose.
                await GetCustomerInfo(m_authCancellationTokenSource.Token);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Obtains a token and installs it on the shared client. Ready is reset while this runs, so
        /// other public calls wait for the new header. If any step throws, Ready stays reset and
        /// those calls keep waiting until a later attempt succeeds, for example the background
        /// loop's retry 30 seconds later.
        /// </summary>
        private async Task<AuthenticationToken> AuthenticateClientWithToken(CancellationToken cancellationToken)
        {
            Logger?.Debug?.Trace("Authenticating client");

            // Semaphore to ensure only one call to fetch HID Origo auth token happens at any given time.
            await m_semaphoreSlim.WaitAsync(cancellationToken);

            try
            {
                // Reset inside the semaphore, so overlapping refreshes cannot interleave their
                // Reset and Set calls.
                Ready.Reset();

                // A separate client sends the token request straight to the identity URL, without
                // the shared client's base address or its old Authorization header.
                var httpClient = new HttpClient();
                // Form fields of an OAuth 2.0 client-credentials request. The secret is converted
                // to plain text here to go into the form body.
                var authenticationValues = new Dictionary<string, string>
                {
                    { "client_id", ClientId },
                    { "client_secret", SecureStringUtilities.ToUnsecureString(ClientSecret) },
                    { "grant_type", "client_credentials" }
                };

                // The client ID must contain '-', because the endpoint choice below reads the text
                // after it. A FormatException leaves Ready reset, and the finally block still
                // releases the semaphore.
                if (!ClientId.Contains('-'))
                {
                    Logger?.Error?.Trace("Invalid ClientID Format");
                    throw new FormatException("Invalid ClientID Format");
                }

                // Example: a client ID "abc-Ox12" is lowercased, cut after its first '-' to
                // "ox12", and starts with "o", so the customer-scoped endpoint is used. "abc-x12"
                // gives "x12" and uses the legacy endpoint.
                HttpRequestMessage request;

                // We need to check if a client ID belongs to the new or to the old flow
                string formattedClientID = ClientId.ToLowerInvariant().Substring(ClientId.IndexOf('-') + 1);

                // If it belongs to the new flow, we need to add the customerId to the URL
                // This boolean does not need to be NIL safe, since we are doing a string comparison first
                if (formattedClientID.StartsWith("o"))
                {
                    request = new HttpRequestMessage(HttpMethod.Post, string.Format(IDP_FORMAT, Configuration.IdpUrl, CustomerId))
                    {
                        Content = new FormUrlEncodedContent(authenticationValues)
                    };
                }
                else
                {
                    // The legacy endpoint does not include the customer ID in its path.
                    request = new HttpRequestMessage(HttpMethod.Post, string.Format(LEGACY_IDP_FORMAT, Configuration.LegacyIdpUrl))
                    {
                        Content = new FormUrlEncodedContent(authenticationValues)
                    };
                }

                var authResponse = await httpClient.SendAsync(request, cancellationToken);
                // A failure status from the identity endpoint throws HIDOrigoException, and the
                // existing header is left in place.
                var token = JsonConvert.DeserializeObject<AuthenticationToken>(await GetOrigoResponseStringContent(authResponse));
                // HttpHeaders.Add does not replace an existing value, so the previous token's
                // header is removed first.
                Client.DefaultRequestHeaders.Remove("Authorization");
                Client.DefaultRequestHeaders.Add("Authorization", token.ToHeaderValue());
                // Expiry is in seconds. Example: 3600 puts TokenExpiryDate one hour after now, and
                // the background loop refreshes at about 58 minutes.
                TokenExpiryDate = DateTime.UtcNow.AddSeconds(token.Expiry);

                // Set only after both the header and the expiry are in place, so a released caller
                // always sends the new token.
                Ready.Set();

                return token;
            }
            finally
            {
                // Released in finally so that a failed attempt does not block later ones.
                m_semaphoreSlim.Release();
            }
        }
        /// <summary>
        /// Constructs json string containing required information necessary for creating a user in Origo.
        /// </summary>
        /// <param name="givenName">First name of user</param>
        /// <param name="familyName">Last name of user</param>
        /// <param name="userExternalID">External ID of user</param>
        /// <param name="email">Email of user</param>
        /// <param name="partNumber">If assignCredential is true, this value will be used as the desired part number</param>
        /// <param name="createInvitationCode">Flag to represent immediate generation of QR code</param>
        /// <param name="assignCredential">Flag to represent immediate generation of credential</param>
        /// <param name="sendInvitationEmail">Flag to send invitation email</param>
        /// <returns>Json body</returns>
        private string ConstructCreateUserJson(
            string givenName,
            string familyName,
            Guid userExternalID,
            string email,
            string partNumber = null,
            bool createInvitationCode = false,
            bool assignCredential = false,
            bool sendInvitationEmail = false)
        {
            // Produces {"schemas":[user action,
            // user],"externalId":...,"name":{"familyName","givenName"},"emails":[{"value":email}],"<user
            // action schema>":{flags, partNumber,
            // credential},"meta":{"resourceType":Configuration.ResourceType}}. Properties appear
            // in the order they are added.
            var mainJObj = new JObject();
            // The Guid is written as its string form.
            var externalId = new JProperty("externalId", userExternalID);

            var nameJObj = new JObject(
                new JProperty("familyName", familyName),
                new JProperty("givenName", givenName));

            var name = new JProperty("name", nameJObj);

            var emailJObj = new JProperty(
                "emails",
                new JArray(new JObject(
                    new JProperty("value", email))));

            var schemaJArray = new List<string>()
                           {
                               m_userActionSchema,
                               m_userSchema
                           };

            var schemas = new JProperty("schemas", JArray.FromObject(schemaJArray));
            var applicationUserActionJObj = new JObject();
            var applicationUserAction = new JProperty(m_userActionSchema, applicationUserActionJObj);
            // The flags are sent as the strings "Y" and "N", not as JSON booleans.
            var createInvitationCodeJObj = new JProperty("createInvitationCode", createInvitationCode ? "Y" : "N");
            var assignCredentialJObj = new JProperty("assignCredential", assignCredential ? "Y" : "N");
            var sendInvitationEmailJObj = new JProperty("sendInvitationEmail", sendInvitationEmail ? "Y" : "N");
            // A null part number becomes an empty string, so the property is always present.
            var partNumberJObj = new JProperty("partNumber", partNumber ?? "");
            var credentialJObj = new JProperty("credential", "");

            // Property order inside the action object follows these Add calls, because JObject
            // keeps insertion order.
            applicationUserActionJObj.Add(createInvitationCodeJObj);
            applicationUserActionJObj.Add(sendInvitationEmailJObj);
            applicationUserActionJObj.Add(assignCredentialJObj);
            applicationUserActionJObj.Add(partNumberJObj);
            applicationUserActionJObj.Add(credentialJObj);

            var metaResourceType = new JProperty("meta",
                                                  new JObject(new JProperty("resourceType", Configuration.ResourceType)));

            mainJObj.Add(schemas);
            mainJObj.Add(externalId);
            mainJObj.Add(name);
            mainJObj.Add(emailJObj);
            mainJObj.Add(applicationUserAction);
            mainJObj.Add(metaResourceType);

            var userJson = mainJObj.ToString();

            return userJson;
        }

        private string ConstructCreateInvitationJson(
            bool sendInvitationEmail = false,
            bool assignCredential = false,
            string partNumber = null)
        {
            // Builds the invitation body. It differs from the user body by having no name, email
            // or externalId, and createInvitationCode is always "Y".
            var json = new JObject();
            var schemaJArray = new List<string> { m_userActionSchema };
            var schemas = new JProperty("schemas", JArray.FromObject(schemaJArray));
            var applicationUserActionJObj = new JObject();
            var applicationUserAction = new JProperty(m_userActionSchema, applicationUserActionJObj);
            var createInvitationCodeJObj = new JProperty("createInvitationCode", "Y");
            var assignCredentialJObj = new JProperty("assignCredential", assignCredential ? "Y" : "N");
            var sendInvitationEmailJObj = new JProperty("sendInvitationEmail", sendInvitationEmail ? "Y" : "N");
            var partNumberJObj = new JProperty("partNumber", partNumber ?? string.Empty);
            var credentialJObj = new JProperty("credential", string.Empty);

            applicationUserActionJObj.Add(createInvitationCodeJObj);
            applicationUserActionJObj.Add(sendInvitationEmailJObj);
            applicationUserActionJObj.Add(assignCredentialJObj);
            applicationUserActionJObj.Add(partNumberJObj);
            applicationUserActionJObj.Add(credentialJObj);

            var metaResourceType = new JProperty(
                "meta",
                new JObject(new JProperty("resourceType", Configuration.ResourceType)));

            json.Add(schemas);
            json.Add(applicationUserAction);
            json.Add(metaResourceType);

            var invitationJson = json.ToString();

            return invitationJson;
        }

        private string ConstructIssueMobileIDJson(bool assignCredential, string partNumber)
        {
            // Builds the body for issuing a credential to a container. Only assignCredential,
            // partNumber and an empty credential go into the action object, and the body has no
            // meta block.
            var json = new JObject();
            var schemaJArray = new List<string> { m_userActionSchema };
            var schemas = new JProperty("schemas", JArray.FromObject(schemaJArray));
            var applicationUserActionJObj = new JObject();
            var applicationUserAction = new JProperty(m_userActionSchema, applicationUserActionJObj);
            var assignCredentialJObj = new JProperty("assignCredential", (assignCredential ? "Y" : "N"));
            var partNumberJObj = new JProperty("partNumber", partNumber ?? "");
            var credentialJObj = new JProperty("credential", "");

            applicationUserActionJObj.Add(assignCredentialJObj);
            applicationUserActionJObj.Add(partNumberJObj);
            applicationUserActionJObj.Add(credentialJObj);

            json.Add(schemas);
            json.Add(applicationUserAction);

            var mobileIdCredentialJson = json.ToString();

            return mobileIdCredentialJson;
        }

        private string ConstructSearchUserByExternalIdJson(string externalId)
        {
            // Builds a SCIM search for ACTIVE users with an exact externalId match. It requests
            // emails and both name parts, sorted descending, with startIndex "0" and at most 20
            // results.
            var searchJsonObject = new JObject();
            var searchJsonObjectJArray = new List<string> { m_searchSchema };
            var schemas = new JProperty("schemas", JArray.FromObject(searchJsonObjectJArray));
            /// User:emails is part of the core user schema
            /// name is the name of the top level JSON containing givenName and familyName
            var userAttributes = new List<string>
            {
                m_userSchema + ":emails",
                "name.familyName",
                "name.givenName"
            };
            var attributes = new JProperty("attributes", JArray.FromObject(userAttributes));
            // Backslashes are doubled before quotes are escaped. Example: a"b becomes a\"b.
            // Escaping the quotes first would double the backslash just added for the quote. A
            // null externalId produces externalId eq "".
            var escapedExternalId = externalId?.Replace("\\", "\\\\").Replace("\"", "\\\"");
            var filter = new JProperty("filter", "status eq \"ACTIVE\" and externalId eq \"" + escapedExternalId + "\"");
            var sortOrder = new JProperty("sortOrder", "descending");
            // startIndex and count are sent as JSON strings, unlike the numeric values in the
            // credential searches.
            var startIndex = new JProperty("startIndex", "0");
            var count = new JProperty("count", "20");

            searchJsonObject.Add(schemas);
            searchJsonObject.Add(attributes);
            searchJsonObject.Add(filter);
            searchJsonObject.Add(sortOrder);
            searchJsonObject.Add(startIndex);
            searchJsonObject.Add(count);

            string searchUserByExternalIdJson = searchJsonObject.ToString();

            return searchUserByExternalIdJson;
        }

        /// <summary>
        /// Constructs json string containing required information necessary for searching for a mobile id
        /// associated with a part number.
        /// </summary>
        /// <param name="mobileIdStatus"> The satus of the mobile id used as a filter parameter</param>
        /// <param name="count"> The maximum number of records that will be returned from Origo.</param>
        /// <returns>Json body used for searching for a mobile id.</returns>
        private string ConstructMobileIdSearchJson(int count, string mobileIdStatus = null)
        {
            // Builds a credential search body with a numeric count and a string startIndex "0",
            // sorted by id in descending order. Only ConstructMobileIdSearchJsonForNotUnbound
            // supports paging.
            var searchJsonObject = new JObject();
            var searchJsonObjectJArray = new List<string> { m_searchSchema };
            var schemas = new JProperty("schemas", JArray.FromObject(searchJsonObjectJArray));
            var mobileIdAttributesArray = new List<string> {
                    "urn:hid:scim:api:ma:2.2:Credential:id",
                    "urn:hid:scim:api:ma:2.2:Credential:partNumber",
                    "urn:hid:scim:api:ma:2.2:Credential:cardNumber",
                    "referenceNumber",
                    "status"
            };
            var attributes = new JProperty("attributes", JArray.FromObject(mobileIdAttributesArray));
            // Stays null for a null or empty status, and then no filter property is added, so
            // every status matches.
            JProperty filter = null;

            /// If status parameter is empty we want to return all mobile ids
            if (!String.IsNullOrEmpty(mobileIdStatus))
            {
                // The "sw" operator matches statuses that begin with the given text.
                filter = new JProperty("filter",
                    "status sw " + "\"" + mobileIdStatus + "\"");
            }

            var sortOrder = new JProperty("sortOrder", "descending");
            var sortBy = new JProperty("sortBy", "id");
            var paginatedCount = new JProperty("count", count);
            var startIndex = new JProperty("startIndex", "0");

            searchJsonObject.Add(schemas);
            searchJsonObject.Add(attributes);
            if (filter != null)
            {
                searchJsonObject.Add(filter);
            }
            searchJsonObject.Add(sortOrder);
            searchJsonObject.Add(sortBy);
            searchJsonObject.Add(paginatedCount);
            searchJsonObject.Add(startIndex);

            string searchMobileIdByPartNumberJson = searchJsonObject.ToString();

            return searchMobileIdByPartNumberJson;
        }

        /// <summary>
        /// Builds the paging body for GetAllMobileIds. It requests only id and status, excludes
        /// UNBOUND credentials, and sends numeric count and startIndex values. The caller supplies
        /// startIndex as a 1-based index.
        /// </summary>
        private string ConstructMobileIdSearchJsonForNotUnbound(int count, int startIndex)
        {
            var searchJsonObject = new JObject();
            var searchJsonObjectJArray = new List<string> { m_searchSchema };
            var schemas = new JProperty("schemas", JArray.FromObject(searchJsonObjectJArray));
            var mobileIdAttributesArray = new List<string> {
                    "id",
                    "status"
            };
            var attributes = new JProperty("attributes", JArray.FromObject(mobileIdAttributesArray));
            // The "ne" operator excludes every credential whose status is exactly UNBOUND.
            var filter = new JProperty("filter", "status ne \"UNBOUND\"");
            var sortOrder = new JProperty("sortOrder", "descending");
            var sortBy = new JProperty("sortBy", "id");
            var paginatedCount = new JProperty("count", count);
            var paginatedStartIndex = new JProperty("startIndex", startIndex);

            searchJsonObject.Add(schemas);
            searchJsonObject.Add(attributes);
            searchJsonObject.Add(filter);
            searchJsonObject.Add(sortOrder);
            searchJsonObject.Add(sortBy);
            searchJsonObject.Add(paginatedCount);
            searchJsonObject.Add(paginatedStartIndex);

            string searchMobileIdByPartNumberJson = searchJsonObject.ToString();

            return searchMobileIdByPartNumberJson;
        }

        private string ConstructJsonBodyForCallback(string callbackUrl)
        {
            // Produces {"schemas":[callback schema],"<callback
            // schema>":{"callbackUrl":url},"meta":{"resourceType":"CallbackRegistration"}}.
            // Registration and update share this body.
            var mainJObj = new JObject();
            var schemaJArray = new List<string> { m_callbackRegistrationSchema };
            var schemas = new JProperty("schemas", JArray.FromObject(schemaJArray));
            var callbackRegistrationJObj = new JObject(new JProperty("callbackUrl", callbackUrl));
            var callbackRegistration = new JProperty(m_callbackRegistrationSchema, callbackRegistrationJObj);
            var meta = new JObject(new JProperty("resourceType", "CallbackRegistration"));
            var metaResourceType = new JProperty("meta", meta);

            mainJObj.Add(schemas);
            mainJObj.Add(callbackRegistration);
            mainJObj.Add(metaResourceType);

            var callbackBody = mainJObj.ToString();

            return callbackBody;
        }

        /// <summary>
        /// A null input is logged and returns null. Emails and UserName are read without null
        /// checks, so both must be present in the response. Each nested collection drops null
        /// entries and is mapped lazily, which reruns the mapping every time it is enumerated.
        /// </summary>
        private MobileUser GetMobileUser(HidMobileUser hidUser)
        {
            if (hidUser == null)
            {
                Logger?.Warning?.Trace("HID user was null.");
                return null;
            }

            var user = new MobileUser
            {
                Id = hidUser.Id,
                Status = hidUser.Status,
                Emails = hidUser.Emails.Select(x => x.Value),
                ExternalId = hidUser.ExternalId,
                FamilyName = hidUser.UserName.FamilyName,
                GivenName = hidUser.UserName.GivenName,
                Devices = hidUser.Devices?.Where(x => x != null).Select(x => GetMobileDevice(x)),
                UserInvitations = hidUser.UserInvitations?.Where(x => x != null).Select(x => GetMobileInvitation(x)),
                UnregisteredCredentials = hidUser.UnregisteredCredentials?.Where(x => x != null).Select(x => GetMobileCredential(x)),
                Photos = hidUser.UserPhotos?.Where(x => x != null).Select(x => GetMobilePhoto(x))
            };

            return user;
        }

        /// <summary>
        /// A null input is logged and returns null. The credentials list is optional, and its null
        /// entries are skipped.
        /// </summary>
        private MobileDevice GetMobileDevice(HidMobileDevice hidDevice)
        {
            if (hidDevice == null)
            {
                Logger?.Warning?.Trace("HID device was null.");
                return null;
            }

            var device = new MobileDevice
            {
                Id = hidDevice.Id,
                Status = hidDevice.Status,
                Model = hidDevice.Model,
                Manufacturer = hidDevice.Manufacturer,
                ApplicationVersion = hidDevice.ApplicationVersion,
                Credentials = hidDevice.Credentials?.Where(x => x != null).Select(x => GetMobileCredential(x)),
            };

            return device;
        }

        /// <summary>
        /// Copies the invitation fields one to one; a null input is logged and returns null.
        /// </summary>
        private MobileInvitation GetMobileInvitation(HidMobileInvitation hidInvitation)
        {
            if (hidInvitation == null)
            {
                Logger?.Warning?.Trace("HID invitation was null.");
                return null;
            }

            var invitation = new MobileInvitation
            {
                Id = hidInvitation.Id,
                Status = hidInvitation.Status,
                CreatedDate = hidInvitation.CreatedDate,
                ExpirationDate = hidInvitation.ExpirationDate,
                InvitationCode = hidInvitation.InvitationCode
            };

            return invitation;
        }

        /// <summary>
        /// Copies the credential fields one to one. The source property spelled
        /// PartnumberFriendlyName feeds PartNumberFriendlyName.
        /// </summary>
        private MobileCredential GetMobileCredential(HidMobileCredential hidCredential)
        {
            if (hidCredential == null)
            {
                Logger?.Warning?.Trace("HID mobile credential was null.");
                return null;
            }

            var credential = new MobileCredential
            {
                Id = hidCredential.Id,
                CardNumber = hidCredential.CardNumber,
                CredentialType = hidCredential.CredentialType,
                PartNumber = hidCredential.PartNumber,
                PartNumberFriendlyName = hidCredential.PartnumberFriendlyName,
                Status = hidCredential.Status
            };

            return credential;
        }

        /// <summary>
        /// Returns null for a null input without logging, unlike the other mappers.
        /// </summary>
        private MobilePhoto GetMobilePhoto(HidUserPhoto hidPhoto)
        {
            if (hidPhoto == null)
            {
                return null;
            }

            var photo = new MobilePhoto
            {
                Id = hidPhoto.Id,
                Status = hidPhoto.Status
            };

            return photo;
        }

        /// <summary>
        /// ProgrammingData is read directly for FormatNumber, so it must be present. The facility
        /// code is chosen from it by fallback.
        /// </summary>
        private PartNumber GetPartNumber(HidPartNumber hidPartNumber)
        {
            if (hidPartNumber == null)
            {
                Logger?.Warning?.Trace("HID part number was null.");
                return null;
            }

            var partNumber = new PartNumber
            {
                Id = hidPartNumber.Id,
                FriendlyName = hidPartNumber.FriendlyName,
                Name = hidPartNumber.Name,
                FacilityCode = GetFacilityCodeFromProgrammingData(hidPartNumber.ProgrammingData),
                FormatNumber = hidPartNumber.ProgrammingData.FormatNumber,
                AvailableQuantity = hidPartNumber.AvailableQuantity
            };

            return partNumber;
        }

        private string GetFacilityCodeFromProgrammingData(HIDProgrammingData data)
        {
            // Takes the first non-empty value in this order: FacilityCode, CompanyId,
            // CompanyIdCode. Example: an empty FacilityCode and a CompanyId of "12" gives "12".
            // When all three are empty, the result is "0".
            if (!string.IsNullOrEmpty(data.FacilityCode))
            {
                return data.FacilityCode;
            }
            else if (!string.IsNullOrEmpty(data.CompanyId))
            {
                return data.CompanyId;
            }
            else if (!string.IsNullOrEmpty(data.CompanyIdCode))
            {
                return data.CompanyIdCode;
            }

            return "0";
        }

        /// <summary>
        /// Only the first license is mapped, and an empty Licenses list gives a null License. The
        /// list itself must be present.
        /// </summary>
        private CustomerInfo GetCustomerInfo(HidCustomer hidCustomer)
        {
            if (hidCustomer == null)
            {
                Logger?.Warning?.Trace("HID customer was null.");
                return null;
            }

            var customerInfo = new CustomerInfo
            {
                Id = hidCustomer.Id,
                Name = hidCustomer.Name,
                License = GetLicenseInfo(hidCustomer.Licenses.FirstOrDefault()),
                ActiveUsers = hidCustomer.ActiveUsers,
                PendingInvitations = hidCustomer.PendingInvitations,
                SubscriptionType = hidCustomer.SubscriptionType,
                TotalUsers = hidCustomer.TotalUsers
            };

            return customerInfo;
        }

        /// <summary>
        /// Copies the license fields one to one; a null input is logged and returns null.
        /// </summary>
        private LicenseInfo GetLicenseInfo(HidLicenseInfo hidLicense)
        {
            if (hidLicense == null)
            {
                Logger?.Warning?.Trace("HID license was null.");
                return null;
            }

            var licenseInfo = new LicenseInfo
            {
                Name = hidLicense.Name,
                AvailableQuantity = hidLicense.AvailableQuantity,
                ConsumedQuantity = hidLicense.ConsumedQuantity,
                PartNumber = hidLicense.PartNumber,
                StartDate = hidLicense.StartDate,
                EndDate = hidLicense.EndDate,
                State = hidLicense.State
            };

            return licenseInfo;
        }

        /// <summary>
        /// Acts as the single error gate for every request. A null response gives an empty string,
        /// a success status returns the body, and any other status is logged and thrown as
        /// HIDOrigoException carrying the status code.
        /// </summary>
        private async Task<string> GetOrigoResponseStringContent(HttpResponseMessage response)
        {
            if (response == null)
            {
                return string.Empty;
            }

            // Handle unsuccessful responses from server
            var responseString = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                string errorDetail = string.Empty;

                try
                {
                    // Uses the Detail field when the body is a JSON error object. A body that
                    // parses but has no Detail gives a null detail.
                    errorDetail = JsonConvert.DeserializeObject<HidErrorResponse>(responseString).Detail;
                }
                catch
                {
                    // Scenario where HID Origo User is not able to call API because User doesn't exist (Access Denied)
                    errorDetail = responseString;
                }
                finally
                {
                    // Runs in finally, so the exception is thrown on both the parsed and the
                    // raw-text path, and every non-success status reaches the caller.
                    Logger?.Error?.Trace(
                        "Request failed with status code {0} and error {1}.",
                        response.StatusCode.ToString(),
                        errorDetail);
                    throw new HIDOrigoException(response.StatusCode, errorDetail);
                }
            }

            return responseString;
        }

        #endregion
    }
}
