// Wire model of the online service, in the shape that the modules' own models map to by name.

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class RecommendedPlatform
    {
        public string Manufacturer { get; set; }

        public string ModelName { get; set; }

        public string OriginalPlatformVersion { get; set; }

        public string PlatformVersion { get; set; }

        public RecFirmwareStatus Status { get; set; }

        public string StatusText { get; set; }

        public string FallbackText { get; set; }

        public int? GpackId { get; set; }

        public int UpdateFlags { get; set; }
    }
}
