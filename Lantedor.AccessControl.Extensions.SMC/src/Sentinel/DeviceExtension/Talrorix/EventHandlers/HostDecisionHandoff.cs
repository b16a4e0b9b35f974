namespace Lantedor.Sentinel.DeviceExtension.Talrorix.EventHandlers
{
    using System;
    using System.Collections.Generic;
    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using global::SMC.Protocol.HostEvents;

    /// <summary>
    /// The unit leaves an access decision to the host: an access request at the reader, when the unit has
    /// that reader. The host answers through GrantAccess or DenyAccess.
    /// </summary>
    public static class HostDecisionHandoff
    {
        public static IEnumerable<ExtensionEvent> HandleEvent(ILogger logger, IDeviceDescriptorRepository descriptors, HostDecisionHandoffData handoff, TalrorixConfig configuration)
        {
            if (descriptors.GetReaderDescriptorById(handoff.ReaderUniqueId) == null)
            {
                logger.Warning?.Trace("Access decision handed off at unknown reader {0} (request {1})", handoff.ReaderUniqueId, handoff.RequestId);
                yield break;
            }
            var now = DateTime.UtcNow;
            yield return new ExtensionEvent.AccessRequested
            {
                DeviceUniqueId = handoff.ReaderUniqueId,
                Event = new AccessRequestEventArgs { EventTimestamp = now },
                TimestampUtc = now,
            };
        }
    }
}
