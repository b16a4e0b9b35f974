using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Deletes every offline log the unit holds.
    /// </summary>
    public static class ClearOfflineLogs
    {
        public static IRequest Create()
            => new Request(DateTime.UtcNow, Method.Delete, "/OfflineLogs", RequestSettings.Default);
    }
}
