/*
 * Forms the abstract core of a device extension: subclasses supply the hardware-specific
 * operations, and this class owns the unit identity, the outgoing event pipeline and teardown.
 * Every event raised through EventTarget first enters a buffer that holds it until
 * StartProcessingEvents is called. It then passes a stage that stamps the unit serial and finally
 * reaches the port given to the constructor. Subclasses register cleanup callbacks with
 * RegisterDisposable and observe ExtensionLifetimeCancellationToken, and Dispose unwinds both.
 * Static factory methods build the event objects that subclasses enqueue, and the nested workflow
 * types let a subclass plug its own offline synchronization into OfflineSynchronizationAsync.
 */
using System;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Extensions;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Utils;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.AccessManager;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension
{
    public abstract partial class DeviceExtensionBase : IDeviceExtension,
        IDescriptorProvider, IOfflineLogsSource, ISupportSpecialInputs,
        ISupportOfflineSynchronization, IExposeDeviceExtensions,
        IProduceEvents, IDisposable, IProvideUnitHealthReport
    {
        /// <summary>
        /// Disposal flag: Dispose runs its body only when CompareAndSwap on this flag reports
        /// success, and the Disposed property reads it.
        /// </summary>
        private readonly AtomicBoolean
            m_isDisposed = new AtomicBoolean();

        /// <summary>
        /// Holds the cleanup callbacks from RegisterDisposable as an immutable list behind a
        /// swappable reference, so registration and Dispose replace the whole list instead of
        /// editing it in place.
        /// </summary>
        private IRef<ImmutableList<VoidDelegate>> m_disposables =
            new Ref<ImmutableList<VoidDelegate>>(ImmutableList<VoidDelegate>
                .Empty);

        protected readonly IAccessControlDataModel m_dataModel;

        /// <summary>
        /// Dispose(bool) cancels this source and then disposes it, which signals every token handed
        /// out through ExtensionLifetimeCancellationToken.
        /// </summary>
        private readonly CancellationTokenSource
            m_lifetimeCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Read this before disposal: CancellationTokenSource.Token throws ObjectDisposedException
        /// once the source has been disposed.
        /// </summary>
        protected CancellationToken ExtensionLifetimeCancellationToken
        {
            get { return m_lifetimeCancellationTokenSource.Token; }
        }

        private readonly EventTarget m_eventTarget;
        /// <summary>
        /// RaiseDisconnected swaps this flag, and only a successful swap enqueues UnitDisconnected.
        /// </summary>
        private AtomicBoolean m_hasDisconnected = new AtomicBoolean();

        /// <summary>
        /// Holds the progress report passed to ConnectAsync so subclasses can report creation
        /// progress later.
        /// </summary>
        protected ICreationProgressReport m_creationProgressReport;

        /// <summary>
        /// Takes the application id from the datastore proxy; proxy must be non-null, because it is
        /// dereferenced before the main constructor's guards run.
        /// </summary>
        public DeviceExtensionBase(
            IDatastoreProxy proxy,
            IAccessControlDataModel dataModel,
            IDeviceExtensionDescriptor descriptor,
            IOutPortOfExtensionEvents eventTarget,
            string creationSource) : this(proxy.ApplicationGuid, dataModel,
            descriptor, eventTarget,
            creationSource)
        {
        }

        /// <summary>
        /// Static, so every extension in the process shares it; each ConnectAsync call overwrites
        /// it with the role passed to that connection.
        /// </summary>
        public static Guid? AccessManagerRole { get; set; }

        /// <summary>
        /// Becomes true once any extension has connected, because ConnectAsync stores a non-null
        /// Guid in AccessManagerRole.
        /// </summary>
        public static bool ExecutedByAccessManager
        {
            get { return AccessManagerRole != null; }
        }

        public Guid ApplicationGuid { get; }

        public IAccessControlDataModel DataModel
        {
            get { return m_dataModel; }
        }

        public Guid? UnitGuid { get; protected set; }

        public TimeZoneInfo UnitTimeZone { get; set; }

        public abstract IUnitConnectionInfo ConnectionInfo { get; }

        public abstract IDeviceExtensionDescriptor DeviceExtensionDescriptor
        {
            get;
        }

        public abstract DateTime OfflineSyncExpiration { get; }

        /// <summary>
        /// Special input states default to Undefined; subclasses override them, and
        /// GetSpecialInputStates reports all three together.
        /// </summary>
        public virtual InputState AcFail => InputState.Undefined;
        public virtual InputState BatteryFail => InputState.Undefined;

        public abstract Task<bool> ApplySettingsAsync(
            IUnitConnectionInfo connectionInfo,
            string strXmlData, CancellationToken cancellationToken);

        public virtual SemaphoreSlim ConcurrentOfflineSync => null;

        public bool Disposed
        {
            get { return m_isDisposed.Value; }
        }

        public IOutPortOfExtensionEvents EventTarget
        {
            get { return m_eventTarget; }
        }

        public virtual InputState HardwareTamper => InputState.Undefined;

        protected bool HasDisconnected
        {
            get { return m_hasDisconnected.Value; }
        }

        /// <summary>
        /// Starts as the global null logger. Dispose(bool) casts the logger in place at disposal to
        /// IDisposable and disposes it, so that logger must implement IDisposable or the cast
        /// throws InvalidCastException.
        /// </summary>
        protected Lantedor.Diagnostics.Logging.ILogger Logger { get; set; } =
            GlobalLogManager.NullLogger;

        public DeviceExtensionBase(
            Guid applicationGuid,
            IAccessControlDataModel dataModel,
            IDeviceExtensionDescriptor descriptor,
            IOutPortOfExtensionEvents eventTarget,
            string creationSource)
        {
            Guard.ArgumentNotNull(descriptor, nameof(descriptor));
            Guard.ArgumentNotNull(dataModel, nameof(dataModel));

            ApplicationGuid = applicationGuid;
            m_dataModel = dataModel;
            // Builds the event chain: Enqueue lands in BufferMessages, which holds events until
            // StartProcessingEvents, and then InjectSerial stamps each event with the serial and
            // forwards it to the caller's port. The serial is fetched through a lambda at enqueue
            // time, so the abstract DeviceExtensionDescriptor is not read before the subclass
            // constructor has run.
            m_eventTarget = new EventTarget.BufferMessages(
                next: new EventTarget.InjectSerial(
                    getSerial: () => DeviceExtensionDescriptor.SerialNumber,
                    @base: eventTarget));
        }

        public abstract Task ClearOfflineLogsAsync(
            CancellationToken cancellation);

        public void Dispose()
        {
            // The event buffer is disposed before Dispose(true) runs the subclass teardown, and
            // SuppressFinalize is called only on this path.
            if (m_isDisposed.CompareAndSwap(true, false))
            {
                (m_eventTarget as IDisposable)?.Dispose();
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Cancels before disposing so that work watching the lifetime token sees the cancellation.
        /// The cleanup callbacks run next, and the logger is disposed last so that they can still
        /// log.
        /// </summary>
        protected virtual void Dispose(bool fDisposing)
        {
            m_lifetimeCancellationTokenSource.Cancel();
            m_lifetimeCancellationTokenSource.Dispose();

            // Swap leaves an empty list in place, and the list it hands back is walked in reverse.
            // Because RegisterDisposable appends with Add, the last callback registered runs
            // first: registering A then B runs B, then A.
            foreach (var item in m_disposables.Swap(_ =>
                             ImmutableList<VoidDelegate>.Empty).Reverse())
                try
                {
                    item();
                }
                catch (Exception ex)
                {
                    // A failing callback is logged and the loop moves on, so one error does not
                    // stop the remaining cleanups.
                    Logger.Warning?.Trace(ex, "Exception while disposing: {0}: {1}", item, ex);
                }

            ((IDisposable)Logger).Dispose();
        }

        public abstract Task DisableEngineeringLogsAsync();

        public abstract Task<OfflineLogsDownloadResult> DownloadOfflineLogsAsync(
            CancellationToken cancel, OfflineLogsHint offlineLogsHint);

        /// <summary>
        /// The callback runs once the extension is disposed, in reverse order of registration.
        /// </summary>
        protected void RegisterDisposable(VoidDelegate dispose)
        {
            m_disposables.Swap(s => s.Add(dispose));
        }

        protected void RegisterDisposable(IDisposable disposable)
        {
            // Binds the Dispose method group here, so disposable must be non-null at registration
            // time.
            RegisterDisposable(disposable.Dispose);
        }

        public abstract Task<int> EnableEngineeringLogsAsync(
            int durationInDays);

        /// <summary>
        /// The hint goes through the event chain, so it stays in the buffer until
        /// StartProcessingEvents.
        /// </summary>
        public void OnHint(DateTime timestampUtc, OfflineLogsHint t)
        {
            EventTarget.Enqueue(new ExtensionEvent.OfflineLogsHintReported
            {
                TimestampUtc = timestampUtc,
                Hint = t
            });
        }

        private void OnCustomEvent(string eventName, Guid sourceEntity,
            DateTime timestamp, string message)
        {
            EventTarget.Enqueue(new ExtensionEvent.CustomEventReported
            {
                EventName = eventName,
                SourceEntity = sourceEntity,
                TimestampUtc = timestamp,
                Message = message
            });
        }

        /// <summary>
        /// These factories only build event objects; the caller enqueues them through EventTarget,
        /// where the serial is stamped.
        /// </summary>
        public static ExtensionEvent CreateForcedOpenEvent(
            string inputUniqueId, DateTime datetimeUTc, Guid idDoor)
        {
            return new ExtensionEvent.DoorForcedOpenFromInput
            {
                DeviceUniqueId = inputUniqueId,
                TimestampUtc = datetimeUTc
            };
        }

        public static ExtensionEvent CreateHeldOpenEvent(string inputUniqueId,
            DateTime dateEventUtc, Guid idDoor)
        {
            return new ExtensionEvent.DoorHeldOpenFromInput
            {
                DeviceUniqueId = inputUniqueId,
                TimestampUtc = dateEventUtc
            };
        }

        public static ExtensionEvent CreateInputStateChanged(
            string inputUniqueId, InputState newState, DateTime dateEventUtc)
        {
            return new ExtensionEvent.InputStateUpdate
            {
                Device = inputUniqueId,
                State = newState,
                TimestampUtc = dateEventUtc
            };
        }

        public static ExtensionEvent.ZoneStateUpdate CreateZoneStateUpdateEvent(
            Guid guid, ZoneState zoneState, DateTime datetimeEvent)
        {
            return new ExtensionEvent.ZoneStateUpdate
            {
                TimestampUtc = datetimeEvent,
                ZoneState = zoneState,
                ZoneGuid = guid
            };
        }

        public static ExtensionEvent.ZoneArmingStateUpdate
            CreateZoneArmingStateUpdateEvent(
                Guid guid, ZoneArmingState zoneArmingState,
                DateTime datetimeEvent)
        {
            return new ExtensionEvent.ZoneArmingStateUpdate
            {
                TimestampUtc = datetimeEvent,
                ZoneArmingState = zoneArmingState,
                ZoneGuid = guid
            };
        }

        public static ExtensionEvent.ZoneMaintenanceModeChanged
            CreateZoneMaintenanceModeChanged(
                Guid guid, bool inMaintenance, DateTime datetimeEvent)
        {
            return new ExtensionEvent.ZoneMaintenanceModeChanged
            {
                TimestampUtc = datetimeEvent,
                InMaintenance = inMaintenance,
                ZoneGuid = guid
            };
        }

        public static ExtensionEvent.ZoneEventRaised CreateZoneEventRaised(
            Guid guid, int n, DateTime datetimeEvent)
        {
            return new ExtensionEvent.ZoneEventRaised
            {
                TimestampUtc = datetimeEvent,
                EventNumber = n,
                ZoneGuid = guid
            };
        }

        public static ExtensionEvent CreateRunningStateChanged(
            string inputUniqueId, DateTime dateEventUtc, bool isConnected)
        {
            return new ExtensionEvent.DeviceConnectionStateChanged
            {
                DeviceUniqueId = inputUniqueId,
                IsConnected = isConnected,
                TimestampUtc = dateEventUtc
            };
        }

        public static ExtensionEvent CreateSpecialInputWarning(EventType e,
            DateTime datetimeEvent, InputState eState,
            IUnitEventExtraInformation extraInformation)
        {
            return new ExtensionEvent.SpecialUnitInputWarningReported
            {
                EventType = e,
                TimestampUtc = datetimeEvent,
                State = eState,
                ExtraInformation = extraInformation
            };
        }

        /// <summary>
        /// The input id serves as both the device id and the event source.
        /// </summary>
        public static ExtensionEvent CreateTamperedEvent(string inputUniqueId,
            DateTime datetimeUtc)
        {
            return new ExtensionEvent.DeviceTamperNotification
            {
                DeviceUniqueId = inputUniqueId,
                Source = inputUniqueId,
                TimestampUtc = datetimeUtc
            };
        }

        /// <summary>
        /// Unlike the other factories, this is a protected instance method, so only subclasses can
        /// call it.
        /// </summary>
        protected ExtensionEvent CreateInterfaceEvent(DateTime datetimeEvent,
            string interfaceHref,
            System.Collections.Generic.IList<string> details)
        {
            return new ExtensionEvent.InterfaceWarningReported
            {
                InterfaceHref = interfaceHref,
                Details = details,
                TimestampUtc = datetimeEvent
            };
        }

        public abstract Task<ExtensionHardwareInventory>
            GetHardwareInventoryAsync(CancellationToken token);

        public abstract IInputExtension GetInputExtension(IInput oInputDesc);

        public abstract IOutputExtension GetOutputExtension(
            IOutput oOutputDesc);

        public abstract IReaderExtension GetReaderExtension(
            IReader oReaderDesc);

        /// <summary>
        /// Returns a no-op workflow by default; subclasses override it to acquire synchronization
        /// rights. OfflineSynchronizationAsync wraps any exception thrown here in
        /// UnableToAcquireSynchronizationRightsException.
        /// </summary>
        protected virtual Task<IOfflineSynchronizationWorkflow>
            TryGetSynchronizationWorkflow(
                Guid Id,
                Lantedor.Synergis.Common.Interfaces.DatastoreProxy
                    .IDatastoreProxy proxy,
                IOfflineSynchronizationInfo info,
                CancellationToken cancellationToken)
        {
            return Task.FromResult<IOfflineSynchronizationWorkflow>(
                new NoopSynchronizationWorkflow());
        }

        /// <summary>
        /// A workflow receives the keep-alive callback so it can extend how long its caller waits.
        /// If the result it returns leaves ExpirationUtc unset, that field is later filled from
        /// OfflineSyncExpiration.
        /// </summary>
        public interface IOfflineSynchronizationWorkflow
        {
            Task<SuccessfulOfflineSynchronizationResult> Run(
                Action<TimeSpan> keepAlive, CancellationToken cancellationToken
            );
        }

        /// <summary>
        /// Asks for five more minutes and then succeeds at once with a default result.
        /// </summary>
        private class NoopSynchronizationWorkflow
            : IOfflineSynchronizationWorkflow
        {
            public Task<SuccessfulOfflineSynchronizationResult> Run(
                Action<TimeSpan> keepAlive, CancellationToken cancellationToken)
            {
                keepAlive(TimeSpan.FromMinutes(5));
                return Task.FromResult(new
                    SuccessfulOfflineSynchronizationResult());
            }
        }

        /// <summary>
        /// OfflineSynchronizationAsync throws this when getting the workflow fails, with the
        /// original exception as the inner exception.
        /// </summary>
        public class UnableToAcquireSynchronizationRightsException : Exception
        {
            public UnableToAcquireSynchronizationRightsException(string message,
                Exception innerException) : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Carries a suggested UTC retry time along with the message.
        /// </summary>
        public class SynchronizationNotAvailableNowTryAgainLater : Exception
        {
            private DateTime TryAgainSuggestionUtc { get; }

            public SynchronizationNotAvailableNowTryAgainLater(string message,
                DateTime tryAgainSuggestionUtc) : base(message)
            {
                this.TryAgainSuggestionUtc = tryAgainSuggestionUtc;
            }
        }

        public abstract void UpdateInputDescriptor(string szUniqueID,
            string szXml);

        public abstract void UpdateOutputDescriptor(string szUniqueID,
            string szXml);
    }
}
