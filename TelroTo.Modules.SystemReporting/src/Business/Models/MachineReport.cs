/*
 * Describes one machine: its operating system, hardware identifiers, product and system ids,
 * directory and language details, and collections of hardware components. Several identifiers come
 * in plain and Hash pairs. Each IEnumerable member starts as an empty sequence, so readers can
 * enumerate it without a null check unless a caller assigns null.
 */
using TelroTo.Modules.Core.Models.Hardware;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class MachineReport
    {
        public string WindowsSID { get; set; }
        public string WindowsSIDHash { get; set; }
        public string OperatingSystemName { get; set; }
        public string OperatingSystemBitness { get; set; }
        public string OperatingSystemBuild { get; set; }
        public string OperatingSystemVersion { get; set; }
        public string OperatingSystemInstallationType { get; set; }
        public string OperatingSystemEditionId { get; set; }
        public string MachineName { get; set; }
        public string MachineNameHash { get; set; }
        public string HardwareModel { get; set; }
        public string SoftwareRevision { get; set; }
        public string LantedorPartNumber { get; set; }
        public string LantedorSerialNumber { get; set; }
        public string HardwareSerialNumber { get; set; }
        /// <summary>
        /// MacAddresses is a single string, not a collection.
        /// </summary>
        public string MacAddresses { get; set; }
        public string ProductNumber { get; set; }
        public bool IsTestUnit { get; set; }
        /// <summary>
        /// GusMode and CollectionPolicy are nullable, so null stands apart from 0.
        /// </summary>
        public int? GusMode { get; set; }
        public string SystemId { get; set; }
        public string SystemIdHash { get; set; }
        public string SecurityCenterInstalledFeatures { get; set; }
        public string DirectoryId { get; set; }
        public string DirectoryIdHash { get; set; }
        public string DirectoryName { get; set; }
        public string DirectoryVersion { get; set; }
        /// <summary>
        /// SecurityCenterMode is not nullable, so it reads 0 when never set.
        /// </summary>
        public int SecurityCenterMode { get; set; }
        public string SecurityCenterDefaultLanguage { get; set; }
        /// <summary>
        /// This dictionary has no initializer, so it stays null until assigned, unlike the
        /// sequences below.
        /// </summary>
        public Dictionary<string, int> SecurityCenterLanguageInfo { get; set; }
        public int? CollectionPolicy { get; set; }
        /// <summary>
        /// HasInternet defaults to false when not set.
        /// </summary>
        public bool HasInternet { get; set; }
        public IEnumerable<ReportProduct> Products { get; set; } = Enumerable.Empty<ReportProduct>();
        public IEnumerable<DiskDrive> DiskDrives { get; set; } = Enumerable.Empty<DiskDrive>();
        public IEnumerable<Processor> Processors { get; set; } = Enumerable.Empty<Processor>();
        public IEnumerable<PhysicalMemory> PhysicalMemories { get; set; } = Enumerable.Empty<PhysicalMemory>();
        public IEnumerable<NetworkAdapter> NetworkAdapters { get; set; } = Enumerable.Empty<NetworkAdapter>();
        public IEnumerable<VideoController> VideoControllers { get; set; } = Enumerable.Empty<VideoController>();
    }
}
