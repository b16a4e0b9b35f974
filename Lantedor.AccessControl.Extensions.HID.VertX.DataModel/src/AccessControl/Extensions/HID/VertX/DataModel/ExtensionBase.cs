// The base of the VertX drivers (the legacy driver of Lantedor.AccessControl.Extensions.HID.VertX and the
// secure one of Lantedor.AccessControl.Extensions.HID.VertX.Secure): what the data model and the
// configuration generators need of the driver of one unit, and the state the drivers share in the process.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Descriptor = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract partial class ExtensionBase : DeviceExtensionBase
    {
        /// <summary>How a command to the unit is sent: waiting for its answer or not.</summary>
        public enum CallType
        {
            Blocking,
            NonBlocking,
            Normal,
            Synchronous,
            NonCascading,
        }

        /// <summary>Where dumped unit logs go: over the previous dump, or to a new time-stamped file.</summary>
        public enum DumpLogsStoreMethod
        {
            OverwriteFile,
            AddTimestampToFile,
        }

        /// <summary>Edge EVO firmware from which a REX no longer unlocks the door by itself.</summary>
        public static readonly Version RexDoesNotUnlockDoorMinVersion = new Version(3, 7);

        /// <summary>The state of every zone the VertX units of this process watch, by zone Guid.</summary>
        public static readonly IDictionary<Guid, object> ZoneStates = new ConcurrentDictionary<Guid, object>();

        /// <summary>Depth of the queue of alarms waiting for processing; null when the counter cannot be had.</summary>
        public static PerformanceCounter AlarmQueueDepthCounter { get; private set; }

        /// <summary>Called once when the host loads the plug-in: the card builder the drivers compile card databases with.</summary>
        public static void OnHostLoad()
        {
            s_cardBuilder = s_cardBuilder ?? new VertXCardBuilder();
        }

        /// <summary>Called once when the host shuts down: releases what OnHostLoad took.</summary>
        public static void OnHostShutdown()
        {
            AlarmQueueDepthCounter?.Dispose();
            AlarmQueueDepthCounter = null;
        }

        protected ExtensionBase(IDatastoreProxy proxy, IAccessControlDataModel dataModel, Descriptor descriptor,
            IOutPortOfExtensionEvents eventTarget, string creationSource)
            : base(proxy, dataModel, descriptor, eventTarget, creationSource)
        {
            Proxy = proxy;
            CurrentDescriptor = descriptor;
            AppliedDescriptor = descriptor;
        }

        /// <summary>Zone IO linking mappings by message id: as the unit has them, and as they are now.</summary>
        protected readonly Hashtable m_htOriginalZoneIOLinkingMappings = new Hashtable();
        protected Hashtable m_htZoneIOLinkingMappings = new Hashtable();

        protected ConfigurationManagerBase m_oConfigManager;
        private VertXIOLinkingUniqueValueProvider m_vertxUniqueIdProvider;

        public IDatastoreProxy Proxy { get; }

        public IDatastoreProxy DSProxy => Proxy;

        /// <summary>The unit's entity in the directory; null before the unit is known there.</summary>
        public IBOAccessControlUnit ProxyUnit =>
            UnitGuid == null ? null : Proxy?.EntityManager?.GetEntity<IBOAccessControlUnit>(UnitGuid.Value);

        /// <summary>The unit's descriptor, as enrolment and the unit last gave it.</summary>
        public Descriptor CurrentDescriptor { get; protected set; }

        public override IDeviceExtensionDescriptor DeviceExtensionDescriptor => CurrentDescriptor;

        public ConfigurationManagerBase ConfigManager => m_oConfigManager;

        public ILogger ExposedLogger => Logger;

        /// <summary>Whether the host-command connection to the unit is up (the driver checks it before it reports itself connected).</summary>
        public bool IsConnected => VertXWrapper?.IsConnected == true;

        public bool IsDisposed { get; protected set; }

        /// <summary>Set once the configuration manager's in-memory model of the unit has been built.</summary>
        public bool InMemoryRepresentationReady { get; set; }

        public Hashtable ZoneIOLinkingMappings { get => m_htZoneIOLinkingMappings; set => m_htZoneIOLinkingMappings = value; }

        /// <summary>Hands out the unit's IO linker logical ids and timers.</summary>
        public VertXIOLinkingUniqueValueProvider VertxUniqueIdProvider =>
            m_vertxUniqueIdProvider ?? (m_vertxUniqueIdProvider = new VertXIOLinkingUniqueValueProvider(m_oConfigManager));

        public List<VertXInputExtension> InputExtensions => m_arrInputs ?? new List<VertXInputExtension>();

        public List<OutputExtension> OutputExtensions => m_arrOutputs ?? new List<OutputExtension>();

        public List<ReaderExtension> ReaderExtensions => m_arrReaders ?? new List<ReaderExtension>();

        public void RaiseExtensionDescriptorUpdated() => ExtensionDescriptorUpdated?.Invoke(this, EventArgs.Empty);

        /// <summary>Raised when the unit's descriptor changed, so the host saves it.</summary>
        public event EventHandler ExtensionDescriptorUpdated;

        // What each driver does on its own channel to the unit.
        public abstract TaskManagerBase VertXTaskManager { get; }
        public abstract VertXApiBase VertXWrapper { get; }
        public abstract string GetCardholderStatus(uint uniqueId);
        public abstract void OnInterfaceStatusUpdated(InterfaceStatusEventLogMessage interfaceStatus);
        public abstract void OnTaskRestarted(GatewayTask task);
        public abstract int SetCommandOutputFunction(int nTarget, int nFunctionCode, int nState, CallType callType = CallType.Normal);
        public abstract void RequestPIN(int interfaceId, int readerAddress, TimeSpan timeout);
        public abstract Version GetFirmwareVersion();
        public abstract int SetLocalRelayTimer(int nRelayID, int nPeriodInMs);
        public abstract void SetAutoUnlockSchedule(IDatastoreProxy oProxy, VoidDelegate<IOutputExtension, bool> pfCallback, List<Guid> lstCoverages,
            List<Guid> lstExceptionCoverages, IDoorAutoUnlockOverride autoUnlockOverride, OutputExtension oOutputExtension);
        public abstract void ClearUnlockSchedule(VoidDelegate<IOutputExtension, bool> pfCallback, OutputExtension oOutputExtension);
        public abstract uint GetMaintenanceModeLogicalId(uint interfaceId, uint outputIndex);
        public abstract int SetLogicalInput(uint logicalInput, bool isSet);
        public abstract Dictionary<string, Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses.InputState> GetAllInputStates(ISet<string> inputUniqueIds);
        public abstract FirmwareUpgradeResult StartFirmwareUpgrade(Stream slocalFile, bool upgradeDownstreamDevices);
        public abstract Task<OfflineLogsDownloadResult> ProcessOfflineLogs(CancellationToken cancel);
        public abstract void ClearCachedEEPROMSettings(List<Descriptor.EEPROMInterface> eepromInterfaces);
        public abstract void ClearCachedEEPROMSetting(BoardType type, int interfaceID, ushort address);
        public abstract uint GetEEPROMWriteCount(int interfaceID, ushort eepromAddress);
        public abstract bool GetScheduleConfigLockdown();

        /// <summary>Whether a unit event log message is handled as an access request (by default: none).</summary>
        protected virtual bool ShouldBeProcessedAsAccessRequest(EventLogMessage oMsg) => false;

        /// <summary>Checks the certificate of a TLS channel to the unit.</summary>
        protected abstract bool ValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);

        /// <summary>The result of an offline synchronisation of a VertX unit.</summary>
        public class VertXSuccessfulOfflineSynchronizationResult : SuccessfulOfflineSynchronizationResult
        {
            public int CredentialCount { get; set; }
            public List<KeyValuePair<string, int>> AvailableMemory { get; set; }
            public bool SaveDatabaseRequestFailed { get; set; }
            public List<string> Warnings { get; set; } = new List<string>();
        }
    }
}
