/*
 * Builds a PUT request, stamped with the current UTC time, whose body lists the given visitor
 * delegations as a list named VisitorDelegations, addressed through the session's URI mapping with
 * default settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Replaces the visitor delegations of the unit in a synchronisation session.</summary>
    public static class ConfigureAllVisitorDelegation
    {
        public static IRequest Create(IEnumerable<VisitorDelegation> delegations, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/VisitorDelegations/Sync?"), RequestSettings.Default, ProtocolXml.List("VisitorDelegations", delegations));
    }
}
