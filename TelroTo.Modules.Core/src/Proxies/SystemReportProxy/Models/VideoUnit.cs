// Wire model of the online service, in the shape that the modules' own models map to by name.
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    /// <summary>
    /// Text values, the times included, are plain strings, and the flags are nullable bools, so any
    /// of them stays null when unset; IdHash sits beside Id as the hashed form.
    /// </summary>
    public class VideoUnit
    {
        public string IdHash { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string FirmwareVersion { get; set; }
        public string PlatformVersion { get; set; }
        public bool? SupportsFirmwareUpgrade { get; set; }
        public bool? SupportsSSL { get; set; }
        public bool? Dhcp { get; set; }
        public bool? SecureConnection { get; set; }
        public bool? UseDefaultCredentials { get; set; }
        /// <summary>
        /// Username, LastPasswordChange and PasswordStrength are plain strings, and no format is
        /// enforced here.
        /// </summary>
        public string Username { get; set; }
        public string RunningState { get; set; }
        public string CreationTime { get; set; }
        public bool? IsFederated { get; set; }
        /// <summary>
        /// SpecificConfig is the only nested model here; it is null until set.
        /// </summary>
        public SpecificConfig Config { get; set; }
        public string LastPasswordChange { get; set; }
        public string PasswordStrength { get; set; }
        public string Id { get; set; }
        public string ConnectionAddress { get; set; }
        public string HostName { get; set; }
        public string WebPage { get; set; }
        public string IPAddress { get; set; }
        public string PhysicalAddress { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable, so a unit without a position can carry neither.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string TimeZoneId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LogicalId { get; set; }
        public string OwnerMasterRole { get; set; }
    }
}
