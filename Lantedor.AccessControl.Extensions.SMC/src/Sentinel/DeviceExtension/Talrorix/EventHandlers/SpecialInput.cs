namespace Lantedor.Sentinel.DeviceExtension.Talrorix.EventHandlers
{
    using System;
    using System.Collections.Generic;
    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using Lantedor.Synergis.Common.Enumerations;
    using global::SMC.Protocol.HostEvents;

    /// <summary>
    /// A special input of the unit changed (tamper, AC or battery trouble and the like): a tamper that becomes
    /// active is a tamper notification; every change is an input state update of that input, when the unit
    /// has it.
    /// </summary>
    public static class SpecialInput
    {
        public static IEnumerable<ExtensionEvent> HandleEvent(ILogger logger, IDeviceRepository devices, InputEventData input)
        {
            if (devices.GetInputById(input.InputUniqueId) == null)
            {
                logger.Debug?.Trace("Special input {0} ({1}) is not one of the unit's inputs", input.InputUniqueId, input.Kind);
                yield break;
            }
            var now = DateTime.UtcNow;
            if (input.Kind == "Tamper" && input.Active)
                yield return new ExtensionEvent.DeviceTamperNotification { DeviceUniqueId = input.InputUniqueId, Source = input.Kind, TimestampUtc = now };
            yield return new ExtensionEvent.InputStateUpdate
            {
                Device = input.InputUniqueId,
                State = input.Active ? InputState.Active : InputState.Normal,
                TimestampUtc = now,
            };
        }
    }
}
