// Model of the Security Center platform server's answers, in the shape the modules map from by name.

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class AccessControlUnit : Unit
    {
        public string Username { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public string IPAddress { get; set; }

        public string PhysicalAddress { get; set; }

        public string TimeZoneId { get; set; }
    }
}
