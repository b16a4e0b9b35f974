
/*
 * Shape of one access control unit in the inventory report; ReportBusiness maps each directory
 * unit onto it, hashes Id into IdHash and clears both coordinates.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class AccessControlUnit
    {
        /// <summary>
        /// Set after mapping from the hash of Id, which stays as mapped.
        /// </summary>
        public string IdHash { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string FirmwareVersion { get; set; }

        public string RunningState { get; set; }

        public bool? IsFederated { get; set; }

        public string CreationTime { get; set; }

        public string Username { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public string OwnerMasterRole { get; set; }

        /// <summary>
        /// Nullable, so GetAccessControlUnits can clear it and Longitude.
        /// </summary>
        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public string Description { get; set; }

        public string LogicalId { get; set; }

        public string IPAddress { get; set; }

        public string PhysicalAddress { get; set; }

        public string TimeZoneId { get; set; }
    }
}
