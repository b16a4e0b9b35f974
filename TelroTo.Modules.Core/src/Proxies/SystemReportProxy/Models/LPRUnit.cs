// Wire model of the online service, in the shape that the modules' own models map to by name.
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class LPRUnit
    {
        public string IdHash { get; set; }
        public string RunningState { get; set; }
        public bool? IsFederated { get; set; }
        public string CreationTime { get; set; }
        public string Model { get; set; }
        public string FirmwareVersion { get; set; }
        public string PlatformVersion { get; set; }
        public string ExtendedInfo { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LogicalId { get; set; }
        public string OwnerMasterRole { get; set; }
    }
}
