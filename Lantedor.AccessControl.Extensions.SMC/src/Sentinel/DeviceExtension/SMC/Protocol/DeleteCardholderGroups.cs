/*
 * Builds a DELETE whose XML body lists the group guids as Guid children of CardholderGroups, each
 * in the invariant D form. An empty sequence sends an empty root.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Removes the given cardholder groups from the unit.</summary>
    public static class DeleteCardholderGroups
    {
        public static IRequest Create(IEnumerable<Guid> groupGuids, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Delete, sync.MapUri("/CardholderGroups/Sync?"), RequestSettings.Default, ProtocolXml.List("CardholderGroups", groupGuids));
    }
}
