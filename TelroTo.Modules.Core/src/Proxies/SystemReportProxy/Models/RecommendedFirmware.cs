// Wire model of the online service, in the shape that the modules' own models map to by name.
using System;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class RecommendedFirmware
    {
        public string Manufacturer { get; set; }

        public string ModelName { get; set; }

        public string OriginalFirmwareVersion { get; set; }

        public string FirmwareVersion { get; set; }

        public RecFirmwareStatus Status { get; set; }

        public string StatusText { get; set; }

        public string FallbackText { get; set; }

        public int? GpackId { get; set; }

        public int UpdateFlags { get; set; }

        public string DriverName { get; set; }

        public Guid? DriverGuid { get; set; }

        public Guid? HostedDriverGuid { get; set; }
    }
}
