using TelroTo.Common.Scc.InstalledFeatures;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Force.DeepCloner;
using TelroTo.Business.Configurations;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Helpers;
using TelroTo.Business.Installers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Attributes;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Logging.Extensions;
using TelroTo.Common.Resources;
using ValidationResult = TelroTo.Business.Model.AsyncResults.InstallationValidationResult;
using System.Collections.Concurrent;

namespace TelroTo.Business
{
    /// <summary>
    /// Installation business is used to install an item if the computer needs rebooting.  It handles the persistence,
    /// reboot and resume of the installation.
    /// </summary>
    public class InstallationBusiness : IInstallationBusiness
    {
        private readonly IGpackItemInstallerManager _gpackItemInstallerManager;
        private readonly IGpackItemProgressManager _gpackItemProgressManager;
        private readonly IGpackItemsJanitor _gpackItemsJanitor;
        private readonly IInstallationInformationJanitor _installationInformationJanitor;
        private readonly ILoggerHelper _logger;
        private readonly IProcessManager _processManager;
        private readonly IRegistryManager _registryManager;
        private readonly ISecurityCenterConfigurationManager _securityCenterConfigurationManager;
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;
        private readonly IInstallationRequestSerializer _serializer;
        private readonly IServiceManager _serviceManager;
        private readonly IDataObfuscator _dataObfuscator;
        private readonly IInstalledSoftwareManager _installedSoftwareManager;
        private readonly IUpdaterServiceConfigurationManager _updaterServiceConfigurationManager;
        internal InstallationRequest InstallationRequest = null;
        private InstallationRequests _installationResults = null;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;

    
        /// <summary>
        /// Public Constructor to instantiate the Installation Business
        /// </summary>
        /// <param name="dataObfuscator">Tool used to hide sensitive data from logs</param>
        public InstallationBusiness(IGpackItemInstallerManager itemInstallerManager, IGpackItemProgressManager itemProgressManager, IProcessManager processManager,
                                    IRegistryManager registryManager, IInstallationRequestSerializer installationRequestSerializer,
                                    IGpackItemsJanitor gpackItemsJanitor, IServiceManager serviceManager,
                                    ISecurityCenterConfigurationManager securityCenterConfigurationManager, IUpdateWebServiceFactory updateWebServiceFactory,
                                    IUpdaterServiceParameters parameters, ILogHelperFactory logHelperFactory, IDataObfuscator dataObfuscator,
                                    IInstalledSoftwareManager installedSoftwareManager, IInstallationInformationJanitor installationInformationJanitor,
                                    IUpdaterServiceConfigurationManager updaterServiceConfigurationManager)
        {
            _gpackItemInstallerManager = itemInstallerManager;
            _gpackItemProgressManager = itemProgressManager;
            _processManager = processManager;
            _registryManager = registryManager;
            _serializer = installationRequestSerializer;
            _gpackItemsJanitor = gpackItemsJanitor;
            _serviceManager = serviceManager;
            _securityCenterConfigurationManager = securityCenterConfigurationManager;
            _updateWebServiceFactory = updateWebServiceFactory;
            _updaterServiceParameters = parameters;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(InstallationBusiness));
            _dataObfuscator = dataObfuscator ?? new DataObfuscator();
            _installedSoftwareManager = installedSoftwareManager;
            _installationInformationJanitor = installationInformationJanitor;
            _updaterServiceConfigurationManager = updaterServiceConfigurationManager;

            // The subscriptions last for the lifetime of both objects, because the handlers are
            // never removed.
            _gpackItemProgressManager.GpackItemProgressChanged += OnGpackItemProgressChanged;
            _gpackItemProgressManager.InstallationCompleted += OnInstallationCompleted;
            _gpackItemProgressManager.UpdaterServiceInstallationRequested += OnUpdaterServiceInstallationRequested;
            _gpackItemInstallerManager.SecurityCenterActivation += OnSecurityCenterActivationRequested;
            _gpackItemInstallerManager.RefreshSystemId += OnRefreshSystemIdRequested;
            _gpackItemInstallerManager.InstallationNeedsReboot += OnInstallationNeedsReboot;
            _gpackItemInstallerManager.FixGusShortcut += OnFixGusShortcutRequested;
        }

        /// <summary>
        /// Property indicating there are pending installation.
        /// </summary>
        public bool HasPendingInstallation
        {
            get { return InstallationRequest != null; }
        }

        /// <summary>
        /// Event fired when the progress of installing a GpackItem has changed
        /// </summary>
        public event EventHandler<ItemInstallationProgressArgs> GpackItemProgressChanged;

        /// <summary>
        /// Event fired when the local installation has completed.
        /// </summary>
        public event EventHandler<InstallationCompletedEventArgs> InstallationCompleted;

        /// <summary>
        /// Event fired when received information to activate Security Center.
        /// </summary>
        public event EventHandler<SecurityCenterActivationArgs> SecurityCenterActivation;

        /// <summary>
        /// Event fired when a refresh of the system ID has been requested.
        /// </summary>
        public event EventHandler<EventArgs> RefreshSystemId;

        /// <summary>
        /// Event fired when an installation needs the machine to reboot.
        /// </summary>
        public event EventHandler<EventArgs> InstallationNeedsReboot;

        /// <summary>
        /// Event fired when a Gus shorcut needs to be fixed.
        /// </summary>
        public event EventHandler<EventArgs> FixGusShortcut;

        /// <summary>
        /// Event fired when Lantedor Update Service is about to restart
        /// </summary>
        public event EventHandler ServiceRestarting;

        private void OnInstallationCompleted(object sender, InstallationCompletedEventArgs args)
        {
            InstallationCompleted?.Invoke(sender, args);
        }

        /// <summary>
        /// This event is used to gather installation progress and persist any pertinent information.
        /// </summary>
        private void OnGpackItemProgressChanged(object sender, ItemInstallationProgressArgs eventArgs)
        {
            // Items are matched by Hash. Every change is persisted immediately so progress
            // survives a reboot. This assumes InstallationRequest is set while progress events
            // arrive; a null request would throw here.
            var installationItem = InstallationRequest.Items.Items.FirstOrDefault(x => x.Hash == eventArgs.ItemProgress.GpackItem.Hash);
            if (installationItem != null)
            {
                installationItem.InstallationState = eventArgs.ItemProgress.Progress;
                installationItem.Validations = eventArgs.ItemProgress.ValidationResults;
                // The reboot count is copied so that it persists across restarts together with the
                // state.
                installationItem.NumberOfRebootsDuringInstallation = eventArgs.ItemProgress.GpackItem.NumberOfRebootsDuringInstallation;
                _serializer.PersistInstallationRequest(InstallationRequest);
            }

            GpackItemProgressChanged?.Invoke(sender, eventArgs);
        }

        private void OnUpdaterServiceInstallationRequested(object sender, GpackItemProgressArgs eventArgs)
        {
            NotifyAboutToRestartService();

            // Listeners are notified first because a successful self-update stops this service.
            bool success = ProcessSelfUpdate(eventArgs);
            _logger.TraceInformation(success ? CommonResources.STE_LOG_STATING_SELF_UPDATER : CommonResources.STE_LOG_FAILED_START_SELF_UPDATER);

            if (!success)
            {
                // Throwing here faults the running install task, so its continuation marks the
                // remaining items failed.
                throw new ApplicationFailedException(CommonResources.STE_FAILURE_INSTALLATION_FAILED);
            }
        }

        private void OnSecurityCenterActivationRequested(object sender, SecurityCenterActivationArgs eventArgs)
        {
            SecurityCenterActivation?.Invoke(this, eventArgs);
        }

        private void OnRefreshSystemIdRequested(object sender, EventArgs eventArgs)
        {
            RefreshSystemId?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// This event is fired when an installation needs to reboot the machine.
        /// </summary>
        private void OnInstallationNeedsReboot(object sender, EventArgs args)
        {
            InstallationNeedsReboot?.Invoke(this, args);
        }

        /// <summary>
        /// This event is fired when GUS shortcut needs to be fixed.
        /// </summary>
        private void OnFixGusShortcutRequested(object sender, EventArgs args)
        {
            FixGusShortcut?.Invoke(this, args);
        }

        /// <summary>
        /// Returns a copy of the current installation request.
        /// </summary>
        /// <returns>Returns the Installation Request</returns>
        public InstallationRequest GetInstallationRequest()
        {
            var installationRequest = InstallationRequest;
            // A deep copy is returned so that callers cannot change the persisted request.
            return installationRequest == null ? null : installationRequest.DeepClone();
        }

        /// <summary>
        /// This method is used to clean up all the persisted data related to the installation request.
        /// </summary>
        public void CompleteInstallation()
        {
            // Each cleanup stage has its own try block so that a failure in one stage does not
            // stop the later stages.
            try
            {
                // We only clean up the items that where selected for installation
                _gpackItemsJanitor.DeleteItems(InstallationRequest.Items);
                _gpackItemsJanitor.CleanupExtractFolders();
                // We clean-up Lantedor and online folders everytime an install completes.
                // This will fix issues where leftover files interfere with future installations.
                _gpackItemsJanitor.CleanupLantedorGpackFolders();
                _gpackItemsJanitor.CleanupOnlineGpackFolders();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DELETE_GPACK);
            }

            try
            {
                _installationInformationJanitor.DeleteItems();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DELETE_INSTALLATION_INFORMATION);
            }

            try
            {
                // Results must be recorded before the request file is deleted. If recording
                // throws, the file is kept, so the request can be loaded again on the next start.
                UpdateInstallationResults();
                _serializer.DeleteInstallationRequestFile();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_UPDATE_INSTALLATION_RESULT);
            }

            try
            {
                _gpackItemProgressManager.ClearProgress();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_CLEAR_INSTALLATION_PROGRESS);
            }

            _logger.TraceInformation(CommonResources.STE_INSTALLATION_OF_ALL_ITEMS_COMPLETED);
        }

        /// <summary>
        /// This method is used to initialize the Installation Business. Invoke after constructing the business to fetch all pertinent persisted information.
        /// </summary>
        public void Initialize()
        {
            LoadInstallationRequest();
        }

        /// <summary>
        /// This method initiates the installation of the specified items. 
        /// This method also registers the specified items with the Progress Manager to track the progress of the installation.
        /// </summary>
        /// <param name="items">GpackItems to install</param>
        public Task Install(GpackItems items, bool autoUpdate = false)
        {
            // We don't support any asynchronous way to wait for an installation to complete.
            // Since we don't offer anyway to specify a timeout, throw a timeout exception after 6 hours of installation.
            return Task.Factory.StartNew(() =>
            {
                _gpackItemsJanitor.CleanupLantedorGpackFolders();
                // The request is created and assigned before any item installs, because progress
                // events look items up in it.
                InstallationRequest = _serializer.CreateInstallationRequest(items, autoUpdate, null);
                // Extract version numbers from update tool
                ApplicationProductItem updateToolItem = items.GetUpdaterServiceItem();
                if (updateToolItem != null)
                {
                    // The update tool version is persisted before installing. After the
                    // self-update this lets ContinueInstallationFromSelfUpdate compare it with the
                    // version in the registry.
                    InstallationRequest.UpdateToolVersion = updateToolItem.Version.ToString();
                    _serializer.PersistInstallationRequest(InstallationRequest);
                    // The stored service credentials are passed on so that the reinstalled updater
                    // service keeps the same service account.
                    _updaterServiceConfigurationManager.SetAdditionnalInformation(GetUpdaterServiceAdditionalInformation());
                }
                _gpackItemProgressManager.RegisterItemsForProgress(items, autoUpdate);
                _gpackItemInstallerManager.InstallItems(items);
            }
            ).WithTimeout(TimeSpan.FromHours(6)).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // Only faults are handled here. A successful run completes through the
                    // progress manager's InstallationCompleted event.
                    ConcludeFailedInstallation(t.Exception, items);
                    OnInstallationCompleted(this, new InstallationCompletedEventArgs(autoUpdate, false));
                }
            }
            );
        }

        /// <summary>
        /// This method is used to check whether one of the items pre-requisites are required additional information.
		/// It is used in case of an AutoUpdate where the service user account must be propagated to new services, like Directory.
        /// </summary>
        /// <param name="items">List of selected GpackItems</param>
        /// <returns>List of GpackItems requiring additional information</returns>
        public List<GpackItem> RequireAdditionalInformation(GpackItems items)
        {
            return _gpackItemInstallerManager.RequireAdditionnalInformation(items).Where(FilterServerOnly).ToList();
        }

        /// <summary>
        /// This method is used to continue from a persisted request. It will resume and complete the item is currently being installed
        /// and install the remaining pending items.
        /// </summary>
        public Task ResumeInstallation()
        {
            // We don't support any asynchronous way to wait for an installation to complete.
            // Since we don't offer anyway to specify a timeout, throw a timeout exception after 6 hours of installation.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // Nothing was persisted, so there is nothing to resume. The task completes
                    // without raising InstallationCompleted.
                    if (InstallationRequest?.Items == null)
                    {
                        return;
                    }

                    // Items must be registered with the progress manager again after a restart
                    // before any progress changes are made to them.
                    _gpackItemProgressManager.RegisterItemsForProgress(InstallationRequest.Items, InstallationRequest.AutoUpdate);
                    GpackItems itemsToInstall;
                    // The first item still marked Installing or NeedReboot is the one that was
                    // interrupted.
                    var reinstalledItem = InstallationRequest.Items.Items.FirstOrDefault(x => x.InstallationState == InstallationProgress.Installing || x.InstallationState == InstallationProgress.NeedReboot); // Init script is still 'NeedReboot'
                    if (reinstalledItem != null && reinstalledItem.Type == GpackItemType.SelfupdaterItem)
                    {
                        itemsToInstall = ContinueInstallationFromSelfUpdate();
                    }
                    else
                    {
                        itemsToInstall = ContinueInstallationFromReboot(reinstalledItem);
                    }

                    // A null result means the resume is stopping, either for another reboot or
                    // because the self-update failed.
                    if (itemsToInstall == null)
                    {
                        return;
                    }

                    if (itemsToInstall.Items.Any())
                    {
                        _logger.TraceInformation(CommonResources.STE_LOG_CONTINUE_INSTALLATION, itemsToInstall.Items.Count);
                        _gpackItemInstallerManager.InstallItems(itemsToInstall);
                    }
                }
                catch (Exception e)
                {
                    _logger.TraceError(e, CommonResources.STE_LOG_FAILED_RESUME_INSTALLATION);
                    throw;
                }
            }
            ).WithTimeout(TimeSpan.FromHours(6)).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // Log each exception
                    t.Exception.LogInnerExceptions(_logger);
                    // The continuation can run after CompleteInstallation has cleared the request.
                    // In that case it only logs.
                    if (InstallationRequest != null)
                    {
                        var items = InstallationRequest?.Items ?? new GpackItems();
                        bool autoUpdate = InstallationRequest?.AutoUpdate ?? false;
                        ConcludeFailedInstallation(t.Exception, items);
                        OnInstallationCompleted(this, new InstallationCompletedEventArgs(autoUpdate, false));
                    }
                }
            }
            );
        }

        /// <summary>
        /// Sets SecurityCenter additional information for installation.
        /// </summary>
        public void SetAdditionalInformation(Dictionary<string, string> additionalInformation)
        {
            _securityCenterConfigurationManager.SetAdditionnalInformation(additionalInformation);
        }

        /// <summary>
        /// Retrieves the list of items installed from the InstallationRequest XML.
        /// </summary>
        public List<GpackItem> GetItemsFromInstallationRequest()
        {
            try
            {
                return InstallationRequest?.Items?.Items;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_FET_ITEMS_INSTALLATION_REQUEST);
                return null;
            }
        }

        /// <summary>
        /// Gets the latest installation results.
        /// </summary>
        public InstallationRequests GetLatestInstallationResults()
        {
            try
            {
                LoadInstallationResults();
                _installationResults.Sort();
                return _installationResults;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_GET_LATEST_INSTALLATION_RESULTS);
                return null;
            }
        }

        /// <summary>
        /// This method creates a download request that can be reused by the Update Service offline.
        /// </summary>
        /// <param name="items">Items to download</param>
        /// <param name="autoUpdate">Is this request triggered by an auto update</param>
        public void CreateDownloadRequest(GpackItems items, bool autoUpdate)
        {
            InstallationRequest = _serializer.CreateInstallationRequest(items, autoUpdate, null);
            InstallationRequest.IsDownloadOnly = true;
            // In a download-only request, items whose preparation failed are marked Failed and all
            // others Completed. HasInstallationSucceeded treats download-only requests with their
            // own rules.
            if (InstallationRequest?.Items?.Items != null)
            {
                foreach (var item in InstallationRequest.Items.Items)
                {
                    var progress = item.PreparationFailed ? InstallationProgress.Failed : InstallationProgress.Completed;
                    item.InstallationState = progress;
                }
            }
            // Extract version numbers from update tool
            ApplicationProductItem updateToolItem = items.GetUpdaterServiceItem();
            if (updateToolItem != null)
            {
                InstallationRequest.UpdateToolVersion = updateToolItem.Version.ToString();
                _serializer.PersistInstallationRequest(InstallationRequest);
            }
            UpdateInstallationResults();
            // The request is recorded as a result immediately. No download-only request stays
            // pending, so HasPendingInstallation is false afterwards.
            _serializer.DeleteInstallationRequestFile();
        }

        /// <summary>
        /// Determines if an SC installation has been successful
        /// </summary>
        public bool IsSecurityCenterInstallationSuccessful()
        {
            // GetItemsFromInstallationRequest may return null, which would throw here. With no
            // matching items, All returns true.
            return GetItemsFromInstallationRequest()
                .Where(item =>
                    item.Type == GpackItemType.SecurityCenterServerItem ||
                    item.Type == GpackItemType.GtapFullItem ||
                    item.Type == GpackItemType.GtapLprItem
                )
                .All(item => item.InstallationState == InstallationProgress.Completed);
        }

        /// <summary>
        /// If an item was not installed since it requires a reboot, 
        /// and the reboot was not successful adjust the installation state to Failed/Installing as needed.
        /// </summary>
        public void AdjustInstallationStateWhenRebootFailed()
        {
            // Only the first item flagged as needing a reboot is adjusted.
            var itemToAdjust = InstallationRequest?.Items?.Items?.FirstOrDefault(x => x.InstallationNeedsReboot);
            if (itemToAdjust == null)
            {
                return;
            }
            if (itemToAdjust.Type == GpackItemType.WindowsUpdate)
            {
                itemToAdjust.AddDetail(CommonResources.STE_REQUIRE_REBOOT_WINDOWS_UPDATES);
                _logger.TraceWarning(CommonResources.STE_LOG_WINDOWS_UPDATE_INSTALLATION_REQUIRE_REBOOT, itemToAdjust.Name);
                _gpackItemProgressManager.ChangeGpackItemProgressStatus(itemToAdjust, InstallationProgress.Installing);
                return;
            }
            itemToAdjust.AddDetail(CommonResources.STE_REBOOT_REQUIRED);
            _logger.TraceWarning(CommonResources.STE_LOG_INSTALLATION_FAILED_RESTART_TIMED_OUT, itemToAdjust.Name);
            _gpackItemProgressManager.ChangeGpackItemProgressStatus(itemToAdjust, InstallationProgress.Failed);
        }

        /// <summary>
        /// Handles a failure when installing SC.
        /// </summary>
        public void HandleScInstallationFailure(InstallationErrorCode errorCode)
        {
            // Only MigrationRequired is handled. All other error codes are ignored.
            if (errorCode != InstallationErrorCode.MigrationRequired)
            {
                return;
            }

            try
            {
                _logger.TraceInformation(CommonResources.STE_SC_INSTALLATION_ERROR, CommonResources.STE_SC_INSTALLATION_ERROR_LPR_NOT_SUPPORTED);

                FailInstallingScItem();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_HANDLE_SC_INSTALLATION_ERROR);
            }
        }

        /// <summary>
        /// Determines if a certain installation contains the failure related to GUS not being compatible with API.
        /// </summary>
        public bool DoesPreviousInstallationContainGusWithApiVersionZero()
        {
            try
            {
                var installationResults = GetLatestInstallationResults();

                if (installationResults?.InstallationRequestsList == null ||
                    !installationResults.InstallationRequestsList.Any())
                {
                    return false;
                }

                // We're only interested in latest installation where we check for GUS installation
                var latestResult = installationResults.InstallationRequestsList[0];
                var updateServiceItem = (latestResult?.Items?.Items?
                    .FirstOrDefault(x => x.Type == GpackItemType.SelfupdaterItem));
                if (updateServiceItem != null)
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_LATEST_GUS_INSTALLATION_RESULT_RETRIEVED);

                    // Version 0 is in 2.1.654.1 and lower
                    return (updateServiceItem.InstalledVersion != null &&
                        updateServiceItem.InstalledVersion <= new Version("2.1.654.1"));
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_TO_RETRIEVE_LATEST_GUS_INSTALLATION_RESULT);
            }
            return false;
        }

        /// <summary>
        /// Determines if an installation has been successful
        /// </summary>
        public bool HasInstallationSucceeded(InstallationRequest installationRequest)
        {
            // If there are items, they all need to be installed successfully for the installation to be successful.
            // If the installation was for download only, there should be only pending items left.
            return installationRequest.Items == null ||
                (!installationRequest.IsDownloadOnly &&
                    installationRequest.Items.Items.All(item => item.InstallationState == InstallationProgress.Completed)) ||
                (installationRequest.IsDownloadOnly &&
                    installationRequest.Items.Items.All(item => item.InstallationState == InstallationProgress.Completed ||
                                                   item.InstallationState == InstallationProgress.Pending));
        }

        /// <summary>
        /// Determines if the self update can proceed.
        /// </summary>
        public bool CanSelfUpdateProceed(IEnumerable<Update> updates)
        {
            var installationResults = GetLatestInstallationResults();

            if (installationResults?.InstallationRequestsList == null ||
                !installationResults.InstallationRequestsList.Any())
            {
                return true;
            }

            // Retry should be set to at least 1 minute, a setting of 0 means its disabled
            if (_updaterServiceParameters.RetrySelfUpdateDelayMinutes is 0)
            {
                return true;
            }

            // Check if the GUS version from the software bundle has failed installation before
            var installingGusVersion = GetGusVersionToInstall(updates);
            // Without a GUS update in this bundle there is no version to compare against earlier
            // failures.
            if (installingGusVersion is null)
            {
                return true;
            }

            // Check if enough time has passed since the latest installation
            var latestInstallation = installationResults.InstallationRequestsList.FirstOrDefault();
            if (latestInstallation is null)
            {
                return true;
            }

            // Timestamp is compared with local time (DateTime.Now), so it must have been recorded
            // in local time as well or the elapsed minutes will be offset.
            if (DateTime.Now.Subtract(latestInstallation.Timestamp).TotalMinutes >= _updaterServiceParameters.RetrySelfUpdateDelayMinutes)
            {
                return true;
            }

            // Only the three most recent results are examined, newest first after Sort in
            // GetLatestInstallationResults. The update is refused only when all three failed for
            // this same version and the last attempt is younger than RetrySelfUpdateDelayMinutes.
            // For example, with a delay of 60, three failures and a last attempt 20 minutes ago,
            // this returns false; at 60 minutes the time check above already returned true.
            int failureCount = 0;
            for (int i = 0; i < 3 && i < installationResults.InstallationRequestsList.Count; i++)
            {
                if (IsGusItemFailedForSameVersion(installationResults.InstallationRequestsList[i].Items, installingGusVersion))
                {
                    failureCount++;
                }
            }

            // Cancel the update after 3 failures
            return failureCount != 3;
        }

        /// <summary>
        /// Checks if the specified items include a self updater update that failed for the specified version
        /// </summary>
        /// <param name="items">items</param>
        /// <param name="gusVersion">gusVersion</param>
        internal static bool IsGusItemFailedForSameVersion(GpackItems items, Version gusVersion)
        {
            // A failure counts only when an AutoUpdateFull or SelfupdaterItem has exactly this
            // version and ended Failed. Other item types never count.
            return items.Items.Any(x =>
            {
                if (x.Type == GpackItemType.AutoUpdateFull ||
                    x.Type == GpackItemType.SelfupdaterItem)
                {
                    if (x.Version == gusVersion)
                    {
                        return x.InstallationState == InstallationProgress.Failed;
                    }
                }

                return false;
            });
        }

        /// <summary>
        /// Retrieves the binaries and version that will install at the end of the inital installation
        /// </summary>
        internal static Version GetGusVersionToInstall(IEnumerable<Update> updates)
        {
            var queriedUpdates = updates.ToList();

            // One of the update should be a GUS binary
            var updateBinaries = queriedUpdates.SingleOrDefault(x => x.Type == UpdateType.UpdateServiceFullBinaries);
            var updateInstaller = queriedUpdates.SingleOrDefault(x => x.Type == UpdateType.UpdateServiceInstaller);

            // Favor getting the version from binaries
            var gusVersion = updateBinaries?.Version;
            // The binaries version is used when present. The installer version is the fallback,
            // and the result is null when neither exists.
            gusVersion ??= updateInstaller?.Version;

            return gusVersion;
        }

        /// <summary>
        /// Sets the SC installation state as failed.
        /// </summary>
        internal void FailInstallingScItem()
        {
            if (InstallationRequest?.Items == null)
            {
                return;
            }

            var installingScItem = InstallationRequest.Items.Items.FirstOrDefault(
                                                                 item => (item.Type == GpackItemType.SecurityCenterServerItem &&
                                                                          item.InstallationState == InstallationProgress.Installing));

            if (installingScItem == null)
            {
                return;
            }
            installingScItem.AddDetail(CommonResources.STE_SC_INSTALLATION_ERROR_LPR_NOT_SUPPORTED);
            _gpackItemProgressManager.ChangeGpackItemProgressStatus(installingScItem, InstallationProgress.Failed);
        }

        /// <summary>
        /// Build the list of UpdateTool item hashes to filter based on the order of the self updater item if any.
        /// </summary>
        /// <param name="updateToolProductItem">Update Tool Product Item</param>
        /// <param name="selfUpdaterProductItem">Self Updater Product Item</param>
        /// <returns>List of items to filter</returns>
        internal static List<string> RetrieveUpdateToolItemHashesToFilter(ApplicationProductItem updateToolProductItem, ApplicationProductItem selfUpdaterProductItem)
        {
            var listOfItemsToFilter = new List<string>();
            if (updateToolProductItem == null)
            {
                // No update tool item means no items installed!
                return listOfItemsToFilter;
            }
            listOfItemsToFilter.Add(updateToolProductItem.Hash);
            if (selfUpdaterProductItem != null)
            {
                // The self updater is skipped as well only when it is ordered before the update
                // tool, which means it has already been handled by the self-update.
                if (selfUpdaterProductItem.Order < updateToolProductItem.Order)
                {
                    listOfItemsToFilter.Add(selfUpdaterProductItem.Hash);
                }
            }
            return listOfItemsToFilter;
        }

        /// <summary>
        /// Set the progress of the items following the self-updater item in case of installation failure.
        /// </summary>
        /// <param name="items">All the GPack items.</param>
        /// <param name="itemOrder">Self-updater item order</param>
        /// <param name="progress">Installation progress of the followin items</param>
        /// <param name="validationResult">Installation Validation result</param>
        internal void SetFollowingItemsProgress(GpackItems items, int itemOrder, InstallationProgress progress, InstallationValidations validationResult = null, string progressDetail = null)
        {
            if (items?.Items == null)
            {
                return;
            }
            // Order is strictly greater, so the item at itemOrder itself keeps its state.
            foreach (var item in items.Items.Where(item => item.Order > itemOrder))
            {
                item.AddDetail(progressDetail);
                _gpackItemProgressManager.ChangeGpackItemProgressStatus(item, progress, validationResult);
            }
        }

        /// <summary>
        /// Set the progress of not installed items if the installation is failed.
        /// </summary>
        /// <param name="items">All the GPack items.</param>
        /// <param name="progress">Installation progress</param>
        /// <param name="validationResult">Installation Validation result</param>
        internal void SetNotInstalledItemsProgress(GpackItems items, InstallationProgress progress, InstallationValidations validationResult = null)
        {
            // Only Installing or Pending items are changed. Items that already completed or failed
            // keep their state.
            foreach (GpackItem item in items.Items.Where(item => item.InstallationState == InstallationProgress.Installing ||
                                                                 item.InstallationState == InstallationProgress.Pending))
            {
                _gpackItemProgressManager.ChangeGpackItemProgressStatus(item, progress, validationResult);
            }
        }

        /// <summary>
        /// Log the details of items that are in an installing or pending state.
        /// </summary>
        /// <param name="items">All the GPack items.</param>
        internal void LogFailedStepDetails(GpackItems items)
        {
            foreach (GpackItem item in items.Items.Where(item => item.InstallationState == InstallationProgress.Installing ||
                                                                 item.InstallationState == InstallationProgress.Pending))
            {
                item.AddDetail(null, "Installation:FAILED Unexpected error.", GusErrorCode.InstallationUnexpectedError);
            }
        }

        /// <summary>
        /// Set the progress of the SelfUpdater software based on the installation of the UpdateTool.
        /// </summary>
        /// <param name="items">All the GPack items.</param>
        /// <param name="updateToolOrder">Update Tool order</param>
        /// <param name="updateToolInstallationResult">Result of the Update Tool installation</param>
        /// <return> Return the self updater product item</return>
        internal ApplicationProductItem SetSelfUpdaterInstallationProgress(GpackItems items, int updateToolOrder, bool updateToolInstallationResult)
        {
            var selfUpdaterProductItem = items.GetItemsByType(GpackItemType.AutoUpdateFull).FirstOrDefault() as ApplicationProductItem;
            if (selfUpdaterProductItem == null)
            {
                return null;
            }

            InstallationProgress progress;
            // An auto-update item ordered after the update tool becomes Pending when the tool
            // installed and Failed when it did not. An item ordered before it is considered
            // Completed.
            if (selfUpdaterProductItem.Order > updateToolOrder)
            {
                progress = updateToolInstallationResult ? InstallationProgress.Pending : InstallationProgress.Failed;
            }
            else
            {
                progress = InstallationProgress.Completed;
            }
            _gpackItemProgressManager.ChangeGpackItemProgressStatus(selfUpdaterProductItem, progress);

            return selfUpdaterProductItem;
        }

        /// <summary>
        /// Waits for the Updater process to be closed.
        /// </summary>
        /// <returns>Returns True if successfully exited, returns False if a timeout.</returns>
        internal bool WaitForSelfUpdater()
        {
            // Waits at most 60000 ms (one minute). A timeout is only logged by the caller, which
            // then treats the resume as failed.
            return _processManager.WaitForProcessToExit("Lantedor.AutoUpdate", 60000);
        }

        /// <summary>
        /// Build the list of GpackItems to install based on the list of items to filter and the hash of the items.
        /// </summary>
        /// <param name="itemsIdToFilter">Array of Hash idendifying the items to filter</param>
        /// <param name="items">Complete list of items to install</param>
        private static List<GpackItem> FilterItems(string[] itemsIdToFilter, GpackItems items)
        {
            var itemToInstall = new List<GpackItem>();
            if (items?.Items == null)
            {
                return itemToInstall;
            }
            foreach (var item in items.Items)
            {
                if (itemsIdToFilter.Contains(item.Hash) == false)
                {
                    itemToInstall.Add(item);
                }
            }

            return itemToInstall;
        }

        /// <summary>
        /// Build the list of GPack items to install based on the order of the GUS update product item.
        /// </summary>
        /// <param name="items">List of items to install</param>
        /// <param name="updateToolProductItem">Update Tool Producti tem</param>
        /// <param name="selfUpdaterProductItem">Self Updater Product Item</param>
        private GpackItems FilterUpdateToolItems(GpackItems items, ApplicationProductItem updateToolProductItem, ApplicationProductItem selfUpdaterProductItem)
        {
            var listOfItemsToFilter = RetrieveUpdateToolItemHashesToFilter(updateToolProductItem, selfUpdaterProductItem);

            return new GpackItems
            {
                Items = FilterItems(listOfItemsToFilter.ToArray(), items)
            };
        }

        /// <summary>
        /// Builds the argument to be passed to the self-updater
        /// </summary>
        private string BuildArguments(
            string installerPath, string installerArgs, string executablePath, string processName,
            string applicationName)
        {
            var args = new SelfUpdaterArguments
            {
                InstallerLocation = installerPath,
                InstallerArguments = installerArgs,
                ExecutablePath = executablePath,
                ApplicationName = applicationName,
                ServiceName = processName
            };
            return args.CreateArguments();
        }

        /// <summary>
        /// This method is used to resume the installation of GpackItems that were interrupted due to a reboot. 
        /// It resumes and completes the installation interrupted installation.
        /// </summary>
        /// <param name="installingItem"> The item that made the machine restart</param>
        /// <returns>GpackItems that have not been installed</returns>
        internal GpackItems ContinueInstallationFromReboot(GpackItem installingItem)
        {
            // If there's no installing or NeedReboot item (like with Directory certificates), we can simply return
            if (installingItem == null)
            {
                return GetRemainingItemsToInstall();
            }

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_CONTINUING_INSTALLATION_OF_ITEM, installingItem.Name, installingItem.Version));

            // When we were installing the current item, a message to reboot was sent instead of completing the installation of the item properly.
            // Due to slow boot issues, validate if the installation was actually successful before sending the request to install again.
            if (_gpackItemInstallerManager.IsInstallationCompleted(installingItem))
            {
                _logger.TraceInformation(CommonResources.STE_LOG_RESUME_INSTALLATION_VALIDATION);
                installingItem.InstallationNeedsReboot = false;
                installingItem.AddDetail(null, "Installation:Installation completed after restart.");
                _gpackItemInstallerManager.ManageInstallationCompletion(installingItem, InstallationProgress.Completed);
                // ManageInstallationCompletion can still mark the item Failed. Items whose
                // prerequisite is this item then fail with it.
                if (installingItem.InstallationState == InstallationProgress.Failed)
                {
                    SetChildrenItemsProgress(InstallationRequest?.Items, installingItem, InstallationProgress.Failed);
                }
                return GetRemainingItemsToInstall();
            }

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_RESUMING_INSTALLATION_ITEM, installingItem.Name));
            installingItem.AddDetail(null, "Installation:Restarting installation after restart.");

            // Items are installed synchronously here, so the state can be read right after the
            // call.
            _gpackItemInstallerManager.InstallItems(new GpackItems { Items = new List<GpackItem> { installingItem } });
            if (installingItem.InstallationState == InstallationProgress.Failed)
            {
                SetChildrenItemsProgress(InstallationRequest?.Items, installingItem, InstallationProgress.Failed);
            }
            else if (installingItem.InstallationNeedsReboot)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_RESUME_INSTALLATION_REQUIRES_REBOOT);
                return null;
            }

            return GetRemainingItemsToInstall();
        }

        /// <summary>
        /// Fetches items that have not been installed.
        /// </summary>
        internal GpackItems GetRemainingItemsToInstall()
        {
            GpackItems itemsToInstall = null;
            if (InstallationRequest?.Items?.Items != null)
            {
                itemsToInstall = new GpackItems
                {
                    Items = InstallationRequest.Items.Items.Where(x => x.InstallationState == InstallationProgress.Pending).ToList()
                };
            }
            return itemsToInstall;
        }

        /// <summary>
        /// This method is used to resume the installation of GpackItems following a self-update. 
        /// It waits until the self-update finish before resuming the installation.
        /// </summary>
        /// <returns>GpackItems that have not been installed</returns>
        internal GpackItems ContinueInstallationFromSelfUpdate()
        {
            if (InstallationRequest?.Items == null)
            {
                return null;
            }

            // The process runs the updater and exits. Whether the service reinstalled is decided
            // by comparing versions in the registry.
            bool success = WaitForSelfUpdater();
            if (!success)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_WAIT_FOR_SELF_UPDATER_TIMED_OUT);
            }
            var updateToolProductItem = InstallationRequest?.Items?.GetUpdaterServiceItem();
            // Without an update tool item the order is 0, so all ordered items are treated as
            // following it.
            var updateToolOrder = updateToolProductItem?.Order ?? 0;
            _logger.TraceInformation(CommonResources.STE_END_INSTALLATION, updateToolProductItem?.Name);
            // Version.Parse throws when UpdateToolVersion is null. It is set in Install only when
            // an updater item exists.
            var updateToolInstallationResult = GetUpdateToolInstallationResult(InstallationRequest?.UpdateToolVersion);
            var selfUpdaterProductItem = SetSelfUpdaterInstallationProgress(InstallationRequest.Items, updateToolOrder, updateToolInstallationResult);
            SetUpdateToolInstallationProgress(updateToolProductItem, updateToolInstallationResult);

            // Either a version mismatch or a timeout fails every item after the update tool, and
            // null stops the resume.
            if (!updateToolInstallationResult || !success)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_UPDATE_GUS_DID_NOT_RESUME);
                SetFollowingItemsProgress(InstallationRequest?.Items, updateToolOrder, InstallationProgress.Failed, null, CommonResources.STE_LOG_UPDATE_GUS_DID_NOT_RESUME);
                return null;
            }

            // The update tool, and a self updater ordered before it, are removed. The remaining
            // list still contains completed items, not only pending ones.
            return FilterUpdateToolItems(InstallationRequest?.Items, updateToolProductItem, selfUpdaterProductItem);
        }

        /// <summary>
        /// Checks if the item is of SC serve type and only returns it in that case.
		/// This is used to filter out Directory certificates when no server exists.
        /// </summary>
        /// <param name="item">item.</param>
        private bool FilterServerOnly(GpackItem item)
        {
            if (item.Type == GpackItemType.SecurityCenterServerItem)
            {
                var scPath = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$");
                // The helper's result must exactly match a SecurityCenterInstallationType name, or
                // Enum.Parse throws.
                var validInstallForCertificates = (SecurityCenterInstallationType) Enum.Parse(typeof(SecurityCenterInstallationType), ScInstalledFeaturesHelper.GetServerType(scPath));
                if (validInstallForCertificates == SecurityCenterInstallationType.Server)
                {
                    // Do not pass to certificate pre-requisite as server is not installed
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This method retrieves the installation result of the auto update tool.
        /// </summary>
        /// <returns> returns true if successful, false otherwise.</returns>
        private bool GetUpdateToolInstallationResult(string updateToolVersion)
        {
            Version installationVersion = Version.Parse(updateToolVersion);

            // Find GUS version on the computer
            Version installedGusVersion = _registryManager.GetProductVersionByProductName("Lantedor Update Service");

            // Success requires an exact version match. A missing registry version makes this
            // false.
            return installationVersion.Equals(installedGusVersion);
        }

        /// <summary>
        /// This method is used to marshal the persisted installation state to a list
        /// </summary>
        private void UpdateInstallationResults()
        {
            LoadInstallationResults();

            // Requests with no items are neither stored nor submitted. InstallationRequest is
            // always cleared afterwards, so HasPendingInstallation becomes false.
            if (InstallationRequest?.Items != null && InstallationRequest.Items.Items.Count > 0)
            {
                // The request is appended to the loaded history and the whole history is
                // rewritten, so a failed load (which resets to an empty list) discards earlier
                // results.
                _installationResults.InstallationRequestsList.Add(InstallationRequest);
                _serializer.PersistInstallationResults(_installationResults);
                SubmitInstallationRequest(InstallationRequest);
            }
            InstallationRequest = null;
        }

        /// <summary>
        /// This method submit the progression status of the current installation to the cloud
        /// </summary>
        private void SubmitInstallationRequest(InstallationRequest installationRequest)
        {
            var updateWebService = _updateWebServiceFactory.GetUpdateWebService();

            _logger.TraceInformation(CommonResources.STE_LOG_SUBMIT_INSTALLATION_RESULTS_BASE_ADDRESS, updateWebService.GetBaseUrl());
            try
            {
                var collectionPolicy = _updaterServiceParameters.GetCollectionPolicy();
                // Fetch the installation logs to submit with the installation result if the installation was not successful.
                if (!HasInstallationSucceeded(installationRequest) &&
                    AttachLogs(installationRequest) &&
                    SendLogsAllowed(collectionPolicy))
                {
                    string installationLogs = GetInstallationLogs(collectionPolicy);
                    // An empty result, returned when log gathering throws, is replaced with a
                    // fixed text so the service can tell that logs were requested but unavailable.
                    if (string.IsNullOrEmpty(installationLogs))
                    {
                        installationLogs = "FAILED to get installation logs.";
                    }
                    installationRequest.InstallationLogs = installationLogs;
                }
                if (!updateWebService.SubmitInstallationRequest(installationRequest))
                {
                    _logger.TraceWarning(CommonResources.STE_LOG_SUBMIT_INSTALLATION_RESULT);
                }
            }
            catch (Exception exception)
            {
                _logger.TraceWarning(string.Format(CommonResources.STE_LOG_ERROR_WHILE_SUBMITTING, exception.Message));
            }
            finally
            {
                // The web service is disposed even when submission throws, because every error
                // here is only logged as a warning.
                updateWebService.Dispose();
            }
        }

        /// <summary>
        /// Determines if we can send logs to Lantedor to help investigate issues.
        /// If the collection policy is set to either NO_DATA or ANONYMOUS we cannot send
        /// logs that helps the user identify their data.
        /// Also doesn't send logs of Security Center with version lower than 5.6. In such version, the logs don't exists.
        /// </summary>
        internal bool SendLogsAllowed(CollectionPolicy collectionPolicy)
        {
            bool securityCenterManagedByLocalGus = false;
            var versions = _installedSoftwareManager.GetLantedorUpdatableSoftwareVersions();
            if (versions.ContainsKey(InstalledSoftwareType.SecurityCenterServer) &&
                versions[InstalledSoftwareType.SecurityCenterServer] != null)
            {
                securityCenterManagedByLocalGus =
                    IsVersionFiveSixOrHigher(versions[InstalledSoftwareType.SecurityCenterServer]);
            }

            return securityCenterManagedByLocalGus && collectionPolicy != CollectionPolicy.NoData;
        }

        /// <summary>
        /// Determines if the version is five six or higher.
        /// Used to determine if we should include logs in installation result.
        /// </summary>
        internal bool IsVersionFiveSixOrHigher(Version version)
        {
            var fiveSixVersion = new Version("5.6.723.77");

            return version >= fiveSixVersion;
        }

        /// <summary>
        /// Determines if we allow to send logs by checking when
        /// the last time we sent logs happened according to the delay setting.
        /// 
        /// Will save logging time if allowed.
        /// </summary>
        internal bool AttachLogs(InstallationRequest installationRequest)
        {
            // Manual installations always get logs. Only auto-updates are throttled.
            if (!installationRequest.AutoUpdate)
            {
                return true;
            }

            if (_updaterServiceParameters.LastSubmittedLogs != null)
            {
                var delayFromLastLogs = DateTime.UtcNow - _updaterServiceParameters.LastSubmittedLogs.Value;
                // Logs are attached at most once every 49 hours for auto-updates. The time is
                // stored in UTC so the check does not shift with local time zone changes.
                if (delayFromLastLogs.TotalHours < 49)
                {
                    return false;
                }
            }

            // The timestamp is saved before the logs are actually sent, so a failed submission
            // still uses up the 49-hour window.
            _updaterServiceParameters.SaveLastSubmittedLogs(DateTime.UtcNow);
            return true;
        }

        /// <summary>
        /// Gets the latest installation log
        /// </summary>
        private string GetInstallationLogs(CollectionPolicy collectionPolicy)
        {
            try
            {
                var installationLogs = LogManager.GetLatestInstallationLogs();
                return ObfuscateData(String.Join("\r\n", installationLogs), collectionPolicy);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_ERROR_WHILE_OBTAINING_INSTALLATION_LOGS);
            }

            return String.Empty;
        }

        /// <summary>
        /// Obfuscate Name Id from the supplied logs
        /// </summary>
        public string ObfuscateData(string logs, CollectionPolicy collectionPolicy)
        {
            // Only the Anonymous policy gets masked marks. Logs under other policies are returned
            // unchanged.
            if (collectionPolicy == CollectionPolicy.Anonymous)
            {
                return _dataObfuscator.ObfuscateLogsWithMarks(logs);
            }

            return logs;
        }

        /// <summary>
        /// This method is used to refresh the persisted installation request state.
        /// </summary>
        private void LoadInstallationRequest()
        {
            try
            {
                // A corrupt request file is logged and treated as having no pending installation,
                // rather than stopping startup.
                InstallationRequest = _serializer.DeserializeInstallationRequest();
                _logger.TraceInformation(CommonResources.STE_LOG_RETRIEVED_PERSISTED_INSTALLATION_REQUEST, InstallationRequest?.Items?.Items.Count ?? 0);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_INSTALLATION_REQUESTS_DESERIALIZATION_EXCEPTION);
                InstallationRequest = null;
            }
        }

        /// <summary>
        /// Loads the installation results from the file system.
        /// </summary>
        private void LoadInstallationResults()
        {
            try
            {
                // On failure the results file is read as a list first, then as a single result. As
                // a last resort it starts from an empty list, so _installationResults is never
                // null after this method.
                _installationResults = _serializer.DeserializeInstallationResults();
                _installationResults.FilterEmptyItems();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_INSTALLATION_REQUESTS_DESERIALIZATION_EXCEPTION);
                try
                {
                    _installationResults = new InstallationRequests();
                    _installationResults.InstallationRequestsList.Add(_serializer.DeserializeInstallationResult());
                    _installationResults.FilterEmptyItems();
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, CommonResources.STE_LOG_INSTALLATION_REQUEST_DESERIALIZATION_EXCEPTION);
                    _logger.TraceInformation("Resetting installation results...");
                    _installationResults = new InstallationRequests();
                }
            }
        }

        /// <summary>
        /// This method passes the self-update request to the service managers to restart 
        /// the service using the specified process instead.
        /// </summary>
        private bool ProcessSelfUpdate(GpackItemProgressArgs eventArgs)
        {
            try
            {
                var itemToUpdate = eventArgs.GpackItem as ApplicationProductItem;
                if (itemToUpdate == null)
                {
                    _logger.TraceWarning(String.Format(CommonResources.STE_FAILURE_UPDATE_APPLICATION_UPGRADE_FAILED));
                    return false;
                }

                // We should only get to this point when we have a valid self-update tool.
                _logger.TraceInformation(CommonResources.STE_LOG_STATING_SELF_UPDATE);

                // On success the updater process takes over and restarts this service.
                if (StartSelfUpdate(itemToUpdate.InstallerPath, itemToUpdate.InstallerArguments))
                {
                    return true;
                }

                // If the self update failed to execute we need to restart the service.
                _logger.TraceWarning(CommonResources.STE_FAILURE_UPDATE_APPLICATION_UPGRADE_FAILED);
                // If the updater could not be started, the service is started again so it does not
                // stay stopped.
                if (!_serviceManager.StartService("LorleTro"))
                {
                    _logger.TraceWarning(CommonResources.STE_LOG_START_UPDATE_SERVICE_FAIL);
                }
                return false;
            }
            catch (CustomException e)
            {
                _logger.TraceError(e, e.Message + (e.Fault != null ? " - " + e.Fault.FaultDetails : string.Empty));
                return false;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, string.Format(CommonResources.STE_LOG_ERROR_DURING_UPDATE_OF_GUS, e.InnerException != null ? " - " + e.InnerException?.ToString() : string.Empty));
                return false;
            }

        }

        /// <summary>
        /// Set children items progress as failed, particularly used on retry
        /// </summary>
        private void SetChildrenItemsProgress(GpackItems items, GpackItem installingItem, InstallationProgress progress)
        {
            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_INSTALLATION_FAILED_FOR_ITEM, installingItem.Name));

            if (items?.Items == null)
            {
                return;
            }
            foreach (var item in items.Items.Where(item => item.PrerequisiteHash == installingItem.Hash))
            {
                _gpackItemProgressManager.ChangeGpackItemProgressStatus(item, progress);
            }
        }

        /// <summary>
        /// Set the progress of the UpdateTool software.
        /// </summary>
        private void SetUpdateToolInstallationProgress(ApplicationProductItem updateToolProductItem, bool updateToolInstallationResult)
        {
            if (updateToolProductItem == null)
            {
                return;
            }

            InstallationProgress progress = updateToolInstallationResult ? InstallationProgress.Completed : InstallationProgress.Failed;
            _gpackItemProgressManager.ChangeGpackItemProgressStatus(updateToolProductItem, progress);
        }

        /// <summary>
        /// This method executes the process/service that will perform the update of the service.
        /// </summary>
        private bool StartProcessForSelfUpdate(string selfInstallerArgs)
        {
            var selfUpdateLocation = _registryManager.GetProductInstalledLocationByProductName("Lantedor Auto Update");
            if (string.IsNullOrWhiteSpace(selfUpdateLocation))
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_INSTALLATION_FAILED_MISSING_UPDATER);
                return false;
            }

            var selfUpdateBinaryLocation = Path.Combine(selfUpdateLocation, "Lantedor.AutoUpdate.exe");

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_STARTING_SELF_UPDATER_WITH_FOLLOWING, selfUpdateBinaryLocation, HideSensitiveDataInInstallationArguments(selfInstallerArgs)));
            // The full arguments, including the password, are passed to the process. Only the
            // logged copy is masked.
            return _processManager.BeginStartProcess(selfUpdateBinaryLocation, selfInstallerArgs, true);
        }

        /// <summary>
        /// This method executes the process/service that will perform the update of the service.
        /// </summary>
        private bool StartSelfUpdate(string installerPath, string installerArguments)
        {
            var args = BuildArguments(installerPath, installerArguments,
                "LorleTro.exe", "LorleTro",
                "Lantedor Update Service");

            if (!StartProcessForSelfUpdate(args))
            {
                _logger.TraceWarning(CommonResources.STE_LOG_UPDATER_START_FAILED);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Report the failure of the Installation of the Gpack
        /// </summary>
        private void ConcludeFailedInstallation(AggregateException exception, GpackItems items)
        {
            try
            {
                string errorMessage = CommonResources.STE_FAILURE_INSTALLATION_UNKNOWN_ERROR;   // Default error message
                if (exception != null)
                {
                    exception.LogInnerExceptions(_logger);
                    // Only the first inner exception decides the message. A timeout is reported
                    // with its own text.
                    errorMessage = exception.InnerException is CustomTimeoutException ? CommonResources.STE_PREVIOUS_INSTALLATION_TIMEOUT : CommonResources.STE_FAILURE_INSTALLATION_UNKNOWN_ERROR;
                }

                LogFailedStepDetails(items);

                // Every unfinished item gets the same error validation with code 0.
                InstallationValidations validationResult =
                    new InstallationValidations(new ValidationResult(errorMessage, 0, ValidationResult.MessageType.Error));

                SetNotInstalledItemsProgress(items, InstallationProgress.Failed, validationResult);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_CONCLUDE_FAILED_INSTALLATION);
            }
        }

        private IDictionary<string, string> GetUpdaterServiceAdditionalInformation()
        {
            var additionalInfo = new Dictionary<string, string>();

            try
            {
                string serviceUsername = _updaterServiceParameters.GusServiceUserCredentials?.Username;
                string encryptedPassword = _updaterServiceParameters.GusServiceUserCredentials?.Key;
                // Credentials are added only when both values exist. The password is decrypted
                // with LocalMachine scope, so only this machine can decrypt it.
                if (!string.IsNullOrEmpty(serviceUsername) && !string.IsNullOrEmpty(encryptedPassword))
                {
                    additionalInfo.Add("GUS_SERVICEUSERNAME", serviceUsername);
                    additionalInfo.Add(
                        "GUS_SERVICEPASSWORD",
                        Protection
                            .WindowsUnprotect(encryptedPassword,
                                              DataProtectionScope.LocalMachine,
                                              "ENTROPY_PLACEHOLDER"));
                }
            }
            catch(Exception e)
            {
                // A failure while decrypting drops the username as well, so partial credentials
                // are never passed on.
                additionalInfo.Clear();
                _logger.TraceError(e, CommonResources.STE_LOG_GET_SERVICE_USER_CREDENTIALS_FAILED);
            }

            return additionalInfo;
        }

        /// <summary>
        /// Replaces the password in the arguments by '*'
        /// </summary>
        /// <param name="args">arguments</param>
        /// <returns> arguments with no password </returns>
        private string HideSensitiveDataInInstallationArguments(string args)
        {
            List<string> keysBeforePassword = new List<string>
            {
                "GUS_SERVICEUSERNAME=",
                "GUS_SERVICEPASSWORD="
            };
            // Only the values after these keys are masked. The rest of the arguments stay readable
            // in the log.
            return DataObfuscator.ObfuscateDataAfterFirstOccurence(args, keysBeforePassword);
        }

        /// <summary>
        /// Notify anyone listening that the service is soon going to shutdown.
        /// </summary>
        private void NotifyAboutToRestartService()
        {
            try
            {
                // Listeners get null event arguments. Their exceptions are logged so that the
                // self-update continues.
                ServiceRestarting?.Invoke(this, null);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to notify of service about to restart.");
            }
        }
    }
}
