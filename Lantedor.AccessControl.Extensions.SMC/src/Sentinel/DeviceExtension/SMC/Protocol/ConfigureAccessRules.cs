/*
 * Builds the PUT request carrying a session's access rules, stamped with the current UTC time and
 * sent with default settings to the session-mapped AccessRules sync path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sends the access rules of a synchronisation session.</summary>
    public static class ConfigureAccessRules
    {
        public static IRequest Create<T>(IEnumerable<T> rules, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/AccessRules/Sync?"), RequestSettings.Default, ProtocolXml.List("AccessRules", rules));
    }
}
