/*
 * Installs a batch of package items by building one installer object per item according to its
 * type and, for Security Center items, its version. Install walks the sorted installers through
 * validation, pre-installation tasks, the install itself and completion handling, reporting each
 * state change to the progress manager. Completion handling applies a limit of three reboots per
 * item, runs post-installation tasks and lets validation results turn a state into Error. Events
 * raised by individual installers are re-raised through this manager's own events, so listeners
 * subscribe once here rather than per installer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using TelroTo.Business.Configurations;
using TelroTo.Business.Helpers;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.AsyncResults;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Business.Installers
{
    /// <summary>
    /// Every public entry point builds fresh installer objects from the item, so no per-item
    /// installer state survives between calls; the only state carried across calls lives on the
    /// GpackItem objects themselves.
    /// </summary>
    public class GpackItemInstallerManager : IGpackItemInstallerManager
    {
        private readonly IGpackExtractionManager _gpackExtractionManager;
        private readonly IGpackManager _gpackManager;
        private readonly ILoggerHelper _logger;
        private readonly IProcessManager _processManager;
        private readonly IMappingHelper _mappingHelper;
        private readonly IGpackItemProgressManager _progressManager;
        private readonly IRegistryManager _registryManager;
        private readonly ISecurityCenterConfigurationManager _securityCenterConfigurationManager;
        private readonly IScRestManager _scRestManager;
        private readonly IScInstalledFeaturesManager _scInstalledFeaturesManager;
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IUpdaterServiceConfigurationManager _updaterServiceConfigurationManager;
        private readonly IUpdateManager _updateManager;
        private readonly ISecurityCenterConfigurationFolderManager _securityCenterFolderManager;
	    private readonly IMobileConfigurationFolderManager _mobileConfigurationFolderManager;
        private readonly IInstallationInformationSerializer _installationInformationSerializer;
        /// <summary>
        /// Unlike the injected services, this field is not readonly, and its current value is
        /// handed to the Security Center, CU and other installers when they are created, so
        /// reassigning it only affects installers built afterwards.
        /// </summary>
        internal IUpdaterServiceParameters UpdaterServiceParameters;

        [ExcludeFromCodeCoverage]
        public GpackItemInstallerManager(IMappingHelper mappingHelper,
                                         IGpackItemProgressManager progressManager,
                                         IGpackManager gpackManager,
                                         IProcessManager processManager,
                                         ISecurityCenterConfigurationManager securityCenterConfigurationManager,
                                         IGpackExtractionManager gpackExtractionManager,
                                         IRegistryManager registryManager,
                                         IScRestManager scRestManager,
                                         IUpdaterServiceParameters parameters,
                                         ILogHelperFactory logHelperFactory,
                                         IInstallationInformationSerializer installationInformationSerializer,
                                         IUpdaterServiceConfigurationManager updaterServiceConfigurationManager,
                                         IUpdateManager updateManager, 
                                         ISecurityCenterConfigurationFolderManager securityCenterFolderManager, 
                                         IMobileConfigurationFolderManager mobileConfigurationFolderManager,
                                         IScInstalledFeaturesManager scInstalledFeaturesManager)
        {
            _mappingHelper = mappingHelper;
            _progressManager = progressManager;
            _processManager = processManager;
            _gpackManager = gpackManager;
            _registryManager = registryManager;
            _securityCenterConfigurationManager = securityCenterConfigurationManager;
            _gpackExtractionManager = gpackExtractionManager;
            _scRestManager = scRestManager;
            _logHelperFactory = logHelperFactory;
            // The logger is derived from the factory here, so the factory must be assigned before
            // this line and must not be null.
            _logger = _logHelperFactory.CreateLoggerHelper(nameof(GpackItemInstallerManager));
            _installationInformationSerializer = installationInformationSerializer;
            _updaterServiceConfigurationManager = updaterServiceConfigurationManager;

            _updateManager = updateManager;
            _securityCenterFolderManager = securityCenterFolderManager;
            _mobileConfigurationFolderManager = mobileConfigurationFolderManager;
	        _scInstalledFeaturesManager = scInstalledFeaturesManager;

            UpdaterServiceParameters = parameters;
        }
        
        #region Events

        /// <summary>
        /// Re-raised from Security Center installers with this manager as sender; subscribers see
        /// the original event args unchanged.
        /// </summary>
        public event EventHandler<SecurityCenterActivationArgs> SecurityCenterActivation;

        public event EventHandler<EventArgs> RefreshSystemId;

        public event EventHandler<EventArgs> InstallationNeedsReboot;

        public event EventHandler<EventArgs> FixGusShortcut;

        [ExcludeFromCodeCoverage]
        private void OnUpdateToolInstallationRequested(object sender, GpackItemProgressArgs eventArgs)
        {
            _progressManager.RequestUpdaterServiceInstallation(eventArgs.GpackItem);
        }

        [ExcludeFromCodeCoverage]
        private void OnSecurityCenterActivationRequested(object sender, SecurityCenterActivationArgs eventArgs)
        {
            // The null-conditional invoke makes raising safe when nobody is subscribed; the
            // installer's own sender is replaced by this manager.
            SecurityCenterActivation?.Invoke(this, eventArgs);
        }

        [ExcludeFromCodeCoverage]
        private void OnRefreshSystemIdRequested(object sender, EventArgs eventArgs)
        {
            RefreshSystemId?.Invoke(this, eventArgs);
        }

        [ExcludeFromCodeCoverage]
        private void OnFixGusShortcutRequested(object sender, EventArgs eventArgs)
        {
            FixGusShortcut?.Invoke(this, eventArgs);
        }

        [ExcludeFromCodeCoverage]
        private void InvokeInstallationNeedsReboot()
        {
            InstallationNeedsReboot?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        [ExcludeFromCodeCoverage]
        public void InstallItems(GpackItems items)
        {
            var itemsInstallers = GetInstallers(items);
            Install(itemsInstallers);
        }

        public List<GpackItem> RequireAdditionnalInformation(GpackItems items)
        {
            // GetInstallers has side effects: items with an unsupported type are reported as Error
            // to the progress manager even though this method only queries which items need more
            // information.
            return GetInstallers(items).Where(installer => installer.RequiresAdditionalInformation()).Select(installer => installer.Item).ToList();
        }
        
        public bool IsInstallationCompleted(GpackItem item)
        {
            // A new installer is created on each call, so completion is judged from the item's
            // data and the installer's own checks, not from any earlier installer instance; an
            // unsupported type yields null and this call then throws a NullReferenceException.
            var installer = GetGpackItemInstaller(item);
            return installer.IsInstallationCompleted();
        }

        public void ManageInstallationCompletion(GpackItem item, InstallationProgress installationProgress)
        {
            var installer = GetGpackItemInstaller(item);
            ManageInstallationCompletion(installer, installationProgress);
        }

        internal InstallationProgress GetInstallationStateAfterValidation(InstallationProgress installationState,
            InstallationValidations validationResult)
        {
            // A missing result object or a null Validations list leaves the state untouched, for
            // example RebootNeeded stays RebootNeeded.
            if (validationResult?.Validations == null)
            {
                return installationState;
            }
            // Any error turns the state into Error regardless of what it was, so a Complete or
            // RebootNeeded install with a failed validation is reported as Error.
            return validationResult.HasErrors ? InstallationProgress.Error : installationState;
        }


        /// <summary>
        /// Called once per item after installation, or with Error when pre-installation failed; the
        /// whole sequence is wrapped so a failure here never stops the rest of the batch in
        /// Install.
        /// </summary>
        internal void ManageInstallationCompletion(GpackItemInstaller installer, InstallationProgress installationState)
        {
            try
            {
                // Validations already gathered on the item are the starting point that the
                // installer may extend or replace below.
                var validationResult = installer.Item.Validations;
                _logger.TraceInformation(CommonResources.STE_END_INSTALLATION, installer.Item.Name);

                var newInstallationState = installationState;
                
                // The reboot limit is applied before post-installation tasks, so those tasks
                // receive RebootNeeded or the Error produced by the limit rather than the raw
                // installer result.
                newInstallationState = HandleRebootNeeded(installer, newInstallationState);

                installer.PerformPostInstallationTasks(newInstallationState);
                // Validation runs after post-installation tasks so their outcome can be checked;
                // the result then may downgrade the state to Error.
                validationResult = installer.GetInstallationValidations(newInstallationState, validationResult);
                newInstallationState = GetInstallationStateAfterValidation(newInstallationState, validationResult);

                // Some installers report their own result, so the manager publishes the final
                // state only when the installer asks it to.
                if (installer.InvokeInstallationResult)
                {
                    _progressManager.ChangeGpackItemProgressStatus(installer.Item, newInstallationState, validationResult);
                }

                // The reboot event follows the progress update so the persisted state already says
                // RebootNeeded when a restart is triggered.
                if (newInstallationState == InstallationProgress.RebootNeeded)
                {
                    installer.Item.AddDetail(null, "Installation:Restart required. Triggering restart.");
                    InvokeInstallationNeedsReboot();
                }
            }
            catch (Exception e)
            {
                installer.Item.AddDetail(null, "Installation:Manage completion failed", GusErrorCode.SciExceptionAfterInstallation);
                _logger.TraceError(e, CommonResources.STE_LOG_ERROR_DURING_INSTALLATION);
            }
        }

        /// <summary>
        /// Only the item's InstallationNeedsReboot flag matters; when it is false the incoming
        /// state is returned unchanged.
        /// </summary>
        internal InstallationProgress HandleRebootNeeded(GpackItemInstaller installer, InstallationProgress installationState)
        {
            if (installer.Item.InstallationNeedsReboot)
            {
                // Reboots are counted on the item itself, so the count persists across reboots as
                // long as the item is kept. With counts 0, 1 and 2 the counter is incremented and
                // RebootNeeded is returned; on the fourth request the count is 3 and the item
                // fails instead.
                if (installer.Item.NumberOfRebootsDuringInstallation < 3)
                {
                    _logger.TraceInformation(CommonResources.STE_UPDATE_NEEDS_REBOOT);
                    installer.Item.NumberOfRebootsDuringInstallation++;
                    return InstallationProgress.RebootNeeded;
                }
                _logger.TraceInformation(string.Format(CommonResources.STE_LOG_INSTALLLATION_OF_ITEM_LIMIT, installer.Item.Name));
                installer.Item.AddDetail(CommonResources.STE_LIMIT_REBOOT_ATTEMPS_REACHED, "Installation:Machine reboot attempts limit exceeded", GusErrorCode.MachineRebootLimit);
                // Clearing the flag stops Install from returning early for a reboot, so the batch
                // continues with the next installer after this Error.
                installer.Item.InstallationNeedsReboot = false;
                return InstallationProgress.Error;
            }
            return installationState;
        }

        /// <summary>
        /// Picks the installer class from the item type and returns null for any type not listed,
        /// which callers treat as an item that cannot be installed.
        /// </summary>
        internal GpackItemInstaller GetGpackItemInstaller(GpackItem gpackItem)
        {
            switch (gpackItem.Type)
            {
                case GpackItemType.SecurityCenter:
                    {
                        SecurityCenterSrInstaller installer;
                        // Thresholds are checked from the highest down, so the first match wins:
                        // version 5.9 fails the 5.10 test and gets the 5.8 installer, while 5.3
                        // falls through to SecurityCenterSrInstaller. Version compares components
                        // numerically, so 5.10 is above 5.9.
                        if (gpackItem.Version >= new Version(5, 10))
                        {
                            // Only the 5.10 and later installer receives the installed-features
                            // manager; the older Security Center installers are built without it.
                            installer = new SecurityCenterFiveTenSuiteInstaller(gpackItem,
                                            _processManager,
                                            _gpackManager,
                                            _registryManager,
                                            _securityCenterConfigurationManager,
                                            _scRestManager,
                                            _logHelperFactory,
                                            UpdaterServiceParameters,
                                            _installationInformationSerializer,
                                            _securityCenterFolderManager,
                                            _scInstalledFeaturesManager);
                        }
                        else if (gpackItem.Version >= new Version(5, 8))
                        {
                            installer = new SecurityCenterFiveEightSuiteInstaller(gpackItem,
                                            _processManager,
                                            _gpackManager,
                                            _registryManager,
                                            _securityCenterConfigurationManager,
                                            _scRestManager,
                                            _logHelperFactory,
                                            UpdaterServiceParameters,
                                            _installationInformationSerializer,
                                            _securityCenterFolderManager);
                        }
                        else if (gpackItem.Version >= new Version(5, 6))
                        {
                            installer = new SecurityCenterFiveSixSuiteInstaller(gpackItem,
                                            _processManager,
                                            _gpackManager,
                                            _registryManager,
                                            _securityCenterConfigurationManager,
                                            _scRestManager,
                                            _logHelperFactory,
                                            UpdaterServiceParameters,
                                            _installationInformationSerializer,
                                            _securityCenterFolderManager);
                        }
                        else if (gpackItem.Version >= new Version(5, 4))
                        {
                            installer = new SecurityCenterSuiteInstaller(gpackItem,
                                            _processManager,
                                            _gpackManager,
                                            _registryManager,
                                            _securityCenterConfigurationManager,
                                            _scRestManager,
                                            _logHelperFactory,
                                            UpdaterServiceParameters,
                                            _installationInformationSerializer,
                                            _securityCenterFolderManager);
                        }
                        else
                        {
                            installer = new SecurityCenterSrInstaller(gpackItem,
                                            _processManager,
                                            _gpackManager,
                                            _registryManager,
                                            _securityCenterConfigurationManager,
                                            _scRestManager,
                                            _logHelperFactory,
                                            UpdaterServiceParameters,
                                            _installationInformationSerializer,
                                            _securityCenterFolderManager);
                        }
                        // Subscriptions are added to each new installer, so events from installers
                        // built through IsInstallationCompleted or ManageInstallationCompletion
                        // are also forwarded to this manager's subscribers.
                        installer.SecurityCenterActivation += OnSecurityCenterActivationRequested;
                        installer.RefreshSystemId += OnRefreshSystemIdRequested;
                        installer.FixGusShortcut += OnFixGusShortcutRequested;
                        return installer;
                    }
                case GpackItemType.SecurityCenterCu:
                    {
                        SecurityCenterCuInstaller installer;
                        // CU items use a single version split: 5.8 and above get the newer
                        // installer, everything else the base CU installer.
                        if (gpackItem.Version >= new Version(5, 8))
                        {
                            installer = new SecurityCenterFiveEightCuInstaller(gpackItem,
                                                                            _processManager,
                                                                            _gpackManager,
                                                                            _registryManager,
                                                                            _logHelperFactory,
                                                                            _scRestManager,
                                                                            UpdaterServiceParameters,
                                                                            _installationInformationSerializer,
                                                                            _securityCenterFolderManager);
                        }
                        else
                        {
                            installer = new SecurityCenterCuInstaller(gpackItem,
                                                                       _processManager,
                                                                       _gpackManager,
                                                                       _registryManager,
                                                                       _logHelperFactory,
                                                                       _scRestManager,
                                                                       UpdaterServiceParameters,
                                                                       _installationInformationSerializer,
                                                                       _securityCenterFolderManager);

                        }
                        // CU installers only forward the shortcut request; they do not forward
                        // activation or system id events.
                        installer.FixGusShortcut += OnFixGusShortcutRequested;
                        return installer;
                    }
                case GpackItemType.Patroller:
                    return new PatrollerInstaller(gpackItem,
                                                 _processManager,
                                                 _gpackManager,
                                                 _registryManager,
                                                 _logHelperFactory,
                                                 _installationInformationSerializer);
                case GpackItemType.LantedorUpdater:
                    {
                        var installer = new UpdaterServiceInstaller(gpackItem,
                                                                    _processManager,
                                                                    _gpackManager,
                                                                    _registryManager,
                                                                    _logHelperFactory,
                                                                    _updaterServiceConfigurationManager,
                                                                    _installationInformationSerializer);
                        // Only the updater service installer is wired to the update tool request,
                        // which is turned into a progress manager call rather than a public event.
                        installer.UpdateToolInstallation += OnUpdateToolInstallationRequested;
                        return installer;
                    }
                case GpackItemType.SelfUpdate:
                    return new SelfUpdaterInstaller(gpackItem,
                                                     _processManager,
                                                     _gpackManager,
                                                     _registryManager,
                                                     _logHelperFactory,
                                                     _installationInformationSerializer);
                case GpackItemType.Sama:
                    return new SystemAvailabilityMonitorAgentInstaller(gpackItem,
                                                                       _processManager,
                                                                       _gpackManager,
                                                                       _registryManager,
                                                                       _logHelperFactory,
                                                                       _installationInformationSerializer);
                case GpackItemType.SecurityCenterSdk:
                    return new SecurityCenterSdkInstaller(gpackItem,
                                                                       _processManager,
                                                                       _gpackManager,
                                                                       _registryManager,
                                                                       _logHelperFactory,
                                                                       _installationInformationSerializer);
                case GpackItemType.Mobile:
                    return new MobileInstaller(gpackItem,
                                                    _processManager,
                                                    _gpackManager,
                                                    _registryManager,
                                                    _logHelperFactory,
                                                    _installationInformationSerializer,
                                                    _mobileConfigurationFolderManager);
                case GpackItemType.GenericItem:
                    return new GenericItemInstaller(gpackItem,
                                                    _processManager,
                                                    _gpackManager,
                                                    _registryManager,
                                                    _logHelperFactory,
                                                    _installationInformationSerializer);
                case GpackItemType.NativeWindowsUpdate:
                    return new WindowsUpdateInstaller(gpackItem,
                                                    _processManager,
                                                    _gpackManager,
                                                    _registryManager,
                                                    _logHelperFactory,
                                                    _installationInformationSerializer);
                case GpackItemType.StreamvaultControlPanel:
                    return new StreamvaultControlPanelInstaller(gpackItem,
                                                          _processManager,
                                                          _gpackManager,
                                                          _registryManager,
                                                          _logHelperFactory,
                                                          _installationInformationSerializer);
                // Unrecognised types produce null rather than an exception; GetInstallers handles
                // it, while IsInstallationCompleted and ManageInstallationCompletion do not check
                // for it.
                default:
                    return null;
            }
        }

        [ExcludeFromCodeCoverage]
        internal List<GpackItemInstaller> GetInstallers(GpackItems itemsToInstall)
        {
            var installers = new List<GpackItemInstaller>();
            // Each item is resolved independently, so one unsupported item does not stop the
            // others from being returned.
            foreach (var gpackItem in itemsToInstall.Items)
            {
                var itemInstaller = GetGpackItemInstaller(gpackItem);
                if (itemInstaller == null)
                {
                    // The item hash, not its name, identifies the rejected item in the log.
                    _logger.TraceWarning(CommonResources.STE_LOG_INVALID_ITEM_TO_INSTALL, gpackItem.Hash);
                    // The validation message carries the item type so the Error report explains
                    // why no installer exists; zero is passed as the second argument of the
                    // validation result.
                    var installationValidations = new InstallationValidations(new InstallationValidationResult(
                        string.Format(CommonResources.STE_FAILURE_ITEM_CANNOT_BE_INSTALLED, gpackItem.Type), 0,
                        InstallationValidationResult.MessageType.Error));
                    _progressManager.ChangeGpackItemProgressStatus(gpackItem, InstallationProgress.Error,
                        installationValidations);
                    continue;
                }
                installers.Add(itemInstaller);
            }
            return installers;
        }

        /// <summary>
        /// Installers run one at a time in their sorted order; the loop can end early when an
        /// installer stops the batch or an item needs a reboot, leaving later installers untouched
        /// for the next run.
        /// </summary>
        internal void Install(List<GpackItemInstaller> installers)
        {
            var criticalItemFailed = false;
            // Sorting uses the installers' own ordering and reorders the caller's list in place.
            installers.Sort();
            foreach (var currentInstaller in installers)
            {
                // Once a critical item has failed, every later item is rejected here, and the
                // continue path keeps the flag true, so the rest of the batch is refused. Example:
                // critical A fails, then B and C are both reported as Error without running.
                if (!ValidateInstallationPreparation(currentInstaller, criticalItemFailed))
                {
                    criticalItemFailed = criticalItemFailed || currentInstaller.Critical;
                    continue;
                }
                var preInstallationSuccess = ExecutePreInstallationSteps(currentInstaller);
                // When pre-installation fails the install step is skipped and completion handling
                // still runs with Error, so the failure is published and post-installation tasks
                // see it.
                var installationResult = !preInstallationSuccess ? InstallationProgress.Error : InstallationProgress.Complete;
                if (preInstallationSuccess)
                {
                    installationResult = ExecuteInstallation(currentInstaller);
                }
                ManageInstallationCompletion(currentInstaller, installationResult);
                // An installer can stop the batch; on success additional information is saved and
                // the loop ends, on failure the item is marked Error again and the loop goes on to
                // the next installer.
                if (!currentInstaller.ContinueInstallation)
                {
                    _securityCenterConfigurationManager.PersistAdditionnalInformationOnDisk();
                    if (installationResult != InstallationProgress.Error)
                    {
                        return;
                    }
                    _progressManager.ChangeGpackItemProgressStatus(currentInstaller.Item, InstallationProgress.Error, null);
                }
                // The flag is read after completion handling, which clears it when the reboot
                // limit is exceeded, so only an item still waiting for a restart ends the batch
                // here.
                if (currentInstaller.Item.InstallationNeedsReboot)
                {
                    _securityCenterConfigurationManager.PersistAdditionnalInformationOnDisk();
                    return;
                }
                // The flag is recomputed from this item alone, so a later non-critical success or
                // a critical success sets it back to false.
                criticalItemFailed = currentInstaller.Critical && installationResult == InstallationProgress.Error;
            }
        }

        /// <summary>
        /// Any one failed condition rejects the item. The disk-space check comes last, so it only
        /// runs when every cheaper condition has passed. IsPrerequisiteInstalled returns false when a
        /// prerequisite is missing.
        /// </summary>
        internal bool ValidateInstallationPreparation(GpackItemInstaller installer, bool criticalItemFailed)
        {

            if (criticalItemFailed || !installer.Item.IsInstallable || installer.Item.PreparationFailed ||
                !IsPrerequisiteInstalled(installer.Item) || !installer.HasAvailableDiskSpace())
            {
                // Only the critical-failure case gets a user-facing detail; the other failing
                // conditions rely on details added by the checks themselves or on the generic
                // detail below.
                if (criticalItemFailed)
                {
                    installer.Item.AddDetail(CommonResources.STE_ERROR_CRITICAL_INSTALLATION_FAILED);
                }
                _progressManager.ChangeGpackItemProgressStatus(installer.Item, InstallationProgress.Error, null);
                // This detail is added for every rejection, whichever condition failed, and
                // records the preparation and installability flags to help tell the causes apart.
                installer.Item.AddDetail(null, $"Installation:Validation FAILED, Download or extract failed: {installer.Item.PreparationFailed}, IsInstallable: {installer.Item.IsInstallable}", GusErrorCode.InstallationPreparationFailed);

                _logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_PREPARATION_STEPS_FAILED);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only CustomException is caught here and turned into false; any other exception from
        /// pre-installation tasks leaves this method and stops Install.
        /// </summary>
        internal bool ExecutePreInstallationSteps(GpackItemInstaller installer)
        {
            try
            {
                // On success nothing is reported; the caller goes on to ExecuteInstallation, which
                // sets the item to InProcess.
                installer.PerformPreInstallationTasks();
            }
            catch (CustomException e)
            {
                installer.Item.AddDetail($"Installation:Preparation failed: {e.Message}", null, GusErrorCode.PreInstallationFailed);
                _logger.TraceError(e, CommonResources.STE_LOG_INSTALLATION_FAILED, installer.Item.Name);
                return false;
            }
            return true;
        }

        internal InstallationProgress ExecuteInstallation(GpackItemInstaller installer)
        {
            try
            {
                // InProcess is reported before the wait below, so an item can show as in progress
                // during the up to five minutes spent waiting.
                _progressManager.ChangeGpackItemProgressStatus(installer.Item, InstallationProgress.InProcess, null);
                _logger.TraceInformation(CommonResources.STE_BEGIN_INSTALLATION, installer.Item.Name);

                // Waits at most five minutes for the installer service; if it stays busy the item
                // fails through the CustomException path with a message naming the item.
                if (!_processManager.WaitForInstallerServiceToBeFree(new TimeSpan(0, 5, 0)))
                {
                    var message = string.Format(CommonResources.STE_INSTALLATION_CURRENTLY_RUNNING, installer.Item.Name);
                    throw new CustomException(message, new CustomFault(message));
                }

                // The installer decides the resulting state, for example Complete or RebootNeeded,
                // which ManageInstallationCompletion then adjusts.
                return installer.InstallItem();
            }
            catch (CustomException e)
            {
                // The exception message is stored both as the user-facing detail and in the
                // technical detail text.
                installer.Item.AddDetail(e.Message, $"Installation:FAILED {e.Message}", GusErrorCode.InstallationError);
                _logger.TraceError(e, CommonResources.STE_LOG_INSTALLATION_FAILED, installer.Item.Name);
                return InstallationProgress.Error;
            }
            catch (Exception e)
            {
                // Unexpected exceptions get a generic user message and are still converted to
                // Error so the batch can continue.
                installer.Item.AddDetail(CommonResources.STE_FAILURE_INSTALLATION_UNKNOWN_ERROR, "Installation:Unexpected Error.", GusErrorCode.InstallationError);
                _logger.TraceError(e, CommonResources.STE_LOG_ERROR_DURING_INSTALLATION);
                return InstallationProgress.Error;
            }
        }

        /// <summary>
        /// A prerequisite in the current batch is judged by its reported progress; otherwise it
        /// must be a known update whose product is installed at that update's version or higher.
        /// </summary>
        internal bool IsPrerequisiteInstalled(GpackItem item)
        {
            if (item.PrerequisiteHash == null) return true;

            // The progress snapshot is taken at call time, so the prerequisite's state reflects
            // items already processed earlier in this Install run.
            var progress = _progressManager.GetProgress(DateTime.Now);

            //Check if item we depend upon is in the current installation batch
            if (progress.ItemsToInstall.Any(x => x.GpackItem.Hash == item.PrerequisiteHash))
            {
                var preRequisite = progress.ItemsToInstall.Find(x => x.GpackItem.Hash == item.PrerequisiteHash);
                // RebootNeeded counts as installed, so an item can follow a prerequisite that is
                // only waiting for a restart.
                var isPrerequisiteInstalled = preRequisite.Progress == InstallationProgress.Complete
                                              || preRequisite.Progress == InstallationProgress.RebootNeeded;
                if (!isPrerequisiteInstalled)
                    item.AddDetail(string.Format(CommonResources.STE_ERROR_PREREQUISITE_INSTALLATION_FAILED, item.PrerequisiteName));
                return isPrerequisiteInstalled;
            }

            //Check if item we depend upon is already installed
            var update = GetUpdateByHash(item.PrerequisiteHash);
            // An unknown prerequisite hash is treated as an unmet prerequisite.
            if (update == null)
            {
                item.AddDetail(CommonResources.STE_ERROR_PREREQUISITE_NOT_FOUND);
                return false;
            }
            var produiCodeIsInstalled = IsProductAtMinimalVersion(update);
            if (!produiCodeIsInstalled)
                item.AddDetail(string.Format(CommonResources.STE_ERROR_PREREQUISITE_NOT_UP_TO_DATE, item.PrerequisiteName));
            return produiCodeIsInstalled;
        }

        private Update GetUpdateByHash(string hash)
        {
            // SingleOrDefault returns null when no update matches the hash and throws when more
            // than one does, so the hashes held by the update manager must be distinct.
            return _updateManager.GetMultiple(u => u.Hash != null && u.Hash.Equals(hash)).SingleOrDefault();
        }

        private bool IsProductAtMinimalVersion(Update update)
        {
            string productNameRegex;
            try
            {
                // An ArgumentOutOfRangeException from the helper is taken to mean no display-name
                // pattern exists for the product, and the prerequisite is then reported as not up
                // to date.
                productNameRegex = ProductNameHelper.GetDisplayNameRegex(update.ProductId);
            }
            catch (ArgumentOutOfRangeException e)
            {
                _logger.TraceError(e, "Unable to validate installed product version.");
                return false;
            }

            // A product that the registry lookup does not find yields null and is treated as
            // missing.
            var productVersion = _registryManager.GetProductVersionByProductNameRegex(productNameRegex);
            if (productVersion != null)
            {
                // Version comparison is component by component: an installed 5.8.1 meets an update
                // at 5.8, while 5.7.9 does not.
                return productVersion >= update.Version;
            }
            return false;
        }
    }
}
