/*
 * Builds a SynchronizationWorkflow for one offline synchronization of a unit, combining
 * dependencies fixed at construction with per-call ones: the datastore proxy, sync context and
 * sync info. Connection, guards and the custom-field policy are held as functions and evaluated on
 * each Create call, so each workflow gets their values at that moment. The unit entity, a data
 * source and the Talrorix configuration are fetched once per call. They are shared by the scanner
 * factories handed to the workflow, one for each kind of synchronized data.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using static Lantedor.Sentinel.DeviceExtension.DeviceExtensionBase;
using Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class SynchronizationWorkflowFactoryImpl : ISynchronizationWorkflowFactory
    {
        private readonly int m_maxSyncRetries;

        public async Task<IOfflineSynchronizationWorkflow> Create(
            Guid Id,
            IDatastoreProxy syncProxy,
            SyncContext syncContext,
            IOfflineSynchronizationInfo syncInfo)
        {
            // Evaluated on every Create rather than at construction, so a policy change between
            // synchronizations is picked up. The same instance is shared by the workflow and by
            // the zone, I/O zone, access point group, access rule, area, schedule and cardholder
            // scanners.
            var customFieldToSyncStrategy = TryGetCustomFieldToSyncStrategy();

            // Captured once per call; the success callback below uses this same instance, not a
            // fresh result of TryGetConnection.
            var conn = TryGetConnection();

            // Looked up once by syncInfo.UnitGuid and passed to several scanners. If GetEntity
            // returns null, reading unit.EntityGuid for the access rule scanner throws before the
            // workflow exists.
            var unit = syncProxy.EntityManager.GetEntity<IBOAccessControlUnit>(syncInfo.UnitGuid);

            // Read once here for the access point group and device properties scanners.
            var descriptor = DescriptorSource.DeviceExtensionDescriptor;

            // One data source for the unit is shared by the I/O zone, interface module and device
            // properties scanners.
            var dataSource = new SynchronizationDataSource(syncInfo.UnitGuid, syncProxy);

            // Only its P2P section is used here, by the peers scanner; the workflow receives the
            // provider itself.
            var talrorixConfig = TalrorixConfigurationProvider.Current;

            int maxRetries = m_maxSyncRetries;

            // A stores provider is requested from the factory on every call; this is the only
            // await before the workflow is built.
            var storesProvider = await storesProviderFactory.Create();

            // The Create Id goes in as the last argument. The success callback ignores its result
            // and tells the captured connection that it has synchronized.
            var workflow = new SynchronizationWorkflow(
                maxRetries,
                syncProxy,
                conn,
                TryGetGuards(),
                storesProvider,
                Logger,
                CancellationToken,
                DataModel,
                DescriptorSource.DeviceExtensionDescriptor,
                SynchronizationReports,
                customFieldToSyncStrategy,
                TalrorixConfigurationProvider,
                syncInfo.UnitGuid,
                syncInfo,
                syncContext,
                successfulOfflineSyncResult => conn.ProcessHasSynchronized(),
                RoleGuid,
                new PeersScannerFactory(
                    DataModel,
                    syncProxy,
                    unit,
                    talrorixConfig.P2P),
                new ZoneScannerFactoryImpl(
                    DataModel,
                    unit,
                    Logger,
                    syncProxy,
                    customFieldToSyncStrategy),
                new IoZoneScannerFactoryImpl(
                    DataModel,
                    unit,
                    Logger,
                    syncProxy,
                    customFieldToSyncStrategy,
                    dataSource),
                new AccessPointGroupScannerFactoryImpl(
                    DataModel,
                    descriptor,
                    syncProxy,
                    Logger,
                    unit,
                    customFieldToSyncStrategy),
                new AccessRuleScannerFactoryImpl(
                    DataModel,
                    syncProxy,
                    unit.EntityGuid,
                    Logger,
                    customFieldToSyncStrategy),
                new AreaScannerFactoryImpl(
                    DataModel,
                    syncProxy,
                    Logger,
                    customFieldToSyncStrategy),
                new ScheduleScannerFactoryImpl(
                    DataModel,
                    syncProxy,
                    Logger,
                    customFieldToSyncStrategy),
                new InterfaceModuleScannerFactoryImpl(
                    syncProxy,
                    dataSource,
                    unit),
                new TopologyLinkScannerFactoryImpl(
                    DataModel,
                    syncProxy),
                new DevicePropertiesScannerFactoryImpl(
                    DataModel,
                    syncProxy,
                    unit,
                    descriptor,
                    dataSource),
                new CardholderAndCardholderGroupScannerFactoryImpl(
                    syncProxy,
                    DataModel,
                    customFieldToSyncStrategy,
                    Logger),
                StageHistoryTracker,
                Id);

            return workflow;
        }

        /// <summary>
        /// Stores the shared dependencies; maxSyncRetries is passed unchanged to every workflow as
        /// its retry limit.
        /// </summary>
        public SynchronizationWorkflowFactoryImpl(
            Func<ICustomFieldToSynchronizePolicy> TryGetCustomFieldToSyncStrategy,
            Func<IConnection> TryGetConnection,
            Func<GuardsState> TryGetGuards,
            IAccessControlDataModelWithRepositories DataModel,
            CancellationToken CancellationToken,
            IStoresProviderFactory storesProviderFactory,
            ILogger Logger,
            IDescriptorProvider DescriptorSource,
            ITalrorixConfigurationProvider TalrorixConfigurationProvider,
            Guid RoleGuid,
            ISynchronizationEventConsumer SynchronizationReports,
            int maxSyncRetries,
            SynchronizationStageHistoryTracker stageHistoryTracker)
        {
            m_maxSyncRetries = maxSyncRetries;
            StageHistoryTracker = stageHistoryTracker;

            this.TryGetCustomFieldToSyncStrategy = TryGetCustomFieldToSyncStrategy;
            this.TryGetConnection = TryGetConnection;
            this.TryGetGuards = TryGetGuards;
            this.DataModel = DataModel;
            this.CancellationToken = CancellationToken;
            this.storesProviderFactory = storesProviderFactory;
            this.Logger = Logger;
            this.DescriptorSource = DescriptorSource;
            this.TalrorixConfigurationProvider = TalrorixConfigurationProvider;
            this.RoleGuid = RoleGuid;
            this.SynchronizationReports = SynchronizationReports;
        }

        private SynchronizationStageHistoryTracker StageHistoryTracker { get; }
        private Func<ICustomFieldToSynchronizePolicy> TryGetCustomFieldToSyncStrategy { get; }
        private Func<IConnection> TryGetConnection { get; }
        private Func<GuardsState> TryGetGuards { get; }
        private IAccessControlDataModelWithRepositories DataModel { get; }
        private CancellationToken CancellationToken { get; }
        private IStoresProviderFactory storesProviderFactory { get; }
        private ILogger Logger { get; }
        private IDescriptorProvider DescriptorSource { get; }
        private ITalrorixConfigurationProvider TalrorixConfigurationProvider { get; }
        private Guid RoleGuid { get; }
        private ISynchronizationEventConsumer SynchronizationReports { get; }
    }
}
