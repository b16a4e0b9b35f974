/*
 * Builds one PATCH request for a synchronisation session, sent to the session-mapped
 * CardholderGroups sync URI, with the given groups listed under a CardholderGroups element in its
 * XML body.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Adds or replaces only the given cardholder groups (partial synchronisation).</summary>
    public static class ConfigurePartialCardholderGroups
    {
        public static IRequest Create<T>(IEnumerable<T> groups, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Patch, sync.MapUri("/CardholderGroups/Sync?"), RequestSettings.Default, ProtocolXml.List("CardholderGroups", groups));
    }
}
