/*
 * Gathers the inventory as sequences of units, interface modules, cameras and roles, plus database
 * details and a version string. Unlike MachineReport, the sequences have no default, so any that
 * are unset are null.
 */
using System.Collections.Generic;

namespace TelroTo.Modules.SystemReporting.Business.Models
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
        public string SecurityCenterVersion { get; set; }
    }
}
