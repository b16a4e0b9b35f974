/*
 * Maps one unit event to zero or more host events by matching its case. Door events and hand-off
 * events go to their own handlers. A credential update becomes a request for a full offline
 * synchronisation. Any other case yields an empty array after a debug trace.
 */
namespace Lantedor.Sentinel.DeviceExtension.Talrorix.EventHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using global::SMC.Protocol.HostEvents;

    /// <summary>
    /// Turns the unit's events (live or from its offline log) into the host's events. The kinds with a
    /// handler of their own go to it; the others are traced and not reported.
    /// </summary>
    public static class UnitHostProtocolTranslation
    {
        public static IEnumerable<ExtensionEvent> TalrorixEventToExtensionMessages(
            ILogger logger,
            IDeviceDescriptorRepository descriptors,
            AccessControlEvent unitEvent,
            Version firmwareVersion,
            TalrorixConfig configuration,
            bool handleAccessDecisionsAsMixedMode)
        {
            switch (unitEvent)
            {
                case AccessControlEvent.SpecialDoorEvent door:
                    // ToList runs the handler now, so its work and errors happen inside this call,
                    // not later when the caller enumerates.
                    return SpecialDoorEvent.HandleEvent(logger, door.Item).ToList();
                case AccessControlEvent.HostDecisionHandoff handoff:
                    return HostDecisionHandoff.HandleEvent(logger, descriptors, handoff.Item, configuration).ToList();
                // The event's contents are not read. Any such update asks for synchronisation of
                // all kinds, stamped with the host's current UTC time rather than the event's.
                case AccessControlEvent.OfflineSynchronizationCredentialsUpdated _:
                    return new ExtensionEvent[]
                    {
                        new ExtensionEvent.OfflineSynchronizationRequested { Type = Lantedor.Synergis.Common.Enumerations.OfflineSynchronizationOperationType.All, TimestampUtc = DateTime.UtcNow },
                    };
                default:
                    // The null-conditional call skips the trace when logger.Debug is null, and the
                    // empty array is returned either way.
                    logger.Debug?.Trace("Unit event {0} (firmware {1}) is not reported to the host", unitEvent, firmwareVersion);
                    return new ExtensionEvent[0];
            }
        }
    }
}
