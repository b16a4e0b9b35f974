// Model of the Security Center platform server's answers, in the shape the modules map from by name.
using System;
using TelroTo.Common;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class RecommendedFirmware
    {
        public EntityType EntityType { get; set; }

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
