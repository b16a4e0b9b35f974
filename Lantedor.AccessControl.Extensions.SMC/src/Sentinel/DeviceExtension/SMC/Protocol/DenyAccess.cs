using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Refuses the pending access request at one side of a door (host decision).</summary>
    public static class DenyAccess
    {
        public static IRequest Create(Guid doorGuid, AccessPointSide side)
            => new Request(DateTime.UtcNow, Method.Post, "/Doors/" + doorGuid.ToString("D") + "/Deny?side=" + side, RequestSettings.LowLatency);
    }
}
