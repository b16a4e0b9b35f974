// What the two VertX drivers (legacy and secure) share of ExtensionBase: the state of one unit's
// driver, the members each driver implements, and the device extension contract answered from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.Inputs;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo;
using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Descriptor = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;
using InputState = Lantedor.Synergis.Common.Enumerations.InputState;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract partial class ExtensionBase
    {
        /// <summary>The service that compiles and dumps card databases, shared by every unit of the process.</summary>
        protected static IVertXCardBuilder s_cardBuilder;

        protected ConfigurationManagerBase m_oConfigManager;
        protected VertXExtensionConnectionInfo m_oConnectionInfo;
        protected EepromManager m_oEEPROM;
        protected TamperDebounce m_oTamperDebounceOnTaskRestart;
        protected TQueueMsgThread m_objThreadPool;
        protected IDatastoreProxy m_objDSProxy;
        protected IPAddress m_ipLocalAddress;
        protected IBOAccessControlUnitDiffer m_boDiffer = new IBOAccessControlUnitDiffer();
        protected VertxRawMessageParser m_alarmParser = new VertxRawMessageParser();
        protected TaskCompletionSource<ExtensionConnectionResult> m_connectionResult = new TaskCompletionSource<ExtensionConnectionResult>();
        protected readonly ManualResetEvent m_eventOfflineLogProcessed = new ManualResetEvent(false);
        protected ManualResetEvent m_oDhcpDiscoEvent;
        protected volatile bool m_fIsConnected;
        protected bool m_forceIOLinkerRestart;
        protected bool m_startedToProcessOfflineLogs;
        protected int m_nInitializingStepCount;
        protected DateTime m_unitConnectedDateTime;
        protected DateTime? m_dateOfflineToOnlineTransition;
        protected DateTime? m_dateLastAlarmReceivedForOfflineEventsProcessing;
        protected List<InterfaceBoard> m_lstInterfaces = new List<InterfaceBoard>();
        protected List<byte> m_lstInterfaceID = new List<byte>();
        protected List<VertXInputExtension> m_arrInputs = new List<VertXInputExtension>();
        protected List<VertXInputExtension> m_hardwareTamperInputs = new List<VertXInputExtension>();
        protected List<OutputExtension> m_arrOutputs = new List<OutputExtension>();
        protected List<ReaderExtension> m_arrReaders = new List<ReaderExtension>();
        protected readonly Hashtable m_htZoneIOLinkingMappings = new Hashtable();
        protected readonly Hashtable m_htOriginalZoneIOLinkingMappings = new Hashtable();
        protected IDictionary<Guid, object> m_htZoneStates => ZoneStates;

        private DateTime m_offlineSyncExpiration;

        public bool IsDisposed { get; protected set; }

        /// <summary>The configuration files of the unit and what generating them needs.</summary>
        public ConfigurationManagerBase ConfigManager => m_oConfigManager;

        /// <summary>The descriptor of the unit as last applied by the host.</summary>
        public Descriptor CurrentDescriptor { get; protected set; }

        /// <summary>The descriptor whose settings were last sent to the unit.</summary>
        public Descriptor AppliedDescriptor { get; protected set; }

        public abstract TaskManagerBase VertXTaskManager { get; }

        public abstract VertXApiBase VertXWrapper { get; }

        public override IUnitConnectionInfo ConnectionInfo => m_oConnectionInfo;

        public override IDeviceExtensionDescriptor DeviceExtensionDescriptor => CurrentDescriptor;

        public override DateTime OfflineSyncExpiration => m_offlineSyncExpiration;

        public IEnumerable<VertXInputExtension> InputExtensions => m_arrInputs ?? Enumerable.Empty<VertXInputExtension>();

        public IEnumerable<OutputExtension> OutputExtensions => m_arrOutputs ?? Enumerable.Empty<OutputExtension>();

        public IEnumerable<ReaderExtension> ReaderExtensions => m_arrReaders ?? Enumerable.Empty<ReaderExtension>();

        public abstract string GetCardholderStatus(uint uniqueId);

        public abstract void OnInterfaceStatusUpdated(InterfaceStatusEventLogMessage interfaceStatus);

        public abstract void OnTaskRestarted(GatewayTask task);

        public abstract int SetCommandOutputFunction(int nTarget, int nFunctionCode, int nState, CallType callType = CallType.Blocking);

        public abstract void RequestPIN(int interfaceId, int readerAddress, TimeSpan timeout);

        public abstract Version GetFirmwareVersion();

        public abstract int SetLocalRelayTimer(int nRelayID, int nPeriodInMs);

        public abstract void SetAutoUnlockSchedule(IDatastoreProxy oProxy, VoidDelegate<IOutputExtension, bool> pfCallback, List<Guid> lstCoverages,
            List<Guid> lstExceptionCoverages, IDoorAutoUnlockOverride autoUnlockOverride, OutputExtension oOutputExtension);

        public abstract void ClearUnlockSchedule(VoidDelegate<IOutputExtension, bool> pfCallback, OutputExtension oOutputExtension);

        public abstract uint GetMaintenanceModeLogicalId(uint interfaceId, uint outputIndex);

        public abstract int SetLogicalInput(uint logicalInput, bool isSet);

        public abstract Dictionary<string, InputState> GetAllInputStates(ISet<string> inputUniqueIds);

        public abstract FirmwareUpgradeResult StartFirmwareUpgrade(Stream slocalFile, bool upgradeDownstreamDevices);

        public abstract Task<OfflineLogsDownloadResult> ProcessOfflineLogs(CancellationToken cancel);

        public abstract void ClearCachedEEPROMSettings(List<Descriptor.EEPROMInterface> eepromInterfaces);

        public abstract void ClearCachedEEPROMSetting(BoardType type, int interfaceID, ushort address);

        public abstract uint GetEEPROMWriteCount(int interfaceID, ushort eepromAddress);

        public abstract bool GetScheduleConfigLockdown();

        /// <summary>Whether an alarm of the unit is handled as a live access request (else only logged).</summary>
        protected virtual bool ShouldBeProcessedAsAccessRequest(EventLogMessage oMsg) => true;

        /// <summary>Checks the certificate of the unit's web server.</summary>
        protected virtual bool ValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            => sslPolicyErrors == SslPolicyErrors.None;

        /// <summary>A synchronisation did not complete: the next one sends everything again.</summary>
        public virtual void SyncFailed()
        {
            m_forceIOLinkerRestart = true;
        }

        /// <summary>Keeps what a successful synchronisation tells of the unit; the drivers add the unit's statistics.</summary>
        public virtual void UpdateUnitStatistics(IOfflineSynchronizationInfo oInfo, DateTime syncStartUtc,
            VertXSuccessfulOfflineSynchronizationResult successResult, IBOAccessControlUnit boUnit)
        {
            m_forceIOLinkerRestart = false;
            if (successResult != null && successResult.ExpirationUtc > m_offlineSyncExpiration)
            {
                m_offlineSyncExpiration = successResult.ExpirationUtc;
            }
        }

        public override async Task<OfflineLogsDownloadResult> DownloadOfflineLogsAsync(CancellationToken cancellationToken, OfflineLogsHint hint)
        {
            return await ProcessOfflineLogs(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>The unit keeps its offline logs until it sends them: nothing is left to clear here.</summary>
        public override Task ClearOfflineLogsAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        /// <summary>Until when the driver traces everything it exchanges with the unit (engineering logs).</summary>
        public DateTime EngineeringLogsUntilUtc { get; private set; }

        public override Task<int> EnableEngineeringLogsAsync(int durationInMinutes)
        {
            EngineeringLogsUntilUtc = DateTime.UtcNow.AddMinutes(durationInMinutes);
            return Task.FromResult(durationInMinutes);
        }

        public override Task DisableEngineeringLogsAsync()
        {
            EngineeringLogsUntilUtc = DateTime.MinValue;
            return Task.CompletedTask;
        }

        public override Task<ExtensionHardwareInventory> GetHardwareInventoryAsync(CancellationToken cancellationToken)
        {
            var devices = InputExtensions.Select(i => (IDevice)i.Descriptor)
                .Concat(OutputExtensions.Select(o => (IDevice)o.Descriptor))
                .Concat(ReaderExtensions.Select(r => (IDevice)r.Descriptor));
            var inventory = new ExtensionHardwareInventory
            {
                Devices = devices.Select(d => new ExtensionHardwareInventory.ExtensionDeviceItem { Descriptor = d }).ToList(),
                InterfaceModules = new List<ExtensionHardwareInventory.ExtensionInterfaceItem>(),
                Connected = new Dictionary<string, bool> { { CurrentDescriptor?.UniqueID ?? string.Empty, m_fIsConnected } },
            };
            return Task.FromResult(inventory);
        }

        /// <summary>Waits until the offline logs read at connection are processed, at most the configured time.</summary>
        protected Task<bool> WaitOnOfflineLogCompleted(CancellationToken cancellationToken)
        {
            return Task.Run(() => WaitHandle.WaitAny(new[] { m_eventOfflineLogProcessed, cancellationToken.WaitHandle },
                TimeSpan.FromMinutes(2)) == 0, cancellationToken);
        }

        /// <summary>A synchronisation of the unit as the two drivers run it: the synchroniser's result, with its warnings.</summary>
        protected abstract class OfflineSyncWorkflowBase : IOfflineSynchronizationWorkflow
        {
            protected OfflineSyncWorkflowBase(IOfflineSynchronizationInfo info, ExtensionBase parent)
            {
                Info = info;
                Parent = parent;
            }

            protected IOfflineSynchronizationInfo Info { get; }

            protected ExtensionBase Parent { get; }

            protected abstract VertXSuccessfulOfflineSynchronizationResult DoRun(Action<TimeSpan> keepAlive);

            public Task<SuccessfulOfflineSynchronizationResult> Run(Action<TimeSpan> keepAlive, CancellationToken cancellationToken)
            {
                return Task.Run<SuccessfulOfflineSynchronizationResult>(() =>
                {
                    DateTime start = DateTime.UtcNow;
                    var result = DoRun(keepAlive);
                    Parent.UpdateUnitStatistics(Info, start, result, Parent.UnitGuid.HasValue
                        ? Parent.Proxy?.EntityManager?.GetEntity(Parent.UnitGuid.Value) as IBOAccessControlUnit : null);
                    return result;
                }, cancellationToken);
            }
        }
    }
}
