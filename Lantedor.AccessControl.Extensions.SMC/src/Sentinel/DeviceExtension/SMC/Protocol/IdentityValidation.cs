using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// The operator's answer to a door waiting for manual identity confirmation.
    /// </summary>
    public static class IdentityValidation
    {
        public static IRequest Accept(Guid doorGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/Doors/{doorGuid}/IdentityValidation/Accept", RequestSettings.LowLatency);

        public static IRequest Deny(Guid doorGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/Doors/{doorGuid}/IdentityValidation/Deny", RequestSettings.LowLatency);
    }
}
