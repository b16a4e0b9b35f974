/*
 * Reacts to hub connection, installation, diagnostics and restart events, and implements the
 * update check, enrollment and download entry points of UpdateServiceBehavior. ServiceState works
 * as a shared gate. CheckForUpdate and StartUpdateDownloads proceed only from Idle, and otherwise
 * throw a CustomException carrying CannotExecuteRequestFault, which AutoOnlineCheck and
 * UpdateMandatoryProducts catch and turn into a false result. Master hub connect, disconnect and
 * session authentication events write the slave's connection fields through
 * _masterBusiness.SetSlave and report enrollment back through _masterHubWrapper. Diagnostic and
 * compatibility changes are funnelled into _debouncePushAlerts. A reboot request first disposes
 * the disposable entity managers found in the Unity container, then asks _settingBusiness to
 * restart the system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using TelroTo.Business;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Exceptions.Faults;
using TelroTo.Business.Factories;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.SignalR.Managers;
using TelroTo.Business.SignalR.Wrappers;
using TelroTo.Business.SignalRProxy;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Modules;
using TelroTo.Modules.Core.CertificateManager;
using TelroTo.Modules.Core.DiagnosticsCollector;
using TelroTo.Modules.Core.Messaging;
using TelroTo.Modules.Core.PrivilegeManager;
using TelroTo.Modules.Core.PropertyGridValues;
using TelroTo.Modules.Download;
using TelroTo.Modules.RecommendedFirmware;
using Unity;

namespace TelroTo.Core
{
    /// <inheritdoc cref="IUpdateServiceBehavior" />
    public partial class UpdateServiceBehavior : IUpdateServiceBehavior
    {
        #region Methods

        /// <summary>
        /// Builds the install list by pairing each master update with the cached update of the same
        /// Id. Updates with no cached match are skipped, and a null cachedUpdates skips them all,
        /// giving an empty list. Hotfix-type updates are expanded into the cached TelroTo and
        /// LantedorClearanceSelf entries. Every other update goes through
        /// GetProductUpdateInformation. Output order follows the updates sequence, except that the
        /// hotfix entries appear at the position of the first hotfix-type update.
        /// </summary>
        private List<ProductUpdateInformation> GetProductsUpdateInformation(IEnumerable<Business.Model.MasterMessages.Update> updates, IEnumerable<Business.Model.Updates.Update> cachedUpdates)
        {
            var productsUpdateInformations = new List<ProductUpdateInformation>();
            var hotfixInfoAdded = false;

            foreach (var update in updates)
            {
                // FirstOrDefault takes the first cached entry with a matching Id, so duplicate Ids
                // in the cache are silently ignored.
                var cachedUpdate = cachedUpdates?.FirstOrDefault(x => x.Id == update.Id);
                if (cachedUpdate == null)
                    continue;

                ProductUpdateInformation productInformation = null;
                if (cachedUpdate.Type == UpdateType.TelroTo || cachedUpdate.Type == UpdateType.LantedorClearanceSelf)
                {
                    // The first TelroTo or LantedorClearanceSelf update emits both hotfix entries;
                    // any later one of either type is dropped here so neither is listed twice.
                    if (hotfixInfoAdded)
                        continue;

                    hotfixInfoAdded = true;

                    // This single empty dictionary is shared by both hotfix entries, so both
                    // reference the same instance.
                    Dictionary<string, string> additionnalInformation = new Dictionary<string, string>();

                    // SingleOrDefault throws InvalidOperationException if the cache holds more
                    // than one TelroTo entry. At most one per type is therefore expected.
                    var hotfix = cachedUpdates.SingleOrDefault(x => x.Type == UpdateType.TelroTo);

                    if (hotfix != null)
                    {
                        var hotfixInfo = new ProductUpdateInformation()
                        {
                            Id = hotfix.Id,
                            Type = _mappingHelper.Map<UpdateType, GpackItemType>(hotfix.Type),
                            AdditionnalInformation = additionnalInformation
                        };

                        productsUpdateInformations.Add(hotfixInfo);
                    }

                    // Looked up in the cache independently of the current update, so it is added
                    // even when the loop reached this branch through a TelroTo update.
                    var selfHotfix = cachedUpdates.SingleOrDefault(x => x.Type == UpdateType.LantedorClearanceSelf);

                    if (selfHotfix != null)
                    {
                        var selfHotfixInfo = new ProductUpdateInformation()
                        {
                            Id = selfHotfix.Id,
                            Type = _mappingHelper.Map<UpdateType, GpackItemType>(selfHotfix.Type),
                            AdditionnalInformation = additionnalInformation
                        };

                        productsUpdateInformations.Add(selfHotfixInfo);
                    }

                    continue; // hotfix item has its own special case
                }
                else
                {
                    // May return null for an unrecognised ClassName. In that case nothing is added
                    // for this update.
                    productInformation = GetProductUpdateInformation(update, cachedUpdate);
                }

                if (productInformation != null)
                {
                    productsUpdateInformations.Add(productInformation);

                    // Only these three mapped item types get their AdditionnalInformation passed
                    // on. For an InstallSecurityCenterUpdate, that dictionary may already hold the
                    // keys added in GetProductUpdateInformation.
                    if (productInformation.Type == GpackItemType.GeneralSecurityCenterProduct ||
                        productInformation.Type == GpackItemType.SecurityCenterBackupPackage ||
                        productInformation.Type == GpackItemType.GeneralSecurityCenterPackage)
                    {
                        UpdateSecurityCenterAdditionalInformation(productInformation.AdditionnalInformation);
                    }
                }
            }

            return productsUpdateInformations;
        }

        /// <summary>
        /// Chooses how to describe one update by comparing update.ClassName with type names via
        /// nameof. Any name other than the three handled returns null. Id comes from the master
        /// update, which equals cachedUpdate.Id because the caller matched them. Type is mapped
        /// from the cached entry's UpdateType.
        /// </summary>
        private ProductUpdateInformation GetProductUpdateInformation(Business.Model.MasterMessages.Update update, Business.Model.Updates.Update cachedUpdate)
        {
            Dictionary<string, string> additionnalInformation = new Dictionary<string, string>();
            switch (update.ClassName)
            {
                // Download and install updates carry no extra information, so their dictionary
                // stays empty.
                case nameof(DownloadUpdate): return new ProductUpdateInformation()
                {
                    Id = update.Id,
                    Type = _mappingHelper.Map<UpdateType, GpackItemType>(cachedUpdate.Type),
                    AdditionnalInformation = additionnalInformation,
                };
                case nameof(InstallUpdate): return new ProductUpdateInformation()
                {
                    Id = update.Id,
                    Type = _mappingHelper.Map<UpdateType, GpackItemType>(cachedUpdate.Type),
                    AdditionnalInformation = additionnalInformation,
                };
                case nameof(InstallSecurityCenterUpdate):
                    // The cast relies on ClassName agreeing with the runtime type. A mismatch
                    // throws InvalidCastException.
                    var updateSC = (InstallSecurityCenterUpdate)update;
                    // Each key is added at most once to a fresh dictionary, so Add cannot hit a
                    // duplicate here. Keys are present only when their source value exists. For
                    // example, CollectionPolicy null and EnableGusIntegration false yields only
                    // ENABLE_GUS_INTEGRATION = "False", with no COLLECT key.
                    if (updateSC.ServiceUser != null)
                    {
                        additionnalInformation.Add("SERVICEUSERNAME", updateSC.ServiceUser.User);
                        additionnalInformation.Add("SERVICEPASSWORD", updateSC.ServiceUser.Password);
                    }

                    if (updateSC.CollectionPolicy.HasValue)
                    {
                        additionnalInformation.Add("COLLECT", updateSC.CollectionPolicy.Value.ToString());
                    }

                    if (updateSC.EnableGusIntegration.HasValue)
                    {
                        additionnalInformation.Add("ENABLE_GUS_INTEGRATION", updateSC.EnableGusIntegration.Value.ToString());
                    }

                    // The flag is added only when true, so ALLOWSQLUPGRADE, when present, always
                    // holds "True".
                    if (updateSC.AllowSqlServerExpressUpgrade)
                    {
                        additionnalInformation.Add("ALLOWSQLUPGRADE", updateSC.AllowSqlServerExpressUpgrade.ToString());
                    }

                    return new ProductUpdateInformation()
                    {
                        Id = update.Id,
                        Type = _mappingHelper.Map<UpdateType, GpackItemType>(cachedUpdate.Type),
                        AdditionnalInformation = additionnalInformation,
                    };
            }

            return null;
        }

        /// <summary>
        /// Pushes the current ServiceState to a newly connected legacy client that has a non-blank
        /// connection id and the TelroTo connection type.
        /// </summary>
        private void LegacyHubOnConnectedEvent(object sender, LegacyHubConnectionContext context)
        {
            // Send the service state to the client only if its connection type is GUS.
            if (!string.IsNullOrWhiteSpace(context?.ConnectionId) && context.ConnectionType == SignalRConnectionType.TelroTo)
            {
                _legacyHubWrapper.SendServiceStateToClient(context.ConnectionId, ServiceState);
            }

            // Runs for every connection, including a null context or a client type that received
            // no state.
            RaiseGusState();
        }

        private void WebHubOnConnectedEvent(object sender, GusHubConnectionContext context)
        {
            RaiseGusState();
        }

        /// <summary>
        /// Syncs the master's record of one slave with its live session, then tells the slave its
        /// enrollment state. A blank id does nothing.
        /// </summary>
        private void SetSlaveConnectionStatus(string gusId)
        {
            if (String.IsNullOrWhiteSpace(gusId))
            {
                return;
            }

            // A session present means Connected, with the status mapped one-to-one from the
            // SignalR enum. No session means Disconnected with status Unknown.
            var session = _sessionManager.GetSession(gusId);
            if (session != null)
            {
                Business.Model.ConnectionStatus connectionStatus = Business.Model.ConnectionStatus.Unknown;
                switch (session.ConnectionStatus)
                {
                    case Business.Model.SignalR.ConnectionStatus.ConnectedCertificate:
                        connectionStatus = Business.Model.ConnectionStatus.ConnectedCertificate;
                        break;
                    case Business.Model.SignalR.ConnectionStatus.ConnectedToken:
                        connectionStatus = Business.Model.ConnectionStatus.ConnectedToken;
                        break;
                    case Business.Model.SignalR.ConnectionStatus.ConnectedInsecure:
                        connectionStatus = Business.Model.ConnectionStatus.ConnectedInsecure;
                        break;
                    case Business.Model.SignalR.ConnectionStatus.Unknown:
                        connectionStatus = Business.Model.ConnectionStatus.Unknown;
                        break;
                    // An unmapped SignalR status is logged and leaves connectionStatus at Unknown,
                    // while the slave is still marked Connected.
                    default:
                    {
                        var connectionStatusWarning = $"Unknown {nameof(Business.Model.SignalR.ConnectionStatus)}: {session.ConnectionStatus} (GusId={gusId})";
                        _logger.TraceWarning(connectionStatusWarning);
                        break;
                    }
                }

                _masterBusiness.SetSlave(gusId, x =>
                {
                    x.ConnectionState = ConnectionState.Connected;
                    x.ConnectionStatus = connectionStatus;
                });
            }
            else
            {
                _masterBusiness.SetSlave(gusId, x =>
                {
                    x.ConnectionState = ConnectionState.Disconnected;
                    x.ConnectionStatus = Business.Model.ConnectionStatus.Unknown;
                });
            }

            // Read after SetSlave, so the enrollment state sent reflects the record as it stands
            // after the update.
            var slave = _masterBusiness.GetSlave(gusId);
            if (slave == null)
            {
                // A slave with no record is told Refused.
                _masterHubWrapper.SendEnrollmentState(gusId, SlaveEnrollmentState.Refused);
                return;
            }

            var enrollmentState = slave.EnrollmentState;
            _masterHubWrapper.SendEnrollmentState(gusId, enrollmentState);
        }

        /// <summary>
        /// Delegates to SetSlaveConnectionStatus, which ignores a blank GusId.
        /// </summary>
        private void OnMasterHubConnectedEvent(object sender, MasterHubConnectionContext context)
        {
            SetSlaveConnectionStatus(context.GusId);
        }

        /// <summary>
        /// Unlike the connect path, this also resets the slave's UpdateState to Unknown and sends
        /// nothing back to the slave. A null context or blank id is ignored.
        /// </summary>
        private void OnMasterHubDisconnectedEvent(object sender, MasterHubConnectionContext context)
        {
            if (!string.IsNullOrWhiteSpace(context?.GusId))
            {
                _masterBusiness.SetSlave(context.GusId, x =>
                {
                    x.State.UpdateState = UpdateServiceState.Unknown;
                    x.ConnectionState = ConnectionState.Disconnected;
                    x.ConnectionStatus = Business.Model.ConnectionStatus.Unknown;
                });
            }
        }

        private void OnGpackExtractionCompleted(object sender, AsyncResultArgs<ExtractionModel> eventArgs)
        {
        }

        /// <summary>
        /// Progress events without an item are dropped. Otherwise the item's progress is recorded
        /// against its Id.
        /// </summary>
        private void OnGpackItemProgressChanged(object sender, ItemInstallationProgressArgs eventArgs)
        {
            var item = eventArgs?.ItemProgress?.GpackItem;
            if (item != null)
            {
                _updateBusiness.SetUpdateInstallationState(item.Id, eventArgs.ItemProgress.Progress);
            }
        }

        /// <summary>
        /// Forwards whether the completed installation was an automatic update.
        /// </summary>
        private void OnInstallationCompleted(object sender, InstallationCompletedEventArgs args)
        {
            InvokeConfirmInstallationCompletion(args.IsAutoUpdate);
        }

        /// <summary>
        /// Activates against the current system id. The online token is refreshed only after
        /// activation returns; if ActivateSecurityCenter throws, no refresh happens.
        /// </summary>
        private void OnSecurityCenterActivationRequested(object sender, SecurityCenterActivationArgs eventArgs)
        {
            _settingBusiness.ActivateSecurityCenter(_settingBusiness.GetSystemId(), eventArgs.ValidationKey, eventArgs.Item);

            RefreshOnlineToken();
        }

        private void OnRefreshSystemIdRequested(object sender, EventArgs eventArgs)
        {
            // Blocks the event thread until the asynchronous refresh finishes. A failure surfaces
            // here wrapped in an AggregateException by Wait.
            RefreshSecurityCenterSystemInfoAsync().Wait();
        }

        private void OnFixGusShortcutRequested(object sender, EventArgs eventArgs)
        {
            _settingBusiness.TryFixGusShortcut();
        }

        private void OnWebApiRequiresReboot(object sender, EventArgs e)
        {
            InvokeWebApiRequiresReboot(e);
        }

        /// <summary>
        /// Entity managers are disposed before listeners are notified and the restart is requested.
        /// This happens in the same order whenever the installation asks for a reboot.
        /// </summary>
        private void OnInstallationNeedsReboot(object sender, EventArgs eventArgs)
        {
            // OnServiceRestarting never reads its sender or arguments, so passing nulls is
            // harmless.
            OnServiceRestarting(null, null);
            InvokeInstallationNeedsReboot();

            _logger.TraceInformation(CommonResources.STE_LOG_REQUESTING_A_SYSTEM_RESTART);

            _settingBusiness.RestartSystem(30);
        }

        /// <summary>
        /// Finds every container registration whose registered type implements both a closed
        /// IEntityManager&lt;,&gt; and IDisposable. It resolves each one by type and registration
        /// name and disposes it. The filter runs once, up front, through ToList.
        /// </summary>
        private void OnServiceRestarting(object sender, EventArgs e)
        {
            try
            {
                // Dispose all entity managers
                var registrations = _container.Registrations
                    .Where(x =>
                    {
                        // Registrations without a RegisteredType are excluded rather than allowed
                        // to throw inside the filter.
                        if (x?.RegisteredType == null)
                            return false;

                        var interfaces = x.RegisteredType.GetInterfaces();
                        if (interfaces.Any(y => y.IsGenericType && y.GetGenericTypeDefinition() == typeof(IEntityManager<,>)))
                        {
                            var implementsDisposable = interfaces.Any(y => y == typeof(IDisposable));
                            if (implementsDisposable)
                                return true;
                        }

                        return false;
                    })
                    .ToList();

                foreach (var registration in registrations)
                {
                    var instance = _container.Resolve(registration.RegisteredType, registration.Name);
                    (instance as IDisposable)?.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining disposals but is only logged. The restart
                // sequence that called this continues.
                _logger.TraceError(ex, "Failed to perform disposing operations before service restart.");
            }
        }

        /// <summary>
        /// The installation state is adjusted before listeners are told the reboot failed, so they
        /// see the adjusted state.
        /// </summary>
        private void OnSystemRestartFailed(object sender, EventArgs eventArgs)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_SYSTEM_RESTART_FAILED);

            _installationBusiness.AdjustInstallationStateWhenRebootFailed();
            InvokeRebootSystemFailed();
        }

        /// <summary>
        /// Decides whether a diagnostic change is worth re-sending alerts. A null argument and a
        /// brand-new successful diagnostic are ignored. Anything else triggers only when its type
        /// or message changed.
        /// </summary>
        private void OnDiagnosticsChanged(object sender, Business.Events.DiagnosticChangedEventArgs e)
        {
            if (e == null)
                return;

            if (e.IsNewDiagnostic() && e.IsDiagnosticSuccessful())
                return;

            if (e.DiagnosticTypeChanged() || e.DiagnosticMessageChanged())
            {
                _debouncePushAlerts.Trigger();
            }
        }

        /// <summary>
        /// Compatibility alert changes share the same trigger as diagnostic changes.
        /// </summary>
        private void OnCompatibilityAlertsChanged(object sender, EventArgs e)
        {
            _debouncePushAlerts.Trigger();
        }

        /// <summary>
        /// Combines error and warning diagnostics with compatibility alerts. It sends them to the
        /// master and to the web hub on two separate thread-pool tasks that are not awaited, so
        /// failures are not observed here.
        /// </summary>
        private void PushAlerts()
        {
            var diagnostics = GetDiagnosticAlerts(new List<DiagnosticType>() {DiagnosticType.Error, DiagnosticType.Warning});
            var compatibilities = GetCompatibilityAlerts();

            // Concat is deferred, so each of the two tasks enumerates the combined sequence on its
            // own.
            var alerts = diagnostics.Concat<Alert>(compatibilities);

            Task.Run(() => SendAlertsToMaster(alerts));
            Task.Run(() => _webHubWrapper.SendAlerts(alerts));
        }

        /// <summary>
        /// Reacts to a session that has finished authenticating. Sessions of unknown or
        /// not-yet-approved slaves get no status update and no configuration.
        /// </summary>
        private void SessionManagerOnSessionAuthenticated(object sender, Business.Events.SessionAuthenticatedEventArgs sessionAuthenticatedEventArgs)
        {
            var session = sessionAuthenticatedEventArgs?.Session;
            if (session == null)
                return;

            var slave = _masterBusiness.GetSlave(session.GusId);

            // Only update the connection status and send configuration to the slave if the slave is approved.
            if (slave != null && slave.EnrollmentState == SlaveEnrollmentState.Approved)
            {
                // The connection status and enrollment state are sent before the slave
                // configuration.
                SetSlaveConnectionStatus(slave.Id);
                _masterHubWrapper.SetSlaveConfiguration(session.GusId, _settingBusiness.GetSlaveConfiguration());
            }
        }

        #endregion
        #region IUpdateServiceBehavior Members

        /// <summary>
        /// Background update routine. It returns true when the check ran, even if nothing was
        /// installed or a self-update was blocked. It returns false when background checks are
        /// disabled, when the service was busy, or on any other error.
        /// </summary>
        public async Task<bool> AutoOnlineCheck()
        {
            try
            {
                // A failed system-information refresh is logged and does not stop the update
                // check.
                try
                {
                    RefreshSystemInformation();
                }
                catch (Exception refreshSystemInformationEx)
                {
                    _logger.TraceError(refreshSystemInformationEx, "Failed to refresh system information in background.");
                }

                if (_updaterServiceParameters.IsBackgroundCheckDisabled)
                {
                    _logger.TraceInformation(CommonResources.STE_BACKGROUND_CHECK_DISABLED);
                    return false;
                }

                _logger.TraceInformation(CommonResources.STE_LOG_AUTO_CHECK_FOR_UPDATE);

                // Throws CannotExecuteRequestFault when ServiceState is not Idle, which the catch
                // below turns into a logged skip. The returned list is not used. The updates to
                // install are read back from _updateBusiness instead.
                CheckForUpdate(true);

                var updates = _updateBusiness.GetAutomaticUpdates();

                if (!updates.Any())
                    return true;

                if (!EnsureSelfUpdateCanProceed(updates))
                {
                    _logger.TraceWarning(CommonResources.STE_LOG_ONLINE_CHECK_SELF_UPDATE_BLOCKED);
                    return true;
                }

                _logger.TraceInformation(CommonResources.STE_LOG_STARTING_AUTO_UPDATES);
                await DownloadAndInstall(updates, true, true);

                return true;
            }
            catch (CustomException ex)
            {
                // The fault type is compared exactly, so a subclass of CannotExecuteRequestFault
                // is not logged as a skip, though the result is still false.
                if (ex.Fault.GetType() == typeof(CannotExecuteRequestFault))
                {
                    _logger.TraceInformation(string.Format(CommonResources.STE_SKIPPING_ONLINE_BACKGROUND_CHECK, ServiceState));
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_DURING_CHECK_FOR_UPDATES_BACKGROUND);
                return false;
            }
        }

        /// <summary>
        /// Auto-approves slaves only when the server list could be set. It then enrolls this
        /// instance with its master and reconnects to the master hub when needed.
        /// </summary>
        public void AutoEnroll()
        {
            if (TrySetServerList())
            {
                _slaveEnrollmentBusiness.TryAutoApproveSlaves();
            }

            var previousMaster = _slaveBusiness.GetMasterAddress();
            var enrolled = _slaveBusiness.TryEnroll();
            var newMaster = _slaveBusiness.GetMasterAddress();

            // SignalR is re-initialised only after a successful enrollment, and only if no proxy
            // exists yet or the master address changed. The comparison ignores case, so "Host1"
            // and "host1" count as unchanged when a proxy exists.
            if (enrolled && (_masterSignalRProxy == null || !previousMaster.Equals(newMaster, StringComparison.InvariantCultureIgnoreCase)))
            {
                TryInitializeMasterSignalR();
            }
        }

        public void GetSlaveUpdates()
        {
            _masterHubWrapper.GetUpdates();
        }

        public void GetSlaveUpdates(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection)
        {
            _masterHubWrapper.GetUpdates(slavesUpdateSelection);
        }

        /// <summary>
        /// Refreshes the available updates only from Idle, holding CheckingForUpdates during the
        /// refresh. ServiceState returns to Idle on both success and failure before the diagnostic
        /// is recorded. The original exception is rethrown after being logged. From any other
        /// state, CannotExecuteRequestFault is thrown without touching state.
        /// </summary>
        public IEnumerable<Business.Model.Updates.Update> CheckForUpdate(bool includeSecurityCenterUpdates, IEnumerable< int > selectedUpdateIds = null)
        {
            if (ServiceState == UpdateServiceState.Idle)
            {
                try
                {
                    ServiceState = UpdateServiceState.CheckingForUpdates;
                    var updates = _updateBusiness.RefreshUpdates(includeSecurityCenterUpdates, selectedUpdateIds);
                    ServiceState = UpdateServiceState.Idle;

                    SetCheckForUpdatesDiagnostic(DiagnosticType.Success);
                    return updates;
                }
                catch (Exception ex)
                {
                    ServiceState = UpdateServiceState.Idle;

                    SetCheckForUpdatesDiagnostic(DiagnosticType.Error, ex);
                    _logger.TraceError(ex, CommonResources.STE_LOG_CHECK_FOR_UPDATES_FAILED);

                    throw;
                }
            }

            throw new CustomException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, new CannotExecuteRequestFault(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST));
        }

        /// <summary>
        /// Finishes an installation and settles every Approved update request as Installed or
        /// Failed.
        /// </summary>
        public void CompleteInstallation()
        {
            bool installationSucceeded = false;

            // Success is determined before _installationBusiness.CompleteInstallation runs. If the
            // lookup throws, installationSucceeded stays false and all approved requests end up
            // Failed.
            try
            {
                // Retrieve current installation request to set UpdateRequest state
                var installationRequest = _installationBusiness.GetInstallationRequest();
                installationSucceeded = _installationBusiness.HasInstallationSucceeded(installationRequest);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to retrieve current installation request to determine UpdateRequest state");
            }

            _installationBusiness.CompleteInstallation();

            if (_installationBusiness.DoesPreviousInstallationContainGusWithApiVersionZero())
            {
                _logger.TraceInformation(CommonResources.STE_LOG_INVOKING_OLD_SERVICE_STATE_CALL);
                InvokeServiceStateRequested(UpdateServiceState.Idle);
            }

            // A failed product refresh is logged so that ServiceState still returns to Idle and
            // the requests are still settled.
            try
            {
                _productBusiness.RefreshProducts();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to refresh products after installation");
            }

            ServiceState = UpdateServiceState.Idle;

            // Update the request to reflect installation result using selected state
            _updateRequestManager.UpdateMultiple(x => x.State.Status == UpdateRequestStatus.Approved, request =>
            {
                var status = installationSucceeded ? UpdateRequestStatus.Installed : UpdateRequestStatus.Failed;
                request.State = new UpdateRequestState(status);
            });
        }

        /// <summary>
        /// The detection result is logged on every call. The type change is attempted only while
        /// MasterRechecked is unset.
        /// </summary>
        public void TrySetGusAsMaster()
        {
            // The GUS is Slave by default, but in the older GUS versions (v2.1 and previous) the installation didn't set the
            // GUS type to Slave on the Master server. If the Master SC Server is installed and GUS Type is None then set the
            // GUS type as Master: this case correspond to when the user manually updated the GUS v2.1 (or previous version)
            // to the v2.2 (or a greeter version).
            bool isMaster = GetGusType() == GusType.Master;
            bool isSecurityCenterDirectoryInstalled = _masterBusiness.IsSecurityCenterDirectoryInstalled();

            var gusMasterTypeDetectionMessage = isMaster ? CommonResources.STE_LOG_GUS_IS_MASTER : CommonResources.STE_LOG_GUS_IS_NOT_MASTER;
            var masterServerDetectionMessage = isSecurityCenterDirectoryInstalled ? CommonResources.STE_LOG_SC_MAIN_SERVER_DETECTED : CommonResources.STE_LOG_SC_MAIN_SERVER_NOT_DETECTED;
            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_GUS_MASTER_DETECTION, masterServerDetectionMessage, gusMasterTypeDetectionMessage));

            if (!_masterGusParameters.MasterRechecked)
            {
                // The recheck flag is set only when the directory is installed and this instance
                // is not master. Otherwise the check repeats on later calls. A type other than
                // None, such as Slave, is marked rechecked without being changed.
                if (isSecurityCenterDirectoryInstalled && !isMaster)
                {
                    if (GetGusType() == GusType.None)
                    {
                        SetGusAsMaster();
                    }
                    SetMasterRechecked();
                }
            }
        }

        /// <summary>
        /// Same flow and return values as AutoOnlineCheck, with three differences. There is no
        /// system-information refresh and no background-disabled check. The check excludes Security
        /// Center updates. The install list comes from GetGusUpdates instead of the automatic
        /// updates.
        /// </summary>
        public async Task<bool> UpdateMandatoryProducts()
        {
            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_FORCED_AUTO_UPDATE_MANDATORY_PRODUCTS);

                CheckForUpdate(false);

                var updates = _updateBusiness.GetGusUpdates();
                if (!updates.Any())
                    return true;

                if (!EnsureSelfUpdateCanProceed(updates))
                {
                    _logger.TraceWarning(CommonResources.STE_LOG_ONLINE_CHECK_SELF_UPDATE_BLOCKED);
                    return true;
                }

                _logger.TraceInformation(CommonResources.STE_LOG_STARTING_AUTO_UPDATES);
                await DownloadAndInstall(updates, true, true);

                return true;
            }
            catch (CustomException ex)
            {
                if (ex.Fault.GetType() == typeof(CannotExecuteRequestFault))
                {
                    _logger.TraceInformation(string.Format(CommonResources.STE_SKIPPING_ONLINE_BACKGROUND_CHECK, ServiceState));
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_DURING_CHECK_FOR_UPDATES_BACKGROUND);

                return false;
            }
        }

        private void CreateInternetCheckerSettingsIfNeeded()
        {
            _settingBusiness.CreateInternetCheckerSettingsIfNeeded();
        }

        private void CreateUniqueIdentifierIfNeeded()
        {
            _settingBusiness.CreateUniqueIdentifier();
        }

        /// <summary>
        /// A null or empty token is logged and rejected without reaching _settingBusiness. A
        /// whitespace token is passed through.
        /// </summary>
        public bool DeleteGpackFolder(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                _logger.TraceError(CommonResources.STE_LOG_DELETE_GPACK_FOLDER_FAILED);
                return false;
            }

            return _settingBusiness.DeleteGpackFolder(token);
        }

        /// <summary>
        /// Same token guard as DeleteGpackFolder, with its own log message.
        /// </summary>
        public bool DisableInternet(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                _logger.TraceError(CommonResources.STE_LOG_FAILED_DISABLE_INTERNET);
                return false;
            }

            return _settingBusiness.DisableInternet(token);
        }

        /// <summary>
        /// Starts downloading the selected updates. It returns the new request's Id immediately
        /// while processing continues on a thread-pool task.
        /// </summary>
        public Guid StartUpdateDownloads(int[] gpackIds)
        {
            // Both this call and the update selection run before the Idle check, so they take
            // effect even when the request is then rejected.
            CancelFailedUpdateRequest();

            var updates = _updateBusiness.GetSelectedUpdates(gpackIds, false);

            if (ServiceState != UpdateServiceState.Idle)
            {
                throw new CustomException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, new CannotExecuteRequestFault(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST));
            }

            // Setting Downloading before building the request keeps other Idle-gated calls out. A
            // failure here resets ServiceState to Idle and rethrows, wrapping the cause in a new
            // Exception.
            UpdateRequest updateRequest;
            try
            {
                // Make this check outside of the task because it can immediately return before state changes to reset ServiceState
                ServiceState = UpdateServiceState.Downloading;

                // Create the update request
                updateRequest = _updateRequestFactory.GetUpdateRequest(updates);
                updateRequest.State = new UpdateRequestState(UpdateRequestStatus.Approved);

                _updateRequestManager.AddOrReplaceExisting(updateRequest);
            }
            catch (Exception ex)
            {
                // In case an immediate exception occurred before creating a request directly reset service state
                ServiceState = UpdateServiceState.Idle;

                throw new Exception("Unable to create update request.", ex);
            }

            // Process Request
            Task.Run(() => ProcessUpdateRequest(updateRequest, updates));

            // The caller can use this Id to track the request. Exceptions inside
            // ProcessUpdateRequest are not observed by this method.
            return updateRequest.Id;
        }

        #endregion
    }
}
