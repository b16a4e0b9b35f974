/*
 * Runs the update service's core behavior for one process, part of a class whose other parts are
 * not in this file. The constructor pulls every collaborator from the Unity container and
 * subscribes to events from the business layers, hub wrappers, session manager and diagnostics.
 * Changes reported by those events are mostly forwarded on pool threads to the web hub or the
 * master proxy. Product, update and alert pushes go through debouncers built at the end of the
 * constructor, so a burst of changes leads to fewer sends. Messages arriving from the master proxy
 * are dispatched by their runtime type. Dispose moves State from Stopping to Stopped around
 * releasing modules and owned resources.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using TelroTo.Business;
using TelroTo.Business.Alerts;
using TelroTo.Business.Cleanup;
using TelroTo.Business.Diagnostics;
using TelroTo.Business.Events;
using TelroTo.Business.Factories;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Exceptions;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.SignalR.Managers;
using TelroTo.Business.SignalR.Wrappers;
using TelroTo.Business.SignalRProxy;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Core.AutoMapper;
using TelroTo.Core.Models;
using TelroTo.Modules;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.Download.Events;
using TelroTo.Modules.Download.Services;
using TelroTo.Modules.RecommendedFirmware.Services;
using TelroTo.Modules.SystemReporting.Services;
using Unity;
using TelroTo.Common;
using TelroTo.Modules.SystemReporting.Models;

#endregion

namespace TelroTo.Core
{
    public partial class UpdateServiceBehavior :
        IUpdateServiceBehavior,
        IRequestHandler<InitializeMasterConnection>,
        IRequestHandler<InitializeMasterConnection, VoidType>,
        IRequestHandler<RestartWebApiRequest>,
        IRequestHandler<RestartWebApiRequest, VoidType>
    {
        /// <summary>
        /// Delay handed to the product and update push debouncers; the alert debouncer gets
        /// PushAlertsDebouncerDelay, 10000 against 500, twenty times longer, so alert changes are
        /// gathered over a wider window.
        /// </summary>
        private const int DefaultDebouncerDelay = 500;
        private const int PushAlertsDebouncerDelay = 10000;
        private readonly IUnityContainer _container;
        private readonly ILoggerHelper _logger;
        private readonly IClientCertificateManager _clientPinnedCertificateManager;
        private readonly IServerCertificateManager _serverPinnedCertificateManager;
        private readonly ISlaveManager _slaveManager;
        private readonly IServerManager _serverManager;
        private readonly IProductBlueprintManager _productBlueprintManager;
        private readonly IProductManager _productManager;
        private readonly IUpdateManager _updateManager;
        private readonly ISlaveEnrollmentRequestManager _slaveEnrollmentRequestManager;
        private readonly ISessionManager _sessionManager;
        private readonly IGpackBusiness _gpackBusiness;
        private readonly IInstallationBusiness _installationBusiness;
        private readonly IMasterBusiness _masterBusiness;
        private readonly IProductBusiness _productBusiness;
        private readonly IUpdateBusiness _updateBusiness;
        private readonly ISettingBusiness _settingBusiness;
        private readonly IMaintenanceBusiness _maintenanceBusiness;
        private readonly IGpackItemsJanitor _gpackItemsJanitor;
        private readonly IRegistryManager _registryManager;
        private readonly IMasterGusParameters _masterGusParameters;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IApplicationParameters _applicationParameters;
        private readonly IInternetCheckerSetting _internetCheckerSettings;
        private readonly INotificationBusiness _notificationBusiness;
        private readonly IDiagnosticBusiness _diagnosticBusiness;
        private readonly IDiagnosticAlertBusiness _diagnosticAlertBusiness;
        private readonly ICoreCleanupSettingsBusiness _coreCleanupSettingsBusiness;
        private readonly IEnumerable<IModule> _modules;
        private readonly ILegacyHubWrapper _legacyHubWrapper;
        private readonly IWebHubWrapper _webHubWrapper;
        private readonly IMasterHubWrapper _masterHubWrapper;
        private readonly ISlaveBusiness _slaveBusiness;
        private readonly ISlaveEnrollmentBusiness _slaveEnrollmentBusiness;
        private readonly ICoreCleanupBusiness _coreCleanupBusiness;

        private readonly IMasterSignalRProxyFactory _masterSignalRProxyFactory;
        private readonly ILocalMachineInformationManager _localMachineInformationManager;
        private readonly IServiceInformationManager _serviceInformationManager;
        private readonly IDiagnosticManager _diagnosticManager;
        private readonly IPeerFinder _peerFinder;
        private readonly IMappingHelper _mappingHelper;
        private readonly IUpdateRequestManager _updateRequestManager;
        private readonly ICompatibilityAlertManager _compatibilityAlertManager;
        private readonly IUpdateRequestFactory _updateRequestFactory;
        private readonly IDebouncerFactory _debouncerFactory;
        /// <summary>
        /// Handlers only call Trigger on these; the wrapped push methods read the current state
        /// when they run, not the state at the time of the trigger.
        /// </summary>
        private readonly Debouncer _debouncePushUpdates;
        private readonly Debouncer _debouncePushProducts;
        private readonly Debouncer _debouncePushAlerts;
        private readonly Throttler _throttlerExecuteCoreBackgroundAction;
        /// <summary>
        /// TimeSpan.FromMinutes(15).TotalMilliseconds is 900000, which fits in an int; it is the
        /// period handed to the background-action throttler.
        /// </summary>
        private readonly int _executeCoreBackgroundActionThrottlerTimeout = (int)TimeSpan.FromMinutes(15).TotalMilliseconds;
        private readonly Random _random;

        /// <summary>
        /// These service fields are not set in the constructor and stay null until assigned, so
        /// handlers that use them, such as the download progress handler, rely on that assignment
        /// having happened first.
        /// </summary>
        private IAuthenticationService _authenticationService;
        private IDownloadService _downloadService;
        private IRecommendedFirmwareService _recommendedFirmwareService;
        private IDiagnosticReportService _diagnosticReportService;
        private IInventoryReportService _inventoryReportService;
        private IMachineReportService _machineReportService;
        private IArchiverStatsReportService _archiverStatsReportService;
        private IMasterSignalRProxy _masterSignalRProxy;
        private ITimerHelper _onCoreCleanupTimerHelperElapsed;
        /// <summary>
        /// The backing field starts as NotConfigured; assigning through ServiceState is what
        /// announces a change.
        /// </summary>
        private UpdateServiceState _updateServiceState = UpdateServiceState.NotConfigured;

        public ApplicationState State { get; private set; }

        public int FirstCheckWaitTime => _settingBusiness.FirstCheckWaitTime;

        public int FirstEnrollWaitTime => _settingBusiness.FirstEnrollWaitTime;

        public UpdateServiceState ServiceState
        {
            get => _updateServiceState;
            // Every assignment calls RaiseGusState, even when the new value equals the old one.
            private set
            {
                _updateServiceState = value;
                RaiseGusState();
            }
        }

        public event EventHandler WebApiRequiresReboot;
        public event EventHandler GetLocalProductsAndUpdates;
        public event EventHandler SendProducts;

        public UpdateServiceBehavior(IUnityContainer container)
        {
            // The container is kept after construction, and every readonly collaborator below is
            // resolved from it once.
            _container = container;

            // A named registration sits beside any other Profile registrations instead of
            // replacing the unnamed default.
            _container.RegisterType<Profile, CoreAutoMapperProfile>("UpdateServiceBehavior_CoreAutoMapperProfile");

            var logHelperFactory = _container.Resolve<ILogHelperFactory>();
            // The logger is created before module resolution so that the catch block below can log
            // a failed resolution.
            _logger = logHelperFactory.CreateLoggerHelper(nameof(UpdateServiceBehavior));

            _updaterServiceParameters = _container.Resolve<IUpdaterServiceParameters>();
            _masterGusParameters = _container.Resolve<IMasterGusParameters>();
            _applicationParameters = _container.Resolve<IApplicationParameters>();
            _internetCheckerSettings = _container.Resolve<IInternetCheckerSetting>();

            _gpackItemsJanitor = _container.Resolve<IGpackItemsJanitor>();
            _registryManager = _container.Resolve<IRegistryManager>();
            _diagnosticManager = _container.Resolve<IDiagnosticManager>();

            _clientPinnedCertificateManager = _container.Resolve<IClientCertificateManager>();
            _serverPinnedCertificateManager = _container.Resolve<IServerCertificateManager>();

            _slaveManager = _container.Resolve<ISlaveManager>();
            _serverManager = _container.Resolve<IServerManager>();
            _productBlueprintManager = _container.Resolve<IProductBlueprintManager>();
            _productManager = _container.Resolve<IProductManager>();
            _updateManager = _container.Resolve<IUpdateManager>();
            _slaveEnrollmentRequestManager = _container.Resolve<ISlaveEnrollmentRequestManager>();
            _localMachineInformationManager = _container.Resolve<ILocalMachineInformationManager>();
            _serviceInformationManager = _container.Resolve<IServiceInformationManager>();

            _sessionManager = _container.Resolve<ISessionManager>();
            _peerFinder = _container.Resolve<IPeerFinder>();
            _mappingHelper = _container.Resolve<IMappingHelper>();
            _updateRequestManager = _container.Resolve<IUpdateRequestManager>();
            _compatibilityAlertManager = _container.Resolve<ICompatibilityAlertManager>();

            _updateRequestFactory = _container.Resolve<IUpdateRequestFactory>();

            _debouncerFactory = _container.Resolve<IDebouncerFactory>();

            _notificationBusiness = _container.Resolve<INotificationBusiness>();
            _settingBusiness = _container.Resolve<ISettingBusiness>();
            _masterBusiness = _container.Resolve<IMasterBusiness>();
            _slaveEnrollmentBusiness = _container.Resolve<ISlaveEnrollmentBusiness>();
            _productBusiness = _container.Resolve<IProductBusiness>();
            _updateBusiness = _container.Resolve<IUpdateBusiness>();
            _gpackBusiness = _container.Resolve<IGpackBusiness>();
            _installationBusiness = _container.Resolve<IInstallationBusiness>();
            _diagnosticBusiness = _container.Resolve<IDiagnosticBusiness>();
            _diagnosticAlertBusiness = _container.Resolve<IDiagnosticAlertBusiness>();
            _coreCleanupSettingsBusiness = _container.Resolve<ICoreCleanupSettingsBusiness>();
            _coreCleanupBusiness = _container.Resolve<ICoreCleanupBusiness>();

            _slaveBusiness = _container.Resolve<ISlaveBusiness>();
            // A certificate change from the slave business can lead to a reconnect to the master,
            // see SlaveBusinessOnCertificateChanged.
            _slaveBusiness.CertificateChanged += SlaveBusinessOnCertificateChanged;

            _masterSignalRProxyFactory = _container.Resolve<IMasterSignalRProxyFactory>();

            _legacyHubWrapper = _container.Resolve<ILegacyHubWrapper>();
            _legacyHubWrapper.OnConnectedEvent += LegacyHubOnConnectedEvent;
            _webHubWrapper = _container.Resolve<IWebHubWrapper>();
            _webHubWrapper.OnConnectedEvent += WebHubOnConnectedEvent;
            _masterHubWrapper = _container.Resolve<IMasterHubWrapper>();
            _masterHubWrapper.OnConnectedEvent += OnMasterHubConnectedEvent;
            _masterHubWrapper.OnDisconnectedEvent += OnMasterHubDisconnectedEvent;

            try
            {
                // A failed resolution leaves an empty list, so Dispose and any other loop over the
                // modules still runs; the exception is logged only at information level.
                _modules = _container.ResolveAll<IModule>();
            }
            catch (ResolutionFailedException ex)
            {
                _modules = new List<IModule>();
                _logger.TraceInformation(ex, "No module found.");
            }

            _diagnosticManager.DiagnosticsChanged += OnDiagnosticsChanged;

            _settingBusiness.WebApiRequiresReboot += OnWebApiRequiresReboot;
            _settingBusiness.RestartSystemFailed += OnSystemRestartFailed;
            _settingBusiness.LocalMachineInformationChanged += OnLocalMachineInformationChanged;

            // The maintenance schedule asks for a check for updates before its window and for the
            // background actions in it.
            _maintenanceBusiness = _container.Resolve<IMaintenanceBusiness>();
            // The event arguments are ignored; both lambdas only start the action on this
            // instance.
            _maintenanceBusiness.CheckForUpdatesRequested += (sender, args) => AutoOnlineCheck();
            _maintenanceBusiness.MaintenanceRequested += (sender, args) => ExecuteBackgroundActions();

            _productBusiness.ProductChanged += OnProductChanged;

            _gpackBusiness.GpackExtractionCompleted += OnGpackExtractionCompleted;

            _updateBusiness.UpdateChanged += OnCachedUpdatesChanged;
            _updateBusiness.CompatibilityAlertsChanged += OnCompatibilityAlertsChanged;

            _installationBusiness.GpackItemProgressChanged += OnGpackItemProgressChanged;
            _installationBusiness.InstallationCompleted += OnInstallationCompleted;
            _installationBusiness.SecurityCenterActivation += OnSecurityCenterActivationRequested;
            _installationBusiness.RefreshSystemId += OnRefreshSystemIdRequested;
            _installationBusiness.FixGusShortcut += OnFixGusShortcutRequested;
            _installationBusiness.InstallationNeedsReboot += OnInstallationNeedsReboot;
            _installationBusiness.ServiceRestarting += OnServiceRestarting;

            _masterBusiness.SlaveChanged += MasterBusinessOnSlaveChanged;
            _masterBusiness.SystemVerificationResultChanged += MasterBusinessOnSystemVerificationResultChanged;

            _sessionManager.SessionAuthenticated += SessionManagerOnSessionAuthenticated;

            // These are assigned only after all the event subscriptions above, and they are
            // readonly, so they cannot be swapped after construction.
            _debouncePushProducts = _debouncerFactory.GetDebouncer(true, PushProducts, DefaultDebouncerDelay);
            _debouncePushUpdates = _debouncerFactory.GetDebouncer(true, PushUpdates, DefaultDebouncerDelay);
            _debouncePushAlerts = _debouncerFactory.GetDebouncer(true, PushAlerts, PushAlertsDebouncerDelay);

            // The throttler wraps ThrottlerExecuteCoreBackgroundAction with the 900000 ms period
            // computed above.
            _throttlerExecuteCoreBackgroundAction = new Throttler(false, ThrottlerExecuteCoreBackgroundAction, _executeCoreBackgroundActionThrottlerTimeout);
            _random = new Random();
        }

        #region Dispose

        /// <summary>
        /// Always takes the managed path; modules, the gpack business, the logger and the setting
        /// scheduler are released there.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // State is set to Stopping before anything is released and to Stopped afterwards; with
            // disposing false only these two state changes happen.
            SetApplicationState(ApplicationState.Stopping);

            if (disposing)
            {
                foreach (var module in _modules)
                {
                    // Null entries in the module list are skipped instead of failing the loop.
                    module?.Dispose();
                }

                _gpackBusiness.Dispose();

                // The logger is released after the modules and the gpack business, so their
                // disposal still has it available.
                _logger?.Dispose();

                _settingBusiness.DisposeSettingScheduler();
            }

            SetApplicationState(ApplicationState.Stopped);
        }

        #endregion Dispose

        /// <summary>
        /// Copies download progress onto the matching update: a null event, an unknown request id
        /// or a request without a Download leaves everything unchanged; otherwise the download
        /// module's state is mapped to UpdateState and stored on the update whose id is the
        /// download's Id.
        /// </summary>
        private void OnDownloadServiceDownloadRequestProgressChanged(object sender, DownloadRequestProgressChanged e)
        {
            if (e == null)
                return;

            var downloadRequest = _downloadService.GetDownloadRequest(e.Id);

            if (downloadRequest?.Download == null)
                return;

            var newState = _mappingHelper.Map<Modules.Download.Business.Models.DownloadState, UpdateState>(downloadRequest.State);

            _updateBusiness.SetUpdateDownloadState(downloadRequest.Download.Id, newState);
        }

        /// <summary>
        /// Stores the expected SHA-256 thumbprint and reconnects to the master only if the
        /// application has started and the stored certificate actually changed; before startup, or
        /// for an unchanged thumbprint, nothing is reconnected.
        /// </summary>
        private void SlaveBusinessOnCertificateChanged(object sender, string expectedThumbprintSha256)
        {
            var changed = _slaveBusiness.UpdateSlaveCertificate(expectedThumbprintSha256);

            if (State == ApplicationState.Started && changed)
            {
                TryInitializeMasterSignalR();
            }
        }

        private void OnLocalMachineInformationChanged(object sender, LocalMachineInformation oldLocalMachineInformation)
        {
            // The fix-up runs on a pool thread that is not awaited, so the event raiser returns at
            // once and any exception stays on the task.
            Task.Run(() => _masterBusiness.TryFixMasterPeer(oldLocalMachineInformation));
        }

        private void MasterBusinessOnSlaveChanged(object sender, EntityChangedEventArgs<Slave> entityChangedArgs)
        {
            // The changed slave and its operation type are sent to the web hub without waiting for
            // the send.
            Task.Run(() => _webHubWrapper.SendSlave(entityChangedArgs.Entity, entityChangedArgs.OperationType));
        }

        private void MasterBusinessOnSystemVerificationResultChanged(object sender, EventArgs eventArgs)
        {
            // The verification result is computed inside the task, so its value is the one present
            // when the task runs, not when the event fired.
            Task.Run(() => _webHubWrapper.SendSystemVerificationResult(GetSystemVerificationResult()));
        }
        private void OnCachedUpdatesChanged(object sender, EventArgs args)
        {
            // Only triggers the update debouncer; PushUpdates does the sending later.
            _debouncePushUpdates.Trigger();
        }

        public async Task<VoidType> HandleAsync(InitializeMasterConnection request, CancellationToken cancellationToken = new CancellationToken())
        {
            // The connection attempt runs synchronously, before the completed VoidType task is
            // returned.
            TryInitializeMasterConnection();

            return await VoidType.Task;
        }

        public async Task<VoidType> HandleAsync(RestartWebApiRequest request, CancellationToken cancellationToken = new CancellationToken())
        {
            // The reboot request is raised with a null argument.
            InvokeWebApiRequiresReboot(null);

            return await VoidType.Task;
        }

        /// <summary>
        /// Reads the cached updates once, then sends that same list to the master and to the web
        /// hub on two independent pool threads, so neither send waits for the other.
        /// </summary>
        private void PushUpdates()
        {
            var cachedUpdates = _updateBusiness.GetUpdates();

            Task.Run(() => SendUpdatesToMaster(cachedUpdates));
            Task.Run(() => _webHubWrapper.SendUpdates(cachedUpdates));
        }

        private void OnProductChanged(object sender, EventArgs args)
        {
            _debouncePushProducts.Trigger();
        }

        /// <summary>
        /// Products go only to the master; no web hub send happens here.
        /// </summary>
        private void PushProducts()
        {
            var products = _productBusiness.GetProducts();

            Task.Run(() => SendProductsToMaster(products));
        }

        private void MasterSignalRProxyOnConnectedEvent(object sender, EventArgs args)
        {
            // Each connection of the master proxy resends the cached state on a pool thread, so
            // the proxy's event is not held up by the send.
            Task.Run(() => TrySendCachedState());
        }

        /// <summary>
        /// Executes a message the master update service sent to this slave. Update lists are
        /// answered with the slave's updates, update requests start the downloads or installations
        /// they name, the master's configuration is applied, enrollment states are saved and result
        /// requests are answered through their callback. A failure is logged; it does not reach the
        /// proxy.
        /// </summary>
        private void MasterSignalRProxyOnExecuteMessageEvent(object sender, ExecuteMessageEventArgs args)
        {
            var message = args?.Message;
            if (message == null)
                return;

            try
            {
                switch (message)
                {
                    case Business.Model.MasterMessages.GetUpdatesMessage getUpdatesMessage:
                        // The slave checks again for the selected update ids, and the result is
                        // what gets sent back to the master.
                        var updates = CheckForUpdate(true, getUpdatesMessage.SelectedUpdateIds);
                        SendUpdatesToMaster(updates);
                        break;
                    case Business.Model.MasterMessages.UpdateMessage updateMessage:
                        // A message holding both kinds of entries starts only the installations:
                        // for entries Install 5 and Download 7, installIds is [5],
                        // StartUpdateInstallations([5]) runs and update 7 is not downloaded here.
                        // With no entries of either kind nothing starts.
                        var installIds = updateMessage.Updates.OfType<Business.Model.MasterMessages.InstallUpdate>().Select(x => x.Id).ToArray();
                        var downloadIds = updateMessage.Updates.OfType<Business.Model.MasterMessages.DownloadUpdate>().Select(x => x.Id).ToArray();
                        if (installIds.Any())
                            StartUpdateInstallations(installIds);
                        else if (downloadIds.Any())
                            StartUpdateDownloads(downloadIds);
                        break;
                    case Business.Model.MasterMessages.SetConfigurationMessage setConfigurationMessage:
                        _settingBusiness.SetSlaveConfiguration(setConfigurationMessage.MasterConfiguration);
                        break;
                    case Business.Model.MasterMessages.EnrollmentStateMessage enrollmentStateMessage:
                        _slaveBusiness.SetSlaveEnrollmentState(enrollmentStateMessage.EnrollmentState);
                        break;
                    case Business.Model.MasterMessages.GetUpdateResultsMessage updateResultsMessage:
                        // The callback id from the request travels with the latest installation
                        // results, so the reply is tied to this request.
                        _slaveBusiness.SendUpdateResults(new Business.Model.Callbacks.AsyncCallback<Business.Model.Items.InstallationRequests>(updateResultsMessage.CallbackId, GetLatestInstallationResults()));
                        break;
                    default:
                        // Message types without a case are logged as a warning with their id and
                        // request id and otherwise ignored.
                        _logger.TraceWarning($"Message from Main GUS not handled. (Type={message.GetType().Name}, Id={message.Id}, RequestId={message.RequestId})");
                        break;
                }
            }
            catch (Exception ex)
            {
                // A null message has already returned above, so message is not null when this logs
                // its type and request id.
                _logger.TraceError(ex, $"Unable to execute the message from Main GUS. (Type={message.GetType().Name}, RequestId={message.RequestId})");
            }
        }
    }
}
