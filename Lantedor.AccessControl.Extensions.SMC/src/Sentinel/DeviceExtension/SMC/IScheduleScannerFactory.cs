/*
 * Declares an asynchronous factory for schedule scanners that receives already collected doors,
 * zones, elevators, IoZones, areas and access rules, plus a cancellation token.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
    using Lantedor.Sentinel.DeviceExtension.SMC.Documents;

    /// <summary>
    ///     Retrieves the access schedules.
    /// </summary>
    public interface IScheduleScannerFactory
    {
        /// <summary>
        /// Each of the six entity sequences is a required argument, so all of them must be gathered
        /// before schedules can be scanned.
        /// </summary>
        Task<IScheduleScanner> CreateAsync(
            IEnumerable<Door> doors,
            IEnumerable<Zone> zones,
            IEnumerable<Elevator> elevators,
            IEnumerable<IoZone> ioZones,
            IEnumerable<Area> areas,
            IEnumerable<AccessRule> accessRules,
            CancellationToken token);
    }
}
