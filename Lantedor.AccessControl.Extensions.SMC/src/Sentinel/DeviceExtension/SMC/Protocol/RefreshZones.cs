using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Makes the unit re-evaluate its zones once they were sent.</summary>
    public static class RefreshZones
    {
        public static IRequest Create(SyncContext sync)
            => new Request(DateTime.UtcNow, Method.Post, sync.MapUri("/Zones/Refresh?"), RequestSettings.Default);
    }
}
