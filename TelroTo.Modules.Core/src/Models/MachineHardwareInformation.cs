/*
 * Groups the hardware lists of one machine. Each list starts empty rather than null, so any of
 * them can be enumerated without a null check unless a caller assigns null.
 */
using System.Collections.Generic;
using System.Linq;
using TelroTo.Modules.Core.Models.Hardware;

namespace TelroTo.Modules.Core.Models
{
    /// <summary>
    /// The hardware of this machine.
    /// </summary>
    public class MachineHardwareInformation
    {
        public IEnumerable<DiskDrive> DiskDrives { get; set; } = Enumerable.Empty<DiskDrive>();
        public IEnumerable<Processor> Processors { get; set; } = Enumerable.Empty<Processor>();
        public IEnumerable<PhysicalMemory> PhysicalMemories { get; set; } = Enumerable.Empty<PhysicalMemory>();
        public IEnumerable<NetworkAdapter> NetworkAdapters { get; set; } = Enumerable.Empty<NetworkAdapter>();
        public IEnumerable<VideoController> VideoControllers { get; set; } = Enumerable.Empty<VideoController>();
    }
}
