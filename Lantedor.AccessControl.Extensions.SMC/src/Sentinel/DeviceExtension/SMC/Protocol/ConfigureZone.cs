/*
 * Builds the PUT that sends one zone of a synchronisation session to the session-mapped zones
 * path. ProtocolXml writes the zone under a Zone root, with its public properties as children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sends one zone in a synchronisation session.</summary>
    public static class ConfigureZone
    {
        public static IRequest Create(Zone zone, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Zones/Sync?"), RequestSettings.Default,
                ProtocolXml.Element("Zone", zone, 0).ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
    }
}
