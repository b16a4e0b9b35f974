/*
 * Builds the PATCH that sends an IoZonePatch to the session-mapped I/O zones path. ProtocolXml
 * writes the patch under an IoZones root, with its public properties as children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Adds, changes or removes the given I/O zones.</summary>
    public static class PatchIoZoneConfiguration
    {
        public static IRequest Create(Lantedor.Sentinel.DeviceExtension.SMC.Documents.IoZonePatch patch, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Patch, sync.MapUri("/IoZones/Sync?"), RequestSettings.Default,
                ProtocolXml.Element("IoZones", patch, 0).ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
    }
}
