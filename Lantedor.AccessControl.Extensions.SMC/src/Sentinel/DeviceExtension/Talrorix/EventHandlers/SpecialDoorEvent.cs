namespace Lantedor.Sentinel.DeviceExtension.Talrorix.EventHandlers
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using global::SMC.Protocol.HostEvents;

    /// <summary>
    /// Door events the unit reports about an input of the door: forced open and held open. The event names
    /// the input (Input), else the door itself is taken as the device.
    /// </summary>
    public static class SpecialDoorEvent
    {
        public static IEnumerable<ExtensionEvent> HandleEvent(ILogger logger, DoorEventData doorEvent)
        {
            var device = doorEvent.Values != null && doorEvent.Values.TryGetValue("Input", out var input) ? input : doorEvent.DoorUniqueId;
            switch (doorEvent.Kind)
            {
                case "ForcedOpen":
                    yield return new ExtensionEvent.DoorForcedOpenFromInput { DeviceUniqueId = device, TimestampUtc = DateTime.UtcNow };
                    break;
                case "HeldOpen":
                    yield return new ExtensionEvent.DoorHeldOpenFromInput { DeviceUniqueId = device, TimestampUtc = DateTime.UtcNow };
                    break;
                default:
                    logger.Debug?.Trace("Door event {0} of {1} is not reported to the host", doorEvent.Kind, doorEvent.DoorUniqueId);
                    break;
            }
        }
    }
}
