// Base of an extension's output (relay) driver: the commands the host sends to an output, and the
// events an output raises through the extension's event port.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Subclasses implement every device command, and the base class supplies only the two helpers
    /// that turn state changes and tampers into events on the shared EventTarget.
    /// </summary>
    public abstract class OutputExtensionBase : IOutputExtension
    {
        /// <summary>
        /// This is used as the device id only on output state reports, while tamper reports take
        /// their id from the caller.
        /// </summary>
        private readonly string m_reportingUniqueId;

        /// <summary>
        /// Neither argument is checked here, so a null event target fails only later, when the
        /// first event is enqueued.
        /// </summary>
        protected OutputExtensionBase(IOutPortOfExtensionEvents eventTarget, string reportingUniqueId)
        {
            EventTarget = eventTarget;
            m_reportingUniqueId = reportingUniqueId;
        }

        /// <summary>
        /// It is protected so subclasses can enqueue their own events on the same port as the
        /// helpers below.
        /// </summary>
        protected IOutPortOfExtensionEvents EventTarget { get; }

        public abstract IOutput Descriptor { get; }

        public abstract bool PromiscuousMode { get; }

        public abstract void SetPromiscuousMode(Guid doorGuid, bool isPromiscuous);

        public abstract void GrantAccess(GrantAccessArguments request);

        public abstract void DenyAccess(DateTime datetimeEvent, Guid doorGuid, AccessPointSide side);

        public abstract void SetOutputState(bool fActive, DateTime datetimeEvent, OutputStateChangeReason reason);

        public abstract void SetUnlockedBySchedule(bool unlockedBySchedule);

        /// <summary>
        /// These settings calls are asynchronous and report success as a bool, unlike the
        /// fire-and-forget commands above, which return nothing.
        /// </summary>
        public abstract Task<bool> SetNormallyOpenAsync(bool fNormallyOpen);

        public abstract Task<bool> SetDoorGrantTimesAsync(uint standardTime, uint extendedTime);

        public abstract Task<bool> SetDoorRelockDelayAsync(uint doorRelockDelay);

        public abstract Task<bool> SetOfflineAutoUnlockScheduleAsync(Guid doorGuid, List<Guid> lstUnlockCoverages,
            List<Guid> lstExceptionCoverages, IDoorAutoUnlockOverride unlockOverride);

        public abstract Task<bool> ClearOfflineAutoUnlockScheduleAsync(Guid doorGuid);

        /// <summary>Reports the output's state: normal (inactive) or not.</summary>
        public virtual void RaiseActivationStateChanged(bool fNormal, DateTime datetimeEvent)
        {
            // The event takes the timestamp unchanged as TimestampUtc with no conversion, so
            // callers must already pass a UTC time.
            EventTarget.Enqueue(new ExtensionEvent.OutputStateReported
            {
                DeviceUniqueId = m_reportingUniqueId,
                IsNormalState = fNormal,
                TimestampUtc = datetimeEvent
            });
        }

        /// <summary>Reports a tamper of the device <paramref name="uniqueId"/>.</summary>
        protected void OnTamper(DateTime dateTamper, string uniqueId)
        {
            // Both DeviceUniqueId and Source are set to the given id rather than
            // m_reportingUniqueId, so a subclass can report a tamper for a device other than this
            // output.
            EventTarget.Enqueue(new ExtensionEvent.DeviceTamperNotification
            {
                DeviceUniqueId = uniqueId,
                Source = uniqueId,
                TimestampUtc = dateTamper
            });
        }
    }
}
