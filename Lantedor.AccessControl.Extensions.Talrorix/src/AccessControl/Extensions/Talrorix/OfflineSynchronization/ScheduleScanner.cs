/*
 * Gathers the schedule Guids of the given zones and access rules, then resolves them through the
 * proxy into Schedule values with their names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>The schedules the unit needs: those of its zones and of the access rules it applies.</summary>
    public sealed class ScheduleScanner : IScheduleScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IReadOnlyList<Zone> m_zones;
        private readonly IReadOnlyList<AccessRule> m_accessRules;

        public ScheduleScanner(IDatastoreProxy proxy, IEnumerable<Door> doors, IEnumerable<Zone> zones, IEnumerable<Elevator> elevators,
            IEnumerable<Lantedor.Sentinel.DeviceExtension.SMC.Documents.IoZone> ioZones, IEnumerable<Area> areas, IEnumerable<AccessRule> accessRules)
        {
            m_proxy = proxy;
            m_zones = zones.ToList();
            m_accessRules = accessRules.ToList();
        }

        public IEnumerable<Schedule> GetSchedules()
        {
            // A zone whose schedule list is null adds nothing.
            var fromZones = ProxyEntities.Get<IBOZone>(m_proxy, m_zones.Select(z => z.EntityGuid)).SelectMany(z => z.Schedules ?? new List<Guid>());
            // Each rule holds a single schedule Guid; Guid.Empty is skipped, so a rule without a
            // schedule adds nothing.
            var fromRules = ProxyEntities.Get<IBOAccessPointRule>(m_proxy, m_accessRules.Select(r => r.EntityGuid)).Select(r => r.Schedule).Where(g => g != Guid.Empty);
            // Both queries above are deferred and run here; each Guid is looked up as a plain
            // IBOEntity, since only its Guid and name are needed.
            return ProxyEntities.Get<IBOEntity>(m_proxy, fromZones.Concat(fromRules)).Select(s => new Schedule(s.EntityGuid, s.Name)).ToList();
        }
    }
}
