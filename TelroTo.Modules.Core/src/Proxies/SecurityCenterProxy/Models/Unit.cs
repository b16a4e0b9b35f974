using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// A unit of the Security Center directory (access control, LPR, video, interface module, patroller):
    /// the members every kind shares. EntityType tells which kind the server sent.
    /// </summary>
    public class Unit
    {
        public string Id { get; set; }
        public EntityType EntityType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LogicalId { get; set; }
        public string OwnerMasterRole { get; set; }
        public string RunningState { get; set; }
        public string CreationTime { get; set; }
        public bool? IsFederated { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string FirmwareVersion { get; set; }
        public string PlatformVersion { get; set; }
    }
}
