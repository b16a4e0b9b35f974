// Wire model of the online service, in the shape that the modules' own models map to by name.
using System;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class ModelFirmware
    {
        public TelroTo.Common.EntityType EntityType { get; set; }

        public string Manufacturer { get; set; }

        public string ModelName { get; set; }

        public string FirmwareVersion { get; set; }

        public string DriverName { get; set; }

        public Guid? DriverGuid { get; set; }

        public Guid? HostedDriverGuid { get; set; }
    }
}
