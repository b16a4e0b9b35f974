/*
 * Describes one camera with plain and hashed identifiers. CreationTime is kept as a string, and
 * IsFederated is nullable, so null stands apart from false.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class Camera
    {
        public string IdHash { get; set; }
        public string RunningState { get; set; }
        public string CreationTime { get; set; }
        public bool? IsFederated { get; set; }
        public string UnitHash { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LogicalId { get; set; }
        public string OwnerMasterRole { get; set; }
        public string Unit { get; set; }
    }
}
