/*
 * Drives the update service's startup and exposes its settings, product, installation and
 * main/slave configuration operations, mostly by handing calls to business objects and module
 * services held in fields. Initialize must run before Start. It builds the static AutoMapper
 * configuration, loads configuration, resolves module services from the Unity container and
 * prepares products, installation and service state; Start then loads modules and runs startup
 * operations. Each startup step has its own try/catch, so a failing step is logged and the later
 * steps still run. ServiceState and _updaterServiceParameters are shared by the installation,
 * state-broadcast and main/slave paths, and slave update requests are validated here before being
 * sent on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using AutoMapper;
using Unity;
using TelroTo.Business.Constants;
using TelroTo.Business.Model;
using TelroTo.Business.Model.AutoMapper;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Model.SignalR;
using ServiceUser = TelroTo.Business.Model.MasterMessages.ServiceUser;
using TelroTo.Common;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;
using TelroTo.Core.Models;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Services;
using TelroTo.Modules.RecommendedFirmware.Services;
using TelroTo.Modules.SystemReporting.Services;
using Constants = TelroTo.Common.Constants;

namespace TelroTo.Core
{
    /// <summary>
    /// The main class for the TelroTo.
    /// </summary>
    public partial class UpdateServiceBehavior : IUpdateServiceBehavior
    {
        /// <summary>
        /// Resumes interrupted work. A pending installation takes priority, and the early return
        /// means no download is resumed in that case. Otherwise only the first update request still
        /// marked Downloading is examined, and at most one of its download requests is resumed.
        /// </summary>
        internal void HandlePendingOperations()
        {
            if (_installationBusiness.HasPendingInstallation)
            {
                // State is set before resuming so that anything reading ServiceState during the
                // resumed installation already sees Installing.
                ServiceState = UpdateServiceState.Installing;
                _installationBusiness.ResumeInstallation();
                return;
            }

            var downloadingUpdateRequests = _updateRequestManager.GetMultiple(x => x.State.Status == UpdateRequestStatus.Downloading);
            var updateRequest = downloadingUpdateRequests?.FirstOrDefault();

            if (updateRequest != null)
            {
                var downloadOperations = updateRequest.Operations.OfType<DownloadOperation>();

                // Matches a download request whose Id equals the RequestId of one of this update's
                // download operations and that is itself still Downloading; operations without a
                // RequestId never match.
                var downloadRequest = _downloadService.GetDownloadRequests(x => downloadOperations.Any(y => y.RequestId.HasValue && y.RequestId.Value == x.Id && x.State.Status == DownloadStatus.Downloading))?.FirstOrDefault();
                if (downloadRequest != null)
                {
                    ResumeDownload(downloadRequest);
                }
            }
        }

        /// <summary>
        /// Check if disk space is available for specified update file.
        /// </summary>
        /// <returns>True if there is enough disk space to download file locally, False either.</returns>
        public bool HasDiskSpace(string fileUrl)
        {
            // The gpack size check is done by the download service, so this needs
            // _downloadService, which Initialize assigns only when modules exist.
            return _downloadService.HasAvailableDiskSpaceForGpack(fileUrl);
        }

        /// <summary>
        /// Determine if local GUS currently has internet.
        /// </summary>
        /// <returns>Returns false if there is no proxy configured nor a successful proxy communication test. Returns true otherwise.</returns>
        public bool HasInternet()
        {
            return _settingBusiness.HasInternet();
        }

        /// <summary>
        /// Runs every startup step in a fixed order, each guarded separately, and sets the state to
        /// Initialized even when steps failed, so callers cannot tell from the state alone whether
        /// initialization fully succeeded.
        /// </summary>
        public void Initialize()
        {
            SetApplicationState(ApplicationState.Initializing);

            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_LOADING_CONFIGURATION);

                // The mapper is first reset and configured with only the serialization profile so
                // that LoadConfiguration can use mappings before module profiles exist.
                Mapper.Reset();

                Mapper.Initialize(c =>
                {
                    c.AddProfile<SerializationAutoMapperProfile>();
                });

                // If LoadConfiguration throws, StartTimers is skipped because both share this try
                // block.
                LoadConfiguration();

                StartTimers();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_LOADING_CONFIGURATION);
            }

            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_INITIALIZING_MODULES);

                // Module services are resolved only after InitializeModules, since the container
                // gets them from the modules; when the module list is empty these service fields
                // are not assigned here.
                if (_modules.Any())
                {
                    InitializeModules();

                    _authenticationService = _container.Resolve<IAuthenticationService>();
                    _downloadService = _container.Resolve<IDownloadService>();
                    // Subscribing here ties download progress events to this instance; the handler
                    // is attached once per Initialize call.
                    _downloadService.DownloadRequestProgresssChanged += OnDownloadServiceDownloadRequestProgressChanged;
                    _recommendedFirmwareService = _container.Resolve<IRecommendedFirmwareService>();
                    _diagnosticReportService = _container.Resolve<IDiagnosticReportService>();
                    _inventoryReportService = _container.Resolve<IInventoryReportService>();
                    _machineReportService = _container.Resolve<IMachineReportService>();
                    _archiverStatsReportService = _container.Resolve<IArchiverStatsReportService>();
                }
                else
                {
                    _logger.TraceInformation("No module found");
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_INITIALIZING_MODULES);
            }
            try
            {
                // Second mapper pass: after modules have registered their Profile instances in the
                // container, the mapper is rebuilt with the serialization profile plus every
                // resolved profile type. Resetting first discards the earlier single-profile
                // setup.
                var profileTypes = _container.ResolveAll<Profile>().Select(x => x.GetType()).ToList();

                Mapper.Reset();
                Mapper.Initialize(c =>
                {
                    c.AddProfile<SerializationAutoMapperProfile>();
                    foreach (var profileType in profileTypes)
                    {
                        c.AddProfile(profileType);
                    }
                });
            }
            catch (Exception e)
            {
                var errorMessage = "Failed to initialize Mapper profiles";
                _logger.TraceError(e, errorMessage);
            }

            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_CONFIGURING_LOGS);

                ConfigureLogs();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_CONFIGURING_LOGS);
            }

            try
            {
                _logger.TraceInformation("Configuring product releases");

                // Product releases are refreshed before products, and both before installation and
                // service state are initialized, matching the order of these guarded blocks.
                _productBusiness.RefreshProductReleases();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while configuring product releases");
            }

            try
            {
                _logger.TraceInformation("Configuring products");

                _productBusiness.RefreshProducts();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while configuring products");
            }

            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_INITIALIZING_INSTALLATION);

                _installationBusiness.Initialize();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_INITIALIZING_INSTALLATION);
            }

            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_INITIALIZING_SERVICE_STATE);

                InitializeServiceState();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_INITIALIZING_SERVICE_STATE);
            }

            try
            {
                _logger.TraceInformation("Completing initialization");

                // These final three calls share one try block, so an exception in
                // TrySetGusAsMaster skips the internet checker settings and identifier creation.
                TrySetGusAsMaster();
                CreateInternetCheckerSettingsIfNeeded();
                CreateUniqueIdentifierIfNeeded();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while completing initialization");
            }

            SetApplicationState(ApplicationState.Initialized);
        }

        /// <summary>
        /// Loads modules, then runs startup operations; each step's failure is logged and the state
        /// still ends at Started.
        /// </summary>
        public void Start()
        {
            SetApplicationState(ApplicationState.Starting);

            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_LOADING_MODULES);

                if (_modules.Any())
                {
                    LoadModules();
                }
                else
                {
                    _logger.TraceInformation("No module found");
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_LOADING_MODULES);
            }


            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_RUNNING_STARTUP_OPERATIONS);

                RunStartupOperations();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_RUNNING_STARTUP_OPERATIONS);
            }

            SetApplicationState(ApplicationState.Started);
        }

        /// <summary>
        /// With autoUpdate, filtering happens before the emptiness check, so a filter that leaves
        /// no items leads straight to CompleteInstallation instead of an install. A null Items list
        /// is treated the same as an empty one.
        /// </summary>
        public void InstallItems(GpackItems items, bool autoUpdate = false)
        {
            if (autoUpdate)
            {
                FilterGpackItemsForAutoUpdate(items);
            }

            if (items.Items != null && items.Items.Any())
            {
                // The returned task is not awaited, so InstallItems returns while installation
                // continues.
                InstallItemsAsync(items, autoUpdate);
            }
            else
            {
                CompleteInstallation();
            }
        }

        /// <summary>
        /// Install a list of gpack items asynchronously.
        /// </summary>
        /// <param name="items">The collection of items to be installed</param>
        /// <returns>Current task.</returns>
        public Task InstallItemsAsync(GpackItems items, bool autoUpdate = false)
        {
            // ServiceState is set to Installing and the items are extracted synchronously before
            // the installation task is started and returned; an extraction exception therefore
            // surfaces to the caller directly, not through the task.
            ServiceState = UpdateServiceState.Installing;

            _gpackBusiness.ExtractItems(items);

            return _installationBusiness.Install(items, autoUpdate);
        }

        /// <summary>
        /// Gets the current application settings
        /// </summary>
        /// <returns></returns>
        public Settings GetSettings()
        {
            return _settingBusiness.GetSettings();
        }

        /// <summary>
        /// Save the setting to the configuration
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public Settings SaveSettings(Settings settings)
        {
            return _settingBusiness.SaveSettings(settings);
        }

        /// <summary>
        /// Gets the service user if configured.
        /// </summary>
        /// <returns></returns>
        public ServiceUser GetServiceUser()
        {
            return _settingBusiness.GetServiceUser();
        }

        /// <summary>
        /// Save the specified information into the application service user.
        /// </summary>
        /// <param name="serviceUser"></param>
        /// <returns></returns>
        public ServiceUser SaveServiceUser(NewServiceUser serviceUser)
        {
            return _settingBusiness.SaveServiceUser(serviceUser);
        }

        /// <summary>
        /// Delete the currently configured service user and set to the windows service user.
        /// </summary>
        /// <returns></returns>
        public bool DeleteServiceUser()
        {
            return _settingBusiness.DeleteServiceUser();
        }

        /// <summary>
        /// Gets all local discovered products and all known remote ones.
        /// </summary>
        /// <returns>A list of all products information.</returns>
        public IEnumerable<Product> GetProducts(Func<Product, bool> selector)
        {
            return _productBusiness.GetProducts(selector);
        }

        public Product GetProduct(Guid id)
        {
            return _productBusiness.GetProduct(id);
        }

        /// <summary>
        /// Is gpackItem an update which can be installed on restart, if UpdaterService is paused?
        /// </summary>
        public bool IsAutomaticInstallationAllowed(GpackItem gpackItem)
        {
            // Returns true when the item type is in the mandatory type list, or when it is a
            // plugin or extension whose product id is in the mandatory generic product list; every
            // other item returns false.
            if (MandatoryUpdates.GpackItemTypes.Contains(gpackItem.Type))
            {
                return true;
            }

            if (gpackItem.Type == GpackItemType.PluginOrExtension && MandatoryUpdates.GenericProductIds.Contains(gpackItem.ProductId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determine if connexion tests should be performed in background or only within check for updates.
        /// </summary>
        /// <returns>True if check for update test suite should be performed, False if it should not.</returns>
        public bool IsBackgroundCheckDisabled()
        {
            return _settingBusiness.IsBackgroundCheckDisabled();
        }

        /// <summary>
        /// Get ForceDisableBackgroundCheck value
        /// </summary>
        /// <returns>True if the background checker is forcefully disabled, false otherwise.</returns>
        public bool GetForceDisableBackgroundCheck()
        {
            return _settingBusiness.GetForceDisableBackgroundCheck();
        }

        /// <summary>
        /// Check if CheckForUpdate is allowed. Checks by status of the test suite of diagnostics or by time interval.
        /// </summary>
        /// <param name="token">Request token.</param>
        /// <returns>True if it is possible to perform a local or remote check for updates, False if it is not.</returns>
        public bool IsCheckForUpdateTokenValid(string token)
        {
            // A null or empty token is rejected and logged here without consulting the settings
            // business.
            if (string.IsNullOrEmpty(token))
            {
                _logger.TraceError(CommonResources.STE_FAILED_CHECK_FOR_UPDATES);

                return false;
            }

            return _settingBusiness.IsCheckForUpdatesAllowed(token);
        }

        public bool IsGpackDownloaded(string downloadUrl, string downloadName)
        {
            // True only when the download service has a record for this exact URL and name pair.
            return (_downloadService.GetDownload(downloadUrl, downloadName) != null);
        }

        /// <summary>
        /// Check if service can communicate with only local GUSs.
        /// </summary>
        public bool IsLocalMachineOnly()
        {
            return _settingBusiness.IsLocalMachineOnly();
        }

        /// <summary>
        /// Check if password initialization is required.
        /// </summary>
        public bool PasswordInitializationRequired()
        {
            // Inverts the settings check: true means no password has been set yet.
            return !_settingBusiness.IsPasswordInitialized();
        }

        /// <summary>
        /// Change password.
        /// </summary>
        /// <param name="changePassword">Current and new password.</param>
        public void ChangeGusPassword(ChangePassword changePassword)
        {
            // Builds the internal PasswordChange from the request. The repeat field is filled with
            // NewPassword itself, so a repeat check in the overload always matches. Failures are
            // logged as warnings and rethrown with throw, which keeps the original stack trace.
            try
            {
                var passwordchange = new PasswordChange
                {
                    CurrentPassword = changePassword.CurrentPassword,
                    NewPassword = changePassword.NewPassword,
                    NewPasswordRepeat = changePassword.NewPassword
                };


                ChangeGusPassword(passwordchange);
            }
            catch (Exception ex)
            {
                _logger.TraceWarning(ex, "Failed to change GUS password");
                throw;
            }        
        }

        /// <summary>
        /// Returns the endpoint and certificate data that clients should use for the main GUS, or
        /// null when this GUS type is not handled or the needed data is missing.
        /// </summary>
        public MasterGusEndpoints GetMasterGusEndpoints(Uri requestUri)
        {
            var gusType = GetGusType();

            switch (gusType)
            {
                case GusType.MainGus:
                    {
                        Uri endpoint = null;
                        if (!Uri.TryCreate($"{requestUri.Scheme}://{requestUri.Host}:{requestUri.Port}/", UriKind.Absolute, out endpoint))
                        {
                            return null;
                        }

                        // Without a configured certificate thumbprint no endpoint is returned. If
                        // the store lookup fails, the result is still returned with null
                        // thumbprint and certificate fields.
                        var crtThumbprint = _updaterServiceParameters?.CertificateThumbprint;
                        if (string.IsNullOrWhiteSpace(crtThumbprint))
                        {
                            return null;
                        }

                        var serverCertificate = CertificateHelper.TryGetCertificateFromStore(StoreLocation.LocalMachine, crtThumbprint);

                        var result = new MasterGusEndpoints
                        {
                            Endpoints = new[] { endpoint },
                            ThumbprintSha256 = serverCertificate?.GetCertificateThumbprintSha256(),
                            ServerCertificate = serverCertificate?.RawData,
                        };

                        return result;
                    }
                case GusType.LegacyMasterGus:
                case GusType.Slave:
                    {
                        if (string.IsNullOrWhiteSpace(_updaterServiceParameters?.MasterGus?.Address))
                        {
                            return null;
                        }

                        Uri endpoint = null;
                        if (!Uri.TryCreate($"{Uri.UriSchemeHttps}://{_updaterServiceParameters.MasterGus.Address}:{4595}/", UriKind.Absolute, out endpoint))
                        {
                            return null;
                        }

                        var certificateSubjectName = $"{endpoint.Host}:{endpoint.Port}";
                        var serverCertificate = TryGetServerCertificate(certificateSubjectName);

                        var result = new MasterGusEndpoints
                        {
                            Endpoints = new[] { endpoint },
                            ThumbprintSha256 = serverCertificate?.GetCertificateThumbprintSha256(),
                            ServerCertificate = serverCertificate?.RawData,
                        };

                        return result;
                    }
                default:
                    return null;
            }
        }

        #region Forced update

        public void ValidateAllCredentials(Dictionary<int, string> errors)
        {
            _masterBusiness.ValidateAllCredentials(errors);
        }

        /// <summary>
        /// Sends products to clients, and also makes the older products call when the main context
        /// reports API version 0. A null MasterContext makes the comparison false, so the legacy
        /// call is skipped.
        /// </summary>
        public void RaiseProducts()
        {
            InvokeSendProducts();
            if (_legacyHubWrapper.MasterContext?.ApiVersion == 0)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_INVOKING_OLD_PRODUCTS_CALL);
                InvokeGetLocalProductsAndUpdates();
            }
        }

        /// <summary>
        /// Asynchronously update the local products state and broadcast the new data to all clients.
        /// </summary>
        public void RaiseGusState()
        {
            // Same pattern as RaiseProducts: the current state is always sent, and the legacy
            // service-state call is added only for API version 0.
            InvokeSendGusState(GetGusState());
            if (_legacyHubWrapper.MasterContext?.ApiVersion == 0)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_INVOKING_OLD_SERVICE_STATE_CALL);
                InvokeServiceStateRequested(ServiceState);
            }
        }

        /// <summary>
        /// Get the local GUS state.
        /// </summary>
        /// <returns>The GUS state.</returns>
        public GusState GetGusState()
        {
            // A missing update service product is logged as an error, but a GusState is still
            // returned with a null Version.
            var updateServiceVersion = _productBusiness.GetProduct(Constants.ProductIds.LorleTro)?.Version;

            if (updateServiceVersion == null)
            {
                _logger.TraceError("*************** Lantedor Update Service is not installed on this machine. ***************");
            }

            return new GusState
            {
                UpdateState = ServiceState,
                Version = updateServiceVersion
            };
        }

        public GusVersionComparison GetGusVersionComparison(Version slaveVersion)
        {
            return _masterBusiness.GetGusVersionComparison(slaveVersion);
        }

        /// <summary>
        /// Triggered by slave GUS or local SC/ACA product to update local GUS if needed.
        /// </summary>
        public void LocalGusUpdateRequired()
        {
            // Checks for updates and, if any are for the update service itself or the self
            // updater, downloads and installs just those. A failed check is logged and ends the
            // call without installing anything.
            IEnumerable<Update> updates = null;

            try
            {
                updates = CheckForUpdate(false, null);
            }
            catch (Exception e)
            {
                _logger.TraceError(e,"An error occured while getting available updates.");
                return;
            }

            // Only mandatory updates for now.
            var mandatoryGusUpdates = updates.Where(x => x.Type == UpdateType.LorleTro || x.Type == UpdateType.LantedorSelfUpdater);
            if (!mandatoryGusUpdates.Any())
            {
                return;
            }

            DownloadAndInstall(mandatoryGusUpdates, true, false);
        }

        /// <summary>
        /// Obtain additional information that must be filled by end user,
        /// before being able to update.
        /// </summary>
        /// <param name="selectedProducts"></param>
        /// <returns>List of information needed to continue the update.</returns>
        public IEnumerable<GpackItem> RequireAdditionalInformation(IEnumerable<ProductUpdateInformation> selectedProducts)
        {
            // Maps the selected products to their updates, then to installable gpack items, and
            // asks the installation business which of those still need user-supplied information.
            var selectedProductIds = selectedProducts.Select(x => x.Id).ToList();
            var updates = _updateBusiness.GetSelectedUpdates(selectedProductIds, true);

            var gpackItems = _gpackBusiness.GetInstallableGpackItems(updates);
            return _installationBusiness.RequireAdditionalInformation(gpackItems);
        }

        /// <summary>
        /// Set configuration of master GUS.
        /// </summary>
        /// <param name="configuration">Configuration for master GUS.</param>
        /// <returns>Validation results.</returns>
        public Dictionary<int, string> SetConfiguration(GusConfiguration configuration)
        {
            // The main GUS setting is captured before saving because SetConfiguration may replace
            // it, and the before and after values decide below whether to reconnect.
            var previousMasterGus = _updaterServiceParameters.MasterGus;

            var result = _settingBusiness.SetConfiguration(configuration, ServiceState);

            var newMasterGus = _updaterServiceParameters.MasterGus;

            //Manage Service Configuration
            if (GetGusType() == GusType.MainGus)
            {
                // The result of the directory change is passed to ChangeServerAdminPort, so the
                // directory must be handled before the port. All steps add their validation
                // messages to the same result dictionary.
                var changeSecurityCenterDirectory = _masterBusiness.ChangeSecurityCenterDirectory(configuration.SecurityCenterDirectory, result);

                if (configuration.SecurityCenterCredentials != null &&
                    configuration.SecurityCenterCredentials.ModifyServerAdminPassword)

                {
                    _masterBusiness.SetServerAdminPassword(configuration.SecurityCenterCredentials.ServerAdminPassword, result);
                }

                // Not awaited; the system info refresh continues in the background while the
                // remaining settings are applied.
                RefreshSecurityCenterSystemInfoAsync();

                _masterBusiness.ChangeServerAdminPort(configuration.ServerAdminPort, changeSecurityCenterDirectory, result);

                _masterBusiness.SetIsScGusIntegrationDisabled(configuration.IsScGusIntegrationDisabled);

                _masterBusiness.SetUseMainAsProxy(configuration.UseMainAsProxy);

                _masterBusiness.SetServerAddresses(configuration.ServerAddresses);

                // Renotify the legacy URLs to the slaves
                _masterHubWrapper.SetSlaveConfiguration(_settingBusiness.GetSlaveConfiguration());
            }
            else
            {
                // Reconnects only when a main address appears where there was none, or when it
                // changes, compared ignoring case: "Srv" to "srv" does not reconnect, and clearing
                // the address does nothing here.
                if (string.IsNullOrWhiteSpace(previousMasterGus?.Address))
                {
                    if (!string.IsNullOrWhiteSpace(newMasterGus?.Address))
                    {
                        TryInitializeMasterConnection();
                    }
                }
                else if (!string.IsNullOrWhiteSpace(previousMasterGus?.Address))
                {
                    if (!string.IsNullOrWhiteSpace(newMasterGus?.Address))
                    {
                        if (!previousMasterGus.Address.Equals(newMasterGus.Address, StringComparison.InvariantCultureIgnoreCase))
                        {
                            TryInitializeMasterConnection();
                        }
                    }
                }

                // Rereads the parameters after any connection attempt; if the stored address now
                // differs, ignoring case, from the one the save produced, validation error 13 is
                // added to the result.
                var masterGus = _updaterServiceParameters.MasterGus;
                if (!string.IsNullOrWhiteSpace(masterGus?.Address))
                {
                    if (!string.IsNullOrWhiteSpace(newMasterGus?.Address))
                    {
                        if (!masterGus.Address.Equals(newMasterGus.Address, StringComparison.InvariantCultureIgnoreCase))
                        {
                            result.Add(13, CommonResources.STE_ERROR_INVALID_MAIN_GUSS_ADDRESS_A_NEW_ADDRESS_HAS_BEEN_FOUND);
                        }
                    }
                }
            }

            // The proxy diagnostic is refreshed on a background task after every configuration
            // save, and the result is returned without waiting for it.
            Task.Run(() => _diagnosticBusiness.RefreshProxyConfiguredAndWorkingDiagnostic());

            return result;
        }

        public bool ValidateCurrentPassword(string currentPassword)
        {
            return _settingBusiness.IsPasswordValid(currentPassword);
        }

        public async Task<InstallationRequests> GetSlaveUpdateResultsAsync(string uniqueIdentifier)
        {
            return await _masterBusiness.GetSlaveUpdateResultsAsync(uniqueIdentifier);
        }

        public void UpdateSecurityCenterAdditionalInformation(Dictionary<string, string> additionalInformation)
        {
            _installationBusiness.SetAdditionalInformation(additionalInformation);
            _settingBusiness.ManageAdditionalInformation(additionalInformation);
        }

        /// <summary>
        /// Validates the whole request before anything is sent, throwing InvalidOperationException
        /// on the first problem. The local GUS is looked up among the slaves by its own unique
        /// identifier, and if it has a pending update service update, no slave may be updated.
        /// </summary>
        public void UpdateSlaveProducts(SlavesUpdateInformation slavesUpdateInformation)
        {
            var legacyMasterGus = _masterBusiness.GetSlave(_updaterServiceParameters.UniqueIdentifier);

            var needToUpdateGus = legacyMasterGus?.Updates?.FirstOrDefault(x => x.Type == UpdateType.LorleTro);

            if (needToUpdateGus != null)
            {
                _logger.TraceWarning(CommonResources.STE_MASTER_GUS_UPDATE_REQUIRED);
                throw new InvalidOperationException(CommonResources.STE_MASTER_GUS_UPDATE_REQUIRED);
            }

            foreach (var slave in slavesUpdateInformation.SlaveProductUpdateInformations)
            {
                var gus = _masterBusiness.GetSlave(slave.Id);
                if (gus == null)
                {
                    throw new InvalidOperationException(CommonResources.STE_FAILURE_INVALID_GUS_SELECTED);
                }

                // A slave with a pending update service update must select it, and only it. For
                // example, a selection of {LorleTro, PluginOrExtension} fails the count check with
                // 1 and throws the "update GUS first" error.
                if (gus.Updates.Any(x => x.Type == UpdateType.LorleTro))
                {
                    if (!slave.ProductUpdateInformations.ProductUpdateInformation.Any(x => x.Type == GpackItemType.LorleTro))
                    {
                        throw new InvalidOperationException(CommonResources.STE_FAILURE_MANDATORY_GUS_UPDATE_NOT_SELECTED);
                    }

                    if (slave.ProductUpdateInformations.ProductUpdateInformation.Count(x => !(x.Type == GpackItemType.LorleTro)) > 0)
                    {
                        throw new InvalidOperationException(CommonResources.STE_FAILURE_GUS_UPDATE_FIRST);
                    }
                }
            }

            // Installer options are added only after every slave passed validation, and the update
            // is then dispatched on a background task, so dispatch errors do not reach this
            // caller.
            AddInstallerOptions(slavesUpdateInformation);

            Task.Run(() => _masterHubWrapper.Update(slavesUpdateInformation));
        }

        private void AddInstallerOptions(SlavesUpdateInformation slavesUpdateInformation)
        {
            AddEnableGusIntegrationInstallerOption(slavesUpdateInformation);
        }

        private void AddEnableGusIntegrationInstallerOption(SlavesUpdateInformation slavesUpdateInformation)
        {
            try
            {
                // The installer option is the inverse of the stored disabled flag, written as
                // "True" or "False" by bool.ToString. Any exception is logged and the update
                // continues without the option.
                var enableGusIntegrationValue = !_masterGusParameters.IsScGusIntegrationDisabled;
                slavesUpdateInformation.MasterAdditionalInformation.Add("ENABLE_GUS_INTEGRATION", enableGusIntegrationValue.ToString());
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Failed to add the EnableGusIntegration option for Security Center installation");
            }
        }

        internal Task RefreshSecurityCenterSystemInfoAsync()
        {
            _logger.TraceInformation(CommonResources.STE_LOG_REFRESHING_SYSTEM_ID_AND_COLLECTION);
            // A snapshot is taken before the refresh so the continuation can compare old and new
            // system information when deciding whether to refresh the online token.
            var previousSystemInformation = _settingBusiness.GetSecurityCenterSystemInfo();

            // ContinueWith with default options runs whether the refresh task succeeded or failed,
            // so the continuation reads whatever system information is stored afterwards.
            return _settingBusiness.RefreshSystemInformation().ContinueWith(t =>
            {
                var systemInformation = _settingBusiness.GetSecurityCenterSystemInfo();
                _logger.TraceInformation(CommonResources.STE_LOG_COLLECTION_POLICY_VALUE, systemInformation.CollectionPolicy);

                // Only makes sense for Security Center.
                RefreshOnlineTokenIfNeeded(previousSystemInformation, systemInformation);
            });
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions. Nothing is
        /// refreshed when DisableLicenseRefresh is set.
        /// </summary>
        public async void RefreshLicense()
        {
            if (!_updaterServiceParameters.DisableLicenseRefresh)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_REFRESHING_LICENSE);

                await _settingBusiness.RefreshLicense();
            }
        }

        #endregion
    }
}
