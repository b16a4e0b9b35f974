/*
 * Describes one video unit: its identity, firmware, connection, credential and location details.
 * Most flags and the coordinates are nullable, so null stands apart from false or 0. Config nests
 * a SpecificConfig, which stays null until it is assigned.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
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
        /// Only the username and two strings about the password are held, with no password value.
        /// </summary>
        public string Username { get; set; }
        public string RunningState { get; set; }
        public string CreationTime { get; set; }
        public bool? IsFederated { get; set; }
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
        /// Latitude and Longitude are nullable doubles, and no range is checked here.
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
