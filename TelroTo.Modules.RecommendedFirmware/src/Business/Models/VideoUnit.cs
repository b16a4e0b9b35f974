using System.Diagnostics.CodeAnalysis;
using TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Represents a video unit
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VideoUnit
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
        /// Indicates whether the entity support firmware upgrade or not.
        /// </summary>
        public bool? SupportsFirmwareUpgrade { get; set; }

        /// <summary>
        /// Indicates whether the entity support SSL or not.
        /// </summary>
        public bool? SupportsSSL { get; set; }

        /// <summary>
        /// Indicates if the entity auto-negotiates its network settings or not.
        /// </summary>
        public bool? Dhcp { get; set; }

        /// <summary>
        /// Indicates if the entity use a secure conection or not.
        /// </summary>
        public bool? SecureConnection { get; set; }

        /// <summary>
        /// Indicates whether we have to use the default credentials or not.
        /// </summary>
        public bool? UseDefaultCredentials { get; set; }

        /// <summary>
        /// The entity username.
        /// </summary>
        public string Username { get; set; }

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
        /// Specific configuration.
        /// </summary>
        public SpecificConfig Config { get; set; }

        /// <summary>
        /// The entity logical id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The entity connection address.
        /// </summary>
        public string ConnectionAddress { get; set; }

        /// <summary>
        /// The entity host name.
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// The entity web page address.
        /// </summary>
        public string WebPage { get; set; }

        /// <summary>
        /// The entity IP address.
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// The entity mac address.
        /// </summary>
        public string PhysicalAddress { get; set; }

        /// <summary>
        /// The entity latitude.
        /// </summary>
        public double? Latitude { get; set; }

        /// <summary>
        /// The entity longitude.
        /// </summary>
        public double? Longitude { get; set; }

        /// <summary>
        /// The entity timezone.
        /// </summary>
        public string TimeZoneId { get; set; }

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
