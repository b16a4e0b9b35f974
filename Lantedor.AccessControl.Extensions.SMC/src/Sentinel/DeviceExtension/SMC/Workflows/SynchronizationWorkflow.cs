/*
 * Runs an offline synchronization of an access-control unit as an ordered series of stages and
 * retries whole attempts when one fails. Run loops over attempts, and each attempt goes through
 * DoitAsync. DoitAsync builds fresh scanners under a linked cancellation token and hands them to
 * SynchronizeAsync, which builds the stage list and drives it through RunStages. A StageTracker
 * shared by one attempt records the current stage, reports progress and keep-alive, and turns a
 * stage's exception into a SynchronizationException unless the stage is optional. Outcomes go to
 * Reports, and a success also goes to OnSynchronizationCompleted. AcquireAsync separately obtains
 * a session id from the controller, and IsFastSyncApplicable classifies requests.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Domain.Entities;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using static Lantedor.Sentinel.DeviceExtension.SMC.Communication.ErrorSupervisor;
using Lantedor.Sentinel.Credentials;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;
using static Lantedor.Sentinel.DeviceExtension.DeviceExtensionBase;
using Lantedor.AccessControl.BusinessObjects;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Extensions.Interfaces;
using Stages = Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;
#endregion

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    internal partial class SynchronizationWorkflow : IOfflineSynchronizationWorkflow
    {
        /// <summary>
        /// Tracks which stage is running during one SynchronizeAsync call. Start must be called as
        /// each stage begins, and Crash when it fails. Both calls depend on m_currentStage, which
        /// Crash always clears.
        /// </summary>
        public class StageTracker
        {
            /// <summary>
            /// Stages listed here are non-fatal. Crash logs their exceptions and returns instead of
            /// throwing, so the run goes on with the next stage.
            /// </summary>
            private static List<SynchronizationStage> m_optionalStages = new List<SynchronizationStage>
            {
                SynchronizationStage.DisabledCardholdersCredentialsHints,
                SynchronizationStage.AreaAccessPermissionLevels
            };
            private readonly Action<TimeSpan> m_keepAlive;
            private readonly ILogger m_logger;
            private readonly CancellationToken m_processCancellation;
            private readonly Action<SynchronizationStage> m_progressReport;
            /// <summary>
            /// Maps each stage id to the stopwatch started for it. A repeated Start of the same id
            /// replaces the earlier entry.
            /// </summary>
            private readonly Dictionary<SynchronizationStage, Stopwatch> m_stageDurations;
            /// <summary>
            /// Null before the first Start and after any Crash. Start uses it to decide whether
            /// there is a previous stage to report as completed.
            /// </summary>
            private SynchronizationStage? m_currentStage;
            /// <summary>
            /// Stopped when the next stage starts, so each stopwatch spans from its own Start to
            /// the next Start.
            /// </summary>
            private Stopwatch m_previouslyStartedStopwatch;
            private Guid m_workflowId;

            public StageTracker(Action<SynchronizationStage> progressReport, Action<TimeSpan> keepAlive, CancellationToken processCancellation, ILogger logger, System.Guid workflowId)
            {
                m_logger = logger;
                m_processCancellation = processCancellation;
                m_keepAlive = keepAlive;
                m_progressReport = progressReport;
                m_stageDurations = new Dictionary<SynchronizationStage, Stopwatch>();
                m_workflowId = workflowId;
            }

            /// <summary>
            /// Logs the request and forwards it to the keep-alive callback. Stages receive this
            /// method as their keep-alive, so each call extends the deadline by the given span,
            /// e.g. five minutes when called from RunStages.
            /// </summary>
            public void Active(TimeSpan duration)
            {
                m_logger.Performance?.Trace($"Keeping Sync {m_workflowId} alive for {duration.TotalSeconds} seconds more");
                m_keepAlive(duration);
            }


            /// <summary>
            /// The finally clears the current stage on every path, including the throwing one. As a
            /// result, a stage that crashed is never reported through StageCompletedSuccesfully by
            /// the next Start.
            /// </summary>
            public void Crash(Exception ex)
            {
                try
                {
                    // With no current stage there is nothing to attribute the exception to, so it
                    // is dropped and the caller continues.
                    if (m_currentStage == null) return;
                    if (m_optionalStages.Contains(m_currentStage.Value))
                    {
                        m_logger.Debug?.Trace(ex, "Error in stage {0} are marked as non-fatal, continuing despite exception : {0}. {1}", ex.Message, m_workflowId);
                        return;
                    }

                    // Wrapping keeps the failing stage id with the original exception. Run logs
                    // e.Stage and passes the inner exception to IsRetriableSyncException.
                    throw new SynchronizationException(m_currentStage.Value, ex);
                }
                finally
                {
                    m_currentStage = null;
                }
            }

            /// <summary>
            /// Optional hooks that are invoked only if set. SynchronizeAsync points both at the
            /// stage history tracker with a UTC timestamp.
            /// </summary>
            public Action<SynchronizationStage> StageCompletedSuccesfully;
            public Action<SynchronizationStage> StageStarted;
            /// <summary>
            /// Reports the previous stage as completed before making the new stage current, so a
            /// stage only counts as completed once the next one begins. Example: Start(A) then
            /// Start(B) raises StageCompletedSuccesfully(A) before progress is reported for B.
            /// </summary>
            public void Start(SynchronizationStage stage)
            {
                m_logger.Debug?.Trace($"About to start stage {stage} for sync {m_workflowId}");
                try
                {
                    // A cancellation here lands in Crash while the previous stage is still
                    // current, so it is attributed to that stage rather than the one being
                    // started. With no current stage it is dropped.
                    m_processCancellation.ThrowIfCancellationRequested();
                    if (m_currentStage != null)
                        StageCompletedSuccesfully?.Invoke(m_currentStage.Value);
                    m_currentStage = stage;
                    m_progressReport(stage);
                    // Gives each newly started stage a five-minute keep-alive window before any of
                    // its work runs.
                    Active(TimeSpan.FromMinutes(5));
                    // Stopping the previous stopwatch here means its recorded duration covers only
                    // that stage.
                    if (m_previouslyStartedStopwatch != null) m_previouslyStartedStopwatch.Stop();
                    m_previouslyStartedStopwatch = Stopwatch.StartNew();
                    m_stageDurations[stage] = m_previouslyStartedStopwatch;
                }
                catch (Exception e)
                {
                    Crash(e);
                }
                finally
                {
                    // Runs even when Crash threw, so StageStarted fires once for every Start call.
                    StageStarted?.Invoke(stage);
                }
            }
        }

        private static Random s_r = new Random();

        /// <summary>
        /// Current is read at each use in Run and DoitAsync, not cached at construction.
        /// </summary>
        private ITalrorixConfigurationProvider TalrorixConfigurationProvider;

        /// <summary>
        /// Stores the collaborators shared by all attempts; SyncDataSource is the only object built
        /// here, from UnitGuid and Proxy. Scanners are not created here: each attempt in DoitAsync
        /// asks the factories for fresh ones.
        /// </summary>
        public SynchronizationWorkflow(int maxSyncAttempts, IDatastoreProxy Proxy, IConnection conn, GuardsState Guards, IStoresProvider StoresProvider, ILogger Logger, CancellationToken Token, IAccessControlDataModel DataModel, IDeviceExtensionDescriptor Descriptor, 
            ISynchronizationEventConsumer Reports, ICustomFieldToSynchronizePolicy CustomFieldToSynchronizePolicy, ITalrorixConfigurationProvider talrorixConfigurationProvider, Guid unitGuid, IOfflineSynchronizationInfo info, SyncContext context, Action<SuccessfulOfflineSynchronizationResult> onSynchronizationCompleted, Guid roleGuid, IPeersScannerFactory P2pScannerFactory, IZoneScannerFactory ZoneScannerFactory, IIoZoneScannerFactory IoZoneScannerFactory, IAccessPointGroupScannerFactory ApgScannerFactory, IAccessRuleScannerFactory AccessRuleScannerFactory, IAreaScannerFactory AreaScannerFactory, IScheduleScannerFactory ScheduleScannerFactory, IInterfaceModuleScannerFactory InterfaceModuleScannerFactory, ITopologyLinkScannerFactory TopologyModuleScannerFactory, IDevicePropertiesScannerFactory DevicePropertiesScannerFactory, ICardholderAndCardholderGroupScannerFactory CardholderAndCardholderGroupScannerFactory, 
            SynchronizationStageHistoryTracker stageTimeTracker, Guid WorkflowId)
        {
            StageTimeTracker = stageTimeTracker;
            this.Logger = Logger;
            this.Proxy = Proxy;
            this.Guards = Guards;
            this.DataModel = DataModel;
            this.Descriptor = Descriptor;
            this.StoresProvider = StoresProvider;
            this.DataModel = DataModel;
            Comms = conn;
            Info = info;
            TalrorixConfigurationProvider = talrorixConfigurationProvider;
            MaxSyncAttempts = maxSyncAttempts;
            UnitGuid = unitGuid;
            Context = context;
            this.Reports = Reports;
            OnSynchronizationCompleted = onSynchronizationCompleted;
            RoleGuid = roleGuid;
            this.CustomFieldToSynchronizePolicy = CustomFieldToSynchronizePolicy;
            CancellationToken = Token;
            SyncDataSource = new SynchronizationDataSource(UnitGuid, Proxy);
            this.P2pScannerFactory = P2pScannerFactory;
            this.ZoneScannerFactory = ZoneScannerFactory;
            this.IoZoneScannerFactory = IoZoneScannerFactory;
            this.ApgScannerFactory = ApgScannerFactory;
            this.AccessRuleScannerFactory = AccessRuleScannerFactory;
            this.AreaScannerFactory = AreaScannerFactory;
            this.ScheduleScannerFactory = ScheduleScannerFactory;
            this.InterfaceModuleScannerFactory = InterfaceModuleScannerFactory;
            this.TopologyModuleScannerFactory = TopologyModuleScannerFactory;
            this.DevicePropertiesScannerFactory = DevicePropertiesScannerFactory;
            this.CardholderAndCardholderGroupScannerFactory = CardholderAndCardholderGroupScannerFactory;
            this.WorkflowId = WorkflowId;
        }

        private IAccessRuleScannerFactory AccessRuleScannerFactory
        {
            get;
        }

        private IAccessPointGroupScannerFactory ApgScannerFactory
        {
            get;
        }

        private IAreaScannerFactory AreaScannerFactory
        {
            get;
        }

        private CancellationToken CancellationToken
        {
            get;
        }

        private ICardholderAndCardholderGroupScannerFactory CardholderAndCardholderGroupScannerFactory
        {
            get;
        }

        private Guid WorkflowId
        {
            get;
        }

        private IConnection Comms
        {
            get;
        }

        private SyncContext Context
        {
            get;
        }

        private ICustomFieldToSynchronizePolicy CustomFieldToSynchronizePolicy
        {
            get;
        }

        private IAccessControlDataModel DataModel
        {
            get;
        }

        private IDeviceExtensionDescriptor Descriptor
        {
            get;
        }

        private IDevicePropertiesScannerFactory DevicePropertiesScannerFactory
        {
            get;
        }

        private GuardsState Guards
        {
            get;
        }

        private IOfflineSynchronizationInfo Info
        {
            get;
        }

        private IInterfaceModuleScannerFactory InterfaceModuleScannerFactory
        {
            get;
        }

        private IIoZoneScannerFactory IoZoneScannerFactory
        {
            get;
        }

        private ILogger Logger
        {
            get;
        }

        private int MaxSyncAttempts
        {
            get;
        }

        private Action<SuccessfulOfflineSynchronizationResult> OnSynchronizationCompleted
        {
            get;
        }

        private IPeersScannerFactory P2pScannerFactory
        {
            get;
        }

        private IDatastoreProxy Proxy
        {
            get;
        }

        private ISynchronizationEventConsumer Reports
        {
            get;
        }

        private Guid RoleGuid
        {
            get;
        }

        private IScheduleScannerFactory ScheduleScannerFactory
        {
            get;
        }

        private SynchronizationStageHistoryTracker StageTimeTracker
        {
            get;
        }

        private IStoresProvider StoresProvider
        {
            get;
        }

        private SynchronizationDataSource SyncDataSource
        {
            get;
        }

        private ITopologyLinkScannerFactory TopologyModuleScannerFactory
        {
            get;
        }

        private Guid UnitGuid
        {
            get;
        }

        private IZoneScannerFactory ZoneScannerFactory
        {
            get;
        }
        /// <summary>
        /// Keeps asking the controller to open a synchronization session until it returns an id.
        /// Only web failures are retried; any other exception propagates. A fourth web failure
        /// gives up, so at most three failed probes are tolerated. 503 with a Retry-After of seconds,
        /// a time span or a date ends the attempt with a retry time, 503 without a usable one and
        /// other statuses probe again at once, and 404 makes up a local id instead of retrying.
        /// </summary>
        public static async Task<SyncContext> AcquireAsync(IRequestSender requestSender)
        {
            // Stays null until a request returns an id or a 404 makes one up, and the loop runs
            // until then.
            int? idSync = null;
            // Counts web failures across every pass of the loop. It is never reset, so the limit
            // applies to the whole acquisition.
            int failureCount = 0;
            while (idSync == null)
            {
                WebException webException = null;
                HttpStatusCode? statusCode = null;
                try
                {
                    idSync = await requestSender.SendRequestAndGetResponseAsync<int>(new NonTalliedRequestWithReturn<int>(InitiateSync.Create()), CancellationToken.None);
                }
                catch (AggregateException e)
                {
                    // Only the first WebException inside the aggregate is kept. An aggregate
                    // containing none is rethrown unchanged.
                    webException = e.InnerExceptions.OfType<WebException>().FirstOrDefault();
                    statusCode = (webException?.Response as HttpWebResponse)?.StatusCode;
                    if (webException == null)
                    {
                        throw;
                    }
                }
                catch (WebException e)
                {
                    webException = e;
                    statusCode = (webException?.Response as HttpWebResponse)?.StatusCode;
                    if (webException == null)
                    {
                        throw;
                    }
                }
                catch (CommunicationException e)
                {
                    // This exception carries its own status code, which is used instead of reading
                    // one from the response.
                    webException = e.WebException;
                    statusCode = e.StatusCode;
                    if (webException == null) throw;
                }
                if (webException != null)
                {
                    // The pre-increment lets failures one to three fall through to the status
                    // handling, and the fourth throws.
                    if (++failureCount > 3) throw new Exception("Unable to acquire synchronization context, 3 failures");
                    // A failure without an HTTP response, such as a connection error, skips the
                    // switch, and the loop probes again.
                    if (webException.Response is HttpWebResponse response && statusCode != null)
                    {
                        switch (statusCode.GetValueOrDefault())
                        {
                            case HttpStatusCode.ServiceUnavailable:
                                {
                                    var timeUntilNextAttempt = response.Headers.Get("Retry-After");
                                    if (timeUntilNextAttempt != null)
                                    {
                                        // Whole seconds are tried first. "120" gives now plus 120
                                        // seconds, whereas TimeSpan.TryParse would read the same
                                        // text as 120 days.
                                        if (int.TryParse(timeUntilNextAttempt.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var retrySeconds))
                                            throw new SynchronizationNotAvailableNowTryAgainLater("Unable to acquire sync context", DateTime.UtcNow.AddSeconds(retrySeconds));
                                        // Covers a value in time-span form, e.g. "00:02:00" means
                                        // two minutes after now.
                                        if (TimeSpan.TryParse(timeUntilNextAttempt, CultureInfo.InvariantCulture, out var retryDelay))
                                            throw new SynchronizationNotAvailableNowTryAgainLater("Unable to acquire sync context", DateTime.UtcNow + retryDelay);
                                        // Last comes an absolute date, such as the HTTP-date form.
                                        // AssumeUniversal treats a value without an offset as UTC.
                                        if (DateTimeOffset.TryParse(timeUntilNextAttempt, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var retryDate))
                                            throw new SynchronizationNotAvailableNowTryAgainLater("Unable to acquire sync context", retryDate.UtcDateTime);
                                    }
                                    //No usable Retry-After header, probe again soon
                                    break;
                                }
                            case HttpStatusCode.NotFound:
                                {
                                    // The cast keeps only the low 32 bits of the tick count, which
                                    // can come out negative. Math.Abs flips the sign of such a
                                    // value before it is used as the session id.
                                    idSync = Math.Abs((int)DateTime.Now.Ticks);
                                    break;
                                }
                        }
                    }
                }
                webException = null;
                statusCode = null;
            }
            return new SyncContext(idSync.Value);

        }

        /// <summary>
        /// True when cardholder credentials are requested without the complete All set, or when
        /// credential status or location access permission levels are requested. HasFlag(All) needs
        /// every bit of All, so a request carrying All is decided by the last two checks alone.
        /// </summary>
        public static bool IsFastSyncApplicable(IOfflineSynchronizationInfo info)
        {
            if ((info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.CardholderCredentials) &&
                !info.SynchronizationType.HasFlag(OfflineSynchronizationOperationType.All)) ||
                info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.CredentialStatus) ||
                info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.LocationAccessPermissionLevels))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs one synchronization attempt with scanners already built. It creates the tracker,
        /// builds SyncStores and the ordered stage list, and runs them through RunStages. It then
        /// collects cardholder statistics and returns them with the guards state to keep.
        /// </summary>
        public static async Task<SuccessfulSynchronizationResult> SynchronizeAsync(CancellationToken cancellationToken, IOfflineSynchronizationInfo syncInfo, IBOAccessControlUnit boUnit,
            IDatastoreProxy proxy, IRequestSender communicator, IStoresProvider storesProvider, ILogger logger, GuardsState guardsState, TalrorixConfig talrorixConfig,
            IDeviceExtensionDescriptor unitDescriptor,
            Action<SynchronizationStage> progressReport, Action<TimeSpan> keepAlive, SyncContext sync, bool firstSynchronizationSinceConnected, Guid roleGuid,
            ICustomFieldToSynchronizePolicy customFieldStrategy,
            ICardholderAndGroupAndDelegationScanner groupScanner, IZoneScanner zoneScanner, IPeersScanner peersScanner, IInterfaceModuleScanner interfaceModuleScanner, IDevicePropertiesScanner devicePropertiesScanner, ITopologyLinkScanner topologyLinkScanner, IScheduleScanner scheduleScanner, IAccessRuleScanner accessRulesScanner, IAreaScanner areaScanner, IIoZoneScanner ioZoneScanner, IAccessPointGroupScanner apgScanner, SynchronizationStageHistoryTracker trackStageTime, Guid workflowId)
        {
            // The tracker lives for this attempt only, and its hooks stamp each stage event with
            // UTC now.
            var progress = new StageTracker(progressReport, keepAlive, cancellationToken, logger, workflowId);
            progress.StageStarted = (stage) => trackStageTime.Started(DateTime.UtcNow, stage);
            progress.StageCompletedSuccesfully = (stage) => trackStageTime.CompletedSuccessfully(DateTime.UtcNow, stage);

            logger.Debug?.Trace("Received synchronization request {1} with info types {0}", string.Join(", ", syncInfo.OfflineSynchronizationInfos.Select(x => x.OfflineSynchronizationType.ToString())), workflowId);


            //order of BO/OO model creation is important
            var sd = unitDescriptor as SMCDescriptor;


            // SyncStores is created before the list so the finally can dispose it and the result
            // can read its NextGuardsState. It receives progress.Active as its keep-alive.
            var syncStores = await Stages.SyncStores.TryCreate(sd, syncInfo, logger, storesProvider, roleGuid, progress.Active, guardsState, cancellationToken);
            try
            {
                // RunStages runs these strictly in array order, one at a time. syncStores sits
                // last, so it runs only after LogicalModelFinalize.
                var firstStageIds = new[]
                {
                //create basic stuff
                SyncTimezone.TryCreate(boUnit.TimeZone),
                Stages.SyncHostPeers.TryCreate(proxy, roleGuid),
                Stages.BookKeeping.TryCreate(proxy),
                Stages.SyncHostOwnedInterfaceModules.TryCreate(sd, syncInfo, logger, interfaceModuleScanner),
                Stages.SyncDeviceCustomProperties.TryCreate(syncInfo, logger, devicePropertiesScanner),
                Stages.SyncDeviceProperties.TryCreate(syncInfo, logger, devicePropertiesScanner),
                // for the amount of time taken AND for database integrity, this MUST come before any card info
                Stages.SyncFreebiesStage.TryCreate(syncInfo, logger, firstSynchronizationSinceConnected, groupScanner),
                Stages.SyncPeerToPeerConfiguration.TryCreate(sd, syncInfo, logger, talrorixConfig, peersScanner, sync),

                //create LM stuff
                Stages.SyncAreas.TryCreate(sd, syncInfo, logger, areaScanner, customFieldStrategy),
                Stages.SyncTopology.TryCreate(sd, syncInfo, logger, topologyLinkScanner),
                Stages.SyncSchedules.TryCreate(sd, syncInfo, logger, scheduleScanner),

                //create PL stuff necessary for creation coming next
                Stages.SyncAccessRules.TryCreate(sd, syncInfo, logger, accessRulesScanner),
                Stages.SyncCardholderGroups.TryCreate(sd, syncInfo, logger, apgScanner, groupScanner),
                Stages.SyncZones.TryCreate(sd, syncInfo, logger, zoneScanner),
                Stages.SyncIoZones.TryCreate(sd, syncInfo, logger, ioZoneScanner),
                Stages.SyncDoors.TryCreate(sd, syncInfo, logger, apgScanner),
                Stages.SyncElevators.TryCreate(sd, syncInfo, logger, apgScanner, customFieldStrategy),
                //order of visitor and cardholders within this block is important
                Stages.SyncVisitorDelegations.TryCreate(sd, syncInfo, logger, groupScanner, customFieldStrategy),
                new LogicalModelFinalize(sd, logger),
                syncStores
            };


                //stage run loop
                await RunStages(progress, cancellationToken, sync, communicator, logger, workflowId, firstStageIds);

                // Statistics are fetched only after every stage has returned, and they cannot fail
                // the result because errors yield an empty set. The guards state falls back to the
                // incoming one when syncStores is not a Stages.SyncStores.
                return new SuccessfulSynchronizationResult(await RetrieveCardholderStatsAsync(cancellationToken, communicator, logger), (syncStores as Stages.SyncStores)?.NextGuardsState ?? guardsState);

            }
            finally
            {
                (syncStores as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Repeats attempts until one succeeds, MaxSyncAttempts is reached, the workflow is
        /// cancelled or the failure is not retriable. It then reports success or failure to Reports
        /// and rethrows any failure. Only a success invokes OnSynchronizationCompleted.
        /// </summary>
        public async Task<SuccessfulOfflineSynchronizationResult> Run(Action<TimeSpan> keepAlive,
            CancellationToken cancellationToken)
        {
            var proxy = Proxy;
            var settings = TalrorixConfigurationProvider.Current;
            var logger = Logger;
            var storesProvider = StoresProvider;

            var boUnit = Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(UnitGuid);

            // Measures the whole run across every attempt, so each logged elapsed time is
            // cumulative, not per attempt.
            var stopTime = new Stopwatch();
            stopTime.Start();

            SanityCheckDevices(boUnit, proxy, logger, Descriptor);
            // Holds the latest stage failure. It is not cleared between attempts and is rethrown
            // when no attempt succeeds.
            SynchronizationException syncFailure = null;

            try
            {
                SuccessfulSynchronizationResult successResult = null;
                // Ends on the first success or after MaxSyncAttempts tries. i is zero-based, so
                // with three attempts the logs read attempt 0/3, 1/3 and 2/3.
                for (var i = 0; successResult == null && i < MaxSyncAttempts; i++)
                {
                    try
                    {
                        successResult = await DoitAsync(keepAlive, cancellationToken);
                    }
                    catch (SynchronizationException e)
                    {
                        Logger.Info?.Trace(e, "OfflineSynchronizationAsync failed during stage {2}, took {0} ms., {1} (attempt {3}/{4}). {5}", stopTime.ElapsedMilliseconds, e.InnerException, e.Stage, i, MaxSyncAttempts, WorkflowId);
                        syncFailure = e;
                    }
                    catch (AggregateException e)
                    {
                        // An aggregate without a SynchronizationException is rethrown, and any
                        // other exception type also leaves the loop at once without a retry.
                        syncFailure = e.InnerExceptions.OfType<SynchronizationException>().FirstOrDefault();
                        if (syncFailure == null) throw;

                        Logger.Info?.Trace(e, "OfflineSynchronizationAsync failed during stage {2}, took {0} ms., {1} (attempt {3}/{4}). {5}", stopTime.ElapsedMilliseconds, syncFailure.InnerException, syncFailure.Stage, i, MaxSyncAttempts, WorkflowId);

                    }
                    if (syncFailure != null)
                    {
                        // Checks the workflow's own token from the constructor, not the per-run
                        // token passed to Run.
                        if (CancellationToken.IsCancellationRequested)
                        {
                            Logger.Info?.Trace(syncFailure.InnerException, "Extension's lifetime is over, not retrying");
                            break;
                        }
                        // Breaking here leaves syncFailure set, so the throw below reports this
                        // attempt's failure.
                        if (!IsRetriableSyncException(syncFailure.InnerException))
                        {
                            Logger.Info?.Trace(syncFailure.InnerException, "Synchronization failure is marked as non retriable");
                            break;
                        }
                    }
                }
                if (successResult == null)
                {
                    // With MaxSyncAttempts of zero no attempt runs and syncFailure is still null.
                    // Throwing null raises a NullReferenceException, which the general catch below
                    // reports.
                    throw syncFailure;
                }

                // Success is reported to Reports before the completion callback runs.
                Reports.ProcessSynchronizationSuccess(successResult);
                Logger.Info?.Trace($"OfflineSynchronizationAsync succeeded. {WorkflowId}");
                var result = new SuccessfulOfflineSynchronizationResult();
                OnSynchronizationCompleted(result);
                return result;
            }
            catch (SynchronizationException e)
            {
                // at least log it.
                Reports.ProcessSynchronizationFailed(e);
                Logger.Info?.Trace(e, "OfflineSynchronizationAsync failed during stage {2}, took {0} ms., {1}. {3}", stopTime.ElapsedMilliseconds, e.InnerException, e.Stage, WorkflowId);
                throw;
            }
            catch (Exception ex)
            {
                // at least log it.
                Reports.ProcessSynchronizationFailed(ex);
                Logger.Info?.Trace(ex, "OfflineSynchronizationAsync failed, took {0} ms., {1}. {2}", stopTime.ElapsedMilliseconds, ex, WorkflowId);
                throw;
            }
            finally
            {
                stopTime.Stop();
            }
        }

        /// <summary>
        /// Runs stages one after another through a shared tracker, recursing into sub-stages. Each
        /// stage gets a Start, a keep-alive before and after its work, and Crash on failure.
        /// </summary>
        internal static async Task RunStages(StageTracker stageTracker, CancellationToken cancellationToken, SyncContext syncContext, IRequestSender communicator, ILogger logger, Guid workflowId, params IStage[] stages)
        {
            // Cancellation makes the method return normally rather than throw, so the caller
            // carries on as if the stages had finished.
            if (cancellationToken.IsCancellationRequested)
            {
                logger.Info?.Trace($"Cancelled, stopping before synchronization");
                return;
            }

            Func<IStage, string> present = null;
            // Declared as null first so the lambda can call itself. Nested wrappers render
            // recursively, e.g. a Skip around a Skip around stage X shows as Skipped[Skipped[X]].
            present = (s) =>
            {
                if (s is Skip)
                    return $"Skipped[{present(((Skip)s).Next)}]";
                return $"{s.Id}";
            };


            logger.Info?.Trace("Synchronization stages: {0}", string.Join("->", stages.Select(present)));

            foreach (var stage in stages)
            {
                // Checked before every stage, so a cancelled run stops between stages, never
                // partway through one.
                if (cancellationToken.IsCancellationRequested)
                {
                    logger.Info?.Trace($"Cancelled, stopping before stage {stage}");
                    return;
                }

                var sw = Stopwatch.StartNew();
                // Start sits outside the try. If it throws, the exception leaves RunStages
                // directly instead of passing through this catch.
                stageTracker.Start(stage.Id);
                try
                {
                    stageTracker.Active(TimeSpan.FromMinutes(5));
                    // Sub-stages run to completion through the same tracker before the parent's
                    // own RunAsync. Their Start calls report the parent as completed. Afterwards
                    // the last sub-stage is current, so a failure in the parent's RunAsync is
                    // attributed to that sub-stage.
                    if (stage is IStageWithSubstages && ((IStageWithSubstages)stage).SubStages.Any())
                    {
                        await RunStages(stageTracker, cancellationToken, syncContext, communicator, logger, workflowId, ((IStageWithSubstages)stage).SubStages.ToArray());
                    }
                    // The stage receives stageTracker.Active as its keep-alive, so it can extend
                    // its own window during long work.
                    await stage.RunAsync(syncContext, communicator, cancellationToken, stageTracker.Active);
                    stageTracker.Active(TimeSpan.FromMinutes(5));
                }
                catch (Exception e)
                {
                    // Crash either throws a SynchronizationException, which ends this loop and the
                    // attempt, or returns for an optional stage and lets the next stage run.
                    stageTracker.Crash(e);
                }
                finally
                {
                    sw.Stop();
                    // SyncStores is left out of the per-stage performance log, while every other
                    // stage's duration is logged when performance tracing is on.
                    if (stage.Id != SynchronizationStage.SyncStores)
                    {
                        if (logger.IsPerformanceEnabled)
                            logger.Performance?.Trace($"Stage {stage.Id.ToString()} completed after {sw.ElapsedMilliseconds} ms. {workflowId}");
                    }
                }
            }
        }

        /// <summary>
        /// Queries the cardholder limit and the current credential count. Any failure discards both
        /// and returns an empty sequence, so a limit already fetched is dropped when the count
        /// request fails.
        /// </summary>
        private static async Task<IEnumerable<ExtensionEvent>> RetrieveCardholderStatsAsync(CancellationToken cancellationToken, IRequestSender communicator, ILogger logger)
        {
            try
            {
                var messages = new List<ExtensionEvent>();

                var cardholdersLimit = await communicator.SendRequestAndGetResponseAsync<int>(GetMaximumCardholders.Create(), cancellationToken);
                messages.Add(new ExtensionEvent.StatisticReported { StatKey = -1, Value = cardholdersLimit.ToString() }.Set(_ => _.TimestampUtc = DateTime.UtcNow));

                var credentialsUsed = await communicator.SendRequestAndGetResponseAsync<int>(GetCurrentCredentialsCount.Create(), cancellationToken);
                messages.Add(new ExtensionEvent.StatisticReported { StatKey = 2, Value = credentialsUsed }.Set(_ => _.TimestampUtc = DateTime.UtcNow));

                return messages;
            }
            catch (Exception e)
            {
                logger.Info?.Trace(e, "Unable to retrieve cardholder statistics");
                return Enumerable.Empty<ExtensionEvent>();
            }
        }

        /// <summary>
        /// Only logs when the descriptor lacks PeripheralHardwareUI. It changes nothing and throws
        /// nothing, so Run always proceeds.
        /// </summary>
        private static void SanityCheckDevices(IBOAccessControlUnit boUnit, IDatastoreProxy proxy, ILogger logger,
            IDeviceExtensionDescriptor unitDescriptor)
        {
            if (!unitDescriptor.IsSupported(SMCCapabilities.PeripheralHardwareUI))
            {
                logger.Debug?.Trace("SMC doesn't support hardware configuration from the peripherals page, skipping");
            }
        }

        /// <summary>
        /// Builds a fresh set of scanners for one attempt and passes them to SynchronizeAsync under
        /// a token combining the workflow lifetime and the current run.
        /// </summary>
        private async Task<SuccessfulSynchronizationResult> DoitAsync(Action<TimeSpan> keepAlive, CancellationToken cancellationToken)
        {
            // The linked source cancels when either token cancels. SynchronizeAsync is awaited
            // inside the using, so the source is disposed only after the attempt ends.
            using (var ctSource = CancellationTokenSource.CreateLinkedTokenSource(CancellationToken, cancellationToken))
            {
                var combinedCancellationToken = ctSource.Token;
                var p2pScanner = await P2pScannerFactory.CreateAsync();
                var apgScanner = await ApgScannerFactory.CreateAsync(combinedCancellationToken);
                // Creation order follows the dependencies: the access-rule scanner needs the
                // access-point-group scanner, so it must come after it.
                var accessRulesScanner = await AccessRuleScannerFactory.CreateAsync(apgScanner, combinedCancellationToken);
                var zoneScanner = await ZoneScannerFactory.CreateAsync(combinedCancellationToken);
                var ioZoneScanner = await IoZoneScannerFactory.CreateAsync();
                var areaScanner = await AreaScannerFactory.CreateAsync(combinedCancellationToken);
                // Uses the door, zone, elevator, io-zone, area and access-rule scanners, so it
                // must be created after all of them. The io-zone collection's AddOrUpdate is
                // passed as a callback rather than a snapshot.
                var scheduleScanner = await ScheduleScannerFactory.CreateAsync(apgScanner.GetDoors(), zoneScanner.GetZonesToSync(), apgScanner.GetElevators(), ioZoneScanner.GetIoZonesToSync().AddOrUpdate, areaScanner.GetAreas(), accessRulesScanner.GetAccessRules(), combinedCancellationToken);
                var interfaceModuleScanner = await InterfaceModuleScannerFactory.CreateAsync();
                // Needs the areas from the area scanner created above.
                var topologyLinkScanner = await TopologyModuleScannerFactory.CreateAsync(areaScanner.GetAreas(), combinedCancellationToken);
                var deviceCustomPropertiesScanner = await DevicePropertiesScannerFactory.CreateAsync();
                // Needs the access rules and doors, so it comes after those scanners.
                var groupScanner = await CardholderAndCardholderGroupScannerFactory.CreateAsync(accessRulesScanner.GetAccessRules(), apgScanner.GetDoors(), combinedCancellationToken);

                // The unit entity is fetched again for each attempt. !Comms.HasSynchronized
                // supplies the first-sync flag, and Reports.ProcessStage serves as the progress
                // report.
                return await SynchronizeAsync(ctSource.Token, Info, Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(UnitGuid), Proxy, Comms.RequestSender, StoresProvider, Logger, Guards, TalrorixConfigurationProvider.Current, Descriptor, Reports.ProcessStage, keepAlive, Context, !Comms.HasSynchronized, RoleGuid, CustomFieldToSynchronizePolicy, groupScanner, zoneScanner, p2pScanner, interfaceModuleScanner, deviceCustomPropertiesScanner, topologyLinkScanner, scheduleScanner, accessRulesScanner, areaScanner, ioZoneScanner, apgScanner, StageTimeTracker, WorkflowId);
            }
        }

        /// <summary>
        /// Only a NullReferenceException counts as permanent. A null inner exception matches no
        /// case, so it and every other type are retried.
        /// </summary>
        private bool IsRetriableSyncException(Exception innerException)
        {
            switch (innerException)
            {
                case NullReferenceException _:
                    return false;
            }
            return true;
        }
    }
}
