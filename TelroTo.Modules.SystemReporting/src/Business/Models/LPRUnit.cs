/*
 * Describes one LPR unit with plain and hashed identifiers and model and version strings.
 * IsFederated is nullable and CreationTime is a string.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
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
        /// <summary>
        /// ExtendedInfo is the only member this type has beyond those of PatrollerUnit.
        /// </summary>
        public string ExtendedInfo { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LogicalId { get; set; }
        public string OwnerMasterRole { get; set; }
    }
}
