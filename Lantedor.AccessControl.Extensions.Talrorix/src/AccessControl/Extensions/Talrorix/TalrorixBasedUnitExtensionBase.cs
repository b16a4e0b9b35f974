using System;
using System.Collections.Concurrent;
using System.Net;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// Base of the extensions of Talrorix-based units (SMC): a device extension whose devices are found by
    /// the unique ids the unit gives them, bound to one local address, and whose interface modules report
    /// tamper, AC and battery trouble.
    /// </summary>
    public abstract class TalrorixBasedUnitExtensionBase : DeviceExtensionBase
    {
        protected TalrorixBasedUnitExtensionBase(
            Guid applicationGuid,
            IAccessControlDataModel dataModel,
            IDeviceExtensionDescriptor descriptor,
            IOutPortOfExtensionEvents eventTarget,
            string creationSource)
            : base(applicationGuid, dataModel, descriptor, eventTarget, creationSource)
        {
        }

        /// <summary>The live devices of the unit, by unique id.</summary>
        public abstract IDeviceRepository DeviceRepository { get; }

        /// <summary>The local address the role binds to when talking to the unit changed.</summary>
        public abstract void UpdateLocalBindAddress(IPAddress boundToIPAddress);

        /// <summary>The tamper input of an interface module changed; Engaged means tampered.</summary>
        public static ExtensionEvent CreateTamperUnitEvent(DateTime timestampUtc, string interfaceUniqueId, InputState state)
            => new ExtensionEvent.InterfaceTamperStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, State = state == InputState.Engaged };

        /// <summary>The AC power of an interface module failed (Engaged) or came back.</summary>
        public static ExtensionEvent CreateAcFailureUnitEvent(DateTime timestampUtc, string interfaceUniqueId, InputState state)
            => new ExtensionEvent.InterfaceAcFailStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, State = state == InputState.Engaged };

        /// <summary>The battery of an interface module failed (Engaged) or came back.</summary>
        public static ExtensionEvent CreateBatteryFailureUnitEvent(DateTime timestampUtc, string interfaceUniqueId, InputState state)
            => new ExtensionEvent.InterfaceBatteryFailStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, State = state == InputState.Engaged };

        /// <summary>The tamper state of an interface module changed (true: tampered).</summary>
        public static ExtensionEvent CreateTamperInterfaceEvent(DateTime timestampUtc, string interfaceUniqueId, bool tampered)
            => new ExtensionEvent.InterfaceTamperStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, State = tampered };

        public static ExtensionEvent CreateAcFailureInterfaceEvent(DateTime timestampUtc, string interfaceUniqueId, bool failing)
            => new ExtensionEvent.InterfaceAcFailStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, State = failing };

        public static ExtensionEvent CreateBatteryFailureInterfaceEvent(DateTime timestampUtc, string interfaceUniqueId, bool failing)
            => new ExtensionEvent.InterfaceBatteryFailStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, State = failing };

        /// <summary>An interface module runs beyond its capacities in double-degraded mode (true) or no longer does.</summary>
        public static ExtensionEvent CreateDoubleDegradedCapacitiesExceededOccurredEvent(DateTime timestampUtc, string interfaceUniqueId, bool exceeded)
            => new ExtensionEvent.InterfaceDoubleDegradedCapacitiesExceededUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, State = exceeded };

        public static ExtensionEvent CreateInterfaceStatusUpdatedEvent(DateTime timestampUtc, string interfaceUniqueId, string status)
            => new ExtensionEvent.InterfaceStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, Status = status };

        public static ExtensionEvent CreateInterfaceSyncStatusUpdatedEvent(DateTime timestampUtc, string interfaceUniqueId, bool syncing)
            => new ExtensionEvent.InterfaceSyncStatusUpdated { TimestampUtc = timestampUtc, InterfaceUniqueId = interfaceUniqueId, Syncing = syncing };

        private readonly ConcurrentDictionary<Tuple<Type, string>, ExtensionEvent> m_lastInterfaceEvents = new ConcurrentDictionary<Tuple<Type, string>, ExtensionEvent>();

        /// <summary>The last interface-module event of each kind, by module, as applied by <see cref="RunSideEffects"/>.</summary>
        public ExtensionEvent TryGetLastInterfaceEvent(Type eventType, string interfaceUniqueId)
            => m_lastInterfaceEvents.TryGetValue(Tuple.Create(eventType, interfaceUniqueId ?? string.Empty), out var e) ? e : null;

        /// <summary>
        /// Applies an interface-module event to the extension's own view of its modules before it is sent to the
        /// host, so that what the extension reports (and its debug output) already shows it.
        /// </summary>
        protected void RunSideEffects(ExtensionEvent e)
        {
            string id;
            switch (e)
            {
                case ExtensionEvent.InterfaceTamperStatusUpdated x: id = x.InterfaceUniqueId; break;
                case ExtensionEvent.InterfaceAcFailStatusUpdated x: id = x.InterfaceUniqueId; break;
                case ExtensionEvent.InterfaceBatteryFailStatusUpdated x: id = x.InterfaceUniqueId; break;
                case ExtensionEvent.InterfaceDoubleDegradedCapacitiesExceededUpdated x: id = x.InterfaceUniqueId; break;
                case ExtensionEvent.InterfaceStatusUpdated x: id = x.InterfaceUniqueId; break;
                case ExtensionEvent.InterfaceSyncStatusUpdated x: id = x.InterfaceUniqueId; break;
                default: return;
            }
            m_lastInterfaceEvents[Tuple.Create(e.GetType(), id ?? string.Empty)] = e;
        }
    }
}
