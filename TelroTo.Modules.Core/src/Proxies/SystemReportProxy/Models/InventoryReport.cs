// Wire model of the online service, in the shape that the modules' own models map to by name.
using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class InventoryReport
    {
        public IEnumerable<VideoUnit> VideoUnits { get; set; }
        public IEnumerable<LPRUnit> LPRUnits { get; set; }
        public IEnumerable<PatrollerUnit> PatrollerUnits { get; set; }
        public IEnumerable<AccessControlUnit> AccessControlUnits { get; set; }
        public IEnumerable<InterfaceModule> InterfaceModules { get; set; }
        public IEnumerable<Camera> Cameras { get; set; }
        public IEnumerable<Role> Roles { get; set; }
        public DatabaseDetails DatabaseDetails { get; set; }
        public SystemInfo SystemInfo { get; set; }
    }
}
