using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the schedules the unit's doors, zones, elevators, I/O zones, areas and rules use.
    /// </summary>
    public interface IScheduleScanner
    {
        IEnumerable<Schedule> GetSchedules();
    }
}
