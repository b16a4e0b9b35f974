using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents an interface module and its various properties.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InterfaceModule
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
        /// Interface module type.
        /// </summary>
        public string InterfaceType { get; set; }

        /// <summary>
        /// The entity running state.
        /// </summary>
        public string RunningState { get; set; }

        /// <summary>
        /// A created date time value.
        /// </summary>
        public string CreationTime { get; set; }

        /// <summary>
        /// Indicates if the entity is federated or not.
        /// </summary>
        public bool? IsFederated { get; set; }

        /// <summary>
        /// Alternating Current value (state).
        /// </summary>
        public bool? AcFail { get; set; }

        /// <summary>
        /// Battery fail.
        /// </summary>
        public bool? BatteryFail { get; set; }

        /// <summary>
        /// User authentication type: Secure or non-secure (Open Supervised Device Protocol)
        /// </summary>
        public string SecurityProtocol { get; set; }

        /// <summary>
        /// Tamper value (container). 
        /// </summary>
        public bool? Tamper { get; set; }

        /// <summary>
        /// The entity logical id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The entity IP address.
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// The entity name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The physical name.
        /// </summary>
        public string PhysicalName { get; set; }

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
