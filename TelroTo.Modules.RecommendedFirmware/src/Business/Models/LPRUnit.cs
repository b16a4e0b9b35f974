using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents a Lantedor LPR Unit.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LPRUnit
    {
        /// <summary>
        /// An anonymous hash that uniquely identifies the unit.
        /// </summary>
        public string IdHash { get; set; }

        /// <summary>
        /// The entity running state.
        /// </summary>
        public string RunningState { get; set; }

        /// <summary>
        /// Indicates if the entity is federated or not.
        /// </summary>
        public bool? IsFederated { get; set; }

        /// <summary>
        /// A created date time value.
        /// </summary>
        public string CreationTime { get; set; }

        /// <summary>
        /// The entity model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The entity firmware version.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// The entity logical id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The entity name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The entity description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The entity logical id.
        /// </summary>
        public string LogicalId { get; set; }

        /// <summary>
        /// The entity owner master role logical id.
        /// </summary>
        public string OwnerMasterRole { get; set; }
    }
}
