/*
 * Most calls here pass straight through to collaborators for master and slave records, slave
 * enrollment, settings, authentication, downloads and reports, adding argument checks, logging and
 * exception translation on the way. The shared ServiceState decides whether background actions,
 * the system refresh and API download requests may run. QueueDownloadRequest moves it from Idle to
 * DownloadOnlyInProgress, and its background task sets it back to Idle. CompleteDownload also
 * returns it to Idle for downloads that are not installed. TryInitializeMasterSignalR replaces the
 * held master SignalR proxy, and slave recruitment calls it once the recruitment succeeds. The
 * installation callbacks apply the supplied settings only when the reported error code is None.
 */
using AutoMapper;
using TelroTo.Business;
using TelroTo.Business.Authentication.Exceptions;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Extensions;
using TelroTo.Business.Helpers;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Exceptions;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.Notifications;
using NotificationSeverity = TelroTo.Business.Model.SignalR.NotificationSeverity;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using Update = TelroTo.Business.Model.Updates.Update;
using TelroTo.Common;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Models;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace TelroTo.Core
{
    public partial class UpdateServiceBehavior : IUpdateServiceBehavior, IDisposable,
        IRequestHandler<InitializeMasterConnection>, IRequestHandler<InitializeMasterConnection, VoidType>,
        IRequestHandler<RestartWebApiRequest>, IRequestHandler<RestartWebApiRequest, VoidType>
    {

        /// <summary>
        /// Returns the pinned certificate for an endpoint only when a record exists and is marked
        /// active. A blank endpoint, a missing record, an inactive record or a lookup exception all
        /// give null. The exception is logged as a warning and not rethrown, so callers must read
        /// null as "no pinned certificate".
        /// </summary>
        private X509Certificate2 TryGetServerCertificate(string endpoint)
        {
            if (string.IsNullOrWhiteSpace(endpoint))
            {
                return null;
            }

            try
            {
                ServerPinnedCertificate serverCertificate = _serverPinnedCertificateManager.GetSingleByEndpoint(endpoint);
                if (serverCertificate == null)
                {
                    return null;
                }

                // An inactive pin is handled like a missing one, so a disabled record never hands
                // back its stored certificate.
                if (serverCertificate.Active == false)
                {
                    return null;
                }

                return serverCertificate.Certificate;
            }
            catch (Exception exception)
            {
                _logger.TraceWarning(exception, "Unable to get server certificate%%(Endpoint=" + endpoint + ")%%");
            }

            return null;
        }

        private void SetSecurityCenterMode(bool refreshSecurityCenterVersion = false)
        {
            _settingBusiness.SetSecurityCenterMode(refreshSecurityCenterVersion);
        }

        /// <summary>
        /// This overload finishes the installation without applying any collection policy, update
        /// check, integration flag or password settings.
        /// </summary>
        public void ScInstallationComplete()
        {
            CompleteScInstallation();
        }

        public void ScInstallationComplete(ScInstallationArguments arguments)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_SOFTWARE_INSTALLATION_COMPLETED);
            // Completion is logged before this check, so null arguments still produce the
            // completion line and then the missing-parameters line. Nothing is applied in that
            // case, and CompleteScInstallation is not called either.
            if (arguments == null)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SOFTWARE_INSTALLATION_MISSING_PARAMETERS);
                return;
            }

            InstallationErrorCode installationError = arguments.InstallationError;
            // On success the installation is completed first, and the settings are applied after
            // it in this order. On any other code all of the settings are skipped and the code
            // goes to HandleScInstallationErrors.
            if (installationError == InstallationErrorCode.None)
            {
                CompleteScInstallation();
                SetCollectionPolicy(arguments.CollectionPolicy);
                SetBackgroundCheckForUpdates(arguments.CheckForUpdates);

                // Only a master stores the integration flag. On a slave or standalone server the
                // supplied value is ignored.
                if (GetGusType() == GusType.Master)
                {
                    // A null flag leaves the stored setting as it is. The stored value is a
                    // "disabled" flag, so it is the inverse: Enabled = true stores Disabled =
                    // false.
                    if (arguments.IsScGusIntegrationEnabled.HasValue)
                    {
                        _masterBusiness.SetIsScGusIntegrationDisabled(!arguments.IsScGusIntegrationEnabled.Value);
                    }
                }

                // The password is applied only when IsPasswordSet is true. Otherwise Password is
                // not read at all.
                if (arguments.IsPasswordSet)
                {
                    SetServerAdminPassword(arguments.Password);
                }
            }
            else
            {
                HandleScInstallationErrors(installationError);
            }
        }

        /// <summary>
        /// Follows the same null and error pattern as ScInstallationComplete, but on success it
        /// only applies the background update check. An error code is logged as a warning and is
        /// not passed to HandleScInstallationErrors.
        /// </summary>
        public void SoftwareInstallationCompleted(SoftwareInstallationArguments arguments)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_SOFTWARE_INSTALLATION_COMPLETED);
            if (arguments == null)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SOFTWARE_INSTALLATION_MISSING_PARAMETERS);
                return;
            }

            InstallationErrorCode installationError = arguments.InstallationError;
            if (installationError == InstallationErrorCode.None)
            {
                SetBackgroundCheckForUpdates(arguments.CheckForUpdates);
            }
            else
            {
                _logger.TraceWarning(CommonResources.STE_LOG_SOFTWARE_INSTALLATION_COMPLETED_WITH_ERROR, installationError);
            }
        }

        /// <summary>
        /// Logs the received code before handing it to the installation business, so the code is in
        /// the log even if the failure handling throws.
        /// </summary>
        public void HandleScInstallationErrors(InstallationErrorCode errorCode)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_SC_INSTALLATION_ERROR_CODE_RECEIVED, errorCode);
            _installationBusiness.HandleScInstallationFailure(errorCode);
        }

        public IEnumerable<Slave> GetSlaves(Func<Slave, bool> selector)
        {
            return _masterBusiness.GetSlaves(selector);
        }

        public Slave GetSlave(string slaveId)
        {
            return _masterBusiness.GetSlave(slaveId);
        }

        public bool IsUserAdminOrDefault(string username, string password)
        {
            return _settingBusiness.IsUserAdminOrDefault(username, password);
        }

        private void FixGusShortcut()
        {
            _settingBusiness.TryFixGusShortcut();
        }

        public GusType GetGusType()
        {
            return _settingBusiness.GetGusType();
        }

        public Peer GetActiveProxy()
        {
            return _peerFinder.GetActiveProxy();
        }

        /// <summary>
        /// The thumbprint and the folder below are read from the updater service parameters each
        /// time they are asked for. GetGpackFilePathOrDefault builds download file paths inside the
        /// same shared gpack folder.
        /// </summary>
        public string GetGusCertificateThumbprint()
        {
            return _updaterServiceParameters.CertificateThumbprint;
        }

        public string GetDownloadFolder()
        {
            return _updaterServiceParameters.SharedGpackFolderPath;
        }

        /// <summary>
        /// Failures are logged and turned into an empty list, so a caller cannot tell "no
        /// notifications" apart from a failed lookup.
        /// </summary>
        public IEnumerable<Notification> GetNotifications()
        {
            try
            {
                return _notificationBusiness.GetNotificationsOrDefault();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_RETRIEVE_NOTIFICATIONS);
                return new List<Notification>();
            }
        }

        /// <summary>
        /// Unlike GetNotifications, this method rethrows after logging. The bare throw keeps the
        /// original stack trace.
        /// </summary>
        public IEnumerable<Common.Diagnostics.DiagnosticEntry> GetDiagnostics()
        {
            try
            {
                return _diagnosticManager.GetDiagnostics();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_RETRIEVE_DIAGNOSTICS);
                throw;
            }
        }

        public GusServiceUserCredentials GetGusServiceUser()
        {
            return _updaterServiceParameters.GusServiceUserCredentials;
        }

        public WebProxy GetWebProxy()
        {
            return _updaterServiceParameters.GetDecryptedWebProxy();
        }

        public int GetServerAdminPort()
        {
            return _masterGusParameters.ServerAdminEndpoint.Port;
        }

        /// <summary>
        /// The incoming request is mapped to the Modules.Core request type, because that is the
        /// type the authentication service accepts.
        /// </summary>
        public ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request)
        {
            var authenticationRequest = _mappingHelper.Map<ClientCertificateAuthenticationRequest, Modules.Core.Models.ClientCertificateAuthenticationRequest>(request);
            return _authenticationService.Authenticate(authenticationRequest);
        }

        public ClaimsIdentity Authenticate(string userName, string password)
        {
            return _authenticationService.Authenticate(userName, password);
        }

        /// <summary>
        /// Only the integration-disabled error code is logged and turned into
        /// ScGusIntegrationDisabledException. The original is not attached as an inner exception.
        /// Every other authentication error or exception passes through unchanged.
        /// </summary>
        public ClaimsIdentity Authenticate(string securityCenterWebToken)
        {
            try
            {
                return _authenticationService.Authenticate(securityCenterWebToken);
            }
            catch (Modules.Core.Authentication.Exceptions.AuthenticationException ex)
                when (ex.AuthenticationErrorCode == Modules.Core.Models.AuthenticationErrorCode.ScGusIntegrationDisabled)
            {
                _logger.TraceError(ex, "Unable to Authenticate securityCenterWebToken because Security Center GUS integration is disabled");
                throw new ScGusIntegrationDisabledException();
            }
        }

        public ClaimsIdentity Authenticate(string userName, string password, string debugApiKey)
        {
            return _authenticationService.Authenticate(userName, password, debugApiKey);
        }

        public Session GetSession(string id)
        {
            return _sessionManager.GetSession(id);
        }

        /// <summary>
        /// A validation failure with the InvalidGusCertificateThumbprint code marks the slave
        /// record Untrusted and then rethrows the original exception. Every other exception reaches
        /// the caller without touching the record.
        /// </summary>
        public SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest slaveEnrollmentRequest)
        {
            try
            {
                return _slaveEnrollmentBusiness.Enroll(slaveEnrollmentRequest);
            }
            catch (Common.Exceptions.ValidationException validationException)
                when (validationException.ErrorCode == (int)GenericErrorCode.InvalidGusCertificateThumbprint)
            {
                // The session is looked up by GusId. A slave that currently has a session is
                // recorded as Connected even though it is untrusted, and one without a session is
                // recorded as Disconnected.
                Session existingSession = _sessionManager.GetSession(slaveEnrollmentRequest.GusId);

                _masterBusiness.SetSlave(slaveEnrollmentRequest.GusId, x =>
                {
                    x.ConnectionState = (existingSession != null) ? ConnectionState.Connected : ConnectionState.Disconnected;
                    x.ConnectionStatus = Business.Model.ConnectionStatus.Untrusted;
                });

                // The caller still receives the validation failure. The record update is only a
                // side effect.
                throw;
            }
        }

        public bool UpdateSlaveCertificate(string slaveId, X509Certificate2 certificate)
        {
            return _slaveEnrollmentBusiness.UpdateSlaveCertificate(slaveId, certificate);
        }

        public bool ApproveSlave(string slaveId)
        {
            return _slaveEnrollmentBusiness.Approve(slaveId);
        }

        public bool RejectSlave(string slaveId)
        {
            return _slaveEnrollmentBusiness.Reject(slaveId);
        }

        public bool DeleteSlave(string slaveId)
        {
            return _slaveEnrollmentBusiness.Delete(slaveId);
        }

        /// <summary>
        /// Pins the certificate that the slave's current session presented, not one taken from the
        /// caller. The supplied SHA-256 thumbprint only confirms which certificate that is.
        /// </summary>
        public bool ReplaceSlaveCertificate(string slaveId, string certificateThumbprint256)
        {
            Session session = _sessionManager.GetSession(slaveId);
            // A blank id, a missing session, or a session in any status other than
            // AuthenticationFailed gives InvalidSessionException. A slave that authenticated
            // normally cannot have its certificate replaced this way.
            if ((string.IsNullOrWhiteSpace(slaveId))
                || (session == null)
                || (session.ConnectionStatus != Business.Model.SignalR.ConnectionStatus.AuthenticationFailed))
            {
                throw new InvalidSessionException(CommonResources.STE_SESSION_INVALID);
            }

            // The comparison ignores case, so "ab12…" matches "AB12…". If the session has no
            // client certificate, ?. gives null and Equals returns false, so the thumbprint
            // exception is thrown.
            if ((string.IsNullOrWhiteSpace(certificateThumbprint256))
                || (certificateThumbprint256.Equals(session.ClientCertificate?.GetCertificateThumbprintSha256(), StringComparison.InvariantCultureIgnoreCase) == false))
            {
                throw new InvalidCertificateThumbprintException(CommonResources.STE_INVALID_CERTIFICATE_THUMBPRINT);
            }

            return _slaveEnrollmentBusiness.UpdateSlaveCertificate(slaveId, session.ClientCertificate);
        }

        public PinnedCertificate GetSlavePinnedCertificate(string slaveId)
        {
            return _slaveEnrollmentBusiness.GetPinnedCertificate(slaveId);
        }

        public IEnumerable<DiagnosticAlert> GetDiagnosticAlerts(IEnumerable<Common.Diagnostics.DiagnosticType> diagnosticTypes = null)
        {
            return _diagnosticAlertBusiness.GetDiagnosticAlerts(diagnosticTypes);
        }

        public void SaveGusCertificateThumbprint(string thumbprint)
        {
            _updaterServiceParameters.SaveCertificateThumbprint(thumbprint);
        }

        /// <summary>
        /// Combines the master address from the slave business with the password initialization
        /// type worked out by GetPasswordInitializationType.
        /// </summary>
        public GusInitialization GetGusInitialization()
        {
            return new GusInitialization(_slaveBusiness.GetMasterAddress(), GetPasswordInitializationType());
        }

        /// <summary>
        /// Each of these setters passes a mutation lambda to SetSlave for the given id. The list
        /// setters assign the passed list itself, replacing the slave's collection rather than
        /// merging into it.
        /// </summary>
        public void SetSlaveGusState(string gusId, GusState gusState)
        {
            _masterBusiness.SetSlave(gusId, slave => slave.State = gusState);
        }

        public void SetSlaveProducts(string gusId, List<Product> products)
        {
            _masterBusiness.SetSlave(gusId, slave => slave.Products = products);
        }

        public void SetSlaveUpdates(string gusId, List<Update> updates)
        {
            _masterBusiness.SetSlave(gusId, slave => slave.Updates = updates);
        }

        /// <summary>
        /// Update results complete an async callback held by the master business. No slave record
        /// is changed here.
        /// </summary>
        public void SetSlaveUpdateResults(AsyncCallback<InstallationRequests> updateResults)
        {
            _masterBusiness.TrySetAsyncCallbackResult(updateResults);
        }

        public void SetSlaveAlerts(string gusId, List<Alert> alerts)
        {
            _masterBusiness.SetSlave(gusId, slave => slave.Alerts = alerts);
        }

        /// <summary>
        /// Runs only while the service is Idle and does not change the state. After triggering the
        /// throttled core action, it starts five report and firmware tasks without awaiting them,
        /// so their failures are not seen here. Any other state only logs that the refresh was
        /// skipped.
        /// </summary>
        public void ExecuteBackgroundActions()
        {
            if (ServiceState == UpdateServiceState.Idle)
            {
                _throttlerExecuteCoreBackgroundAction.Trigger();

                Task.Run(() => _recommendedFirmwareService.UpdateRecommendedFirmware());
                Task.Run(() => _inventoryReportService.SendInventoryReport());
                Task.Run(() => _machineReportService.SendMachineReport());
                Task.Run(() => _diagnosticReportService.SendDiagnosticsReport());
                Task.Run(() => _archiverStatsReportService.SendArchiverStatsReport());
            }
            else
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SYSTEM_REFRESH_NOT_EXECUTED, ServiceState);
            }
        }

        /// <summary>
        /// Disposes any existing proxy first, so repeated calls do not leave two connections with
        /// duplicate handlers. Returns true only after the new proxy has been started. A null
        /// master address, meaning no master is known, returns false. So does any exception, which
        /// is logged.
        /// </summary>
        public bool TryInitializeMasterSignalR()
        {
            try
            {
                TryDisposeMasterSignalR();

                string masterAddress = _slaveBusiness.GetMasterAddress();
                if (masterAddress != null)
                {
                    _logger.TraceInformation("Initiating connection to Master %%(MasterAddress=" + masterAddress + ")%%");

                    var signalRProxyOptions = new MasterSignalRProxyOptions
                    {
                        MasterAddress = masterAddress,
                        GusId = _updaterServiceParameters.UniqueIdentifier,
                        ClientCertificate = GusCertificateHelper.TryGetGusCertificate(_updaterServiceParameters.CertificateThumbprint)
                    };

                    _masterSignalRProxy = _masterSignalRProxyFactory.GetMasterSignalRProxy(signalRProxyOptions);
                    // Handlers are attached before Start, so connection and message events raised
                    // while starting are not missed.
                    _masterSignalRProxy.OnConnected += MasterSignalRProxyOnConnectedEvent;
                    _masterSignalRProxy.ExecuteMessageEvent += MasterSignalRProxyOnExecuteMessageEvent;
                    _masterSignalRProxy.Start();
                    return true;
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_INITIALIZE_MAIN_SIGNALR_CONNECTION);
            }

            return false;
        }

        public bool AreSlavesInTransitionOrDefault()
        {
            return _masterBusiness.AreSlavesInTransitionOrDefault();
        }

        public IEnumerable<SlaveTransition> GetServersTransitionOrDefault()
        {
            return _masterBusiness.GetServersTransitionOrDefault();
        }

        public IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault()
        {
            return _masterBusiness.GetWorkstationsTransitionOrDefault();
        }

        public bool IsPreviouslyEnrolledOrDefault(string gusId)
        {
            return _masterBusiness.IsPreviouslyEnrolledOrDefault(gusId);
        }

        public IEnumerable<Update> GetCachedUpdates(Func<Update, bool> selector = null)
        {
            return _updateBusiness.GetUpdates(selector);
        }

        /// <summary>
        /// Checks the request, confirms the gpack exists, requires Idle, marks the service busy and
        /// starts the download in the background. It returns the request id at once, before the
        /// download finishes.
        /// </summary>
        public Guid QueueDownloadRequest(AppDownloadRequest appDownloadRequest)
        {
            // A null request and a request with a null Download both give ArgumentNullException.
            if (appDownloadRequest?.Download == null)
            {
                throw new ArgumentNullException(nameof(appDownloadRequest));
            }
            
            int gpackId = appDownloadRequest.Download.Id;
            // ?. handles a null result from GetGpacks. SingleOrDefault throws if more than one
            // gpack comes back for the id.
            var gpack = GetGpacks(new List<int> { gpackId })?.SingleOrDefault();
            if (gpack == null)
            {
                throw new KeyNotFoundException($"Gpack {gpackId} not found");
            }

            // The gpack lookup runs before this check, so an unknown id gives KeyNotFoundException
            // even while the service is busy. A known id while busy gives
            // InvalidOperationException.
            if (ServiceState != UpdateServiceState.Idle)
            {
                throw new InvalidOperationException("Unable to process the request because the service is busy");
            }

            Guid appId = appDownloadRequest.AppId;
            ServiceState = UpdateServiceState.DownloadOnlyInProgress;

            try
            {
                // Name, type, URL and size all come from the stored gpack. Only the Id is taken
                // from the caller's Download.
                var downloadRequest = new Modules.Download.Business.Models.AppDownloadRequest
                {
                    Download = new Modules.Download.Business.Models.Download
                    {
                        Id = gpack.GpackId,
                        Name = gpack.Name,
                        Type = _mappingHelper.Map<GpackType, Modules.Download.Business.Models.GpackType>(gpack.GpackType),
                        DownloadUrl = gpack.DownloadUrl,
                        FileSize = gpack.FileSize
                    },
                    AppId = appId
                };

                // The task is not awaited. The returned id is what callers pass to
                // GetDownloadRequest or GetDownloadFilePath to follow progress.
                Task.Run(async () =>
                {
                    try
                    {
                        _logger.TraceInformation($"Starting api download request... (Id={downloadRequest.Id}, GpackId={downloadRequest.Download.Id}, AppId={appId})");
                        _webHubWrapper.SendNotification(string.Format(CommonResources.STE_MESSAGE_STARTING_DOWNLOAD_FOR_UPDATE, gpack.Name), NotificationSeverity.Information);
                        await _downloadService.DownloadAsync(downloadRequest);
                        _logger.TraceInformation($"Api download request completed. (Id={downloadRequest.Id}, GpackId={downloadRequest.Download.Id}, AppId={appId})");
                    }
                    catch (Exception exception)
                    {
                        _logger.TraceError(exception, $"An error occured while processing api download request. (GpackId={gpackId}, AppId={appId})");
                    }
                    finally
                    {
                        // Resets to Idle whether the download succeeded or failed, so a failed
                        // download does not leave the service busy.
                        ServiceState = UpdateServiceState.Idle;
                    }
                });

                return downloadRequest.Id;
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, $"An error occured while processing api download request. (GpackId={gpackId}, AppId={appId})");
                // Reached if building the request or starting the task throws. The state is reset
                // before rethrowing, because the background finally never runs in that case.
                ServiceState = UpdateServiceState.Idle;
                throw;
            }
        }

        public DownloadRequest GetDownloadRequest(Guid id)
        {
            var downloadRequest = _downloadService.GetDownloadRequest(id);
            return _mappingHelper.Map<Modules.Download.Business.Models.DownloadRequest, DownloadRequest>(downloadRequest);
        }

        /// <summary>
        /// Returns a path only when the request exists, its status is Completed and its result is
        /// Success. A pending, failed or unknown request gives null.
        /// </summary>
        public string GetDownloadFilePath(Guid downloadRequestId)
        {
            var downloadRequest = _downloadService.GetDownloadRequest(downloadRequestId);

            if (downloadRequest != null
                && downloadRequest.State.Status == Modules.Download.Business.Models.DownloadStatus.Completed
                && downloadRequest.State.Result == Modules.Download.Business.Models.DownloadResult.Success)
            {
                return GetGpackFilePathOrDefault(downloadRequest.Download.DownloadUrl);
            }

            return null;
        }

        public string GetGusMachineName()
        {
            return _masterBusiness.GetGusMachineName();
        }

        /// <summary>
        /// A RecruitmentException keeps its own code and message in the GenericException, with no
        /// inner exception. Any other exception becomes InternalException with the original kept as
        /// the inner exception.
        /// </summary>
        public void Recruit(RecruitmentRequest recruitmentRequest)
        {
            try
            {
                _masterBusiness.Recruit(recruitmentRequest);
            }
            catch (TelroTo.Business.Model.Exceptions.RecruitmentException ex)
            {
                var error = new Error<int>((int)ex.Error.ErrorCode, ex.Error.Message);
                throw new GenericException(error, error.Message, null);
            }
            catch (Exception ex)
            {
                throw new GenericException(new Error<int>((int)GenericErrorCode.InternalException, ex.Message), ex.Message, ex);
            }
        }

        public void Recruit(MasterRecruitmentRequest masterRecruitmentRequest)
        {
            DomainUserCredentials domainUserCredentials = masterRecruitmentRequest.RecruitmentRequest.DomainUserCredentials;
            // The admin check runs outside the try block. Its InvalidDomainUserCredentials error
            // is therefore not rewrapped as InternalException, and no recruitment is attempted
            // when it fails.
            if (IsUserAdminOrDefault(domainUserCredentials.Username, domainUserCredentials.Password) == false)
            {
                throw new GenericException(new Error<int>((int)GenericErrorCode.InvalidDomainUserCredentials, 
                    CommonResources.STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE), 
                    CommonResources.STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE, null);
            }

            try
            {
                _slaveBusiness.Recruit(masterRecruitmentRequest);
                // Runs only after recruitment succeeds, because it reads the master address from
                // the slave business. Its false result is ignored, so recruitment counts as
                // successful even if the connection does not start.
                TryInitializeMasterSignalR();
            }
            catch (TelroTo.Business.Model.Exceptions.RecruitmentException ex)
            {
                var error = new Error<int>((int)ex.Error.ErrorCode, ex.Error.Message);
                throw new GenericException(error, error.Message, null);
            }
            catch (Exception ex)
            {
                throw new GenericException(new Error<int>((int)GenericErrorCode.InternalException, ex.Message), ex.Message, ex);
            }
        }

        public Task<IEnumerable<CertificateResult>> GetCertificates(CertificatesRequest certificatesRequest)
        {
            return _masterBusiness.GetCertificates(certificatesRequest);
        }

        public IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(Func<CompatibilityAlert, bool> selector = null)
        {
            return _updateBusiness.GetCompatibilityAlerts(selector);
        }

        public Business.Model.ProductReleases.ProductRelease GetProductRelease(Guid productId, Version version)
        {
            return _productBusiness.GetProductRelease(productId, version);
        }

        public IEnumerable<Update> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool refresh = false)
        {
            return _updateBusiness.GetValidUpdates(products, compatibilityProducts, refresh);
        }

        /// <summary>
        /// The token is reset only after VerifySystemId returns. If verification throws, the reset
        /// does not happen.
        /// </summary>
        public void VerifySystem()
        {
            _masterBusiness.VerifySystemId();
            _authenticationService.ResetOnlineAuthenticationToken();
        }

        public SystemVerificationResult GetSystemVerificationResult()
        {
            return _masterBusiness.GetSystemVerificationResult();
        }

        public IEnumerable<Gpack> GetGpacks(IEnumerable<int> gpackIds)
        {
            return _gpackBusiness.GetGpacksOrDefault(gpackIds);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, and the steps after the await
        /// finish later. An exception from any step is not returned to the caller. The Idle check
        /// runs once at the start, and the state is not changed while the steps run.
        /// </summary>
        internal async void RefreshSystemInformation()
        {
            if (ServiceState == UpdateServiceState.Idle)
            {
                TrySetScRestPassword();
                await RefreshSecurityCenterSystemInfoAsync();
                RefreshLicense();
                _settingBusiness.TryFixGusShortcut();
                RefreshDiagnostics();
            }
            else
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SYSTEM_REFRESH_NOT_EXECUTED, ServiceState);
            }
        }

        internal void CompleteDownload(GpackItems items, bool install, bool autoUpdate)
        {
            // Handles downloads that are not installed. It records the download request, raises
            // download-only completion, returns to Idle, and moves every Downloading update
            // request to Downloaded. With install false during InstallationInProgress, nothing in
            // this method runs.
            if (ServiceState != UpdateServiceState.InstallationInProgress && install == false)
            {
                _installationBusiness.CreateDownloadRequest(items, autoUpdate);
                InvokeDownloadOnlyCompleted();
                ServiceState = UpdateServiceState.Idle;
                _updateRequestManager.UpdateMultiple(x => x.State.Status == UpdateRequestStatus.Downloading,
                    request => request.State = new UpdateRequestState(UpdateRequestStatus.Downloaded));
            }

            // With install true, only this branch runs, whatever the state. IsRebootRequired is
            // called before installing, and its return value is not used here.
            if (install)
            {
                IsRebootRequired();
                InstallItems(items, autoUpdate);
            }
        }

        internal void SetServiceState(UpdateServiceState state)
        {
            ServiceState = state;
        }

        /// <summary>
        /// Failures are logged with their own message and reported as false instead of being
        /// thrown.
        /// </summary>
        private bool TrySetServiceInformation()
        {
            try
            {
                _serviceInformationManager.Set();
                return true;
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, exception.Message);
            }

            return false;
        }

        /// <summary>
        /// A null or empty URL gives null. Otherwise the last URL segment is placed in the shared
        /// folder: for a URL ending in /files/pack.gpack and folder C:\Gpacks, the result is
        /// C:\Gpacks\pack.gpack.
        /// </summary>
        private string GetGpackFilePathOrDefault(string gpackItemDownloadUrl)
        {
            if (string.IsNullOrEmpty(gpackItemDownloadUrl))
            {
                return null;
            }

            return System.IO.Path.Combine(_updaterServiceParameters.SharedGpackFolderPath, System.IO.Path.GetFileName(gpackItemDownloadUrl));
        }

        /// <summary>
        /// Returns None when no password initialization is needed. Otherwise the type depends on
        /// the server role: a master gets PasswordFromSc, a slave NewPasswordFromMaster, a
        /// standalone server NewPassword, and any other role None.
        /// </summary>
        private GusInitializationType GetPasswordInitializationType()
        {
            if (PasswordInitializationRequired() == false)
            {
                return GusInitializationType.None;
            }

            switch (GetGusType())
            {
                case GusType.Master:
                    return GusInitializationType.PasswordFromSc;
                case GusType.Slave:
                    return GusInitializationType.NewPasswordFromMaster;
                case GusType.Standalone:
                    return GusInitializationType.NewPassword;
                default:
                    return GusInitializationType.None;
            }
        }
    }
}
