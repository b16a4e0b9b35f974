/*
 * Checks a remote update service for available updates and compatibility alerts, caches them, and
 * decides which cached updates may be installed automatically or as a user selection.
 * RefreshUpdates builds a request from refreshed products, machine details and the system id, then
 * sends it through a web service proxy. The reply replaces the update cache in the update manager
 * and the alerts in their repository. Selection rules come next: updater (GUS) updates must go
 * before anything else, mandatory updates must be covered, and required updates must be selected
 * together. Change events from the manager and repository are forwarded until Dispose
 * unsubscribes.
 */
namespace TelroTo.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Helpers;
    using Interfaces;
    using Managers;
    using Model;
    using Model.Alerts;
    using Model.ProductModels;
    using Model.Products;
    using Model.Updates;
    using Comparers;
    using Common;
    using Common.Constants;
    using Common.Exceptions;
    using Common.Exceptions.Faults;
    using Common.Extensions;
    using Common.Helpers;
    using Common.Logging;
    using Common.Resources;
    using Events;
    using Exceptions;
    using Repositories;

    public class UpdateBusiness : IUpdateBusiness, IDisposable
    {
        #region Static fields
        /// <summary>
        /// A HashSet, so the Contains checks used to detect GUS updates are set lookups.
        /// </summary>
        public static readonly IEnumerable<UpdateType> GusUpdateTypes = new HashSet<UpdateType>
        {
            UpdateType.SecureTool,
            UpdateType.UpdaterService
        };

        public static readonly IEnumerable<UpdateType> MandatoryUpdateTypes = new []
        {
            UpdateType.CompatibilityPack
        };

        /// <summary>
        /// Product ids whose updates GetAutomaticUpdates falls back to when no mandatory update is
        /// cached.
        /// </summary>
        public static readonly IEnumerable<Guid> AutomaticUpdateProductIds = new[]
        {
            ProductIds.OsSupportPortfolio,
            ProductIds.ControlPanel,
            ProductIds.OOBE,
            ProductIds.SmartUpload,
            ProductIds.LicenseManager,
            ProductIds.StreamvaultClientInstaller
        }; 
        #endregion

        #region Instance fields
        private readonly ILoggerHelper _logger;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;
        private readonly IUpdateManager _updateManager;
        private readonly IRegistryManager _registryManager;
        private readonly IProcessManager _processManager;
        private readonly IProductRepository _productRepository;
        private readonly INetworkServiceFactory _networkServiceFactory;
        private readonly ICompatibilityAlertRepository _compatibilityAlertRepository; 
        #endregion

        #region Constructors
        /// <summary>
        /// Subscribes to the update manager and alert repository events, so Dispose must be called
        /// to drop these handlers. Those handlers do not touch _logger, so it is safe to create the
        /// logger after subscribing.
        /// </summary>
        public UpdateBusiness(
            ILogHelperFactory logHelperFactory,
            IUpdaterServiceParameters updaterServiceParameters,
            IUpdateWebServiceFactory updateWebServiceFactory,
            IUpdateManager updateManager,
            IRegistryManager registryManager,
            IProcessManager processManager,
            IProductRepository productRepository,
            INetworkServiceFactory networkServiceFactory,
            ICompatibilityAlertRepository compatibilityAlertRepository,
            IProductReleaseRepository productReleaseRepository,
            IUpdateRepository updateRepository)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _updateWebServiceFactory = updateWebServiceFactory;
            _updateManager = updateManager;
            _registryManager = registryManager;
            _processManager = processManager;
            _productRepository = productRepository;
            _networkServiceFactory = networkServiceFactory;
            _compatibilityAlertRepository = compatibilityAlertRepository;
            _productReleaseRepository = productReleaseRepository;
            _updateRepository = updateRepository;


            _updateManager.EntityChanged += UpdateManagerOnEntityChanged;
            _compatibilityAlertRepository.CompatibilityAlertsChanged += CompatibilityAlertRepositoryOnAlertsChanged;

            _logger = logHelperFactory.CreateLoggerHelper("UpdateBusiness");
        }
        #endregion
        
        #region Instance properties
        /// <summary>
        /// Field initializers run before the constructor body, so both delegates exist by the time
        /// any public method is called.
        /// </summary>
        private readonly Func<Update, bool> _validateMandatoryUpdateDelegate = update => MandatoryUpdateTypes.Contains(update.Type);

        private readonly Func<Update, bool> _validateAutomaticUpdateDelegate = update => AutomaticUpdateProductIds.Contains(update.ProductId);
        #endregion
        private readonly IProductReleaseRepository _productReleaseRepository;
        private readonly IUpdateRepository _updateRepository;

        #region Events

        public event EventHandler UpdateChanged;
        public event EventHandler CompatibilityAlertsChanged;

        #endregion

        #region Destructor

        public void Dispose()
        {
            _updateManager.EntityChanged -= UpdateManagerOnEntityChanged;
            _compatibilityAlertRepository.CompatibilityAlertsChanged -= CompatibilityAlertRepositoryOnAlertsChanged;
        }

        #endregion

        #region Interface methods

        /// <summary>
        /// Re-raises the manager's change as this object's UpdateChanged, with this object as
        /// sender and empty arguments.
        /// </summary>
        private void UpdateManagerOnEntityChanged(object sender, EventArgs eventArgs)
        {
            UpdateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void CompatibilityAlertRepositoryOnAlertsChanged(object sender, EventArgs eventArgs)
        {
            CompatibilityAlertsChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// The check timestamp is taken before any network work but saved only when every step
        /// succeeds, so a failed check leaves the last saved time unchanged. Each catch logs at its
        /// own level and rethrows, so callers still see the original exception.
        /// </summary>
        public IEnumerable<Update> RefreshUpdates(bool includeSecurityCenterUpdates, IEnumerable<int> selectedUpdateIds = null)
        {
            try
            {
                var lastOnlineCheck = DateTime.Now;
                _productReleaseRepository.RefreshProductReleases();

                var getUpdatesRequest = GetUpdateRequest(_productRepository.RefreshProducts(), GetMachineInformation(), includeSecurityCenterUpdates, selectedUpdateIds);

                var updates = GetUpdates(getUpdatesRequest);

                // An empty or null result is logged as a failed check even though no exception was
                // thrown.
                var checkForUpdateSuccessString = (updates != null && updates.Any()) ? CommonResources.STE_LOG_CHECK_FOR_UPDATE_SUCCESS : CommonResources.STE_LOG_CHECK_FOR_UPDATE_FAILURE;
                _logger.TraceInformation(CommonResources.STE_LOG_CHECK_FOR_UPDATE_RESULT, checkForUpdateSuccessString);
                _updaterServiceParameters.SaveLastOnlineCheck(lastOnlineCheck);
                return updates;
            }                     
            catch (NotApplicableGpackException exception)
            {
                _logger.TraceInformation(exception, CommonResources.STE_FAILURE_GPACK_NOT_APPLICABLE);
                throw;
            }
            catch (CustomException exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_ERROR_UNHANDLED);
                throw;
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAIL_GET_LAST_UPDATES);
                throw;
            }
        }
        
        public IEnumerable<Update> GetUpdates(Func<Update, bool> selector = null)
        {
            return _updateManager.GetMultiple(selector);
        }

        public IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(Func<CompatibilityAlert, bool> selector = null)
        {
            return _compatibilityAlertRepository.GetCompatibilityAlerts(selector);
        }

        public Update GetUpdate(UpdateIdentifier identifier)
        {
            return _updateManager.GetSingle(identifier);
        }

        /// <summary>
        /// Materialized with ToList, so callers get a snapshot that later cache replacements do not
        /// change.
        /// </summary>
        public IEnumerable<Update> GetGusUpdates()
        {
            return GetUpdates(x => GusUpdateTypes.Contains(x.Type)).ToList();
        }

        /// <summary>
        /// Picks the highest-priority batch: mandatory GUS updates alone, then other mandatory
        /// updates, then updates for the fixed automatic product list.
        /// </summary>
        public IEnumerable<Update> GetAutomaticUpdates()
        {
            var mandatoryUpdates = GetUpdates(_validateMandatoryUpdateDelegate).ToList();

            var gusUpdates = mandatoryUpdates.Where(x => GusUpdateTypes.Contains(x.Type));
            // Materializes the filter once so Any and the returned sequence do not enumerate it
            // twice.
            var gusWithProductsUpdates = gusUpdates as Update[] ?? gusUpdates.ToArray();
            if (gusWithProductsUpdates.Any())
                return gusWithProductsUpdates;

            // A running control panel process keeps its update out of the batch. If removing it
            // empties the list, the method falls through to the automatic product updates.
            if (mandatoryUpdates.FirstOrDefault(x=> x.Type == UpdateType.ControlPanel) != null && IsStreamvaultControlPanelRunningOrDefault())
            {
                mandatoryUpdates.RemoveAll(x => x.Type == UpdateType.ControlPanel);
                _logger.TraceWarning("Lantedor Streamvault Control Panel is currently running and will not be auto updated.");
            }

            return mandatoryUpdates.Any() ? mandatoryUpdates : GetUpdates(_validateAutomaticUpdateDelegate).ToList();
        }
        public IEnumerable<Update> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool refresh = false)
        {
            return _updateRepository.GetValidUpdates(products, compatibilityProducts, refresh);
        }

        /// <summary>
        /// Any failure while checking the process is logged and treated as not running, so the
        /// control panel update is then kept.
        /// </summary>
        private bool IsStreamvaultControlPanelRunningOrDefault()
        {
            try
            {
                return _processManager.IsProcessRunning("SVControlPanel");
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex,"An error occurred while validating if Lantedor Streamvault Control Panel is running.");
                return false;
            }
        }

        /// <summary>
        /// Validates a user selection against the cached updates and throws a CustomException if
        /// any rule fails. If any GUS update is available, all of those are returned instead of the
        /// selection.
        /// </summary>
        public IEnumerable<Update> GetSelectedUpdates(IEnumerable<int> selectedUpdateIds, bool install)
        {
            if (selectedUpdateIds.IsNullOrEmpty())
            {
                throw new CustomException(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE,
                    new CustomFault(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE));
            }

            var availableUpdates = GetUpdates().ToList();

            if (!availableUpdates.Any())
            {
                throw new CustomException(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE,
                    new CustomFault(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE));
            }

            var selectedUpdates = availableUpdates.Where(x => selectedUpdateIds.Contains(x.Id)).ToList();

            // Duplicate ids also fail here. With ids {3, 3}, only one update matches, so the
            // counts 2 and 1 differ and the selection is rejected.
            if (!selectedUpdateIds.All(id => selectedUpdates.Select(x => x.Id).Contains(id)) ||
                selectedUpdateIds.Count() != selectedUpdates.Count)
            {
                throw new CustomException(CommonResources.STE_FAILURE_INVALID_ITEM_SELECTION,
                    new CustomFault(CommonResources.STE_FAILURE_INVALID_ITEM_SELECTION));
            }

            var gusUpdates = GetSelectedGusUpdates(availableUpdates, selectedUpdates);
            if (gusUpdates.Any())
            {
                return gusUpdates;
            }

            var mandatoryUpdates = GetMandatoryUpdates(availableUpdates);
            // Required updates are checked only for installation; a download-only request skips
            // that rule.
            EnsureAllMandatoryUpdatesAreSelected(mandatoryUpdates, selectedUpdates);
            if (install)
            {
                EnsureAllRequiredUpdatesAreSelected(GetRequiredUpdates(availableUpdates),
                    GetRequiredUpdates(selectedUpdates));
            }

            return selectedUpdates;
        }

        /// <summary>
        /// Non-Windows products are always kept. A Windows product needs a major version of at
        /// least 10240; a null Version makes the lifted comparison false, so that product is
        /// dropped.
        /// </summary>
        public IEnumerable<Product> GetUpdatableProducts()
        {
            return _productRepository.GetProducts(x => x.Id != ProductIds.Windows || x.Version?.Major >= 10240)
                .OrderBy(x=>x.Id, new ProductIdComparer())
                .ToList();
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Returns every available GUS update, not just the selected ones. When any exist, the
        /// selection must consist only of GUS types, so updater components are installed before
        /// anything else.
        /// </summary>
        private IEnumerable<Update> GetSelectedGusUpdates(List<Update> availableUpdates, List<Update> selectedUpdates)
        {
            var gusUpdates = GetGusUpdates(availableUpdates);

            if (!gusUpdates.Any())
            {
                return gusUpdates;
            }

            if (!selectedUpdates.Any())
            {
                throw new CustomException(CommonResources.STE_FAILURE_MANDATORY_GUS_UPDATE_NOT_SELECTED, new CustomFault(CommonResources.STE_FAILURE_MANDATORY_GUS_UPDATE_NOT_SELECTED));
            }

            if (!selectedUpdates.All(x => GusUpdateTypes.Contains(x.Type)))
            {
                throw new CustomException(CommonResources.STE_FAILURE_GUS_UPDATE_FIRST, new CustomFault(CommonResources.STE_FAILURE_GUS_UPDATE_FIRST));
            }

            return gusUpdates;
        }
        private IEnumerable<Update> GetGusUpdates(IEnumerable<Update> updates)
        {
            return updates.Where(update => GusUpdateTypes.Contains(update.Type)).ToList();
        }
        private IEnumerable<Update> GetMandatoryUpdates(IEnumerable<Update> updates)
        {
            return updates.Where(_validateMandatoryUpdateDelegate).ToList();
        }
        private IEnumerable<Update> GetRequiredUpdates(IEnumerable<Update> updates)
        {
            return updates.Where(i => i.IsUpdateRequired).ToList();
        }

        /// <summary>
        /// A mandatory update counts as covered if a selected update has its id, or if its package
        /// file already exists in the shared folder. The file check runs inside
        /// selectedUpdates.Any, so it is only reached when the selection is not empty.
        /// </summary>
        private void EnsureAllMandatoryUpdatesAreSelected(IEnumerable<Update> mandatoryUpdates, IEnumerable<Update> selectedUpdates)
        {
            if (!mandatoryUpdates.All(i => selectedUpdates.Any(j => j.Id == i.Id || IsUpdateDownloaded(i.DownloadUrl, i.Name))))
            {
                throw new CustomException(CommonResources.STE_FAILURE_MANDATORY_UPDATE_NOT_SELECTED, new CustomFault(CommonResources.STE_FAILURE_MANDATORY_UPDATE_NOT_SELECTED));
            }
        }

        /// <summary>
        /// Selecting even one required update means every required update that is available must
        /// also be selected. A selection with no required updates passes untouched.
        /// </summary>
        private void EnsureAllRequiredUpdatesAreSelected(IEnumerable<Update> requiredUpdates, IEnumerable<Update> selectedRequiredUpdates)
        {
            if (!selectedRequiredUpdates.Any())
            {
                return;
            }
            if (!requiredUpdates.All(i => selectedRequiredUpdates.Any(j => j.Id == i.Id)))
            {
                throw new CustomException(CommonResources.STE_FAILURE_REQUIRED_UPDATE_NOT_SELECTED, new CustomFault(CommonResources.STE_FAILURE_REQUIRED_UPDATE_NOT_SELECTED));
            }
        }

        /// <summary>
        /// A new WarningsManager is created on each call and compares the updatable products with
        /// the products the caller selected.
        /// </summary>
        public List<ProductWarnings> GetWarnings(List<ProductSelectedUpdate> selectedProducts)
        {
            var warningsManager = new WarningsManager();
            return warningsManager.GetWarnings(GetUpdatableProducts(), selectedProducts);
        }

        /// <summary>
        /// Only product archive, thin client and tier client items are checked. Each of their
        /// updates must not be newer than the server version; for example, a new version 5.10
        /// against server 5.9 compares greater and returns false. With no such items, the result is
        /// true.
        /// </summary>
        public bool AreSCUpdatesInstallable(Version serverSecurityCenterVersion,
            List<LocalProductsAndUpdatesResult> updates)
        {
            var scUpdates = updates.Where(
                    update => update.ProductType == GpackItemType.ProductArchive
                              || update.ProductType == GpackItemType.ThinClient
                              || update.ProductType == GpackItemType.TierClient)
                .ToList();
            return !scUpdates.Any() || scUpdates.All(
                       item => item.Updates.All(
                           update => update.NewVersion.CompareTo(serverSecurityCenterVersion) <= 0));
        }

        public bool RebootRequired()
        {
            return _registryManager.RebootRequired();
        }

        #endregion

        #region helpers

        /// <summary>
        /// Turns installation progress into a state through the two mappings below. For example,
        /// Reboot becomes Completed with RebootRequired. The state is applied to every cached
        /// update with the given id.
        /// </summary>
        public void SetUpdateInstallationState(int updateId, InstallationProgress progress)
        {
            var updateState = new UpdateState(UpdateOperation.Installation, GetUpdateStatus(progress), GetUpdateResult(progress));
            _updateManager.UpdateMultiple(x => x.Id == updateId, update => update.State = updateState);
        }

        public void SetUpdateDownloadState(int updateId, UpdateState state)
        {
            //If state is null, clear the progrss of the update.
            state = state ?? new UpdateState(UpdateOperation.None, UpdateStatus.None, UpdateResult.None);
            // The same UpdateState instance is assigned to each matching cached update.
            _updateManager.UpdateMultiple(x => x.Id == updateId, update => update.State = state);
        }

        /// <summary>
        /// A null id list is sent as an empty sequence, so the request never carries null ids.
        /// </summary>
        internal GetUpdatesRequest GetUpdateRequest(IEnumerable<Product> products, MachineInformation machineInformation, bool includeSecurityCenterUpdates, IEnumerable<int> selectedUpdateIds)
        {
            return new GetUpdatesRequest
            {
                SecurityCenterSystemId = GetSystemId(),
                MachineInformation = machineInformation,
                Products = products,
                IncludeSecurityCenterUpdates = includeSecurityCenterUpdates,
                SelectedUpdateIds = selectedUpdateIds ?? Enumerable.Empty<int>()
            };
        }


        /// <summary>
        /// Only IsTestUnit is always set. The appliance fields stay unset when the OEM information
        /// cannot be read.
        /// </summary>
        internal MachineInformation GetMachineInformation()
        {
            var machineInformation = new MachineInformation
            {
                IsTestUnit = _updaterServiceParameters.IsTestUnit
            };

            var oemInformation = GetOemInformation();
            if (oemInformation != null)
            {
                machineInformation.ApplianceHardwareModel = oemInformation.HardwareModel;
                machineInformation.ApplianceImageVersion = oemInformation.SoftwareRevision;
                machineInformation.LantedorPartNumber = oemInformation.LantedorPartNumber;
                machineInformation.LantedorSerialNumber = oemInformation.LantedorSerialNumber;
            }

            return machineInformation;
        }

        /// <summary>
        /// Whatever happens, the finally block writes the cache. On success the reply's updates and
        /// alerts replace the cached ones. If the service call throws, the initial empty lists are
        /// written instead, which clears both caches before the exception propagates.
        /// </summary>
        private IEnumerable<Update> GetUpdates(GetUpdatesRequest getUpdatesRequest)
        {  
            using (var proxy = _updateWebServiceFactory.GetUpdateWebService())
            {                
                _logger.TraceInformation(CommonResources.STE_LOG_CHECK_FOR_UPDATE_INFORMATION_LEVEL);
                _logger.TraceDebug(CommonResources.STE_LOG_CHECK_FOR_UPDATE_BASE_ADDRESS, proxy.GetBaseUrl());
                if (!string.IsNullOrWhiteSpace(proxy.GetUrlForwardedToProxy()))
                {
                    _logger.TraceDebug(CommonResources.STE_LOG_CHECK_FOR_UPDATE_PROXY_CALL_INFORMATION, proxy.GetBaseUrl(), proxy.GetUrlForwardedToProxy());
                }

                IEnumerable<Update> updates = new List<Update>();
                IEnumerable<CompatibilityAlert> compatibilityAlerts = new List<CompatibilityAlert>();

                try
                {
                    var gpackConfiguration = proxy.GetUpdates(getUpdatesRequest);
                    updates = gpackConfiguration.Updates;
                    compatibilityAlerts = gpackConfiguration.CompatibilityAlerts;

                    return updates;
                }
                finally
                {
                    // Each cache write has its own catch, so one failing does not stop the other.
                    // An exception thrown from the finally block would also replace the original
                    // service exception or returned result.
                    try
                    {
                        SetCachedUpdates(updates);
                    }
                    catch (Exception exception)
                    {
                        _logger.TraceError(exception, "Failed to set cached updates.");
                    }

                    try
                    {
                        _compatibilityAlertRepository.ReplaceAllCompatibilityAlerts(compatibilityAlerts);
                    }
                    catch (Exception exception)
                    {
                        _logger.TraceError(exception, "Failed to set compatibility alerts.");
                    }
                }
            }           
        }

        /// <summary>
        /// Download states must be set before ReplaceAll so the cached copies already reflect files
        /// on disk.
        /// </summary>
        private void SetCachedUpdates(IEnumerable<Update> updates)
        {
            SetUpdatesDownloadState(updates);
            _updateManager.ReplaceAll(updates);
        }

        /// <summary>
        /// Updates with a null State are left as they are. Every other update gets
        /// Download/Completed/Success if its package file exists, otherwise a cleared state.
        /// </summary>
        private void SetUpdatesDownloadState(IEnumerable<Update> updates)
        {
            foreach (var update in updates)
            {
                if (update.State != null)
                {
                    update.State = GetUpdateDownloadState(update.DownloadUrl, update.Name);
                }
            }
        }

        /// <summary>
        /// Any error during the file check is logged and gives the cleared state, so a bad path
        /// cannot stop caching.
        /// </summary>
        private UpdateState GetUpdateDownloadState(string updateDownloadUrl, string updateName)
        {
            try
            {
                if (IsUpdateDownloaded(updateDownloadUrl, updateName))
                {
                    return new UpdateState(UpdateOperation.Download, UpdateStatus.Completed, UpdateResult.Success);
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_ERROR_WHILE_VERIFYING_IS_UPDATE_DOWNLOADED);
            }

            return new UpdateState(UpdateOperation.None, UpdateStatus.None, UpdateResult.None);
        }

        /// <summary>
        /// Returns null when the system id information is missing, or when its id is empty or
        /// whitespace, so the request never carries a blank id.
        /// </summary>
        private string GetSystemId()
        {
            if(_updaterServiceParameters.SystemIdInformation == null)             
                return null;
                            
            if (!string.IsNullOrWhiteSpace(_updaterServiceParameters.SystemIdInformation.SystemId))
                return _updaterServiceParameters.SystemIdInformation.SystemId;
            
            
            return null;
        }

        /// <summary>
        /// Any failure while reading or parsing the model from the registry yields null.
        /// GetMachineInformation then leaves the appliance fields empty.
        /// </summary>
        private OemInformation GetOemInformation()
        {
            try
            {
                return OemInformationHelper.GetOemInformationFromSvModel(_registryManager.GetSvModel());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Successful, Reboot and Failed all count as Completed; GetUpdateResult tells them apart.
        /// </summary>
        private UpdateStatus GetUpdateStatus(InstallationProgress progress)
        {
            switch (progress)
            {
                case InstallationProgress.None:
                    return UpdateStatus.Preparing;
                case InstallationProgress.InProgress:
                    return UpdateStatus.InProgress;
                case InstallationProgress.Successful:
                case InstallationProgress.Reboot:
                case InstallationProgress.Failed:
                    return UpdateStatus.Completed;
                default:
                    return UpdateStatus.None;
            }
        }

        private UpdateResult GetUpdateResult(InstallationProgress progress)
        {
            switch (progress)
            {
                case InstallationProgress.None:
                case InstallationProgress.InProgress:
                    return UpdateResult.None;
                case InstallationProgress.Successful:
                    return UpdateResult.Success;
                case InstallationProgress.Reboot:
                    return UpdateResult.RebootRequired;
                case InstallationProgress.Failed:
                    return UpdateResult.Failure;
                default:
                    return UpdateResult.None;
            }
        }

        /// <summary>
        /// The file name is the last segment of the download URL. Path.GetFileName returns null
        /// only for a null URL, and then the name falls back to the update name plus ".gpack". The
        /// file is looked up in the shared gpack folder.
        /// </summary>
        private bool IsUpdateDownloaded(string updateDownloadUrl, string updateName)
        {
            var fileName = System.IO.Path.GetFileName(updateDownloadUrl) ?? $"{updateName}.gpack";
            return System.IO.File.Exists(System.IO.Path.Combine(_updaterServiceParameters.SharedGpackFolderPath, fileName));
        }
        #endregion
    }
}
