/*
 * A flat set of identifying and operating-system values, all plain settable properties with no
 * checks. Strings default to null and flags to false until set.
 */
using TelroTo.Common;

namespace TelroTo.Modules.Core.Models
{
    /// <summary>
    /// What identifies this machine and its operating system; the hashes are those of the raw values.
    /// </summary>
    public class MachineInformation
    {
        public bool IsTestUnit { get; set; }
        public string OperatingSystemName { get; set; }
        public string OperatingSystemBitness { get; set; }
        public string OperatingSystemBuild { get; set; }
        public string OperatingSystemVersion { get; set; }
        public string OperatingSystemInstallationType { get; set; }
        public string OperatingSystemEditionId { get; set; }
        public string WindowsSID { get; set; }
        public string WindowsSIDHash { get; set; }
        public string MachineName { get; set; }
        public string MachineNameHash { get; set; }
        public string HardwareModel { get; set; }
        public string SoftwareRevision { get; set; }
        public string LantedorPartNumber { get; set; }
        public string LantedorSerialNumber { get; set; }
        public string HardwareSerialNumber { get; set; }
        /// <summary>
        /// All addresses share one string; the class imposes no separator or format on it.
        /// </summary>
        public string MacAddresses { get; set; }
        public string ProductNumber { get; set; }
        /// <summary>
        /// Nullable, so an unknown GusType stays null instead of taking the enum's zero value.
        /// </summary>
        public GusType? GusType { get; set; }
        public bool HasInternet { get; set; }
    }
}
