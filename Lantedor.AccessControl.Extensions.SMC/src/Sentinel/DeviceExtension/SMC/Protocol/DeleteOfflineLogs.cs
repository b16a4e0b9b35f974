using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Deletes one downloaded chunk of offline logs, named by the URI the unit gave for it.
    /// </summary>
    public static class DeleteOfflineLogs
    {
        public static IRequest Create(string offlineLogsChunkUri)
            => new Request(DateTime.UtcNow, Method.Delete, offlineLogsChunkUri, RequestSettings.Default);
    }
}
