/*
 * Builds the PUT request for a full cardholder group sync: the groups go in one XML list named
 * CardholderGroups, timestamped with the current UTC time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Replaces every cardholder group of the unit (full synchronisation).</summary>
    public static class ConfigureCardholderGroup
    {
        public static IRequest Create<T>(IEnumerable<T> groups, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/CardholderGroups/Sync?"), RequestSettings.Default, ProtocolXml.List("CardholderGroups", groups));
    }
}
