using System;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// A zone or I/O zone as the unit reports it, with its state: ArmedActive, ArmedNormal, ArmedTrouble,
    /// DisarmedTrouble, Disarmed or Maintenance.
    /// </summary>
    [XmlType("Zone")]
    public class SMCZone
    {
        public Guid EntityGuid { get; set; }

        public string State { get; set; }
    }
}
