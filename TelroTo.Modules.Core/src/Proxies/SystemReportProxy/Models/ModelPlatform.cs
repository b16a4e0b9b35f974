// Wire model of the online service, in the shape that the modules' own models map to by name.

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class ModelPlatform
    {
        public TelroTo.Common.EntityType EntityType { get; set; }

        public string Manufacturer { get; set; }

        public string ModelName { get; set; }

        public string PlatformVersion { get; set; }
    }
}
