using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Changes one setting of one door outside a synchronisation session: its offline unlock schedules, or its
    /// maintenance (promiscuous) mode.
    /// </summary>
    public static class ConfigureDoorDelta
    {
        /// <summary>One request for the schedules that unlock the door, one for those that keep it locked.</summary>
        public static IEnumerable<IRequest> CreateUnlockSchedules(Guid doorGuid, IEnumerable<Guid> positiveSchedules, IEnumerable<Guid> negativeSchedules, IDoorAutoUnlockOverride unlockOverride)
        {
            var uri = "/Doors/" + doorGuid.ToString("D") + "/UnlockSchedules";
            yield return new RequestWithXmlBody(DateTime.UtcNow, Method.Put, uri + "/Positive", RequestSettings.Default,
                new XElement("Schedules", positiveSchedules.Select(g => new XElement("Schedule", g.ToString("D")))).ToString(SaveOptions.DisableFormatting));
            yield return new RequestWithXmlBody(DateTime.UtcNow, Method.Put, uri + "/Negative", RequestSettings.Default,
                new XElement("Schedules", negativeSchedules.Select(g => new XElement("Schedule", g.ToString("D"))),
                    ProtocolXml.Element("Override", unlockOverride, 0)).ToString(SaveOptions.DisableFormatting));
        }

        public static IRequest CreateMaintenanceMode(Guid doorGuid, bool maintenanceMode)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, "/Doors/" + doorGuid.ToString("D") + "/MaintenanceMode", RequestSettings.LowLatency,
                new XElement("MaintenanceMode", maintenanceMode ? "true" : "false").ToString(SaveOptions.DisableFormatting));
    }
}
