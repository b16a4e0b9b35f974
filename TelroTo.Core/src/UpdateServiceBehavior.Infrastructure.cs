/*
 * Runs the update service's startup, configuration and background upkeep, and forwards its state
 * to the hubs and to the master. Startup loads every persisted setting, sets up modules and logs,
 * then runs an ordered list of startup steps and starts delayed checks and a randomly timed
 * cleanup timer. Most helpers branch on GetGusType(), so master-only and standalone-only work is
 * skipped on other roles. Failures are mostly logged and swallowed one step at a time, so one
 * failing call does not stop the steps around it. Downloads resumed here are converted into a
 * single GpackItem and passed to CompleteDownload once the download task ends.
 */
using System.Threading;
using TelroTo.Business;
using TelroTo.Business.Constants;
using TelroTo.Business.Events;
using TelroTo.Business.Helpers;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using Update = TelroTo.Business.Model.Updates.Update;
using TelroTo.Business.SignalRProxy;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Core.Models;
using TelroTo.Modules;
using TelroTo.Modules.Core.Failure;
using TelroTo.Modules.Core.HostsFile;
using TelroTo.Modules.Core.SystemInformation;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Exceptions;
using TelroTo.Modules.Download.Helpers;
using TelroTo.Modules.SystemReporting;
using Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GpackItem = TelroTo.Business.Model.Items.GpackItem;
using GpackType = TelroTo.Business.Model.Gpacks.GpackType;
using JsonHelper = TelroTo.Common.Helpers.JsonHelper;
using Resources = TelroTo.Common.Resources.CommonResources;

namespace TelroTo.Core
{
    /// <summary>
    /// Implement Update Service specific and infrastructure tasks.
    /// </summary>
    public partial class UpdateServiceBehavior : IUpdateServiceBehavior, IDisposable,
        IRequestHandler<InitializeMasterConnection>,
        IRequestHandler<InitializeMasterConnection, VoidType>,
        IRequestHandler<RestartWebApiRequest>,
        IRequestHandler<RestartWebApiRequest, VoidType>
    {
        #region Private Methods

        /// <summary>
        /// Refreshes disk space, proxy and endpoint diagnostics, plus master diagnostics when this
        /// GUS is the master. All calls share one try block, so an exception in an early refresh
        /// skips every later one; it is only logged.
        /// </summary>
        private void RefreshDiagnostics()
        {
            _logger.TraceDebug(Resources.STE_LOG_REFRESH_DIAGNOSTICS);

            try
            {
                _diagnosticBusiness.RefreshDiskSpaceDiagnostic();
                _diagnosticBusiness.RefreshProxyConfiguredAndWorkingDiagnostic();
                _diagnosticBusiness.RefreshEndpointsDiagnostics();

                var gusType = GetGusType();
                if (gusType == GusType.Master)
                {
                    _masterBusiness.RefreshDiagnostics();
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, Resources.STE_LOG_FAILED_REFRESH_DIAGNOSTICS);
            }
        }

        /// <summary>
        /// Records the outcome of a manual update check as a diagnostic entry. Details holds the
        /// exception message, or null when no exception is given.
        /// </summary>
        private void SetCheckForUpdatesDiagnostic(DiagnosticType diagnosticType, Exception ex = null)
        {
            string message = diagnosticType == DiagnosticType.Success 
                ? Resources.STE_DIAGNOSTICS_CHECK_FOR_UPDATES_SUCCESS 
                : Resources.STE_DIAGNOSTICS_CHECK_FOR_UPDATES_FAILED;

            _diagnosticBusiness.SetDiagnostic(new DiagnosticEntry
            {
                Type = diagnosticType,
                Code = DiagnosticCode.GusManualCheckUpdate,
                Message = message,
                Details = ex?.Message
            });

            // Any type other than Success, including Warning, also re-runs the endpoint
            // diagnostics.
            if (diagnosticType != DiagnosticType.Success)
            {
                _diagnosticBusiness.RefreshEndpointsDiagnostics();
            }
        }

        /// <summary>
        /// Pushes the locally cached GUS state, products, updates and alerts to the master. Each
        /// send has its own try block, so a failure in one is logged and the later sends still run.
        /// </summary>
        private void TrySendCachedState()
        {
            try
            {
                SendGusStateToMaster(GetGusState());
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while sending cached GUS state to Main GUS");
            }

            try
            {
                SendProductsToMaster(_productBusiness.GetProducts());
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while sending cached products to Main GUS");
            }

            try
            {
                SendUpdatesToMaster(_updateBusiness.GetUpdates());
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while sending cached updates to Main GUS");
            }

            try
            {
                // Only Error and Warning diagnostics are sent as alerts. Concat is lazy, so the
                // lists are actually read inside SendAlertsToMaster, and any exception raised
                // while reading them is caught here too.
                var diagnosticAlerts = GetDiagnosticAlerts(new List<DiagnosticType>
                {
                    DiagnosticType.Error,
                    DiagnosticType.Warning
                });

                var compatibilityAlerts = GetCompatibilityAlerts();
                var alerts = diagnosticAlerts.Concat<Alert>(compatibilityAlerts);

                SendAlertsToMaster(alerts);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while sending cached alerts to Main GUS");
            }
        }

        /// <summary>
        /// Returns true when there is no proxy or it was disposed, and false only when unhooking or
        /// disposing threw. In that case the field keeps its old proxy.
        /// </summary>
        private bool TryDisposeMasterSignalR()
        {
            try
            {
                if (_masterSignalRProxy != null)
                {
                    // Handlers are removed before Dispose, so events raised while the connection
                    // shuts down no longer reach this class.
                    _masterSignalRProxy.OnConnected -= MasterSignalRProxyOnConnectedEvent;
                    _masterSignalRProxy.ExecuteMessageEvent -= MasterSignalRProxyOnExecuteMessageEvent;

                    _masterSignalRProxy.Dispose();
                    // The field is cleared only after Dispose returns, so a later call can try
                    // again on a proxy whose disposal failed.
                    _masterSignalRProxy = null;
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, Resources.STE_LOG_FAILED_TO_DISPOSE_MAIN_SIGNALR_CONNECTION);
            }

            return false;
        }

        private void SetApplicationState(ApplicationState state)
        {
            // The old and new states are logged before the assignment, so the log shows the
            // transition even if the setter throws.
            _logger.TraceInformation($"Application state change. (OldState={this.State}, NewState={state})");
            this.State = state;
        }

        /// <summary>
        /// Calls Initialize on each module in order. A module can fail in two ways: by throwing,
        /// which is logged and skips the state check, or by ending in the Faulted state, which is
        /// logged together with its diagnostic entries.
        /// </summary>
        private void InitializeModules()
        {
            foreach (var module in _modules)
            {
                try
                {
                    _logger.TraceInformation($"Initializing module (Name={module.Name})");
                    module.Initialize();
                }
                catch (Exception ex)
                {
                    _logger.TraceError(ex, $"An error occurred while initializing module (Name={module.Name})");
                    // A module that threw is not checked for Faulted here; LoadModules still reads
                    // its state later.
                    continue;
                }

                if (module.State == ModuleState.Faulted)
                {
                    string diagnosticOutput = BuildDiagnosticOutput(module.DiagnosticEntries);
                    string details = !string.IsNullOrWhiteSpace(diagnosticOutput)
                        ? $"{Environment.NewLine}Details:{Environment.NewLine}{diagnosticOutput}"
                        : null;

                    _logger.TraceError($"An error occurred while initializing module (Name={module.Name}){details}");
                }
            }
        }

        /// <summary>
        /// Loads each module that is not Faulted, using the state left by InitializeModules.
        /// Faulted modules are only logged. A module that faults during Load is reported with its
        /// diagnostic entries, and an exception in one module does not stop the loop.
        /// </summary>
        private void LoadModules()
        {
            foreach (var module in _modules)
            {
                if (module.State != ModuleState.Faulted)
                {
                    try
                    {
                        _logger.TraceInformation($"Loading module (Name={module.Name})");
                        module.Load();
                    }
                    catch (Exception ex)
                    {
                        _logger.TraceError(ex, $"An error occurred while loading module (Name={module.Name})");
                        continue;
                    }

                    if (module.State == ModuleState.Faulted)
                    {
                        string diagnosticOutput = BuildDiagnosticOutput(module.DiagnosticEntries);
                        string details = !string.IsNullOrWhiteSpace(diagnosticOutput)
                            ? $"{Environment.NewLine}Details:{Environment.NewLine}{diagnosticOutput}"
                            : null;

                        _logger.TraceError($"An error occurred while loading module (Name={module.Name}){details}");
                    }
                }
                else
                {
                    _logger.TraceInformation($"Unable to load module, the module is faulted (Name={module.Name})");
                }
            }
        }

        /// <summary>
        /// Formats one line per entry as "[Type] Context - Message", with Details on the next line
        /// when it is not blank. For example, Type Error, Context Db, Message timeout and Details
        /// retry produce "[Error] Db - timeout", a newline, "retry" and a trailing newline. No
        /// entries give an empty string, which callers drop through IsNullOrWhiteSpace.
        /// </summary>
        private string BuildDiagnosticOutput(IEnumerable<DiagnosticEntry> diagnosticEntries)
        {
            StringBuilder message = new StringBuilder();

            foreach (DiagnosticEntry diagnosticEntry in diagnosticEntries)
            {
                string details = !string.IsNullOrWhiteSpace(diagnosticEntry.Details) ? Environment.NewLine + diagnosticEntry.Details : string.Empty;
                message.AppendLine($"[{diagnosticEntry.Type}] {diagnosticEntry.Context} - {diagnosticEntry.Message}{details}");
            }

            return message.ToString();
        }

        /// <summary>
        /// Loads every persisted parameter set and manager in a fixed order. Nothing here is
        /// guarded, so the first Load that throws stops all later ones and passes the exception to
        /// the caller.
        /// </summary>
        private void LoadConfiguration()
        {
            // The program data folder is created first (CreateDirectory does nothing if it
            // exists), so the Load calls can use it.
            Directory.CreateDirectory(GlobalConstants.GetProgramDataFolderUpdaterService());

            _masterGusParameters.Load();
            _updaterServiceParameters.Load();
            _applicationParameters.Load();
            _internetCheckerSettings.Load();
            _clientPinnedCertificateManager.Load();
            _serverPinnedCertificateManager.Load();
            _slaveManager.Load();
            _serverManager.Load();
            _productBlueprintManager.Load();
            _productManager.Load();
            _updateManager.Load();
            _slaveEnrollmentRequestManager.Load();
            _localMachineInformationManager.Load();
            _updateRequestManager.Load();
            _compatibilityAlertManager.Load();
            _coreCleanupSettingsBusiness.LoadCoreCleanupSettings();

        }

        /// <summary>
        /// The Task.Delay continuations are not awaited, so this method returns at once and
        /// AutoOnlineCheck and AutoEnroll run later, each on its own schedule.
        /// </summary>
        private void StartTimers()
        {
            StartCoreCleanupTimer();

            // The first check for updates and the first enrolment run once their settings' waits
            // (seconds) have passed; the saved maintenance schedule is set up beside them.
            Task.Delay(TimeSpan.FromSeconds(FirstCheckWaitTime)).ContinueWith(task => AutoOnlineCheck());
            Task.Delay(TimeSpan.FromSeconds(FirstEnrollWaitTime)).ContinueWith(task => AutoEnroll());
            _maintenanceBusiness.RefreshMaintenanceSchedule();
        }

        /// <summary>
        /// The timer's first delay is random, taken from the cleanup settings' bounds, and
        /// Timeout.Infinite is passed as the last argument. The helper is stored in a field so it
        /// stays referenced.
        /// </summary>
        private void StartCoreCleanupTimer()
        {
            int timeout = GetCoreCleanupScheduleTimeout();
            _onCoreCleanupTimerHelperElapsed = new TimerHelper(OnCoreCleanupTimerElapsed, null, timeout, Timeout.Infinite);
        }

        /// <summary>
        /// Copies the saved log path and retention period into the global log settings, prefixes
        /// log files with the machine name, then renames existing debug files to match the path and
        /// prefix. Only CustomException is caught; any other exception reaches the caller.
        /// </summary>
        private void ConfigureLogs()
        {
            try
            {
                var logSettings = LogManager.GetLogSettings();
                logSettings.LogPath = _updaterServiceParameters.LogInformation.LogPath;
                logSettings.RetentionPeriod = _updaterServiceParameters.LogInformation.RetentionPeriod;
                logSettings.Prefix = Environment.MachineName;
                
                LogManager.SetSettings(logSettings);
                LogManager.RenameDebugFiles(logSettings.LogPath, logSettings.Prefix);
            }
            catch (CustomException ex)
            {
                _logger.TraceError(ex, Resources.STE_LOG_ERROR_WHILE_CONFIGURING_LOGS);
            }
        }

        /// <summary>
        /// The order matters: this GUS is set as master first, and only then does it enroll and
        /// open the master connection.
        /// </summary>
        private void CompleteScInstallation()
        {
            _logger.TraceInformation(Resources.STE_LOG_INSTALLATION_OF_SC_COMPLETED);
            TrySetGusAsMaster();
            TryInitializeMasterConnection();
        }

        private void SetCollectionPolicy(int? collectionPolicy)
        {
            _settingBusiness.SetCollectionPolicy(collectionPolicy);
        }

        private void SetBackgroundCheckForUpdates(bool? allowCheckForUpdates)
        {
            _settingBusiness.SetCheckForUpdatesFromInstallation(allowCheckForUpdates);
        }

        /// <summary>
        /// Sends the same state to three places in turn: the legacy hub, the web hub and the
        /// master. An exception from an earlier send stops the later ones.
        /// </summary>
        private void InvokeSendGusState(GusState gusState)
        {
            _legacyHubWrapper.SendGusState(gusState);
            _webHubWrapper.SendGusState(gusState);
            SendGusStateToMaster(gusState);
        }

        /// <summary>
        /// Runs the startup steps in this fixed order; the log folder is set before anything else
        /// logs to it. RefreshSecurityCenterSystemInfoAsync is started but not waited on, so
        /// RefreshDiagnostics and the remaining steps can run before it finishes.
        /// SetActiveProxyAsync also returns without waiting.
        /// </summary>
        private void RunStartupOperations()
        {
            SetDefaultLogFolder();
            TrySetScRestPassword();
            TrySetServerList();
            SetActiveProxyAsync();
            SetServerAddresses();
            TryInitializeMasterConnection();
            FixGusShortcut();
            SetSecurityCenterMode(false);
            HandlePendingOperations();
            TrySetMasterAsPeer();
            RefreshSecurityCenterSystemInfoAsync();
            RefreshDiagnostics();
            TrySetServiceInformation();
            TraceServiceStarted();
        }

        /// <summary>
        /// Only a master sets server addresses; other GUS types return before logging anything.
        /// Errors are logged and not rethrown.
        /// </summary>
        private void SetServerAddresses()
        {
            var gusType = GetGusType();
            if (gusType != GusType.Master)
            {
                return;
            }

            _logger.TraceInformation("Setting server addresses...");

            try
            {
                _masterBusiness.SetServerAddresses();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "An error occured while setting server addresses");
            }
        }

        /// <summary>
        /// A master always sets the SC REST authorization. A standalone GUS does so only when the
        /// SecurityCenter product is present, has the SecurityCenter type and lists a "Server"
        /// feature, and the default endpoint is set first. Other GUS types do nothing.
        /// </summary>
        private void TrySetScRestPassword()
        {
            var gusType = GetGusType();
            if (gusType == GusType.Master)
            {
                _masterBusiness.TrySetScRestAuthorization();
                return;
            }

            if (gusType == GusType.Standalone)
            {
                var securityCenter = _productBusiness.GetProduct(ProductIds.SecurityCenter);
                
                // The type pattern also rules out a null product, so a missing SecurityCenter
                // entry simply skips this block.
                if (securityCenter is SecurityCenter securityCenterProduct && securityCenterProduct.InstalledFeatures.Contains("Server"))
                {
                    _masterBusiness.SetDefaultScRestEndpoint();
                    _masterBusiness.TrySetScRestAuthorization();
                }
            }
        }

        /// <summary>
        /// The master SignalR connection is started only when enrollment reports success; otherwise
        /// nothing else happens.
        /// </summary>
        private void TryInitializeMasterConnection()
        {
            if (_slaveBusiness.TryEnroll())
            {
                TryInitializeMasterSignalR();
            }
        }

        /// <summary>
        /// Moves the log folder to the install location only while the saved path is still the
        /// default constant. The folder is created before the new settings are saved;
        /// OverwriteSettings and RetentionPeriod keep their saved values. Any failure, including a
        /// null saved path, is logged.
        /// </summary>
        private void SetDefaultLogFolder()
        {
            try
            {
                string defaultLogFolder = GlobalConstants.GetDefaultLogPath(GetInstalledLocation());
                
                var savedLogSettings = _settingBusiness.GetLogSettings();
                if (SetLogFolderToInstallLocation(savedLogSettings.LogPath, defaultLogFolder))
                {
                    Directory.CreateDirectory(defaultLogFolder);

                    var logSettings = new LogSettings
                    {
                        LogPath = defaultLogFolder,
                        OverwriteSettings = savedLogSettings.OverwriteSettings,
                        RetentionPeriod = savedLogSettings.RetentionPeriod
                    };

                    _settingBusiness.SetLogSettings(logSettings, new Dictionary<int, string>());
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, Resources.STE_LOG_FAILED_SET_LOG_PATH);
            }
        }

        private static string GetInstalledLocation()
        {
            // Turns the executing assembly's CodeBase URI into a local path and keeps its
            // directory. For example, a URI for C:\Apps\Svc\svc.exe gives C:\Apps\Svc.
            return Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
        }

        /// <summary>
        /// True only when the current folder equals the default log folder constant and the
        /// install-based folder does not, both compared without regard to case under invariant
        /// culture. If they are already equal, nothing needs to move.
        /// </summary>
        internal static bool SetLogFolderToInstallLocation(string currentLogFolder, string installedLocationLogFolder)
        {
            return currentLogFolder.Equals(GlobalConstants.DefaultLogFolderPath, StringComparison.InvariantCultureIgnoreCase)
                   && !installedLocationLogFolder.Equals(GlobalConstants.DefaultLogFolderPath, StringComparison.InvariantCultureIgnoreCase);
        }

        private void TraceServiceStarted()
        {
            // The version is read from the registry under a fixed product name and written into
            // the startup message.
            var productVersion = _registryManager.GetProductVersionByProductName("Lantedor Update Service");
            _logger.TraceInformation(Resources.STE_LOG_APP_START, productVersion);
        }

        /// <summary>
        /// Asks the installation business whether a self update may go ahead and logs the result.
        /// If the check itself throws, the exception is logged and true is returned, so a failed
        /// check does not block the update.
        /// </summary>
        private bool EnsureSelfUpdateCanProceed(IEnumerable<Update> updates)
        {
            try
            {
                bool proceed = _installationBusiness.CanSelfUpdateProceed(updates);

                var message = proceed
                    ? Resources.STE_LOG_SELF_UPDATE_VALIDATION_ALLOWED
                    : Resources.STE_LOG_SELF_UPDATE_VALIDATION_REFUSED;
                _logger.TraceInformation(message);

                return proceed;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, Resources.STE_LOG_SELF_UPDATE_VALIDATION_FAILED);
                return true;
            }
        }

        private void RefreshOnlineTokenIfNeeded(SecurityCenterSystemInformation previousSystemInfo, SecurityCenterSystemInformation newSystemInfo)
        {
            // The online token is refreshed when either the system id or the collection policy
            // differs between the previous and the new system information.
            if (previousSystemInfo.SystemId != newSystemInfo.SystemId || previousSystemInfo.CollectionPolicy != newSystemInfo.CollectionPolicy)
            {
                _logger.TraceInformation(Resources.STE_LOG_REFRESHING_ONLINE_TOKEN);
                RefreshOnlineToken();
            }
        }

        /// <summary>
        /// Refreshes the stored token through the settings first, then resets the authentication
        /// service's online token.
        /// </summary>
        private void RefreshOnlineToken()
        {
            _settingBusiness.RefreshOnlineToken();
            _authenticationService.ResetOnlineAuthenticationToken();
        }

        private void InvokeGetLocalProductsAndUpdates()
        {
            // The null-conditional invoke does nothing when no handler is attached.
            GetLocalProductsAndUpdates?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Returns the update business's reboot flag and logs when it is set. If the check throws,
        /// the error is logged and false is returned.
        /// </summary>
        private bool IsRebootRequired()
        {
            try
            {
                var result = _updateBusiness.RebootRequired();
                if (result == true)
                {
                    _logger.TraceInformation(Resources.STE_LOG_REBBOT_REQURED_FLAG);
                }
                return result;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, Resources.STE_LOG_FAILED_TO_VERIFY_IF_THE_MACHINE_NEEDS_REBOOTED);
            }
            return false;
        }

        private void InvokeSendProducts()
        {
            SendProducts?.Invoke(this, new EventArgs());
        }

        public void SendLegacyProductsAndUpdates(LocalProductsAndUpdatesResults products)
        {
            _legacyHubWrapper.SendProductsAndUpdates(products);
        }

        public void SendLegacyProducts(LocalProductsAndUpdatesResults products)
        {
            _legacyHubWrapper.SendProducts(products);
        }

        private void InitializeServiceState()
        {
            // A pending installation at startup puts the service in CompletedDownload instead of
            // Idle.
            UpdateServiceState serviceState = _installationBusiness.HasPendingInstallation ? UpdateServiceState.CompletedDownload : UpdateServiceState.Idle;
            ServiceState = serviceState;
        }

        /// <summary>
        /// CompleteInstallation is not guarded, so if it throws no follow-up check runs. The
        /// follow-up CheckForUpdate gets the inverse of isAutoUpdate, and its errors are only
        /// logged.
        /// </summary>
        private void InvokeConfirmInstallationCompletion(bool isAutoUpdate)
        {
            CompleteInstallation();

            try
            {
                CheckForUpdate(!isAutoUpdate);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, $"Failed to check for update after installation completion");
            }
        }

        private void InvokeDownloadOnlyCompleted()
        {
            // Only the web hub receives the refreshed update list when a download-only run
            // finishes.
            _webHubWrapper.SendUpdates(_updateBusiness.GetUpdates());
        }

        private void InvokeServiceStateRequested(UpdateServiceState serviceState)
        {
            _legacyHubWrapper.SendServiceState(serviceState);
        }

        private void InvokeWebApiRequiresReboot(EventArgs eventArgs)
        {
            WebApiRequiresReboot?.Invoke(this, eventArgs);
        }
        private void InvokeInstallationNeedsReboot()
        {
            _webHubWrapper.SendNotification(Resources.STE_INSTALLATION_REBOOT_EXECUTED, NotificationSeverity.Warning);
        }

        private void InvokeRebootSystemFailed()
        {
            _webHubWrapper.SendNotification(Resources.STE_REBOOT_SYSTEM_FAILED, NotificationSeverity.Error);
        }

        /// <summary>
        /// Marks the service as downloading, then starts the download without waiting. The
        /// continuation runs however the download task ends, including when it faults, and reports
        /// the result through CompleteDownload as a one-item batch.
        /// </summary>
        private void ResumeDownload(DownloadRequest downloadRequest)
        {
            ServiceState = UpdateServiceState.Download;

            _downloadService.DownloadAsync(downloadRequest).ContinueWith(t =>
            {
                // The matching update record may be missing. Then ProductId becomes Guid.Empty,
                // Hash and Version stay null and no installed version is looked up.
                var update = _updateBusiness.GetUpdates(x => x.Id == downloadRequest.Download.Id)?.FirstOrDefault();
                var productId = update?.ProductId;

                Version installedVersion = null;
                if (productId != null)
                {
                    installedVersion = _productBusiness.GetProduct(productId.Value)?.Version;
                }

                var gpackItem = new GpackItem()
                {
                    ProductId = productId ?? Guid.Empty,
                    Id = downloadRequest.Download.Id,
                    Hash = update?.Hash,
                    Name = downloadRequest.Download.Name,
                    Type = _mappingHelper.Map<TelroTo.Modules.Download.Business.Models.GpackType, GpackItemType>(downloadRequest.Download.Type),
                    DownloadUrl = downloadRequest.Download.DownloadUrl,
                    FileSize = downloadRequest.Download.FileSize,
                    PreparationFailed = HasDownloadRequestFailed(downloadRequest.Id),
                    Version = update?.Version,
                    InstalledVersion = installedVersion
                };

                SetDetails(gpackItem, downloadRequest.Id);

                CompleteDownload(new GpackItems() { Items = new List<GpackItem>() { gpackItem } }, false, false);
            });
        }

        /// <summary>
        /// Stores a fixed GUS password value, switches this GUS to master through the master
        /// business, then refreshes the online token.
        /// </summary>
        private void SetGusAsMaster()
        {
            _logger.TraceInformation(Resources.STE_LOG_CONFIGURING_MASTER_GUS);

            var gusV1Password = "<GUS_V1_PASSWORD_HASH>";
            _updaterServiceParameters.SaveGusPassword(gusV1Password);

            _masterBusiness.SetGusAsMaster();

            RefreshOnlineToken();
        }

        private void SetMasterRechecked()
        {
            _masterGusParameters.SaveMasterRechecked(true);
        }

        /// <summary>
        /// On a master, the slave configuration is pushed to the master hub after the password
        /// change, so slaves receive the updated settings.
        /// </summary>
        private void ChangeGusPassword(PasswordChange passwordChange)
        {
            _settingBusiness.ChangeGusPassword(passwordChange);

            var gusType = GetGusType();
            if (gusType == GusType.Master)
            {
                _masterHubWrapper.SetSlaveConfiguration(_settingBusiness.GetSlaveConfiguration());
            }
        }

        /// <summary>
        /// Only a master tries to register itself as a peer; other types return without doing
        /// anything.
        /// </summary>
        private void TrySetMasterAsPeer()
        {
            var gusType = GetGusType();
            if (gusType == GusType.Master)
            {
                _masterBusiness.TrySetMasterAsPeer();
            }
        }

        /// <summary>
        /// Returns the master business's result on a master, and false for every other GUS type
        /// without trying anything.
        /// </summary>
        private bool TrySetServerList()
        {
            var gusType = GetGusType();
            if (gusType == GusType.Master)
            {
                return _masterBusiness.TrySetServerList();
            }

            return false;
        }

        /// <summary>
        /// Waits for the system information refresh before refreshing the license and diagnostics,
        /// so those run on the refreshed data. If that task faults, Wait throws an
        /// AggregateException and the later steps are skipped.
        /// </summary>
        private void ThrottlerExecuteCoreBackgroundAction()
        {
            _logger.TraceDebug(Resources.STE_LOG_RUN_BACKGROUND_ACTIONS);
            TrySetScRestPassword();
            RefreshSecurityCenterSystemInfoAsync().Wait();
            RefreshLicense();
            RefreshDiagnostics();
        }

        private void SetActiveProxyAsync()
        {
            _peerFinder.SetActiveProxyAsync();
        }

        /// <summary>
        /// Maps each listed GpackType to its item type: Hotfix maps to One and GrUpgrader to Other.
        /// Any value not listed falls back to SupportedVersion.
        /// </summary>
        private GpackItemType GetGpackItemType(GpackType updateType)
        {
            switch (updateType)
            {
                case GpackType.SupportedVersion:
                    return GpackItemType.SupportedVersion;
                case GpackType.Gunify:
                    return GpackItemType.OneUpdaterToolkit;
                case GpackType.GunifyFixSuite:
                    return GpackItemType.OneUpdaterToolkitFixSuite;
                case GpackType.OneUpdater:
                    return GpackItemType.OneUpdater;
                case GpackType.SoftwareUpdate:
                    return GpackItemType.Software;
                case GpackType.SoftwarePatch:
                    return GpackItemType.Patch;
                case GpackType.SystemCompatibility:
                    return GpackItemType.SystemCompatibility;
                case GpackType.Hotfix:
                    return GpackItemType.One;
                case GpackType.GrUpgrader:
                    return GpackItemType.Other;
                case GpackType.LicenseVerifier:
                    return GpackItemType.LicenseVerifier;
                case GpackType.LicenseUpdaterHelper:
                    return GpackItemType.LicenseUpdaterHelper;
                case GpackType.ClientInstallerHelper:
                    return GpackItemType.ClientInstallerHelper;
                case GpackType.RecommendedFirmware:
                    return GpackItemType.RecommendedFirmware;
                case GpackType.PrivilegedStatement:
                    return GpackItemType.PrivilegedStatement;
                default:
                    return GpackItemType.SupportedVersion;
            }
        }

        /// <summary>
        /// A request counts as failed unless it exists and is both Finished and Success; for
        /// example, a Finished request with a Failed result returns true.
        /// </summary>
        private bool HasDownloadRequestFailed(Guid downloadRequestId)
        {
            DownloadRequest request = _downloadService.GetDownloadRequest(downloadRequestId);
            return request == null || (request.State.Status != DownloadStatus.Finished || request.State.Result != DownloadResult.Success);
        }

        /// <summary>
        /// Adds details to the item from the stored request: a general download failure message
        /// when the result is Failed, then one detail for each known error code. Unknown codes are
        /// ignored, a code listed twice adds two details, and a missing request adds nothing.
        /// </summary>
        private void SetDetails(GpackItem gpackItem, Guid downloadRequestId)
        {
            DownloadRequest req = _downloadService.GetDownloadRequest(downloadRequestId);
            if (req != null)
            {
                if (req.State?.Result == DownloadResult.Failed)
                {
                    gpackItem.AddDetail(Resources.STE_ONLINE_GPACK_DOWNLOAD_FAILED, errorCode: GusErrorCode.CouldNotCompleteInstallationAfterDownload);
                }

                foreach (DownloadErrorCode erroCode in req.ErrorCodes)
                {
                    switch (erroCode)
                    {
                        case DownloadErrorCode.GpackAlreadyDownloaded:
                            gpackItem.AddDetail(userFriendlyMessage: Resources.STE_ALREADY_DOWNLOADED_MESSAGE, errorCode: GusErrorCode.Download_AlreadyDownloaded);
                            break;
                        case DownloadErrorCode.InsufficientDiskSpace:
                            gpackItem.AddDetail(Resources.STE_MISSING_DISK_SPACE_FOR_DOWNLOAD, errorCode: GusErrorCode.Download_DiskSpaceMissing);
                            break;
                        case DownloadErrorCode.OnlineDownloadFailed:
                            gpackItem.AddDetail(Resources.STE_FAILURE_NO_PEERS_FOUND, errorCode: GusErrorCode.CouldNotCompleteInstallationAfterDownload);
                            break;
                        case DownloadErrorCode.CouldNotVerifySignature:
                            gpackItem.AddDetail(Resources.STE_FAILURE_INVALID_GPACK_SIGNATURE, errorCode: GusErrorCode.Download_GpackSignatureNotValid);
                            break;
                        default: break;
                    }
                }
            }
        }

        /// <summary>
        /// Random.Next excludes the upper bound. With a minimum of 60000 and a maximum of 120000
        /// the result is between 60000 and 119999; equal bounds return the minimum, and a minimum
        /// above the maximum makes Next throw ArgumentOutOfRangeException.
        /// </summary>
        private int GetCoreCleanupScheduleTimeout()
        {
            var coreCleanupSettings = _coreCleanupSettingsBusiness.GetCoreCleanupSettings();
            return _random.Next(coreCleanupSettings.MinScheduleCleanupTimeout,
                coreCleanupSettings.MaxScheduleCleanupTimeout);

        }

        #endregion
    }
}
