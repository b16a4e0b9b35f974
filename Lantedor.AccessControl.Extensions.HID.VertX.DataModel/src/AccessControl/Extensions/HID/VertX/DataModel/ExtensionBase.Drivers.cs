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
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Threading;
using Descriptor = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;
using InputState = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses.InputState;
using ZoneLinkingMapping = Lantedor.Sentinel.Common.XmlBusinessObjects.Unit.XmlUnit.ZoneLinkingMapping;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract partial class ExtensionBase
    {
        /// <summary>The service that compiles and dumps card databases, shared by every unit of the process.</summary>
        protected static IVertXCardBuilder s_cardBuilder;

        protected DeviceExtensionConnectionInfo m_oConnectionInfo;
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
        protected List<byte> m_lstInterfaceID = new List<byte>();
        protected List<VertXInputExtension> m_arrInputs = new List<VertXInputExtension>();
        protected List<VertXInputExtension> m_hardwareTamperInputs = new List<VertXInputExtension>();
        protected List<OutputExtension> m_arrOutputs = new List<OutputExtension>();
        protected List<ReaderExtension> m_arrReaders = new List<ReaderExtension>();
        protected IDictionary<Guid, object> m_htZoneStates => ZoneStates;

        private DateTime m_offlineSyncExpiration;

        /// <summary>The descriptor whose settings were last sent to the unit.</summary>
        public Descriptor AppliedDescriptor { get; protected set; }

        /// <summary>How the role reaches the unit.</summary>
        public VertXExtensionConnectionInfo VertXConnectionInfo => m_oConnectionInfo as VertXExtensionConnectionInfo;

        public VertXExtensionConnectionInfo HIDConnectionInfo => VertXConnectionInfo;

        /// <summary>Set by a driver when it asks the role for an offline synchronisation it started itself.</summary>
        public bool IsRequestedOfflineSync { get; set; }

        /// <summary>The unit's board type, as its descriptor knows it.</summary>
        public BoardType GetBoardType() => CurrentDescriptor?.BoardType ?? BoardType.Undefined;

        /// <summary>The next synchronisation restarts the unit's IO linker.</summary>
        public void SetForceIOLinkerRestart()
        {
            m_forceIOLinkerRestart = true;
        }

        protected void OnTrace(string message)
        {
            Logger.TraceDebug($"[{CurrentDescriptor?.MacAddressShort}] {message}");
            RaiseTrace(message, Lantedor.Diagnostics.Logging.Core.LogSeverity.Debug);
        }

        /// <summary>The enrolment of the unit failed: the add-unit wizard shows why.</summary>
        protected void OnCreationFailure(VertXManualEnrollmentErrors error)
        {
            OnTrace("Creation failure: " + error);
            m_creationProgressReport?.RaiseCreationProgress(ManualUnitEnrollmentState.Failed, (int)error, 0, 0);
        }

        /// <summary>
        /// The unit's initialisation goes on: a new step (newStep) or more of the current one; the add-unit wizard shows
        /// the step count and the text of stringId with its parameters. ConnectAsync counts the steps from zero.
        /// </summary>
        protected void OnInitializing(bool newStep, int stringId = 0, params string[] parameters)
        {
            if (newStep)
                m_nInitializingStepCount++;
            m_creationProgressReport?.RaiseCreationProgress(ManualUnitEnrollmentState.Initializing, 0, m_nInitializingStepCount, stringId, parameters ?? new string[0]);
        }

        /// <summary>The driver starts contacting the unit.</summary>
        protected void OnContacting()
        {
            m_creationProgressReport?.RaiseCreationProgress(ManualUnitEnrollmentState.Contacting, 0, 0, 0);
        }

        protected void RaiseFirmwareUpgradeStarted(DateTime timestampUtc)
        {
            EventTarget.Enqueue(new ExtensionEvent.FirmwareUpgradeStarted { TimestampUtc = timestampUtc, Origin = CurrentDescriptor?.UniqueID });
        }

        protected void RaiseFirmwareUpgradeFailed(DateTime timestampUtc, string reason)
        {
            EventTarget.Enqueue(new ExtensionEvent.FirmwareUpgradeFailed { TimestampUtc = timestampUtc, Reason = reason });
        }

        protected void RaiseFirmwareUpgradeSucceeded(DateTime timestampUtc, string oldVersion, string newVersion)
        {
            EventTarget.Enqueue(new ExtensionEvent.FirmwareUpgradeSucceeded { TimestampUtc = timestampUtc, OldVersion = oldVersion, NewVersion = newVersion });
        }

        /// <summary>
        /// What the driver must redo once the unit runs a firmware other than the one its descriptor last applied:
        /// everything, after an upgrade; nothing otherwise.
        /// </summary>
        protected PostFirmwareUpgradeOperations PostFirmwareUpgradeOperationsRequired()
        {
            Version applied = AppliedDescriptor?.ParsedFirmwareVersion;
            Version current = CurrentDescriptor?.ParsedFirmwareVersion;
            bool upgraded = applied != null && current != null && applied != current;
            return new PostFirmwareUpgradeOperations
            {
                ToggleUnsafeProtocols = upgraded,
                InterfaceUpdate = upgraded,
                InterfaceDiscovery = upgraded,
            };
        }

        /// <summary>Forgets the zone states known of this unit's zones: the next events of the unit set them again.</summary>
        protected void ResetZonesStates()
        {
            foreach (ZoneLinkingMapping mapping in m_htZoneIOLinkingMappings.Values.OfType<ZoneLinkingMapping>())
                ZoneStates.Remove(mapping.ZoneGuid);
        }

        public override IUnitConnectionInfo ConnectionInfo => m_oConnectionInfo;

        public override DateTime OfflineSyncExpiration => m_offlineSyncExpiration;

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
                        ? Parent.Proxy?.EntityManager?.GetEntity<IBOAccessControlUnit>(Parent.UnitGuid.Value) : null);
                    return result;
                }, cancellationToken);
            }
        }
    }
}
