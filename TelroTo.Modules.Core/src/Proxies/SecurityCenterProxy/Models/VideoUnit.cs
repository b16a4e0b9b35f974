// Model of the Security Center platform server's answers, in the shape the modules map from by name.
namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// Built by SecurityCenterProxy from api/units/video, and by ToUnit when a unit's EntityType is
    /// Platform_Camera. It adds these members to those of Unit.
    /// </summary>
    public class VideoUnit : Unit
    {
        /// <summary>
        /// The flags are nullable, so an answer that omits one leaves it null rather than false.
        /// </summary>
        public bool? SupportsFirmwareUpgrade { get; set; }
        public bool? SupportsSSL { get; set; }
        public bool? Dhcp { get; set; }
        public bool? SecureConnection { get; set; }
        public bool? UseDefaultCredentials { get; set; }
        public string Username { get; set; }
        public SpecificConfig Config { get; set; }
        public string LastPasswordChange { get; set; }
        public string PasswordStrength { get; set; }
        public string ConnectionAddress { get; set; }
        public string HostName { get; set; }
        public string WebPage { get; set; }
        public string IPAddress { get; set; }
        public string PhysicalAddress { get; set; }
        /// <summary>
        /// Coordinates are null when the answer has none, rather than 0.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string TimeZoneId { get; set; }
    }
}
