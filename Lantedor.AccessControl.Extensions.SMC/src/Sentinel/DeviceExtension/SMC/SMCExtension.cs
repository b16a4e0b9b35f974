/*
 * Drives one SMC access control unit for the platform. Platform calls such as arming, emergency
 * doors, identity confirmation, settings, firmware and engineering logs become protocol requests
 * sent through the current connection's request sender, and unit reports become extension events
 * queued as batches. The constructor wires factories around a shared DescriptorSource,
 * Disconnector, ErrorSupervisor and logger. Several of them get lambdas, so they read the current
 * Conn, UnitGuid, guards and custom field strategy when called. Conn and DeviceAccessors start as
 * not-connected placeholders: ConnectAsync replaces Conn, and each hardware report replaces
 * DeviceAccessors. Batch acknowledgements and failures fan out through two events, and static
 * semaphores shared by all instances throttle offline synchronization.
 */
using Lantedor.AccessControl;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.AccessControl.Extensions;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.AccessControl.Resources;
using Lantedor.AccessControl.Tools;
using Lantedor.AccessControl.Utils;
using Lantedor.Platform.Common.Define;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using IRequestSender = Lantedor.Sentinel.DeviceExtension.SMC.Communication.IRequestSender;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Threading.Tasks;
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Zone arming, emergency door and identity confirmation methods each build one Protocol
    /// request and pass it to RequestSender. Awaitable calls use SendRequestAndWaitAsync.
    /// Keep-alive, reset and engineering-log requests use SendRequest, and the discovery port
    /// change uses SendRequestIgnoringError.
    /// </summary>
    public class SMCExtension : TalrorixBasedUnitExtensionBase, ISupportsManualZoneArming, IQueryDevicesState, ISupportFastOfflineSynchronization, IRequestSenderProvider, ISupportsEmergencyDoor, ISupportsBiometricMantrap
    {
        /// <summary>
        /// Shared by every SMCExtension instance. The first constructor to run creates it, with the
        /// configured MaximumConcurrentOfflineSynchronizations as both initial and maximum count,
        /// so later configuration values do not resize it.
        /// </summary>
        private static SemaphoreSlim s_offlineSyncSemaphore;


        /// <summary>
        /// Second logger with the same name as Logger but owned by an OfflineHostEvents instance;
        /// Dispose disposes it before any other teardown.
        /// </summary>
        public readonly ILogger m_offlineHostEventsLogger;
        /// <summary>
        /// Holds the guards last reported by SynchronizationReports. ProcessGuardsUpdated swaps in
        /// new values, and the synchronization workflow factory reads them through a lambda, so it
        /// sees the guards current when it asks.
        /// </summary>
        private readonly Ref<ExtensionState> m_extensionState;
        /// <summary>
        /// Connection info from the last ConnectAsync. It is null before that, or when the
        /// parameters carry info that is not SMCConnectionInfo; in either case ConnectionInfo falls
        /// back to the descriptor.
        /// </summary>
        private SMCConnectionInfo m_connected;


        #region Cruft

        /// <summary>
        /// Throws an entity custom event for a unit.
        /// </summary>
        /// <param name="name">Name of custom event to be thrown.</param>
        /// <param name="id">Id of the unit on which the custom event should be thrown.</param>
        [DebugMethod(DisplayName = "ThrowCustomEvent", Description = "Throws a custom event with specified <name> on entity <id>")]
        public void ThrowCustomEvent(string name, string id)
        {
            // A string that is not a GUID only writes Failure and throws no event.
            if (Guid.TryParse(id, out var modGuid))
            {
                // The event goes to whatever entity the parsed id names, which need not be this
                // unit, stamped with the current UTC time.
                this.ThrowEntityCustomEvent(name, modGuid, DateTime.UtcNow, "");
                DebugMethodContext.Output.AppendLine("Success");
            }
            else
            {
                DebugMethodContext.Output.AppendLine("Failure");
            }
        }

        [DebugMethod(DisplayName = "SmcSyncCrashFurther")]
        public void CrashFurther(int advanceSteps0)
        {
            // Passes the step count straight to the synthetic sync failure injection held by
            // SynchronizationReports.
            SynchronizationReports.SyntheticSyncFailureInjection.CrashFurther(advanceSteps0);
        }

        #endregion Cruft

        #region DebugMethod

        [DebugMethod(DisplayName = "Details", Description = "SerialNumber")]
        public void Details(string strSerialNumber)
        {
            // Only the extension whose descriptor serial number equals the argument writes
            // anything, so the command is silent on every other unit. The comparison is ordinal
            // and case-sensitive, and a null argument throws.
            if (strSerialNumber.Equals(DeviceExtensionDescriptor.SerialNumber))
            {
                var descriptor = DeviceExtensionDescriptor;

                string detailedInfo = Environment.NewLine;
                // The as cast expects an SMCDescriptor; for any other descriptor type it yields
                // null and reading RequestBase throws.
                detailedInfo += $"RequestBase: {(descriptor as SMCDescriptor).RequestBase}" + Environment.NewLine;
                detailedInfo += $"Firmware: {descriptor.FirmwareVersion}" + Environment.NewLine;
                detailedInfo += $"Serial number: {descriptor.SerialNumber}" + Environment.NewLine;
                detailedInfo += $"DHCP: {(descriptor.IsDHCP ? "ON" : "OFF")}" + Environment.NewLine;
                detailedInfo += $"IP: {ConnectionInfo}" + '\n' + '\r';
                detailedInfo += $"Discovery port: {descriptor.DiscoveryPort}" + Environment.NewLine;

                DebugMethodContext.Output.AppendLine(detailedInfo);
            }
        }

        [DebugMethod(DisplayName = "QueryStartOfLastCompletedSyncStage", Description = "Point in time prior to which data changes affecting the specified time are confirmed synchronized.")]
        public void QueryStartOfLastCompletedSyncStage(string stageNames)
        {
            // Expects SynchronizationStage member names separated by commas, so two names give a
            // two-element array. Enum.Parse throws on an unknown name or an empty segment, so a
            // trailing comma fails the whole command.
            var parsed = stageNames.Split(',').Select(ss => (SynchronizationStage)Enum.Parse(typeof(SynchronizationStage), ss)).ToArray();
            // The tracker computes one safe point from all parsed stages together, and the result
            // is written with default formatting.
            var res = SynchronizationStageHistoryTracker.DataSynchronizedSafePoint(parsed);
            DebugMethodContext.Output.AppendLine("{0}", res);
        }
        #endregion
        /// <summary>
        /// This and the next two debug hooks change ErrorSupervisor tuning values at run time, with
        /// no range check on the value passed in.
        /// </summary>
        [DebugMethod(DisplayName = "Talrorix_SetAcceptableErrorRatio")]
        public void SetAcceptableErrorRatio(double ratio)
        {
            ErrorSupervisor.AcceptableErrorRatio = ratio;
        }

        [DebugMethod(DisplayName = "Talrorix_SetTimeDriftAcceptableRatio")]
        public void SetTimeDriftAcceptableRatio(double ratio)
        {
            ErrorSupervisor.TimeDriftAcceptableRatio = ratio;
        }

        [DebugMethod(DisplayName = "Talrorix_SetTimeDriftDetectionFrequencyInMilliseconds")]
        public void SetTimeDriftDetectionFrequencyInMilliseconds(int frequencyInMs)
        {
            ErrorSupervisor.TimeDriftDetectionFrequencyInMilliseconds = frequencyInMs;
        }

        /// <summary>
        /// smc report to VerificationResultItems
        /// </summary>
        public static ImmutableDictionary<Tuple<string, string>, global::SMC.Protocol.HealthReport.VerificationResultItem> ConvertHealthReportsToImmutableDictionary(global::SMC.Protocol.HealthReport.HealthReport[] reports)
        {
            // Keys pair the report's Pointer with the item's Description, and Tuple compares by
            // value. For example, pointers p1 and p2 that both carry an item described d give the
            // two keys (p1,d) and (p2,d).
            var items = ImmutableDictionary<Tuple<string, string>, global::SMC.Protocol.HealthReport.VerificationResultItem>.Empty.ToBuilder();

            foreach (var report in reports)
            {
                foreach (var item in report.VerificationResultItems)
                {
                    // The builder's Add throws ArgumentException on a repeated key. One report
                    // listing a description twice, or two reports sharing both pointer and
                    // description, aborts the whole conversion.
                    items.Add(Tuple.Create(report.Pointer, item.Description), item);
                }
            }

            return items.ToImmutable();
        }

        public override UnitHealthReport GetUnitHealthReport()
        {
            // Reads the connection's last reported health items. Only the dictionary values are
            // mapped; the keys are not used.
            var reports = Conn.LastReportedUnitHealthReport;

            var items = new List<UnitHealthReport.VerificationResultItem>();
            // Failed results map to Failed and take the FailedDetails branch of the switches
            // below; warning results map to PassedWithWarnings.
            items.AddRange(reports.Values.Select(v =>
            {
                // state
                var state = UnitHealthReport.VerificationResultItem.VerificationResult.Passed;

                // Failure is tested first, so an item flagged both failed and with warnings is
                // reported as Failed.
                if (v.Result.IsFailed)
                {
                    state = UnitHealthReport.VerificationResultItem.VerificationResult.Failed;
                }
                else if (v.Result.IsPassedWithWarnings)
                {
                    state = UnitHealthReport.VerificationResultItem.VerificationResult.PassedWithWarnings;
                }
                else
                {
                    state = UnitHealthReport.VerificationResultItem.VerificationResult.Passed;
                }

                // strings
                var details = state switch
                {
                    UnitHealthReport.VerificationResultItem.VerificationResult.PassedWithWarnings => v.PassedWithWarningsDetails,
                    UnitHealthReport.VerificationResultItem.VerificationResult.Passed => v.PassedDetails,
                    _ => v.FailedDetails,
                };
                // Details text and its parameters come from the same branch as the state, so they
                // always match; the discard arm covers Failed.
                var detailsParams = state switch
                {
                    UnitHealthReport.VerificationResultItem.VerificationResult.PassedWithWarnings => v.PassedWithWarningsDetailsParams,
                    UnitHealthReport.VerificationResultItem.VerificationResult.Passed => v.PassedDetailsParams,
                    _ => v.FailedDetailsParams,
                };

                // string ids or names
                var descid = TryGetStringIdFromStringName(v.Description);
                // Each string becomes a numeric string id when a field with that exact name
                // resolves, and otherwise stays as raw text. A single item can therefore mix ids
                // and literals, which is why the values are boxed to object.
                var detailsId = TryGetStringIdFromStringName(details);
                var descValue = descid == null ? (object)v.Description : descid.Value;
                var detailsValue = detailsId == null ? (object)details : detailsId.Value;

                // parameters
                var parameters = detailsParams.Select(d =>
                {
                    // Each parameter is resolved the same way, costing one reflection lookup per
                    // parameter.
                    var id = TryGetStringIdFromStringName(d);
                    return id == null ? (object)d : id.Value;
                }).ToArray();

                return new UnitHealthReport.VerificationResultItem(state, descValue, detailsValue, parameters);
            }));

            // freeaccess and password
            if (DescriptorSource.SMCDescriptor.CanChangePassword)
            {
                // The default-credential warning is considered only when password changes are
                // supported, the unit has a Guid, and ExtensionSubType is not 3.
                if (UnitGuid != null)
                {
                    // ConnectionInfo yields either the stored SMCConnectionInfo or a new one built
                    // from the descriptor, so this cast does not produce null.
                    var smcConnectionInfo = ConnectionInfo as SMCConnectionInfo;

                    if ((DeviceExtensionDescriptor.ExtensionSubType != 3) && (DeviceExtensionDescriptor as SMCDescriptor).IsUsingDefaultUsernameAndPassword(smcConnectionInfo.Username, smcConnectionInfo.Password))
                    {
                        // Added as a warning rather than a failure, with the same string id as
                        // both description and details and no parameters.
                        items.Add(new UnitHealthReport.VerificationResultItem(UnitHealthReport.VerificationResultItem.VerificationResult.PassedWithWarnings, /*L.S.UNIT_IS_USING_DEFAULT_USERNAME_AND_PASSWORD*/12389, /*L.S.UNIT_IS_USING_DEFAULT_USERNAME_AND_PASSWORD*/12389, null));
                    }
                }
            }

            return new UnitHealthReport { VerificationResults = items };
        }

        /// <summary>
        /// Fetches all health reports from the unit, converts them to the keyed dictionary and
        /// stores them on the connection. Only then does it raise UnitHealthReportUpdated, so a
        /// listener calling GetUnitHealthReport sees the new data. A failed request or a duplicate
        /// key throws out of this method; ReloadHardwareModel starts it without awaiting it.
        /// </summary>
        public async Task ReloadHealthReportAsync()
        {
            Logger.Debug?.Trace("Reloading HealthReport");

            // Uses CancellationToken.None, so this request is not cancelled when the extension's
            // lifetime ends.
            var reports = await RequestSender.SendRequestAndGetResponseAsync<global::SMC.Protocol.HealthReport.HealthReport[]>(Protocol.GetHealthReports.Create(), CancellationToken.None);

            Conn.ProcessReportedHealthReport(ConvertHealthReportsToImmutableDictionary(reports));

            EventTarget.Enqueue(new ExtensionEvent.UnitHealthReportUpdated { TimestampUtc = DateTime.UtcNow });
        }

        /// <summary>
        /// Looks up a public static field with exactly this name on RE.L.S and returns its value as
        /// the id. Every failure becomes null. A null name makes GetField throw, an unknown name
        /// gives a null FieldInfo whose GetValue call throws, and a non-int value fails the cast.
        /// </summary>
        private static int? TryGetStringIdFromStringName(string stringName)
        {
            int? stringId = null;

            // Exceptions serve as the not-found path, so each unmatched string costs one thrown
            // and caught exception.
            try
            {
                var lastField = typeof(RE.L.S).GetField(stringName);
                stringId = (int)lastField.GetValue(null);
            }
            catch
            {
                stringId = null;
            }

            return stringId;
        }

        /// <summary>
        /// Both events start with an empty handler, so Invoke in AcknowledgeMessageBatch and
        /// FailMessageBatch never meets a null delegate. Conn subscribes after connect, and a
        /// temporary event processor subscribes while offline logs download.
        /// </summary>
        public event Action<Guid> BatchAcknowledged = (Guid d) => { };
        public event Action<Guid, string> BatchFailed = (Guid d, string e) => { };

        public override IUnitConnectionInfo ConnectionInfo
        {
            get
            {
                // Once ConnectAsync has stored an SMCConnectionInfo, that object is returned;
                // before that, every read builds a fresh one from the current descriptor.
                if (m_connected != null)
                {
                    return m_connected;
                }

                // A descriptor without an IP address yields IPAddress.Any rather than null.
                return new SMCConnectionInfo(
                    DescriptorSource.SMCDescriptor.IPAddress ?? IPAddress.Any,
                    DescriptorSource.SMCDescriptor.Username, DescriptorSource.SMCDescriptor.Password,
                    DescriptorSource.SMCDescriptor.RequestBase, DescriptorSource.SMCDescriptor.IgnoreProxy);
            }
        }

        private IStoresProviderFactory StoresProviderFactory { get; }

        /// <summary>
        /// Raises GuardsUpdated, which the constructor routes into m_extensionState and Dispose
        /// unsubscribes.
        /// </summary>
        private SyncReportImplementation SynchronizationReports { get; }

        private IThreadPool ThreadPool { get; }

        private DescriptorSource DescriptorSource { get; }

        private IEventProcessorFactory EventProcessorFactory { get; }

        private IConnectWorkflowFactory ConnectWorkflowFactory { get; }

        private IExtensionInitiatedSynchronizationCuesFactory FastPathFactory { get; }

        private ICustomFieldStrategyFactory CustomFieldStrategyFactory { get; }

        private ISynchronizationWorkflowFactory SynchronizationWorkflowFactory { get; }

        private IDownloadOfflineLogsWorkflowFactory DownloadOfflineLogsWorkflowFactory { get; }

        private ISMCInterfaceDescriptorFactory InterfaceDescriptorFactory { get; }

        private IDownstreamControllersFirmwareUpgradeWorkflowFactory DownstreamControllersFirmwareUpgradeWorkflowFactory { get; }

        private IUnitFirmwareUpgradeWorkflowFactory UnitFirmwareUpgradeWorkflowFactory { get; }

        /// <summary>
        /// Builds a new DeviceAccessors from every hardware report in ProcessReportedHardwareAsync.
        /// </summary>
        private IDeviceAccessorFactory DeviceAccessorFactory { get; set; }

        /// <summary>
        /// Null until UpdateCustomFieldsStrategy runs during the first connect. The fast path and
        /// synchronization factories read it through lambdas, so they pick up the newest instance.
        /// </summary>
        private ICustomFieldToSynchronizePolicy CustomFieldStrategy { get; set; }

        /// <summary>
        /// The same tracker goes to the synchronization workflow factory and answers the
        /// QueryStartOfLastCompletedSyncStage debug command.
        /// </summary>
        private Workflows.SynchronizationStageHistoryTracker SynchronizationStageHistoryTracker { get; }

        public SMCExtension(
            Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy,
            IAccessControlDataModelWithRepositories dataModel,
            SMCDescriptor oDescriptor,
            Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IOutPortOfExtensionEvents eventsTarget,
            string creationSource,
            IThreadPool threadPool,
            IStoresProviderFactory storesProviderFactory,
            TalrorixConfigurationProvider talrorixConfigurationProvider,
            [Dependency("ProxyInteractionThreadPool")] IThreadPool proxyInteractionThreadPool,
            [Dependency("RoleGuid")] Guid roleGuid
       )
        : base(proxy.ApplicationGuid, dataModel, oDescriptor, eventsTarget, creationSource)
        {
            {
                // RequestBase names both loggers of this instance; a null or empty value falls
                // back to "SMCExtension".
                var loggerName = string.IsNullOrEmpty(oDescriptor.RequestBase) ? "SMCExtension" : oDescriptor.RequestBase;
                Logger = GlobalLogManager.CreateInstanceLogger(this, loggerName);
                // Double-checked creation. The unlocked null test skips the lock once the
                // semaphore exists, and the second test inside s_semaphoreLock keeps two
                // concurrent constructors from each creating one.
                if (s_offlineSyncSemaphore == null)
                {
                    lock (s_semaphoreLock)
                    {
                        if (s_offlineSyncSemaphore == null)
                        {
                            s_offlineSyncSemaphore = new SemaphoreSlim(talrorixConfigurationProvider.Current.MaximumConcurrentOfflineSynchronizations, talrorixConfigurationProvider.Current.MaximumConcurrentOfflineSynchronizations);
                        }
                    }
                }
                m_offlineHostEventsLogger = GlobalLogManager.CreateInstanceLogger(new Lantedor.Sentinel.DeviceExtension.SMC.Workflows.OfflineHostEvents(), loggerName);
                m_extensionState = new Ref<ExtensionState>(new ExtensionState(null)); // Explicitly written here to describe initial state
                ThreadPool = threadPool;
                Logger.Info?.Trace("Instanciated: Descriptor = {0}", oDescriptor);

                // One Disconnector is shared by the ErrorSupervisor and the event processor
                // factory, and both report through EventTarget.
                var disconnector = new Disconnector(EventTarget);
                var errorSupervisor = new Communication.ErrorSupervisor(loggerName, threadPool, disconnector, Logger);
                // Registered so that it is disposed together with the extension.
                RegisterDisposable(errorSupervisor);

                StoresProviderFactory = storesProviderFactory;

                // Kept as a local so the lambdas and factories below capture the same instance the
                // property holds.
                var descriptorSource = DescriptorSource = new DescriptorSource(EventTarget, oDescriptor);

                // ReloadHardwareModel is wrapped as IHwModelReloadControl. This is the route by
                // which event processing can trigger a hardware and health report reload.
                EventProcessorFactory = new EventProcessorFactoryImpl(Logger, EventTarget, disconnector, descriptorSource, talrorixConfigurationProvider,
                    new HwModelReloadControlImpl(ReloadHardwareModel),
                    new EventProcessor.InflightBatches(Logger));

                ConnectWorkflowFactory = new SMC.Communication.ConnectWorkflowFactoryImpl(
                    proxy,
                    dataModel,
                    roleGuid,

                    threadPool,
                    Logger,
                    errorSupervisor,

                    () => UnitGuid,
                    () =>
                    {
                        // Without a unit Guid no entity can be looked up, so a scanner that does
                        // nothing is returned.
                        if (UnitGuid == null)
                        {
                            return new NoDevicePropertiesScannerFactoryImpl.NoDevicePropertiesScanner();
                        }

                        // Builds a scanner for the current unit entity and waits on CreateAsync
                        // through Result, so whoever invokes this lambda blocks until the scanner
                        // exists.
                        var synchronizationInfo = new Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces.SynchronizationDataSource(UnitGuid ?? Guid.Empty, proxy);
                        return new DevicePropertiesScannerFactoryImpl(dataModel, proxy, proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit>(UnitGuid ?? Guid.Empty), descriptorSource.DeviceExtensionDescriptor, synchronizationInfo).CreateAsync().Result;
                    },
                    talrorixConfigurationProvider.Current);

                // Given RequestOfflineSynchronization as its callback and registered for disposal
                // together with the extension.
                RegisterDisposable(new SyncOnConfigurationChange(RequestOfflineSynchronization, talrorixConfigurationProvider));

                var synchronizationReports = SynchronizationReports = new SyncReportImplementation(EventTarget, Logger, errorSupervisor);
                // Routes guard updates from the reports into m_extensionState.
                SynchronizationReports.GuardsUpdated += ProcessGuardsUpdated;

                // This wrapped factory is used by DeviceAccessorFactory and by
                // GetHardwareInventoryAsync.
                InterfaceDescriptorFactory = new HardwareModelMess.SMCInterfaceDescriptorFixupInterfaceNames(new HardwareModelMess.SMCInterfaceDescriptorFactoryNormal(), proxy);
                // Gets RequestOfflineSynchronizationAsync plus lambdas for the strategy and the
                // unit Guid. ConnectAsync creates the fast path from this factory and subscribes
                // it to data model updates.
                FastPathFactory = new FastPathFactoryImpl(proxy, Logger, () => CustomFieldStrategy, () => UnitGuid, roleGuid, ExtensionLifetimeCancellationToken, proxyInteractionThreadPool, RequestOfflineSynchronizationAsync, talrorixConfigurationProvider);
                DeviceAccessorFactory = new HardwareRepositories.DeviceAccessorFactoryImpl(Logger, EventTarget, descriptorSource, InterfaceDescriptorFactory, this);
                // Per-version strategies sit behind a lazy caching factory, which Dispose disposes
                // when it implements IDisposable.
                CustomFieldStrategyFactory = new LazyCachingCustomFieldToSynchronizeStrategyFactory(
                    proxy,
                    new CustomFieldStrategyPerVersionFactory(
                        proxy,
                        descriptorSource));
                // Reads Conn through a lambda, so the workflow gets the connection current when
                // the factory asks, not the NotConnected placeholder present during construction.
                DownloadOfflineLogsWorkflowFactory = new DownloadOfflineLogsWorkflowFactoryImpl(() => Conn, Logger);
                SynchronizationStageHistoryTracker = new Workflows.SynchronizationStageHistoryTracker();
                // Every value that changes after construction is passed as a lambda: strategy,
                // connection and guards. The lifetime token, reports and stage tracker are passed
                // as fixed instances.
                SynchronizationWorkflowFactory = new SynchronizationWorkflowFactoryImpl(
                 () => CustomFieldStrategy,
                 () => Conn,
                 () => m_extensionState.Value.Guards,
                 dataModel,
                 ExtensionLifetimeCancellationToken, // cancellationToken
                 this.StoresProviderFactory, // storesProviderFactory
                 Logger, // logger
                 descriptorSource,
                 talrorixConfigurationProvider,
                 roleGuid,
                 synchronizationReports,
                 2,
                 SynchronizationStageHistoryTracker);
            }


            // Both firmware factories receive this extension itself, and the unit factory also
            // receives the downstream factory created here.
            DownstreamControllersFirmwareUpgradeWorkflowFactory = new Lantedor.Sentinel.DeviceExtension.SMC.Workflows.DownstreamFirmwareUpgradeWorkflowFactory(Logger, DescriptorSource, this);
            UnitFirmwareUpgradeWorkflowFactory = new Lantedor.Sentinel.DeviceExtension.SMC.Workflows.UnitFirmwareUpgradeWorkflowFactory(Logger, DescriptorSource, this, DownstreamControllersFirmwareUpgradeWorkflowFactory);
        }

        /// <summary>
        /// The host-events logger is disposed first, outside the try. The rest of the teardown is
        /// wrapped so that an exception from the connection or the strategy factory cannot prevent
        /// base.Dispose; Conn may still be the NotConnected placeholder.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ((IDisposable)this.m_offlineHostEventsLogger).Dispose();
            Logger.Info?.Trace("Disposing of extension ({0})", DeviceExtensionDescriptor);

            try
            {
                Conn.Dispose();
                (CustomFieldStrategyFactory as IDisposable)?.Dispose();
                SynchronizationReports.GuardsUpdated -= ProcessGuardsUpdated;
            }
            catch (Exception)
            {
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Base handling runs first; the event then forwards the id to the connection and to any
        /// offline log processor currently subscribed.
        /// </summary>
        public override void AcknowledgeMessageBatch(Guid idBatch)
        {
            base.AcknowledgeMessageBatch(idBatch);
            BatchAcknowledged.Invoke(idBatch);
        }

        /// <summary>
        /// Same order as acknowledgement, with the failure reason passed along to subscribers.
        /// </summary>
        public override void FailMessageBatch(Guid idBatch, string reason)
        {
            base.FailMessageBatch(idBatch, reason);
            BatchFailed.Invoke(idBatch, reason);
        }

        /// <summary>
        /// Builds the new descriptor as a clone, so the current one is not mutated. It sends unit
        /// requests only for settings that changed, then swaps the clone in. The returned task is
        /// already completed with true.
        /// </summary>
        public override Task<bool> ApplySettingsAsync(IUnitConnectionInfo connectionInfo, string strXmlData, CancellationToken cancellationToken)
        {
            var ci = connectionInfo as SMCConnectionInfo;
            Trace.Assert(ci != null, "ConnectionInfo is not SMCConnectionInfo");

            Logger.Debug?.Trace("ApplySettingsAsync ConnectionInfo: {0}, username: {1}, xmlData: {2}", connectionInfo, ci.Username, strXmlData);
            var oldDescriptor = DescriptorSource.SMCDescriptor;
            var d = oldDescriptor.Clone() as SMCDescriptor;
            Trace.Assert(d != null, "Buggy descriptor Clone did not return an SMC descriptor");

            d.XmlData = strXmlData;
            d.Username = ci.Username;
            d.Password = ci.Password;

            // send decision taking mode request if needed
            if (oldDescriptor.MixedMode != d.MixedMode)
            {
                var op = d.MixedMode ? Protocol.DecisionTakingMode.DtmSoftware : Protocol.DecisionTakingMode.DtmIndependent;
                RequestSender.SendRequest(Protocol.SetDecisionTakingMode.Create(op));
            }

            if (oldDescriptor.DiscoveryPort != d.DiscoveryPort)
            {
                RequestSender.SendRequest(Protocol.SetDiscoveryPort.Create(d.DiscoveryPort));
            }

            // The snapshot read at the start is passed as the expected value, the same pattern
            // ConnectAsync uses.
            DescriptorSource.CompareExchange(oldDescriptor, d);

            return Task.FromResult(true);
        }

        public Task ArmAsync(Guid zoneGuid)
        {
            return RequestSender.SendRequestAndWaitAsync(Protocol.IOZoneArming.CreateArm(zoneGuid));
        }

        /// <summary>
        /// Runs in this order: base connect, connect workflow, descriptor update, custom field
        /// strategy, new Conn, hardware processing, queued connect events, optional downstream
        /// upgrade. The fast path and the teardown registration come last. Any exception becomes an
        /// Error result instead of propagating.
        /// </summary>
        public override async Task<ExtensionConnectionResult> ConnectAsync(Guid roleAccessManager, IPAddress localBoundAddress, Lantedor.Sentinel.Common.Interfaces.DeviceExtension.ICreationProgressReport progressReport, CancellationToken cancellationToken, ExtensionConnectionParameters parameters, bool userInitiated, bool autoDiscoveryInitiated, bool allowTakeover)
        {
            await base.ConnectAsync(roleAccessManager, localBoundAddress, progressReport, cancellationToken, parameters, userInitiated, autoDiscoveryInitiated, allowTakeover);

            // Stored before the workflow runs, so ConnectionInfo reflects these parameters even if
            // the connection then fails.
            m_connected = parameters.Info as SMCConnectionInfo;

            Logger.Info?.Trace("ConnectAsync");
            try
            {
                SMCDescriptor oldDescriptor = DescriptorSource.SMCDescriptor;

                var connection = ConnectWorkflowFactory.Create(localBoundAddress, oldDescriptor, progressReport, cancellationToken, parameters, userInitiated, autoDiscoveryInitiated, allowTakeover);
                var commResult = await connection.RunAsync();

                // A workflow that reports no updated descriptor still yields a fresh clone, so the
                // custom field fixup below never edits the live descriptor.
                var updatedDescriptor = commResult.UpdatedDescriptor ?? (((ICloneable)DescriptorSource.DeviceExtensionDescriptor).Clone() as SMCDescriptor);
                updatedDescriptor.CustomFieldsToSync = updatedDescriptor.CustomFieldsToSync
                    .FixDescriptorCustomFieldsBecauseOfMissingInfoFromUnit().ToList();

                DescriptorSource.CompareExchange(oldDescriptor, updatedDescriptor);

                // Runs after the swap, so the strategy factory, which holds descriptorSource, sees
                // the updated descriptor.
                UpdateCustomFieldsStrategy();

                // From here on, RequestSender and every lambda that reads Conn reach the live
                // connection instead of NotConnected.
                Conn = new Connection.Connected.Implementation(
                    Logger, commResult, userInitiated,
                    ExtensionLifetimeCancellationToken);

                // The disposable registered below removes these subscriptions.
                BatchAcknowledged += Conn.MessageBatchAcknowledged;
                BatchFailed += Conn.MessageBatchFailed;
                // Replaces DeviceAccessors and queues interface state events before any events
                // reported during connect are queued.
                await ProcessReportedHardwareAsync(commResult.HardwareModel, commResult.InterfaceModel);

                if (commResult.Events.Any())
                {
                    await QueueBatchAsync(commResult.Events);
                }

                // Read after the swap, so it reflects the descriptor from the connect workflow. A
                // failed downstream upgrade only raises developer attention, and the connect still
                // succeeds.
                if (DescriptorSource.SMCDescriptor.InterfaceUpdateRequired)
                {
                    var res = await DownstreamControllersFirmwareUpgradeWorkflowFactory.Create().RunAsync();
                    Developer.RaiseAttentionWithContextIfNot(res.Success, res, "Unable to upgrade downstream controllers");
                }


                // Not awaited. Once the stores provider finishes initialising, a full offline
                // synchronization is requested with reason "Connection", while ConnectAsync
                // carries on and returns.
                TaskEx.FireAndForget((await StoresProviderFactory.Create()).InitializationComplete
                    .ContinueWith(async (x) =>
                    {
                        await RequestOfflineSynchronizationAsync("Connection", OfflineSynchronizationOperationType.All);
                    }));

                Logger.Info?.Trace("ConnectAsync: Connection successful");

                // The fast path listens to data model updates for as long as the connection lives.
                // The registered disposable removes it together with the batch subscriptions and
                // the workflow's disposables.
                ExtensionInitiatedSynchronizationCues fastPath = FastPathFactory.Create();
                m_dataModel.Updates += fastPath.OnProxyEntityInvalidated;

                RegisterDisposable(() =>
                {
                    Logger.Info?.Trace("Disposing fast path implementation");
                    m_dataModel.Updates -= fastPath.OnProxyEntityInvalidated;
                    BatchAcknowledged -= Conn.MessageBatchAcknowledged;
                    BatchFailed -= Conn.MessageBatchFailed;
                    fastPath.Dispose();
                    commResult.Disposables.Dispose();
                });

                return commResult.Result;
            }
            catch (WrongUsernameOrPasswordException ex)
            {
                Logger.Info?.Trace(ex, "ConnectAsync: Connection failed: {0}", ex.Message);
                // Wrong credentials are reported through IsWrongUsernameOrPassword rather than
                // rethrown.
                return new ExtensionConnectionResult.Error
                {
                    Exception = ex,
                    IsWrongUsernameOrPassword = true,
                };
            }
            catch (Exception e)
            {
                // For an AggregateException, only its first inner exception is logged and
                // returned.
                if (e is AggregateException)
                    e = e.InnerException;
                Logger.Info?.Trace(e, "ConnectAsync: Connection failed : {0}", e.Message);
                return new ExtensionConnectionResult.Error
                {
                    Exception = e,
                };
            }
        }

        /// <summary>
        /// Sends a disable request only when the helper can build one for this descriptor; the task
        /// is complete either way.
        /// </summary>
        public override Task DisableEngineeringLogsAsync()
        {
            if (EngineeringLogsConfigurationTasks.TryGetDisableRequest(DeviceExtensionDescriptor, out var request))
            {
                RequestSender.SendRequest(request);
            }

            return Task.FromResult(0);
        }

        public Task DisarmAsync(Guid zoneGuid)
        {
            return RequestSender.SendRequestAndWaitAsync(Protocol.IOZoneArming.CreateDisarm(zoneGuid));
        }

        public Task EmergencyDoorGrantRexAsync(Guid doorGuid)
        {
            return RequestSender.SendRequestAndWaitAsync(Protocol.EmergencyDoor.GrantRex(doorGuid));
        }

        public void EmergencyDoorKeepAlive(Guid doorGuid)
        {
            RequestSender.SendRequest(Protocol.EmergencyDoor.KeepAlive(doorGuid));
        }

        public Task EmergencyDoorUnlockPostponeAsync(Guid doorGuid)
        {
            return RequestSender.SendRequestAndWaitAsync(Protocol.EmergencyDoor.UnlockPostpone(doorGuid));
        }

        public Task EmergencyDoorResetAsync(Guid doorGuid)
        {
            return RequestSender.SendRequestAndWaitAsync(Protocol.EmergencyDoor.Reset(doorGuid));
        }

        public override Task<int> EnableEngineeringLogsAsync(int durationInDays)
        {
            var descriptor = DeviceExtensionDescriptor;
            // A duration of 0 is passed as null, and 7 is passed as 7. The method returns the
            // duration the helper reports, or -1 when no request can be built for this descriptor.
            if (EngineeringLogsConfigurationTasks
                .TryGetEnableRequest(descriptor, durationInDays == 0 ? (int?)null : durationInDays, out var request, out var returnedDurationInDays))
            {
                RequestSender.SendRequest(request);
                return Task.FromResult(returnedDurationInDays);
            }

            return Task.FromResult(-1);
        }

        public async Task<Lantedor.Sentinel.Common.Interfaces.DeviceExtension.DevicesState> GetDevicesState(IEnumerable<string> inputUniqueIds, IEnumerable<string> outputUniqueIds)
        {
            // Each call makes a fresh hardware inquiry on the unit; no cached model is used.
            var hardwareInquiryResult = await RequestSender.SendRequestAndGetResponseAsync<Protocol.SMCDevicesModel>(Protocol.HardwareInquiry.Create());

            var inputUniqueIdsSet = new HashSet<string>(inputUniqueIds);
            var outputUniqueIdsSet = new HashSet<string>(outputUniqueIds);
            // Input precedence runs as follows: active wins, cut maps to Open, shorted to Short,
            // unknown trouble also to Open, and anything else is Inactive. An input both cut and
            // shorted therefore reports Open. Only ids the caller listed are kept, and outputs
            // report their StateOnStartup.
            return new Lantedor.Sentinel.Common.Interfaces.DeviceExtension.DevicesState(
                hardwareInquiryResult.Inputs.Where(x => inputUniqueIds.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value.IsActive ? Lantedor.Synergis.Common.Enumerations.InputState.Active : x.Value.IsCut ? Lantedor.Synergis.Common.Enumerations.InputState.Open : x.Value.IsShorted ? Lantedor.Synergis.Common.Enumerations.InputState.Short : x.Value.IsTroubleUnknown ? Lantedor.Synergis.Common.Enumerations.InputState.Open : Lantedor.Synergis.Common.Enumerations.InputState.Inactive),
                hardwareInquiryResult.Outputs.Where(x => outputUniqueIds.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value.StateOnStartup)
            );
        }

        public override async Task<ExtensionHardwareInventory> GetHardwareInventoryAsync(CancellationToken cancellationToken)
        {
            // The two inquiries run one after the other here, whereas ReloadHardwareAsync issues
            // them together.
            var hardwareInquiryResult = await RequestSender.SendRequestAndGetResponseAsync<Protocol.SMCDevicesModel>(Protocol.HardwareInquiry.Create());
            var interfacesResult = await RequestSender.SendRequestAndGetResponseAsync<Protocol.SMCInterface[]>(Protocol.InterfaceInquiry.Create());

            return HardwareModelMess.GetHardwareInventoryFromModel(InterfaceDescriptorFactory, hardwareInquiryResult, interfacesResult, DeviceExtensionDescriptor.SerialNumber);
        }

        public override Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension GetInputExtension(Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInput desc)
        {
            // Delegates to the current DeviceAccessors, which stays the not-connected accessor
            // until hardware has been processed after a connect; the output and reader lookups
            // below do the same.
            return DeviceAccessors.ExposeDeviceExtensions.GetInputExtension(desc);
        }

        public override Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IOutputExtension GetOutputExtension(Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IOutput desc)
        {
            return DeviceAccessors.ExposeDeviceExtensions.GetOutputExtension(desc);
        }

        public override Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IReaderExtension GetReaderExtension(Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IReader desc)
        {
            return DeviceAccessors.ExposeDeviceExtensions.GetReaderExtension(desc);
        }

        public Task IdentityManualConfirmationAcceptedAsync(Guid doorGuid)
        {
            return RequestSender.SendRequestAndWaitAsync(Protocol.IdentityValidation.Accept(doorGuid));
        }

        public Task IdentityManualConfirmationDeniedAsync(Guid doorGuid)
        {
            return RequestSender.SendRequestAndWaitAsync(Protocol.IdentityValidation.Deny(doorGuid));
        }

        public override void ResetUnit()
        {
            RequestSender.SendRequest(Protocol.Reset.Create());
        }

        public override Task<bool> SetDiscoveryPortAsync(int newDiscoveryPort)
        {
            // Sends the port directly without touching the descriptor, unlike ApplySettingsAsync.
            return RequestSender.SendRequestIgnoringError(Protocol.SetDiscoveryPort.Create(newDiscoveryPort));
        }

        public override void StartProcessingEvents()
        {
            // The work is queued on the thread pool, so base.StartProcessingEvents runs without
            // waiting for event processing to start.
            ThreadPool.QueueWorkItem(async () =>
            {
                EventProcessor eventProcessor = EventProcessorFactory.Create(Conn, DeviceRepository, DeviceAccessors.DescriptorRepository);
                // When the connection accepts the processor, the decision taking mode is pushed
                // from the descriptor's MixedMode. Otherwise the unused processor is disposed and
                // polling resumes.
                bool hasEventProcessingStarted = await Conn.TryStartEventProcessingAsync(eventProcessor);

                if (hasEventProcessingStarted)
                {
                    var decisionTakingMode = DeviceExtensionDescriptor.MixedMode ? Protocol.DecisionTakingMode.DtmSoftware : Protocol.DecisionTakingMode.DtmIndependent;
                    Conn.RequestSender.SendRequest(Protocol.SetDecisionTakingMode.Create(decisionTakingMode));
                }
                else
                {
                    eventProcessor.Dispose();
                    Conn.ResumePolling();
                }
            });
            base.StartProcessingEvents();
        }

        public override void UpdateInputDescriptor(string inputUniqueId, string szXml)
        {
            // Only a connected accessor can look inputs up, so before connection, or for an
            // unknown href, the update is ignored.
            var input = (DeviceAccessors as HardwareRepositories.ConnectedDeviceAccessor)?.TryGetInputByHref(inputUniqueId);
            if (input != null)
            {
                var descriptor = input.Descriptor;
                if (input.WithSpecificSettings(szXml))
                {
                    // special case: not a regular descriptor but a message to push
                    RequestOfflineSynchronization($"Descriptor for {inputUniqueId} was updated", OfflineSynchronizationOperationType.HighEnsuranceArmingTraceDescriptor);
                }
            }
        }

        public override void UpdateLocalBindAddress(IPAddress boundToIPAddress)
        {
            // noop
        }

        public override void UpdateOutputDescriptor(string outputUniqueId, string szXml)
        {
            // Same lookup as for inputs, but an output setting never triggers a synchronization
            // here.
            var output = (DeviceAccessors as HardwareRepositories.ConnectedDeviceAccessor)?.TryGetOutputByHref(outputUniqueId);
            if (output != null)
            {
                output.WithSpecificSetting(szXml);
                return;
            }
        }

        protected override async Task<IOfflineSynchronizationWorkflow> TryGetSynchronizationWorkflow(Guid Id, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy syncProxy, IOfflineSynchronizationInfo oInfo, CancellationToken cancellationToken)
        {
            // The synchronization context is acquired from the request sender first and then
            // handed to the workflow the factory creates.
            var syncContext = await Lantedor.Sentinel.DeviceExtension.SMC.Workflows.SynchronizationWorkflow.AcquireAsync(RequestSender);

            // The type is logged as the names of all flags it contains, via PresentEnumValue.
            Logger.Info?.Trace("TryGetSynchronizationWorkflow invoked: {0}", PresentEnumValue(oInfo.SynchronizationType));

            return await SynchronizationWorkflowFactory.Create(Id, syncProxy, syncContext, oInfo);
        }

        public bool HackIsFastSynchronizationApplicable(IOfflineSynchronizationInfo synchronizationInfo)
        {
            return SMC.Workflows.SynchronizationWorkflow.IsFastSyncApplicable(synchronizationInfo);
        }

        /// <summary>
        /// Runs a fast synchronization directly against the unit and returns a result whose
        /// ExpirationUtc is DateTime.MinValue, matching OfflineSyncExpiration. Failures are logged
        /// with the elapsed time and rethrown.
        /// </summary>
        public async Task<SuccessfulOfflineSynchronizationResult> OfflineFastSynchronizationAsync(IAccessControlDataModel accessControlDataModel, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy syncProxy, IOfflineSynchronizationInfo synchronizationInfo, Action<TimeSpan> keepAlive, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();

            Logger.Info?.Trace("OfflineFastSynchronizationAsync");

            // keepAlive is called with one minute before any work starts, and FastSynchronizeAsync
            // receives the same callback.
            keepAlive(TimeSpan.FromMinutes(1));

            cancellationToken.ThrowIfCancellationRequested();

            // An as cast, so a data model without repositories gives null, which is then passed to
            // both the scanner factory and the workflow.
            var dm = accessControlDataModel as Lantedor.AccessControl.Domain.Interfaces.IAccessControlDataModelWithRepositories;

            IAreaScannerFactory areaScannerFactory = new AreaScannerFactoryImpl(dm, syncProxy, Logger, CustomFieldStrategy);
            try
            {
                // The linked source cancels when either the extension's lifetime token or the
                // caller's token cancels, and it is disposed when the workflow finishes.
                using (var ctSource = CancellationTokenSource.CreateLinkedTokenSource(ExtensionLifetimeCancellationToken, cancellationToken))
                {
                    await SMC.Workflows.SynchronizationWorkflow.FastSynchronizeAsync(ctSource.Token, synchronizationInfo, syncProxy, RequestSender, Logger, keepAlive, dm, areaScannerFactory);
                }

                var result = new SuccessfulOfflineSynchronizationResult();
                result.ExpirationUtc = DateTime.MinValue;

                sw.Stop();
                Logger.Info?.Trace(string.Format("OfflineFastSynchronizationAsync done, took {0} ms.", sw.ElapsedMilliseconds));

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Logger.Info?.Trace(ex, "FastOfflineFastSynchronizationAsync failed, after {0} ms.", sw.ElapsedMilliseconds);
                throw;
            }
        }

        public override Task<FirmwareUpgradeResult> TestValidFirmwareUpgrade(string originalFileName)
        {
            // Validation only: nothing is sent to the unit, and the validator's error details
            // become the result message.
            var val = new FirmwareFilenameValidatorSRHack(Logger);
            var valid = val.IsValid(DescriptorSource.SMCDescriptor, originalFileName, out var upgradeErrorDetails);

            return Task.FromResult(new FirmwareUpgradeResult { Success = valid, ErrorMessage = upgradeErrorDetails });
        }

        public override Task<FirmwareUpgradeResult> UpgradeFirmwareAsync(Stream package, string originalFileName, bool upgradeDownstreamDevices)
        {
            var workflow = UnitFirmwareUpgradeWorkflowFactory.Create(package, originalFileName, upgradeDownstreamDevices);
            return workflow.RunAsync();
        }

        public override async Task ClearOfflineLogsAsync(CancellationToken cancellationToken)
        {
            Logger.Info?.Trace("ClearOfflineLogsAsync");
            // Cancellation is checked once, up front. After that the token is not consulted, and
            // clearing errors are logged and swallowed.
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                await OfflineLogs.ClearAsync(Conn.RequestSender);
            }
            catch (Exception ex)
            {
                Logger.Info?.Trace(ex, "ClearOfflineLogsAsync: Unable to clear: {0}", ex.Message);
            }
        }

        public override async Task<OfflineLogsDownloadResult> DownloadOfflineLogsAsync(CancellationToken cancel, OfflineLogsHint offlineLogsHint)
        {
            try
            {
                Logger.Info?.Trace("DownloadOfflineLogsAsync");
                // Logs are processed unless this is the first connection with no hint that logs
                // exist, in which case the unit's logs are cleared instead. For example, a first
                // connection with OfflineLogsAvailable processes them, and one without that hint
                // clears them.
                if (!Conn.IsFirstConnection || offlineLogsHint is OfflineLogsHint.OfflineLogsAvailable)
                {
                    // A dedicated event processor receives batch acknowledgements and failures
                    // only while the workflow runs. The finally unsubscribes it before the using
                    // block disposes it.
                    using (var eventProcessor = EventProcessorFactory.Create(Conn, DeviceRepository, DeviceAccessors.DescriptorRepository))
                    {
                        try
                        {
                            BatchAcknowledged += eventProcessor.MessageBatchAcknowledged;
                            BatchFailed += eventProcessor.MessageBatchFailed;

                            // The workflow runs on the extension lifetime token, not on the cancel
                            // argument.
                            await DownloadOfflineLogsWorkflowFactory.Create(eventProcessor).RunAsync(ExtensionLifetimeCancellationToken);
                        }
                        finally
                        {
                            BatchAcknowledged -= eventProcessor.MessageBatchAcknowledged;
                            BatchFailed -= eventProcessor.MessageBatchFailed;
                        }
                    }
                    Logger.Info?.Trace("DownloadOfflineLogsAsync: done processing offline logs");
                }
                else
                {
                    Logger.Info?.Trace("DownloadOfflineLogsAsync: clearing logs");
                    await OfflineLogs.ClearAsync(Conn.RequestSender);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceWarning(ex, "Failed while processing offline logs {0}", ex);
                // Both result shapes carry empty entry lists and differ only in Success.
                return new OfflineLogsDownloadResult { Success = false, LogEntries = Array.Empty<OfflineLogEntry>(), InputLogEntries = new List<Lantedor.Synergis.Common.Interfaces.DeviceExtension.InputStateLog>() };
            }

            return new OfflineLogsDownloadResult { Success = true, LogEntries = Array.Empty<OfflineLogEntry>(), InputLogEntries = new List<Lantedor.Synergis.Common.Interfaces.DeviceExtension.InputStateLog>() };
        }

        /// <summary>
        /// Lists every enum member whose bits are all set in v, each preceded by a space.
        /// HighEnsuranceArmingTraceDescriptor alone gives that name plus any member whose bits are
        /// a subset of it. A zero-valued member, if defined, would always match.
        /// </summary>
        private static string PresentEnumValue(OfflineSynchronizationOperationType v)
        {
            StringBuilder sb = new StringBuilder();

            Type enumType = v.GetType();

            foreach (OfflineSynchronizationOperationType e in Enum.GetValues(enumType))
            {
                if (((e & v) == e))
                    sb.AppendFormat(" {0}", Enum.GetName(enumType, e));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Read through Conn on every access, so callers reach the connection current at call time.
        /// Before ConnectAsync this is whatever the NotConnected placeholder provides.
        /// </summary>
        public IRequestSender RequestSender { get => Conn.RequestSender; }

        /// <summary>
        /// The static semaphore sized by the first constructed instance and shared by all
        /// instances.
        /// </summary>
        public override SemaphoreSlim ConcurrentOfflineSync => s_offlineSyncSemaphore;

        public SemaphoreSlim ConcurrentFastOfflineSync => s_fastOfflineSyncSemaphore;

        public override IDeviceExtensionDescriptor DeviceExtensionDescriptor => DescriptorSource.DeviceExtensionDescriptor;

        public override IDeviceRepository DeviceRepository => DeviceAccessors.DeviceRepository;

        /// <summary>
        /// Always MinValue, the same value OfflineFastSynchronizationAsync puts in its result.
        /// </summary>
        public override DateTime OfflineSyncExpiration => DateTime.MinValue;

        /// <summary>
        /// Starts as a NotConnected placeholder, which ConnectAsync replaces with the live
        /// connection.
        /// </summary>
        private IConnection Conn { get; set; } = new NotConnected();

        /// <summary>
        /// A placeholder until ProcessReportedHardwareAsync builds accessors from a hardware
        /// report; it is replaced again on every hardware reload.
        /// </summary>
        private IDeviceAccessors DeviceAccessors { get; set; } = new HardwareRepositories.NotConnectedDeviceAccessor();

        /// <summary>
        /// Reached through HwModelReloadControlImpl. Polling is suspended at once on the caller's
        /// thread. Both reloads then start from the thread pool without being awaited, so their
        /// failures are not seen here.
        /// </summary>
        private void ReloadHardwareModel()
        {
            Conn.SuspendPolling();
            ThreadPool.QueueWorkItem(() =>
            {
                TaskEx.FireAndForget(ReloadHardwareAsync());
                TaskEx.FireAndForget(ReloadHealthReportAsync());
            });
        }

        /// <summary>
        /// Issues the hardware and interface inquiries together and waits for both. If either
        /// fails, WhenAll throws and no hardware is processed.
        /// </summary>
        private async Task ReloadHardwareAsync()
        {
            Logger.Debug?.Trace("Reloading HwModel");

            var hwModelTask = RequestSender.SendRequestAndGetResponseAsync<Protocol.SMCDevicesModel>(Protocol.HardwareInquiry.Create());
            var interfacesTask = RequestSender.SendRequestAndGetResponseAsync<Protocol.SMCInterface[]>(Protocol.InterfaceInquiry.Create());

            await Task.WhenAll(hwModelTask, interfacesTask);

            await ProcessReportedHardwareAsync(hwModelTask.Result, interfacesTask.Result);
        }

        /// <summary>
        /// AC failures and tampers are logged at Info and battery failures at Warning. An interface
        /// with several conditions logs one line per condition.
        /// </summary>
        private void LogWarning(Protocol.SMCInterface[] ifaces)
        {
            foreach (var iface in ifaces)
            {
                if (iface.AcFailing)
                    Logger.Info?.Trace("AC Failure: On interface {0}", iface);
                if (iface.BatteryFailing)
                    Logger.Warning?.Trace("Battery Failure: On interface {0}", iface);
                if (iface.IsTampered)
                    Logger.Info?.Trace("Interface tamper: On interface {0}", iface);
            }
        }

        /// <summary>
        /// With no interfaces, the unit-level tamper, AC and battery states are reported Inactive
        /// with a null pointer. Each interface yields unit- and interface-level pairs for tamper,
        /// AC and battery, a degraded-capacity event, an optional status event and a sync status
        /// event. Two interfaces, one with a null Status, give 9 + 8 = 17 events. The iterator is
        /// lazy, so each enumeration builds new event objects with the same utcNow.
        /// </summary>
        private IEnumerable<ExtensionEvent> GetInterfaceStateEvents(Protocol.SMCInterface[] ifaces, DateTime utcNow)
        {
            if (ifaces.Length == 0)
            {
                yield return CreateTamperUnitEvent(utcNow, null, Lantedor.Synergis.Common.Enumerations.InputState.Inactive);
                yield return CreateAcFailureUnitEvent(utcNow, null, Lantedor.Synergis.Common.Enumerations.InputState.Inactive);
                yield return CreateBatteryFailureUnitEvent(utcNow, null, Lantedor.Synergis.Common.Enumerations.InputState.Inactive);
            }

            foreach (var iface in ifaces)
            {
                yield return CreateTamperUnitEvent(utcNow, iface.Pointer, iface.IsTampered ? Lantedor.Synergis.Common.Enumerations.InputState.Active : Lantedor.Synergis.Common.Enumerations.InputState.Inactive);
                yield return CreateTamperInterfaceEvent(utcNow, iface.Pointer, iface.IsTampered);

                yield return CreateAcFailureUnitEvent(utcNow, iface.Pointer, iface.AcFailing ? Lantedor.Synergis.Common.Enumerations.InputState.Active : Lantedor.Synergis.Common.Enumerations.InputState.Inactive);
                yield return CreateAcFailureInterfaceEvent(utcNow, iface.Pointer, iface.AcFailing);

                yield return CreateBatteryFailureUnitEvent(utcNow, iface.Pointer, iface.BatteryFailing ? Lantedor.Synergis.Common.Enumerations.InputState.Active : Lantedor.Synergis.Common.Enumerations.InputState.Inactive);
                yield return CreateBatteryFailureInterfaceEvent(utcNow, iface.Pointer, iface.BatteryFailing);

                yield return CreateDoubleDegradedCapacitiesExceededOccurredEvent(utcNow, iface.Pointer, iface.DoubleDegradedCapacitiesExceeded);

                if (iface.Status != null)
                {
                    yield return CreateInterfaceStatusUpdatedEvent(utcNow, iface.Pointer, iface.Status);
                }

                yield return CreateInterfaceSyncStatusUpdatedEvent(utcNow, iface.Pointer, iface.Syncing);
            }
        }

        /// <summary>
        /// Rebuilt during every connect, after the descriptor swap. Readers that use lambdas, or
        /// read the property at call time, pick up the new instance.
        /// </summary>
        private void UpdateCustomFieldsStrategy()
        {
            CustomFieldStrategy = CustomFieldStrategyFactory.Create();
        }

        /// <summary>
        /// Invoked through SynchronizationReports.GuardsUpdated. It swaps in a state built by
        /// ExtensionState.With from the new guards, which the synchronization workflow factory
        /// later reads.
        /// </summary>
        private void ProcessGuardsUpdated(GuardsState guards)
        {
            m_extensionState.Swap(s => s.With(guards));
        }

        /// <summary>
        /// Side effects run for every interface event before the accessors are replaced and before
        /// the batch is queued. The loop, Any and the consumer of the batch each enumerate the lazy
        /// sequence on their own.
        /// </summary>
        private async Task ProcessReportedHardwareAsync(Protocol.SMCDevicesModel hardwareModel, Protocol.SMCInterface[] smcInterfaces)
        {
            // One timestamp is taken up front, so every enumeration of these events carries the
            // same time.
            var ifaceEvents = GetInterfaceStateEvents(smcInterfaces, DateTime.UtcNow);
            LogWarning(smcInterfaces);

            // HACK: send the events process them, so user can be notified of the offline.
            foreach (var eve in ifaceEvents)
            {
                RunSideEffects(eve);
            }

            // From here on, input, output and reader lookups use the newly reported hardware.
            DeviceAccessors = DeviceAccessorFactory.Create(hardwareModel, smcInterfaces);

            if (ifaceEvents.Any())
            {
                await QueueBatchAsync(ifaceEvents);
            }
        }

        /// <summary>
        /// Each batch gets a new Guid and allows online processing. The events are passed as the
        /// enumerable given, so a lazy sequence is enumerated by whoever consumes the batch.
        /// </summary>
        private Task QueueBatchAsync(IEnumerable<ExtensionEvent> extensionEvents)
        {
            return EventTarget.EnqueueAsync(new ExtensionEvent.Batch(false)
            {
                Id = Guid.NewGuid(),
                Messages = extensionEvents,
                TimestampUtc = DateTime.UtcNow,
                AllowOnlineProcessing = true,
            });
        }


        #region FastOfflineOffline

        /// <summary>
        /// Fixed at 50 permits for all instances, independent of configuration, and exposed through
        /// ConcurrentFastOfflineSync.
        /// </summary>
        private static readonly SemaphoreSlim s_fastOfflineSyncSemaphore = new SemaphoreSlim(50, 50);
        /// <summary>
        /// Guards only the one-time creation of s_offlineSyncSemaphore in the constructor.
        /// </summary>
        private static object s_semaphoreLock = new object();
        #endregion

        #region Refactor

        public static readonly int SSL_PORT = 443;

        #endregion Refactor

        #region Request offline sync

        /// <summary>
        /// Logs the reason with the flag names and raises the request without waiting. The async
        /// variant below returns the task from the raise instead.
        /// </summary>
        private void RequestOfflineSynchronization(string reason, OfflineSynchronizationOperationType type)
        {
            Logger.Info?.Trace("Forced offline synchronization requested from unit ({0}): types({1})",
                               reason, PresentEnumValue(type));

            this.RaiseOfflineSynchronizationRequest(type);
        }

        private Task RequestOfflineSynchronizationAsync(string reason, OfflineSynchronizationOperationType type)
        {
            Logger.Info?.Trace("Forced offline synchronization requested from unit ({0}): types({1})",
                               reason, PresentEnumValue(type));

            return this.RaiseOfflineSynchronizationRequestAsync(type);
        }

        #endregion Request offline sync

        /// <summary>
        /// Adapts the ReloadHardwareModel delegate to IHwModelReloadControl for the event processor
        /// factory; it holds no other state.
        /// </summary>
        private class HwModelReloadControlImpl : IHwModelReloadControl
        {
            private readonly Action m_reloadHwModel;

            public HwModelReloadControlImpl(Action impl)
            {
                m_reloadHwModel = impl;
            }

            public void ReloadHardwareModel()
            {
                m_reloadHwModel();
            }
        }
    }
}
