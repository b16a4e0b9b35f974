using System;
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
    }
}
