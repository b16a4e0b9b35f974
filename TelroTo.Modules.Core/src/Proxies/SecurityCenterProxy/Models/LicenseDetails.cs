namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// The directory's licence as the server reports it; Status is "Valid" for a valid licence.
    /// </summary>
    public class LicenseDetails
    {
        public string SystemId { get; set; }
        public string Status { get; set; }
        public string ExpirationDate { get; set; }
    }
}
