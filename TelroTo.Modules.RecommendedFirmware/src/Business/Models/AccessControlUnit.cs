using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents an access control unit
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AccessControlUnit
    {
        /// <summary>
        /// An anonymous hash that uniquely identifies the unit.
        /// </summary>
        public string IdHash { get; set; }

        /// <summary>
        /// The entity manufacturer.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// The entity model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The entity firmware version.
        /// </summary>
        public string FirmwareVersion { get; set; }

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
        /// The user name of the creator.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// The entity logical id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The entity name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The entity owner master role logical id.
        /// </summary>
        public string OwnerMasterRole { get; set; }

        /// <summary>
        /// The entity latitude.
        /// </summary>
        public double? Latitude { get; set; }

        /// <summary>
        /// The entity longitude.
        /// </summary>
        public double? Longitude { get; set; }

        /// <summary>
        /// The entity description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The entity logical id.
        /// </summary>
        public string LogicalId { get; set; }

        /// <summary>
        /// The entity IP address.
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// The entity mac address.
        /// </summary>
        public string PhysicalAddress { get; set; }

        /// <summary>
        /// The entity timezone.
        /// </summary>
        public string TimeZoneId { get; set; }
    }
}
