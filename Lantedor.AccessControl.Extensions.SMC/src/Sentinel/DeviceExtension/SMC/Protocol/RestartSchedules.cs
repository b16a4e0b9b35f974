using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Makes the unit re-evaluate its schedules once they were sent.</summary>
    public static class RestartSchedules
    {
        public static IRequest Create(SyncContext sync)
            => new Request(DateTime.UtcNow, Method.Post, sync.MapUri("/Schedules/Restart?"), RequestSettings.Default);
    }
}
