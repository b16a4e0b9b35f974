using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Asks whether the unit is still applying what a synchronisation session sent.</summary>
    public static class SyncStatus
    {
        public static IRequestWithResponseParser<SyncStatusResponse> Create(SyncContext sync)
            => new Request<SyncStatusResponse>(DateTime.UtcNow, Method.Get, sync.MapUri("/Sync/Status?"), RequestSettings.Default, new XmlSerializerParser<SyncStatusResponse>());
    }
}
